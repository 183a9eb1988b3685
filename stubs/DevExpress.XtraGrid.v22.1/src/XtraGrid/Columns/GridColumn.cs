// Stand-in for DevExpress.XtraGrid.Columns.GridColumn (DevExpress.XtraGrid.v22.1): a column of a grid view: the field it shows (or the kind of value it holds unbound), its caption, editor, format and options.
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

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private bool _visible;
        private int _visibleIndex = -1;

        public string Name { get; set; } = string.Empty;

        public string FieldName { get; set; } = string.Empty;

        public string Caption { get; set; } = string.Empty;

        public string ToolTip { get; set; } = string.Empty;

        public object Tag { get; set; }

        public int Width { get; set; } = 75;

        public int MinWidth { get; set; } = 20;

        /// <summary>Bound: the column shows its field; else the view's CustomUnboundColumnData gives and takes its values.</summary>
        public UnboundColumnType UnboundType { get; set; }

        public ShowButtonModeEnum ShowButtonMode { get; set; }

        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                if (value && _visibleIndex < 0)
                    _visibleIndex = View?.Columns.Count(c => c.Visible && c != this) ?? 0;
                if (!value)
                    _visibleIndex = -1;
                View?.OnColumnsChanged();
            }
        }

        /// <summary>The column's place among the view's visible columns, counted from 0 in the order of the indexes they were given (-1 when hidden).</summary>
        public int VisibleIndex
        {
            get => _visible && View != null ? View.Columns.Where(c => c._visible).OrderBy(c => c._visibleIndex).ToList().IndexOf(this) : _visibleIndex;
            set
            {
                _visibleIndex = value;
                _visible = value >= 0;
                View?.OnColumnsChanged();
            }
        }

        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;

        public int ColumnHandle => AbsoluteIndex;

        public ColumnView View { get; internal set; }

        /// <summary>The type of the field, read from the view's rows.</summary>
        public Type ColumnType
        {
            get
            {
                object row = View?.GetRow(0);
                PropertyDescriptor property = row == null ? null : TypeDescriptor.GetProperties(row).Find(FieldName, true);
                return property?.PropertyType ?? typeof(object);
            }
        }

        public RepositoryItem ColumnEdit { get; set; }

        /// <summary>The editor of the column's cells: its own, or a text editor.</summary>
        public RepositoryItem RealColumnEdit => ColumnEdit ?? (_defaultEdit ?? (_defaultEdit = new RepositoryItemTextEdit()));

        private RepositoryItem _defaultEdit;

        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        public AppearanceObjectEx AppearanceCell { get; } = new AppearanceObjectEx();

        public ColumnFilterInfo FilterInfo { get; set; } = ColumnFilterInfo.Empty;

        public ColumnSortOrder SortOrder { get; set; }

        public int SortIndex { get; set; } = -1;

        public ColumnSortMode SortMode { get; set; }

        public ColumnFilterMode FilterMode { get; set; }

        public FixedStyle Fixed { get; set; }

        public int GroupIndex { get; set; } = -1;

        public string FieldNameSortGroup { get; set; } = string.Empty;

        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public GridSummaryItem SummaryItem { get; } = new GridSummaryItem();

        /// <summary>The caption, or the field name split at its capitals.</summary>
        public string GetCaption() => !string.IsNullOrEmpty(Caption) ? Caption : System.Text.RegularExpressions.Regex.Replace(FieldName ?? string.Empty, "(?<=[a-z])(?=[A-Z])", " ");

        /// <summary>The width the caption needs.</summary>
        public int GetBestWidth() => TextRenderer.MeasureText(GetCaption(), AppearanceHeader.Font).Width + 10;

        public void Resize(int newWidth) => Width = Math.Max(MinWidth, newWidth);

        /// <summary>Sizes the column to its caption and its cells' text.</summary>
        public void BestFit()
        {
            using (var bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Font font = AppearanceCell.Font;
                float width = g.MeasureString(GetCaption(), AppearanceHeader.Font).Width;
                if (View != null)
                {
                    for (int i = 0; i < View.DataRowCount; i++)
                        width = Math.Max(width, g.MeasureString(DisplayFormat.GetDisplayText(View.GetRowCellValue(i, this)), font).Width);
                }
                Width = (int)Math.Ceiling(width) + 8;
            }
        }

        /// <summary>Groups the view's rows by this column, after the columns already grouped.</summary>
        public void Group()
        {
            if (GroupIndex < 0)
                GroupIndex = View?.Columns.Count(c => c.GroupIndex >= 0) ?? 0;
        }

        public void UnGroup()
        {
            int index = GroupIndex;
            GroupIndex = -1;
            if (View != null && index >= 0)
            {
                foreach (GridColumn column in View.Columns.Where(c => c.GroupIndex > index))
                    column.GroupIndex--;
            }
        }
    }
}
