using UnityEngine;

/// Define the orientation type for UniWebView.
/// <summary>
/// There are two usually used orientaion for mobile device: 
/// portrait and landscap. You can use one of them in UniWebView control.
/// </summary>
public enum UniWebViewOrientation {
	/// The portrait orientaion.
	Portrait			= 0,
	/// The landscape orientaion.
	LandScape			= 1
}
