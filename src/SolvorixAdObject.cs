/*
 * Keeps a single ad controller alive across scenes and spawns an AdManager whenever the static
 * NewAdReady flag is true, passing it the refresh time and the top and bottom enable flags that
 * AdSelectScript sets. Static HideAd and ShowAd act on all tagged ads without needing an instance.
 */
using UnityEngine;

public class SolvorixAdObject : MonoBehaviour {
 
	public string ProductID;
	public bool Ad_DebugLog = false;
	
	[HideInInspector]
	public GameObject AdManager;

	[HideInInspector]
	public GameObject GetInfoPrefab;


	string previousScene;
	string currentscene;

	public float AdRefreshTime = 20;

	float CountDownTime;
		
	public static SolvorixAdObject Instance;

	public static string pid;

	
	// Variables for first Ad SelectScript
	public static bool EnableTopAds;
	public static bool TopisCustom;
	public static float TopAdPosLeft;
	
	public static bool EnableBottomAds ;
	public static bool BottomisCustom;
	public static float BottomAdPosLeft;

	//Variables for Access Server
		public static string GoogleAdId;

	//Varibales for AdScript
		public static bool TempHideEnable = false;


	public static bool NewAdReady = true;
	void Awake()
	{
		
			// A second copy destroys itself at once and returns before any setup, so only the
			// first instance spawns prefabs and requests ads.
			if(Instance)
			{
			DestroyImmediate(gameObject);
			return;
			}

			pid = ProductID;
			Instantiate(GetInfoPrefab, Vector3.zero, Quaternion.identity);
			LogScript.log11 = SystemInfo.deviceName;
			LogScript.log12 = SystemInfo.deviceModel;
			previousScene = Application.loadedLevelName;
			// The first ad request happens in Awake, so it uses whatever EnableTopAds and
			// EnableBottomAds hold at that moment.
			CallAdsInRegularIntervals();
			DontDestroyOnLoad(gameObject);
			Instance = this;
		

	}
	void Start () 
	{
	}
	void Update ()
	{	
		
		LogScript.logEnable = Ad_DebugLog;
		CallAdsInRegularIntervals();
	
	
	}

	void CallAdsInRegularIntervals()
	{
	    // Nothing in this class sets NewAdReady back to true, so after the first request the next
	    // AdManager is spawned only once other code raises the flag.
	    if(NewAdReady == true)
		{
			NewAdReady = false;
			IniAd();
		    CountDownTime = AdRefreshTime ;
		}
	}
    void IniAd()
	{
		
		GameObject AccessServerGO =   (GameObject) Instantiate(AdManager , Vector3.zero, Quaternion.identity);
		AccessServer     accessServerComponent = AccessServerGO.GetComponent<AccessServer>();
		accessServerComponent.CountDown = AdRefreshTime;	// for centralized timing between different
		accessServerComponent.TopAdEnable = EnableTopAds;
		accessServerComponent.BottomAdEnable = EnableBottomAds;
	LogScript.log1 = " AdManager Created ";
	}
void OnGUI()
{
	// Draws each LogScript text in a fixed-pixel box, some with a label beside it; the positions
	// do not scale with screen size.
	if (LogScript.logEnable) 
	{
		
		GUI.Box(new Rect(10,400, 400,50),LogScript.log1);
			GUI.Box(new Rect(10,450, 400,50),LogScript.log2);
		GUI.Box(new Rect(10,500,400,50),LogScript.log3);
			GUI.Box(new Rect(10,550,400,50),LogScript.log4);
		GUI.Box(new Rect(10,600,400,50),LogScript.log5);
		GUI.Box(new Rect(10,650,400,50),LogScript.log6);
			GUI.Box(new Rect(10,700,400,50),LogScript.log7);
		GUI.Box(new Rect(410,700, 100,50),"GoogleAdId");
		GUI.Box(new Rect(10,750,400,50),LogScript.log8);
		GUI.Box(new Rect(410,750, 100,50),"UserAgentJAR");
		GUI.Box(new Rect(0,800, 790,50),LogScript.log9);
		GUI.Box(new Rect(10,850,400,50),LogScript.log10);
		GUI.Box(new Rect(10,900,400,50),LogScript.log11);
		GUI.Box(new Rect(410,900,100,50), "Device Name");
		GUI.Box(new Rect(10,950,400,50),LogScript.log12);
		GUI.Box(new Rect(410,950, 100,50),"Device Model");
		GUI.Box(new Rect(10,1000,400,50),LogScript.log13);
		GUI.Box(new Rect(410,1000,100,50), "UserAgent");
		
	}
	
}

public static void HideAd()
{
	// Sets TempHideEnable first, then calls HideAd on the AdScript of each object with this tag
	// that exists at call time.
	TempHideEnable = true;

	GameObject[] Ads = GameObject.FindGameObjectsWithTag("Ad_Solvorix1234");
	foreach (  GameObject Ad in Ads)
	{
	AdScript AdComponent = 	Ad.GetComponent<AdScript>();
	AdComponent.HideAd();
	}
}

public static void ShowAd()
{
	// Mirrors HideAd: clears TempHideEnable and calls ShowAd on every tagged AdScript.
	TempHideEnable = false;

	GameObject[] Ads = GameObject.FindGameObjectsWithTag("Ad_Solvorix1234");
	foreach (  GameObject Ad in Ads)
	{
		AdScript AdComponent = 	Ad.GetComponent<AdScript>();
		AdComponent.ShowAd();
	}
}


}
