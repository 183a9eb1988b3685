// Stand-in for DevExpress.XtraGrid.GridSummaryItem (DevExpress.XtraGrid.v22.1): a summary of a field: its kind, format and column.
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

namespace DevExpress.XtraGrid
{
    public class GridSummaryItem
    {
        public GridSummaryItem()
        {
        }

        public GridSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat)
        {
            SummaryType = summaryType;
            FieldName = fieldName;
            DisplayFormat = displayFormat;
        }

        public SummaryItemType SummaryType { get; set; } = SummaryItemType.None;

        public string FieldName { get; set; } = string.Empty;

        public string DisplayFormat { get; set; } = string.Empty;

        public object Tag { get; set; }

        /// <summary>A summary value as text in the item's format ("{0}" placeholders or a .NET format).</summary>
        public virtual string GetDisplayText(object value, bool isExport)
        {
            if (value == null)
                return string.Empty;
            if (string.IsNullOrEmpty(DisplayFormat))
                return value.ToString();
            return DisplayFormat.Contains("{0") ? string.Format(DisplayFormat, value) : value is IFormattable f ? f.ToString(DisplayFormat, null) : value.ToString();
        }

        /// <summary>The summary of values: sum, min, max, count or average.</summary>
        public object Calculate(IEnumerable<object> values)
        {
            var numbers = values.Where(v => v != null && !(v is string)).Select(v => Convert.ToDecimal(v)).ToList();
            switch (SummaryType)
            {
                case SummaryItemType.Count: return values.Count();
                case SummaryItemType.Sum: return numbers.Sum();
                case SummaryItemType.Min: return numbers.Count == 0 ? (object)null : numbers.Min();
                case SummaryItemType.Max: return numbers.Count == 0 ? (object)null : numbers.Max();
                case SummaryItemType.Average: return numbers.Count == 0 ? (object)null : numbers.Average();
                default: return null;
            }
        }
    }
}
