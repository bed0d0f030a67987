using System;
using UnityEngine;

namespace PriveLio
{
	public class Platform : MonoBehaviour
	{
		public static PlatformContext Info = new PlatformContext ();
		public string appID;

		void Awake ()
		{
			Context.BMPlatform = this;
		}

		public static void SafeCallback<T> (Action<T> callback, T value)
		{
			if (callback != null) {
				callback (value);
			}
		}
	}

	public class PlatformContext
	{
		public enum StoreType { AppleStore, GoogleStore, AmazonStore }

		public StoreType storeType = StoreType.GoogleStore;
	}
}
