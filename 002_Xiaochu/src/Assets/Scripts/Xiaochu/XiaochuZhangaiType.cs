/*
 * Obstacle kinds on MiddleObject; caodui, value 0, is its default.
 */
namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 障碍小触类型
    /// </summary>
    public enum XiaochuZhangaiType
    {
        caodui, muxiang, mutong, guodongguai, guolao
    }
}
