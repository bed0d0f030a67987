using System;

namespace PriveLio.Promotion
{
	public abstract class VideoAd
	{
		public static VideoAd Create (string network, string key1, string key2)
		{
			if (network == "AdMob") {
				return new AdMobVideoAdImpl (key1);
			}
			return null;
		}

		public abstract bool IsAvailable ();
		public abstract void Show (Action<bool> callback);
	}
}
