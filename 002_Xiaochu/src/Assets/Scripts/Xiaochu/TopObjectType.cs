/*
 * Names double as sprite prefixes in changeImage, e.g. "maoqiu1".
 */
namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// 顶层物体类型
    /// </summary>
    public enum TopObjectType
    {
        none, maoqiu, bingzhao, zhizhuwang, fruitBsket
    }
}
