using System.Collections.Generic;
using LormeNix.FabricatedItems;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Read-only view of a wall component; holes are given as a sequence.
    /// </summary>
    public interface IWoodWallComponent : IModelEntityItem, IEntityItem
    {
        WoodWallComponentType ComponentType { get; }
        float OverallWidth { get; }
        float OverallHeight { get; }
        bool SavedAsOpening { get; }
        string TemplateLibraryName { get; }
        string TemplateLibraryItemName { get; }
        IEnumerable<IHole> Holes { get; }
    }
}
