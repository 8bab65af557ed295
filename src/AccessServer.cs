/*
 * Fetches ad markup once from a remote server, splits the reply into a top and a bottom entry, and
 * spawns one prefab carrying an AdScript for each, handing both the same CountDown. The object
 * survives scene loads. Once the request finishes, whether it succeeded or threw, TimerStart is
 * set. Update then counts CountDown down, destroys this object and raises NewAdReady.
 */
using UnityEngine;
using System;
using System.Collections;

public class AccessServer : MonoBehaviour {
	/// <summary>
	/// The ads prefab objects
	/// </summary>
public GameObject TopAd;
public GameObject BottomAd;
public GameObject MiscAd;

/// <summary>
/// The ad server's full answer.
/// </summary>
private string _adFullAnswer;
/// <summary>
/// The count down.
/// </summary>
public float CountDown;
/// <summary>
/// The top ad enable.
/// </summary>
public bool TopAdEnable;
/// <summary>
/// The bottom ad enable.
/// </summary>
public bool BottomAdEnable;
/// <summary>
/// The timer start.
/// </summary>
private bool TimerStart;
	
	void Awake(){
	DontDestroyOnLoad(this.gameObject);
		}
	IEnumerator Start () {
		// The query carries the pid and Google ad ID from static fields, plus the device's unique
		// identifier.
		string url="https://ads.example/ads/androidhadsreq.aspx?pid="+SolvorixAdObject.pid+"&imeiVal="+SystemInfo.deviceUniqueIdentifier+"&googleIdVal="+SolvorixAdObject.GoogleAdId;
		WWW www=new WWW(url);
		yield return www;
		try {
			_adFullAnswer=www.text;
		// The reply is read as "top~bottom". Without a '~', the single entry is reused for both,
		// so "a:::::x" becomes {"a:::::x","a:::::x"}.
		string[] adlist=_adFullAnswer.Split(new char[]{'~'});
		if (adlist.Length<2 || adlist[1]==null) {
			adlist=new string[]{adlist[0],adlist[0]};
		}
			Debug.Log("Array "+_adFullAnswer);
			Debug.Log("Array "+adlist[0]);
			Debug.Log("Array "+adlist[1]);
		// Only the text before the first ":::::" is kept. AdScript loads it as an HTML string, not
		// as a URL.
		string [] topAd=adlist[0].Split(new string[]{":::::"},StringSplitOptions.None);
		
		string [] bottomAd;
		try {
			bottomAd= adlist[1].Split(new string[]{":::::"},StringSplitOptions.None);
		}
		catch(Exception e){
			Debug.Log(e);
			// If splitting the bottom entry throws, the bottom banner mirrors the top one.
			adlist[1]=adlist[0];
			bottomAd=adlist[1].Split(new string[]{":::::"},StringSplitOptions.None);
		}
		
		GameObject topadGO=(GameObject)Instantiate(TopAd,Vector3.zero,Quaternion.identity);
		AdScript topAdScript=topadGO.GetComponent<AdScript>();
		topAdScript.url=topAd[0];
		topAdScript.CountDown=CountDown;
		topAdScript.isTop=true;
		
		
		GameObject bottomadGO=(GameObject)Instantiate(BottomAd,Vector3.zero,Quaternion.identity);
		AdScript bottomAdScript=bottomadGO.GetComponent<AdScript>();
		bottomAdScript.url=bottomAd[0];
		bottomAdScript.CountDown=CountDown;
		bottomAdScript.isTop=false;
		
		// Set on both the success path and the catch path, so the fetcher expires even when no
		// banners were created.
		TimerStart=true;
		
		
		}catch(Exception e){
			Debug.Log(e);
			TimerStart=true;
		}
		www.Dispose();
		LogScript.log2="AdServer: Top Bottom Created ";
		}
		
		
	
	// Update is called once per frame
	void Update () {
		UpdateTimer();
	
	}
	
	void UpdateTimer(){
		if (TimerStart) {
			// The ads start their own copies of this countdown only after their page loads, so
			// they usually outlast this fetcher.
			CountDown-=Time.deltaTime;
			if(CountDown<0.0f){
				Destroy(this.gameObject);
				SolvorixAdObject.NewAdReady=true;
				LogScript.log2 ="AdServer: AdFetch Object Destroyed";
			}
		}
	}
}
