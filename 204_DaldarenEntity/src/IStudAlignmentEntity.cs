using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties.StudAlignment;
using Daldaren.ServiceInterfaces;
using System;

namespace Daldaren.Entity
{
    /// <summary>
    /// An interface designed to track stud alignments.  
    /// </summary>
    public interface IStudAlignmentEntity : IEntity
    {
        LineEq AlignmentLine { get; }
        StudAlignmentGroup AlignmentGroup { get; set; }
        bool Hidden { get; set; }

        /// <summary>
        /// Tests whether the given selectable is linked to this alignment.
        /// </summary>
        bool IsLinkedToEntity(ISelectable ent);

        /// <summary>
        /// Align and UnAlign each act on one wall, so the wall being changed must be passed.
        /// </summary>
        void Align(IWoodWall wall);
        void UnAlign(IWoodWall wall);

        void ChangeLinkType(StudAlignmentLineLinkType linkType);

        void Rename(string newName);

        /// <summary>
        /// The referenced entity - for WallComponent, wall component property on self.
        /// For truss-interconnections, the truss component.
        /// </summary>
        IEntity ReferencedEntity { get; }

        bool IsPastedAlignment { get; set; }
        /// <summary>
        /// WallID is typed as Enum, so callers must cast it to the concrete enum they expect.
        /// </summary>
        Enum WallID { get; }
        bool AcceptsAutoAlignment { get; }
    }


}
