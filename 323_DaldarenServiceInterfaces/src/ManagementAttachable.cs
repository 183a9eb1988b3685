using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What the management export (part 185's attachables) reads of a piece attached to its
    /// parent: the parent, the piece's kind and material, and how it is fixed.
    /// </summary>
    public partial interface IManagementAttachable
    {
        /// <summary>The ID of the entity the piece is attached to (Guid.Empty when it has none).</summary>
        Guid ParentID { get; }

        /// <summary>The piece's member kind (None when it has no kind of its own).</summary>
        LormeNix.EntityTypes.EntityTypeMember EntityTypeMember { get; }

        /// <summary>The application category the piece's material is listed under.</summary>
        Daldaren.Materials.MaterialApplicationCategory MaterialApplicationCategory { get; }

        /// <summary>The ID of the piece's material (Guid.Empty when it has none).</summary>
        Guid MaterialID { get; }

        /// <summary>Whether the piece is fitted to its parent in the factory (not shipped loose).</summary>
        bool IsAttached { get; }

        /// <summary>Whether the piece is fixed by nailing.</summary>
        bool IsNailed { get; }

        /// <summary>Whether only the piece's fasteners are supplied (its category is fasteners).</summary>
        bool IsFastenerOnly { get; }
    }
}
