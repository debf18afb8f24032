// The board's commands: `drag i,j i,j ...` draws a line over board cells, and `show` prints the
// 7x7 board, steps, score and targets while a level is on.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Assets.Scripts.Xiaochu;
using UnityEngine;
using UnityEngine.UI;
using static XiaochuPlayer.Ui;

namespace XiaochuPlayer
{
    public static class BoardCommands
    {
        // Longest wait for play to come back after a drawn line.
        const float MaxWait = 8f;
        // Shortest wait after a release: the pet bars' tween back to their charge (PetManager.UpdateProgress).
        const float BarTween = 0.1f;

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
        // run frames until the board gives play back (a taken line masks it until pieces have fallen)
        // and the pet bars have settled.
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
            // a paused game (the pet progress panel) lets no line start, nor gives play back
            bool paused = !game.canPlay;
            // a held board (a turn or the bonus time running) lets no line start; the bonus's rockets use up steps
            bool held = !board.getCanplay();
            Host.MouseDown(points[0]);
            Host.Frame();
            for (int k = 1; k < points.Count; k++)
            {
                Host.MouseMove(points[k]);
                Host.Frame();
            }
            string area = BlastArea(board);
            Host.MouseUp(points[points.Count - 1]);
            Host.Frame();
            if (paused) return "line undone, the game is paused\n";
            float waited = 0;
            bool notEnough = false;
            while ((!board.getCanplay() || waited < BarTween) && waited < MaxWait)
            {
                // GameCtr.AccountEnd shows "分数不够" for 1.5 s when the targets are met below the first star
                notEnough |= game.pointNotEnough != null && game.pointNotEnough.activeSelf;
                Host.Frame();
                waited += Time.deltaTime;
            }
            string taken = !held && game.stepManager.StepNum < steps ? "taken" : "undone";
            string why = "";
            if (!board.getCanplay())
            {
                // the turn's end the board is held for: the add-moves offer, the level's settling, or none known
                if (notEnough) why = ", targets met: points not enough, the level is lost";
                else if (game.addmovePanel.activeSelf) why = ", no steps left: the add-moves offer shows";
                else if (game.sucess || board.getAccountManager().HavaExpSkilll) why = ", targets met: bonus time";
                else why = ", play not back after " + MaxWait + " s";
            }
            return area + "line " + taken + why + "\n";
        }

        // The cells the blast preview marks (XiaochuObject.preSkill) on the line held now, none: "".
        static string BlastArea(XiaochuControler board)
        {
            List<string> cells = new List<string>();
            ExpCircle[,] marks = board.getExpCircles();
            for (int i = 0; i < board.getMaxColumn(); i++)
                for (int j = 0; j < board.getMaxRow(); j++)
                    if (marks[i, j] != null) cells.Add(i + "," + j);
            return cells.Count == 0 ? "" : "blast area: " + string.Join(" ", cells) + "\n";
        }

        static string ShowBoard()
        {
            GameCtr game = Game();
            if (game == null) return null;
            XiaochuControler board = game.xiaochuController;
            MiddleObject[,] middle = board.getMiddleObject();
            TopObject[,] top = board.getTopObjects();
            ButtomObject[,] buttom = Get<ButtomObject[,]>(board, "buttomObjects");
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
            PointManager points = Get<PointManager>(game, "pointManager");
            if (points != null) b.Append("score: ").Append(points.Points).Append(Stars(points)).Append('\n');
            b.Append("targets:");
            foreach (Task t in game.taskManager.task) b.Append(' ').Append(t.tiledType).Append(' ').Append(t.num);
            b.Append('\n');
            b.Append(Pets(game.petManager));
            b.Append(HitsLeft(board, middle, top, buttom));
            if (board.getCanplay()) b.Append(Pulsing(middle));
            b.Append(Guide(board));
            b.Append(PetIcons(game));
            return b.ToString();
        }

        // The success panel's pet icons shown (SucessIconSet hides a colour with no pet).
        static string PetIcons(GameCtr game)
        {
            if (!game.sucessPanel.activeSelf) return "";
            List<string> icons = new List<string>();
            foreach (SucessIconSet icon in game.sucessPanel.GetComponentsInChildren<SucessIconSet>())
            {
                Sprite sprite = icon.GetComponent<SpriteRenderer>().sprite;   // set by its Start
                if (sprite != null) icons.Add(sprite.name);
            }
            return "pet icons: " + string.Join(" ", icons) + "\n";
        }

        // The guide while it shows: the cells the guided line must hold.
        static string Guide(XiaochuControler board)
        {
            if (!board.GuideWood.gameObject.activeSelf && !board.GuideWood2.gameObject.activeSelf) return "";
            Vector2[] line = Get<Vector2[]>(board.GuideManger, "guideLine");
            List<string> cells = new List<string>();
            if (line != null) foreach (Vector2 c in line) cells.Add((int)c.x + "," + (int)c.y);
            return "guide: draw through " + string.Join(" ", cells) + "\n";
        }

        // The score bar's stars: their thresholds and how many are lit.
        static string Stars(PointManager points)
        {
            int[] at = Get<int[]>(points, "starPoints");
            if (at == null) return "";
            int lit = 0;
            foreach (GameObject star in points.star)
                if (star.transform.FindChild("StarTop").gameObject.activeSelf) lit++;
            return " (stars at " + string.Join(" ", at) + ", " + lit + " lit)";
        }

        // Each pet slot's charge bar as pet:fill (slots without a pet: -), and whether the progress panel is open.
        static string Pets(PetManager pets)
        {
            if (pets == null) return "";
            Image[] bars = Get<Image[]>(pets, "petProgress");
            StringBuilder b = new StringBuilder("pets:");
            for (int i = 0; i < DataManager.pet.Length && i < bars.Length; i++)
            {
                b.Append(' ').Append(Letters[i]);
                if (DataManager.pet[i] == -1) b.Append('-');
                else b.Append(DataManager.pet[i]).Append(':').Append(bars[i].fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            }
            if (pets.PetAboutPanel.activeSelf) b.Append(" (progress panel open)");
            return b.Append('\n').ToString();
        }

        // Hits each obstacle, cover, swamp and edge bar still takes (cells as i,j; a bar as the two cells it parts).
        static string HitsLeft(XiaochuControler board, MiddleObject[,] middle, TopObject[,] top, ButtomObject[,] buttom)
        {
            List<string> left = new List<string>();
            for (int x = 0; x < board.getMaxColumn(); x++)
            {
                for (int y = 0; y < board.getMaxRow(); y++)
                {
                    XiaochuZhangai z = middle[x, y] as XiaochuZhangai;
                    if (z != null && z.getZhangaiType() != XiaochuZhangaiType.caodui) left.Add(x + "," + y + " " + z.getZhangaiType() + " " + z.getDestoryCount());
                    if (top[x, y] != null && top[x, y].getTopObjectType() != TopObjectType.none) left.Add(x + "," + y + " " + top[x, y].getTopObjectType() + " " + top[x, y].getDestoryCount());
                    if (buttom[x, y] != null && buttom[x, y].getButtomType() == ButtomObjectType.zaoze) left.Add(x + "," + y + " zaoze " + buttom[x, y].getDestoryCount());
                }
            }
            // column slot i is the edge left of column i; row slot j the edge under row j
            LianxianZhangai[,] columns = Get<LianxianZhangai[,]>(board, "lianxianZhangaiColumn");
            LianxianZhangai[,] rows = Get<LianxianZhangai[,]>(board, "lianxianZhangaiRow");
            for (int i = 0; i < columns.GetLength(0); i++)
                for (int j = 0; j < columns.GetLength(1); j++)
                    if (columns[i, j].getLianxianZhangaiType() != LianxianZhangaiType.none)
                        left.Add((i - 1) + "," + j + "|" + i + "," + j + " " + columns[i, j].getLianxianZhangaiType() + " " + columns[i, j].getDestoryCount());
            for (int i = 0; i < rows.GetLength(0); i++)
                for (int j = 0; j < rows.GetLength(1); j++)
                    if (rows[i, j].getLianxianZhangaiType() != LianxianZhangaiType.none)
                        left.Add(i + "," + (j - 1) + "/" + i + "," + j + " " + rows[i, j].getLianxianZhangaiType() + " " + rows[i, j].getDestoryCount());
            return left.Count == 0 ? "" : "hits left: " + string.Join(", ", left) + "\n";
        }

        // Pieces pulsing now (the hint; shown while the board is in play, when nothing else moves).
        static string Pulsing(MiddleObject[,] middle)
        {
            List<string> cells = new List<string>();
            foreach (MiddleObject m in middle)
                if (m != null && m.item != null && m.item.activeSelf && DG.Tweening.DOTween.IsTweening(m.item.transform)) cells.Add(m.getX() + "," + m.getY());
            return cells.Count == 0 ? "" : "pulsing: " + string.Join(" ", cells) + "\n";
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
