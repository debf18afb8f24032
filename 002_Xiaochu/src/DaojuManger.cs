/// <summary>
/// 道具: the board side of the props.
/// </summary>
public class DaojuManger
{
    private XiaochuControler xiaochuControler;

    public DaojuManger(XiaochuControler xiaochuControler)
    {
        this.xiaochuControler = xiaochuControler;
    }

    /// <summary>
    /// Checked every frame for pieces a hammer has blown away. No code uses the hammer on the
    /// board yet, so nothing ever waits here.
    /// </summary>
    public void decideHammerExpFalling()
    {
    }
}
