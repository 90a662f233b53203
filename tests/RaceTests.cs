using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RaceTests
{
    /// <summary>
    /// Both properties look the object up again on every access. After a restart they therefore
    /// find the new scene's camera and canvas, not the old ones.
    /// </summary>
    static RCCCarCamera CarCamera => Get<RCCCarCamera>("MainCamera");
    static UIManager Ui => Get<UIManager>("Canvas");

    [Fact]
    public void TheMenusChoiceReachesTheRace()
    {
        Race();
        // Arena 2 and car 1 saved by Race must reach the race as three things: the Snow arena,
        // Pickup as the camera's car, and Ann as the name on that car's scores.
        Assert.Equal("Snow", Get<ArenaManager>("ArenaManager").ArenaName);
        Assert.Same(Obj("Pickup").transform, CarCamera.playerCar);
        Assert.Equal("Ann", Get<Scores>("Pickup").pName);
    }

    [Fact]
    public void CountdownShowsArenaNumbersAndFightThenActivatesTheCars()
    {
        Race();
        // After 2 frames the countdown shows the arena name, and the pause button is still hidden.
        Run("wait 2");
        Assert.Equal("Snow", Text("startCountText"));
        Assert.False(Shown("ButtonPause"));
        // The waits add up as follows: 77 frames show 3, 127 show 2, 177 show 1 and 227 show
        // Fight!. By then the cars can be driven and the pause button and health bar are shown.
        foreach (var (frames, text) in new[] { (75, "3"), (50, "2"), (50, "1"), (50, "Fight!") })
        {
            Run("wait " + frames);
            Assert.Equal(text, Text("startCountText"));
        }
        Assert.True(Get<RCCCarControllerV2>("Muscle").canControl);
        Assert.True(Shown("ButtonPause"));
        Assert.True(Shown("HealthBar"));
        // At 277 frames the countdown text is gone.
        Run("wait 50");
        Assert.False(Shown("startCountText"));
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheHud()
    {
        Fighting();
        // Pausing sets the time scale to 0 and hides the HUD and the minimap camera. Continuing
        // sets it back to 1 and hides the pause UI.
        Run("click ButtonPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Shown("HUDUI"));
        Assert.False(Shown("MiniMapCamera"));
        Assert.True(Shown("menuPauseUI"));
        Run("click ButtonContinue");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("HUDUI"));
        Assert.False(Shown("PauseUI"));
    }

    [Fact]
    public void PauseSettingsOpenAndGoBack()
    {
        Fighting();
        Run("click ButtonPause", "click ButtonSettings");
        Assert.True(Shown("menuPauseSettingsUI"));
        Assert.False(Shown("menuPauseUI"));
        // Opening the pause settings sets isCamSet on the UI manager.
        Assert.True(Ui.isCamSet);
        Run("click ButtonBack");
        Assert.True(Shown("menuPauseUI"));
        Assert.False(Shown("menuPauseSettingsUI"));
    }

    [Fact]
    public void CameraSlidersMapToTheCameraAndTheDefaultToggleLocksItself()
    {
        Fighting();
        // Before any change, the distance slider sits at 0.375 and the default-camera toggle
        // cannot be clicked.
        Assert.Equal(0.375f, Get<Slider>("DistanceSlider").value);
        Assert.False(Get<Toggle>("DefaultCamToggle").interactable);
        Run("click ButtonPause", "click ButtonSettings", "slide DistanceSlider 0.5", "slide HeightSlider 1", "slide AngleSlider 0");
        // The asserted values fit distance = 4 + 8 × slider: 0.5 gives 8, 0 gives 4 and the
        // starting 0.375 gives 7. A height slider of 1 gives 7, and an angle slider of 0 gives
        // heightOffset -3. The new distance is saved as SetCamD.
        Assert.Equal((8f, 7f, -3f), (CarCamera.distance, CarCamera.height, CarCamera.heightOffset));
        Assert.Equal(8f, PlayerPrefs.GetFloat("SetCamD"));
        // Moving the sliders turns the default toggle off and makes it clickable.
        Assert.False(Get<Toggle>("DefaultCamToggle").isOn);
        Assert.True(Get<Toggle>("DefaultCamToggle").interactable);
        // Writing 11 straight to the camera and then calling the settings handler puts 8 back. The
        // handler applies the slider-based values over whatever the camera held.
        Run("set MainCamera RCCCarCamera.distance 11", "call Canvas UIManager.OnChangeCarCameraSettings");
        Assert.Equal(8f, CarCamera.distance);
        // Turning the default toggle on restores 7, 3.5 and 1, locks the toggle again and saves
        // DefaultCam as 1. After that, the handler keeps the distance at 7.
        Run("toggle DefaultCamToggle on");
        Assert.Equal((7f, 3.5f, 1f), (CarCamera.distance, CarCamera.height, CarCamera.heightOffset));
        Assert.False(Get<Toggle>("DefaultCamToggle").interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("DefaultCam"));
        Run("set MainCamera RCCCarCamera.distance 11", "call Canvas UIManager.OnChangeCarCameraSettings");
        Assert.Equal(7f, CarCamera.distance);
        // Moving a slider while default is on turns default off again. After the restart the race
        // has distance 4, which is also the saved SetCamD, and the toggle is still off.
        Run("slide DistanceSlider 0", "click ButtonBack", "click ButtonRestart", "wait 2");
        Assert.Equal(4f, CarCamera.distance);
        Assert.Equal(4f, PlayerPrefs.GetFloat("SetCamD"));
        Assert.False(Get<Toggle>("DefaultCamToggle").isOn);
    }

    [Fact]
    public void SlowMotionToggleReachesTheCameraAndIsSaved()
    {
        Fighting();
        // Slow motion starts enabled. The toggle turns it off on the camera and saves isSlowMotion
        // as 0.
        Assert.True(CarCamera.enableSlowMotion);
        Run("click ButtonPause", "click ButtonSettings", "toggle SlowMotionToggle off");
        Assert.False(CarCamera.enableSlowMotion);
        Assert.Equal(0, PlayerPrefs.GetInt("isSlowMotion"));
    }

    [Fact]
    public void InRaceVolumeSlidersReachTheCameraAndCars()
    {
        Menu();
        // Zero volumes set in the menu carry into the race camera's music and sound maximums once
        // the Game scene loads.
        Run("click ButtonSettings", "slide MusicSlider 0", "slide SoundSlider 0", "load Game", "wait");
        Assert.Equal((0f, 0f), (CarCamera.maxMusicsVolume, CarCamera.maxSoundsVolume));
        // In the race the sliders are named MusicsSlider and SoundsSlider. Music 0.4 is applied as
        // it is, while sound 0.2 becomes 1 on the car and in the save, the same factor of five as
        // in the menu.
        Run("wait 260", "click ButtonPause", "click ButtonSettings", "slide MusicsSlider 0.4", "slide SoundsSlider 0.2");
        Assert.Equal(0.4f, Get<AudioSource>("MainCamera").volume, 3);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("musicvolume"), 3);
        Assert.Equal(1f, Get<AudioSource>("Buggy").volume, 3);
        Assert.Equal(1f, PlayerPrefs.GetFloat("soundvolume"), 3);
    }

    [Fact]
    public void RestartAndMenuAddTheScoreToTheMoney()
    {
        Fighting();
        PlayerPrefs.SetInt("money", 100);
        // Restarting adds the score to the saved money, 100 + 150 = 250. The time scale goes back
        // to 1 after the pause had set it to 0.
        Run("set Pickup Scores.pScore 150", "click ButtonPause", "click ButtonRestart", "wait");
        Assert.Equal(250, PlayerPrefs.GetInt("money"));
        Assert.Equal("Game", StandInEngine.SceneName);
        Assert.Equal(1f, Time.timeScale);
        // Leaving through the menu does the same, 250 + 50 = 300, and then the Menu scene loads.
        Run("wait 260", "set Pickup Scores.pScore 50", "click ButtonPause", "click ButtonMenu", "wait");
        Assert.Equal(300, PlayerPrefs.GetInt("money"));
        Assert.Equal("Menu", StandInEngine.SceneName);
    }

    [Fact]
    public void ScorePopupColoursFadesAndIsRemoved()
    {
        Fighting();
        // The call passes an empty name, 75 points and a last argument of 1. After one frame the
        // popup reads " +75", is green shaded three quarters of the way towards yellow, has alpha
        // 0.98 and sits under AnimationScores.
        Run("call Canvas UIManager.ScoresAnimation \"\" 75 1", "wait");
        Text popup = Get<Text>("ScorePopup(Clone)");
        Assert.Equal(" +75", popup.text);
        Color expected = Color.Lerp(Color.green, Color.yellow, 0.75f);
        Assert.Equal((expected.r, expected.g, 0.98f), (popup.color.r, popup.color.g, popup.color.a));
        Assert.Same(Obj("AnimationScores").transform, popup.transform.parent);
        // Within 55 more frames the popup object is destroyed.
        Run("wait 55");
        Assert.Null(Obj("ScorePopup(Clone)"));
    }

    [Fact]
    public void ScoreTableListsTheHighestFirstFromPlaceOne()
    {
        Fighting();
        // CountScoreInit runs before CountScoresTable. The table must rank the scores 120, 50, 0
        // starting from place 1, with Ann as the name for the Pickup and the other cars listed as
        // Buggy and Muscle.
        Run("set Buggy Scores.pScore 50", "set Pickup Scores.pScore 120", "call Canvas UIManager.CountScoreInit", "call Canvas UIManager.CountScoresTable");
        Assert.Equal(new[] { "1. Ann 120", "2. Buggy 50", "3. Muscle 0" }, Ui.scorePlaces.Select(t => t.text));
        Assert.Equal(new[] { "Ann", "Buggy", "Muscle" }, Ui.playerNames.Select(t => t.text));
        Assert.Equal(new[] { "120", "50", "0" }, Ui.scores.Select(t => t.text));
    }

    [Fact]
    public void FinishShowsTheTableAndSpectateHidesIt()
    {
        Fighting();
        // Finish replaces the HUD with the finish table, and Spectate hides the table again.
        Run("call Canvas UIManager.Finish");
        Assert.True(Shown("FinishUI"));
        Assert.False(Shown("HUDUI"));
        Run("click ButtonSpectate");
        Assert.False(Shown("FinishUI"));
    }

    [Fact]
    public void CarTimerShowsSecondsLeftWithColourAndSize()
    {
        Fighting();
        // A timer of 20 leaves 30 - 20 = 10 seconds shown, at size 33. The colour is white lerped
        // towards red by 20/30 - 0.3, about 0.37. At a timer of 30 the text is fully transparent
        // and its size is 40.
        Run("set Pickup RCCCarControllerV2.carTimeTimer 20", "call Canvas UIManager.DefineCurCarTimer Pickup");
        Text timer = Get<Text>("carTimer");
        Assert.Equal("10", timer.text);
        Assert.Equal(Color.Lerp(Color.white, Color.red, 20f / 30f - 0.3f), timer.color);
        Assert.Equal(33, timer.fontSize);
        Run("set Pickup RCCCarControllerV2.carTimeTimer 30", "call Canvas UIManager.DefineCurCarTimer Pickup");
        Assert.Equal((0f, 40), (timer.color.a, timer.fontSize));
    }

    [Fact]
    public void MiniMapGivesThePlayerOneArrowAndEveryOtherCarAColouredOne()
    {
        Race();
        Run("wait 2");
        // The player's car, Pickup, is car 1, so there is no EnemyArrow#1. EnemyArrow#2 follows
        // the Muscle car at height 5, while the player arrow sits at 10, and neither arrow keeps a
        // box collider.
        Assert.Equal(50f, Get<Camera>("MiniMapCamera").orthographicSize);
        Assert.Equal(new Vector3(10, 1, 10), Obj("MiniMapBackground").transform.localScale);
        Assert.Equal(new Vector3(0, 10, 10), Obj("PlayerArrow").transform.position);
        Assert.Null(Obj("EnemyArrow#1"));
        Assert.Equal(new Vector3(20, 5, 0), Obj("EnemyArrow#2").transform.position);
        Assert.Null(Get<BoxCollider>("PlayerArrow"));
        Assert.Null(Get<BoxCollider>("EnemyArrow#2"));
        Texture2D arrow = (Texture2D)Get<Renderer>("EnemyArrow#2").material.mainTexture;
        // While its car exists, the enemy arrow must not be the translucent grey. Destroying the
        // car turns the arrow texture to that grey.
        Assert.NotEqual(new Color(0.453f, 0.453f, 0.453f, 0.15f), arrow.GetPixel(0, 0));
        // The border must be drawn at this screen rectangle, as recorded in the engine's Drawn
        // list.
        Assert.Contains("texture MiniMapBorder at (x:19.20, y:270.00, width:378.00, height:378.00)", StandInEngine.Drawn);
        // Moving Muscle to (25, 0, 5) puts its arrow at (25, 5, 5) one frame later: x and z follow
        // the car, while y stays 5.
        Run("set Muscle Transform.position 25,0,5", "wait");
        Assert.Equal(new Vector3(25, 5, 5), Obj("EnemyArrow#2").transform.position);
        Run("destroy Muscle", "wait");
        arrow = (Texture2D)Get<Renderer>("EnemyArrow#2").material.mainTexture;
        Assert.Equal(new Color(0.453f, 0.453f, 0.453f, 0.15f), arrow.GetPixel(0, 0));
    }

    [Fact]
    public void RaceTextsFollowTheChosenLanguage()
    {
        // German is saved before loading. At 230 frames the countdown is already past frame 227,
        // where Fight! appears, so it reads Kampf!.
        Race(("lang", "de"));
        Run("wait 230");
        Assert.Equal("Weiter", Text("textContinue"));
        Assert.Equal("Platz", Text("textFinishRank"));
        Assert.Equal("Kampf!", Text("startCountText"));
    }

    [Fact]
    public void FpsShowsTheFrameRate()
    {
        Race();
        Run("wait");
        // Sleeping 600 ms between two frames lets real time pass, so the displayed rate must not
        // be 0.00. Exactly one label is drawn, in green at size 60.
        Thread.Sleep(600);
        Run("wait");
        string label = StandInEngine.Drawn.Single(d => d.StartsWith("label"));
        Assert.DoesNotContain("\"0.00\"", label);
        Assert.EndsWith("size 60 colour " + Color.green, label);
    }

    [Fact]
    public void ExplosionTurnsFromWhiteToBlack()
    {
        Race();
        // With x set to 50, one frame must give the grey halfway between white and black.
        Run("set Effect Explosion.x 50", "wait");
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), Get<Explosion>("Effect").y);
    }

    [Fact]
    public void DebrisPlaysItsParticlesOnATrigger()
    {
        Race();
        // The trigger call must print that the Effect particle system played.
        Assert.Contains("particle system played: Effect", Run("wait", "call Effect Debris.OnTriggerEnter"));
    }

    [Fact]
    public void TableSettingsStylesEveryTextOfTheFinishTable()
    {
        Fighting();
        Run("call Canvas UIManager.Finish");
        // Every text under the finish table must be Arial bold at size 28, aligned middle left,
        // with a rect height of 40.
        foreach (Text text in Obj("FinishTable").GetComponentsInChildren<Text>())
        {
            Assert.Equal(("Arial", FontStyle.Bold, 28, TextAnchor.MiddleLeft), (text.font.name, text.fontStyle, text.fontSize, text.alignment));
            Assert.Equal(40f, ((RectTransform)text.transform).sizeDelta.y);
        }
    }
}
