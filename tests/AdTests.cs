using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test plays the example's scene through the engine stand-in, with the ad server stand-in on loopback.
public class AdTests {
	/// <summary>
	/// Port 0 lets the system pick a free port, which the static constructor reads back through
	/// Port.
	/// </summary>
	static readonly AdServer server = new AdServer(0, AdServer.AdsFile());
	const string TopHtml = "<a href=\"https://shop.example/offer/1\">Offer one</a>";
	const string BottomHtml = "<a href=\"https://shop.example/offer/2\">Offer two</a>";

	static AdTests() {
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
		WWW.trusted.Add(AdServer.Certificate);
	}

	public AdTests() {
		// Clear also drops objects kept by DontDestroyOnLoad, so no controller from an earlier
		// test survives; the static fields below outlive objects and are set back by hand.
		Engine.Clear();
		SolvorixAdObject.Instance = null;
		SolvorixAdObject.NewAdReady = true;
		SolvorixAdObject.TempHideEnable = false;
		SolvorixAdObject.GoogleAdId = null;
		Screen.width = 1080;
		Screen.height = 1920;
		Screen.dpi = 320;
		server.Ads = AdServer.AdsFile();
		// Draining makes Single and Count checks on Requests see only this test's requests.
		while (server.Requests.TryDequeue(out _)) {}
		Scene.Build("pid42");
	}

	/// Plays frames of a tenth of a second until done holds; returns the seconds played.
	static float PlayUntil(Func<bool> done) {
		float played = 0;
		// At most 2000 frames, 200 played seconds; the short sleep gives the server task and the
		// HTTP request real time, since the frames themselves carry no delay.
		for (int i = 0; i < 2000 && !done(); i++, played += 0.1f) {
			Engine.Frame(0.1f);
			Thread.Sleep(2);
		}
		Assert.True(done());
		return played;
	}

	/// <summary>
	/// Engine.live still holds objects destroyed during the current frame, so the implicit bool
	/// filters them out.
	/// </summary>
	static T[] Alive<T>() where T : class { return Engine.live.Where(g => g).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray(); }

	static UniWebView Banner(bool top) { return Alive<AdScript>().Single(a => a.isTop == top).GetComponent<UniWebView>(); }

	static bool BothShown() { return Alive<UniWebView>().Count(v => v.shown) == 2; }

	[Fact]
	public void ControllerStartsOnceAndSurvivesLevelLoads() {
		// Build only queues Level1, so this frame loads it at its end and only Awake has run on
		// its objects when the next lines check.
		Engine.Frame(0.1f);
		SolvorixAdObject first = SolvorixAdObject.Instance;
		Assert.Equal("pid42", SolvorixAdObject.pid);
		Assert.Equal(SystemInfo.deviceName, LogScript.log11);
		Assert.Equal(SystemInfo.deviceModel, LogScript.log12);
		Assert.Single(Alive<AccessServer>());
		Assert.Single(Alive<GetInfo>());
		// Reloading Level1 spawns a new controller; the kept first one must stay the only live
		// one.
		Application.LoadLevel("Level1");
		Engine.Frame(0.1f);
		Assert.Same(first, Alive<SolvorixAdObject>().Single());
		Assert.Single(Alive<AccessServer>());
	}

	[Fact]
	public void AdRequestSplitsTheAnswerIntoTopAndBottomBanners() {
		PlayUntil(() => Alive<AdScript>().Length == 2);
		Assert.StartsWith("https://ads.example/ads/androidhadsreq.aspx?pid=pid42&imeiVal=" + SystemInfo.deviceUniqueIdentifier + "&googleIdVal=", server.Requests.Single());
		AdScript top = Alive<AdScript>().Single(a => a.isTop), bottom = Alive<AdScript>().Single(a => !a.isTop);
		Assert.Equal(TopHtml, top.url);
		Assert.Equal(BottomHtml, bottom.url);
		Assert.Equal(20f, top.CountDown);
		Assert.Equal(20f, bottom.CountDown);
	}

	[Fact]
	public void OneAdAnswerServesBothBanners() {
		server.Ads = "<b>only</b>:::::9";
		PlayUntil(() => Alive<AdScript>().Length == 2);
		Assert.All(Alive<AdScript>(), a => Assert.Equal("<b>only</b>", a.url));
	}

	[Fact]
	public void BannersShowCentredAtTopAndBottom() {
		PlayUntil(BothShown);
		Assert.Equal(TopHtml, Banner(true).html);
		// At 1080x1920 and 320 dpi the factor is 2: the banner is 680x130, so left is (1080-680)/2
		// = 200 and the far edge inset is 1920-130 = 1790.
		Assert.Equal(new UniWebViewEdgeInsets(0, 200, 1790, 200), Banner(true).insets);
		Assert.Equal(BottomHtml, Banner(false).html);
		Assert.Equal(new UniWebViewEdgeInsets(1790, 200, 0, 200), Banner(false).insets);
	}

	[Fact]
	public void DpiFactorScalesTheBannerInEachRangeAndOrientation() {
		PlayUntil(BothShown);
		UniWebView view = Banner(true);
		(int width, int height, float dpi, float factor)[] cases = {
			(480, 800, 120f, 1f), (1080, 1920, 120f, 2f), (800, 480, 120f, 1f), (1920, 1080, 120f, 2f),
			(1080, 1920, 170f, 1f), (1080, 1920, 200f, 1.5f), (1080, 1920, 300f, 2f), (1080, 1920, 400f, 3f) };
		// Show recomputes insets through the banner's handler; the banner must measure 340x65
		// times the factor, within one pixel, e.g. 1080x1920 at 200 dpi gives a width of 510 or
		// 511.
		foreach (var c in cases) {
			Screen.width = c.width;
			Screen.height = c.height;
			Screen.dpi = c.dpi;
			view.Show();
			Assert.InRange(c.width - view.insets.left - view.insets.right, 340 * c.factor, 340 * c.factor + 1);
			Assert.InRange(c.height - view.insets.top - view.insets.bottom, 65 * c.factor, 65 * c.factor + 1);
		}
	}

	[Fact]
	public void SceneSwitchHidesAndShowsARunningBannerAtItsPosition() {
		PlayUntil(BothShown);
		AdSelectScript select = Alive<AdSelectScript>().Single();
		select.ShowTopAd = false;
		Engine.Frame(0.1f);
		Assert.False(Banner(true).shown);
		Assert.True(Banner(false).shown);
		select.ShowTopAd = true;
		select.TopAdCustomPos = true;
		select.TopAdPos = 0.5f;
		Engine.Frame(0.1f);
		Assert.True(Banner(true).shown);
		// A position of 0.5 puts the left edge at 0.5 x 1080 = 540.
		Assert.Equal(540, Banner(true).insets.left);
	}

	[Fact]
	public void RefreshReplacesTheCycleAfterAdRefreshTime() {
		PlayUntil(BothShown);
		UnityEngine.Object[] first = Alive<AdScript>().Concat<UnityEngine.Object>(Alive<AccessServer>()).ToArray();
		AccessServer cycle = Alive<AccessServer>().Single();
		// The cycle's AccessServer must be destroyed after about 20 played seconds, after which a
		// second request arrives.
		Assert.InRange(PlayUntil(() => !cycle), 19.5f, 20.5f);
		PlayUntil(() => server.Requests.Count == 2);
		Assert.All(first, o => Assert.False(o));
		Assert.Single(Alive<AccessServer>());
	}

	[Fact]
	public void HideAdKeepsBannersHiddenUntilShowAd() {
		PlayUntil(BothShown);
		AdSelectScript select = Alive<AdSelectScript>().Single();
		SolvorixAdObject.HideAd();
		select.ShowTopAd = false;
		Engine.Frame(0.1f);
		select.ShowTopAd = true;
		Engine.Frame(0.1f);
		// After HideAd, turning ShowTopAd off and on over two frames must not show either banner.
		Assert.DoesNotContain(Alive<UniWebView>(), v => v.shown);
		SolvorixAdObject.ShowAd();
		Assert.True(BothShown());
	}

	[Fact]
	public void LevelLoadMovesTheBannersFiveFramesLater() {
		PlayUntil(BothShown);
		Application.LoadLevel("Level2");
		for (int i = 0; i < 5; i++) Engine.Frame(0.1f);
		Assert.Equal(200, Banner(false).insets.left);
		Engine.Frame(0.1f);
		// Level2's position 0.25 gives left 0.25 x 1080 = 270 and right 1080-270-680 = 130,
		// applied on the sixth frame.
		Assert.Equal(new UniWebViewEdgeInsets(1790, 270, 0, 130), Banner(false).insets);
		Assert.True(Banner(false).shown);
		Assert.False(Banner(true).shown);
	}

	[Fact]
	public void TappedLinkOpensInTheBrowser() {
		PlayUntil(BothShown);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// OpenURL prints instead of opening, so console output is captured to check it.
		Console.SetOut(output);
		Banner(true).Tap("https://shop.example/offer/1");
		Console.SetOut(console);
		Assert.Contains("OpenURL https://shop.example/offer/1", output.ToString());
	}

	[Fact]
	public void GetInfoHandsTheGoogleAdIdToTheAdRequestAndGoes() {
		string adId = com.solvorix.googleadid.UserActivity.CallAdId(null);
		PlayUntil(() => server.Requests.Any(r => r.EndsWith("&googleIdVal=" + adId)));
		Assert.Empty(Alive<GetInfo>());
		Assert.Equal(com.solvorix.googleadid.UserActivity.GetUserAgent(), LogScript.log8);
	}

	[Fact]
	public void DebugOverlayDrawsTheLogOnlyWhenOn() {
		// The first frame loads Level1 and the second runs Start, Update and OnGUI, so the log is
		// drawn.
		Engine.Frame(0.1f);
		Engine.Frame(0.1f);
		Assert.Contains("GoogleAdId", GUI.drawn);
		Assert.Contains(SystemInfo.deviceModel, GUI.drawn);
		SolvorixAdObject.Instance.Ad_DebugLog = false;
		Engine.Frame(0.1f);
		Assert.Equal(new[] { "[Level1]", "[Level2]" }, GUI.drawn);
	}

	[Fact]
	public void TestMenuButtonsLoadTheirLevels() {
		Engine.Frame(0.1f);
		// The level loads at the end of this same frame, and the click is cleared after OnGUI.
		GUI.click = "Level2";
		Engine.Frame(0.1f);
		Assert.Equal("Level2", Application.loadedLevelName);
		GUI.click = "Level1";
		Engine.Frame(0.1f);
		Assert.Equal("Level1", Application.loadedLevelName);
	}
}
