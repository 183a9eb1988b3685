using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A file path in the property grid, browsed for with the tip as the dialog's title.
    /// </summary>
    [TypeConverter(typeof(FilePathPickerConverter))]
    public class FilePathPicker
    {
        public FilePathPicker(string fileName, string browseTip)
        {
            FileName = fileName ?? string.Empty;
            BrowseTip = browseTip;
        }

        public string FileName { get; }

        public string BrowseTip { get; }

        public override string ToString()
        {
            return FileName;
        }
    }

    /// <summary>
    /// Shows a file path picker as its path, and takes a typed path.
    /// </summary>
    public class FilePathPickerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string path = value as string;
            if (path != null)
            {
                FilePathPicker current = context?.PropertyDescriptor?.GetValue(context.Instance) as FilePathPicker;
                return new FilePathPicker(path, current?.BrowseTip);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Browses for the file of a file path picker.
    /// </summary>
    public class FilePathEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            FilePathPicker picker = value as FilePathPicker;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = picker?.BrowseTip ?? string.Empty;
                dialog.FileName = picker?.FileName ?? string.Empty;
                dialog.CheckFileExists = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                    return new FilePathPicker(dialog.FileName, picker?.BrowseTip);
            }
            return value;
        }
    }

    /// <summary>
    /// The name of a command's image in the property grid, typed by the user.
    /// </summary>
    [TypeConverter(typeof(ImagePickerConverter))]
    public class ImagePicker
    {
        public ImagePicker(string selectedImage)
        {
            SelectedImage = selectedImage ?? string.Empty;
        }

        public string SelectedImage { get; }

        public override string ToString()
        {
            return SelectedImage;
        }
    }

    public class ImagePickerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string name = value as string;
            return name != null ? new ImagePicker(name.Trim()) : base.ConvertFrom(context, culture, value);
        }
    }
}
