using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A library of construction details (drawings kept in a folder): their names.
    /// </summary>
    [Serializable]
    public class ConstructionDetailLibraryProperties : PropertiesBase
    {
        private readonly List<string> _detailNames = new List<string>();

        public IList<string> DetailNames
        {
            get { return _detailNames; }
        }

        public override void InitializeDefaultValues()
        {
            _detailNames.Clear();
        }
    }

    /// <summary>
    /// Shows a detail selection as the detail's name.
    /// </summary>
    public class DetailConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DisplayDetailSelection)
                return value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Picks a detail of the selection's library from a drop-down list.
    /// </summary>
    public class DetailSelectionEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            DisplayDetailSelection selection = value as DisplayDetailSelection;
            IWindowsFormsEditorService editorService = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (selection?.Library == null || editorService == null)
                return value;
            using (ListBox list = new ListBox())
            {
                foreach (string name in selection.Library.DetailNames)
                    list.Items.Add(name);
                list.SelectedItem = selection.SelectedDetail;
                list.Click += (sender, e) => editorService.CloseDropDown();
                editorService.DropDownControl(list);
                if (list.SelectedItem != null)
                    return new DisplayDetailSelection(selection.Library, (string)list.SelectedItem, selection.LibraryFolder);
            }
            return value;
        }
    }
}
