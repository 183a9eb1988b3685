using System;
using System.Drawing;
using Daldaren.ServiceInterfaces;

// What part 020's switch tree and views read of the program's drawing data, the model's groups,
// hit tests and commands (written from part 020's callers; no part declares these members).
namespace Daldaren.Shared
{
    public partial class RuntimeDrawingData
    {
        public RuntimeDrawingData()
        {
        }

        /// <summary>
        /// A copy of another entry (its switches under it copied too), so that changing the copy
        /// leaves the program's entry as it is (the switch tree's saved state).
        /// </summary>
        public RuntimeDrawingData(RuntimeDrawingData source)
        {
            InvariantName = source.InvariantName;
            Mask = source.Mask;
            Color = source.Color;
            FillColor = source.FillColor;
            DashPattern = source.DashPattern == null ? null : (float[])source.DashPattern.Clone();
            LineScale = source.LineScale;
            LineWeight = source.LineWeight;
            CheckedStatus = source.CheckedStatus;
            SlaveMask = source.SlaveMask;
            Name = source.Name;
            Category = source.Category;
            SubCategory = source.SubCategory;
            NoSwitchMask = source.NoSwitchMask;
            PseudoLeafNode = source.PseudoLeafNode;
            HelpText = source.HelpText;
            RuntimeDrawingData[] subTypes = source.SubTypes ?? new RuntimeDrawingData[0];
            SubTypes = new RuntimeDrawingData[subTypes.Length];
            for (int i = 0; i < subTypes.Length; i++)
                SubTypes[i] = subTypes[i] == null ? null : new RuntimeDrawingData(subTypes[i]);
        }

        /// <summary>
        /// The name the switch tree shows for the entry (the color settings keep several names in
        /// it joined by '&amp;').
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The switch tree category the entry is shown under.
        /// </summary>
        public SwitchCategory Category { get; set; }

        /// <summary>
        /// The subcategory of the switch within its category.
        /// </summary>
        public SwitchSubCategory SubCategory { get; set; }

        /// <summary>
        /// The lines the switch's node does not switch (shown with it, whatever its state).
        /// </summary>
        public Mask NoSwitchMask { get; set; }

        /// <summary>
        /// Whether the switch tree shows the entry as a leaf though it has switches under it.
        /// </summary>
        public bool PseudoLeafNode { get; set; }

        /// <summary>
        /// The tool tip of the switch.
        /// </summary>
        public string HelpText { get; set; }
    }

    public partial class Command
    {
        /// <summary>
        /// The command's invariant description: its name and menu category, as
        /// "&lt;name&gt;…&lt;/name&gt;&lt;category&gt;…&lt;/category&gt;" (no category part for a command in
        /// no menu).
        /// </summary>
        public string Invariant
        {
            get
            {
                string text = "<name>" + (CommandName ?? string.Empty) + "</name>";
                if (MenuCategory != MenuCategories.None)
                    text += "<category>" + MenuCategory + "</category>";
                return text;
            }
        }

        /// <summary>
        /// The category of a command's invariant description, or null when it has none.
        /// </summary>
        public static string InvariantToCategory(string invariant)
        {
            if (string.IsNullOrEmpty(invariant))
                return null;
            const string open = "<category>", close = "</category>";
            int start = invariant.IndexOf(open, StringComparison.Ordinal);
            if (start < 0)
                return null;
            start += open.Length;
            int end = invariant.IndexOf(close, start, StringComparison.Ordinal);
            return end < 0 ? null : invariant.Substring(start, end - start);
        }

        /// <summary>
        /// The group the command is listed under in a context menu (commands of one group share a
        /// sub-menu), or null.
        /// </summary>
        public string ContextMenuGroupingType { get; set; }
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class GroupPrimitive
    {
        /// <summary>
        /// Where the group's node is sorted among its category's in the switch tree and job tree.
        /// </summary>
        public int VisibilitySortOrder { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial class HitTestDetail
    {
        /// <summary>
        /// The pick tolerance (world units) of the active view, which hit tests made without one
        /// of their own use.
        /// </summary>
        public static float CurrentTolerance { get; private set; }

        /// <summary>
        /// The mouse position (world units) in the active view.
        /// </summary>
        public static PointF CurrentMousePosition { get; private set; }

        /// <summary>
        /// Set by the active view when its pick tolerance changes.
        /// </summary>
        public static void InternalSetTolerance(float tolerance)
        {
            CurrentTolerance = tolerance;
        }

        /// <summary>
        /// Set by the active view as the mouse moves.
        /// </summary>
        public static void InternalSetMousePosition(PointF position)
        {
            CurrentMousePosition = position;
        }
    }
}
