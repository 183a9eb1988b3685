using System;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DrawingPrimitives
{
    // What part 266's plan picture calls of a level's group.
    public partial class GroupPrimitive
    {
        public GroupPrimitive(string name, Guid id)
            : this(name, id, VisibilityCheckType.SimpleTest)
        {
        }

        /// <summary>
        /// The switch category the group is shown under.
        /// </summary>
        public SwitchCategory VisibilityCategory { get; set; }

        /// <summary>
        /// Whether the group draws a whole level.
        /// </summary>
        public bool IsLevelPrimitive { get; private set; }

        public void MarkAsLevelPrimitive()
        {
            IsLevelPrimitive = true;
        }

        /// <summary>
        /// Sets the group's mask to the switches of its primitives.
        /// </summary>
        public void SetMaskFromPrimitives()
        {
            Mask mask = Mask.Zero;
            foreach (Primitive primitive in Primitives)
                mask = mask | primitive.Mask;
            Mask = mask;
        }
    }
}
