/*
 * Drives the menu scene through text commands and checks the scene's objects, texts and saved
 * preferences. Each test starts from Fresh or from Menu. Fresh clears all saves and loads the menu
 * in an English locale. Menu does the same, then skips the intro and saves the nickname Ann. Tests
 * run one at a time, because Play turns off parallel runs and every test shares the static engine
 * and PlayerPrefs. Run executes its commands in order, so waits placed before asserts let
 * frame-driven effects finish before they are read, such as the intro flight, the car swap and the
 * spin back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void IntroFlightOpensTheNicknamePanelAndSwitchesTheLightsOff()
    {
        // With no saves, the intro ends on the nickname panel. The two waits total 160 frames, and
        // after the first 100 the menus are still hidden.
        Fresh("Menu");
        Run("wait 100");
        Assert.False(Shown("Menus"));
        Run("wait 60");
        Assert.True(Shown("MenuNick"));
        Assert.False(Get<Light>("Light1").enabled);
        // By then the camera must have finished its flight within 0.3 units of (0, 2, -8).
        Assert.True(Vector3.Distance(new Vector3(0, 2, -8), Obj("MainCamera").transform.position) <= 0.3f);
    }

    [Fact]
    public void SkipEndsTheIntroWithinASecond()
    {
        Fresh("Menu");
        // Skipping after 5 frames hides the skip button at once. After 30 more frames the nickname
        // panel is up, instead of after the 160 frames the full intro takes.
        Run("wait 5", "click ButtonSkip");
        Assert.False(Shown("ButtonSkip"));
        Run("wait 30");
        Assert.True(Shown("MenuNick"));
    }

    [Fact]
    public void NicknameShowsTheSaveButtonAndSavingGrantsStartMoneyOnce()
    {
        Fresh("Menu");
        // 160 frames gets past the whole intro before the nickname is typed.
        Run("wait 160", "type NickName Ann");
        Assert.True(Shown("ButtonSaveNickName"));
        // Typing with no text empties the field, which must hide the save button again.
        Run("type NickName");
        Assert.False(Shown("ButtonSaveNickName"));
        Run("type NickName Ann", "click ButtonSaveNickName");
        // Saving stores the nickname and, on a first run, the starting 1000, which is displayed as
        // "$ 1000" with a space after the dollar sign.
        Assert.Equal("Ann", PlayerPrefs.GetString("nickname"));
        Assert.Equal("$ 1000", Text("textStatusMoney"));
        Assert.True(Shown("Menu"));
        Assert.False(Shown("MenuNick"));
        // Money is set to 40 and the nickname is saved again. The money must stay 40 instead of
        // going back to 1000, so the start money is granted only once.
        PlayerPrefs.SetInt("money", 40);
        Run("click ButtonSaveNickName");
        Assert.Equal(40, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void BrowsingCarsSwapsTheCarOnThePlatform()
    {
        Menu();
        // CarNext moves from car 0 to car 1, the Pickup, priced at 300. The 20 waited frames let
        // the platform swap run before positions are read.
        Run("click ButtonCars", "click CarNext", "wait 20");
        Assert.Equal("Pickup", Text("textCarNames"));
        Assert.Equal("$300", Text("textCarPrices"));
        Assert.Equal("Buy", Text("textCarBuySelect"));
        // VectorNear compares within 0.01, because these positions come from frame updates and
        // need not match exactly.
        Assert.Equal(new Vector3(0, 0.622f, 0), Obj("Pickup").transform.position, new VectorNear());
        Assert.Equal(new Vector3(0, 0, 0), Obj("Platform").transform.position, new VectorNear());
    }

    [Fact]
    public void BuyingThenSelectingACar()
    {
        Menu();
        Run("click ButtonCars", "click CarNext", "wait 20", "click ButtonBuySelect");
        // Buying the 300 Pickup takes 1000 down to 700 and records it as opencar1. The label then
        // turns to Select and the price is hidden. A second click selects it as selectcar 1 and
        // returns to the main menu.
        Assert.Equal("$ 700", Text("textStatusMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("opencar1"));
        Assert.Equal("Select", Text("textCarBuySelect"));
        Assert.False(Shown("textCarPrices"));
        Run("click ButtonBuySelect");
        Assert.Equal(1, PlayerPrefs.GetInt("selectcar"));
        Assert.True(Shown("Menu"));
    }

    [Fact]
    public void BrowsingArenasChangesImageNamePriceAndLabel()
    {
        Menu();
        // ArenaNext moves to arena 1, Port, which costs 500 and is not yet open, so the label
        // reads Open.
        Run("click ButtonArenas", "click ArenaNext");
        Assert.Equal("Port", Get<Image>("arenaIMG").sprite.name);
        Assert.Equal("Port", Text("textArenaNames"));
        Assert.Equal("$500", Text("textArenaPrices"));
        Assert.Equal("Open", Text("textArenaStartSelect"));
    }

    [Fact]
    public void OpeningAnArenaBuysIt()
    {
        Menu();
        Run("click ButtonArenas", "click ArenaNext", "click ButtonOpenArena");
        // Buying Port leaves 1000 - 500 = 500, marks openarena1, hides the open button and shows
        // Start in red.
        Assert.Equal(500, PlayerPrefs.GetInt("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("openarena1"));
        Assert.False(Shown("ButtonOpenArena"));
        Assert.Equal("Start", Text("textArenaStartSelect"));
        Assert.Equal(Color.red, Get<Text>("textArenaStartSelect").color);
        // This goes back to arena 0 and starts the derby there, which must record openarena0 as 1
        // without any purchase in this test.
        Run("click ButtonBack", "click ButtonStart", "click ArenaPrev", "click ButtonStartDerby");
        Assert.Equal(1, PlayerPrefs.GetInt("openarena0"));
        Assert.Equal("Start", Text("textArenaStartSelect"));
    }

    [Fact]
    public void StartingTheDerbySavesTheChoiceAndLoadsTheRace()
    {
        Menu();
        Run("click ButtonStart", "click ButtonStartDerby");
        // The second press of the start-derby button opens the car panel instead of the race. Its
        // click sound is captured from Run's printed output.
        string printed = Run("click ButtonStartDerby");
        Assert.True(Shown("MenuCars"));
        Assert.Contains("sound played: click", printed);
        // Once car 0 is set with ButtonBuySelect, the same path saves gamecar 0 and a gamearena
        // and shows the loading image. One more frame finishes loading the Game scene.
        Run("click ButtonBuySelect", "click ButtonBack", "click ButtonStart", "click ButtonStartDerby");
        Assert.Equal(0, PlayerPrefs.GetInt("gamecar"));
        Assert.True(PlayerPrefs.HasKey("gamearena"));
        Assert.True(Shown("ImageLoading"));
        Run("wait");
        Assert.Equal("Game", StandInEngine.SceneName);
    }

    [Fact]
    public void MenuButtonsOpenTheirPanelsAndBackSpinsToTheSelectedCar()
    {
        Menu();
        // For each of the four pairs in turn, the button must hide the menu and show its own
        // panel, and Back must bring the menu back.
        foreach (var (button, panel) in new[] { ("ButtonStart", "MenuStart"), ("ButtonArenas", "MenuArenas"), ("ButtonSettings", "MenuSettings"), ("ButtonMarket", "MenuMarket") })
        {
            Run("click " + button);
            Assert.True(Shown(panel));
            Assert.False(Shown("Menu"));
            Run("click ButtonBack");
            Assert.True(Shown("Menu"));
        }
        // This goes to car 1 and back, then waits 30 frames. The showroom must then be on car 0,
        // the Buggy.
        Run("click ButtonCars", "click CarNext", "wait 20", "click ButtonBack", "wait 30");
        Assert.Equal(0, Get<NextCar>("Showroom").carID);
        Assert.Equal("Buggy", Text("textCarNames"));
    }

    [Fact]
    public void VolumeSlidersReachTheSourcesAndAreSaved()
    {
        Menu();
        // Music slider values go straight to the music source and the musicvolume save. The sound
        // value is stored five times larger, so 0.4 becomes 2.
        Run("click ButtonSettings", "slide MusicSlider 0.3", "slide SoundSlider 0.4");
        Assert.Equal(0.3f, Get<AudioSource>("Music").volume, 3);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("musicvolume"), 3);
        Assert.Equal(2f, Get<PlaySounds>("MainCamera").soundVolume, 3);
        Assert.Equal(2f, PlayerPrefs.GetFloat("soundvolume"), 3);
    }

    [Fact]
    public void LanguageSwitchesEveryMenuTextAndAFirstRunFollowsTheLocale()
    {
        Menu();
        // Dropdown index 8 is French. One more frame runs before the texts are read.
        Run("click ButtonSettings", "pick DropDownMenuLang 8", "wait");
        Assert.Equal("fr", PlayerPrefs.GetString("lang"));
        Assert.Equal("Paramètres", Text("SettingsTitle"));
        Assert.Equal("Langue", Text("textLanguage"));
        Assert.Equal("Acheter pour 0.99$", Text("textBuy0"));
        Run("click ButtonBack");
        Assert.Equal("Jouer", Text("textMenuStart"));

        // The saves are cleared and the menu is loaded directly rather than through Fresh, so the
        // Russian LANG value set here stays in place; Fresh would set it back to English. With no
        // lang saved, the first run takes ru from the locale and puts the dropdown at index 5.
        PlayerPrefs.DeleteAll();
        System.Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
        StandInEngine.Load("Menu");
        Run("wait 160");
        Assert.Equal("ru", PlayerPrefs.GetString("lang"));
        Assert.Equal(5, Get<Dropdown>("DropDownMenuLang").value);
        Assert.Equal("Введите ник", Text("textEnterNick"));
    }

    [Fact]
    public void QualityIsTwoByDefaultAndPickedLevelsAreSaved()
    {
        Fresh("Menu");
        // Loading alone applies quality 2 and saves it before any command runs.
        Assert.Equal(2, QualitySettings.level);
        Assert.Equal(2, PlayerPrefs.GetInt("quality"));
        // These steps repeat Menu's with extra waits, then pick quality level 4, which must be
        // both applied and saved.
        Run("wait 40", "click ButtonSkip", "wait 30", "type NickName Ann", "click ButtonSaveNickName", "click ButtonSettings", "pick DropDownMenuQuality 4");
        Assert.Equal(4, QualitySettings.level);
        Assert.Equal(4, PlayerPrefs.GetInt("quality"));
    }

    [Fact]
    public void DeleteSavesClearsMoneyCarsAndNickname()
    {
        Menu();
        // ButtonBuySelect on car 0 writes opencar0 first, so the delete has a car key to remove.
        // Quality, which is saved when the menu loads, must be removed as well.
        Run("click ButtonCars", "click ButtonBuySelect", "click ButtonBack", "click ButtonSettings", "click DELETESAVES");
        Assert.False(PlayerPrefs.HasKey("money"));
        Assert.False(PlayerPrefs.HasKey("opencar0"));
        Assert.False(PlayerPrefs.HasKey("nickname"));
        Assert.False(PlayerPrefs.HasKey("quality"));
    }

    [Fact]
    public void ShowroomTurnsOnItsOwnFollowsADragAndStopsInTheStartMenu()
    {
        Menu();
        Transform car = Obj("Buggy").transform;
        float yaw = car.eulerAngles.y;
        Run("wait");
        // One frame of turning on its own adds half a degree. The modulo keeps the expected value
        // within 0 to 360 when the starting yaw is near 360.
        Assert.Equal((yaw + 0.5f) % 360f, car.eulerAngles.y, 2);
        Run("touch 10 0", "wait");
        // A horizontal drag of 10 takes the yaw from yaw + 0.5 to yaw - 1.5 in one frame. Adding
        // 360 before the modulo keeps the expected value non-negative, because C# % keeps the sign
        // of its left operand.
        Assert.Equal((yaw + 360f - 1.5f) % 360f, car.eulerAngles.y, 2);
        Transform parked = Obj("Pickup").transform;
        // A vertical drag gives the Pickup a small negative pitch, which eulerAngles wraps into
        // the range 357 to 359.
        Run("touch 0 10", "wait");
        Assert.InRange(parked.eulerAngles.x, 357f, 359f);
        // Once the start menu is open, five frames must leave the yaw unchanged.
        Run("click ButtonStart");
        yaw = car.eulerAngles.y;
        Run("wait 5");
        Assert.Equal(yaw, car.eulerAngles.y, 3);
    }

    [Fact]
    public void EveryButtonPlaysTheClickAtTheSavedSoundVolume()
    {
        Menu();
        // The click plays at volume 1 times the sound volume. That is 5 before any change and 1
        // once the sound slider is at 0.2, the same factor of five as in the volume test.
        Assert.Contains("sound played: click on MainCamera, volume 1 x 5", Run("click ButtonSettings"));
        Run("slide SoundSlider 0.2");
        Assert.Contains("sound played: click on MainCamera, volume 1 x 1", Run("click ButtonBack"));
    }

    [Fact]
    public void UiStylingSetsSpritesFontsAndColours()
    {
        Menu();
        Run("wait");
        Assert.Equal("menuButton", Get<Image>("ButtonCars").sprite.name);
        Assert.Equal(Selectable.Transition.SpriteSwap, Get<Button>("ButtonCars").transition);
        Assert.Equal(48, Get<Text>("Title").fontSize);
        Assert.Equal(Color.yellow, Get<Text>("Title").color);
        // The styling method is called directly while the settings panel is active, and its
        // results are read from that panel's controls.
        Run("click ButtonSettings", "call Canvas UIMenuManager.UISettings");
        Assert.Equal("button", Get<Image>("ButtonBack").sprite.name);
        Assert.Equal("buttonPressed", Get<Button>("ButtonBack").spriteState.pressedSprite.name);
        Assert.Equal(24, Get<Text>("textLanguage").fontSize);
        Assert.Equal(TextAnchor.MiddleCenter, Get<Text>("textLanguage").alignment);
        // The three slider part images must carry the background, fill and handle sprites, in that
        // order.
        Assert.Equal(new[] { "sliderBackground", "sliderFill", "sliderHandle" },
            new[] { "MusicSliderBackground", "MusicSliderFill", "MusicSliderHandle" }.Select(n => Get<Image>(n).sprite.name));
        Assert.Equal("dropdown", Get<Image>("DropDownMenuLang").sprite.name);
        Assert.Equal("dropdownArrow", Get<Image>("DropDownMenuLangArrow").sprite.name);
        Assert.Equal(20, Get<Text>("DropDownMenuLangLabel").fontSize);
    }

    [Fact]
    public void ObjectRotateSpinsItsTargetAboutItsAxis()
    {
        Fresh("Menu");
        Run("wait 10");
        // Ten frames must turn the fan to a yaw of 20 degrees about the y axis.
        Assert.Equal(new Vector3(0, 20, 0), Obj("Fan").transform.eulerAngles, new VectorNear());
    }
}

/// <summary>Vectors equal within a hundredth.</summary>
class VectorNear : System.Collections.Generic.IEqualityComparer<Vector3>
{
    /// <summary>
    /// Vectors closer than 0.01 count as equal. This tolerance is not transitive, which is enough
    /// for single assertions.
    /// </summary>
    public bool Equals(Vector3 a, Vector3 b) => (a - b).magnitude < 0.01f;
    /// <summary>
    /// Every vector hashes to 0, so two vectors the tolerance calls equal never get different
    /// hashes.
    /// </summary>
    public int GetHashCode(Vector3 v) => 0;
}
