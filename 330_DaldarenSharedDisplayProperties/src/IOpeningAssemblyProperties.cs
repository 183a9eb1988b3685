namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a framed opening as the common wall hands them on (part 320's
    /// OpeningAssemblyProperties for a wood wall). Its members come with their callers.
    /// </summary>
    public interface IOpeningAssemblyProperties
    {
    }
}
