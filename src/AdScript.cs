/*
 * Shows one banner, top or bottom as chosen by isTop, in a UniWebView that renders url as HTML and
 * is placed by the insets callback. Every frame it re-applies placement a few frames after a scene
 * change, follows the static enable flags, and after loading counts down to self-destruction.
 * shouldShow records whether the banner ought to be visible. TempHideEnable only suppresses Show
 * calls and leaves shouldShow unchanged.
 */
using UnityEngine;

public class AdScript : MonoBehaviour {
	/// <summary>
	/// The URL.
	/// </summary>
public string url;
/// <summary>
/// The web view.
/// </summary>
private UniWebView _webView;
/// <summary>
/// The count down.
/// </summary>
public float CountDown;
/// <summary>
/// Determine isTop or bottom
/// </summary>
public bool isTop;
/// <summary>
/// The timer start.
/// </summary>
private bool TimerStart;
/// <summary>
/// Level name
/// </summary>
public string ln;
/// <summary>
/// The cns .
/// </summary>
public bool cns;

/// <summary>
/// Counts Update calls since a scene change was detected. It is reset to 0 when it reaches 5.
/// </summary>
public int cn;
/// <summary>
/// Successful request then set true.
/// </summary>
private bool shouldShow;
/// <summary>
/// Last seen values of the static enable flags, so EnableDisableAd reacts only to changes.
/// </summary>
private bool lastEnableTopAds;
private bool lastEnableBottomAds;

void Awake(){
		DontDestroyOnLoad(this.gameObject);
		}
	
	void Start () {
	lastEnableTopAds=SolvorixAdObject.EnableTopAds;
	lastEnableBottomAds=SolvorixAdObject.EnableBottomAds;
		_webView=GetComponent<UniWebView>();
		// Setup and loading happen only when the view is added here. A UniWebView already on the
		// object is left unconfigured and unloaded.
		if (_webView==null) {
		_webView=gameObject.AddComponent<UniWebView>();
		_webView.InsetsForScreenOreitation+=InsetsForScreenOreitation;
		_webView.backButtonEnable=false;
		_webView.bouncesEnable=false;
		// With these schemes registered, taps on http and https links arrive through
		// OnReceivedMessage.
		_webView.AddUrlScheme("http"); 
		_webView.AddUrlScheme("https");
		_webView.OnReceivedMessage+=OnReceivedMessage;
		_webView.OnLoadComplete+=OnLoadComplete;
		
		_webView.SetShowSpinnerWhenLoading(false);
		_webView.SetTransparentBackground(true);
		_webView.LoadHTMLString(url, null);
		
		}
		
		// Stored so ResetPosFunc can detect a scene change by comparing names.
		ln=Application.loadedLevelName;
	}
	public void ResetPosFunc(){
		if (_webView!=null) {
			// Check Whether Level is changed or not.
			if (ln!=Application.loadedLevelName) {
				ln=Application.loadedLevelName;
				cns=true;
			}
			// On the detecting frame cn becomes 1, and on the fifth Update it reaches 5. The view
			// is then hidden, the insets handler is removed and re-added (so it is never doubled),
			// and the view is shown again only if shouldShow is set and there is no temporary
			// hide.
			if (cns) {
				cn++;
				if (cn>=5) {
					cns=false;
					cn=0;
					_webView.Hide();
					_webView.InsetsForScreenOreitation-=InsetsForScreenOreitation;
					_webView.InsetsForScreenOreitation+=InsetsForScreenOreitation;
					if(shouldShow && !SolvorixAdObject.TempHideEnable){
					_webView.Show();
					}
				}
			}
		}
		
	}
	/// <summary>
	/// Enables the disable ad.
	/// </summary>
	public void EnableDisableAd(){
	if (_webView!=null) {
		if (isTop) {
				// Disabling hides the view and clears shouldShow. Enabling sets shouldShow even
				// while temporarily hidden, so a later Show or reposition brings the banner back.
				if (lastEnableTopAds!=SolvorixAdObject.EnableTopAds) {
					if (!SolvorixAdObject.EnableTopAds) {
					_webView.Hide();
					shouldShow=false;
				}	
					else {
						if(!SolvorixAdObject.TempHideEnable){
						_webView.Show();
						}
						shouldShow=true;
					}
					lastEnableTopAds=SolvorixAdObject.EnableTopAds;
				}
			}
		else {
				if (lastEnableBottomAds!=SolvorixAdObject.EnableBottomAds) {
					if (!SolvorixAdObject.EnableBottomAds) {
					_webView.Hide();
					shouldShow=false;
				}
					else {
						if(!SolvorixAdObject.TempHideEnable){
						_webView.Show();
						}
						shouldShow=true;
					}	
					lastEnableBottomAds=SolvorixAdObject.EnableBottomAds;
				}
		}
		}
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// The countdown runs last, because it may destroy the view the first two steps use.
		ResetPosFunc();
		EnableDisableAd();
		updateTime();
	}
//Get Insets For Top Or Botton Webview.
	private UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView,UniWebViewOrientation orientation){
		// Scale factor for the banner size. A dpi strictly between 161 and 162 matches no branch
		// and leaves it at 0.
		float multfactor=0f;
		float dpi=Screen.dpi;
		LogScript.log1=""+dpi;
		// Low or unknown dpi falls back to resolution: 2 when the screen exceeds 1000×600 in the
		// current orientation, otherwise 1.
		if (dpi<=161.0f) {
			//For Common Drawable Devices.
			if (orientation==UniWebViewOrientation.LandScape) {
				if (Screen.height>600.0f && Screen.width>1000){
					multfactor=2.0f;
				}
				else {
					multfactor=1.0f;
				}
			}
			else {
				if (Screen.height>1000.0f && Screen.width>600){
					multfactor=2.0f;
				}
				else {
					multfactor=1.0f;
				}
			}
		}
		//Drawable Devices with dpi in between 162 and 180
		else if (dpi>=162.0f && dpi<180.0f) {
			multfactor=1.0f;
		}
		//Drawable Devices with dpi in between 180 and 270
		else if (dpi>=180.0f && dpi<270.0f) {
			multfactor=1.5f;
		}
		//Drawable Devices with dpi in between 270 and 360
		else if (dpi>=270.0f && dpi <360.0f) {
			multfactor=2.0f;
		}		
		//Devices with dpi>=360
		else if (dpi>=360.0f) {
			multfactor=3.0f;
		}

	// The banner is 340·m wide and 65·m tall. When centred, the left and right insets are width/2
	// − 170·m: a width of 1080 with m=3 gives 30 each, with top inset 0 and bottom inset height −
	// 195. Custom placement uses TopAdPosLeft as the left inset and width − (left + 340·m) as the
	// right.
	if (isTop) {
				if (!SolvorixAdObject.TopisCustom) {
						if (orientation == UniWebViewOrientation.Portrait) {
								return new UniWebViewEdgeInsets (0, (int)((UniWebViewHelper.screenWidth * 0.5f) - 170.0f * multfactor), (int)(UniWebViewHelper.screenHeight - 65.0f * multfactor), (int)((UniWebViewHelper.screenWidth * 0.5f) - 170.0f * multfactor));
						} else {
								return new UniWebViewEdgeInsets (0, (int)((UniWebViewHelper.screenWidth * 0.5f) - 170.0f * multfactor), (int)(UniWebViewHelper.screenHeight - 65.0f * multfactor), (int)((UniWebViewHelper.screenWidth * 0.5f) - 170.0f * multfactor));
						}
				} else {
								return new UniWebViewEdgeInsets (0, (int)SolvorixAdObject.TopAdPosLeft, (int)(UniWebViewHelper.screenHeight - (0 + (65.0f * multfactor))), (int)(UniWebViewHelper.screenWidth - (SolvorixAdObject.TopAdPosLeft + (340.0f * multfactor))));
						
				}

		} else {
				// Mirrors the top case, with the top inset at height − 65·m and the bottom inset
				// at 0.
				if (!SolvorixAdObject.BottomisCustom) {
						if (orientation == UniWebViewOrientation.Portrait) {
								return new UniWebViewEdgeInsets ((int)(UniWebViewHelper.screenHeight - 65.0f * multfactor), (int)((UniWebViewHelper.screenWidth * 0.5) - 170.0f * multfactor), 0, (int)((UniWebViewHelper.screenWidth * 0.5f) - 170.0f * multfactor));
						} else {
								return new UniWebViewEdgeInsets ((int)(UniWebViewHelper.screenHeight - 65.0f * multfactor), (int)((UniWebViewHelper.screenWidth * 0.5) - 170.0f * multfactor), 0, (int)((UniWebViewHelper.screenWidth * 0.5f) - 170.0f * multfactor));
						}
				} else {
								return new UniWebViewEdgeInsets ((int)(UniWebViewHelper.screenHeight - 65.0f * multfactor), (int)SolvorixAdObject.BottomAdPosLeft, 0, (int)(UniWebViewHelper.screenWidth - (SolvorixAdObject.BottomAdPosLeft + (340.0f * multfactor))));
				}
		}
	}
	private void OnReceivedMessage(UniWebView webView,UniWebViewMessage message){
	System.Uri target;
	// Only absolute http or https URIs are handed to the external browser. Other messages are
	// ignored.
	if (System.Uri.TryCreate(message.rawMessage, System.UriKind.Absolute, out target) &&
		(target.Scheme == System.Uri.UriSchemeHttp || target.Scheme == System.Uri.UriSchemeHttps)) {
		Application.OpenURL(message.rawMessage);
	}
	}
	
	
	private void OnLoadComplete(UniWebView webView,bool success,string errorMessage){
		// On a failed load nothing is shown, but the timer below still starts, so the object still
		// expires.
		if (success) {
				if (isTop) {
						if (!SolvorixAdObject.EnableTopAds) {
								_webView.Hide ();
								shouldShow = false;
						} else {
							if(!SolvorixAdObject.TempHideEnable){
								_webView.Show ();
							}
								shouldShow = true;
						}
				} else {
						if (!SolvorixAdObject.EnableBottomAds) {
								_webView.Hide ();
								shouldShow = false;
						} else {
							if(!SolvorixAdObject.TempHideEnable){
								_webView.Show ();
							}
								shouldShow = true;
						}
				}
				
		}
	TimerStart=true;
	}
	
	#region TimeCounter
	/// <summary>
	/// Updates the time.
	/// </summary>
	private void  updateTime(){
		// Runs only after a load attempt. Clearing _webView makes the null guards in the other
		// methods skip it afterwards.
		if (TimerStart) {
		CountDown-=Time.deltaTime;
		if (CountDown<0.0f) {
				_webView.Hide();
				Destroy(_webView);
				_webView=null;
				Destroy(this.gameObject);
			if(isTop){
				LogScript.log3="Destroyed";
				LogScript.log4="Destroyed";
			}
			else {
				LogScript.log5="Destroyed";
				LogScript.log6="Destroyed";
			}
			LogScript.log10="Destroyed";
		}
	}
		
}
	#endregion
	
	/// <summary>
	/// Shows the ad.
	/// </summary>
	public void ShowAd(){
		// Honours the enable and temporary-hide flags without changing shouldShow.
		if (_webView==null) return;
		if(isTop)
		{
			if(SolvorixAdObject.EnableTopAds && !SolvorixAdObject.TempHideEnable){
			_webView.Show();
			}
		}
		else 
		{
			if(SolvorixAdObject.EnableBottomAds && !SolvorixAdObject.TempHideEnable){
			_webView.Show();
			}
		}
		}
		/// <summary>
		/// Hides the ad.
		/// </summary>
	public void HideAd(){
		// Hides only enabled positions. Disabled positions are hidden by EnableDisableAd or
		// OnLoadComplete instead.
		if (_webView==null) return;
		if(isTop)
		{
			if(SolvorixAdObject.EnableTopAds)
			{
			_webView.Hide();
			}
		}
		else 
		{
			if(SolvorixAdObject.EnableBottomAds){
			_webView.Hide();
			}
		}
		}
}
