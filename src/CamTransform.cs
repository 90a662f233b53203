/*
 * Moves this object through the testPos points in order each frame while turning it to face
 * lookPoint; after the last point it either starts the menu, turns off the lights and stops, or,
 * when isAlwaysMoving is set, loops back to the first point.
 */
using UnityEngine;

public class CamTransform : MonoBehaviour {

	[HideInInspector]
	public  int 		i = 0;
	public	bool		isAlwaysMoving = false;
	public 	float 		speed;
	public 	Transform 	lookPoint;
	public 	Transform[]	testPos;
	public 	Light[]		lights;
	private bool 		isAnim = true;
	[HideInInspector]
	public UIMenuManager UIMMScript;

	void Start () {
		// A looping camera never reaches the stopping branch, so in that mode the menu is started
		// here instead.
		if (isAlwaysMoving) UIMMScript.StartMenuSystem() ;
	}
	
	void Update () {
		transformCam(transform, lookPoint, testPos, speed);
	}

	void transformCam(Transform target, Transform lookAtTarget, Transform[] destinations, float moveSpeed)
	{
		if (isAnim) {
			if (i < destinations.Length)
			{
				float dist = Vector3.Distance(target.position, destinations[i].position);
				// A point counts as reached within 0.3 units, and then i moves on to the next
				// point.
				if (dist>0.3f)
				{
					// The step each frame is speed/50000, so a speed of 5000 moves 0.1 units per
					// frame.
					transform.position = Vector3.MoveTowards(transform.position, destinations[i].position, moveSpeed/50000);
				}else
				{
					i++;
				}
			}else
			{
				if (isAlwaysMoving == false)
				{
					UIMMScript.StartMenuSystem();
					isAnim = false;
					if (lights.Length>0) {
						foreach (Light lite in lights) {
							lite.enabled = false;
						}
					}
				}else i = 0;
			}
			transform.LookAt (lookAtTarget);
		}
	}
}
