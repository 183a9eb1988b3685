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

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A framed opening's settings as the grid shows them (part 320's display of
    /// OpeningAssemblyProperties): the settings it edits.
    /// </summary>
    public interface IDisplayOpeningAssemblyProperties
    {
        IOpeningAssemblyProperties ContainedProps { get; }
    }
}
