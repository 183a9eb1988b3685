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
    }
}
