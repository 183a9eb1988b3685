using System;
using System.Linq;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.EntityTypes;

// What the management export (part 185) reads of the wall's attached pieces (IManagementAttachable):
// the strip brace, the stud tie, the metal tie plate and the sheet.
namespace Daldaren.Entity
{
    public partial class StripBraceMember
    {
        /// <summary>The entity the brace is placed in (its wall).</summary>
        public Guid ParentID => FindParent<IEntity>()?.ID ?? Guid.Empty;

        /// <summary>A strip brace has no member kind of its own.</summary>
        public EntityTypeMember EntityTypeMember => EntityTypeMember.None;

        public MaterialApplicationCategory MaterialApplicationCategory => MaterialApplicationCategory.Bracing;

        public Guid MaterialID => StripMaterial?.ID ?? Guid.Empty;

        /// <summary>Fitted on the panel unless it is set loose.</summary>
        public bool IsAttached => properties.Attachment != Attachment.Loose;

        public bool IsNailed => properties.Attachment == Attachment.Nail;

        public bool IsFastenerOnly => MaterialApplicationCategory == MaterialApplicationCategory.Fasteners;
    }

    public partial class StudTieMember
    {
        /// <summary>The member the tie is placed on, else the entity it is placed in.</summary>
        public Guid ParentID => locationEntity?.ID ?? FindParent<IEntity>()?.ID ?? Guid.Empty;

        public EntityTypeMember EntityTypeMember => EntityTypeMember.StudTie;

        public MaterialApplicationCategory MaterialApplicationCategory => MaterialApplicationCategory.FramingConnectors;

        public Guid MaterialID => StudTieMaterial?.ID ?? Guid.Empty;

        /// <summary>Fitted on the panel unless it is set loose.</summary>
        public bool IsAttached => properties.Attachment != Attachment.Loose;

        public bool IsNailed => properties.Attachment == Attachment.Nail;

        public bool IsFastenerOnly => MaterialApplicationCategory == MaterialApplicationCategory.Fasteners;
    }

    public partial class MetalTiePlateMember
    {
        /// <summary>The wall member the plate is fixed to, else the entity it is placed in.</summary>
        public Guid ParentID => parentMember?.ID ?? FindParent<IEntity>()?.ID ?? Guid.Empty;

        /// <summary>A tie plate has no member kind of its own.</summary>
        public EntityTypeMember EntityTypeMember => EntityTypeMember.None;

        public MaterialApplicationCategory MaterialApplicationCategory => MaterialApplicationCategory.FramingConnectors;

        public Guid MaterialID => PlateMaterial?.ID ?? Guid.Empty;

        /// <summary>Fitted in the factory when it is on a wall member.</summary>
        public bool IsAttached => parentMember != null;

        /// <summary>Nailed on when it is applied to a face of its plates.</summary>
        public bool IsNailed => properties != null && properties.Application != PlateFaceApplication.None;

        public bool IsFastenerOnly => MaterialApplicationCategory == MaterialApplicationCategory.Fasteners;
    }
}

namespace Daldaren.Entity.SheetZones
{
    public partial class SheetMember
    {
        /// <summary>The entity the sheet is placed in (its wall).</summary>
        public Guid ParentID => ParentWall?.ID ?? FindParent<IEntity>()?.ID ?? Guid.Empty;

        /// <summary>The sheet's member kind as the framing model names it.</summary>
        public EntityTypeMember EntityTypeMember => EntityMemberType;

        public MaterialApplicationCategory MaterialApplicationCategory => MaterialApplicationCategory.Sheathing;

        public Guid MaterialID => SheetMaterial?.ID ?? Guid.Empty;

        /// <summary>Fitted on the panel unless it is a loose member.</summary>
        public bool IsAttached => !IsLooseMember;

        /// <summary>Nailed when it has nailing lines.</summary>
        public bool IsNailed => NailingLines != null && NailingLines.Any();

        public bool IsFastenerOnly => MaterialApplicationCategory == MaterialApplicationCategory.Fasteners;
    }
}
