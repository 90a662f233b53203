using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives every child button the same sprite swap transition and default sprite.
/// </summary>
public class SpecialButton : MonoBehaviour
{
    [Header("UI Buttons")]
    private Button[] buttonsAll; // ALL CHILD BUTTONS
    public SpriteState buttonsSprites; // SPRITES OF BUTTONS
	public Sprite buttonsDefault; // dEFAULT BUTTON SPRITE
    // Use this for initialization
    void Start()
    {
		// Includes this object and skips inactive children, whose buttons keep their own
		// transition.
		buttonsAll = gameObject.GetComponentsInChildren<Button>(); // GET ALL BUTTONS
		foreach(Button currentButton in buttonsAll){  
		currentButton.transition = Selectable.Transition.SpriteSwap; // SPRITE FOR BUTTONS
		currentButton.spriteState = buttonsSprites; // SPRITES ASSIGNED
		// Each button needs an Image on its own object.
		currentButton.GetComponent<Image>().sprite = buttonsDefault; // DEFAULT SPRITES OF BUTTONS
		}
	}
}
