// The start: does the engine's part and no more. It builds the prefabs and the two levels as the
// Unity editor would, loads the first level and plays frames at the real pace.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using UnityEngine;

public static class Scene {
	/// <summary>
	/// Builds the prefabs and the levels Level1 and Level2, and loads Level1 in the next frame.
	/// </summary>
	public static void Build(string productId) {
		GameObject banner = new GameObject();
		banner.tag = "Ad_Solvorix1234";
		banner.AddComponent<AdScript>();
		GameObject adManager = new GameObject();
		AccessServer accessServer = adManager.AddComponent<AccessServer>();
		accessServer.TopAd = banner;
		accessServer.BottomAd = banner;
		GameObject getInfo = new GameObject();
		getInfo.AddComponent<GetInfo>();

		Engine.levels["Level1"] = () => {
			SolvorixAdObject controller = new GameObject().AddComponent<SolvorixAdObject>();
			controller.ProductID = productId;
			controller.Ad_DebugLog = true;
			controller.AdManager = adManager;
			controller.GetInfoPrefab = getInfo;
			AdSelectScript select = new GameObject().AddComponent<AdSelectScript>();
			select.ShowTopAd = true;
			select.ShowBottomAd = true;
			return new GameObject[] { controller.gameObject, select.gameObject, Menu() };
		};
		Engine.levels["Level2"] = () => {
			AdSelectScript select = new GameObject().AddComponent<AdSelectScript>();
			select.ShowBottomAd = true;
			select.BottomAdCustomPos = true;
			select.BottomAdPos = 0.25f;
			return new GameObject[] { select.gameObject, Menu() };
		};
		Application.LoadLevel("Level1");
	}

	static GameObject Menu() {
		Testgui menu = new GameObject().AddComponent<Testgui>();
		menu.but1 = "Level1";
		menu.but2 = "Level2";
		return menu.gameObject;
	}
}

public static class Program {
	/// <summary>
	/// Plays frames until standard input ends; each line read clicks the button of that label.
	/// </summary>
	public static void Main(string[] args) {
		// The device trusts the ad server stand-in's certificate, as if installed on it.
		WWW.trusted.Add(X509CertificateLoader.LoadCertificateFromFile(Path.Combine(AppContext.BaseDirectory, "ads.crt")));
		Scene.Build(args.Length > 0 ? args[0] : "example");
		ConcurrentQueue<string> clicks = new ConcurrentQueue<string>();
		bool ended = false;
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) clicks.Enqueue(line.Trim());
			ended = true;
		}) { IsBackground = true }.Start();
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0, reported = 0;
		while (!ended || !clicks.IsEmpty) {
			clicks.TryDequeue(out GUI.click);
			Thread.Sleep(30);
			double now = clock.Elapsed.TotalSeconds;
			Engine.Frame((float)(now - last));
			last = now;
			if (now - reported >= 1) {
				reported = now;
				Report();
			}
		}
	}

	static void Report() {
		Console.WriteLine("level " + Application.loadedLevelName);
		foreach (GameObject ad in GameObject.FindGameObjectsWithTag("Ad_Solvorix1234")) {
			UniWebView view = ad.GetComponent<UniWebView>();
			if (view != null) Console.WriteLine("  banner " + (view.shown ? "shown " : "hidden ") + view.insets + "  " + view.html);
		}
		Console.WriteLine("  drew: " + string.Join(" | ", GUI.drawn));
	}
}
