/*
 * Draws two buttons labelled with but1 and but2, each loading the scene of that name.
 */
using UnityEngine;

public class Testgui : MonoBehaviour {
public string but1;
public string but2;
void OnGUI () {
		if (GUI.Button(new Rect (50, 200, 100, 50), but1)){
		Application.LoadLevel(but1);
		}
		if (GUI.Button(new Rect (50, 275, 100, 50), but2)) {
		Application.LoadLevel(but2);
		}
}
	
}
