/*
 * Keeps a minimap marker cube above Target each late frame at height 5, turned 180 degrees from
 * the target's yaw; once Target is gone, it fills its own texture with translucent grey a single
 * time.
 */
using UnityEngine;

public class EnemyArrowsFollow : MonoBehaviour {

	public Transform Target;
	float posY;
	float rotX;
	float rotY;
	float rotZ;
	Texture2D texture;
	bool OneUpdate = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		if(Target){
			rotY = Target.transform.eulerAngles.y + 180f;
			posY = 5;
			transform.position = new Vector3(Target.position.x, posY, Target.position.z);
			// rotX and rotZ are never assigned here, so they stay 0 and only the yaw changes.
			Quaternion rotation = Quaternion.Euler(rotX,rotY,rotZ);
			transform.rotation = rotation;
		}
		else if(OneUpdate) {
			texture = new Texture2D (512, 512);
			GetComponent<Renderer>().material.mainTexture = texture;
			Color fillColor = new Color(0.453f,0.453f,0.453f,0.15f);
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
