/*
 * Shows one floating score label. Start picks its colour, x position and text from description and
 * scores, and Update then lowers alpha so the label fades out over duration seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresAnimation : MonoBehaviour
{
    [HideInInspector]
    public RectTransform rTrans;
    [HideInInspector]
    public Text textComponent;
    Color textColor;
    [HideInInspector]
    public int scores;
    Vector2 x = new Vector2(300, 0);
    [HideInInspector]
    public string description;
    [HideInInspector]
    public float duration;
    public float speed;

    // Use this for initialization
    void Start()
    {
        if (description == string.Empty)
        {
            // Plain score labels get a random x from 50 to 499, since the int overload of
            // Random.Range excludes its maximum.
            rTrans.position = new Vector2(Random.Range(50, 500), 0);

            // Colour changes with the score in bands; e.g. 75 lerps from green to yellow at 75 /
            // 100 = 0.75.
            if (scores < 50)
            {
                textColor = Color.Lerp(Color.white, Color.green, scores / 50f);
            }
            if (scores >= 50 && scores < 100)
            {
                textColor = Color.Lerp(Color.green, Color.yellow, scores / 100f);
            }
            if (scores >= 100 && scores < 150)
            {
                textColor = Color.Lerp(Color.yellow, Color.red, scores / 150f);
            }
            if (scores >= 150 && scores < 200)
            {
                textColor = Color.Lerp(Color.red, Color.blue, scores / 200f);
            }
            if (scores >= 200)
            {
                textColor = Color.Lerp(Color.blue, Color.black, scores / 500f);
            }

            textComponent.text = description + " +" + scores;
        }
        else if (description == "x")
        {
            // A description of "x" gets an orange tint, x 800, a font 20 points larger and no "
            // +", giving e.g. "x3".
            textColor = new Color(197 / 255f, 112 / 255f, 0f, 1);
            rTrans.position = new Vector2(800, 0);
            textComponent.fontSize += 20;
            textComponent.text = description + scores;
        }
        else
        {
            // Any other description gets a dark red tint at x 1200 and a font 5 points larger.
            textColor = new Color(173 / 255f, 0f, 32 / 255f, 1);
            rTrans.position = new Vector2(1200, 0);
            textComponent.fontSize += 5;
            textComponent.text = description + " +" + scores;
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Every start colour has alpha 1, so alpha reaches 0 after duration seconds; e.g. duration
        // 2 removes 0.5 per second.
        textColor.a -= (Time.deltaTime / duration);
        textComponent.color = textColor;

    }
}
