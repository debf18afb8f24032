/// <summary>
/// 赠送: whether the gift pass has already given each kind.
/// </summary>
public class SkillManager
{
    public bool GetZengsongFlower { get; set; }
    public bool GetZengsongLeave { get; set; }
    public bool GetZengsongMush { get; set; }
    public bool GetZengsongStawberry { get; set; }
    public bool GetZengsongWater { get; set; }
}
