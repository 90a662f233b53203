/*
 * Each frame sets y to a gray that runs from white at x = 0 to black at x = 100; Lerp clamps, so
 * larger x stays black.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	public float x;
	public Color y;
	
	void Update () {
		y = Color.Lerp(Color.white, Color.black, x / 100); 
	}
}
