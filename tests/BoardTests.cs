// Jobs 22, 23, 28 (draw a line, skills, the guide level) through the player's `game` scene, then the board rules
// they rest on: which lines are taken, targets and steps, blast areas at the edges and chains, spread, pet bars, compose.
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Xiaochu;
using UnityEngine;
using Xunit;
using XiaochuPlayer;

public class BoardTests : PlayerSession
{
    // ---------- helpers ----------

    static int Steps { get { return Game.stepManager.StepNum; } }
    static int Target(DataManager.TiledType kind) { return Game.taskManager.task.First(t => t.tiledType == kind).num; }
    static float Bar(DataManager.TiledType kind) { return Game.petManager.GetPetProgress(kind); }
    static int Score { get { return Points.Points; } }

    static readonly Dictionary<char, XiaochuType> Kinds = new Dictionary<char, XiaochuType>
    {
        { 'F', XiaochuType.flower }, { 'L', XiaochuType.leaf }, { 'W', XiaochuType.waterDrop }, { 'B', XiaochuType.bomb }
    };
    static readonly Dictionary<char, SkillType> Marks = new Dictionary<char, SkillType>
    {
        { '-', SkillType.hengxiao }, { '|', SkillType.zhongxiao }, { '+', SkillType.shizi }, { '*', SkillType.kuoshan }
    };

    // Enters a level with only green pet 3 chosen (leaves charge a bar, the other kinds fly to the hero), or from the
    // tester (`scene test`, `tap N`, with its pet fields' pets), then turns the skill pieces the board rolled at
    // random into plain ones (the shipped piece at `keep` stays).
    static void Enter(string lv, string keep = null, bool tester = false)
    {
        if (tester) EnterFromTester(lv);
        else EnterLevel(lv, new[] { -1, -1, 3, -1, -1 });
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
            {
                XiaochuObject o = Middle[x, y] as XiaochuObject;
                if (o != null && o.getSkillType() != SkillType.normal && o.getSkillType() != SkillType.kuoshan && keep != x + "," + y)
                    Piece(x, y, o.getXiaochuType(), SkillType.normal);
            }
    }

    // "F0-6,1 L3,5- B6,3": kind letter, cells (x or y may be a range), skill mark.
    static void Put(string spec)
    {
        foreach (string p in spec.Split(' '))
        {
            SkillType skill = Marks.ContainsKey(p[p.Length - 1]) ? Marks[p[p.Length - 1]] : SkillType.normal;
            foreach (int[] c in CellList(p.Substring(1).TrimEnd('-', '|', '+', '*'))) Piece(c[0], c[1], Kinds[p[0]], skill);
        }
    }

    static IEnumerable<int[]> CellList(string spec)
    {
        foreach (string r in spec.Split(' '))
        {
            string[] xy = r.Split(',');
            string[] xs = xy[0].Split('-'), ys = xy[1].Split('-');
            for (int x = int.Parse(xs[0]); x <= int.Parse(xs[xs.Length - 1]); x++)
                for (int y = int.Parse(ys[0]); y <= int.Parse(ys[ys.Length - 1]); y++)
                    yield return new[] { x, y };
        }
    }

    static string[] Cells(string spec) { return CellList(spec).Select(c => c[0] + "," + c[1]).Distinct().OrderBy(s => s).ToArray(); }

    static MiddleObject At(string cell)
    {
        int[] c = CellList(cell).First();
        return Middle[c[0], c[1]];
    }

    // Cells the blast markers cover while a line is held.
    static string[] Marked()
    {
        List<string> cells = new List<string>();
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                if (Board.getExpCircles()[x, y] != null) cells.Add(x + "," + y);
        return cells.OrderBy(s => s).ToArray();
    }

    static Dictionary<MiddleObject, string> Pieces()
    {
        Dictionary<MiddleObject, string> pieces = new Dictionary<MiddleObject, string>();
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                pieces[Middle[x, y]] = x + "," + y;
        return pieces;
    }

    // Where the pieces were that the turn took off the board (falling moves pieces, it does not renew them).
    static string[] Cleared(Dictionary<MiddleObject, string> before)
    {
        HashSet<MiddleObject> now = new HashSet<MiddleObject>(Pieces().Keys);
        return before.Where(p => p.Key.getMiddleType() == MiddleType.xiaochuObject && !now.Contains(p.Key)).Select(p => p.Value).OrderBy(s => s).ToArray();
    }

    static int Count(XiaochuType kind, SkillType skill)
    {
        return Middle.Cast<MiddleObject>().Count(m => m.getMiddleType() == MiddleType.xiaochuObject && m.getXiaochuType() == kind && m.getSkillType() == skill);
    }

    static void AssertNoHoles()
    {
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                Assert.True(Middle[x, y].getMiddleType() != MiddleType.empty, "hole at " + x + "," + y);
    }

    // The player's `drag`, then half a second for a reshuffle the turn's end may start.
    static string Drag(string line)
    {
        string result = Commands.Run("drag " + line);
        Commands.Run("wait 0.5");
        return result;
    }

    static Vector3 last;

    // Press on the first cell and move over the others, as `drag` does, but keep the button down.
    static void Hold(string line)
    {
        bool first = true;
        foreach (int[] c in CellList(line))
        {
            last = Host.WorldToScreen(CellPos(c[0], c[1]));
            if (first) Host.MouseDown(last);
            else Host.MouseMove(last);
            first = false;
            Host.Frame();
        }
        Commands.Run("wait 0.2");
    }

    static void Release()
    {
        Host.MouseUp(last);
        Host.Frame();
        for (int i = 0; i < 480 && !Board.getCanplay(); i++) Host.Frame();
        Assert.True(Board.getCanplay());
        Commands.Run("wait 0.5");
    }

    // ---------- one per job ----------

    [Fact]
    public void Job22_LineOfThree_ClearsThePiecesAboveFallInOrderNewOnesFillAndStepScoreTargetCount()
    {
        Enter("2");
        Put("W2-4,2");
        MiddleObject[,] before = (MiddleObject[,])Middle.Clone();

        Assert.Equal("line taken\n", Drag("2,2 3,2 4,2"));
        for (int x = 2; x <= 4; x++)
        {
            for (int y = 3; y < 7; y++) Assert.Same(before[x, y], Middle[x, y - 1]);
            Assert.DoesNotContain(Middle[x, 6], before.Cast<MiddleObject>());
        }
        AssertNoHoles();
        Assert.Equal(14, Steps);
        Assert.Equal(30, Score);
        Assert.Equal(5, Target(DataManager.TiledType.Water));
    }

    [Fact]
    public void Job23_ShippedRowPiece_ShowsItsRowWhileDrawn_ClearsItOnRelease_AndTheLineChargesItsPetBar()
    {
        Enter("4", "3,5");
        Assert.Equal(SkillType.hengxiao, At("3,5").getSkillType());
        Put("L2,5 L4,5");
        Dictionary<MiddleObject, string> before = Pieces();

        Hold("2,5 3,5 4,5");
        Assert.Equal(Cells("0-6,5"), Marked());
        Assert.Equal(3f / 8, Bar(DataManager.TiledType.Leave), 3);
        Release();

        Assert.Equal(Cells("0-6,5"), Cleared(before));
        Assert.Equal(17, Steps);
        Assert.Equal(7 * 10 + 30, Score);
        AssertNoHoles();
    }

    [Fact]
    public void Job28_GuideLevel_TakesOnlyTheGuidedLineUntilItIsDrawn_AndThePetBarShowsOnlyWhatWasTaken()
    {
        Enter("1");
        Assert.True(Board.GuideWood.gameObject.activeSelf);
        MiddleObject[] row2 = { At("2,2"), At("3,2"), At("4,2") };

        Assert.Equal("line undone\n", Drag("2,2 3,2 4,2"));
        Assert.Equal(new[] { At("2,2"), At("3,2"), At("4,2") }, row2);
        Assert.Equal(15, Steps);
        Assert.Equal(6, Target(DataManager.TiledType.Leave));
        Assert.Equal(0f, Bar(DataManager.TiledType.Leave));

        Assert.Equal("line taken\n", Drag("2,4 3,4 4,4"));
        Assert.False(Board.GuideWood.gameObject.activeSelf);
        Assert.Equal(14, Steps);
        Assert.Equal(3, Target(DataManager.TiledType.Leave));
        Assert.Equal(3f / 8, Bar(DataManager.TiledType.Leave), 3);

        // the guide is done: the same other line is taken now (and meets the level's target)
        Assert.StartsWith("line taken", Drag("2,2 3,2 4,2"));
        Assert.Equal(0, Target(DataManager.TiledType.Leave));
    }

    // Level 4 from the tester (every colour's pet 0): the line's last piece draws the row piece's blast around itself.
    [Fact]
    public void Job23_DragPrintsTheBlastAreaItLetsGo_ThenEachBarShowsTheChargeTheTurnAdded()
    {
        EnterFromTester("4");
        Assert.Equal("blast area: 0,4 1,4 2,4 3,4 4,4 5,4 6,4\nline taken\n", Drag("3,5 4,5 4,4"));
        System.Collections.Hashtable charge = (System.Collections.Hashtable)Field(Board, "trigerSkillNum");
        foreach (DataManager.TiledType kind in new[] { DataManager.TiledType.Mush, DataManager.TiledType.Strawberry,
            DataManager.TiledType.Leave, DataManager.TiledType.Water, DataManager.TiledType.Flower })
            Assert.Equal((int)charge[kind.ToString()] / 8f, Bar(kind), 3);
        Assert.True(Bar(DataManager.TiledType.Water) > 0);   // blasted pieces of a kind not in the line
    }

    // ---------- which lines are taken ----------

    [Theory]
    [InlineData("2", "L1-2,1", "1,1 2,1")]                    // two pieces
    [InlineData("2", "L1-2,1 W3,1", "1,1 2,1 3,1")]           // the third is of another kind
    [InlineData("2", "L1,1 L2,2 L3,3", "1,1 2,2 3,3")]        // corners do not touch
    [InlineData("2", "L1-3,1", "1,1 2,1 3,1 2,1")]            // back onto the one before: the last comes off
    [InlineData("99", "L2,3-5", "2,5 2,4 2,3")]               // the third is under ice
    public void Line_IsUndone_WithoutThreeTouchingOpenPiecesOfOneKind(string lv, string puts, string line)
    {
        Enter(lv);
        Put(puts);
        Dictionary<MiddleObject, string> before = Pieces();
        int steps = Steps;

        Assert.Equal("line undone\n", Drag(line));
        Assert.Equal(steps, Steps);
        Assert.Empty(Board.getChosedObject());
        foreach (KeyValuePair<MiddleObject, string> p in before)
        {
            Assert.Same(p.Key, At(p.Value));
            XiaochuObject o = p.Key as XiaochuObject;
            if (o != null && o.item != null) Assert.Same(o.unchosed, o.item.GetComponent<SpriteRenderer>().sprite);
        }
    }

    [Fact]
    public void EdgeBar_BlocksTheLinkAcrossIt_UntilTwoClearsBesideItBreakIt()
    {
        Enter("99");   // a two-hit wooden bar between 3,0 and 4,0; 4,0 under a furball
        Put("L4,1 L3,1 L3,0");
        Assert.Equal("line taken\n", Drag("4,1 3,1 3,0"));   // takes the furball off 4,0 and one hit off the bar
        Assert.Equal(TopObjectType.none, Board.getTopObjects()[4, 0].getTopObjectType());

        Put("L3,1 L3,0 L4,0");
        Assert.Equal("line undone\n", Drag("3,1 3,0 4,0"));
        Put("L4,1 L3,1 L3,0");
        Assert.Equal("line taken\n", Drag("4,1 3,1 3,0"));   // the second hit breaks it
        Put("L3,1 L3,0 L4,0");
        Assert.Equal("line taken\n", Drag("3,1 3,0 4,0"));
    }

    // ---------- targets and steps ----------

    [Theory]
    [InlineData("2", "W0-1,3 F2,3- F3-4,3 W5-6,3", "2,3 3,3 4,3", DataManager.TiledType.Water, 15, 8, 4)]   // pieces the blast takes count for their kind
    [InlineData("99", "L5,2-3 L6,3", "5,2 5,3 6,3", DataManager.TiledType.Bulb, 25, 6, 4)]               // furballs beside the line count when they break
    public void Targets_CountWhatTheTurnTook_AndTheTurnUsesOneStep(string lv, string puts, string line, DataManager.TiledType kind, int steps, int before, int after)
    {
        Enter(lv);
        Put(puts);
        Assert.Equal(before, Target(kind));
        Assert.EndsWith("line taken\n", Drag(line));
        Assert.Equal(after, Target(kind));
        Assert.Equal(steps - 1, Steps);
    }

    // ---------- blasts ----------

    // The area is drawn around the line's last piece (shape of the line's first skill piece) and cut at the board's
    // edges; a skill piece or bomb it reaches goes off too. Score: 10 a plain piece, 30 a skill piece or bomb that goes off.
    // (A row alone is Job23's; the chains' row is cut at both sides.)
    [Theory]
    [InlineData("F3,4| F3,5 F3,6", "3,4 3,5 3,6", "3,2-6", 5 * 10 + 30)]                     // column, cut at the top
    [InlineData("F6,2+ F6,1 F6,0", "6,2 6,1 6,0", "3-6,0 6,0-3", 7 * 10 + 30)]               // cross in a corner
    [InlineData("F4,6- F5,6- F6,6", "4,6 5,6 6,6", "2-6,5-6", 10 * 10 + 2 * 30)]             // two row pieces: three rows, one off the board
    [InlineData("F1,3- F2-3,3 W5,3|", "1,3 2,3 3,3", "0-6,3 5,0-6", 13 * 10 + 2 * 30)]       // chain: the row sets off a column piece
    [InlineData("F1,3- F2-3,3 B6,3", "1,3 2,3 3,3", "0-6,3 6,0-6", 12 * 10 + 2 * 30)]        // chain: the row sets off a bomb (a cross)
    public void Blast_ShowsAndClearsItsAreaCutAtTheEdges_AndSetsOffWhatItHits(string puts, string line, string area, int score)
    {
        Enter("2");
        Put(puts);
        Dictionary<MiddleObject, string> before = Pieces();

        Hold(line);
        Assert.Equal(Cells(area), Marked());
        Release();

        Assert.Equal(Cells(area), Cleared(before));
        Assert.Equal(score, Score);
        Assert.Equal(14, Steps);
        Assert.Empty(Marked());
        AssertNoHoles();
    }

    [Fact]
    public void Spread_RecoloursTheTwelveAroundToTheLinesKind_DroppedLineRestores_UsedLineKeeps()
    {
        Enter("6");   // a flower spread piece ships at 3,3 (and the guide wants a line through it)
        Assert.Equal(SkillType.kuoshan, At("3,3").getSkillType());
        string[] around = Cells("1,3 2,2-4 3,1-2 3,4-5 4,2-4 5,3");
        XiaochuType[] kinds = around.Select(c => At(c).getXiaochuType()).ToArray();
        Assert.Contains(kinds, k => k != XiaochuType.flower);

        Hold("3,3");
        Assert.All(around, c => Assert.Equal(XiaochuType.flower, At(c).getXiaochuType()));
        Release();   // a line of one is dropped
        Assert.Equal(kinds, around.Select(c => At(c).getXiaochuType()).ToArray());

        Assert.Equal("line taken\n", Drag("3,3 3,4 3,5"));   // the two above it turned flower and joined the line
        foreach (string c in Cells("1,3 2,2-4 3,1-2 4,2-4 5,3")) Assert.Equal(XiaochuType.flower, At(c).getXiaochuType());
    }

    // ---------- pets and compose ----------

    [Fact]
    public void PetBar_FillsWithItsKind_FiresTheFullBarAsItsPetsSkillPiece_ThenStartsAgain()
    {
        Enter("2");   // 8 leaves fill the bar; green pet 3 makes a cross piece
        Put("L0-3,1");
        Assert.Equal("line taken\n", Drag("0,1 1,1 2,1 3,1"));

        Put("L0-2,5");
        Hold("0,5 1,5 2,5");
        Assert.Equal(7f / 8, Bar(DataManager.TiledType.Leave), 3);
        Release();
        Assert.Equal(0, Count(XiaochuType.leaf, SkillType.shizi));

        Put("L4-6,0");
        Hold("4,0 5,0 6,0");
        Assert.Equal(1f, Bar(DataManager.TiledType.Leave), 3);
        Release();
        Assert.Equal(1, Count(XiaochuType.leaf, SkillType.shizi));

        Put("L0-1,3");
        Hold("0,3 1,3");
        Assert.Equal(2f / 8, Bar(DataManager.TiledType.Leave), 3);
        Release();
    }

    [Theory]
    [InlineData("F0-4,1", "0,1 1,1 2,1 3,1 4,1", "4,1", SkillType.hengxiao)]                       // five, last step along the row
    [InlineData("F0-3,1 F3,0", "0,1 1,1 2,1 3,1 3,0", "3,0", SkillType.zhongxiao)]                 // five, last step along the column
    [InlineData("F0-6,1", "0,1 1,1 2,1 3,1 4,1 5,1 6,1", "6,1", SkillType.shizi)]                  // seven
    [InlineData("F0-6,2 F6,0-1", "0,2 1,2 2,2 3,2 4,2 5,2 6,2 6,1 6,0", "6,0", SkillType.kuoshan)] // nine
    public void Compose_ALongLineLeavesASkillPieceOfItsKindAtItsLastCell(string puts, string line, string cell, SkillType skill)
    {
        Enter("2");
        Put(puts);
        Assert.Equal("line taken\n", Drag(line));
        Assert.Equal(XiaochuType.flower, At(cell).getXiaochuType());
        Assert.Equal(skill, At(cell).getSkillType());
        AssertNoHoles();
    }

    // ---------- board elements (levels 3, 7, 8, 9, 11, 12, from the tester) ----------

    // A box or jelly beside a taken line takes its one hit: it goes, counts for its target and a piece falls into its
    // cell; the one at 0,6, beside nothing taken, stays.
    [Theory]
    [InlineData("3", XiaochuZhangaiType.muxiang, DataManager.TiledType.Box)]
    [InlineData("7", XiaochuZhangaiType.guodongguai, DataManager.TiledType.JellyBlame)]
    public void BoxAndJelly_TakeTheirHitFromALineBeside_AndCountForTheirTarget(string lv, XiaochuZhangaiType kind, DataManager.TiledType target)
    {
        Enter(lv, tester: true);
        Assert.Equal(kind, At("3,3").getZhangaiType());
        Assert.Equal(2, Target(target));

        Assert.Equal("line taken\n", Drag("2,2 3,2 4,2"));
        Assert.Equal(MiddleType.xiaochuObject, At("3,3").getMiddleType());
        Assert.Equal(1, ((XiaochuZhangai)At("0,6")).getDestoryCount());
        Assert.Equal(1, Target(target));
    }

    // A diamond falls with the pieces under it and at the bottom leaves the board for its target; checkHavaDemo
    // (DemoEmpty) sees the other one still able to fall, and none once that one has left too.
    [Fact]
    public void Diamond_FallsToTheBottomAndLeavesForItsTarget()
    {
        Enter("8", tester: true);
        MiddleObject low = At("3,1"), high = At("3,5");
        Assert.Equal(XiaochuType.demo, low.getXiaochuType());

        Assert.Equal("line taken\n", Drag("2,0 3,0 4,0"));
        Assert.DoesNotContain(low, Middle.Cast<MiddleObject>());
        Assert.Same(high, At("3,3"));
        Assert.False(Board.DemoEmpty);
        Assert.Equal(1, Target(DataManager.TiledType.Diamond));

        Put("L2,0 L3,0-2");
        Assert.Equal("line taken\n", Drag("2,0 3,0 3,1 3,2"));
        Assert.DoesNotContain(high, Middle.Cast<MiddleObject>());
        Assert.True(Board.DemoEmpty);
        Assert.Equal(0, Target(DataManager.TiledType.Diamond));
        AssertNoHoles();
    }

    // Five fixed leaves compose a row piece at 4,1; its row reaches the bomb at 6,1, whose cross reaches the bomb at
    // 6,4: both go off and count for their target.
    [Fact]
    public void Bomb_GoesOffInABlast_SetsOffTheNext_AndBothCountForTheTarget()
    {
        Enter("9", tester: true);
        Assert.Equal("line taken\n", Drag("0,1 1,1 2,1 3,1 4,1"));
        Assert.Equal(SkillType.hengxiao, At("4,1").getSkillType());
        Assert.Equal(2, Count(XiaochuType.bomb, SkillType.normal));

        Hold("4,3 4,2 4,1");
        Assert.Subset(new HashSet<string>(Marked()), new HashSet<string>(Cells("0-6,1 6,0-6 3-6,4")));
        Release();
        Assert.Equal(0, Count(XiaochuType.bomb, SkillType.normal));
        Assert.Equal(0, Target(DataManager.TiledType.Bomb));
        AssertNoHoles();
    }

    // A gift beside a taken line opens into a plain piece with a row or column skill, which falls with its column;
    // the gift at 0,6 stays shut.
    [Fact]
    public void Gift_BesideALine_OpensIntoALineSkillPiece()
    {
        Enter("11", tester: true);
        Assert.Equal(XiaochuType.present, At("3,3").getXiaochuType());

        Assert.Equal("line taken\n", Drag("2,2 3,2 4,2"));
        Assert.True(At("3,2").getXiaochuType() <= XiaochuType.mush);
        Assert.Contains(At("3,2").getSkillType(), new[] { SkillType.hengxiao, SkillType.zhongxiao });
        Assert.Equal(XiaochuType.present, At("0,6").getXiaochuType());
        Assert.Equal(1, Count(XiaochuType.present, SkillType.normal));
    }

    // A basket of 5 under a line of 3 shows 2 while the line is held and keeps 2 and its leaf after; the next line
    // through it empties it: the leaf goes with it and the basket counts for its target.
    [Fact]
    public void FruitBasket_CountsTheLineUnderIt_AndGoesAtZero()
    {
        Enter("12", tester: true);
        FruitBasket basket = (FruitBasket)Board.getTopObjects()[3, 2];
        MiddleObject leaf = At("3,2");

        Hold("2,2 3,2 4,2");
        Assert.Equal(2, basket.TextNum);
        Release();
        Assert.Equal(2, basket.getDestoryCount());
        Assert.Same(leaf, At("3,2"));
        Assert.Equal(1, Target(DataManager.TiledType.FruitBasket));

        Assert.Equal("line taken\n", Drag("2,2 3,2 4,2"));
        Assert.Equal(TopObjectType.none, Board.getTopObjects()[3, 2].getTopObjectType());
        Assert.DoesNotContain(leaf, Middle.Cast<MiddleObject>());
        Assert.Equal(0, Target(DataManager.TiledType.FruitBasket));
        AssertNoHoles();
    }
}
