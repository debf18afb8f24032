/*
 * Holds one bottom-layer board cell: its ButtomObjectType, the GameObject drawn for it, how many
 * hits remove it and its tile type, each read and written through plain getters and setters.
 */
using UnityEngine;


namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 底部物体类型
    /// </summary>
    public class ButtomObject : QipanCell
    {
        private ButtomObjectType buttomType;

        public GameObject item;

        //消除需要的次数
        private int destoryCount;
        //地格类型
        private DataManager.TiledType tiledType;

        /// <summary>
        /// A null gameObject leaves item null; destoryCount stays 0 and tiledType keeps its default
        /// until their setters run.
        /// </summary>
        public ButtomObject(GameObject gameObject, ButtomObjectType type, XiaochuControler xiaochuController)
            : base(xiaochuController)
        {
            if (gameObject != null)
            {
                item = gameObject;
            }

            buttomType = type;
        }
        public ButtomObjectType getButtomType()
        {
            return buttomType;
        }

        public GameObject getItem()
        {
            return item;
        }


        public void setButtomType(ButtomObjectType type)
        {
            buttomType = type;
        }

        public void setDestoryCount(int count)
        {
            destoryCount = count;
        }

        public int getDestoryCount()
        {
            return destoryCount;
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
