namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 中间层物体类型; empty is a cell with no piece, which falling fills.
    /// </summary>
    public enum MiddleType
    {
        xiaochuObject, zhangai, empty
    }
}
