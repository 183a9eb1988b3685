using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Daldaren.Shared.Properties.Connectors;
using LormeNix.DisplayProperties;

namespace Daldaren.Interfaces.Properties.Connectors
{
    /// <summary>
    /// The drop-down list of a schedule connector picker: its schedules, the current one selected;
    /// picking one closes the drop-down.
    /// </summary>
    public class ScheduleConnectorPickerControl : ListBox
    {
        private readonly StringPickerNodeCollection _contents;
        private readonly IWindowsFormsEditorService _editorService;

        public ScheduleConnectorPickerControl(StringPickerNodeCollection contents, int currentIndex, IWindowsFormsEditorService editorService, ScheduleConnectorData scheduleData)
        {
            _contents = contents;
            _editorService = editorService;
            ScheduleData = scheduleData;
            foreach (StringPickerNode node in contents)
                Items.Add(node.str);
            if (currentIndex >= 0 && currentIndex < Items.Count)
                SelectedIndex = currentIndex;
            SelectedString = SelectedIndex >= 0 ? (string)Items[SelectedIndex] : scheduleData?.ScheduleName ?? string.Empty;
            Height = Math.Max(1, Items.Count) * ItemHeight + 4;
        }

        /// <summary>
        /// The schedule picked (the one given until another is picked).
        /// </summary>
        public ScheduleConnectorData ScheduleData { get; private set; }

        public string SelectedString { get; private set; }

        /// <summary>
        /// The connector material of the picked schedule.
        /// </summary>
        public Guid SelectedConnectorMaterialId { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (SelectedIndex >= 0)
            {
                SelectedString = (string)Items[SelectedIndex];
                ScheduleConnectorData picked = _contents[SelectedIndex].data as ScheduleConnectorData;
                if (picked != null)
                    ScheduleData = picked;
            }
            _editorService?.CloseDropDown();
        }
    }

    /// <summary>
    /// Shows a schedule connector picker as its schedule's text.
    /// </summary>
    public class ScheduleConnectorConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            ScheduleConnectorPicker picker = value as ScheduleConnectorPicker;
            if (destinationType == typeof(string) && picker != null)
            {
                if (picker.CurrentIndex >= 0 && picker.CurrentIndex < picker.Contents.Count)
                    return picker.Contents[picker.CurrentIndex].str;
                return picker.ScheduleData?.ScheduleName ?? string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
