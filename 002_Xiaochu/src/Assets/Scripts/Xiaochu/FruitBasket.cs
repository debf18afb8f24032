using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 果筐: a cover that holds a number of fruits; the number is shown on its children num1..num3.
    /// TextNum is the number shown; the destory count is what a line through it must reach.
    /// </summary>
    public class FruitBasket : TopObject
    {
        private int preDestoryCount;

        public int TextNum { get; set; }

        public FruitBasket(int column, int row, GameObject item, XiaochuControler xiaochuControler,
            TopObjectType topType, int destoryCount, DataManager.TiledType tileType)
            : base(topType, item, destoryCount, xiaochuControler)
        {
            setTiledType(tileType);
            setX(column);
            setY(row);
            TextNum = destoryCount;
            preDestoryCount = destoryCount;
        }

        public void setPreDestoryCount(int count)
        {
            preDestoryCount = count;
        }
    }
}
