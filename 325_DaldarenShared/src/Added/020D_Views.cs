using System;
using System.Drawing;

// What part 020's views, trees and tool windows (BaseView, JobTreeView, MemberProfile,
// LormeNixTabStrip, SnVGroupControl) ask of Shared.dll: a command step's grid and tool window
// state, a tool window's update details, the router's entity information by id and input mode,
// the portal's step, abort, shortcut and view change members. Written from their callers; no
// part declares them.
namespace Daldaren.Shared
{
    public partial class CommandStep
    {
        /// <summary>
        /// Whether a step asked the user through the modeless properties pane, and whether it still
        /// waits for the answer (the view keeps the pane's style for a step that waits).
        /// </summary>
        public enum QueryUserResults
        {
            NotUsed,
            Waiting
        }

        /// <summary>
        /// The step's query of the user through the properties pane (NotUsed when it asks nothing).
        /// </summary>
        public QueryUserResults QueryResults { get; set; } = QueryUserResults.NotUsed;

        /// <summary>
        /// Whether a step put its modeless grid into the properties pane (a later step without one
        /// clears the pane once).
        /// </summary>
        public bool ModelessGridWasSet { get; set; }

        /// <summary>
        /// Whether the step asks the program to update its commands' states.
        /// </summary>
        public bool DoUIUpdates { get; set; }

        /// <summary>
        /// Whether the step hands its tool windows any update.
        /// </summary>
        public bool HasToolWindows
        {
            get { return ToolWindows.Count > 0; }
        }
    }

    public partial class ToolWindowUpdate
    {
        /// <summary>
        /// How the window shows the update (the flags it was made with).
        /// </summary>
        public ToolWindowFlags DisplayFlags
        {
            get { return Flags; }
        }

        /// <summary>
        /// The text the window shows beside its drawing (lines parted by '\n'), or null.
        /// </summary>
        public string DisplayInformation { get; set; }

        /// <summary>
        /// The view the primitives were drawn for (selections made in the window are for it).
        /// </summary>
        public ViewType ViewType { get; set; }

        /// <summary>
        /// The world area the window zooms to (empty: the window keeps its zoom).
        /// </summary>
        public RectangleF ZoomRect { get; set; } = RectangleF.Empty;
    }

    /// <summary>
    /// A modeless dialog that may refuse to be aborted (the main window's pop-up dialog of a step).
    /// </summary>
    public interface IPropertyFormEx : IPropertyForm
    {
        /// <summary>
        /// Whether the command of the dialog may be aborted now.
        /// </summary>
        bool CanAbort { get; }
    }

    /// <summary>
    /// The active view is about to change (the tab strip asks before it switches): what is shown now
    /// and what is to be shown; Cancel keeps the current view.
    /// </summary>
    public class ViewChangingEventArgs : ViewChangedEventArgs
    {
        public ViewChangingEventArgs(ViewDetails prevDetails, ViewDetails currDetails)
            : base(prevDetails, currDetails)
        {
        }

        /// <summary>
        /// Set by a handler that refuses the change.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Whether the view to be shown belongs to another job than the one shown now.
        /// </summary>
        public bool IsJobDifferent
        {
            get
            {
                if (PrevDetails == null || CurrDetails == null)
                    return PrevDetails != CurrDetails;
                return PrevDetails.JobID != CurrDetails.JobID;
            }
        }
    }

    public partial class ViewDetails
    {
        /// <summary>
        /// The job whose view it is (empty for no view).
        /// </summary>
        public Guid JobID { get; set; }
    }
}

namespace Daldaren.Interfaces
{
    using Daldaren.Shared;

    public partial interface IViewRouter
    {
        /// <summary>
        /// What the program shows about the entity of the id (the job tree's hover pop-up).
        /// </summary>
        EntityInfo GetEntityInfo(Guid entityID);

        /// <summary>
        /// The input mode of the router's running command (the program's mode follows the active
        /// view's).
        /// </summary>
        LormeNix.Settings.InputMode CurrentInputMode { get; }
    }

    public partial interface IUserInput
    {
        /// <summary>
        /// The help page of the handler's running command.
        /// </summary>
        string HelpTopicName { get; }
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    using System.Collections.Generic;

    public partial class GroupPrimitive
    {
        /// <summary>
        /// Whether the entity's node is shown emphasized (bold) in the job tree.
        /// </summary>
        public bool Emphasized { get; set; }

        /// <summary>
        /// How the job tree sorts the nodes under the entity's node (null: in the order added).
        /// </summary>
        public IComparer<JobTreeNodeData> ChildNodeComparer { get; set; }
    }
}

namespace Daldaren.Shared
{
    public partial class TextField
    {
        /// <summary>
        /// Whether the field is shown emphasized (bold) in the truss synchronization list.
        /// </summary>
        public bool Emphasized { get; set; }
    }
}
