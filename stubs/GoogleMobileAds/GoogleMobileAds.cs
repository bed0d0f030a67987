// Stand-in for the Google Mobile Ads SDK: the members the ad module calls. Its events come on a later
// engine frame with the ad as sender; a load fails offline or unless the ad unit id is an AdMob one.
using System;
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

namespace GoogleMobileAds
{
	public static class GoogleMobileAdsClientFactory
	{
		// smart banner: 32, 50 or 90 dp by the screen's height in dp
		public static int GetBannerHeightInPixel (AdSize size)
		{
			float density = Screen.dpi / 160f;
			float height = Screen.height / density;
			return (int)((height <= 400f ? 32 : height <= 720f ? 50 : 90) * density);
		}
	}
}

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Ad
	{
		private static MonoBehaviour executor = new GameObject ("MobileAdsEventExecutor").AddComponent<MonoBehaviour> ();
		private string adUnitId;
		private bool loaded;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
		public event EventHandler<EventArgs> AdRewarded;

		protected Ad (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			Log ("LoadAd");
			Later (delegate() {
				loaded = adUnitId.StartsWith ("ca-app-pub-") && Application.internetReachability != NetworkReachability.NotReachable;
				if (loaded) {
					Raise (AdLoaded);
				} else if (AdFailedToLoad != null) {
					AdFailedToLoad (this, new AdFailedToLoadEventArgs { Message = "No ad for " + adUnitId });
				}
			});
		}

		public bool IsLoaded () { return loaded; }

		public void Destroy () { Log ("Destroy"); }

		// the user taps the ad and leaves for the advertiser
		public void Click ()
		{
			Later (delegate() {
				Raise (AdOpened);
				Raise (AdLeftApplication);
			});
		}

		// full screen: opens, is watched through, closes on a later frame
		protected void Play ()
		{
			Log ("Show");
			loaded = false;
			Later (delegate() {
				Raise (AdOpened);
				Later (delegate() {
					Raise (AdRewarded);
					Raise (AdClosed);
				});
			});
		}

		protected void Log (string what)
		{
			UnityEngine.Debug.Log (GetType ().Name + " " + adUnitId + " " + what);
		}

		private void Raise (EventHandler<EventArgs> handler)
		{
			if (handler != null) {
				handler (this, EventArgs.Empty);
			}
		}

		private static void Later (Action action)
		{
			executor.StartCoroutine (NextFrame (action));
		}

		private static IEnumerator NextFrame (Action action)
		{
			yield return null;
			action ();
		}
	}

	public class BannerView : Ad
	{
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) : base (adUnitId)
		{
			Log ("at " + position);
		}

		public void Show () { Log ("Show"); }

		public void Hide () { Log ("Hide"); }

		public static int GetBannerHeightInPixel ()
		{
			return GoogleMobileAdsClientFactory.GetBannerHeightInPixel (AdSize.SmartBanner);
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId) : base (adUnitId) { }

		public void Show () { Play (); }
	}

	public class RewardedAd : Ad
	{
		public RewardedAd (string adUnitId) : base (adUnitId) { }

		public void Show () { Play (); }
	}
}
