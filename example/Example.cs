// Does Unity's part and the game's: makes Platform and AdManager, runs frames and asks for the ads of each scene named.
// Arguments: the configuration URL, then scene names.
using System;
using System.Threading;
using UnityEngine;
using PriveLio;

public static class Example
{
	static void Main (string[] args)
	{
		AdManager.configurationURL = args [0];
		new GameObject ("Platform").AddComponent<Platform> ().appID = "example";
		AdManager ads = new GameObject ("AdManager").AddComponent<AdManager> ();
		bool? loaded = null;
		ads.OnConfigureLoaded += delegate(bool success) {
			loaded = success;
			Console.WriteLine ("> OnConfigureLoaded (" + success + ")");
		};
		ads.OnAdOpened += delegate() { Console.WriteLine ("> OnAdOpened"); };
		ads.OnAdClosed += delegate() { Console.WriteLine ("> OnAdClosed"); };
		ads.StartAdManager ();
		while (loaded == null) {
			Run (0.1f);
		}
		Run (3f);

		foreach (string scene in args [1..]) {
			Console.WriteLine ("> IsPossibleToShowAd (" + scene + ") " + ads.IsPossibleToShowAd (scene));
			ads.ShowAd (scene, true, delegate(bool success) { Console.WriteLine ("> onClose (" + success + ") " + scene); });
			Run (3f);
		}

		Console.WriteLine ("> pause");
		PlayerLoop.Pause (true);
		Thread.Sleep (1500);
		Console.WriteLine ("> resume");
		PlayerLoop.Pause (false);
		Run (3f);

		Console.WriteLine ("> GetBannerHeightInPixel () " + AdManager.GetBannerHeightInPixel ());
		Console.WriteLine ("> TotalExposeCount " + AdManager.TotalExposeCount);
		ads.DestroyAdManager ();
	}

	// frames of 0.1 s
	static void Run (float seconds)
	{
		for (int i = 0; i < Math.Round (seconds * 10f); ++i) {
			PlayerLoop.Frame (0.1f);
			Thread.Sleep (10);
		}
	}
}
