/// <summary>
/// 道具: the board side of the props.
/// </summary>
public class DaojuManger
{
    public DaojuManger(XiaochuControler xiaochuControler)
    {
    }

    /// <summary>
    /// Checked every frame for pieces a hammer has blown away; no board code uses a prop, so there
    /// is nothing to do.
    /// </summary>
    public void decideHammerExpFalling()
    {
    }
}
