/*
 * Static text slots, each starting as "Not done", that scripts overwrite with status values such
 * as the dpi, the ad ID or "Destroyed". logEnable is a static flag that defaults to false.
 */
using UnityEngine;

public class LogScript : MonoBehaviour {
	public static bool logEnable=false;
	public static string log1="Not done";
	public static string log2="Not done";
	public static string log3="Not done";
	public static string log4="Not done";
	public static string log5="Not done";
	public static string log6="Not done";
	public static string log7="Not done";
	public static string log8="Not done";
	public static string log9="Not done";
	public static string log10="Not done";
	public static string log11="Not done";
	public static string log12="Not done";
	public static string log13="Not done";
}
