// Stand-in for the UniWebView web-view plug-in: only what AdScript calls, plus the host's part (a tap
// on a link). Nothing is rendered: it keeps the HTML, whether it is shown and its insets.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

public class UniWebView : MonoBehaviour {
	public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;
	public event Action<UniWebView, UniWebViewMessage> OnReceivedMessage;
	public event Action<UniWebView, bool, string> OnLoadComplete;
	public bool backButtonEnable;
	public bool bouncesEnable;
	public string html;
	public bool shown;
	public UniWebViewEdgeInsets insets;
	readonly List<string> schemes = new List<string>();

	public void AddUrlScheme(string scheme) { schemes.Add(scheme); }

	public void SetShowSpinnerWhenLoading(bool show) {}

	public void SetTransparentBackground(bool transparent) {}

	public void LoadHTMLString(string htmlString, string baseUrl) {
		html = htmlString;
		OnLoadComplete(this, true, null);
	}

	public void Show() {
		shown = true;
		insets = InsetsForScreenOreitation(this, Screen.width > Screen.height ? UniWebViewOrientation.LandScape : UniWebViewOrientation.Portrait);
	}

	public void Hide() { shown = false; }

	/// The host delivers a tap on a link in the page.
	public void Tap(string link) {
		if (schemes.Contains(link.Split(':')[0])) OnReceivedMessage(this, new UniWebViewMessage(link));
	}
}

public struct UniWebViewEdgeInsets {
	public int top, left, bottom, right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}

	public override string ToString() { return "top " + top + " left " + left + " bottom " + bottom + " right " + right; }
}

public class UniWebViewMessage {
	public readonly string rawMessage;

	public UniWebViewMessage(string rawMessage) { this.rawMessage = rawMessage; }
}

public static class UniWebViewHelper {
	public static int screenWidth { get { return Screen.width; } }
	public static int screenHeight { get { return Screen.height; } }
}
