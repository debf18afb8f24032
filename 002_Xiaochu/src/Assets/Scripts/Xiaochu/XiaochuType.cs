namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 小触类型. The five plain kinds are 0 to 4 (flower is 0, as the blast tests read it).
    /// </summary>
    public enum XiaochuType
    {
        flower, leaf, waterDrop, stawberry, mush, demo, bomb, present
    }
}
