using System;

namespace PriveLio.Promotion
{
	public abstract class Interstitial
	{
		public static Interstitial Create (string network, string key1, string key2)
		{
			if (network == "AdMob") {
				return new AdMobInterstitialImpl (key1);
			}
			return null;
		}

		public abstract bool IsLoaded { get; }
		public abstract bool IsLoadable { get; } // not loading nor showing
		public abstract void Load (Action<bool> callback);
		public abstract void Show (Action<bool> callback);
	}
}
