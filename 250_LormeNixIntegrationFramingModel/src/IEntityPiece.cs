using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Piece of a model entity with settable length and consolidation label.
    /// </summary>
    public interface IEntityPiece : IMember, IMemberPiece, IPiece
    {
        float Length { get; set; }
        string ConsolidatedMemberLabel { get; set; }
        IEnumerable<IThinningCut> ThinningCutList { get; }
        IConsiderList ConsiderList { get; set; }
        bool IsManuallyAddedWoodWallMember { get; set; }
        int Plies { get; }
        // IMember and IPiece both declare it (part 266 reads it through this interface).
        new IMaterial Material { get; }
    }
}
