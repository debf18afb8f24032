namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 底层物体类型
    /// </summary>
    public enum ButtomObjectType
    {
        none, zaoze
    }
}
