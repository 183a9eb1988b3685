using System;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// What the wood wall's components and headers give by default and the kinds of them override
// (the opening and subassembly their runtime resources, the outer stud assembly its plan checker
// grouping, the custom header its label place).
namespace Daldaren.Entity
{
    public abstract partial class WoodWallComponentEntity
    {
        /// <summary>The runtime resources the component needs (none).</summary>
        public virtual RuntimeResourceBuffer RegisterResources()
        {
            return new RuntimeResourceBuffer();
        }

        /// <summary>Whether the plan checker takes the component in (every component unless its kind says not).</summary>
        public virtual bool PlanCheckerInclude => true;

        /// <summary>The type the plan checker groups the component under (none: its own type).</summary>
        public virtual Type PlanCheckerCustomGroupType => null;
    }

    public abstract partial class HeaderBase
    {
        /// <summary>Where the header's label goes by default: where it stands.</summary>
        public virtual LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            return new LocationLabel(labelArg.Location);
        }

        /// <summary>The line along which the header's label may be moved (none).</summary>
        public virtual LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return null;
        }
    }
}
