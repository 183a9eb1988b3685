// Stand-in for more of ActiproSoftware.Docking.Wpf, as the simple projects shell (part 156) uses it:
// a dock target (a tool window or the dock site) and attaching a tool window to one, which docks it
// beside the target (in the target's container, or in the dock site) and opens it there.
namespace ActiproSoftware.Windows.Controls.Docking
{
    /// <summary>Where a docking window can be attached: another window's container or a dock site.</summary>
    public interface IDockTarget
    {
    }

    public partial class DockSite : IDockTarget
    {
    }

    public partial class ToolWindow : IDockTarget
    {
        /// <summary>The target the window was last attached to (null until attached).</summary>
        public IDockTarget AttachTarget { get; private set; }

        /// <summary>Docks the window with the target (beside the tool window, or in the dock site) and opens it.</summary>
        public void Attach(IDockTarget target)
        {
            if (target == null || ReferenceEquals(target, this))
            {
                return;
            }

            AttachTarget = target;
            if (DockSite == null)
            {
                DockSite = target as DockSite ?? (target as ToolWindow)?.DockSite;
            }

            Open();
        }
    }
}
