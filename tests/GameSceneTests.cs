// Jobs 21, 25, 26, 27 (enter a level, win, lose, the in-level buttons) through the player's `game` scene, then the
// rules they rest on: every third failure's eggs, stars from the thresholds, a bonus with no cell for its rocket and
// "points not enough".
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Xiaochu;
using UnityEngine;
using Xunit;
using XiaochuPlayer;

public class GameSceneTests : PlayerSession
{
    // Level 1 with the pet a new save's start panel chooses (its one pet, green 2); the guide takes only its middle
    // row of leaves first.
    static void EnterLevel1AndDrawGuide()
    {
        EnterLevel("1", new[] { -1, -1, 2, -1, -1 });
        Assert.Equal("line taken\n", Commands.Run("drag 2,4 3,4 4,4"));
    }

    // `drag` over three touching pieces of the kind, found on the board as it is.
    static string LineOf(XiaochuType kind)
    {
        MiddleObject[,] m = Middle;
        Func<int, int, bool> ok = (x, y) => x >= 0 && y >= 0 && x < 7 && y < 7
            && m[x, y].getMiddleType() == MiddleType.xiaochuObject && m[x, y].getXiaochuType() == kind;
        int[,] dirs = { { 1, 0 }, { -1, 0 }, { 0, 1 }, { 0, -1 } };
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                for (int a = 0; a < 4; a++)
                    for (int b = 0; b < 4; b++)
                    {
                        int x1 = x + dirs[a, 0], y1 = y + dirs[a, 1], x2 = x1 + dirs[b, 0], y2 = y1 + dirs[b, 1];
                        if (ok(x, y) && ok(x1, y1) && ok(x2, y2) && !(x2 == x && y2 == y))
                            return "drag " + x + "," + y + " " + x1 + "," + y1 + " " + x2 + "," + y2;
                    }
        return null;
    }

    // Level 1's table as the map's start panel loads it (MainCtr.ShowStartGame), with the given steps, then entered.
    static void EnterLevel1WithSteps(int steps)
    {
        DataManager.level = "1";
        GameScene.LoadLevelData();
        DataManager.GetGameSetting[9] = steps;
        EnterLevel("1");
    }

    // Draws a line as the player's `drag` does (press, a frame over each cell, release), without its wait for play.
    static void Draw(string drag)
    {
        string[] cells = drag.Split(' ');
        Vector3 at = Vector3.zero;
        for (int k = 1; k < cells.Length; k++)
        {
            string[] ij = cells[k].Split(',');
            at = Host.WorldToScreen(CellPos(int.Parse(ij[0]), int.Parse(ij[1])));
            if (k == 1) Host.MouseDown(at); else Host.MouseMove(at);
            Host.Frame();
        }
        Host.MouseUp(at);
        Host.Frame();
    }

    // Level 1 with two steps, ended by its two lines of three leaves (the guide's, then one found) with the score
    // brought through the game's own GameCtr.AddPoints to `score` less the last line's 3 x 10. Its bonus would
    // blast each leftover skill piece for 30 more, so those are made plain as it starts.
    static void FinishLevel1At(int score)
    {
        EnterLevel1WithSteps(2);
        Assert.Equal("line taken\n", Commands.Run("drag 2,4 3,4 4,4"));
        Commands.Run("wait 1");
        Assert.Equal(1, Game.stepManager.StepNum);
        Game.AddPoints(score - 30 - Points.Points);
        Draw(LineOf(XiaochuType.leaf));
        for (int i = 0; i < 100 && !Board.getAccountManager().HavaExpSkilll && !Game.sucess && !Game.pointNotEnough.activeSelf; i++)
            Commands.Run("wait 0.05");
        Assert.Equal(0, Game.stepManager.StepNum);
        Assert.True(Game.taskManager.TaskFinished());
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                if (Middle[x, y].getMiddleType() == MiddleType.xiaochuObject && Middle[x, y].getSkillType() != SkillType.normal)
                    Piece(x, y, Middle[x, y].getXiaochuType());
    }

    [Fact]
    public void Job21_EnterLevel_ShowsItsPartsTakesEnergyAndOpensTheBoardAfterTheBanner()
    {
        Commands.Run("scene game");
        Commands.Run("wait 0.1");

        Assert.NotNull(Host.Find("Canvas/Bg1(Clone)"));
        Assert.Equal("关卡 1", TextOf("Canvas/PointBg(Clone)/Level"));
        Assert.Equal("第 1 关", TextOf("Canvas/StartAnim/BrownBG/Title"));
        Assert.Equal("6", TextOf("Canvas/StartAnim/BrownBG/Tar0/Num"));
        Assert.Equal("6", TextOf("ThirdCanvas/Tar0/Num"));
        Assert.Equal("15", TextOf("Canvas/StepNum"));
        // stars at the thresholds 666 / 777 / 888 on a 360-unit stretch ending at x 135
        GameObject[] stars = Points.star;
        Assert.Equal(45f, ((RectTransform)stars[0].transform).anchoredPosition.x, 2);
        Assert.Equal(90f, ((RectTransform)stars[1].transform).anchoredPosition.x, 2);
        Assert.Equal(5, Host.Find("Canvas/Pet(Clone)").GetComponentsInChildren<Pet>().Length);
        Assert.NotNull(Game.heroCtr);
        Assert.StartsWith("grass", Game.monCtr.name);
        Assert.Equal(4, DataManager.nowEnery);
        Assert.Equal(4, PlayerPrefs.GetInt("enery", 0));
        Assert.False(Game.xiaochuController.getCanplay());

        Commands.Run("wait 3.1");
        Assert.True(Game.xiaochuController.getCanplay());
        Assert.Null(Host.Find("Canvas/StartAnim"));
    }

    [Fact]
    public void Job25_Win_TargetsMet_ShowsTheSuccessPanelAndSavesProgress()
    {
        EnterLevel1AndDrawGuide();
        Assert.Equal(3, Game.taskManager.task[0].num);
        string line = LineOf(XiaochuType.leaf);
        Assert.NotNull(line);
        Commands.Run(line);
        // the board held for the bonus time takes no line
        Assert.Equal("line undone, targets met: bonus time\n", Commands.Run("drag 2,2 3,2 4,2"));

        Assert.True(Game.sucess);
        Assert.True(Game.sucessPanel.activeSelf);
        int star = Points.GetStarNum();
        Assert.True(star >= 1);
        Assert.Equal("第1关", TextOf("ThirdCanvas/SucessPanel/Level"));
        Assert.Equal("X 0", TextOf("ThirdCanvas/SucessPanel/HammerNum"));
        Assert.Contains("pet icons: g2\n", Commands.Run("show"));
        List<string> triggers = Host.Triggers(Game.sucessPanel.GetComponent<Animator>());
        Assert.Contains(new[] { "one", "two", "three" }[star - 1], triggers);
        Assert.Equal(2, PlayerPrefs.GetInt("maxlevel", 1));
        Assert.Equal(star, PlayerPrefs.GetInt("levelstar1", -1));
        Assert.Equal(Points.Points, PlayerPrefs.GetInt("levelMaxPoints1", 0));
        // first win with energy below the maximum gives the one taken back
        Assert.Equal(1, PlayerPrefs.GetInt("firstplay1", 0));
        Assert.Equal(5, DataManager.nowEnery);
    }

    [Fact]
    public void Job26_Lose_StepsUsedUp_AddMovesOfferThenGiveUpShowsTheFailPanel()
    {
        EnterLevel1WithSteps(1);
        Commands.Run("drag 2,4 3,4 4,4");
        Commands.Run("wait 1");
        Assert.Equal(0, Game.stepManager.StepNum);
        Assert.True(Game.addmovePanel.activeSelf);
        Assert.Equal("3", TextOf("ThirdCanvas/AddMovePanel/Tar0/Num"));

        Commands.Run("tap BtnAddMove");   // purchase 7, unpaid: no steps
        Assert.Equal(0, Game.stepManager.StepNum);
        Assert.Equal("", Commands.Run("tap BtnGiveUp"));
        Commands.Run("wait 3");

        Assert.False(Game.addmovePanel.activeSelf);
        Failed failed = Game.failedPanel.GetComponent<Failed>();
        Assert.Equal(Vector2.zero, ((RectTransform)failed.transform).anchoredPosition);
        Assert.Contains("hit", Host.Triggers(Game.monCtr.GetComponent<Animator>()));
        Assert.Contains("fail", Host.Triggers(Game.heroCtr.GetComponent<Animator>()));
        Assert.Equal("6", failed.target[0].taskText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("failnum", 0));
        Assert.Equal(3, DataManager.GetGold());

        // back to the map
        Commands.Run("tap ThirdCanvas/FailPanel(Clone)/BtnFail");
        Commands.Run("wait 1.5");
        Assert.Equal("main", Application.loadedLevelName);
    }

    [Fact]
    public void Job27_InLevelButtons_PetProgressPausesShopOpensReplayAndExit()
    {
        EnterLevel("1");

        Commands.Run("tap BtnPetProgress");
        Assert.True(Game.petManager.PetAboutPanel.activeSelf);
        Commands.Run("drag 2,4 3,4 4,4");
        Assert.Equal(15, Game.stepManager.StepNum);
        Assert.Equal(6, Game.taskManager.task[0].taskSet.GetTaskNum());
        Commands.Run("tap BtnPetProgress");
        Assert.False(Game.petManager.PetAboutPanel.activeSelf);
        Assert.Equal("line taken\n", Commands.Run("drag 2,4 3,4 4,4"));

        Commands.Run("tap BtnShop");
        Assert.NotNull(Game.shopObj);
        Assert.True(Game.shopObj.gameObject.activeSelf);

        GameCtr before = Game;
        Commands.Run("tap Canvas/BtnReplay");
        Commands.Run("wait 2");
        Assert.Equal("game", Application.loadedLevelName);
        Assert.NotSame(before, Game);
        Assert.Equal(3, DataManager.nowEnery);   // one for each entry

        Commands.Run("tap BtnExit");
        Commands.Run("wait 2");
        Assert.Equal("main", Application.loadedLevelName);
    }

    // ---------- the rules they rest on ----------

    [Fact]
    public void Rule_EveryThirdFailure_GivesThreeHammersNotGoldAndReplayLeadsToTheEggs()
    {
        Saved("failnum", 2);
        EnterLevel1WithSteps(1);
        Commands.Run("drag 2,4 3,4 4,4");
        Commands.Run("wait 1");
        Commands.Run("tap BtnGiveUp");
        Commands.Run("wait 3");

        Failed failed = Game.failedPanel.GetComponent<Failed>();
        Assert.Equal(Vector2.zero, ((RectTransform)failed.transform).anchoredPosition);
        Assert.Equal(3, PlayerPrefs.GetInt("failnum", 0));
        Assert.Equal(3, DataManager.hammerNum);
        Assert.Equal(0, DataManager.GetGold());
        Assert.Same(failed.goEgg, failed.replayText.sprite);
        Assert.Equal("屡败屡战!去砸蛋试试人品吧!", failed.tellText.text);
        Assert.True(failed.hammer.activeSelf);
        Assert.False(failed.gold.activeSelf);
        Assert.False(failed.btnFail.gameObject.activeSelf);
        Assert.False(failed.btnOpenEgg.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 106, 0), ((RectTransform)failed.rePlay.transform).anchoredPosition3D);

        // replay, with energy left, goes to the map (not the level), where the hammers open the egg panel
        Assert.True(DataManager.nowEnery > 0);
        Commands.Run("tap ThirdCanvas/FailPanel(Clone)/BtnReplay");
        Assert.Equal(0, PlayerPrefs.GetInt("failnum", -1));
        Commands.Run("wait 1.5");
        Assert.Equal("main", Application.loadedLevelName);
        Assert.NotNull(Host.Find("EggPanel"));
        Assert.Null(Host.Find("SucessEggPanel"));
        Assert.False(Main.canMoveMap);
        Assert.Equal("X 3", TextOf("EggPanel/Bg/HammerNum"));
    }

    // Level 1's thresholds are 666 / 777 / 888: at each, the level is won with that many stars.
    [Theory]
    [InlineData(666, 1)]
    [InlineData(777, 2)]
    [InlineData(888, 3)]
    public void Rule_StarsFromTheThresholds_WinWithThatManyStars(int score, int stars)
    {
        Assert.Equal(new[] { 666, 777, 888 }, new GetMapData("1").GetStarAndAttri().Take(3));
        FinishLevel1At(score);
        Commands.Run("wait 5");

        Assert.Equal(score, Points.Points);
        Assert.True(Game.sucess);
        Assert.True(Game.sucessPanel.activeSelf);
        Assert.Equal(stars, PlayerPrefs.GetInt("levelstar1", -1));
        Assert.Contains(new[] { "one", "two", "three" }[stars - 1], Host.Triggers(Game.sucessPanel.GetComponent<Animator>()));
        Assert.Equal(2, PlayerPrefs.GetInt("maxlevel", 1));
    }

    // Level 1 won with a move left while no open plain piece is left for its rocket (bombs everywhere as the bonus
    // begins): that move is scored as the bonus scores moves left, and the level still ends.
    [Fact]
    public void Rule_BonusWithAMoveLeftAndNoCellForItsRocket_ScoresTheMoveAndWins()
    {
        EnterLevel1WithSteps(3);
        Assert.Equal("line taken\n", Commands.Run("drag 2,4 3,4 4,4"));
        Commands.Run("wait 1");
        Game.AddPoints(700 - Points.Points);
        Draw(LineOf(XiaochuType.leaf));
        for (int i = 0; i < 100 && !Board.getAccountManager().HavaExpSkilll; i++)
            Commands.Run("wait 0.05");
        Assert.Equal(1, Game.stepManager.StepNum);
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                if (Middle[x, y].getMiddleType() == MiddleType.xiaochuObject) Piece(x, y, XiaochuType.bomb);
        int before = Points.Points;
        Commands.Run("wait 6");

        Assert.Equal(0, Game.stepManager.StepNum);
        Assert.Equal(before + 30, Points.Points);
        Assert.True(Game.sucess);
        Assert.True(Game.sucessPanel.activeSelf);
    }

    // Level 2 (water 8, 15 steps, first star 666) from the tester, reached before, played to its last step on lines of
    // three: flowers, then water on the last three steps, so the targets are met by the last line.
    [Fact]
    public void Rule_TargetsMetOnTheLastStepWithShortLines_PointsNotEnoughAndTheLevelIsLost()
    {
        Saved("maxlevel", 2);
        EnterFromTester("2");
        string said = null;
        for (int step = 15; step >= 1; step--)
        {
            for (int x = 0; x < 3; x++) Piece(x, 0, step > 3 ? XiaochuType.flower : XiaochuType.waterDrop);
            said = Commands.Run("drag 0,0 1,0 2,0");
        }

        // the drag waits out "分数不够" (1.5 s) and the fail panel 1.6 s on (a give-up's takes 2.5 s), without the monster's hit
        Assert.Equal("line taken, targets met: points not enough, the level is lost\n", said);
        Assert.True(Game.taskManager.TaskFinished());
        Assert.Equal(0, Points.GetStarNum());
        Assert.Null(Host.Find("PointNotEnough"));
        Assert.Contains("fail", Host.Triggers(Game.heroCtr.GetComponent<Animator>()));
        Assert.False(Game.sucess);
        Assert.False(Game.sucessPanel.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("maxlevel", 1));
        Assert.Equal(-1, PlayerPrefs.GetInt("levelstar2", -1));
        Failed failed = Game.failedPanel.GetComponent<Failed>();
        Assert.Equal(Vector2.zero, ((RectTransform)failed.transform).anchoredPosition);
        Assert.Equal(1, PlayerPrefs.GetInt("failnum", 0));
        Assert.DoesNotContain("hit", Host.Triggers(Game.monCtr.GetComponent<Animator>()));
    }
}
