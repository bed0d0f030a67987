using System;

using GoogleMobileAds.Api;

using PriveLio;
using PriveLio.Diagnostics;

namespace PriveLio.Promotion
{
	public class AdMobVideoAdImpl : VideoAd
	{
		private string adMobId;
		private RewardedAd admob;
		private Action<bool> closeCallback;
		private bool rewarded;

		public AdMobVideoAdImpl (string adMobId)
		{
			this.adMobId = adMobId;
			Load ();
		}

		public override bool IsAvailable ()
		{
			return admob.IsLoaded ();
		}

		public override void Show (Action<bool> callback)
		{
			Debugger.Assert (IsAvailable (), "video not loaded");
			closeCallback = callback;
			rewarded = false;
			admob.Show ();
		}

		private void Load ()
		{
			admob = new RewardedAd (adMobId);
			admob.AdFailedToLoad += OnAdFailedToLoad;
			admob.AdRewarded += OnAdRewarded;
			admob.AdClosed += OnAdClosed;
			admob.LoadAd (new AdRequest.Builder ().Build ());
		}

		// callback

		private void OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
		{
			Debugger.Assert (sender == admob, "sender not match");
			TaskManager.DoSecondsAfter (Load, 5f); // 5초 뒤에 load
		}
		private void OnAdRewarded (object sender, EventArgs args)
		{
			Debugger.Assert (sender == admob, "sender not match");
			rewarded = true;
		}
		private void OnAdClosed (object sender, EventArgs args)
		{
			Debugger.Assert (sender == admob, "sender not match");
			Action<bool> callback = closeCallback;
			closeCallback = null;
			Load ();
			Platform.SafeCallback (callback, rewarded);
		}
	}
}
