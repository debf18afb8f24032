// The board's commands: `drag i,j i,j ...` draws a line over board cells, and `show` prints the
// 7x7 board, steps, score and targets while a level is on.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Assets.Scripts.Xiaochu;
using UnityEngine;

namespace XiaochuPlayer
{
    public static class BoardCommands
    {
        // Longest wait for play to come back after a drawn line.
        const float MaxWait = 8f;

        public static void Register()
        {
            Commands.Handlers["drag"] = Drag;
            Commands.ShowExtras.Add(ShowBoard);
        }

        static GameCtr Game()
        {
            Camera cam = Camera.main;
            GameCtr game = cam == null ? null : cam.GetComponent<GameCtr>();
            return game == null || game.xiaochuController == null ? null : game;
        }

        static Vector3 CellScreen(XiaochuControler board, int i, int j)
        {
            return Host.WorldToScreen(board.transform.TransformPoint(board.indexToLocalPositionXiaochu(i, j)));
        }

        // Press on the first cell, a frame, move over each next cell with a frame each, release, then
        // run frames until the board gives play back (a taken line masks it until pieces have fallen).
        static string Drag(string[] args)
        {
            GameCtr game = Game();
            if (game == null) return "no board\n";
            if (args.Length < 1) return "usage: drag i,j i,j ...\n";
            XiaochuControler board = game.xiaochuController;
            List<Vector3> points = new List<Vector3>();
            foreach (string a in args)
            {
                string[] ij = a.Split(',');
                int i, j;
                if (ij.Length != 2 || !int.TryParse(ij[0], out i) || !int.TryParse(ij[1], out j)
                    || i < 0 || j < 0 || i >= board.getMaxColumn() || j >= board.getMaxRow())
                    return "bad cell: " + a + "\n";
                points.Add(CellScreen(board, i, j));
            }
            int steps = game.stepManager.StepNum;
            Host.MouseDown(points[0]);
            Host.Frame();
            for (int k = 1; k < points.Count; k++)
            {
                Host.MouseMove(points[k]);
                Host.Frame();
            }
            Host.MouseUp(points[points.Count - 1]);
            Host.Frame();
            float waited = 0;
            while (!board.getCanplay() && waited < MaxWait)
            {
                Host.Frame();
                waited += Time.deltaTime;
            }
            string taken = game.stepManager.StepNum < steps || !board.getCanplay() ? "taken" : "undone";
            return "line " + taken + (board.getCanplay() ? "" : ", play not back after " + MaxWait + " s") + "\n";
        }

        static string ShowBoard()
        {
            GameCtr game = Game();
            if (game == null) return null;
            XiaochuControler board = game.xiaochuController;
            MiddleObject[,] middle = board.getMiddleObject();
            TopObject[,] top = board.getTopObjects();
            ButtomObject[,] buttom = (ButtomObject[,])typeof(XiaochuControler)
                .GetField("buttomObjects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(board);
            if (middle == null || top == null || buttom == null) return null;
            StringBuilder b = new StringBuilder();
            b.Append("board (x = column 0..6 left to right; each cell: swamp~, piece, skill -|+*, cover o i w k):\n");
            int rows = board.getMaxRow();
            bool upIsHigh = board.indexToLocalPositionXiaochu(0, rows - 1).y > board.indexToLocalPositionXiaochu(0, 0).y;
            for (int r = 0; r < rows; r++)
            {
                int y = upIsHigh ? rows - 1 - r : r;
                b.Append(y).Append(' ');
                for (int x = 0; x < board.getMaxColumn(); x++)
                {
                    b.Append(buttom[x, y] != null && buttom[x, y].getButtomType() == ButtomObjectType.zaoze ? '~' : ' ');
                    b.Append(PieceLetter(middle[x, y]));
                    b.Append(SkillMark(middle[x, y]));
                    b.Append(CoverMark(top[x, y]));
                }
                b.Append('\n');
            }
            b.Append("  ");
            for (int x = 0; x < board.getMaxColumn(); x++) b.Append(' ').Append(x).Append("  ");
            b.Append('\n');
            b.Append("steps: ").Append(game.stepManager.StepNum).Append('\n');
            object points = typeof(GameCtr).GetField("pointManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
            if (points != null) b.Append("score: ").Append(((PointManager)points).Points).Append('\n');
            b.Append("targets:");
            foreach (Task t in game.taskManager.task) b.Append(' ').Append(t.tiledType).Append(' ').Append(t.num);
            b.Append('\n');
            return b.ToString();
        }

        static char PieceLetter(MiddleObject m)
        {
            if (m == null) return '?';
            if (m.getMiddleType() == MiddleType.zhangai)
            {
                switch (m.getZhangaiType())
                {
                    case XiaochuZhangaiType.caodui: return '#';
                    case XiaochuZhangaiType.muxiang: return 'X';
                    case XiaochuZhangaiType.mutong: return 'T';
                    case XiaochuZhangaiType.guodongguai: return 'J';
                    case XiaochuZhangaiType.guolao: return 'G';
                }
                return 'Z';
            }
            if (m.getMiddleType() != MiddleType.xiaochuObject) return '.';
            switch (m.getXiaochuType())
            {
                case XiaochuType.flower: return 'F';
                case XiaochuType.leaf: return 'L';
                case XiaochuType.waterDrop: return 'W';
                case XiaochuType.stawberry: return 'S';
                case XiaochuType.mush: return 'M';
                case XiaochuType.demo: return 'D';
                case XiaochuType.bomb: return 'B';
                case XiaochuType.present: return 'P';
            }
            return '?';
        }

        static char SkillMark(MiddleObject m)
        {
            if (m == null || m.getMiddleType() != MiddleType.xiaochuObject) return ' ';
            switch (m.getSkillType())
            {
                case SkillType.hengxiao: return '-';
                case SkillType.zhongxiao: return '|';
                case SkillType.shizi: return '+';
                case SkillType.kuoshan: return '*';
            }
            return ' ';
        }

        static char CoverMark(TopObject t)
        {
            if (t == null) return ' ';
            switch (t.getTopObjectType())
            {
                case TopObjectType.maoqiu: return 'o';
                case TopObjectType.bingzhao: return 'i';
                case TopObjectType.zhizhuwang: return 'w';
                case TopObjectType.fruitBsket: return 'k';
            }
            return ' ';
        }
    }
}
