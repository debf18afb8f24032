using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 爆炸范围标记: the pooled marker shown on a cell a blast will clear.
    /// </summary>
    public class ExpCircle
    {
        private GameObject item;

        public ExpCircle(GameObject item)
        {
            this.item = item;
        }

        public GameObject getItem()
        {
            return item;
        }
    }
}
