using System;
using System.Collections.Generic;
using LormeNix.FabricatedItems;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Base for model items: pieces, attachments, design status and holes.
    /// </summary>
    public interface IModelEntityItem : IEntityItem
    {
        IEnumerable<IMemberPiece> MemberPieces { get; }
        Guid ApplicationCategoryId { get; }
        IEnumerable<IAttachable> AttachedObjects { get; }
        LormeNix.Defaults.SimpleDesignStatus SimpleDesignStatus { get; }
        TrussType.FabricatedType FabricatedType { get; set; }
        IEnumerable<IMemberHole> MemberHoles { get; set; }
        bool DesignByOthers { get; }
        /// <summary>
        /// The id of the fabricated item the model entity is (a copy's master is found by it).
        /// </summary>
        Guid ItemId { get; }
    }
}
