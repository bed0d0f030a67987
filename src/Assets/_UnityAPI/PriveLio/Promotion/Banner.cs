using System;

namespace PriveLio.Promotion
{
	public abstract class Banner
	{
		public static bool EnableImpressionLog = true;
		protected bool visible = true; // shown once loaded

		public static Banner Create (string network, string key1, string key2, Action<bool> callback, bool bannerOnBottom)
		{
			if (network == "AdMob") {
				return new AdMobBannerImpl (bannerOnBottom, key1, callback);
			}
			return null;
		}

		public void Show ()
		{
			OnShow ();
			visible = true;
		}

		public void Hide ()
		{
			OnHide ();
			visible = false;
		}

		public void Destroy ()
		{
			OnDestroy ();
			visible = false;
		}

		public int GetBannerHeightInPixel ()
		{
			return GetBannerHeightInPixelImpl ();
		}

		protected abstract void OnShow ();
		protected abstract void OnHide ();
		protected abstract void OnDestroy ();
		protected abstract int GetBannerHeightInPixelImpl ();
	}
}
