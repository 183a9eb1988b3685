/*
 * Describes a part placed in a wood wall: its component type, edge hold-backs, overall width and
 * height, whether it was saved as an opening, its template library and item names, and its holes.
 */
using System.Collections.Generic;
using LormeNix.FabricatedItems;

namespace LormeNix.Integration.FramingModel
{
    public interface IWoodWallComponent : IModelEntityItem, IEntityItem
    {
        WoodWallComponentType ComponentType { get; }
        // Edge hold-backs of a sheathing zone, read by the job conversion (part 287).
        float BottomEdgeHoldBack { get; }
        float LeftEdgeHoldBack { get; }
        float RightEdgeHoldBack { get; }
        float TopEdgeHoldBack { get; }
        float OverallWidth { get; }
        float OverallHeight { get; }
        bool SavedAsOpening { get; }
        string TemplateLibraryName { get; }
        string TemplateLibraryItemName { get; }
        /// <summary>
        /// Exposed here only as a sequence. The class implementation keeps a writable list behind
        /// it.
        /// </summary>
        IEnumerable<IHole> Holes { get; }
    }
}
