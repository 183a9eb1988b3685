using System;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// Members of the entity contracts that the wood wall's entities (part 204) and the holdowns call
// on any entity: it knows the view it was made in and its level's bottom, and copies itself; a
// drawn object keeps what it last drew. EntityBase holds them all.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IEntity : ICloneable
    {
        /// <summary>
        /// The view the entity was made in (its sub-entities made in another view are left alone
        /// when it is moved in this one).
        /// </summary>
        ViewType ViewTypeCreatedIn { get; set; }

        /// <summary>
        /// The elevation the entity's bottom stands at (a level's: its bottom elevation).
        /// </summary>
        float EntityBottomElevation { get; }
    }

    public partial interface IDraw
    {
        /// <summary>
        /// The primitives last drawn for the object, one buffer per view (hit tests read them).
        /// </summary>
        LastDrawnPrimitiveBuffers LastDrawnPrimitives { get; }
    }

    /// <summary>
    /// A level is made in plan.
    /// </summary>
    public partial class BribeLio
    {
        public ViewType ViewTypeCreatedIn { get; set; } = ViewType.Plan;

        /// <summary>
        /// A copy of the level: its settings and elevation, holding none of its entities (they
        /// belong to this level).
        /// </summary>
        public object Clone()
        {
            BribeLio copy = new BribeLio();
            copy.Name = Name;
            copy.EntityBottomElevation = EntityBottomElevation;
            return copy;
        }
    }
}
