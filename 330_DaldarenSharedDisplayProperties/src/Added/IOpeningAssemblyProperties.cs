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
    /// The view of a framed opening's settings that a wall hands out for input and import (part
    /// 204's WoodWall.GetWallOpeningInputProperties, IOpeningAssembly): the settings it shows.
    /// </summary>
    public interface IDisplayOpeningAssemblyProperties
    {
        LormeNix.DisplayProperties.PropertiesBase ContainedProps { get; }
    }
}
