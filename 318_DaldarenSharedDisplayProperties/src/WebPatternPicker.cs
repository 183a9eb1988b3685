using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Daldaren.Shared.DesignedDialogs;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using LormeNix.DisplayProperties;
using Daldaren.Shared.DllUtilities;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Shown in a property grid as a drop-down (WebPatternEditor) and as text
    /// (WebPatternConverter); DialogType also names WebPatternPickerForm for the designed-dialog
    /// path.
    /// </summary>
    [Editor(typeof(WebPatternEditor), typeof(UITypeEditor))]
    [UIAutoTypeEditor(true)]
    [TypeConverter(typeof(WebPatternConverter))]
    public class WebPatternPicker : ISupportDesignedDialog
    {
        /// <summary>
        /// The selected pattern name; it alone decides equality and the displayed text.
        /// </summary>
        private string webPatternName;

        private List<Image> webPatternImageList;

        private List<String> webPatternList;

        public string WebPattern
        {
            get { return webPatternName; }
        }

        public List<Image> WebPatternImageList
        {
            get { return webPatternImageList; }
        }

        public List<String> WebPatternList
        {
            get { return webPatternList; }
        }

        /// <summary>
        /// The two lists are stored as passed, so every picker built from another shares the same
        /// list instances.
        /// </summary>
        public WebPatternPicker(string webPattern, List<Image> webPatternImageList, List<String> webPatternList)
        {
			webPatternName = webPattern;
            this.webPatternImageList = webPatternImageList;
            this.webPatternList = webPatternList;

		}

		public override string ToString()
		{
			return webPatternName;
		}

		[Browsable(false)]
		public Type DialogType
		{
            get
            {
                return typeof(WebPatternPickerForm);
            }
        }

		/// <summary>
		/// Two pickers are equal when their names match, whatever images or lists they hold.
		/// </summary>
		public override bool Equals(object obj)
		{
			WebPatternPicker b = obj as WebPatternPicker;
			return (b != null && b.webPatternName == this.webPatternName);
		}

        /// <summary>
        /// This hash comes from the base object, so two pickers that are Equals can hash
        /// differently; do not rely on them as dictionary or set keys by name.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Drop-down editor that swaps in a new picker only when the chosen name changes.
    /// </summary>
    internal class WebPatternEditor : UITypeEditor
    {
        private IWindowsFormsEditorService edSvc = null;

        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the GetEditStyle method.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="sp">An IServiceProvider that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value)
        {
            // Without an instance or a service provider there is nothing to drop down into, so the
            // value is returned untouched.
            if (context != null && context.Instance != null && sp != null)
            {
                edSvc = (IWindowsFormsEditorService)sp.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    WebPatternPicker webPatternPicker = value as WebPatternPicker;
                    if (webPatternPicker != null)
                    {
                        string oldValue = webPatternPicker.WebPattern;
                        // The form receives the editor service so it can close the drop-down
                        // itself once a pattern is picked.
                        WebPatternPickerForm fieldForm = new WebPatternPickerForm(webPatternPicker.WebPattern, webPatternPicker.WebPatternImageList, webPatternPicker.WebPatternList, edSvc);
                        // Blocks until the drop-down closes, so the form's WebPattern is read only
                        // after the user has finished.
                        edSvc.DropDownControl(fieldForm);
                        string newValue = fieldForm.WebPattern;
                        fieldForm.Dispose();
                        // Returning the same object tells the grid nothing changed, so no property
                        // set and no undo entry is raised.
                        if (newValue == oldValue)
                        {
                            return value;
                        }
                        else
                        {
                            // A fresh picker is returned rather than changing the old one, so the
                            // grid sees a different value and writes it back; the lists go across
                            // by reference.
                            return new WebPatternPicker(newValue, webPatternPicker.WebPatternImageList, webPatternPicker.WebPatternList);
                        }
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Gets the editor style used by the EditValue method.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <returns>A UITypeEditorEditStyle value that indicates the style of editor used by EditValue. If the UITypeEditor does not support this method, then GetEditStyle will return UITypeEditorEditStyle.None.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Only offer the drop-down when there is an object being edited; otherwise fall back
            // to the base style.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }
    }

    public class WebPatternConverter : TypeConverter
    {
        public WebPatternConverter()
            : base()
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            // Any other value or target type goes to the base converter.
            if ((destType == typeof(string)) && (value is WebPatternPicker))
            {
                return ((WebPatternPicker)value).WebPattern;
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
