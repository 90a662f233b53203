/*
 * Places the player's minimap arrow over the car that the main camera's RCCCarCamera reports as
 * playerCar, taking its height and tilt from the cam and aim flags each late frame. When that car
 * is missing, only an object named PlayerArrow greys out its texture, and only once.
 */
using UnityEngine;

public class MainArrowFollow : MonoBehaviour {

	Transform Target;
	public bool cam = false;
	public bool aim = false;
	float posY;
	float rotX;
	float rotY;
	float rotZ;
	Texture2D texture;
	bool OneUpdate = true;

	void Start () {
		// Target is read once here, so a car assigned to the camera later is not picked up.
		Target = Camera.main.GetComponent<RCCCarCamera> ().playerCar;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void LateUpdate () {
		if (Target) {
			if (cam) {
				rotX = 90f;
				rotY = Target.transform.eulerAngles.y;
				posY = 100f;
			}
			// aim is tested after cam, so with both set the aim values win: tilt 0, yaw plus 180,
			// height 10.
			if (aim) {
				rotX = 0f;
				rotY = Target.transform.eulerAngles.y + 180f;
				posY = 10;
			} else if (!cam) {
				// Without aim or cam, the arrow keeps its current height.
				posY = transform.position.y;
			}

			rotZ = 0f;
			transform.position = new Vector3 (Target.position.x, posY, Target.position.z);
			Quaternion rotation = Quaternion.Euler (rotX, rotY, rotZ);
			transform.rotation = rotation;
		} 
		else if (name == "PlayerArrow" && OneUpdate){
			texture = new Texture2D (512, 512);
			GetComponent<Renderer>().material.mainTexture = texture;
			Color fillColor = new Color(0.453f,0.453f,0.453f,0.25f);
			for (int x = 0; x < texture.height;x++) {
				for(int y = 0; y < texture.width;y++) {
						texture.SetPixel(y,x,fillColor);
				}
			}
			texture.Apply();
			OneUpdate = false;
		}
	}
}
