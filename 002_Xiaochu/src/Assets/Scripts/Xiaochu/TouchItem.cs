using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// On a piece prefab: its selected and plain sprites, and the board cell object it belongs to.
    /// </summary>
    public class TouchItem : MonoBehaviour
    {
        public Sprite chosed;

        public Sprite unchosed;

        private QipanCell container;

        public void setContainer(QipanCell container)
        {
            this.container = container;
        }

        public QipanCell getContainer()
        {
            return container;
        }
    }
}
