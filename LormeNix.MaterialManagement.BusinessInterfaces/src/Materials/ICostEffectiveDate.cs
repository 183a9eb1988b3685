namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A date from which a set of material costs is in effect.
    /// </summary>
    public interface ICostEffectiveDate
    {
    }
}
