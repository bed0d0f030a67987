using UnityEngine;

namespace PriveLio
{
	// analytics: the service is not here, events go to the log
	public static class DWATTHelper
	{
		public static void logEvent (string eventName, params string[] values)
		{
			Debug.Log ("DWATTHelper.logEvent " + eventName + " " + string.Join (" ", values));
		}
	}
}
