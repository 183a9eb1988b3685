using System;

namespace Daldaren.Shared.DrawingPrimitives
{
    public abstract partial class Primitive
    {
        /// <summary>
        /// Whether the primitive goes into print-outs and exports; true unless turned off.
        /// </summary>
        public bool IsPrintable { get; set; } = true;

        /// <summary>
        /// Whether the primitive was marked invalid and is left out of exports.
        /// </summary>
        public bool IsFlaggedInvalid { get; set; }
    }

    public partial class GroupPrimitive
    {
        /// <summary>
        /// The group's name (its entity's label).
        /// </summary>
        public string Text
        {
            get { return Name; }
        }

        /// <summary>
        /// The id of the entity the group draws.
        /// </summary>
        public Guid EntityID
        {
            get { return ID; }
        }
    }
}
