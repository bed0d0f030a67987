using System;

using GoogleMobileAds.Api;

using PriveLio;
using PriveLio.Diagnostics;

namespace PriveLio.Promotion
{
	public class AdMobInterstitialImpl : Interstitial
	{
		private string adMobId;
		private InterstitialAd admob;
		private Action<bool> loadCallback;
		private Action<bool> closeCallback;

		public AdMobInterstitialImpl (string adMobId)
		{
			this.adMobId = adMobId;
		}

		public override bool IsLoaded {
			get { return admob != null && admob.IsLoaded (); }
		}

		public override bool IsLoadable {
			get { return loadCallback == null && closeCallback == null; }
		}

		public override void Load (Action<bool> callback)
		{
			if (admob != null) {
				admob.Destroy ();
			}
			loadCallback = callback;
			admob = new InterstitialAd (adMobId);
			admob.AdLoaded += OnAdLoaded;
			admob.AdFailedToLoad += OnAdFailedToLoad;
			admob.AdClosed += OnAdClosed;
			admob.LoadAd (new AdRequest.Builder ().Build ());
		}

		public override void Show (Action<bool> callback)
		{
			Debugger.Assert (IsLoaded, "interstitial not loaded");
			closeCallback = callback;
			admob.Show ();
		}

		// callback

		private void OnAdLoaded (object sender, EventArgs args)
		{
			Debugger.Assert (sender == admob, "sender not match");
			Loaded (true);
		}
		private void OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
		{
			Debugger.Assert (sender == admob, "sender not match");
			UnityEngine.Debug.LogWarning ("AdMobInterstitialImpl.OnAdFailedToLoad : " + args.Message);
			Loaded (false);
		}
		private void Loaded (bool success)
		{
			Action<bool> callback = loadCallback;
			loadCallback = null;
			Platform.SafeCallback (callback, success);
		}
		private void OnAdClosed (object sender, EventArgs args)
		{
			Debugger.Assert (sender == admob, "sender not match");
			Action<bool> callback = closeCallback;
			closeCallback = null;
			Platform.SafeCallback (callback, true);
		}
	}
}
