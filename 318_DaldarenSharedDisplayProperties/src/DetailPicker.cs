/*
 * Lets a property grid show and edit a detail chosen from a list. DetailPicker wraps the current
 * detail and its candidate list. The converter turns a picker to and from the detail's name, and
 * the editor opens a DetailPickerForm as a dropdown. When EditValue gets no picker, it asks the
 * first selected DisplayCustomizableDetailProperties object to create one. A static image map,
 * created by the first picker constructed, serves as the thumbnail cache that DetailPickerForm
 * reads and fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LormeNix.DisplayProperties;
using LormeNix.Defaults.Interfaces;

namespace Daldaren.Shared.DisplayProperties {
    /// <summary>
    /// These attributes tie the type to the string converter and dropdown editor below, so a
    /// property of this type shows the detail's name and is edited through the picker form.
    /// </summary>
    [TypeConverter(typeof(DetailPickerConverter))]
    [Editor(typeof(DetailPickerEditor), typeof(UITypeEditor))]
    [UIAutoTypeEditor(true)] // use the editor associated with this class
    public class DetailPicker : ISupportDesignedDialog {
        /// <summary>
        /// The current selection; it may be null, which ToString, Equals and GetHashCode all
        /// tolerate.
        /// </summary>
        private DetailIdentifier _detail;

        /// <summary>
        /// Static, so one cache of generated thumbnails, keyed by detail type name plus detail
        /// name, is shared by every picker and form; the first constructor call creates it.
        /// </summary>
        private static Dictionary<string, Image> _detailImageMap;

        /// <summary>
        /// The candidate details; the editor and converter resolve names against this list and hand
        /// it on to each new picker they create.
        /// </summary>
        private List<DetailIdentifier> _detailList;

        /// <summary>
        /// The list is stored as given, not copied, so later changes to it show through DetailList.
        /// </summary>
        public DetailPicker(DetailIdentifier detail, List<DetailIdentifier> detailList) {
            _detail = detail;
            if (_detailImageMap == null) {
                _detailImageMap = new Dictionary<string, Image>();
            }
            _detailList = detailList;
        }

        public DetailIdentifier Detail {
            get { return _detail; }
            set { _detail = value; }
        }

        public static Dictionary<string, Image> DetailImageMap { get { return _detailImageMap; } }

        public List<DetailIdentifier> DetailList { get { return _detailList; } }

        /// <summary>
        /// The dialog type for ISupportDesignedDialog; the dropdown editor hosts the same form.
        /// </summary>
        public Type DialogType {
            get { return typeof(DetailPickerForm); }
        }

        /// <summary>
        /// Returns null when no detail is set.
        /// </summary>
        public override string ToString() {
            return _detail?.DetailName;
        }

        public override bool Equals(object obj) {
            DetailPicker other = obj as DetailPicker;
            if (other != null) {
                // Equality is by detail name only, so two pickers over different lists with the
                // same name compare equal.
                return other.Detail?.DetailName == _detail?.DetailName;
            }
            return false;
        }

        public override int GetHashCode() {
            // Follows the name-based Equals, so equal-named instances share a hash.
            return _detail?.DetailName?.GetHashCode() ?? 0;
        }
    }

    /// <summary>
    /// EditValue stores the service, picker and form in fields so that OnFormRequiresReset, raised
    /// by the form while the dropdown is open, can refill it from the picker's list.
    /// </summary>
    class DetailPickerEditor : UITypeEditor {

        private IWindowsFormsEditorService edSvc;
        private DetailPickerForm pickerForm;

        private DetailPicker picker;

        // override this method to run the editor form
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value) {
            // Without a context instance or a service provider, the value comes back unchanged.
            if (context != null && context.Instance != null && sp != null) {

                this.edSvc = (IWindowsFormsEditorService)sp.GetService(typeof(IWindowsFormsEditorService));

                if (edSvc != null) {
                    // A value that isn't a DetailPicker, null included, falls through to building
                    // one from the selected object.
                    picker = value as DetailPicker;
                    if (picker == null) {
                        // try to get the detail names from the metadata
                        Array array = context.Instance as Array;

                        // Only an array whose first element is DisplayCustomizableDetailProperties
                        // is handled; any other instance abandons the edit by returning null.
                        if (array != null && array.Length > 0 && array.GetValue(0) is DisplayCustomizableDetailProperties) {
                            DisplayCustomizableDetailProperties dp = (DisplayCustomizableDetailProperties) array.GetValue(0);
                            
                            picker = dp.CreateDetailPicker();
                            // The fresh picker has no selection, so the form opens with nothing
                            // highlighted and any pick with a non-null name counts as a change.
                            picker.Detail = null;
                        } else {
                            return null;
                        }
                    }
                    // The starting detail is kept so that the name comparison after the dropdown
                    // can tell whether anything changed.
                    DetailIdentifier oldDetail = picker.Detail;
                    pickerForm = new DetailPickerForm(picker.Detail, picker.DetailList, edSvc);
                    // Subscribe before DropDownControl, which blocks until the dropdown closes;
                    // the form raises this event when its filter or name toggle changes, and the
                    // handler refills its list.
                    pickerForm.FormRequiresReset += new Action(OnFormRequiresReset);
                    edSvc.DropDownControl(pickerForm);
                    DetailIdentifier newDetail = pickerForm.Detail;
                    // Removing a newly created delegate works because delegates to the same method
                    // on the same target compare equal.
                    pickerForm.FormRequiresReset -= new Action(OnFormRequiresReset);
                    pickerForm.Dispose();
                    pickerForm = null;
                    // Example: starting at Plumb and picking Square returns a new picker over the
                    // same list; picking Plumb again, or ending with a null detail, returns the
                    // original value.
                    if (newDetail != null && newDetail.DetailName != oldDetail?.DetailName) {
                        return new DetailPicker(newDetail, picker.DetailList);
                    } else {
                        return value;
                    }
                }

            }
            return value;
        }

        /// <summary>
        /// Called by the form through FormRequiresReset; the null checks cover a call made when no
        /// edit is in progress.
        /// </summary>
        public void OnFormRequiresReset() {
            
            if (pickerForm != null && picker != null) {
                pickerForm.SetDetailsToControls(picker.DetailList);
            }
        }

        // override this method to make the editor a dropdown style editor
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            // return the style for our editor EditValue method
            if (context != null && context.Instance != null) {
                // DropDown makes the grid show an arrow button that calls EditValue.
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }
    }

    /// <summary>
    /// Converts a picker to and from its detail name and offers the names of the context's picker
    /// list as standard values; the object from DisplayTypeConverter.GetValueFromContext is the
    /// picker that names are resolved against.
    /// </summary>
    public class DetailPickerConverter : TypeConverter {
        public DetailPickerConverter() {
        }

        // override this method to define the conversion to string type
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) {
            if (destType == typeof(string)) {
                return true;
            }
            return base.CanConvertTo(context, destType);
        }

        // override this method to define the conversion from DetailPicker to string
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) {
            if (destType == typeof(string) && value is DetailPicker) {
                // An empty string is shown when the picker has no detail.
                return ((DetailPicker)value).Detail?.DetailName ?? string.Empty;
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        // override this method to define the conversion from string to a DetailPicker type
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
            string valueString = value as string;
            if (valueString != null) { // test for conversion from string
                // A string can only be resolved against the list of the picker taken from the
                // context; names match exactly and case-sensitively, and the first match wins.
                DetailPicker detailPicker = DisplayTypeConverter.GetValueFromContext(context) as DetailPicker;
                if (detailPicker != null) {
                    foreach (DetailIdentifier detail in detailPicker.DetailList) {
                        if (detail.DetailName == valueString) {
                            return new DetailPicker(detail, detailPicker.DetailList);
                        }
                    }
                }
            }
            // An unknown name, or a context with no picker, goes to the base converter.
            return base.ConvertFrom(context, culture, value);
        }

        // override this method to support conversion from string
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            // String input is accepted only when the context yields a value to resolve names
            // against.
            if (sourceType == typeof(string) && DisplayTypeConverter.GetValueFromContext(context) != null) {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        // override this method if you want to return a StandardValuesCollection
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
            // Standard values are offered only when the context's value is a DetailPicker, which
            // GetStandardValues relies on for its cast.
            return DisplayTypeConverter.GetValueFromContext(context) is DetailPicker;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {


            // The dropdown lists names in list order, with duplicates kept.
            return new StandardValuesCollection((DisplayTypeConverter.GetValueFromContext(context) as DetailPicker).DetailList.Select(d => d.DetailName).ToList());
        }
    }
}
