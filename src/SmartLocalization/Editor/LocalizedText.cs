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
			this.textObject = base.GetComponent<Text>();
			LanguageManager instance = LanguageManager.Instance;
			instance.OnChangeLanguage += new ChangeLanguageEventHandler(this.OnChangeLanguage);
			// Called once here so the label shows text before any language change is raised.
			this.OnChangeLanguage(instance);
		}
		private void OnDestroy()
		{
			// Only unsubscribe when a manager exists, so destroying this label never goes through
			// Instance when there is none.
			if (LanguageManager.HasInstance)
			{
				LanguageManager.Instance.OnChangeLanguage -= new ChangeLanguageEventHandler(this.OnChangeLanguage);
			}
		}
		private void OnChangeLanguage(LanguageManager languageManager)
		{
			this.textObject.text = LanguageManager.Instance.GetTextValue(this.localizedKey);
		}
	}
}
