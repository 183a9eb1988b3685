/*
 * Extends a wall with what a framed wood wall carries: height, first stud location and default
 * stud spacing and material, weight, type name, panelized and staggered stud flags, plies,
 * production notes, sheathing with its fastener sets, obstructions, its place in a stacking
 * bundle, and the trusses that connect to it.
 */
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.FramingModel
{
    public interface IWoodWall : IWall, IModelEntityItem, IEntityItem
    {
        float Height { get; }
        // Read by the job conversion (part 287).
        string LevelName { get; }
        float FirstStudLocation { get; }
        float Weight { get; }
        string WallTypeName { get; }
        bool IsPanelized { get; }
        string ProductionNotes { get; }
        int Plies { get; }
        bool ContainsStaggeredStuds { get; }
        float DefaultStudSpacing { get; }
        IMaterial DefaultStudMaterial { get; }
        bool IsSheathed { get; }
        IEnumerable<IFastenerSet> SheathingFasteners { get; }
        IEnumerable<IObstruction> Obstructions { get; }
        IStackedPanel PanelInStackingBundle { get; }
        IEnumerable<LormeNix.TrussBase.ConnectionDetails> ConnectingTrusses { get; }
    }
}
