using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 加载消除资源: cell sprites from Resources/Sprites, pool prefabs from Resources/Prefabs/Pool.
    /// </summary>
    public class LoadXioachuResouce
    {
        public Sprite getSprite(string name)
        {
            return Resources.Load<Sprite>("Sprites/" + name);
        }

        public GameObject getResource(string name)
        {
            return Resources.Load("Prefabs/Pool/" + name) as GameObject;
        }
    }
}
