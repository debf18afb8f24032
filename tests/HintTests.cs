// Job 24 (hints and reshuffle) and the falling/refill that ends a turn, through the player's `game` scene on
// level 2 (a random board, 15 steps).
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Xiaochu;
using DG.Tweening;
using UnityEngine;
using Xunit;
using XiaochuPlayer;

public class HintTests : PlayerSession
{
    /// <summary>
    /// The board's list of pieces making the current hint, read from its private remindList field
    /// through Field; the tests compare pieces in it by reference against the cells of Middle.
    /// </summary>
    static ArrayList RemindList { get { return (ArrayList)Field(Board, "remindList"); } }
    /// <summary>
    /// Counts down as the board reshuffles with no line: one reshuffle leaves 7, and eight in a row
    /// bring it to 0 and end the level.
    /// </summary>
    static int ReshufflesLeft { get { return (int)Field(Board, "lianxuRemindCount"); } }

    static void PutHaystack(int x, int y)
    {
        // The cell's piece is handed back to the board first, then its slot is overwritten by the
        // obstacle, so no object is left on the board without a cell.
        Board.DeswapanXiaochuObject(Middle[x, y]);
        Middle[x, y] = Board.creatXiaochuZhangaiFromPool("caodui", x, y, XiaochuZhangaiType.caodui, 9999);
    }

    // Five kinds laid so that no two touching cells (up, down, left, right) share a kind: no line.
    static void PutNoLineBoard()
    {
        // Along a row the value steps by 1 mod 5 and down a column by 2 mod 5, so neighbours never
        // match: 0,0 gets 0, 1,0 gets 1, 0,1 gets 2.
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                Piece(x, y, (XiaochuType)((x + 2 * y) % 5));
    }

    /// <summary>
    /// This uses the piece's own stored x and y, not where it sits in Middle, so the check at 356
    /// catches a piece moved without being told its new cell.
    /// </summary>
    static string Cell(MiddleObject m) { return m.getX() + "," + m.getY(); }

    // Every cell holds a piece or an obstacle whose object is out, at its cell's position, and knows its cell.
    static void AssertBoardSettled()
    {
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
            {
                MiddleObject m = Middle[x, y];
                Assert.True(m.getMiddleType() != MiddleType.empty, "empty cell " + x + "," + y);
                Assert.True(m.item != null && m.item.activeSelf, "no object at " + x + "," + y);
                Assert.Equal(x + "," + y, Cell(m));
                // Within 0.01 world units, so a piece still falling or sliding fails here.
                Assert.True((CellPos(x, y) - m.item.transform.position).magnitude < 0.01f,
                    "piece of " + x + "," + y + " at " + m.item.transform.position + ", cell at " + CellPos(x, y));
            }
    }

    [Fact]
    public void Job24_APossibleLinePulsesAfterThreeIdleSecondsAndNotBefore()
    {
        EnterLevel("2");
        // This keeps the list object read on entry, before any idle time; both checks below use
        // that same object.
        ArrayList hint = RemindList;
        Assert.True(hint.Count >= 3);

        Commands.Run("wait 2.8");
        foreach (XiaochuObject o in hint) Assert.False(DOTween.IsTweening(o.item.transform), "pulsing before 3 s: " + Cell(o));

        Commands.Run("wait 0.4");
        foreach (MiddleObject m in Middle)
        {
            bool pulses = m.item != null && DOTween.IsTweening(m.item.transform);
            // Every piece must tween exactly when it is in the hint, which catches both a missing
            // pulse and one off the hint.
            Assert.True(pulses == hint.Contains(m), (hint.Contains(m) ? "hint piece not pulsing: " : "pulsing off the hint: ") + Cell(m));
        }
        // At least one hint piece is scaled away from 1, so the tween really changes scale.
        Assert.Contains(hint.ToArray(), o => ((XiaochuObject)o).item.transform.localScale.x != 1f);
    }

    [Fact]
    public void Hint_IsALineTheBoardTakes_NotACoveredDiagonalOrShortOne()
    {
        EnterLevel("2");
        PutNoLineBoard();
        // Of these groups, only the water L at 5,3 6,3 6,4 is three touching pieces that are open
        // and uncovered.
        Piece(0, 0, XiaochuType.mush); Piece(1, 0, XiaochuType.mush);                                      // only two
        Piece(0, 1, XiaochuType.flower); Piece(1, 1, XiaochuType.flower); Piece(2, 1, XiaochuType.flower); // middle one iced
        Board.getTopObjects()[1, 1] = Board.creatTopObjectFromPool("bingzhao", 1, 1, TopObjectType.bingzhao, 1);
        Piece(0, 4, XiaochuType.leaf); Piece(1, 5, XiaochuType.leaf); Piece(2, 6, XiaochuType.leaf);       // diagonal
        Piece(5, 3, XiaochuType.waterDrop); Piece(6, 3, XiaochuType.waterDrop); Piece(6, 4, XiaochuType.waterDrop);
        // Re-enabling play after the edits above makes the board look for a line again; the short
        // wait lets that run.
        Board.setCanplay(true);
        Commands.Run("wait 0.05");

        List<string> cells = new List<string>();
        foreach (MiddleObject m in RemindList) cells.Add(Cell(m));
        // The list order is also a drag path, since the next line drags through the cells in this
        // order.
        Assert.Equal(new[] { "5,3", "6,3", "6,4" }, cells.ToArray());
        Assert.Equal("line taken\n", Commands.Run("drag " + string.Join(" ", cells)));
        Assert.Equal(14, Game.stepManager.StepNum);
    }

    [Fact]
    public void NoLine_BoardIsReshuffledInPlaceIntoOneWithAHint()
    {
        EnterLevel("2");
        PutNoLineBoard();
        Dictionary<MiddleObject, string> before = new Dictionary<MiddleObject, string>();
        foreach (MiddleObject m in Middle) before[m] = Cell(m);
        Board.setCanplay(true);
        Commands.Run("wait 0.02");

        // After 0.02 s the board has already reshuffled and is locked, with one reshuffle used.
        Assert.False(Board.getCanplay());
        Assert.Equal(7, ReshufflesLeft);
        int moved = 0;
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
            {
                Assert.True(before.ContainsKey(Middle[x, y]), "a piece not from the board at " + x + "," + y);
                if (before[Middle[x, y]] != x + "," + y) moved++;
            }
        // More than 20 of the 49 cells now hold a different piece, while every piece is one that
        // was on the board before.
        Assert.True(moved > 20, moved + " pieces moved");

        Commands.Run("wait 0.5");
        Assert.True(Board.getCanplay());
        Assert.Equal(7, ReshufflesLeft);
        Assert.True(RemindList.Count >= 3);
        AssertBoardSettled();
    }

    [Fact]
    public void EightReshufflesInARowWithoutALine_EndTheLevel()
    {
        EnterLevel("2");
        // two pieces of each kind among haystacks: no shuffle can make a line
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                if (y == 3 && x < 5 || y == 4 && x < 5) Piece(x, y, (XiaochuType)x);
                else PutHaystack(x, y);
        Board.setCanplay(true);

        Commands.Run("wait 1");
        Assert.InRange(ReshufflesLeft, 1, 7);
        Assert.Equal(15, Game.stepManager.StepNum);
        // No fail panel exists yet; it appears only once the level is lost.
        Assert.Null(Game.failedPanel);

        Commands.Run("wait 3");
        Assert.Equal(0, ReshufflesLeft);
        Assert.Equal(0, Game.stepManager.StepNum);
        Assert.Equal("0", TextOf("Canvas/StepNum"));
        Assert.NotNull(Game.failedPanel);
        Assert.False(Board.getCanplay());
    }

    [Fact]
    public void AfterATurn_NoCellIsEmptyAndEveryPieceSitsOnItsCell()
    {
        EnterLevel("2");
        // a line under a haystack: its cells refill only by pieces sliding in from the side
        Piece(3, 0, XiaochuType.leaf); Piece(3, 1, XiaochuType.leaf); Piece(3, 2, XiaochuType.leaf);
        PutHaystack(3, 3);
        MiddleObject[] line = { Middle[3, 0], Middle[3, 1], Middle[3, 2] };
        MiddleObject haystack = Middle[3, 3];

        Assert.Equal("line taken\n", Commands.Run("drag 3,0 3,1 3,2"));
        AssertBoardSettled();
        Assert.Same(haystack, Middle[3, 3]);
        // None of the three taken pieces is on the board any more; the cells were filled by other
        // pieces.
        foreach (MiddleObject m in Middle) Assert.DoesNotContain(m, line);
    }
}
