/*
 * In Awake, applies one font, style, size, colour and alignment to every active Text under this
 * object. It also sets each Text's RectTransform height to textFieldWidth and keeps its width.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableSettings : MonoBehaviour
{
    public Font font;
    public FontStyle fontStyle;
    public int fontSize;
    public Color fontColor;
    public TextAnchor textAnchor;
    public float textFieldWidth;
    Text[] textSettings;

    void Awake()
    {
        // Runs only once in Awake, so Texts added later keep their own look.
        textSettings = GetComponentsInChildren<Text>();

        foreach (Text textSetting in textSettings)
        {
            textSetting.font = font;
            textSetting.fontStyle = fontStyle;
            textSetting.fontSize = fontSize;
            textSetting.color = fontColor;
            textSetting.alignment = textAnchor;
            textSetting.GetComponent<RectTransform>().sizeDelta = new Vector2(textSetting.GetComponent<RectTransform>().sizeDelta.x, textFieldWidth);
        }
    }
}
