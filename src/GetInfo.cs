using UnityEngine;

/// <summary>
/// Each frame it asks the Android side for the advertising ID and user agent, and destroys itself
/// once both are usable.
/// </summary>
public class GetInfo : MonoBehaviour {
	/// <summary>
	/// The testobj.
	/// </summary>
	private AndroidJavaObject testobj;
	/// <summary>
	/// The player activity context.
	/// </summary>
	private AndroidJavaObject playerActivityContext;
	/// <summary>
	/// The user agent value.
	/// </summary>
	private string UserAgent;
	/// <summary>
	/// The google ad identifier value.
	/// </summary>
	private string GoogleAdId;
	
	void Start(){
		try {
		if (testobj == null) {
			using (var actClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				playerActivityContext = actClass.GetStatic<AndroidJavaObject> ("currentActivity");
			}
			if (playerActivityContext == null) {
				Debug.Log ("Not Worked");
			}
				}
		}
		catch(System.Exception e){
			Debug.Log(e);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update(){
			// Failures are only logged; the next frame tries again.
			try {
				// An ID that is null, empty or "0", or a null user agent, means another call.
				if (GoogleAdId==null || GoogleAdId=="0" || GoogleAdId==string.Empty || UserAgent==null){
					CallAd();
				}
				else {
				Destroy(this.gameObject);
				}
			}
			catch(System.Exception e){
			Debug.Log(e);
			}
	}
	/// <summary>
	/// Calls the ad.
	/// </summary>
	public void CallAd(){
		AndroidJavaClass jc = new AndroidJavaClass ("com.solvorix.googleadid.UserActivity");
		GoogleAdId=jc.CallStatic<string>("CallAdId",playerActivityContext);
		UserAgent=jc.CallStatic<string>("GetUserAgent");
		LogScript.log7 =GoogleAdId;
		LogScript.log8 =UserAgent;
		SolvorixAdObject.GoogleAdId=GoogleAdId;
	}
}
