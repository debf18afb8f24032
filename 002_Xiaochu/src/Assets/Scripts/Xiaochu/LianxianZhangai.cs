/*
 * Wraps one edge bar for the board. The constructor keeps its scene object, its bar kind and its
 * remaining hit count, and passes the board to the base class. The accessors let callers read the
 * kind and read or rewrite the count.
 */
using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 连线障碍: a bar on a cell edge that a line cannot cross.
    /// </summary>
    public class LianxianZhangai : QipanCell
    {
        private GameObject item;

        private LianxianZhangaiType type;

        /// <summary>
        /// The number of hits still needed. setDestoryCount overwrites it as given, with no range
        /// check.
        /// </summary>
        private int destoryCount;

        public LianxianZhangai(GameObject item, LianxianZhangaiType type, Direction dir, int destoryCount, int i, int j, XiaochuControler xiaochuControler)
            : base(xiaochuControler)
        {
            this.item = item;
            this.type = type;
            this.destoryCount = destoryCount;
        }

        public GameObject getItem()
        {
            return item;
        }

        public LianxianZhangaiType getLianxianZhangaiType()
        {
            return type;
        }

        public int getDestoryCount()
        {
            return destoryCount;
        }

        public void setDestoryCount(int count)
        {
            destoryCount = count;
        }
    }
}
