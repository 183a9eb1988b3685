namespace Daldaren.Entity
{
    /// <summary>
    /// Which of two kinds of wall that meet at a corner gives way to the other; the wood wall gives
    /// way to every other kind.
    /// </summary>
    public enum WallTypeCorneringPriority
    {
        Lowest = 0
    }
}
