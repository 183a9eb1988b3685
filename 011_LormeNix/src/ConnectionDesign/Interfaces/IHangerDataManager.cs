namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// The hanger data a hanger is designed from (HangerDataManager, part 037). Callers cast it to that
    /// class.
    /// </summary>
    public interface IHangerDataManager
    {
    }
}
