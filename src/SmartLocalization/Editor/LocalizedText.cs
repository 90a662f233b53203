/*
 * Keeps the sibling Text showing LanguageManager's value for localizedKey: it fills it in Start,
 * refills it on each language change, and unsubscribes on destroy.
 */
using SmartLocalization;
using UnityEngine.UI;
using UnityEngine;
namespace SmartLocalization.Editor
{
	[RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour
	{
		private Text textObject;
		public string localizedKey = "INSERT_KEY_HERE";
		private void Start()
		{
			textObject = GetComponent<Text>();
			LanguageManager instance = LanguageManager.Instance;
			instance.OnChangeLanguage += OnChangeLanguage;
			// Applies the current language right away, not only on later changes.
			OnChangeLanguage(instance);
		}
		private void OnDestroy()
		{
			// Unsubscribes only when a manager exists.
			if (LanguageManager.HasInstance)
			{
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}
		}
		private void OnChangeLanguage(LanguageManager languageManager)
		{
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
