/*
 * Picks the game language and loads every UI string into public static fields that other scripts
 * read through the class. On first run, when PlayerPrefs has no "lang" key, InstallLangs fills the
 * langs table with fixed codes and their matching system languages. CheckLangs then stores the
 * code that matches the device language, or "en" if none matches. Init switches the
 * SmartLocalization LanguageManager to the stored code and reads each string by its key. Awake
 * calls Init.
 */
using UnityEngine;
using SmartLocalization;

public class Localization : MonoBehaviour {

	/// <summary>
	/// Each static string holds the text for one key in the active language once Init has run, and
	/// is null before that.
	/// </summary>
	public static string Skip;
	public  static string DeleteSaves ;
	public  static string EnterNick ;
	public  static string SaveNick ;
	public  static string MenuStart ;
	public  static string MenuCars ;
	public 	static string MenuArenas;
	public 	static string MenuSettings;
	public 	static string MenuLike;
	public 	static string StartGame;
	public 	static string Open;
	public 	static string SelectCar;
	public 	static string BuyCar;
	public 	static string Language;
	public 	static string Quality;
	public 	static string Audio;
	public 	static string Music;
	public 	static string Sound;
	public 	static string Back;
	public 	static string Fight;
	public 	static string ScoresTitle;
	public 	static string Continue;
	public 	static string Restart;
	public 	static string Settings;
	public 	static string Menu;
	public 	static string CamPos;
	public 	static string Distance;
	public 	static string Height;
	public 	static string Angle;
	public 	static string DefCamPos;
	public 	static string SlowMotion;
	public 	static string Sounds;
	public 	static string FavCar;
	public 	static string AddYourCar;
	public 	static string Add;
	public 	static string BuyFor;
	public 	static string FinishRank;
	public 	static string FinishName;
	public 	static string FinishScores;
	public 	static string Spectate;

	/// <summary>
	/// One language entry holds the code passed to LanguageManager and the system languages that
	/// map to it. It is Serializable so langs can be edited in the Inspector.
	/// </summary>
	[System.Serializable]
	public class LangsType
	{
		public string LangName;
		public SystemLanguage[] SupportedLangs;
	}
	/// <summary>
	/// Filled by InstallLangs on first run and scanned in order by CheckLangs.
	/// </summary>
	public LangsType[] langs;

	void Awake()
	{
		Init();
	}
	/// <summary>
	/// Calling this again reloads every string from whatever "lang" holds at that time.
	/// </summary>
	public void Init(){
		// Detection runs only once. After "lang" is saved, later runs use the stored code even if
		// the device language has changed.
		if (!PlayerPrefs.HasKey("lang"))
		{
			InstallLangs();
			CheckLangs();
		}
		// This must come after the key is set above, because ChangeLanguage decides which language
		// every GetTextValue call below returns.
		LanguageManager.Instance.ChangeLanguage(PlayerPrefs.GetString("lang"));
		Skip = LanguageManager.Instance.GetTextValue("skip");
		DeleteSaves = LanguageManager.Instance.GetTextValue("deletesaves");
		EnterNick = LanguageManager.Instance.GetTextValue("enternick");
		SaveNick = LanguageManager.Instance.GetTextValue("savenick");
		MenuStart = LanguageManager.Instance.GetTextValue("menustart");
		MenuCars = LanguageManager.Instance.GetTextValue("menucars");
		MenuArenas = LanguageManager.Instance.GetTextValue("menuarenas");
		MenuSettings = LanguageManager.Instance.GetTextValue("menusettings");
		MenuLike = LanguageManager.Instance.GetTextValue("menulike");
		StartGame = LanguageManager.Instance.GetTextValue("start");
		Open = LanguageManager.Instance.GetTextValue("open");
		SelectCar = LanguageManager.Instance.GetTextValue("selectcar");
		BuyCar = LanguageManager.Instance.GetTextValue("buycar");
		Language = LanguageManager.Instance.GetTextValue("language");
		Quality = LanguageManager.Instance.GetTextValue("quality");
		Audio = LanguageManager.Instance.GetTextValue("audio");
		Music = LanguageManager.Instance.GetTextValue("music");
		Sound = LanguageManager.Instance.GetTextValue("sound");
		Back = LanguageManager.Instance.GetTextValue("back");
		Fight = LanguageManager.Instance.GetTextValue("fight");
		ScoresTitle = LanguageManager.Instance.GetTextValue("scores");
		Continue = LanguageManager.Instance.GetTextValue("continue");
		Restart = LanguageManager.Instance.GetTextValue("restart");
		// Settings reads the same key as MenuSettings, so both hold the same text.
		Settings = LanguageManager.Instance.GetTextValue("menusettings");
		Menu = LanguageManager.Instance.GetTextValue("menu");
		CamPos = LanguageManager.Instance.GetTextValue("campos");
		Distance = LanguageManager.Instance.GetTextValue("distance");
		Height = LanguageManager.Instance.GetTextValue("height");
		Angle = LanguageManager.Instance.GetTextValue("angle");
		DefCamPos = LanguageManager.Instance.GetTextValue("defcampos");
		SlowMotion = LanguageManager.Instance.GetTextValue("slowmotion");
		AddYourCar = LanguageManager.Instance.GetTextValue("addcar");
		FavCar = LanguageManager.Instance.GetTextValue("favcar");
		Add = LanguageManager.Instance.GetTextValue("add");
		BuyFor = LanguageManager.Instance.GetTextValue("buyfor");
		FinishRank = LanguageManager.Instance.GetTextValue("finishrank");
		FinishName = LanguageManager.Instance.GetTextValue("finishname");
		FinishScores = LanguageManager.Instance.GetTextValue("finishscores");
		Spectate = LanguageManager.Instance.GetTextValue("spectate");
	}

	/// <summary>
	/// This also runs from the component's context menu in the editor. Each index is tied by
	/// position to a fixed code, so moving an entry in langs changes which language it receives.
	/// </summary>
	[ContextMenu("Install Langs")]
	public void InstallLangs()
	{
		// With fewer than 12 entries the later codes are never installed. Entries past index 11
		// match no case and keep their Inspector values.
		for (int i = 0; i < langs.Length; i++) {
			switch (i)
			{
			case 0:
				langs[i].LangName="en";
				langs[i].SupportedLangs = new SystemLanguage[1];
				langs[i].SupportedLangs[0] = SystemLanguage.English;
				break;
			case 1:
				langs[i].LangName="ja";
				langs[i].SupportedLangs = new SystemLanguage[1];
				langs[i].SupportedLangs[0] = SystemLanguage.Japanese;
				break;
			case 2:
				langs[i].LangName="ko";
				langs[i].SupportedLangs = new SystemLanguage[1];
				langs[i].SupportedLangs[0] = SystemLanguage.Korean;
				break;
			case 3:
				langs[i].LangName="pt";
				langs[i].SupportedLangs = new SystemLanguage[1];
				langs[i].SupportedLangs[0] = SystemLanguage.Portuguese;
				break;
			case 4:
				langs[i].LangName="zh-CN";
				// Several system languages can map to one code; here every Chinese variant uses
				// zh-CN.
				langs[i].SupportedLangs = new SystemLanguage[3];
				langs[i].SupportedLangs[0] = SystemLanguage.Chinese;
				langs[i].SupportedLangs[1] = SystemLanguage.ChineseSimplified;
				langs[i].SupportedLangs[2] = SystemLanguage.ChineseTraditional;
				break;
			case 5:
				langs[i].LangName="ru";
				// Devices set to Ukrainian, Polish or Belarusian also get ru.
				langs[i].SupportedLangs = new SystemLanguage[4];
				langs[i].SupportedLangs[0] = SystemLanguage.Russian;
				langs[i].SupportedLangs[1] = SystemLanguage.Ukrainian;
				langs[i].SupportedLangs[2] = SystemLanguage.Polish;
				langs[i].SupportedLangs[3] = SystemLanguage.Belarusian;
				break;	
			case 6:
				langs[i].LangName="de";
				langs[i].SupportedLangs = new SystemLanguage[2];
				langs[i].SupportedLangs[0] = SystemLanguage.German;
				langs[i].SupportedLangs[1] = SystemLanguage.Dutch;
				break;
			case 7:
				langs[i].LangName="id";
				langs[i].SupportedLangs = new SystemLanguage[1];
				langs[i].SupportedLangs[0] = SystemLanguage.Indonesian;
				break;	
			case 8:
				langs[i].LangName="fr";
				langs[i].SupportedLangs = new SystemLanguage[1];
				langs[i].SupportedLangs[0] = SystemLanguage.French;
				break;	
			case 9:
				langs[i].LangName="tr";
				langs[i].SupportedLangs = new SystemLanguage[1];
				langs[i].SupportedLangs[0] = SystemLanguage.Turkish;
				break;	
			case 10:
				langs[i].LangName="es";
				langs[i].SupportedLangs = new SystemLanguage[1];
				langs[i].SupportedLangs[0] = SystemLanguage.Spanish;
				break;	
			case 11:
				langs[i].LangName="it";
				langs[i].SupportedLangs = new SystemLanguage[1];
				langs[i].SupportedLangs[0] = SystemLanguage.Italian;
				break;																		
			}
		}
	}

	/// <summary>
	/// Scans every entry and every listed system language without breaking. If the device language
	/// appears in two entries, the later entry's code is the one left stored.
	/// </summary>
	void CheckLangs()
	{
		for (int i = 0; i < langs.Length; i++) {
			for (int j = 0; j < langs[i].SupportedLangs.Length; j++) {
				if (langs[i].SupportedLangs[j] == Application.systemLanguage) PlayerPrefs.SetString("lang", langs[i].LangName);
			}
		}
		// This runs only when no entry matched, for example on a Swedish device, so English is the
		// fallback.
		if (!PlayerPrefs.HasKey("lang")) PlayerPrefs.SetString("lang", "en");
	}
}
