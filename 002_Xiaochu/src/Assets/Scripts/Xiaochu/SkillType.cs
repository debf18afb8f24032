namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 技能类型. The values 1, 2 and 4 are the shape codes of the blast chain headers.
    /// </summary>
    public enum SkillType
    {
        normal = 0, hengxiao = 1, zhongxiao = 2, kuoshan = 3, shizi = 4
    }
}
