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
/// The _ad full path.
/// </summary>
private string _adFullPath;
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
		string url=null;
		string  pid=SolvorixAdObject.pid;
		
		string id=SystemInfo.deviceUniqueIdentifier;
		url="https://ads.example/ads/androidhadsreq.aspx?pid="+pid+"&imeiVal="+id+"&googleIdVal="+SolvorixAdObject.GoogleAdId;
		WWW www=new WWW(url);
		yield return www;
		try {
			_adFullPath=www.text;
		string[] adlist=new string[2];
		adlist =_adFullPath.Split(new char[]{'~'});
		if (adlist.Length<2 || adlist[1]==null) {
			adlist=new string[]{adlist[0],adlist[0]};
		}
			Debug.Log("Array "+_adFullPath);
			Debug.Log("Array "+adlist[0]);
			Debug.Log("Array "+adlist[1]);
		string [] topAd=new string[3];
		topAd=adlist[0].Split(new string[]{":::::"},StringSplitOptions.None);
		
		string [] bottomAd=new string[3];
		try {
			bottomAd= adlist[1].Split(new string[]{":::::"},StringSplitOptions.None);
		}
		catch(Exception e){
			Debug.Log(e);
			adlist[1]=adlist[0];
			bottomAd=adlist[1].Split(new string[]{":::::"},StringSplitOptions.None);
		}
		
		GameObject topadGO=(GameObject)Instantiate(TopAd,Vector3.zero,Quaternion.identity);
		AdScript adobj1=topadGO.GetComponent<AdScript>();
		adobj1.url=topAd[0];
		adobj1.CountDown=CountDown;
		adobj1.isTop=true;
		
		
		GameObject bottomadGO=(GameObject)Instantiate(BottomAd,Vector3.zero,Quaternion.identity);
		AdScript adobj2=bottomadGO.GetComponent<AdScript>();
		adobj2.url=bottomAd[0];
		adobj2.CountDown=CountDown;
		adobj2.isTop=false;
		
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
			CountDown-=Time.deltaTime;
			if(CountDown<0.0f){
				Destroy(this.gameObject);
				SolvorixAdObject.NewAdReady=true;
				LogScript.log2 ="AdServer: AdFetch Object Destroyed";
			}
		}
	}
}
