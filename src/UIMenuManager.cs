/*
 * Drives the main menu. It switches panels, buys and selects cars and arenas, and stores progress
 * and settings in PlayerPrefs under keys such as "money", "selectcar", "opencar" plus a car index
 * and "openarena" plus an arena index. The current car and arena indices live in NextCar, which
 * this class reads and which calls back into CarStatusButton and ChangeArenaIMG. Awake builds
 * price and name tables from CarManager and restores audio, language and quality.
 * ChangeLanguageKeys then fills the localized strings the status methods need, and StartMenuSystem
 * shows the menus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIMenuManager : MonoBehaviour
{
    public int CurrentQuality;
    /// <summary>
    /// Menu, MenuStart, MenuCars, MenuArenas, MenuSettings and MenuMarket are the panels that the
    /// *Active methods show one at a time.
    /// </summary>
    public GameObject ButSkip, Menus, MenuNick, MenuMain, Menu, MenuStart, MenuCars, MenuArenas, MenuSettings, MenuMarket;
    public GameObject ButtonArenaOpen, ButtonSaveNick, garageManager, ImageLoading;
    [HideInInspector]
    public Text textStatusNick, textStatusMoney, textCarBuySelect, textArenaStartSelect, textCarNames, textArenaNames, textCarPrices, textArenaPrices;
    [HideInInspector]
    public Image arenaIMG;
    [HideInInspector]
    public Slider MusicSlider, SoundSlider;
    [HideInInspector]
    public Dropdown DropDownMenuLang, DropDownMenuQuality;
    [HideInInspector]
    public CamTransform camTransfScript;
    [HideInInspector]
    public NextCar nextCarScript;
    public int startMoney;
    public string[] arenaNames;
    public int[] arenaCosts;
    string[] carNames;
    int[] carCosts;
    int arenaID;
    float MusicVolume, SoundVolume;
    [HideInInspector]
    public PlaySounds playSoundScript;
    string[] langs;
    public Localization localization;
    public Text textSkip, textDeleteSaves, textEnterNick, textSaveNick, textMenuStart, textMenuCars, textMenuArenas, textMenuSettings, textMenuLike, textStart, textOpenArena, textLanguage, textQuality, textAudio, textMusic, textSound;
    public Text[] textBuy;
    [HideInInspector]
    public Text[] textsBack;

    /// <summary>
    /// Localized strings filled by ChangeLanguageKeys; they stay null until it first runs, which is
    /// why it calls the status methods again at its end.
    /// </summary>
    string strStart, strOpen, strSelectCar, strBuyCar;

    [Header("UI Extentions")]
    Button[] buttonsAll;
    Text[] textsAll;
    Slider[] slidersAll;
    Dropdown[] dropdownsAll;

    [Header("UI Texts")]
    public Color fontsColor;
    public Font font;
    public int fontSize;

    [Header("UI Buttons")]
    public SpriteState buttonsSprites;
    public Sprite buttonsDefault;

    [Header("UI Sliders")]
    public SpriteState slidersSprites;
    public Sprite slidersBG, slidersActive, slidersButtonActive, slidersButtonDefault;
    private Image[] tempSliderSprites;

    [Header("UI DropDowns")]
    public SpriteState ddSprites;
    public Sprite ddDefault, ddArrow, ddPopUpDefault, ddPopUpActive;
    private Image[] tempDDSprites;
    public int ddFontSize;
    public Color ddColor;


    public CarManager carManager; Transform[] cars;
    public InputField NickName;
    public TouchRotate touchRotate;

    #region UIExtentionsClass
    /// <summary> 
    /// UI Extentions script
    /// </summary>
    [ContextMenu("UI Objects Settings")]
    void UISettings()
    {
        // Meant to be run from the component's context menu; it restyles every active Button,
        // Text, Slider and Dropdown under this object.
        buttonsAll = gameObject.GetComponentsInChildren<Button>();
        textsAll = gameObject.GetComponentsInChildren<Text>();
        slidersAll = gameObject.GetComponentsInChildren<Slider>();
        dropdownsAll = gameObject.GetComponentsInChildren<Dropdown>();

        /// BUTTONS
        foreach (Button button in buttonsAll)
        {
            button.transition = Selectable.Transition.SpriteSwap;
            button.spriteState = buttonsSprites;
            button.GetComponent<Image>().sprite = buttonsDefault;
        }

        /// TEXT
        foreach (Text text in textsAll)
        {
            // Every Text is forced to the shared colour, font, size and centred alignment;
            // dropdown texts are restyled again below, so their size and colour win.
            text.color = fontsColor;
            text.font = font;
            text.fontSize = fontSize;
            text.alignment = TextAnchor.MiddleCenter;
        }

        /// SLIDERS
        foreach (Slider slider in slidersAll)
        {
            slider.transition = Selectable.Transition.SpriteSwap;
            slider.spriteState = slidersSprites;

            // Relies on child order: the first three Images get slidersBG, slidersActive and
            // slidersButtonDefault, so a slider with fewer than three Images throws.
            tempSliderSprites = slider.GetComponentsInChildren<Image>();
            tempSliderSprites[0].sprite = slidersBG;
            tempSliderSprites[1].sprite = slidersActive;
            tempSliderSprites[2].sprite = slidersButtonDefault;
        }

        /// DROPDOWNS
        foreach (Dropdown ddown in dropdownsAll)
        {
            ddown.transition = Selectable.Transition.SpriteSwap;
            ddown.spriteState = ddSprites;

            foreach (Text ddText in ddown.GetComponentsInChildren<Text>())
            {
                ddText.fontSize = ddFontSize;
                ddText.color = ddColor;
            }

            // Likewise, the first two Images of a dropdown get the box and arrow sprites.
            tempDDSprites = ddown.GetComponentsInChildren<Image>();
            tempDDSprites[0].sprite = ddDefault;
            tempDDSprites[1].sprite = ddArrow;
        }
    }
    #endregion

    #region Menu System
    /// <summary> 
    /// Menu system functions
    /// </summary>
    void Awake()
    {
        // langs holds each LangName in Localization order; DropDownLanguage uses the dropdown
        // value as an index into it.
        langs = new string[localization.langs.Length];

        for (int i = 0; i < localization.langs.Length; i++)
        {
            langs[i] = localization.langs[i].LangName;
        }

        //// CARS
        cars = carManager.cars;
        carCosts = new int[cars.Length];
        carNames = new string[cars.Length];

        for (int i = 0; i < cars.Length; i++)
        {
            // Indexed like NextCar.cars; a car without CarInfo keeps cost 0 and a null name.
            if (cars[i].GetComponent<CarInfo>())
            {
                carCosts[i] = cars[i].GetComponent<CarInfo>().Cost;
                carNames[i] = cars[i].name;
            }
        }


        Menus.SetActive(false);

        /// AUDIO SETTINGS
        if (!PlayerPrefs.HasKey("musicvolume"))
        {
            // First-run defaults are music at full 1.0 and sound at 5, the top of its 0 to 5
            // range.
            PlayerPrefs.SetFloat("musicvolume", 1.0f);
        }
        if (!PlayerPrefs.HasKey("soundvolume"))
        {
            PlayerPrefs.SetFloat("soundvolume", 5f);
        }

        MusicSlider.value = PlayerPrefs.GetFloat("musicvolume");
        // Sound is stored on a 0 to 5 scale but the slider runs 0 to 1, so a stored 2.5 shows as
        // 0.5.
        SoundSlider.value = PlayerPrefs.GetFloat("soundvolume") / 5f;

        // Pushes the restored values into PlaySounds and writes them back to PlayerPrefs.
        SliderMusic();
        SliderSounds();


        /// LANGUAGE SETTINGS
        for (int i = 0; i < langs.Length; i++)
        {
            // Selects the first language whose name equals the saved "lang" value; if none
            // matches, the dropdown ends at 0, and with no languages it is left untouched.
            if (PlayerPrefs.GetString("lang") == langs[i])
            {
                DropDownMenuLang.value = i;
                break;
            }
            else
            {
                DropDownMenuLang.value = 0;
            }
        }

        ChangeQualitySettings();

        StartCoroutine(ChangeLanguageKeys());

        // This runs before the coroutine has filled strOpen and strStart, so its labels are
        // completed when ChangeLanguageKeys calls it again.
        ArenaStatusButton();
    }

    public void ButtonSkip()
    {
        // Sets camTransfScript.i to the last index of testPos (3 for four entries), multiplies its
        // speed by five and hides the skip button.
        camTransfScript.i = camTransfScript.testPos.Length - 1;
        camTransfScript.speed *= 5f;
        ButSkip.SetActive(false);
    }

    public void ButtonSaveNickName()
    {
        // An empty nickname is ignored, matching OnNickNameChange, which hides the save button
        // while the field is empty.
        if (NickName.text != string.Empty)
        {
            PlayerPrefs.SetString("nickname", NickName.text);
            // Starting money is granted only if no balance is stored, so saving a new name keeps
            // the balance; the selected car is reset to 0 each time.
            if (!PlayerPrefs.HasKey("money"))
            {
                PlayerPrefs.SetInt("money", startMoney);
            }
            PlayerPrefs.SetInt("selectcar", 0);

            UpdateStatus();

            MenuActive();
            MenuNick.SetActive(false);
            MenuMain.SetActive(true);

            // Turns touch rotation back on, since StartMenuSystem turned it off for the nickname
            // panel.
            touchRotate.enabled = true;
        }
    }

    public void OnNickNameChange()
    {
        if (NickName.text != string.Empty)
        {
            ButtonSaveNick.SetActive(true);
        }
        else
        {
            ButtonSaveNick.SetActive(false);
        }
    }

    public void ButtonStart()
    {
        MenuStartActive();
        // arenaIMG is a single Image moved between the start and arena panels, so each of those
        // buttons reparents it into the panel it opens.
        arenaIMG.gameObject.transform.SetParent(MenuStart.transform);
    }

    public void ButtonStartDerby()
    {
        // Has three outcomes. With arena and car both owned, the choices are saved as "gamecar"
        // and "gamearena" and the "Game" scene loads. With an unowned car, the player goes to the
        // cars panel. With a locked arena, the arena is bought if the player can afford it.
        if (PlayerPrefs.GetInt("openarena" + nextCarScript.arenaID) == 1)
        {
            if (PlayerPrefs.GetInt("opencar" + nextCarScript.carID) == 1)
            {
                PlayerPrefs.SetInt("gamecar", nextCarScript.carID);
                PlayerPrefs.SetInt("gamearena", nextCarScript.arenaID);
                ButtonBack();
                Menus.SetActive(false);
                ImageLoading.SetActive(true);
                Application.LoadLevel("Game");
            }
            else
            {
                ButtonBack();
                ButtonCars();
                // Plays the main camera AudioSource's clip through the camera's PlaySounds
                // component.
                Camera.main.GetComponent<PlaySounds>().PlayAudio(Camera.main.GetComponent<AudioSource>().clip);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("money") >= arenaCosts[nextCarScript.arenaID])
            {
                // E.g. money 500 and cost 300 store 200 and mark the arena open; ArenaStatusButton
                // then switches the label to start.
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - arenaCosts[nextCarScript.arenaID]);
                PlayerPrefs.SetInt("openarena" + nextCarScript.arenaID, 1);
                UpdateStatus();
                ArenaStatusButton();
            }
            else
            {
                AnimateNotEnoughMoney();
            }
        }
    }

    public void ButtonCars()
    {
        MenuCarsActive();
        CarStatusButton();
    }

    public void ButtonBuySelect()
    {
        // The last car index is never bought or selected; it calls ButtonRate instead.
        if (nextCarScript.carID == (nextCarScript.cars.Length - 1))
        {
            #region FAVORITE
            ButtonRate();
            #endregion
        }
        else
        {
            // An owned car is saved as "selectcar" and the main panel returns. An unowned car is
            // bought if money allows but not selected, so a second press selects it.
            if (PlayerPrefs.GetInt("opencar" + nextCarScript.carID) == 1)
            {
                PlayerPrefs.SetInt("selectcar", nextCarScript.carID);
                MenuActive();
            }
            else
            {
                if (PlayerPrefs.GetInt("money") >= carCosts[nextCarScript.carID])
                {
                    PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - carCosts[nextCarScript.carID]);
                    PlayerPrefs.SetInt("opencar" + nextCarScript.carID, 1);
                    UpdateStatus();
                }
                else
                {
                    AnimateNotEnoughMoney();
                }
            }

            CarStatusButton();
        }
    }

    public void ButtonArenas()
    {
        MenuArenasActive();
        arenaIMG.gameObject.transform.SetParent(MenuArenas.transform);
    }

    public void ButtonOpenArena()
    {
        // Same purchase as the locked-arena branch of ButtonStartDerby.
        if (PlayerPrefs.GetInt("money") >= arenaCosts[nextCarScript.arenaID])
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - arenaCosts[nextCarScript.arenaID]);
            PlayerPrefs.SetInt("openarena" + nextCarScript.arenaID, 1);
            UpdateStatus();
            ArenaStatusButton();
        }
        else
        {
            AnimateNotEnoughMoney();
        }
    }

    public void ButtonSettings()
    {
        MenuSettingsActive();
    }

    public void ButtonRate()
    {
        Application.OpenURL("market://details?id=YOUR_APP_ID");
    }

    public void ButtonMarket()
    {
        MenuMarketActive();
    }

    public void ButtonBack()
    {
        // Leaving the cars panel while another car is shown animates NextCar back to the saved
        // one, passing the difference as the step; e.g. shown 4 and saved 1 gives -3. The delta is
        // never positive at the last index nor negative at index 0, so NextCar's wrap branches are
        // skipped and it lands on the saved car in one swap.
        if (MenuCars.activeInHierarchy && PlayerPrefs.HasKey("selectcar"))
        {
            if ((PlayerPrefs.GetInt("selectcar") - nextCarScript.carID) != 0)
            {
                nextCarScript.AnimateCars(PlayerPrefs.GetInt("selectcar") - nextCarScript.carID);
            }

        }
        MenuActive();
    }
    #endregion

    #region Settings
    /// <summary> 
    /// Menu settings
    /// </summary>

    public void SliderMusic()
    {
        // Music volume is stored and applied as the raw 0 to 1 slider value.
        MusicVolume = MusicSlider.value;
        PlayerPrefs.SetFloat("musicvolume", MusicVolume);
        playSoundScript.musicSourse.volume = MusicVolume;
    }

    public void SliderSounds()
    {
        // Maps the 0 to 1 slider onto 0 to 5; e.g. 0.4 becomes 2.
        SoundVolume = Mathf.Lerp(0, 5, SoundSlider.value);
        PlayerPrefs.SetFloat("soundvolume", SoundVolume);
        playSoundScript.soundVolume = SoundVolume;

    }

    public void DropDownLanguage()
    {
        // Stores the language name, not the index, then reloads all localized texts.
        PlayerPrefs.SetString("lang", langs[DropDownMenuLang.value]);
        StartCoroutine(ChangeLanguageKeys());
    }

    public void DropDownQuality()
    {
        // Stores the dropdown index, which ChangeQualitySettings applies as the quality level.
        PlayerPrefs.SetInt("quality", DropDownMenuQuality.value);
        ChangeQualitySettings();
    }
    #endregion

    #region Update Status
    /// <summary> 
    /// Update and Animation
    /// </summary>
    /// 
    public void StartMenuSystem()
    {
        // Shows the menus. A player without a saved nickname gets only the nickname panel, with
        // touch rotation off until the name is saved.
        ButSkip.SetActive(false);

        Menus.SetActive(true);

        if (!PlayerPrefs.HasKey("nickname"))
        {
            MenuNick.SetActive(true);
            MenuMain.SetActive(false);
            touchRotate.enabled = false;
        }
        else
        {
            MenuNick.SetActive(false);
            MenuMain.SetActive(true);
            UpdateStatus();
            MenuActive();
        }
    }

    public void UpdateStatus()
    {
        // A missing money key reads as 0 and is shown as "$ 0".
        textStatusNick.text = PlayerPrefs.GetString("nickname");
        textStatusMoney.text = "$ " + PlayerPrefs.GetInt("money");
    }

    public void MenuActive()
    {
        // Each *Active method shows one panel and hides the other five. The main panel enables
        // touch rotation, and the sub-panels other than cars disable it.
        Menu.SetActive(true);
        MenuStart.SetActive(false);
        MenuCars.SetActive(false);
        MenuArenas.SetActive(false);
        MenuSettings.SetActive(false);
        MenuMarket.SetActive(false);
        touchRotate.enabled = true;
    }

    public void MenuStartActive()
    {
        Menu.SetActive(false);
        MenuStart.SetActive(true);
        MenuCars.SetActive(false);
        MenuArenas.SetActive(false);
        MenuSettings.SetActive(false);
        MenuMarket.SetActive(false);
        touchRotate.enabled = false;
    }

    public void MenuCarsActive()
    {
        // Unlike the other sub-panels, the cars panel leaves touchRotate as it is.
        Menu.SetActive(false);
        MenuStart.SetActive(false);
        MenuCars.SetActive(true);
        MenuArenas.SetActive(false);
        MenuMarket.SetActive(false);
        MenuSettings.SetActive(false);
    }

    public void MenuArenasActive()
    {
        Menu.SetActive(false);
        MenuStart.SetActive(false);
        MenuCars.SetActive(false);
        MenuArenas.SetActive(true);
        MenuMarket.SetActive(false);
        MenuSettings.SetActive(false);
        touchRotate.enabled = false;
    }

    public void MenuSettingsActive()
    {
        Menu.SetActive(false);
        MenuStart.SetActive(false);
        MenuCars.SetActive(false);
        MenuArenas.SetActive(false);
        MenuMarket.SetActive(false);
        MenuSettings.SetActive(true);
        touchRotate.enabled = false;
    }

    public void MenuMarketActive()
    {
        Menu.SetActive(false);
        MenuStart.SetActive(false);
        MenuCars.SetActive(false);
        MenuArenas.SetActive(false);
        MenuMarket.SetActive(true);
        MenuSettings.SetActive(false);
        touchRotate.enabled = false;
    }
    #endregion

    #region Car & Arena Status
    /// <summary> 
    /// Car and Arenas managment
    /// </summary>
    /// 

    public void CarStatusButton()
    {
        // The last index is a special slot with fixed localized texts and the price line shown.
        // Other cars show their price and name, and an owned car reads as select with its price
        // hidden. NextCar calls this on every swap step.
        if (nextCarScript.carID == (nextCarScript.cars.Length - 1))
        {
            textCarPrices.text = Localization.AddYourCar;
            textCarNames.text = Localization.FavCar;
            textCarBuySelect.text = Localization.Add;
            textCarPrices.gameObject.SetActive(true);
        }
        else
        {
            textCarPrices.text = "$" + carCosts[nextCarScript.carID];
            textCarNames.text = carNames[nextCarScript.carID];

            if (PlayerPrefs.GetInt("opencar" + nextCarScript.carID) == 1)
            {
                textCarBuySelect.text = strSelectCar;
                textCarPrices.gameObject.SetActive(false);
            }
            else
            {
                textCarBuySelect.text = strBuyCar;
                textCarPrices.gameObject.SetActive(true);
            }
        }
    }

    public void ChangeArenaIMG(Sprite targetImage)
    {
        arenaIMG.sprite = targetImage;
    }

    public void ArenaStatusButton()
    {
        // arenaNames and arenaCosts are indexed by NextCar.arenaID, so both need at least as many
        // entries as NextCar.arenas.
        textArenaPrices.text = "$" + arenaCosts[nextCarScript.arenaID];
        textArenaNames.text = arenaNames[nextCarScript.arenaID];
        textOpenArena.text = strOpen;

        // An open arena hides the open button and price and shows the start label in red. A locked
        // arena shows the price and an open label in the normal font colour.
        if (PlayerPrefs.GetInt("openarena" + nextCarScript.arenaID) == 1)
        {
            ButtonArenaOpen.SetActive(false);
            textArenaStartSelect.text = strStart;
            textArenaStartSelect.color = Color.red;
            textArenaPrices.gameObject.SetActive(false);
        }
        else
        {
            ButtonArenaOpen.SetActive(true);
            textArenaStartSelect.text = strOpen;
            textArenaStartSelect.color = fontsColor;
            textArenaPrices.gameObject.SetActive(true);
        }
    }

    public void AnimateNotEnoughMoney()
    {
        // Plays the money label's Animation as the not-enough-money cue.
        textStatusMoney.GetComponent<Animation>().Play();
    }
    #endregion

    #region Others
    /// <summary> 
    /// Others function
    /// </summary>
    /// 
    public IEnumerator ChangeLanguageKeys()
    {
        // Waits one physics step, initializes localization, then fills every static label and the
        // strings the status methods use.
        yield return new WaitForFixedUpdate();

        localization.Init();

        textSkip.text = Localization.Skip;
        textDeleteSaves.text = Localization.DeleteSaves;

        if (PlayerPrefs.HasKey("nickname"))
        {
            NickName.text = PlayerPrefs.GetString("nickname");
        }
        textEnterNick.text = Localization.EnterNick;
        textSaveNick.text = Localization.SaveNick;
        textMenuStart.text = Localization.MenuStart;
        textMenuCars.text = Localization.MenuCars;
        textMenuArenas.text = Localization.MenuArenas;
        textMenuSettings.text = Localization.MenuSettings;
        textMenuLike.text = Localization.MenuLike;
        strStart = Localization.StartGame;
        strOpen = Localization.Open;
        strSelectCar = Localization.SelectCar;
        strBuyCar = Localization.BuyCar;

        textLanguage.text = Localization.Language;
        textQuality.text = Localization.Quality;
        textAudio.text = Localization.Audio;
        textMusic.text = Localization.Music;
        textSound.text = Localization.Sound;

        // Price labels are fixed per slot; textBuy entries past the fifth are left unchanged.
        for (int i = 0; i < textBuy.Length; i++)
        {
            switch (i)
            {
                case 0:
                    textBuy[i].text = Localization.BuyFor + " 0.99$";
                    break;
                case 1:
                    textBuy[i].text = Localization.BuyFor + " 1.99$";
                    break;
                case 2:
                    textBuy[i].text = Localization.BuyFor + " 2.99$";
                    break;
                case 3:
                    textBuy[i].text = Localization.BuyFor + " 4.99$";
                    break;
                case 4:
                    textBuy[i].text = Localization.BuyFor + " 9.99$";
                    break;
                default:
                    break;
            }
        }

        // Re-runs now that strSelectCar, strBuyCar, strStart and strOpen hold the current
        // language.
        CarStatusButton();
        ArenaStatusButton();

        foreach (Text tback in textsBack)
        {
            tback.text = Localization.Back;
        }
    }

    public void ChangeQualitySettings()
    {
        // Quality defaults to level 2 on first run; the stored index drives both the dropdown and
        // QualitySettings.
        if (!PlayerPrefs.HasKey("quality"))
        {
            PlayerPrefs.SetInt("quality", 2);
        }

        DropDownMenuQuality.value = PlayerPrefs.GetInt("quality");

        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality"));
    }

    public void DELETESAVES()
    {
        // Wipes every saved key, including money, owned cars, nickname and settings; the menu
        // labels are not refreshed here.
        PlayerPrefs.DeleteAll();
    }
    #endregion
}
