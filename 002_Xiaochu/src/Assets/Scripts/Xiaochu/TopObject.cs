using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 顶层物体: the cover over a cell (maoqiu, bingzhao, zhizhuwang, fruitBsket), or none.
    /// </summary>
    public class TopObject : QipanCell
    {
        public GameObject item;

        private TopObjectType topType;

        //消除需要的次数
        private int destoryCount;

        public TopObject(TopObjectType type, GameObject item, int destoryCount, XiaochuControler xiaochuControler)
            : base(xiaochuControler)
        {
            topType = type;
            this.item = item;
            this.destoryCount = destoryCount;
        }

        public TopObjectType getTopObjectType()
        {
            return topType;
        }

        public void setTopType(TopObjectType type)
        {
            topType = type;
        }

        public int getDestoryCount()
        {
            return destoryCount;
        }

        public void setDestoryCount(int count)
        {
            destoryCount = count;
        }

        /// <summary>
        /// As Zaoze does: the sprite is the type name plus the count left, e.g. "zhizhuwang2".
        /// </summary>
        public void changeImage(int count, TopObjectType type)
        {
            if (count > 0)
            {
                item.GetComponent<SpriteRenderer>().sprite = xiaochuControler.getXiaochuResouce().getSprite(type.ToString() + count);
            }
        }
    }
}
