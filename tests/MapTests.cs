// Jobs 5-10, 13, 19, 20, 29, 30 (the map, the start panel, energy, guides, the tester, UI helpers) through the
// player's main and test scenes, then the rules behind them: open and locked buttons with saved stars and the
// kept angle, the map's angle limits, the pet selector's snap, energy for the time closed, first-time guides.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Umeng;
using Xunit;
using XiaochuPlayer;

/// <summary>
/// Each test runs on the fresh save that PlayerSession's constructor sets up; tests that call Saved
/// act as a returning player, the others see a new save with its first-level guide.
/// </summary>
public class MapTests : PlayerSession
{
    // ---------- helpers ----------

    static void OpenMap(float wait = 1f)
    {
        // The scene load comes first and the wait after it, so every look-up below sees the map
        // after its start-up animations have run for the given time.
        Commands.Run("scene main");
        // The wait is written with the invariant culture so that 0.5 always reaches the player as
        // "0.5", whatever the machine's decimal separator.
        Commands.Run("wait " + wait.ToString(CultureInfo.InvariantCulture));
    }

    static GameObject Panel { get { return Host.Find("Canvas/StartGame"); } }
    /// <summary>
    /// The start panel's horizontal anchor is how the tests tell its state: -2000 while it is off
    /// screen and 0 once it has slid in.
    /// </summary>
    static float PanelX { get { return ((RectTransform)Panel.transform).anchoredPosition.x; } }
    static MapMove Map { get { return Host.Find("BackGroundUI/Event").GetComponent<MapMove>(); } }

    /// <summary>
    /// Reads MapMove's private totalRotation through Field; the cast unboxes, so the field has to
    /// be a float, and a renamed field makes GetField return null and GetValue throw.
    /// </summary>
    static float Angle { get { return (float)Field(Map, "totalRotation"); } }

    static int Stars(int level)
    {
        SetStar s = Host.Find("star" + level).GetComponent<SetStar>();
        // Counts the level button's active star objects, giving 0 to 3.
        return (s.star1.activeSelf ? 1 : 0) + (s.star2.activeSelf ? 1 : 0) + (s.star3.activeSelf ? 1 : 0);
    }

    /// <summary>
    /// A level counts as open when its star object carries a SetStar component.
    /// </summary>
    static bool Open(int level) { return Host.Find("star" + level).GetComponent<SetStar>() != null; }
    /// <summary>
    /// The level-one guide and the move-map guide are both found through this one tag; the tests
    /// tell them apart by name.
    /// </summary>
    static GameObject Guide { get { return GameObject.FindGameObjectWithTag("guidlevel1"); } }

    // ---------- one per job ----------

    [Fact]
    public void Job5_NewSaveOpensMapWithLabelsLevelOneAndItsGuide()
    {
        // No Saved call here, so this is a new save: gold 0, full energy 5/5, only level 1 open,
        // and its guide holding the map still.
        OpenMap();
        Assert.Equal("0", TextOf("Canvas/Gold/GoldNum"));
        Assert.Equal("5/5", TextOf("Canvas/Enery/EneryNum"));
        Assert.True(Open(1));
        Assert.False(Open(2));
        Assert.False(Open(19));
        Assert.False(Open(99));
        Assert.Equal("GuidLevel1(Clone)", Guide.name);
        Assert.False(Main.canMoveMap);
        // The show command lists the open levels, so a new save prints only "1" and marks the
        // other buttons as locked.
        string show = Commands.Run("show");
        Assert.Contains("levels: 1\n", show);
        Assert.Contains("(locked)", show);
    }

    [Fact]
    public void Job6_DragTurnsTheMapAndItKeepsTurningAfterRelease()
    {
        // Saved with no pairs only marks a returning player, so no guide blocks the drag.
        Saved();
        OpenMap();
        Commands.Run("mapdrag -300");
        float released = Angle;
        // A 300-pixel drag to the left leaves the map at an angle between -30 and -40 when the
        // finger lifts.
        Assert.True(released < -30f && released > -40f, "angle " + released);
        Commands.Run("wait 0.25");
        float early = Angle;
        Commands.Run("wait 0.5");
        float late = Angle;
        Commands.Run("wait 1");
        Assert.True(early < released);
        // The 0.25 s just after release turns the map further than the 0.5 s after it, which shows
        // it slowing down.
        Assert.True(released - early > early - late, "slows down");
        Commands.Run("wait 1");
        float stopped = Angle;
        Commands.Run("wait 1");
        // After three more seconds it is at rest, so another second leaves the angle exactly the
        // same.
        Assert.Equal(stopped, Angle);
        // turned past 60 degrees: the clouds fade and the second background comes in
        Assert.True(stopped < -60f);
        Image cloud = Host.Find("BackGroundUI/Cloud").GetComponent<Image>();
        Image bg1 = Host.Find("BackGroundUI/Bg1").GetComponent<Image>();
        Assert.InRange(cloud.color.a, 0f, 0.99f);
        // The cloud and the first background cross-fade: their alphas add up to 1, to three
        // decimals.
        Assert.Equal(1 - cloud.color.a, bg1.color.a, 3);
    }

    [Fact]
    public void Job7_TapLevelOpensStartPanelAndExitFreesTheMap()
    {
        // With maxlevel 2 and firstlevel2 saved, level 2 is open and the panel stays off screen
        // when the map loads, so only the tap below opens it.
        Saved("maxlevel", 2, "firstlevel2", 1);
        OpenMap();
        Assert.Equal(-2000f, PanelX);
        Assert.True(Main.canMoveMap);
        Commands.Run("tap star2/2");
        Assert.Equal(0f, PanelX);
        Assert.False(Main.canMoveMap);
        // Title, moves (15) and a single target needing 8 come from level 2's settings; the
        // missing Target1 shows that the level has no second target.
        Assert.Equal("第 2 关", TextOf("StartGame/Bg/TitleBG/Title"));
        Assert.Equal("15", TextOf("StartGame/Bg/Step"));
        Assert.Equal("8", TextOf("StartGame/Bg/Target0/Num"));
        Assert.Null(Host.Find("StartGame/Bg/Target1"));
        // one selector per colour: only green is owned on a new save (green pet 2)
        Assert.NotNull(Host.Find("Pets/Green/Content"));
        Assert.Null(Host.Find("Pets/Green/Lock"));
        Assert.NotNull(Host.Find("Pets/Purple/Lock"));
        Assert.Null(Host.Find("Pets/Purple/Content"));
        // The first icon in the green selector is pet 2, and its isHave is the string "1", not a
        // bool.
        PetIconSet first = Host.Find("Pets/Green/Content").GetComponentsInChildren<PetIconSet>()[0];
        Assert.Equal(2, first.index);
        Assert.Equal("1", first.isHave);
        // Exit slides the panel back to -2000 and gives the map its movement back.
        Commands.Run("tap StartGame/BtnExit");
        Assert.Equal(-2000f, PanelX);
        Assert.True(Main.canMoveMap);
        // Tapping a second level reuses the same panel and only changes its text.
        Commands.Run("tap star1/1");
        Assert.Equal(0f, PanelX);
        Assert.Equal("第 1 关", TextOf("StartGame/Bg/TitleBG/Title"));
    }

    [Fact]
    public void Job8_StartSavesPetsLogsAndLoadsTheLevelWithTheNextTip()
    {
        // Set before the map opens so that the tip chosen when the level starts is the one after
        // index 11; the index saved afterwards is 0.
        PlayerPrefs.SetInt("tipindex", 11);   // the last tip: the count wraps
        OpenMap();
        Commands.Run("tap star1/1");
        // On a new save the level-one guide is there at first, and tapping level 1 removes it.
        Assert.Null(Guide);
        // The loading screen's tip label is taken now, before Start shows the loading screen.
        Text tip = Host.Find("StartGame").GetComponent<StartGame>().loading.GetComponent<Loading>().labAbout;
        Commands.Run("tap BtnStart");
        Commands.Run("wait 0.5");
        // petsave holds the selector position (0, the only owned green pet), while DataManager.pet
        // holds the pet index (2) in green's place, the third of five.
        Assert.Equal("pet-no-no-0-no-no", PlayerPrefs.GetString("petsave"));
        Assert.Equal(new[] { -1, -1, 2, -1, -1 }, DataManager.pet);
        Assert.Contains("GA.StartLevel(1)", UmengLog.Events);
        Assert.True(tip.gameObject.activeInHierarchy);
        Assert.Equal("每一关开始前可以选择宠物与技能", tip.text);
        Assert.Equal("加载中.", tip.transform.parent.GetComponent<Loading>().loadingText.text);
        // The next tip after 11 was shown, and the saved index wrapped round to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("tipindex"));
        Commands.Run("wait 0.6");
        Assert.Equal("game", Application.loadedLevelName);
        // After 1.1 s in all the game scene is loaded and starting cost one point of energy, from
        // 5 down to 4.
        Assert.Equal(4, DataManager.nowEnery);
    }

    [Fact]
    public void Job9_AfterWinningLevelOneTheMapOpensLevelTwoAndItsStartPanelOnce()
    {
        OpenMap();
        Commands.Run("tap star1/1");
        Commands.Run("tap BtnStart");
        // Four seconds give the asynchronous load and the start banner time to finish before the
        // board takes input.
        Commands.Run("wait 4");
        // level 1's fixed board: two rows of three leaves make its six
        Commands.Run("drag 2,4 3,4 4,4");
        Commands.Run("wait 3");
        Commands.Run("drag 2,2 3,2 4,2");
        // Fifteen seconds cover the win sequence up to the Continue button.
        Commands.Run("wait 15");
        Commands.Run("tap BtnContinue");
        Commands.Run("wait 1.3");
        Assert.Equal("main", Application.loadedLevelName);
        Assert.True(Open(2));
        Assert.Equal(3, Stars(1));
        // Back on the map the movement is locked and the panel is still off screen; half a second
        // later it slides in for the newly opened level 2.
        Assert.False(Main.canMoveMap);
        Assert.Equal(-2000f, PanelX);
        Commands.Run("wait 0.5");
        Assert.Equal(0f, PanelX);
        Assert.Equal("第 2 关", TextOf("StartGame/Bg/TitleBG/Title"));
        Assert.Contains("start panel: level 2\n", Commands.Run("show"));
        // only the first time
        OpenMap();
        Assert.Equal(-2000f, PanelX);
        Assert.True(Main.canMoveMap);
        // the same for 3, 4 and 5 as the highest level reached
        PlayerPrefs.SetInt("maxlevel", 5);
        OpenMap();
        Assert.Equal(0f, PanelX);
        Assert.Equal("第 5 关", TextOf("StartGame/Bg/TitleBG/Title"));
    }

    [Fact]
    public void Job10_EnergyCountsDownAndComesBack()
    {
        // Energy 4 of 5 with 10 s left on the countdown to the next point.
        Saved("enery", 4, "enerydef", 7, "leftseconds", 10);
        OpenMap(0.5f);
        Assert.Equal("4/5", TextOf("Enery/EneryNum"));
        Assert.Equal("00:10", TextOf("Enery/RecovyTime"));
        Commands.Run("wait 5");
        Assert.Equal("00:05", TextOf("Enery/RecovyTime"));
        // Twelve seconds after the 00:05 reading the countdown has run out: the point is added,
        // energy is full, the timer label is removed and 5 is saved.
        Commands.Run("wait 7");
        Assert.Equal("5/5", TextOf("Enery/EneryNum"));
        Assert.Null(Host.Find("Enery/RecovyTime"));
        Assert.Equal(5, PlayerPrefs.GetInt("enery"));

        // twenty seconds in the tester before the map opens: the ten left give a point, the next countdown starts less
        // the ten over
        Restart();
        // Last play time is now, so only the seconds spent in the tester scene count as time away.
        Saved("enery", 3, "enerydef", 5, "leftseconds", 10, "lastplaytime", DateTime.Now.ToString());
        Commands.Run("scene test");
        Commands.Run("wait 20");
        OpenMap(0.5f);
        Assert.Equal(4, DataManager.nowEnery);
        // Of the 20 s away, the 10 s left give one point (3 to 4) and the other 10 s come off the
        // next 1800 s countdown: 1800 - 10 = 1790, with the range leaving room for timing.
        Assert.InRange(DataManager.leftSeconds, 1785f, 1791f);
    }

    [Fact]
    public void Job13_PlusGoldAndPlusEnergyOpenThePayPanel()
    {
        Saved();
        OpenMap();
        Commands.Run("tap BtnAddGold");
        Commands.Run("tap BtnAddEnery");
        // Each of the two plus buttons adds its own Test(Clone) under ThirdPanel, and both are
        // gone after 2.1 s.
        Assert.Equal(2, Host.FindAll("ThirdPanel/Test(Clone)").Count);
        Commands.Run("wait 2.1");
        Assert.Empty(Host.FindAll("ThirdPanel/Test(Clone)"));
    }

    [Fact]
    public void Job19_ExitSavesTheQuitTimeAndQuits()
    {
        Saved("enery", 3, "enerydef", 5);
        OpenMap();
        Commands.Run("wait 60");
        Commands.Run("tap BtnExitGame");
        // With energy below the maximum the countdown starts at 30 minutes when the map opens; 1 s
        // of opening plus 60 s of waiting leaves 1800 - 61 = 1739.
        Assert.Equal(30 * 60 - 61, PlayerPrefs.GetInt("leftseconds"));
        Assert.True(Host.QuitRequested);
        DateTime saved = DateTime.Parse(PlayerPrefs.GetString("lastplaytime"));
        // The saved quit time is parsed back and must be within 5 s of now.
        Assert.True(Math.Abs((DateTime.Now - saved).TotalSeconds) < 5);
    }

    [Fact]
    public void Job20_AnalyticsStartOnTheMapAndInTheExample()
    {
        OpenMap();
        // The map starts analytics with its own key and channel; the test scene below starts it
        // with different values and also turns logging on.
        Assert.Contains("Analytics.StartWithAppKeyAndChannelId(YOUR_UMENG_APP_KEY, 360)", UmengLog.Events);
        Commands.Run("scene test");
        Commands.Run("wait 0.1");
        Assert.Contains("Analytics.StartWithAppKeyAndChannelId(app key, App Store)", UmengLog.Events);
        Assert.Contains("Analytics.SetLogEnabled(true)", UmengLog.Events);
        // The tester's example buttons log a level start and a level finish under the same level
        // name.
        Commands.Run("tap StartLevel");
        Commands.Run("tap FinishLevel");
        Assert.Contains("GA.StartLevel(your level name)", UmengLog.Events);
        Assert.Contains("GA.FinishLevel(your level name)", UmengLog.Events);
    }

    [Fact]
    public void Job29_TesterLoadsALevelWithThePetsTyped()
    {
        // A saved "g" of 2 fills the green field with "2"; purple, which has nothing saved, shows
        // "0".
        PlayerPrefs.SetInt("g", 2);
        Commands.Run("scene test");
        Commands.Run("wait 0.1");
        Assert.Equal("2", Host.Find("Canvas/Petg").GetComponent<InputField>().text);
        Assert.Equal("0", Host.Find("Canvas/Petp").GetComponent<InputField>().text);
        Assert.Equal("2", TextOf("Panel/2/Text"));
        Assert.Equal("60", TextOf("Panel/60/Text"));
        // a word in a field: int.Parse throws, the exception is logged and the tester stays
        Commands.Run("type Canvas/Petp one");
        Commands.Run("tap Panel/10");
        Commands.Run("wait 1.1");
        Assert.Equal("test", Application.loadedLevelName);
        Commands.Run("type Canvas/Petp 1");
        Commands.Run("type Canvas/Petr 2");
        Commands.Run("type Canvas/Pety -1");
        Commands.Run("tap Panel/10");
        Assert.Equal("10", DataManager.level);
        // The pets in purple, red, green, blue, yellow order: typed 1, 2 and -1, green's saved 2
        // and blue's untyped 0.
        Assert.Equal(new[] { 1, 2, 2, 0, -1 }, DataManager.pet);
        // Red's typed value is also saved under "r" for the next visit.
        Assert.Equal(2, PlayerPrefs.GetInt("r"));
        Assert.Equal(20, DataManager.GetGameSetting[9]);
        Commands.Run("wait 1.1");
        Assert.Equal("game", Application.loadedLevelName);
    }

    [Fact]
    public void Job30_UiHelpersPulseFadeHideAndScale()
    {
        Saved();
        // A graphics memory of 100 counts as low, so the map drops its leaves effect.
        Host.GraphicsMemorySize = 100;
        OpenMap(0.1f);
        Transform btn = Host.Find("BtnAddGold").transform;
        Commands.Run("tap BtnAddGold");
        Commands.Run("wait 0.14");
        // The tap pulses the button: above 1.2 times its size at 0.14 s, back to 1 by 0.44 s.
        Assert.True(btn.localScale.x > 1.2f);
        Commands.Run("wait 0.3");
        Assert.Equal(1f, btn.localScale.x, 3);
        Commands.Run("wait 1");
        // The screen fade-in has gone fully transparent about 1.5 s after the map opened.
        Assert.Equal(0f, Host.Find("Canvas/FadeIn").GetComponent<Image>().color.a, 3);
        // low memory drops the leaves; the snow is put on its sorting layer
        Assert.Null(Host.Find("BackGroundUI/Leaves"));
        Assert.Equal("Map", Host.Find("BackGroundUI/Snow").GetComponent<Renderer>().sortingLayerName);
        // The pet selectors are scaled by 1280 / 720 / 1.775, about 1.0016.
        Assert.Equal(1280f / 720f / 1.775f, Host.Find("StartGame/Bg/Pets").transform.localScale.x, 4);
        Main.ShowBuyEneryPanel();
        Commands.Run("wait 2.1");
        // The energy panel's background mask fades up to half alpha.
        Assert.Equal(0.5f, Host.Find("EneryPanel/Mask").GetComponent<Image>().color.a, 3);
        // Hide, sent the same way a UI event would be, removes the small gold label.
        Host.Find("Canvas/Gold/MinGold").SendMessage("Hide");
        Assert.Null(Host.Find("Canvas/Gold/MinGold"));
    }

    // ---------- rules ----------

    [Fact]
    public void Rules_OpenAndLockedButtonsSavedStarsAndTheAngleCarryOver()
    {
        // Stars for levels 1-3, level 4 reached with its first panel already seen, and a saved map
        // angle of -100.
        Saved("maxlevel", 4, "firstlevel4", 1, "levelstar1", 3, "levelstar2", 2, "levelstar3", 1, "lastpos", -100f);
        OpenMap();
        Assert.Equal(new[] { 3, 2, 1, 0 }, new[] { Stars(1), Stars(2), Stars(3), Stars(4) });
        Assert.False(Open(5));
        // Only the highest open level carries BtnLight.
        Assert.NotNull(Host.Find("star4/BtnLight"));
        Assert.Null(Host.Find("star3/BtnLight"));
        // The saved angle is restored when the map opens.
        Assert.Equal(-100f, Angle, 3);
        Assert.Null(Guide);
        // show prints one asterisk per star after each open level.
        Assert.Contains("levels: 1*** 2** 3* 4\n", Commands.Run("show"));
        // a win elsewhere raises the max level; back on the map (kept alive) the next button opens
        PlayerPrefs.SetInt("maxlevel", 5);
        PlayerPrefs.SetInt("levelstar4", 2);
        PlayerPrefs.SetInt("firstlevel5", 1);
        OpenMap();
        Assert.True(Open(5));
        Assert.Equal(2, Stars(4));
        // The light moves from level 4 to the new highest level, 5.
        Assert.Null(Host.Find("star4/BtnLight"));
        Assert.NotNull(Host.Find("star5/BtnLight"));
        // a level started without a drag saves the restored angle again
        Commands.Run("tap star5/5");
        Commands.Run("tap BtnStart");
        // With no drag since the map opened, starting a level saves the restored -100 as lastpos
        // again.
        Assert.Equal(-100f, PlayerPrefs.GetFloat("lastpos", 0f), 3);
    }

    [Fact]
    public void Rules_MapStaysWithinItsAnglesCapsEachStepAndPlacesSections()
    {
        Saved();
        OpenMap();
        // A drag to the right from the start cannot turn the map past 0, so once it has settled
        // the angle is exactly 0.
        Commands.Run("mapdrag 300");
        Commands.Run("wait 1.5");
        Assert.Equal(0f, Angle);
        // one drag step of 400 pixels turns at most 10 degrees
        DragRecognizer drag = Map.GetComponent<DragRecognizer>();
        Map.GetComponent<FingerDownDetector>().Raise(new Vector2(360, 640));
        // One recognizer step with a 400-pixel vertical delta after a finger down: the turn is
        // capped at 10 degrees, giving -10.
        drag.Raise(GestureRecognitionState.InProgress, new Vector2(360, 240), new Vector2(0, -400));
        Assert.Equal(-10f, Angle, 3);
        for (int i = 0; i < 12; i++)
        {
            Commands.Run("mapdrag -1500 30");
            Commands.Run("wait 1.5");
            // Twelve long leftward drags never take the map past -1120.
            Assert.True(Angle >= -1120f, "angle " + Angle);
        }
        Assert.True(Angle < -1000f);
        Transform map = Host.Find("MapCamera(Clone)/Map").transform;
        // At the far end the first section sits at x -1000 and the seventh at 0, and the last
        // background is fully shown.
        Assert.Equal(-1000f, map.FindChild("Map0").localPosition.x);
        Assert.Equal(0f, map.FindChild("Map6").localPosition.x);
        Assert.Equal(1f, Host.Find("BackGroundUI/Bg2").GetComponent<Image>().color.a, 3);
        // a touch stops the spin
        Commands.Run("mapdrag 600 10");
        float spun = Angle;
        // A finger down while the map is still turning stops it where it is.
        Map.GetComponent<FingerDownDetector>().Raise(new Vector2(360, 640));
        Commands.Run("wait 1");
        Assert.Equal(spun, Angle);
        // a locked map does not turn
        Main.LockMap();
        // After LockMap a drag changes nothing.
        Commands.Run("mapdrag -300");
        Assert.Equal(spun, Angle);
    }

    [Fact]
    public void Rules_SelectorSnapsToOwnedPetsAndTheLevelStartsWithTheChosenOne()
    {
        // Green pets 0 and 2 owned, 1 and 3 not.
        Saved("greenpet", "1,0,1,0");
        OpenMap();
        Commands.Run("tap star1/1");
        Commands.Run("wait 0.1");
        // two owned: a drag up to the third stop snaps back to the second
        Commands.Run("swipe StartGame/Bg/Pets/Green 0 220");
        Commands.Run("wait 0.2");
        Assert.Equal(0.6681346f, Host.Find("Pets/Green").GetComponent<ScrollRect>().verticalNormalizedPosition, 4);
        PetIconSet[] icons = Host.Find("Pets/Green/Content").GetComponentsInChildren<PetIconSet>();
        // Only owned pets get icons, in index order: 0, then 2.
        Assert.Equal(new[] { 0, 2 }, new[] { icons[0].index, icons[1].index });
        Commands.Run("tap BtnStart");
        Commands.Run("wait 1.5");
        // The saved selector position is 1 (the second icon) while the level gets pet index 2 in
        // green's place.
        Assert.Equal("pet-no-no-1-no-no", PlayerPrefs.GetString("petsave"));
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(new[] { -1, -1, 2, -1, -1 }, DataManager.pet);
    }

    [Fact]
    public void Rules_EnergyForTimeClosedIsCreditedUpToTheMaximumAndKept()
    {
        // Energy 2 with 1800 s to the next point, closed for 3900 s.
        Saved("enery", 2, "enerydef", 3, "leftseconds", 1800,
            "lastplaytime", DateTime.Now.AddSeconds(-3900).ToString());
        OpenMap(0.5f);
        Assert.Equal(4, DataManager.nowEnery);
        // 1800 s give the third point, another 1800 s the fourth, and the last 300 s come off the
        // next countdown: 1800 - 300 = 1500.
        Assert.InRange(DataManager.leftSeconds, 1490f, 1500f);
        Assert.Equal("4/5", TextOf("Enery/EneryNum"));
        // quit saves the countdown that is left so the next start can continue it.
        Commands.Run("quit");
        int left = PlayerPrefs.GetInt("leftseconds");
        Assert.InRange(left, 1490, 1500);

        // a restart soon after keeps the count and the countdown
        Restart();
        OpenMap(0.5f);
        Assert.Equal(4, DataManager.nowEnery);
        // A restart straight after keeps 4 points and the saved countdown, less at most 3 s.
        Assert.InRange(DataManager.leftSeconds, left - 3, left);

        // five hours closed with 4 of 5: one point, not ten
        PlayerPrefs.SetString("lastplaytime", DateTime.Now.AddHours(-5).ToString());
        Restart();
        OpenMap(0.5f);
        Assert.Equal(5, DataManager.nowEnery);
        Assert.Null(Host.Find("Enery/RecovyTime"));
    }

    [Fact]
    public void Rules_FirstTimeGuidesShowOnce()
    {
        OpenMap();
        Assert.NotNull(Guide);
        Restart();
        OpenMap();
        // After the first showing the level-one guide does not come back on a restart.
        Assert.Null(Guide);

        // level 6 with max level 7: the map goes back to its start and the hand shows once
        PlayerPrefs.SetInt("maxlevel", 7);
        Restart();
        OpenMap();
        // The map is turned away from its start before the guide is asked for, so the guide's turn
        // back can be measured.
        Commands.Run("mapdrag -600");
        Commands.Run("wait 2");
        float turned = Angle;
        DataManager.level = "6";
        Main.ShowMoveMapGuid();
        Commands.Run("wait 1.6");
        Assert.Equal("MoveMapGuid(Clone)", Guide.name);
        // Within 1.6 s the guide is up and the map has turned back towards 0.
        Assert.True(Angle > turned, "back towards the start");
        Commands.Run("tap MoveMapGuid(Clone)");
        Assert.Null(Guide);
        Main.ShowMoveMapGuid();
        Commands.Run("wait 1.6");
        // Tapping the guide removes it, and asking for it again shows nothing.
        Assert.Null(Guide);

        // max level 20: the pet-panel guide and the in-panel guide, once each
        PlayerPrefs.SetInt("maxlevel", 20);
        Restart();
        OpenMap();
        Main.ShowPetPanelGuid();
        // The pet-panel guide locks the map while it is shown.
        Assert.False(Main.canMoveMap);
        Commands.Run("tap PetPanelGuid(Clone)/Icon");
        Assert.Null(Host.Find("PetPanelGuid(Clone)"));
        // Tapping the guide's icon removes the guide and opens the pet panel.
        Assert.True(Main.petPanel.activeSelf);
        Main.ShowPetInPanelGuid();
        Commands.Run("tap PetPanelInGuid(Clone)/Dlg");
        Assert.Null(Host.Find("PetPanelInGuid(Clone)"));
        Main.ShowPetPanelGuid();
        Main.ShowPetInPanelGuid();
        // Once each guide has been tapped away, calling for either again shows nothing.
        Assert.Null(Host.Find("PetPanelGuid(Clone)"));
        Assert.Null(Host.Find("PetPanelInGuid(Clone)"));
    }
}
