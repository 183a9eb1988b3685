using System;
using Daldaren.Shared;

// Members of the wall entity contracts that the wood wall (part 204) calls: the weight of what it
// holds, the origin of a subassembly's dimensions and notes, and a hold-down's switch mask.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IExposesWeight
    {
        /// <summary>
        /// The weight of the entity as built (its material's weight over its size).
        /// </summary>
        float GetActualWeight();
    }

    public partial interface ICanBeCreatedInSubassemblyTemplate
    {
        /// <summary>
        /// Whether the entity was made from the other (a subassembly's copy of its template's
        /// dimension or note).
        /// </summary>
        bool WasCreatedFrom(ICanBeCreatedInSubassemblyTemplate other);
    }
}

namespace Daldaren.Entity
{
    public partial interface IHoldownWoodWallMember
    {
        /// <summary>
        /// The mask the hold-down is switched on and off by in the views.
        /// </summary>
        Mask SwitchMask { get; }
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface IGroupedTruss
    {
        /// <summary>
        /// The truss's entity type (labels are consolidated only within types the settings allow).
        /// </summary>
        Guid EntityTypeID { get; }
    }
}
