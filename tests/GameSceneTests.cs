// Jobs 21, 25, 26, 27 (enter a level, win, lose, the in-level buttons) through the player's `game` scene.
using System;
using System.Collections.Generic;
using Assets.Scripts.Xiaochu;
using UnityEngine;
using Xunit;
using XiaochuPlayer;

public class GameSceneTests : PlayerSession
{
    // Level 1's guide takes only its middle row of leaves first.
    static void EnterLevel1AndDrawGuide()
    {
        EnterLevel("1");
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
        Commands.Run("wait 8");

        Assert.True(Game.sucess);
        Assert.True(Game.sucessPanel.activeSelf);
        int star = Points.GetStarNum();
        Assert.True(star >= 1);
        Assert.Equal("第1关", TextOf("ThirdCanvas/SucessPanel/Level"));
        Assert.Equal("X 0", TextOf("ThirdCanvas/SucessPanel/HammerNum"));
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
        // level 1's table as the start panel loads it, with one step
        GetMapData map = new GetMapData("1");
        DataManager.GetTitleArray = map.GetTitleArray();
        DataManager.GetVTitleArray = map.GetVTitleArray();
        DataManager.GetHTitleArray = map.GetHTitleArray();
        DataManager.GetTitleSkill = map.GetTitleSkill();
        DataManager.GetTitleTop = map.GetTitleTop();
        DataManager.GetGameSetting = map.GetGameSetting();
        DataManager.GetStarAndAttri = map.GetStarAndAttri();
        DataManager.GetGameSetting[9] = 1;

        EnterLevel("1");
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
}
