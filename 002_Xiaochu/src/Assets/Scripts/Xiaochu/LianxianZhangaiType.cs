namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 连线障碍类型: wooden or iron bar on a cell edge
    /// </summary>
    public enum LianxianZhangaiType
    {
        none, mutiao, tietiao
    }
}
