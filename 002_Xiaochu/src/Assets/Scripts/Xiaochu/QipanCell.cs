namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 棋盘格子: what every layer object on a cell shares, its board and its column (x) and row (y).
    /// </summary>
    public class QipanCell
    {
        public XiaochuControler xiaochuControler;

        private int x;

        private int y;
        //地格类型
        private DataManager.TiledType tiledType;

        public QipanCell(XiaochuControler xiaochuControler)
        {
            this.xiaochuControler = xiaochuControler;
        }

        public int getX()
        {
            return x;
        }

        public int getY()
        {
            return y;
        }

        public void setX(int x)
        {
            this.x = x;
        }

        public void setY(int y)
        {
            this.y = y;
        }

        public int getXIndex()
        {
            return x;
        }

        public int getYIndex()
        {
            return y;
        }

        public void setTiledType(DataManager.TiledType type)
        {
            tiledType = type;
        }

        public DataManager.TiledType getTileType()
        {
            return tiledType;
        }
    }
}
