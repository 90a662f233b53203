/*
 * Builds each scene in code when StandInEngine loads it by name, creating GameObjects with the
 * components, tags, positions and inspector values the game scripts read. Register hands over one
 * builder per scene; each builder first clears the static panels list and then wires its scripts
 * to each other and to their controls by assigning fields directly. Small helpers build the
 * pieces: Obj places a plain object, Ui adds a RectTransform, Panel also records the object in
 * panels, Label adds a Text, and Button and Control add the UI control and hook its events to a
 * handler. The static clickSound is read by Button at creation time, so Menu sets it before its
 * first button and Game and Test clear it before theirs.
 */
using System.Collections.Generic;
using System.Linq;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes "Menu" (level 0), "Game" (level 1) and "Test" in code, with the objects, tags,
/// components and inspector values that their scripts read, every reference wired as a saved scene
/// holds it. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// carNames and carCosts run in parallel by index: Buggy costs 0, Pickup 300, Muscle 800 and
    /// YourCar 0.
    /// </summary>
    static readonly string[] carNames = { "Buggy", "Pickup", "Muscle", "YourCar" };
    static readonly int[] carCosts = { 0, 300, 800, 0 };
    /// <summary>
    /// Menu and Game both get this same array, so an arena index saved in the menu names the same
    /// arena in the race.
    /// </summary>
    static readonly string[] arenaNames = { "Desert", "Port", "Snow" };
    /// <summary>
    /// Panels of the scene last built; each builder clears it first because the list is static and
    /// would otherwise keep the previous scene's panels.
    /// </summary>
    static readonly List<GameObject> panels = new List<GameObject>();
    /// <summary>
    /// Added to every button made while it is set, which happens only in Menu.
    /// </summary>
    static UnityAction clickSound;

    /// <summary>The panels of the loaded scene, for the screen print.</summary>
    public static IEnumerable<GameObject> Panels => panels.Where(p => p);

    public static void Register()
    {
        // Each scene is registered under a name and a level number together with the method that
        // builds it.
        StandInEngine.AddScene("Menu", 0, Menu);
        StandInEngine.AddScene("Game", 1, Game);
        StandInEngine.AddScene("Test", 2, Test);
    }

    static void Menu()
    {
        panels.Clear();
        GameObject camera = Obj("MainCamera", null, 0, 5, -20);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var clickSource = camera.AddComponent<AudioSource>();
        clickSource.clip = new AudioClip { name = "click" };
        var sounds = camera.AddComponent<PlaySounds>();
        sounds.buttonSourse = clickSource;
        sounds.musicSourse = Obj("Music").AddComponent<AudioSource>();
        // The lambda captures sounds and clickSource, so every menu button built after this line
        // plays the click clip through PlaySounds.
        clickSound = () => sounds.PlayAudio(clickSource.clip);
        var intro = camera.AddComponent<CamTransform>();
        // Waypoints run from z -16 to -8 between the camera at z -20 and the look point at the
        // origin.
        intro.speed = 5000;
        intro.lookPoint = Obj("LookPoint", null, 0, 1, 0).transform;
        intro.testPos = new[] { Obj("Waypoint1", null, 0, 4, -16).transform, Obj("Waypoint2", null, 2, 3, -12).transform, Obj("Waypoint3", null, 0, 2, -8).transform };
        intro.lights = new[] { Obj("Light1").AddComponent<Light>(), Obj("Light2").AddComponent<Light>() };

        GameObject showroom = Obj("Showroom");
        var carManager = showroom.AddComponent<CarManager>();
        // The cars stand in a row along x from 10, so Buggy is at 10, Pickup at 11, Muscle at 12
        // and YourCar at 13.
        carManager.cars = carNames.Select((n, i) =>
        {
            GameObject car = Obj(n, null, 10 + i, 0, 0);
            car.AddComponent<Rigidbody>();
            car.AddComponent<CarInfo>().Cost = carCosts[i];
            return car.transform;
        }).ToArray();
        var nextCar = showroom.AddComponent<NextCar>();
        nextCar.speedChange = 0.5f;
        nextCar.timeToKinemate = 1f;
        nextCar.isTimerKinematic = true;
        // NextCar shares CarManager's array, so a car index means the same car in both scripts.
        nextCar.cars = carManager.cars;
        nextCar.platform = Obj("Platform").transform;
        nextCar.posTop = Obj("PlatformTop", null, 0, 3, 0).transform;
        nextCar.posMid = Obj("PlatformMid").transform;
        nextCar.posBot = Obj("PlatformBottom", null, 0, -3, 0).transform;
        // One arena sprite per name, in the order of arenaNames.
        nextCar.arenas = arenaNames.Select(n => new Sprite { name = n }).ToArray();
        var touchRotate = showroom.AddComponent<TouchRotate>();
        // The chained assignment sets all three flags to true.
        touchRotate.isVertical = touchRotate.isHorizaontal = touchRotate.autorotation = true;
        touchRotate.TouchSpeed = 0.2f;
        touchRotate.AutoSpeed = 0.5f;
        touchRotate.nextCar = nextCar;
        var spinner = Obj("Spinner").AddComponent<ObjectRotate>();
        spinner.Targets = new[] { Obj("Fan").transform };
        spinner.AxisXYZ = new[] { "Y" };
        spinner.Speed = 2f;

        GameObject canvas = Ui("Canvas", null);
        var localization = canvas.AddComponent<Localization>();
        // Twelve blank language entries; langs is filled before InstallLangs runs.
        localization.langs = Enumerable.Range(0, 12).Select(_ => new Localization.LangsType()).ToArray();
        localization.InstallLangs();
        var ui = canvas.AddComponent<UIMenuManager>();
        ui.localization = localization;
        // These scripts point at each other in both directions: the UI and the intro camera, and
        // below, the UI and NextCar.
        ui.camTransfScript = intro;
        intro.UIMMScript = ui;
        ui.nextCarScript = nextCar;
        nextCar.UIMenuScript = ui;
        ui.playSoundScript = sounds;
        ui.carManager = carManager;
        ui.touchRotate = touchRotate;
        ui.startMoney = 1000;
        ui.arenaNames = arenaNames;
        // Parallel to arenaNames: Desert costs 0, Port 500 and Snow 1500.
        ui.arenaCosts = new[] { 0, 500, 1500 };
        ui.fontsColor = Color.white;
        ui.font = new Font { name = "Arial" };
        ui.fontSize = 24;
        ui.buttonsSprites = Sprites("button");
        ui.buttonsDefault = new Sprite { name = "button" };
        ui.slidersSprites = Sprites("slider");
        ui.slidersBG = new Sprite { name = "sliderBackground" };
        ui.slidersActive = new Sprite { name = "sliderFill" };
        ui.slidersButtonActive = new Sprite { name = "sliderHandleActive" };
        ui.slidersButtonDefault = new Sprite { name = "sliderHandle" };
        ui.ddSprites = Sprites("dropdown");
        ui.ddDefault = new Sprite { name = "dropdown" };
        ui.ddArrow = new Sprite { name = "dropdownArrow" };
        ui.ddFontSize = 20;
        ui.ddColor = Color.black;

        // Label gives the Text, and SpecialText goes on the same object.
        var title = Label(canvas, "Title", "Car Derby").gameObject.AddComponent<SpecialText>();
        title.fontSize = 48;
        title.fontColor = Color.yellow;
        ui.ButSkip = Button(canvas, "ButtonSkip", ui.ButtonSkip).gameObject;
        ui.textSkip = Label(ui.ButSkip, "textSkip");
        ui.ImageLoading = Ui("ImageLoading", canvas);
        ui.ImageLoading.AddComponent<Image>();
        // The loading image starts hidden.
        ui.ImageLoading.SetActive(false);
        ui.Menus = Panel(canvas, "Menus");

        ui.MenuNick = Panel(ui.Menus, "MenuNick");
        ui.textEnterNick = Label(ui.MenuNick, "textEnterNick");
        ui.NickName = Control<InputField>(ui.MenuNick, "NickName", ui.OnNickNameChange);
        ui.ButtonSaveNick = Button(ui.MenuNick, "ButtonSaveNickName", ui.ButtonSaveNickName).gameObject;
        ui.textSaveNick = Label(ui.ButtonSaveNick, "textSaveNick");
        // The save-nickname button starts hidden, while the rest of the nickname panel shows.
        ui.ButtonSaveNick.SetActive(false);

        ui.MenuMain = Panel(ui.Menus, "MenuMain");
        ui.textStatusNick = Label(ui.MenuMain, "textStatusNick");
        ui.textStatusMoney = Label(ui.MenuMain, "textStatusMoney");
        ui.textStatusMoney.gameObject.AddComponent<Animation>();
        // Collects each submenu's back label in building order (Start, Cars, Arenas, Settings,
        // Market) for textsBack.
        var backs = new List<Text>();

        ui.Menu = Panel(ui.MenuMain, "Menu");
        var special = ui.Menu.AddComponent<SpecialButton>();
        special.buttonsSprites = Sprites("button");
        special.buttonsDefault = new Sprite { name = "menuButton" };
        // Label(Button(...)) makes the text a child of the button, since Of accepts the Button
        // component as a parent.
        ui.textMenuStart = Label(Button(ui.Menu, "ButtonStart", ui.ButtonStart), "textMenuStart");
        ui.textMenuCars = Label(Button(ui.Menu, "ButtonCars", ui.ButtonCars), "textMenuCars");
        ui.textMenuArenas = Label(Button(ui.Menu, "ButtonArenas", ui.ButtonArenas), "textMenuArenas");
        ui.textMenuSettings = Label(Button(ui.Menu, "ButtonSettings", ui.ButtonSettings), "textMenuSettings");
        ui.textMenuLike = Label(Button(ui.Menu, "ButtonRate", ui.ButtonRate), "textMenuLike");
        Button(ui.Menu, "ButtonMarket", ui.ButtonMarket);

        ui.MenuStart = Panel(ui.MenuMain, "MenuStart");
        ui.arenaIMG = Ui("arenaIMG", ui.MenuStart).AddComponent<Image>();
        // The arena arrows are children of the arena image and step the index by +1 or -1.
        Button(ui.arenaIMG, "ArenaNext", () => nextCar.AnimateArenas(1));
        Button(ui.arenaIMG, "ArenaPrev", () => nextCar.AnimateArenas(-1));
        ui.textArenaNames = Label(ui.arenaIMG, "textArenaNames");
        ui.textArenaPrices = Label(ui.arenaIMG, "textArenaPrices");
        ui.textArenaStartSelect = Label(Button(ui.MenuStart, "ButtonStartDerby", ui.ButtonStartDerby), "textArenaStartSelect");
        // Every submenu has a child named "ButtonBack"; Find picks the active one first.
        backs.Add(Label(Button(ui.MenuStart, "ButtonBack", ui.ButtonBack), "textBack"));

        ui.MenuCars = Panel(ui.MenuMain, "MenuCars");
        Button(ui.MenuCars, "CarNext", () => nextCar.AnimateCars(1));
        Button(ui.MenuCars, "CarPrev", () => nextCar.AnimateCars(-1));
        ui.textCarNames = Label(ui.MenuCars, "textCarNames");
        ui.textCarPrices = Label(ui.MenuCars, "textCarPrices");
        ui.textCarBuySelect = Label(Button(ui.MenuCars, "ButtonBuySelect", ui.ButtonBuySelect), "textCarBuySelect");
        backs.Add(Label(Button(ui.MenuCars, "ButtonBack", ui.ButtonBack), "textBack"));

        ui.MenuArenas = Panel(ui.MenuMain, "MenuArenas");
        ui.ButtonArenaOpen = Button(ui.MenuArenas, "ButtonOpenArena", ui.ButtonOpenArena).gameObject;
        ui.textOpenArena = Label(ui.ButtonArenaOpen, "textOpenArena");
        backs.Add(Label(Button(ui.MenuArenas, "ButtonBack", ui.ButtonBack), "textBack"));

        ui.MenuSettings = Panel(ui.MenuMain, "MenuSettings");
        // The title's text comes from the LocalizedText key rather than from a field of the UI
        // script.
        Label(ui.MenuSettings, "SettingsTitle").gameObject.AddComponent<LocalizedText>().localizedKey = "menusettings";
        ui.textLanguage = Label(ui.MenuSettings, "textLanguage");
        ui.DropDownMenuLang = Control<Dropdown>(ui.MenuSettings, "DropDownMenuLang", ui.DropDownLanguage);
        ui.textQuality = Label(ui.MenuSettings, "textQuality");
        ui.DropDownMenuQuality = Control<Dropdown>(ui.MenuSettings, "DropDownMenuQuality", ui.DropDownQuality);
        ui.textAudio = Label(ui.MenuSettings, "textAudio");
        ui.textMusic = Label(ui.MenuSettings, "textMusic");
        ui.MusicSlider = Control<Slider>(ui.MenuSettings, "MusicSlider", ui.SliderMusic);
        ui.textSound = Label(ui.MenuSettings, "textSound");
        ui.SoundSlider = Control<Slider>(ui.MenuSettings, "SoundSlider", ui.SliderSounds);
        ui.textDeleteSaves = Label(Button(ui.MenuSettings, "DELETESAVES", ui.DELETESAVES), "textDeleteSaves");
        backs.Add(Label(Button(ui.MenuSettings, "ButtonBack", ui.ButtonBack), "textBack"));

        ui.MenuMarket = Panel(ui.MenuMain, "MenuMarket");
        // Five buy buttons, ButtonBuy0 to ButtonBuy4 with labels textBuy0 to textBuy4, get no
        // handler but still play the click sound.
        ui.textBuy = Enumerable.Range(0, 5).Select(i => Label(Button(ui.MenuMarket, "ButtonBuy" + i, null), "textBuy" + i)).ToArray();
        backs.Add(Label(Button(ui.MenuMarket, "ButtonBack", ui.ButtonBack), "textBack"));
        ui.textsBack = backs.ToArray();
    }

    static void Game()
    {
        panels.Clear();
        // Cleared before any button here, or Game's buttons would keep the menu's click listener.
        clickSound = null;
        var carManager = Obj("CarManager").AddComponent<CarManager>();
        // The first three names only: x = 20i - 20 gives -20, 0 and 20, z = 10·(i % 2) gives 0,
        // 10, 0, CamSetD gives 6, 7, 8 and CamSetH gives 1.75, 3.5, 5.25.
        carManager.cars = carNames.Take(3).Select((n, i) =>
        {
            GameObject car = Obj(n, null, 20 * i - 20, 0, 10 * (i % 2));
            car.tag = "Player";
            var controller = car.AddComponent<RCCCarControllerV2>();
            controller.CamSetD = 6 + i;
            controller.CamSetH = 1.75f * (i + 1);
            controller.CamSetA = 1;
            car.AddComponent<Rigidbody>();
            car.AddComponent<Scores>().pName = n;
            car.AddComponent<AudioSource>();
            return car.transform;
        }).ToArray();
        GameObject camera = Obj("MainCamera", null, 0, 5, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var carCamera = camera.AddComponent<RCCCarCamera>();
        camera.AddComponent<AudioSource>();
        // ArenaManager's Awake indexes arenaNames, looks up the CarManager with its cars and the
        // RCCCarCamera, and reads each car's Scores; all of them are set up by the end of this
        // line.
        carCamera.arenaManager = Obj("ArenaManager").AddComponent<ArenaManager>();
        carCamera.arenaManager.arenaNames = arenaNames;
        // MiniMap returns its camera, which the UI script receives below.
        GameObject radarCamera = MiniMap();
        Obj("FPS").AddComponent<fpsO>();
        GameObject effect = Obj("Effect");
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<Explosion>();
        effect.AddComponent<Debris>();

        GameObject canvas = Ui("Canvas", null);
        var ui = canvas.AddComponent<UIManager>();
        ui.radarCamera = radarCamera;
        ui.startCountText = Label(canvas, "startCountText");
        ui.buttPause = Button(canvas, "ButtonPause", ui.ButtonPause);
        ui.HUDUI = Panel(canvas, "HUDUI");
        ui.scoreUI = Label(ui.HUDUI, "scoreUI");
        ui.carTimer = Label(ui.HUDUI, "carTimer");
        ui.scoresUI = Panel(ui.HUDUI, "scoresUI");
        ui.radarUI = Panel(ui.HUDUI, "radarUI");
        ui.animationScores = Ui("AnimationScores", ui.HUDUI);
        ui.buttCamera = Button(ui.HUDUI, "ButtonCamera", null);
        ui.DashboardUI = Panel(canvas, "DashboardUI");
        ui.speedometr = Panel(ui.DashboardUI, "speedometr");
        ui.healthBar = HealthBar(ui.DashboardUI);

        ui.PauseUI = Panel(canvas, "PauseUI");
        ui.menuPauseUI = Panel(ui.PauseUI, "menuPauseUI");
        // Continue runs the same handler as the pause button.
        ui.textContinue = Label(Button(ui.menuPauseUI, "ButtonContinue", ui.ButtonPause), "textContinue");
        ui.textRestart = Label(Button(ui.menuPauseUI, "ButtonRestart", ui.ButtonRestart), "textRestart");
        ui.textSettings = Label(Button(ui.menuPauseUI, "ButtonSettings", ui.ButtonSettings), "textSettings");
        ui.textMenu = Label(Button(ui.menuPauseUI, "ButtonMenu", ui.ButtonMenu), "textMenu");
        ui.menuPauseSettingsUI = Panel(ui.PauseUI, "menuPauseSettingsUI");
        ui.textCamPos = Label(ui.menuPauseSettingsUI, "textCamPos");
        ui.textDistance = Label(ui.menuPauseSettingsUI, "textDistance");
        ui.DistanceSlider = Control<Slider>(ui.menuPauseSettingsUI, "DistanceSlider", ui.SliderDistance);
        ui.textHeight = Label(ui.menuPauseSettingsUI, "textHeight");
        ui.HeightSlider = Control<Slider>(ui.menuPauseSettingsUI, "HeightSlider", ui.SliderHeight);
        ui.textAngle = Label(ui.menuPauseSettingsUI, "textAngle");
        ui.AngleSlider = Control<Slider>(ui.menuPauseSettingsUI, "AngleSlider", ui.SliderAngle);
        ui.DefaultCamToggle = Control<Toggle>(ui.menuPauseSettingsUI, "DefaultCamToggle", ui.ToggleCamEnabled);
        ui.textDefCamPos = Label(ui.DefaultCamToggle, "textDefCamPos");
        ui.SlowMotionToggle = Control<Toggle>(ui.menuPauseSettingsUI, "SlowMotionToggle", ui.ToggleSlowMotion);
        ui.textSlowMotion = Label(ui.SlowMotionToggle, "textSlowMotion");
        ui.textAudio = Label(ui.menuPauseSettingsUI, "textAudio");
        ui.textMusic = Label(ui.menuPauseSettingsUI, "textMusic");
        ui.MusicsSlider = Control<Slider>(ui.menuPauseSettingsUI, "MusicsSlider", ui.SliderMusic);
        ui.textSounds = Label(ui.menuPauseSettingsUI, "textSounds");
        ui.SoundsSlider = Control<Slider>(ui.menuPauseSettingsUI, "SoundsSlider", ui.SliderSounds);
        ui.textBack = Label(Button(ui.menuPauseSettingsUI, "ButtonBack", ui.ButtonBack), "textBack");
        // The pause settings and the whole pause panel start hidden, and so does FinishUI below.
        ui.menuPauseSettingsUI.SetActive(false);
        ui.PauseUI.SetActive(false);

        ui.FinishUI = Panel(canvas, "FinishUI");
        ui.menuFinishUI = Panel(ui.FinishUI, "menuFinishUI");
        ui.textScoresTitle = Label(ui.menuFinishUI, "textScoresTitle");
        GameObject table = Panel(ui.menuFinishUI, "FinishTable");
        var style = table.AddComponent<TableSettings>();
        style.font = new Font { name = "Arial" };
        style.fontStyle = FontStyle.Bold;
        style.fontSize = 28;
        style.fontColor = Color.white;
        style.textAnchor = TextAnchor.MiddleLeft;
        style.textFieldWidth = 40;
        ui.textFinishRank = Label(table, "textFinishRank");
        ui.textFinishName = Label(table, "textFinishName");
        ui.textFinishScores = Label(table, "textFinishScores");
        // Three rows of rank, name and score, one per race car.
        ui.scorePlaces = Enumerable.Range(0, 3).Select(i => Label(table, "scorePlaces" + i)).ToArray();
        ui.playerNames = Enumerable.Range(0, 3).Select(i => Label(table, "playerNames" + i)).ToArray();
        ui.scores = Enumerable.Range(0, 3).Select(i => Label(table, "scores" + i)).ToArray();
        ui.buttSpectate = Button(ui.menuFinishUI, "ButtonSpectate", ui.ButtonSpectate);
        ui.textFinishSpectate = Label(ui.buttSpectate, "textFinishSpectate");
        ui.textFinishRestart = Label(Button(ui.menuFinishUI, "ButtonRestart", ui.ButtonRestart), "textFinishRestart");
        ui.textFinishMenu = Label(Button(ui.menuFinishUI, "ButtonMenu", ui.ButtonMenu), "textFinishMenu");
        ui.FinishUI.SetActive(false);

        GameObject popup = Ui("ScorePopup", null);
        var animation = popup.AddComponent<ScoresAnimation>();
        animation.rTrans = (RectTransform)popup.transform;
        animation.textComponent = popup.AddComponent<Text>();
        animation.textComponent.fontSize = 30;
        animation.speed = 1f;
        // The score popup has no parent and is not under the canvas; it is handed to
        // KeepOutOfScene and stored on the UI script.
        StandInEngine.KeepOutOfScene(popup);
        ui.textScoresGo = popup;
    }

    static void Test()
    {
        panels.Clear();
        clickSound = null;
        for (int i = 0; i < 3; i++)
        {
            // Cars named CarA, CarB and CarC at x 0, 15 and 30.
            GameObject car = Obj("Car" + (char)('A' + i), null, 15 * i, 0, 0);
            car.tag = "Player";
            car.AddComponent<RCCCarControllerV2>();
            car.AddComponent<Rigidbody>();
        }
        GameObject camera = Obj("MainCamera", null, 0, 5, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var testCamera = camera.AddComponent<TestCamera>();
        // A start position of -1 with empty position and tag arrays.
        testCamera.StartPos = -1;
        testCamera.pos = new GameObject[0];
        testCamera.TargetsTagNames = new string[0];
        camera.AddComponent<RCCCarCamera>();
        camera.AddComponent<RCCCamManager>();
        // The canvas exists only to hold the tagged health bar.
        HealthBar(Ui("Canvas", null));
        MiniMap();

        GameObject flyCamera = Obj("FlyCamera", null, 0, 10, -30);
        flyCamera.AddComponent<Camera>();
        var move = flyCamera.AddComponent<CameraMove>();
        move.OneTarget = false;
        move.startMoving = true;
        move.Targets = new[] { Obj("CameraTarget1", null, 0, 8, -20).transform, Obj("CameraTarget2", null, 5, 6, -10).transform };
        move.Targets[0].rotation = Quaternion.Euler(10, 0, 0);
        move.Targets[1].rotation = Quaternion.Euler(20, 30, 0);
        // Target starts as the second target, whose rotation is set just above.
        move.Target = move.Targets[1];
        move.speedPos = 10;
        move.speedRot = 10;
        GameObject lamp = Obj("Lamp");
        lamp.AddComponent<Light>();
        move.Lightings = new[] { lamp };

        var changeCar = Obj("CarChanger").AddComponent<ChangeCar>();
        changeCar.platform = Obj("ChangerPlatform", null, 40, 0, 0).transform;
        // The car sits 0.6 above the platform at x 40, and each axis pair below has its second
        // value 0.6 above the first: 5 and 5.6, -5 and -4.4, 0 and 0.6.
        changeCar.cars = new[] { Obj("ChangerCar", null, 40, 0.6f, 0).transform };
        changeCar.Speed = 0.3f;
        changeCar.UpAxis = new[] { 5f, 5.6f };
        changeCar.DownAxis = new[] { -5f, -4.4f };
        changeCar.PosAxis = new[] { 0f, 0.6f };
    }

    /// <summary>
    /// Shared by Game and Test: a tagged camera high above the scene, a tagged background and the
    /// minimap script with its textures and materials.
    /// </summary>
    static GameObject MiniMap()
    {
        GameObject radarCamera = Obj("MiniMapCamera", null, 0, 100, 0);
        radarCamera.tag = "MiniMapCamera";
        radarCamera.AddComponent<Camera>();
        Obj("MiniMapBackground").tag = "MiniMapBackground";
        var miniMap = Obj("MiniMap").AddComponent<miniMapManager>();
        miniMap.miniMapTexture = new RenderTexture { name = "MiniMapTexture" };
        miniMap.miniMapMaterial = new Material { name = "MiniMapMaterial" };
        miniMap.miniMapBorder = new Texture2D(1, 1) { name = "MiniMapBorder" };
        miniMap.mat = new Material { name = "ArrowMaterial" };
        miniMap.TargetsTagNames = new string[0];
        return radarCamera;
    }

    static GameObject HealthBar(Object parent)
    {
        GameObject bar = Ui("HealthBar", parent);
        bar.tag = "HealthBar";
        bar.AddComponent<Scrollbar>();
        return bar;
    }

    /// <summary>
    /// "button" gives sprites named buttonHighlighted, buttonPressed and buttonDisabled; each call
    /// makes new sprites, so the UI script and SpecialButton do not share instances.
    /// </summary>
    static SpriteState Sprites(string name) => new SpriteState
    {
        highlightedSprite = new Sprite { name = name + "Highlighted" },
        pressedSprite = new Sprite { name = name + "Pressed" },
        disabledSprite = new Sprite { name = name + "Disabled" },
    };

    static GameObject Obj(string name, Object parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(Of(parent), false);
        // position is world space, so x, y and z place the object in the world whatever its
        // parent.
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Parents are GameObjects or components; any other Object fails the cast.
    /// </summary>
    static Transform Of(Object o) => o is GameObject g ? g.transform : ((Component)o).transform;

    static GameObject Ui(string name, Object parent)
    {
        GameObject g = Obj(name, parent);
        // Every UI object gets a RectTransform, which the score popup's transform is cast to.
        g.AddComponent<RectTransform>();
        return g;
    }

    static GameObject Panel(Object parent, string name)
    {
        GameObject g = Ui(name, parent);
        panels.Add(g);
        return g;
    }

    static Text Label(Object parent, string name, string text = "")
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button with its Image, wired to its handler and, in the menu, to the click sound.</summary>
    static Button Button(Object parent, string name, UnityAction handler)
    {
        GameObject g = Ui(name, parent);
        g.AddComponent<Image>();
        var button = g.AddComponent<Button>();
        // The handler is added before the click sound, so it runs first.
        if (handler != null) button.onClick.AddListener(handler);
        if (clickSound != null) button.onClick.AddListener(clickSound);
        return button;
    }

    /// <summary>
    /// A slider with background, fill and handle images, a dropdown with body and arrow images and a
    /// label, a toggle or an input field, its value changes wired to its handler.
    /// </summary>
    static T Control<T>(Object parent, string name, UnityAction handler) where T : Component
    {
        GameObject g = Ui(name, parent);
        // A slider named "MusicSlider" gets image children MusicSliderBackground, MusicSliderFill
        // and MusicSliderHandle.
        if (typeof(T) == typeof(Slider))
            foreach (string part in new[] { "Background", "Fill", "Handle" }) Ui(name + part, g).AddComponent<Image>();
        if (typeof(T) == typeof(Dropdown))
        {
            // A dropdown gets its own image, an arrow image child and a text child named after it
            // with "Label" appended.
            g.AddComponent<Image>();
            Ui(name + "Arrow", g).AddComponent<Image>();
            Label(g, name + "Label");
        }
        var control = g.AddComponent<T>();
        switch (control)
        {
            // The new value is dropped, since every handler here takes no arguments.
            case Slider slider: slider.onValueChanged.AddListener(v => handler()); break;
            case Toggle toggle: toggle.onValueChanged.AddListener(v => handler()); break;
            case Dropdown dropdown: dropdown.onValueChanged.AddListener(v => handler()); break;
            case InputField field: field.onValueChanged.AddListener(v => handler()); break;
        }
        return control;
    }
}
