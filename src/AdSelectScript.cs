/*
 * Each frame, copies this component's inspector choices into SolvorixAdObject's static ad
 * settings, turning the two position fractions into pixel offsets.
 */
using UnityEngine;

public class AdSelectScript : MonoBehaviour {

public bool ShowTopAd;
public bool TopAdCustomPos;
public float TopAdPos;

public bool ShowBottomAd;
public bool BottomAdCustomPos;
public float BottomAdPos;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		SolvorixAdObject.EnableTopAds = ShowTopAd;
		SolvorixAdObject.TopisCustom = TopAdCustomPos;
		// The position is a fraction of screen width: 0.25 on a 1080-pixel-wide screen gives 270.
		SolvorixAdObject.TopAdPosLeft = Screen.width * TopAdPos;

		SolvorixAdObject.EnableBottomAds = ShowBottomAd;
		SolvorixAdObject.BottomisCustom = BottomAdCustomPos;
		SolvorixAdObject.BottomAdPosLeft = Screen.width * BottomAdPos;

	
	}
}
