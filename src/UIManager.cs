/*
 * Runs the in-race interface: the start countdown, the pause, settings and finish panels, the
 * score table and popups, the per-car timer, and the localized labels. Camera distance, height and
 * angle come from 0..1 sliders that are mapped to fixed ranges, applied to the RCCCarCamera on the
 * main camera and saved in PlayerPrefs. The camera can also be reset to the current car's own
 * defaults. Start must run before Update, because Update uses the camera script and the localized
 * start text that Start fills in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    public GameObject HUDUI;

    public GameObject DashboardUI;
    public GameObject PauseUI;
    public GameObject FinishUI;
    public GameObject menuPauseUI;
    public GameObject menuPauseSettingsUI;
    public GameObject menuFinishUI;

    public GameObject radarUI;
    public GameObject radarCamera;
    public GameObject textScoresGo;
    public GameObject animationScores;
    public GameObject healthBar;
    public GameObject scoresUI;
    public GameObject speedometr;

    public Button buttSpectate;
    public Button buttPause;
    public Button buttCamera;
    public Text scoreUI;
    public Text startCountText;
    public Text carTimer;

    public Text textFinishRank;
    public Text textFinishName;
    public Text textFinishScores;
    public Text textFinishSpectate;
    public Text textFinishRestart;
    public Text textFinishMenu;

    public Text[] scorePlaces;
    public Text[] playerNames;
    public Text[] scores;

    public Slider DistanceSlider;
    public Slider HeightSlider;
    public Slider AngleSlider;
    public Slider MusicsSlider;
    public Slider SoundsSlider;

    public Toggle DefaultCamToggle;
    public Toggle SlowMotionToggle;

    [HideInInspector]
    public float DistanceCam;
    [HideInInspector]
    public float HeightCam;
    [HideInInspector]
    public float AngleCam;
    [HideInInspector]
    public float MusicsVolume;
    [HideInInspector]
    public float SoundsVolume;
    public float timer = 0f;

    /// <summary>
    /// These hold the current car's default camera values, filled by ReadCarCameraSettings;
    /// onChangeDefaultCamSettings compares the live camera against them.
    /// </summary>
    float SetCamD;
    float SetCamH;
    float SetCamH1;
    /// <summary>
    /// Slider ranges, used by the slider handlers and to map saved values back: distance 4..12,
    /// height 0..7, angle -3..5.
    /// </summary>
    float SetCamH2 = 7f;
    float SetCamA;
    float SetCamD1 = 4f;
    float SetCamD2 = 12f;
    float SetCamA1 = -3f;
    float SetCamA2 = 5f;

    [HideInInspector]
    public bool isCamSet = false;
    [HideInInspector]
    public bool isFinished = false;

    RCCCarCamera carCameraScript;

    [HideInInspector]
    public Scores[] scoresScripts;

    /// <summary>
    /// Resized in CountScoresTable to match the number of players before it is used as sort keys.
    /// </summary>
    int[] scoreKeys = new int[6];

	[Header("Translations")]
    public Text textScoresTitle;

	public Text textContinue;
	public Text textRestart;
	public Text textSettings;
	public Text textMenu;
	public Text textBack;

	public Text textCamPos;
	public Text textDistance;
	public Text textHeight;
	public Text textAngle;
	public Text textDefCamPos;
	public Text textSlowMotion;
	public Text textAudio;
	public Text textMusic;
	public Text textSounds;
	/// <summary>
	/// Localized text shown when the countdown ends; it is set at the end of Start and passed to
	/// CountDown every frame.
	/// </summary>
	string fight;

    void Awake () {
    }

    void Start () {
        // Cached list of scoring objects; CountScoreInit refreshes it if players change.
        scoresScripts = FindObjectsOfType<Scores> ();

        carCameraScript = Camera.main.GetComponent<RCCCarCamera> ();
        // The coroutine waits for the end of the first frame, then resets the timer and hides the
        // driving controls, so the countdown starts from zero.
        StartCoroutine (CountDownInit ());
        // The car defaults are read before the keys are seeded, so on a first run the saved values
        // equal the car's defaults.
        ReadCarCameraSettings ();
        if (!PlayerPrefs.HasKey ("SetCamD")) {
            PlayerPrefs.SetFloat ("SetCamD", SetCamD);
        }
        if (!PlayerPrefs.HasKey ("SetCamH")) {
            PlayerPrefs.SetFloat ("SetCamH", SetCamH);
        }
        if (!PlayerPrefs.HasKey ("SetCamA")) {
            PlayerPrefs.SetFloat ("SetCamA", SetCamA);
        }
        // A slider raises no change for a value it already has, so the camera takes the saved
        // values first. Maps a saved value back to 0..1; a distance of 8 gives (8-4)/(12-4) = 0.5.
        CameraSettingsSaved ();
        DistanceSlider.value = (PlayerPrefs.GetFloat ("SetCamD") - SetCamD1) / (SetCamD2 - SetCamD1);
        HeightSlider.value = (PlayerPrefs.GetFloat ("SetCamH") - SetCamH1) / (SetCamH2 - SetCamH1);
        AngleSlider.value = (PlayerPrefs.GetFloat ("SetCamA") - SetCamA1) / (SetCamA2 - SetCamA1);
        // When DefaultCam was never saved, the default camera is on.
        if (PlayerPrefs.HasKey ("DefaultCam")) {
            if (PlayerPrefs.GetInt ("DefaultCam") == 1) {
                DefaultCamToggle.isOn = true;
            } else {
                DefaultCamToggle.isOn = false;
            }
        } else {
            DefaultCamToggle.isOn = true;
        }
        // With the toggle on, this moves the sliders back to the car's defaults, replacing the
        // saved positions set above, and saves the toggle state.
        ToggleCamEnabled ();
        MusicsSlider.value = PlayerPrefs.GetFloat ("musicvolume");
        // Sound volume is saved in the range 0..5, so it is divided back to 0..1; a saved 2.5
        // gives 0.5. Music is saved as the raw slider value.
        SoundsSlider.value = PlayerPrefs.GetFloat ("soundvolume") / 5f;
        // Both handlers push the volumes to the camera script and save them again.
        SliderMusic ();
        SliderSounds ();
        // Slow motion is on when it was never saved.
        SlowMotionToggle.isOn = (PlayerPrefs.HasKey ("isSlowMotion")? PlayerPrefs.GetInt ("isSlowMotion") == 1 : true);
        ToggleSlowMotion ();

        InitLanguageKeys ();
    }

    void Update () {
        // The arena name is the title for 1 s, then a 3 s count, then the localized start text for
        // 1 s.
        CountDown (carCameraScript.arenaManager.ArenaName, 1f, 3f, fight, 1f);
    }

    /// <summary>
    /// After the finish, the button only shows or hides the finish panel. Otherwise it toggles
    /// pause: time scale 0 freezes play, and resuming also returns the pause menu from settings to
    /// its main page.
    /// </summary>
    public void ButtonPause () {
        if (isFinished) {
            if (FinishUI.activeInHierarchy) {
                FinishUI.SetActive (false);
            } else {
                FinishUI.SetActive (true);
            }
        } else {
            if (PauseUI.activeSelf) {
                Time.timeScale = 1;
                HUDUI.SetActive (true);
                DashboardUI.SetActive (true);
                PauseUI.SetActive (false);
                ButtonBack ();
                radarCamera.SetActive (true);
            } else {
                Time.timeScale = 0;
                HUDUI.SetActive (false);
                DashboardUI.SetActive (false);
                PauseUI.SetActive (true);
                radarCamera.SetActive (false);
            }
        }
    }

    public void ButtonRestart () {
        Time.timeScale = 1;
        // The player's race score is added to the saved money before the scene reloads; ButtonMenu
        // does the same before leaving.
        PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + carCameraScript.Player.GetComponent<Scores> ().pScore);
        Application.LoadLevel (Application.loadedLevel);
    }

    public void ButtonMenu () {
        Time.timeScale = 1;
        PlayerPrefs.SetInt ("money", PlayerPrefs.GetInt ("money") + carCameraScript.Player.GetComponent<Scores> ().pScore);
        Application.LoadLevel ("Menu");
    }

    public void ButtonSettings () {
        // The flag stays true while the settings page is open and is cleared by ButtonBack.
        isCamSet = true;
        menuPauseUI.SetActive (false);
        menuPauseSettingsUI.SetActive (true);
    }

    public void ButtonBack () {
        isCamSet = false;
        menuPauseUI.SetActive (true);
        menuPauseSettingsUI.SetActive (false);
    }

    public void ButtonSpectate () {
        FinishUI.SetActive (false);
    }

    public void SliderDistance () {
        // Maps the slider onto 4..12, so 0.5 gives 8, then refreshes the default-camera toggle and
        // saves the value.
        DistanceCam = Mathf.Lerp (SetCamD1, SetCamD2, DistanceSlider.value);
        carCameraScript.distance = DistanceCam;
        onChangeDefaultCamSettings ();
        PlayerPrefs.SetFloat ("SetCamD", DistanceCam);
    }

    public void SliderHeight () {
        HeightCam = Mathf.Lerp (SetCamH1, SetCamH2, HeightSlider.value);
        carCameraScript.height = HeightCam;
        onChangeDefaultCamSettings ();
        PlayerPrefs.SetFloat ("SetCamH", HeightCam);
    }

    public void SliderAngle () {
        AngleCam = Mathf.Lerp (SetCamA1, SetCamA2, AngleSlider.value);
        carCameraScript.heightOffset = AngleCam;
        onChangeDefaultCamSettings ();
        PlayerPrefs.SetFloat ("SetCamA", AngleCam);
    }

    public void SliderMusic () {
        MusicsVolume = MusicsSlider.value;
        PlayerPrefs.SetFloat ("musicvolume", MusicsVolume);
        carCameraScript.maxMusicsVolume = MusicsVolume;
        carCameraScript.onChangeMusicVolume ();
    }

    public void SliderSounds () {
        // Widens the slider to 0..5; Start divides by 5 when it reads the value back.
        SoundsVolume = Mathf.Lerp (0f, 5f, SoundsSlider.value);
        PlayerPrefs.SetFloat ("soundvolume", SoundsVolume);
        carCameraScript.maxSoundsVolume = SoundsVolume;
        carCameraScript.onChangeSoundVolume ();
    }

    /// <summary>
    /// Re-reads the current car's defaults. Only when the toggle is on are the sliders moved to
    /// them; off keeps the sliders as they are.
    /// </summary>
    public void ToggleCamEnabled () {
        ReadCarCameraSettings ();
        if (DefaultCamToggle.isOn) {
            DistanceSlider.value = (SetCamD - SetCamD1) / (SetCamD2 - SetCamD1);
            HeightSlider.value = (SetCamH - SetCamH1) / (SetCamH2 - SetCamH1);
            AngleSlider.value = (SetCamA - SetCamA1) / (SetCamA2 - SetCamA1);
            PlayerPrefs.SetInt ("DefaultCam", 1);

        } else {
            PlayerPrefs.SetInt ("DefaultCam", 0);
        }
    }

    public void ToggleSlowMotion () {
        carCameraScript.enableSlowMotion = SlowMotionToggle.isOn;
        PlayerPrefs.SetInt ("isSlowMotion", SlowMotionToggle.isOn ? 1 : 0);
    }

    public void ScoresAnimation (string description, int scores, float duration) {
        GameObject scoresInstance = Instantiate (textScoresGo, Vector2.zero, Quaternion.identity) as GameObject;
        ScoresAnimation animationScoresScript = scoresInstance.GetComponent<ScoresAnimation> ();
        animationScoresScript.scores = scores;
        animationScoresScript.description = description;
        animationScoresScript.duration = duration;
        scoresInstance.transform.SetParent (animationScores.transform);
        // Each popup is raised 30 units above the anchor for each ScoresAnimation found at that
        // moment, so stacked popups spread out; three found gives +90.
        scoresInstance.GetComponent<RectTransform> ().localPosition = new Vector2 (animationScores.GetComponent<RectTransform> ().localPosition.x, animationScores.GetComponent<RectTransform> ().localPosition.y + 30 * FindObjectsOfType<ScoresAnimation> ().Length);
        // The popup removes itself after its own duration.
        Destroy (scoresInstance, duration);
    }

    public IEnumerator CountDownInit () {
        yield return new WaitForEndOfFrame ();
        timer = 0;
        ActiveUI (1, false);
    }

    /// <summary>
    /// Timeline with the Update arguments 1, 3, 1: title for 0..1 s, then 3, 2, 1 until 4 s, the
    /// start text until 5 s, then the text is hidden. An instant exactly on a boundary starts the
    /// next step.
    /// </summary>
    public void CountDown (string StartText, float DurationStartText, float TimeToStart, string StartedText, float DurationStartedText) {
        if (startCountText.enabled) {
            timer += Time.deltaTime;
            if (timer < DurationStartText) {
                startCountText.text = StartText;
            } else if (timer >= DurationStartText && timer < TimeToStart + DurationStartText) {
                // The int cast truncates: at 1.2 s, (int)(4 - 1.2) = 2 and 3 is shown; at 3.5 s,
                // (int)0.5 = 0 and 1 is shown.
                int timerFloor = (int)(DurationStartText + TimeToStart - timer);
                startCountText.text = (timerFloor + 1).ToString ();
            } else if (timer >= TimeToStart + DurationStartText && timer < TimeToStart + DurationStartText + DurationStartedText) {
                startCountText.text = StartedText;
                // This runs on every frame of the start-text window, so targets and controls are
                // re-enabled repeatedly until it ends.
                carCameraScript.isActivatedTargets (true);
                ActiveUI (1, true);
            } else {
                startCountText.gameObject.SetActive (false);
            }
        }
    }

    public void CountScoreInit () {
        scoresScripts = FindObjectsOfType<Scores> ();
    }

    public void CountScoresTable () {
        // The scores serve as sort keys: Array.Sort orders scoresScripts by them, lowest first.
        // Only scoresScripts is then reversed, so the highest score comes first. Equal scores may
        // come in any order.
        scoreKeys = new int[scoresScripts.Length];
        for (int i = 0; i < scoresScripts.Length; i++) {
            scoreKeys[i] = scoresScripts[i].pScore;
        }
        System.Array.Sort (scoreKeys, scoresScripts);
        System.Array.Reverse (scoresScripts);
        for (int i = 0; i < scoresScripts.Length; i++) {
            // Requires the scores and playerNames label arrays to have at least as many entries as
            // there are players.
            scores[i].text = scoresScripts[i].pScore.ToString ();
            playerNames[i].text = scoresScripts[i].pName;
        }
        for (int i = 0; i < scorePlaces.Length; i++) {
            // Places start from 1 and assume no more place labels than players.
            scorePlaces[i].text = (i + 1) + ". " + scoresScripts[i].pName + " " + scoresScripts[i].pScore.ToString ();
        }
    }

    public void Finish () {
        HUDUI.SetActive (false);
        FinishUI.SetActive (true);
        isFinished = true;
    }

    public void DefineCurCarTimer (RCCCarControllerV2 target) {
        // Shows the remaining seconds rounded up: with TimerTime 60 and 12.3 elapsed, 47.7 shows
        // as 48.
        carTimer.text = Mathf.Ceil (carCameraScript.TimerTime - target.carTimeTimer) + string.Empty;

        // Under 30 s elapsed, the colour moves from white toward red by the elapsed fraction minus
        // 0.3. Lerp clamps this, so with TimerTime 60 it stays white until 18 s; 24 s gives 0.1.
        // From 30 s on, the text is fully transparent.
        if (target.carTimeTimer < 30f) {
            carTimer.color = Color.Lerp (Color.white, Color.red, (target.carTimeTimer / carCameraScript.TimerTime) - 0.3f);
        } else {
            carTimer.color = new Color (0, 0, 0, 0);
        }

        // The font grows from 20 toward the text's maximum size as the elapsed fraction rises;
        // Lerp clamps it at the maximum.
        carTimer.fontSize = (int)Mathf.Lerp (20f, carTimer.resizeTextMaxSize, target.carTimeTimer / carCameraScript.TimerTime);
    }

    public void onChangeDefaultCamSettings () {
        // Exact float comparison: when the camera matches the car defaults, the toggle is locked
        // on; any other value frees it and switches it off.
        if (carCameraScript.distance == SetCamD && carCameraScript.height == SetCamH && carCameraScript.heightOffset == SetCamA) {
            DefaultCamToggle.isOn = true;
            DefaultCamToggle.interactable = false;
        } else {
            DefaultCamToggle.isOn = false;
            DefaultCamToggle.interactable = true;
        }
    }

    /// <summary>
    /// Group 0 flips the HUD, dashboard, radar and pause button only when the dashboard differs
    /// from the requested state. Group 1 always shows the HUD and dashboard and sets the other
    /// controls; any other group value does nothing.
    /// </summary>
    public void ActiveUI (int groupUI, bool active) {
        if (groupUI == 0) {
            if (DashboardUI.activeSelf != active) {
                HUDUI.SetActive (active);
                DashboardUI.SetActive (active);
                radarUI.SetActive (active);
                buttPause.gameObject.SetActive (active);
            }
        }
        if (groupUI == 1) {
            HUDUI.SetActive (true);
            DashboardUI.SetActive (true);
            radarUI.SetActive (active);
            buttPause.GetComponent<Image> ().enabled = active;
            buttCamera.gameObject.SetActive (active);
            buttPause.gameObject.SetActive (active);
            healthBar.SetActive (active);
            speedometr.SetActive (active);
        }
    }

    public void ReadCarCameraSettings () {
        SetCamD = carCameraScript.scriptCar.CamSetD;
        SetCamH = carCameraScript.scriptCar.CamSetH;
        SetCamA = carCameraScript.scriptCar.CamSetA;
    }

    public void CameraSettingsStandart () {
        ReadCarCameraSettings ();
        carCameraScript.distance = SetCamD;
        carCameraScript.height = SetCamH;
        carCameraScript.heightOffset = SetCamA;
    }

    void CameraSettingsSaved () {
        carCameraScript.distance = PlayerPrefs.GetFloat ("SetCamD");
        carCameraScript.height = PlayerPrefs.GetFloat ("SetCamH");
        carCameraScript.heightOffset = PlayerPrefs.GetFloat ("SetCamA");
    }

    /// <summary>
    /// Applies the car's defaults when the toggle is on, or the saved slider values when it is off.
    /// </summary>
    public void OnChangeCarCameraSettings () {
        if (DefaultCamToggle.isOn)
            CameraSettingsStandart ();
        else
            CameraSettingsSaved ();
    }

	/// <summary>
	/// Called once from Start. The restart and menu strings label both the pause and the finish
	/// panels, and fight is kept for the countdown.
	/// </summary>
	public void InitLanguageKeys () {
		fight = Localization.Fight;
		textScoresTitle.text = Localization.ScoresTitle;
		textContinue.text = Localization.Continue;
		textRestart.text = Localization.Restart;
		textSettings.text = Localization.Settings;
		textMenu.text = Localization.Menu;
		textBack.text = Localization.Back;

		textCamPos.text = Localization.CamPos;
		textDistance.text = Localization.Distance;
		textHeight.text = Localization.Height;
		textAngle.text = Localization.Angle;
		textDefCamPos.text = Localization.DefCamPos;
		textSlowMotion.text = Localization.SlowMotion;
		textAudio.text = Localization.Audio;
		textMusic.text = Localization.Music;
		textSounds.text = Localization.Sound;
		textFinishRank.text = Localization.FinishRank;
		textFinishName.text = Localization.FinishName;
		textFinishScores.text = Localization.FinishScores;
		textFinishSpectate.text = Localization.Spectate;
		textFinishRestart.text = Localization.Restart;
		textFinishMenu.text = Localization.Menu;
		}

}
