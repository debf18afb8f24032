/*
 * Builds a Bingzhao top-layer object: the base takes type, item, destroy count and controller;
 * then tile type, column, row and top type are set, and the item's TouchItem, if it has one, is
 * pointed back at this object.
 */
using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 冰罩物体类型
    /// </summary>
    public class Bingzhao : TopObject
    {
        public Bingzhao(int column, int row, GameObject item, XiaochuControler xiaochuControler
        , TopObjectType topType, int destoryCount, DataManager.TiledType tileType)
            : base(topType, item, destoryCount, xiaochuControler)
        {
            setTiledType(tileType);
            setX(column);
            setY(row);
            setTopType(topType);
            if (item != null && item.GetComponent<TouchItem>() != null) { item.GetComponent<TouchItem>().setContainer(this); }

        }
    }
}
