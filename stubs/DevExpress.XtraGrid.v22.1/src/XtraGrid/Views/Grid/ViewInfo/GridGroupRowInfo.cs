// Stand-in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo (DevExpress.XtraGrid.v22.1): a group row of a grid view: its column, value and text, expand button and check box.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Paint;
using DevExpress.LookAndFeel;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridGroupRowInfo : GridRowInfo
    {
        public GridGroupRowInfo()
        {
            IsGroupRow = true;
        }

        public GridColumn Column { get; set; }

        public object EditValue { get; set; }

        public string GroupText { get; set; } = string.Empty;

        public string GroupValueText { get; set; } = string.Empty;

        public bool GroupExpanded { get; set; }

        public bool IsGroupRowExpanded => GroupExpanded;

        public bool DrawMoreIcons { get; set; }

        public Rectangle ButtonBounds { get; set; }

        public AppearanceObject AppearanceGroupButton { get; } = new AppearanceObject();

        public EditorGroupRowArgs EditorInfo { get; private set; }

        public GroupRowCheckboxSelectorInfoArgs SelectorInfo { get; set; } = new GroupRowCheckboxSelectorInfoArgs();

        public ObjectPainter SelectorPainter { get; } = new ObjectPainter();

        public void CreateEditorInfo(Rectangle bounds, Color foreColor)
        {
            EditorInfo = new EditorGroupRowArgs { Bounds = bounds, ForeColor = foreColor, EditValue = EditValue, Cache = Cache, Appearance = Appearance };
        }

        public ObjectPainter CreatePainter() => new GridGroupRowPainter(null);

        public override void OffsetContent(int x, int y)
        {
            base.OffsetContent(x, y);
            DataBounds = new Rectangle(DataBounds.X + x, DataBounds.Y + y, DataBounds.Width, DataBounds.Height);
            ButtonBounds = new Rectangle(ButtonBounds.X + x, ButtonBounds.Y + y, ButtonBounds.Width, ButtonBounds.Height);
        }

        public void SetSelectorStateDirty()
        {
            if (SelectorInfo != null)
                SelectorInfo.IsDirty = true;
        }

        public void UpdateSelectorState()
        {
            if (SelectorInfo != null)
            {
                SelectorInfo.IsDirty = false;
                SelectorInfo.State = RowState.HasFlag(GridRowCellState.Selected) ? ObjectState.Selected : ObjectState.Normal;
            }
        }
    }
}
