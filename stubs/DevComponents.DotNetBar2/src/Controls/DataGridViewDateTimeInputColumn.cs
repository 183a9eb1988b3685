// Stand-in for DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn (DevComponents.DotNetBar2): a DataGridView
// column whose cells show dates in the column's Format (CustomFormat for Custom).
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.Editors;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>The drop-down calendar's settings.</summary>
    public class MonthCalendarItem : BaseItem
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public ElementStyle CommandsBackgroundStyle { get; } = new ElementStyle();
        public ElementStyle NavigationBackgroundStyle { get; } = new ElementStyle();
        public Size CalendarDimensions { get; set; } = new Size(1, 1);
        public DateTime DisplayMonth { get; set; } = DateTime.Today;
    }

    public class DataGridViewDateTimeInputColumn : DataGridViewTextBoxColumn
    {
        private eDateTimePickerFormat format = eDateTimePickerFormat.Short;
        private string customFormat = "";
        private eHorizontalAlignment inputHorizontalAlignment = eHorizontalAlignment.Left;

        public DataGridViewDateTimeInputColumn()
        {
            ApplyFormat();
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public MonthCalendarItem MonthCalendar { get; } = new MonthCalendarItem();

        public eDateTimePickerFormat Format
        {
            get { return format; }
            set { format = value; ApplyFormat(); }
        }

        public string CustomFormat
        {
            get { return customFormat; }
            set { customFormat = value ?? ""; ApplyFormat(); }
        }

        public eHorizontalAlignment InputHorizontalAlignment
        {
            get { return inputHorizontalAlignment; }
            set
            {
                inputHorizontalAlignment = value;
                DefaultCellStyle.Alignment = value == eHorizontalAlignment.Right ? DataGridViewContentAlignment.MiddleRight
                    : value == eHorizontalAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
            }
        }

        /// <summary>Sets the cells' display format from Format (CustomFormat for Custom).</summary>
        private void ApplyFormat()
        {
            switch (format)
            {
                case eDateTimePickerFormat.Long: DefaultCellStyle.Format = "D"; break;
                case eDateTimePickerFormat.ShortTime: DefaultCellStyle.Format = "t"; break;
                case eDateTimePickerFormat.LongTime: DefaultCellStyle.Format = "T"; break;
                case eDateTimePickerFormat.Custom: DefaultCellStyle.Format = customFormat; break;
                default: DefaultCellStyle.Format = "d"; break;
            }
        }

        public override object Clone()
        {
            DataGridViewDateTimeInputColumn clone = (DataGridViewDateTimeInputColumn)base.Clone();
            clone.format = format;
            clone.customFormat = customFormat;
            clone.inputHorizontalAlignment = inputHorizontalAlignment;
            clone.ApplyFormat();
            return clone;
        }
    }
}
