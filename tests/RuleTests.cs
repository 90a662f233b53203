/*
 * Each test sets up a scene with Menu, Fresh or Fighting, then drives it with Run, a list of
 * scripted clicks, waits, calls and destroys. Run returns the printed output, which the asserts
 * search for messages. PlayerPrefs, UI texts, shown panels and component fields are then checked
 * directly. Each test depends on the order of its steps, because every Run continues from the
 * state the previous one left.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void NotEnoughMoneyBuysNoCarAndNoArena()
    {
        Menu();
        // With only 100 money, every purchase below must be refused, flash the money text and
        // leave the balance alone.
        PlayerPrefs.SetInt("money", 100);
        Assert.Contains("animation played: textStatusMoney", Run("click ButtonCars", "click CarNext", "wait 20", "click CarNext", "wait 20", "click ButtonBuySelect"));
        Assert.Equal(0, PlayerPrefs.GetInt("opencar2"));
        Assert.Contains("animation played: textStatusMoney", Run("click ButtonBack", "wait 40", "click ButtonArenas", "click ArenaNext", "click ButtonOpenArena"));
        // Starting a derby in the still-locked arena is refused in the same way.
        Assert.Contains("animation played: textStatusMoney", Run("click ButtonBack", "click ButtonStart", "click ButtonStartDerby"));
        Assert.Equal(0, PlayerPrefs.GetInt("openarena1"));
        // The balance still reads 100 after three refusals, so none of them charged anything.
        Assert.Equal(100, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void CarAndArenaIndexesWrapAtBothEndsAndTheLastSlotOpensTheStore()
    {
        Menu();
        // Stepping back from the starting car wraps to index 3, the custom-car slot.
        Run("click ButtonCars", "click CarPrev", "wait 20");
        Assert.Equal(3, Get<NextCar>("Showroom").carID);
        Assert.Equal(("Your favourite car", "Add your car", "Add"), (Text("textCarNames"), Text("textCarPrices"), Text("textCarBuySelect")));
        // In that slot the buy button opens the store link and does not charge, so money stays at
        // 1000.
        Assert.Contains("URL opened: market://details?id=YOUR_APP_ID", Run("click ButtonBuySelect"));
        Assert.Equal(1000, PlayerPrefs.GetInt("money"));
        // Stepping forward from slot 3 wraps back to the first car.
        Run("click CarNext", "wait 20");
        Assert.Equal("Buggy", Text("textCarNames"));
        // The arena list wraps the same way: stepping back from Desert gives Snow, and stepping
        // forward returns to Desert.
        Run("click ButtonBack", "click ButtonStart", "click ArenaPrev");
        Assert.Equal("Snow", Text("textArenaNames"));
        Run("click ArenaNext");
        Assert.Equal("Desert", Text("textArenaNames"));
    }

    [Fact]
    public void AFirstRunAsksForANicknameAndASavedOneOpensTheMainMenu()
    {
        // Without a saved nickname the nickname menu shows and showroom rotation stays off.
        Fresh("Menu");
        Run("click ButtonSkip", "wait 30");
        Assert.True(Shown("MenuNick"));
        Assert.False(Shown("MenuMain"));
        Assert.False(Get<TouchRotate>("Showroom").enabled);

        // Fresh takes key and value pairs that are written to PlayerPrefs before the scene starts.
        Fresh("Menu", ("nickname", "Bo"), ("money", 300));
        Run("click ButtonSkip", "wait 30");
        Assert.False(Shown("MenuNick"));
        Assert.True(Shown("Menu"));
        Assert.Equal(("Bo", "$ 300"), (Text("textStatusNick"), Text("textStatusMoney")));
        Assert.True(Get<TouchRotate>("Showroom").enabled);
    }

    [Fact]
    public void AfterTheFinishPauseOnlyTogglesTheFinishPanel()
    {
        Fighting();
        // After Finish, pause only hides the finish panel: no pause panel opens and time keeps
        // running. A second press shows the panel again.
        Run("call Canvas UIManager.Finish", "click ButtonPause");
        Assert.False(Shown("FinishUI"));
        Assert.False(Shown("PauseUI"));
        Assert.Equal(1f, Time.timeScale);
        Run("click ButtonPause");
        Assert.True(Shown("FinishUI"));
    }

    [Fact]
    public void ScorePopupsOfTheThreeKindsDifferInTextPlaceAndSize()
    {
        Fighting();
        // The three popup kinds are an empty label, an "x" label and any other label. The wait
        // lets them spawn.
        Run("call Canvas UIManager.ScoresAnimation \"\" 30 1", "call Canvas UIManager.ScoresAnimation x 3 1", "call Canvas UIManager.ScoresAnimation Crash 40 1", "wait");
        var popups = Object.FindObjectsOfType<ScoresAnimation>();
        Assert.Equal(3, popups.Length);
        // The indexes assume the popups are found in the order they were requested.
        var (plain, times, other) = (popups[0].textComponent, popups[1].textComponent, popups[2].textComponent);
        Assert.Equal((" +30", 30), (plain.text, plain.fontSize));
        // A plain popup lands anywhere in a horizontal range, while the other two kinds use fixed
        // positions.
        Assert.InRange(plain.transform.position.x, 50f, 499f);
        Assert.Equal(("x3", 50, 800f), (times.text, times.fontSize, times.transform.position.x));
        Assert.Equal(197 / 255f, times.color.r, 3);
        Assert.Equal(("Crash +40", 35, 1200f), (other.text, other.fontSize, other.transform.position.x));
        Assert.Equal(173 / 255f, other.color.r, 3);
    }

    [Fact]
    public void WithNoCarTheTestCameraAndMiniMapRunOn()
    {
        Fresh("Test");
        // Removing all three cars at once must only print the notice, with no error, and leave the
        // camera at its default spot.
        string printed = Run("destroy CarA", "destroy CarB", "destroy CarC", "wait 300");
        Assert.Contains("There aren't any cars", printed);
        Assert.DoesNotContain("error", printed);
        Assert.Equal(new Vector3(0, 5, -10), Obj("MainCamera").transform.position);
        Assert.NotNull(Obj("PlayerArrow"));
        Assert.Null(Obj("EnemyArrow#0"));

        Fresh("Test");
        // Waiting two frames first lets the camera take a car, so the destroys then clear a car it
        // already holds.
        printed = Run("wait 2", "destroy CarA", "destroy CarB", "destroy CarC", "wait 300");
        Assert.DoesNotContain("error", printed);
        Assert.False(Get<TestCamera>("MainCamera").playerCar);
    }
}
