/*
 * Wraps what sits in one cell's middle layer. The constructor fixes the layer kind, the scene
 * object and the column and row. The piece kind, skill and obstacle kind are filled in afterwards
 * through the setters. Until those setters run, the getters return each enum's first value:
 * flower, normal and caodui.
 */
using UnityEngine;

namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 中间层物体: a piece, an obstacle, or an empty cell (item null, MiddleType.empty).
    /// </summary>
    public class MiddleObject : QipanCell
    {
        /// <summary>
        /// Public, so callers can replace or clear the scene object directly; the type fields have
        /// no such access.
        /// </summary>
        public GameObject item;

        /// <summary>
        /// Fixed at construction; this class has no setter for it.
        /// </summary>
        private MiddleType middleType;

        private XiaochuType xiaochuType;

        private SkillType skillType;

        private XiaochuZhangaiType zhangaiType;

        public MiddleObject(MiddleType middleType, GameObject item, XiaochuControler xiaochuControler, int column, int row)
            : base(xiaochuControler)
        {
            this.middleType = middleType;
            this.item = item;
            setX(column);
            setY(row);
        }

        public MiddleType getMiddleType()
        {
            return middleType;
        }

        public XiaochuType getXiaochuType()
        {
            return xiaochuType;
        }

        public SkillType getSkillType()
        {
            return skillType;
        }

        /// <summary>
        /// Kind and skill are written together, so a plain piece is stored as its kind paired with
        /// SkillType.normal.
        /// </summary>
        public void setXiaochuType(XiaochuType xiaochuType, SkillType skillType)
        {
            this.xiaochuType = xiaochuType;
            this.skillType = skillType;
        }

        public void setZhangaiType(XiaochuZhangaiType type)
        {
            zhangaiType = type;
        }

        public XiaochuZhangaiType getZhangaiType()
        {
            return zhangaiType;
        }
    }
}
