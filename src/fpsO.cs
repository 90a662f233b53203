/*
 * Shows frames per second in large green text, recomputed every updateInterval seconds of real
 * time.
 */
using UnityEngine;

public class fpsO : MonoBehaviour {
	
	void Start() {
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		style.fontSize = 60 ;
		style.normal.textColor = Color.green;
	}
	
	void OnGUI() {
		GUILayout.Label(fps.ToString("f2"), style);
	}

	void Update() {
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval) 
		{
			// For example, 30 frames over 0.5 seconds gives 60.00. Real time since startup is not
			// affected by timeScale, so slow motion does not skew the figure.
			fps = (float) (frames / (timeNow - lastInterval));
			frames = 0;
			lastInterval = timeNow;
		}
	}
	double lastInterval;
	int frames = 0;
	float fps;
	public float updateInterval = 0.5f;
	GUIStyle style = new GUIStyle();
}
