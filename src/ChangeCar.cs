/*
 * While ChangeButton is set, each frame moves the platform and the first car down by Speed. Each
 * one wraps from below DownAxis[i] to UpAxis[i] and stops when it lands on PosAxis[i]; every array
 * is indexed by target.
 */
using UnityEngine;

public class ChangeCar : MonoBehaviour {

	public Transform[] cars;
	public Transform platform;
	public float Speed;
	public float[] UpAxis;
	public float[] DownAxis;
	public float[] PosAxis;
	public bool ChangeButton;

	public Transform[] Targets = new Transform[2];

	void Start () {
		Targets[0] = platform;
		Targets[1] = cars[0];
	}

	void Update () {
		if (ChangeButton) {
			ChangeTarget();
		}
	}

	public void ChangeTarget () {
		for (int i = 0; i < Targets.Length; i++) {
			Targets [i].transform.position = new Vector3 (Targets [i].transform.position.x, Targets [i].transform.position.y - Speed, Targets [i].transform.position.z);
			if (Targets [i].transform.position.y < DownAxis [i]) {
				Targets [i].transform.position = new Vector3 (Targets [i].transform.position.x, UpAxis[i], Targets [i].transform.position.z);
			}
			// Snaps only within one step above the rest height: with Speed 0.5 and PosAxis 0, y =
			// 0.3 becomes 0 and ChangeButton is cleared for every target.
			if (Targets [i].transform.position.y < PosAxis [i] + Speed) {
				if (Targets [i].transform.position.y > PosAxis [i]) {
					Targets [i].transform.position = new Vector3 (Targets [i].transform.position.x, PosAxis[i], Targets [i].transform.position.z);						
					ChangeButton = false;
				}
			}
		}
	}


}
