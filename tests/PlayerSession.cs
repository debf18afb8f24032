// The set-up every test class shares (no job of its own): a fresh player (Commands.Setup) on its own PLAYERPREFS
// file, deleted afterwards, and the steps and look-ups the tests take through it. Setup also puts the game's
// statics (DataManager.level, pet, energy, ...) back to a start's values, so a test may set them freely.
using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.Xiaochu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using XiaochuPlayer;

public abstract class PlayerSession : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "xiaochu-prefs-" + Guid.NewGuid().ToString("N"));

    protected PlayerSession()
    {
        Commands.Setup(1, prefs);
    }

    public void Dispose()
    {
        if (File.Exists(prefs)) File.Delete(prefs);
    }

    // Closes the player and starts it again on the same save.
    protected void Restart()
    {
        Commands.Setup(1, prefs);
    }

    // A returning player (the first-start guide seen) with the given saved values: key, int/float/string, ...
    protected static void Saved(params object[] keyValues)
    {
        PlayerPrefs.SetInt("first", 1);
        for (int i = 0; i < keyValues.Length; i += 2)
        {
            string key = (string)keyValues[i];
            object v = keyValues[i + 1];
            if (v is int) PlayerPrefs.SetInt(key, (int)v);
            else if (v is float) PlayerPrefs.SetFloat(key, (float)v);
            else PlayerPrefs.SetString(key, (string)v);
        }
    }

    // Enters a level as the map's start panel sets it (the level, and the chosen pets if given), and waits until
    // the banner is gone (its fade gives play back a second time, which restarts the hint's 3 s).
    protected static void EnterLevel(string level, int[] pets = null)
    {
        DataManager.level = level;
        if (pets != null) DataManager.pet = pets;
        Commands.Run("scene game");
        WaitForBoard();
    }

    // Enters a level from the level tester (`scene test`, `tap N`, with the pets typed there: pet 0 of each colour
    // on a new save), and waits as EnterLevel does.
    protected static void EnterFromTester(string level)
    {
        Commands.Run("scene test");
        Commands.Run("tap " + level);
        WaitForBoard();
    }

    // (after an asynchronous load the level's camera comes a second later)
    static void WaitForBoard()
    {
        Func<bool> open = () => Camera.main != null && Game != null && Board.getCanplay() && Host.Find("StartAnim") == null;
        for (int i = 0; i < 200 && !open(); i++) Commands.Run("wait 0.05");
        Assert.True(open());
    }

    // Replaces a cell's piece the way the game does (creatQipan's fixed pieces, changeKuosanObjectToNomal).
    protected static void Piece(int x, int y, XiaochuType kind, SkillType skill = SkillType.normal)
    {
        Board.DeswapanXiaochuObject(Middle[x, y]);
        Middle[x, y] = Board.creatXiaochuObjectFromPool(kind.ToString(), x, y, kind, skill, Board.indexToLocalPositionXiaochu(x, y));
    }

    // Where a cell's piece sits in the world.
    protected static Vector3 CellPos(int x, int y)
    {
        return Board.transform.TransformPoint(Board.indexToLocalPositionXiaochu(x, y));
    }

    protected static string TextOf(string path) { return Host.Find(path).GetComponent<Text>().text; }
    protected static MainCtr Main { get { return Camera.main.GetComponent<MainCtr>(); } }
    protected static GameCtr Game { get { return Camera.main.GetComponent<GameCtr>(); } }
    protected static XiaochuControler Board { get { return Game.xiaochuController; } }
    protected static MiddleObject[,] Middle { get { return Board.getMiddleObject(); } }
    protected static PointManager Points { get { return (PointManager)Field(Game, "pointManager"); } }

    // A private field of the game's object, for state the game shows no other way.
    protected static object Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }
}
