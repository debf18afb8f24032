namespace Assets.Scripts.Xiaochu
{
    /// <summary>
    /// shu is a vertical edge (between two columns), heng a horizontal one (between two rows).
    /// </summary>
    public enum Direction
    {
        none, shu, heng
    }
}
