using System.Collections.Generic;

// A command step's tool window updates (part 088's auto-frame hands the plan window its roofscape
// image, clears it, and hands the property grid window its grid).
namespace Daldaren.Shared
{
    public partial class CommandStep
    {
        /// <summary>
        /// What the step's tool windows are to show, one update each.
        /// </summary>
        public ToolWindowUpdateCollection ToolWindows { get; } = new ToolWindowUpdateCollection();
    }

    /// <summary>
    /// A step's tool window updates.
    /// </summary>
    public partial class ToolWindowUpdateCollection : List<ToolWindowUpdate>
    {
        /// <summary>
        /// The one update the step hands on, in place of any before it.
        /// </summary>
        public void SetSingleToolUpdate(ToolWindowUpdate update)
        {
            Clear();
            Add(update);
        }
    }

    public partial class ToolWindowUpdate
    {
        /// <summary>
        /// An update that leaves the window empty (nothing drawn, no entity).
        /// </summary>
        public static ToolWindowUpdate EmptyInstance(ToolWindowTypes windowType)
        {
            return new ToolWindowUpdate(windowType, ToolWindowFlags.None, null, null);
        }
    }
}
