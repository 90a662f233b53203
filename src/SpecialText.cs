using UnityEngine;
using UnityEngine.UI;

public class SpecialText : MonoBehaviour {

	// THIS IS A SCRIPT WILL CONTAIN ADDITIONAL KNOBS FOR THE USER TO CHANGE THE TEXT
	public int fontSize; //I don't include font style because that is included in Unity's UI Text
	public Font font;
	public Color fontColor;

	Text textObj; //THIS IS THE TEXT OBJECT WE ARE HAVING TO EDIT
	// Use this for initialization
	void Start () {
		textObj = GetComponent<Text> ();
		if (font) { //this means we passed back a font
			textObj.font = font;
		}
		// A font size of 0 or an unset font keeps the Text component's own value.
		if (fontSize != 0) { //this means we passed back a font size
			textObj.fontSize = fontSize;
		}
		// Color is always applied, unlike font and size, so set it in the inspector.
		textObj.color = fontColor;
	}
}
