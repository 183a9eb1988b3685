using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Helpers over a grid view's group rows: the data rows under a group, their selection, and the group
    /// row's own expand button, which the suite's grids draw themselves (CustomDrawGroupRow) and toggle on a
    /// click (MouseDown/MouseUp, which tell the caller that the click was taken).
    /// </summary>
    public static class DevExpressUtilities
    {
        /// <summary>The view and row whose expand button took the last mouse down; its mouse up is taken too.</summary>
        private static LormeNixDevExGridView _buttonDownView;

        /// <summary>
        /// The data rows under a group row, at every level below it, in their order; a data row handle gives
        /// its own row.
        /// </summary>
        public static List<object> GetGroupChildren(LormeNixDevExGridView view, int groupRowHandle)
        {
            var rows = new List<object>();
            foreach (int rowHandle in GetGroupDataRowHandles(view, groupRowHandle))
            {
                rows.Add(view.GetRow(rowHandle));
            }
            return rows;
        }

        /// <summary>
        /// Adds the number of data rows under a group row, and how many of them are selected, to the counts.
        /// </summary>
        public static void GetGroupChildrenCount(LormeNixDevExGridView view, int groupRowHandle, ref int childCount, ref int selectedCount)
        {
            foreach (int rowHandle in GetGroupDataRowHandles(view, groupRowHandle))
            {
                childCount++;
                if (view.IsRowSelected(rowHandle))
                {
                    selectedCount++;
                }
            }
        }

        /// <summary>
        /// Selects every row under a group row: its sub-group rows and data rows.
        /// </summary>
        public static void SelectGroupChildren(LormeNixDevExGridView view, int groupRowHandle)
        {
            if (!view.IsGroupRow(groupRowHandle))
            {
                return;
            }
            view.BeginSelection();
            try
            {
                int count = view.GetChildRowCount(groupRowHandle);
                for (int i = 0; i < count; i++)
                {
                    int child = view.GetChildRowHandle(groupRowHandle, i);
                    view.SelectRow(child);
                    SelectGroupChildren(view, child);
                }
            }
            finally
            {
                view.EndSelection();
            }
        }

        private static IEnumerable<int> GetGroupDataRowHandles(LormeNixDevExGridView view, int rowHandle)
        {
            if (!view.IsGroupRow(rowHandle))
            {
                if (rowHandle >= 0)
                {
                    yield return rowHandle;
                }
                yield break;
            }
            int count = view.GetChildRowCount(rowHandle);
            for (int i = 0; i < count; i++)
            {
                foreach (int child in GetGroupDataRowHandles(view, view.GetChildRowHandle(rowHandle, i)))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// A left button going down on a group row's expand button expands or collapses the group; true when
        /// the click was taken so (the event is then handled).
        /// </summary>
        public static bool MouseDown(LormeNixDevExGridView view, LormeNixDevExDXMouseEventArgs args)
        {
            _buttonDownView = null;
            if (view == null || args.Button != MouseButtons.Left)
            {
                return false;
            }
            LormeNixDevExGridHitInfo hitInfo = view.CalcHitInfo(args.Location);
            if (!hitInfo.InGroupRow || hitInfo.HitTest != Enums.LormeNixDevExGridHitTest.RowGroupButton)
            {
                return false;
            }
            view.SetRowExpanded(hitInfo.RowHandle, !view.GetRowExpanded(hitInfo.RowHandle));
            _buttonDownView = view;
            args.Handled = true;
            return true;
        }

        /// <summary>
        /// The mouse up that ends a click MouseDown took is taken too; true then (the event is handled).
        /// </summary>
        public static bool MouseUp(LormeNixDevExGridView view, LormeNixDevExDXMouseEventArgs args)
        {
            if (view == null || _buttonDownView != view)
            {
                return false;
            }
            _buttonDownView = null;
            args.Handled = true;
            return true;
        }

        /// <summary>
        /// Draws a group row: its background in the row's appearance, the expand button (a plus or minus box)
        /// and the group text after it.
        /// </summary>
        public static void CustomDrawGroupRow(LormeNixDevExGridView view, LormeNixDevExGridGroupRowInfo info)
        {
            if (view == null || info == null)
            {
                return;
            }
            Graphics graphics = info.Graphics;
            Rectangle bounds = info.Bounds;
            Color back = info.Appearance.BackColor.IsEmpty ? SystemColors.Control : info.Appearance.BackColor;
            Color fore = info.Appearance.ForeColor.IsEmpty ? SystemColors.ControlText : info.Appearance.ForeColor;
            using (var backBrush = new SolidBrush(back))
            {
                graphics.FillRectangle(backBrush, bounds);
            }
            Rectangle button = info.ButtonBounds;
            using (var pen = new Pen(fore))
            {
                graphics.DrawRectangle(pen, button.X, button.Y, button.Width - 1, button.Height - 1);
                int midY = button.Y + button.Height / 2;
                int midX = button.X + button.Width / 2;
                graphics.DrawLine(pen, button.X + 2, midY, button.Right - 3, midY);
                if (!info.GroupExpanded)
                {
                    graphics.DrawLine(pen, midX, button.Y + 2, midX, button.Bottom - 3);
                }
            }
            Rectangle textBounds = Rectangle.FromLTRB(button.Right + 4, bounds.Top, bounds.Right, bounds.Bottom);
            TextRenderer.DrawText(graphics, info.GroupText ?? string.Empty, info.Appearance.Font ?? SystemFonts.DefaultFont, textBounds, fore,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
