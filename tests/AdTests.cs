using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test plays the example's scene through the engine stand-in, with the ad server stand-in on loopback.
public class AdTests {
	static readonly AdServer server = new AdServer(0, AdServer.AdsFile());
	const string TopHtml = "<a href=\"https://shop.example/offer/1\">Offer one</a>";
	const string BottomHtml = "<a href=\"https://shop.example/offer/2\">Offer two</a>";

	static AdTests() { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port); }

	public AdTests() {
		Engine.Clear();
		SolvorixAdObject.Instance = null;
		SolvorixAdObject.NewAdReady = true;
		SolvorixAdObject.TempHideEnable = false;
		SolvorixAdObject.GoogleAdId = null;
		server.Ads = AdServer.AdsFile();
		while (server.Requests.TryDequeue(out _)) {}
		Scene.Build("pid42");
	}

	/// Plays frames of a tenth of a second until done holds; returns the seconds played.
	static float PlayUntil(Func<bool> done) {
		float played = 0;
		for (int i = 0; i < 2000 && !done(); i++, played += 0.1f) {
			Engine.Frame(0.1f);
			Thread.Sleep(2);
		}
		Assert.True(done());
		return played;
	}

	static T[] Alive<T>() where T : class { return Engine.live.Where(g => g).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray(); }

	static UniWebView Banner(bool top) { return Alive<AdScript>().Single(a => a.isTop == top).GetComponent<UniWebView>(); }

	static bool BothShown() { return Alive<UniWebView>().Count(v => v.shown) == 2; }

	[Fact]
	public void BothBannersShowTheServersAds() {
		PlayUntil(BothShown);
		Assert.Equal(TopHtml, Banner(true).html);
		Assert.Equal(BottomHtml, Banner(false).html);
	}

	[Fact]
	public void GetInfoHandsTheGoogleAdIdToTheAdRequestAndGoes() {
		string adId = com.solvorix.googleadid.UserActivity.CallAdId(null);
		PlayUntil(() => server.Requests.Any(r => r.EndsWith("&googleIdVal=" + adId)));
		Assert.Empty(Alive<GetInfo>());
		Assert.Equal(com.solvorix.googleadid.UserActivity.GetUserAgent(), LogScript.log8);
	}
}
