using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GoogleMobileAds.Api;
using PriveLio;
using PriveLio.Promotion;
using PriveLio.Store;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class AdManagerTests : IDisposable
{
	const string Config = """
		{"appID":"app1","intervalSec":[0,0,0,0],"resumeExpire":0.2,"order":[
		{"id":"i1","adNetwork":"AdMob","adType":"Interstitial","key1":"ca-app-pub-1/i1","refreshTime":10,"enable":1,"weight":1},
		{"id":"i2","adNetwork":"AdMob","adType":"Interstitial","key1":"i2","enable":1,"weight":100},
		{"id":"v1","adNetwork":"AdMob","adType":"VideoAd","key1":"ca-app-pub-1/v1","enable":1,"weight":1},
		{"id":"v2","adNetwork":"AdMob","adType":"VideoAd","key1":"v2","enable":1,"weight":100},
		{"id":"b1","adNetwork":"AdMob","adType":"Banner","key1":"b1","enable":1,"weight":100},
		{"id":"b2","adNetwork":"AdMob","adType":"Banner","key1":"ca-app-pub-1/b2","enable":1,"weight":1},
		{"id":"b3","adNetwork":"AdMob","adType":"Banner","key1":"ca-app-pub-1/b3","enable":0,"weight":100}],"zone":[
		{"id":"z1","condition":"start","trigger":"in","explicitOrder":[{"orderId":"i1","weight":1}],"delay":1,"enable":1},
		{"id":"z2","condition":"resume","trigger":"in","adTypeFilter":["Interstitial"],"adNetworkFilter":["AdMob"],"enable":1},
		{"id":"z3","condition":"stage","trigger":"in","explicitOrder":[{"orderId":"i1","weight":1}],"enable":1},
		{"id":"z4","condition":"exit","trigger":"out","explicitOrder":[{"orderId":"i1","weight":1}],"enable":1},
		{"id":"z5","condition":"shop","trigger":"in","explicitOrder":[{"orderId":"v1","weight":1}],"enable":1},
		{"id":"z6","condition":"lobby","trigger":"in","explicitOrder":[{"orderId":"b1","weight":100},{"orderId":"b2","weight":1},{"orderId":"b3","weight":100}],"enable":1},
		{"id":"z7","condition":"pick","trigger":"in","explicitOrder":[{"orderId":"v2","weight":100},{"orderId":"i1","weight":1}],"enable":1},
		{"id":"z8","condition":"menuA","trigger":"in","group":"g1","explicitOrder":[{"orderId":"i1","weight":1}],"enable":1},
		{"id":"z9","condition":"menuB","trigger":"in","group":"g1","explicitOrder":[{"orderId":"i1","weight":1}],"enable":1}],
		"zoneGroup":[{"id":"g1","zoneList":[{"zoneId":"z8","weight":1},{"zoneId":"z9","weight":1}]}]}
		""";

	private TextWriter stdout = Console.Out;
	private StringWriter log = new StringWriter ();
	private HttpListener server;
	private List<string> requests = new List<string> ();
	private int opened, closed;

	// a fresh start, as Unity gives one: no objects, statics and preferences as new
	public AdManagerTests ()
	{
		PlayerLoop.Clear ();
		PlayerPrefs.DeleteAll ();
		Time.time = Time.realtimeSinceStartup = 0f;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		UncleBill.IsRich = false;
		typeof (AdManager).GetField ("totalExposeCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, 0);
		typeof (AdManager).GetField ("recentAdShowedTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, 0f);
		Console.SetOut (log);
		new GameObject ("Platform").AddComponent<Platform> ().appID = "app1";
	}

	public void Dispose ()
	{
		Console.SetOut (stdout);
		if (server != null) {
			server.Close ();
		}
	}

	private void Serve (int status, string body)
	{
		TcpListener free = new TcpListener (IPAddress.Loopback, 0);
		free.Start ();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop ();
		server = new HttpListener ();
		server.Prefixes.Add ("http://127.0.0.1:" + port + "/");
		server.Start ();
		AdManager.configurationURL = "http://127.0.0.1:" + port + "/api/ad_manager.php";
		Task.Run (async delegate() {
			while (true) {
				HttpListenerContext context = await server.GetContextAsync ();
				lock (requests) {
					requests.Add (context.Request.Url.Query);
				}
				context.Response.StatusCode = status;
				await context.Response.OutputStream.WriteAsync (Encoding.UTF8.GetBytes (body));
				context.Response.Close ();
			}
		});
	}

	private AdManager Wake ()
	{
		AdManager ads = new GameObject ("AdManager").AddComponent<AdManager> ();
		ads.OnAdOpened += delegate() { opened++; };
		ads.OnAdClosed += delegate() { closed++; };
		return ads;
	}

	// the configuration as cached within the hour
	private static void Cache (string config)
	{
		PlayerPrefs.SetString ("BMAdconfiguration", config);
		PlayerPrefs.SetString ("BMAdconfExpireDate", DateTime.Now.AddHours (1).ToString ());
	}

	private AdManager Started (string config = Config)
	{
		Cache (config);
		AdManager ads = Wake ();
		ads.StartAdManager ();
		Run (2f);
		return ads;
	}

	private static void Run (float seconds)
	{
		for (int i = 0; i < Math.Round (seconds * 10f); ++i) {
			PlayerLoop.Frame (0.1f);
		}
	}

	// frames go on while the download runs
	private static void Wait (Func<bool> done)
	{
		for (int i = 0; i < 500 && !done (); ++i) {
			PlayerLoop.Frame (0.1f);
			Thread.Sleep (10);
		}
	}

	private static AdManager.AdConfiguration.Order Order (AdManager ads, string type, int index)
	{
		return ads.GetOrderByType (type) [index];
	}

	public class TestScene : Scene
	{
		public List<string> messages = new List<string> ();

		void InterstitialOpened () { messages.Add ("opened"); }
		void InterstitialClosed () { messages.Add ("closed"); }
	}

	[Fact]
	public void Configuration_IsRequestedUsedAndCachedForAnHour ()
	{
		Serve (200, Config);
		bool? loaded = null;
		AdManager ads = Wake ();
		ads.OnConfigureLoaded += delegate(bool success) { loaded = success; };
		Wait (() => loaded != null);

		Assert.True (loaded);
		Assert.Same (ads, Context.BADManager);
		string query = Assert.Single (requests);
		Assert.Contains ("appId=app1&", query);
		Assert.EndsWith ("&platform=go&device=phone", query);
		Assert.True (ads.IsPossibleToShowAd ("stage")); // intervalSec [0, ...] replaces the schedule
		Assert.Equal (Config, PlayerPrefs.GetString ("BMAdconfiguration"));

		Thread.Sleep (100);
		Assert.True (Wake ().IsPossibleToShowAd ("stage"));
		PlayerPrefs.SetString ("BMAdconfExpireDate", DateTime.Now.AddSeconds (-1).ToString ());
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.True (Wake ().IsPossibleToShowAd ("stage"));
		Thread.Sleep (100);
		Assert.Single (requests);
	}

	[Theory]
	[InlineData (500, Config)]
	[InlineData (200, "{\"order\":")]
	[InlineData (200, "")]
	public void Configuration_FailedOrUnreadableGivesFalse (int status, string body)
	{
		Serve (status, body);
		bool? loaded = null;
		AdManager ads = Wake ();
		ads.OnConfigureLoaded += delegate(bool success) { loaded = success; };
		Wait (() => loaded != null);

		Assert.False (loaded);
		Assert.False (ads.IsPossibleToShowAd ("stage"));
	}

	[Fact]
	public void PaidUser_LoadsNothingAndSeesNoAd ()
	{
		Serve (200, Config);
		UncleBill.IsRich = true;
		bool? result = null;
		AdManager ads = Wake ();
		ads.StartAdManager ();
		Assert.False (ads.ShowAd ("stage", true, delegate(bool success) { result = success; }));
		Run (2f);
		Thread.Sleep (100);

		Assert.True (ads.CheckIsRich);
		Assert.Empty (requests);
		Assert.Null (result);
		Assert.False (ads.IsPossibleToShowAd ("stage"));
	}

	[Fact]
	public void Start_CreatesAdsSettlesGroupsAndShowsStartAdAfterItsDelay ()
	{
		Cache (Config);
		AdManager ads = Wake ();
		List<float> openedAt = new List<float> ();
		ads.OnAdOpened += delegate() { openedAt.Add (Time.time); };
		ads.StartAdManager ();
		Run (3f);

		Assert.InRange (Assert.Single (openedAt), 1.15f, 1.5f);
		Assert.Equal (1, closed);
		Assert.IsAssignableFrom<VideoAd> (Order (ads, "VideoAd", 0).instance);
		Assert.True (ads.IsPossibleToShowAd ("menuA") ^ ads.IsPossibleToShowAd ("menuB"));
	}

	[Fact]
	public void Refresh_ReloadsDueOrdersEvery30SecondsAndRetriesFailuresAfter5 ()
	{
		AdManager ads = Started ();
		AdManager.AdConfiguration.Order good = Order (ads, "Interstitial", 0), bad = Order (ads, "Interstitial", 1);
		Assert.Equal (0, bad.enable);
		Assert.InRange (bad.nextAdLoadTime, 5f, 5.5f);
		Run (27f);
		Assert.InRange (good.nextAdLoadTime, 11f, 12f);

		Run (2f);
		Assert.InRange (good.nextAdLoadTime, 40f, 41f);
		Assert.InRange (bad.nextAdLoadTime, 35f, 36f);
	}

	[Fact]
	public void ShowAd_InterstitialByTriggerTellsSceneOrPopupAndLoadsAgain ()
	{
		AdManager ads = Started ();
		TestScene scene = new GameObject ("Scene").AddComponent<TestScene> ();
		scene.Open (false);
		List<bool> results = new List<bool> ();
		ads.ShowAd ("stage", false, results.Add);
		Run (1f);
		Assert.Equal (1, opened);

		ads.ShowAd ("stage", true, results.Add);
		Run (1f);
		Assert.Equal (new[] { false, true }, results);
		Assert.Equal (2, opened);
		Assert.Equal (2, closed);
		Assert.Equal (2, AdManager.TotalExposeCount);
		Assert.Equal (new[] { "opened", "closed" }, scene.messages);
		Assert.True (((Interstitial)Order (ads, "Interstitial", 0).instance).IsLoaded);

		TestScene popup = new GameObject ("Popup").AddComponent<TestScene> ();
		popup.Open (true);
		ads.ShowAd ("exit", false, results.Add);
		Run (1f);
		popup.Close ();
		Assert.Equal (3, opened);
		Assert.Equal (new[] { "opened", "closed" }, popup.messages);
		Assert.Equal (2, scene.messages.Count);
	}

	[Fact]
	public void ShowAd_VideoAdPlaysAndLoadsAgain ()
	{
		AdManager ads = Started ();
		VideoAd video = (VideoAd)Order (ads, "VideoAd", 0).instance;
		bool? result = null;
		Application.internetReachability = NetworkReachability.NotReachable;
		ads.ShowAd ("shop", true, delegate(bool success) { result = success; });
		Run (1f);

		Assert.True (result);
		Assert.Equal (2, AdManager.TotalExposeCount);
		Assert.False (video.IsAvailable ()); // loading again fails offline, and is tried again 5 s later
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Run (6f);
		Assert.True (video.IsAvailable ());
	}

	[Fact]
	public void ShowAd_BannerSkipsDisabledOrdersAndGivesWayWhenItFails ()
	{
		AdManager ads = Started ();
		ads.ShowAd ("lobby", true);
		Run (1f);

		Assert.Same (Order (ads, "Banner", 1).instance, ads.CurrentBanner);
		Assert.Null (Order (ads, "Banner", 2).instance);
		Assert.Contains ("BannerView ca-app-pub-1/b2 at Bottom", log.ToString ());
		Assert.Contains ("BannerView ca-app-pub-1/b2 Show", log.ToString ());

		ads.ShowAd ("lobby", true);
		Run (1f);
		Assert.Contains ("BannerView ca-app-pub-1/b2 Destroy", log.ToString ());
		Assert.Same (Order (ads, "Banner", 1).instance, ads.CurrentBanner);
	}

	[Fact]
	public void ShowAd_FallsBackToAnotherReadyOrder ()
	{
		AdManager ads = Started ();
		ads.ShowAd ("pick", true);
		Run (1f);

		Assert.Equal (2, opened);
	}

	[Fact]
	public void ShowAd_WithoutConfigurationOrZoneClosesFalseOnTheNextFrame ()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		AdManager ads = Wake ();
		ads.StartAdManager ();
		bool? result = null;
		ads.ShowAd ("stage", true, delegate(bool success) { result = success; });
		Assert.Null (result);
		PlayerLoop.Frame (0.1f);
		Assert.False (result);

		Cache (Config);
		ads = Wake ();
		ads.StartAdManager ();
		result = null;
		ads.ShowAd ("nothing", true, delegate(bool success) { result = success; });
		PlayerLoop.Frame (0.1f);
		Assert.False (result);
	}

	[Fact]
	public void Schedule_WaitsIntervalByExposureCountAndEndsAfterTheLast ()
	{
		AdManager ads = Started (Config.Replace ("[0,0,0,0]", "[0,50]"));
		Assert.False (ads.IsPossibleToShowAd ("stage"));
		bool? result = null;
		ads.ShowAd ("stage", true, delegate(bool success) { result = success; });
		Run (1f);
		Assert.Equal (1, opened);
		Assert.False (result);

		Run (50f);
		Assert.True (ads.IsPossibleToShowAd ("stage"));
		ads.ShowAd ("stage", true);
		Run (1f);
		Assert.Equal (2, opened);

		Run (100f);
		Assert.False (ads.IsPossibleToShowAd ("stage"));
		result = null;
		ads.ShowAd ("stage", true, delegate(bool success) { result = success; });
		Run (1f);
		Assert.Equal (2, opened);
		Assert.False (result);
	}

	[Fact]
	public void Resume_ShowsResumeAdOnlyAfterResumeExpire ()
	{
		Started ();
		PlayerLoop.Pause (true);
		PlayerLoop.Pause (false);
		Run (1f);
		Assert.Equal (1, opened);

		PlayerLoop.Pause (true);
		Thread.Sleep (300);
		PlayerLoop.Pause (false);
		Run (1f);
		Assert.Equal (2, opened);
	}

	[Fact]
	public void DestroyAdManager_HidesBannersAndStops ()
	{
		AdManager ads = Started ();
		ads.ShowAd ("lobby", true);
		Run (1f);
		ads.DestroyAdManager ();
		ads.ShowAd ("stage", true);
		Run (1f);

		Assert.Contains ("BannerView ca-app-pub-1/b2 Hide", log.ToString ());
		Assert.Equal (1, opened);
	}

	[Fact]
	public void GetOrderByType_ListsTheOrdersOfThatType ()
	{
		AdManager ads = Started ();

		Assert.Equal (new[] { "b1", "b2", "b3" }, ads.GetOrderByType ("Banner").Select (order => order.id));
	}

	[Fact]
	public void BannerHeight_IsTheSmartBannersForTheScreen ()
	{
		AdManager ads = Started ();
		ads.ShowAd ("lobby", true);
		Run (1f);

		Assert.Equal (236, AdManager.GetBannerHeightInPixel ()); // 90 dp at 420 dpi
		Assert.Equal (236, ads.CurrentBanner.GetBannerHeightInPixel ());
	}

	[Fact]
	public void AdMobBanner_ReportsOnceShowsHidesLogsImpressionAndLetsGo ()
	{
		List<bool> results = new List<bool> ();
		AdMobBannerImpl banner = new AdMobBannerImpl (true, "ca-app-pub-1/b2", results.Add);
		FieldInfo view = typeof (AdMobBannerImpl).GetField ("admob", BindingFlags.NonPublic | BindingFlags.Instance);
		Run (1f);
		banner.Hide ();
		banner.Hide ();
		banner.Show ();
		((BannerView)view.GetValue (banner)).Click ();
		Run (1f);
		banner.Destroy ();
		new AdMobBannerImpl (false, "b1", results.Add);
		Run (1f);

		Assert.Equal (new[] { true, false }, results);
		Assert.Null (view.GetValue (banner));
		string[] lines = log.ToString ().Split ('\n').Where (line => line.StartsWith ("BannerView")).Select (line => line.TrimEnd ()).ToArray ();
		Assert.Equal (new[] { "at Bottom", "LoadAd", "Show", "Hide", "Show", "Destroy" }, lines.Take (6).Select (line => line.Substring (27)));
		Assert.Equal (new[] { "BannerView b1 at Top", "BannerView b1 LoadAd", "BannerView b1 Destroy" }, lines.Skip (6));
		Assert.Contains ("DWATTHelper.logEvent impression banner AdMob 1", log.ToString ());
	}
}
