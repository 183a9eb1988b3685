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

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class TextField
    {
        /// <summary>
        /// Whether the field is shown emphasized (bold) in the truss synchronization list.
        /// </summary>
        public bool Emphasized { get; set; }
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    using System.Drawing.Drawing2D;

    public static partial class DrawingUtilities
    {
        /// <summary>
        /// A copy of the bitmap drawn to the size (high quality), for the buttons and widgets of
        /// part 020's home and file views; null for no bitmap.
        /// </summary>
        public static Bitmap ScaleBitmap(Bitmap bitmap, Size size)
        {
            if (bitmap == null)
                return null;
            var scaled = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(scaled))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.DrawImage(bitmap, new Rectangle(Point.Empty, size));
            }
            return scaled;
        }
    }
}

namespace Daldaren.Shared
{
    using System.Collections.Generic;

    public static class CommandParameterLookups
    {
        /// <summary>
        /// The parameter the command offers under the name, whatever its case; false when it offers
        /// none of that name.
        /// </summary>
        public static bool TryGetParam(this Dictionary<string, CommandParameterDefinition> definitions, string name, out CommandParameterDefinition parameter)
        {
            parameter = null;
            if (definitions == null || name == null)
                return false;
            if (definitions.TryGetValue(name, out parameter))
                return true;
            foreach (KeyValuePair<string, CommandParameterDefinition> pair in definitions)
            {
                if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    parameter = pair.Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives the command the value under the parameter's name (taken after those given before).
        /// </summary>
        public static void Push(this UserCommandParameters parameters, string name, object value)
        {
            parameters.Push(new UserCommandParameter(name, value));
        }
    }

    public static class ModelDataGroupNames
    {
        /// <summary>
        /// The group's name as the search-and-view shows it: the words of its name, each capitalised
        /// ("LinearFraming" is "Linear Framing", "CONNECTOR_ASSEMBLY" is "Connector Assembly").
        /// </summary>
        public static string GetDisplayName(this ModelDataGroup group)
        {
            string name = group.ToString();
            var words = new List<string>();
            var word = new System.Text.StringBuilder();
            bool allCaps = name.ToUpperInvariant() == name;
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                bool boundary = c == '_' || (!allCaps && char.IsUpper(c) && word.Length > 0 && (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]))));
                if (boundary && word.Length > 0)
                {
                    words.Add(word.ToString());
                    word.Clear();
                }
                if (c != '_')
                    word.Append(c);
            }
            if (word.Length > 0)
                words.Add(word.ToString());
            for (int i = 0; i < words.Count; i++)
            {
                string w = words[i];
                words[i] = w.ToUpperInvariant() == w && w.Length > 1 ? char.ToUpperInvariant(w[0]) + w.Substring(1).ToLowerInvariant() : w;
            }
            return string.Join(" ", words);
        }
    }
}

namespace Daldaren.Shared
{
    using Daldaren.Interfaces;

    public partial class ViewUpdate
    {
        /// <summary>
        /// A view change for the router's view of the entity (part 020's file view opens the first
        /// entity of a view type).
        /// </summary>
        public ViewUpdate(IViewRouter router, ActionType action, ViewType viewType, object entity)
            : this(router, action, viewType)
        {
            Entity = entity;
        }

        /// <summary>
        /// The entity the view shows (null: the router's viewed entity).
        /// </summary>
        public object Entity { get; }
    }
}

namespace Daldaren.UI
{
    using System.Windows.Forms;

    public partial class EntityListOptions
    {
        public EntityListOptions()
        {
        }

        /// <summary>
        /// The layout the list view shows now: each of its columns, in its display order, with its
        /// header, width and whether it is shown (a column of no width is hidden).
        /// </summary>
        public EntityListOptions(ListView listView)
        {
            if (listView == null)
                return;
            foreach (ColumnHeader header in listView.Columns)
            {
                ColumnsData.Add(new EntityListColumn
                {
                    ColumnIndex = header.Index,
                    ColumnOrder = header.DisplayIndex,
                    ColumnHeader = header.Text,
                    ColumnWidth = header.Width,
                    ColumnVisibility = header.Width > 0
                });
            }
        }
    }
}

namespace Daldaren.Interfaces
{
    public partial class ProgressBarIncrementor
    {
        /// <summary>
        /// The progress of a task of maximum steps, stepped step at a time, shown by the tool (a
        /// window with a progress bar).
        /// </summary>
        public ProgressBarIncrementor(int maximum, int step, Daldaren.Shared.IProgressBarTool tool)
            : this(maximum, step)
        {
            Owner = tool;
        }
    }
}

namespace Daldaren.Shared
{
    /// <summary>
    /// A command started from a cell of a model data grid that opens with the properties grid on a
    /// property of its own (the cell's column names it).
    /// </summary>
    [Serializable]
    public class PropertyGridHintCommand : Command
    {
        public PropertyGridHintCommand()
        {
        }

        public PropertyGridHintCommand(CommandDefinition definition, ViewType validViews, MenuCategories menuCategory, BarCategories barCategory)
            : base(definition, validViews, menuCategory, barCategory)
        {
        }

        /// <summary>
        /// The property the command's properties grid shows first (null: the grid's usual first).
        /// </summary>
        public string PropertyGridHint { get; set; }
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    public static partial class DrawingUtilities
    {
        /// <summary>
        /// The rectangle grown about its centre by the factor, then by the margins (part 020's
        /// bubble form zooms to a selection so). An empty rectangle stays empty.
        /// </summary>
        public static RectangleF ScaleBounds(RectangleF bounds, float factor, SizeF margins)
        {
            if (bounds.IsEmpty)
                return bounds;
            float width = Math.Abs(bounds.Width) * factor + margins.Width;
            float height = Math.Abs(bounds.Height) * factor + margins.Height;
            float centerX = bounds.X + bounds.Width / 2;
            float centerY = bounds.Y + bounds.Height / 2;
            return new RectangleF(centerX - width / 2, centerY - height / 2, width, height);
        }
    }

    public static class CubeFRectangles
    {
        /// <summary>
        /// The box seen from above: its plan rectangle (empty for an empty box).
        /// </summary>
        public static RectangleF Get2DRectangle(this CubeF bounds)
        {
            return bounds.IsEmpty ? RectangleF.Empty : bounds.ToRectangle();
        }
    }
}

namespace Daldaren.Interfaces
{
    using Daldaren.Shared;

    public static class UserInputCommands
    {
        /// <summary>
        /// The command the handler runs now, found among its own commands by its current command
        /// id; null when it runs none or does not list its commands (a local command handler lists
        /// them).
        /// </summary>
        public static Command GetCurrentCommand(this IUserInput handler)
        {
            if (handler == null || !handler.HasActiveCommand())
                return null;
            var localHandler = handler as LocalCommandHandlerBase;
            return localHandler == null ? null : localHandler.AllValidCommands.FindID(handler.GetCurrentCommandID());
        }
    }
}

namespace Daldaren.Shared
{
    public partial class ViewDetails
    {
        /// <summary>
        /// The type name of the entity the view shows (the search-and-view keeps a filter per view
        /// type and type of entity).
        /// </summary>
        public string ObjectTypeName { get; set; }
    }
}
