/*
 * Creates XAttribute objects that set WPF and DevExpress editor properties in generated XAML. Each
 * property helper names the attribute with the dependency property's plain Name and no namespace,
 * so it resolves against the element it is placed on; Key and Name use the XAML language namespace
 * instead. Parameters named expression carry markup such as "{Binding Value}" as raw text. Bool
 * and enum values are written by XAttribute's own conversion, for example true as "true".
 */
using DevExpress.Xpf.Editors;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace LormeNix.Common.UI.Helpers
{
    public static class XamlAttributes
    {
        public static XAttribute AutoPopulateColumns(bool value)
        {
            return Attribute(DevExpress.Xpf.Grid.LookUp.LookUpEdit.AutoPopulateColumnsProperty, value);
        }

        public static XAttribute DisplayMember(string member)
        {
            return Attribute(LookUpEditBase.DisplayMemberProperty, member);
        }

        public static XAttribute DisplayTextConverter(string expression)
        {
            return Attribute(BaseEdit.DisplayTextConverterProperty, expression);
        }

        /// <summary>
        /// Enum values are written by their member name, so the attribute holds the mode's name as
        /// text.
        /// </summary>
        public static XAttribute EditMode(DevExpress.Xpf.Editors.EditMode editMode)
        {
            return Attribute(BaseEdit.EditModeProperty, editMode);
        }

        public static XAttribute EditValue(string expression)
        {
            return Attribute(BaseEdit.EditValueProperty, expression);
        }

        /// <summary>
        /// Defaults to "Calibri" when no font is given.
        /// </summary>
        public static XAttribute FontFamily(string fontFamily = "Calibri")
        {
            return Attribute(Control.FontFamilyProperty, fontFamily);
        }

        public static XAttribute HorizontalContentAlignment(HorizontalAlignment alignment)
        {
            return Attribute(Control.HorizontalContentAlignmentProperty, alignment);
        }

        public static XAttribute ItemsSource(string expression)
        {
            return Attribute(LookUpEditBase.ItemsSourceProperty, expression);
        }

        /// <summary>
        /// Produces x:Key, which names an entry inside a Resources element.
        /// </summary>
        public static XAttribute Key(string key)
        {
            return new XAttribute(XamlNamespaces.Xaml + "Key", key);
        }

        /// <summary>
        /// The second attribute sets MaskUseAsDisplayFormat to true, and callers must add both
        /// attributes to the element.
        /// </summary>
        public static IEnumerable<XAttribute> Mask(string mask)
        //Note that this creates 2 attributes
        {
            yield return Attribute(TextEdit.MaskProperty, mask);
            yield return Attribute(TextEdit.MaskUseAsDisplayFormatProperty, true);
        }

        public static XAttribute MaskType(MaskType type)
        {
            return Attribute(TextEdit.MaskTypeProperty, type);
        }

        /// <summary>
        /// Defaults to "PART_Editor", written as x:Name.
        /// </summary>
        public static XAttribute Name(string name = "PART_Editor")
        {
            return new XAttribute(XamlNamespaces.Xaml + "Name", name);
        }

        public static XAttribute NullValue(string expression)
        {
            return Attribute(BaseEdit.NullValueProperty, expression);
        }

        public static XAttribute Padding(string padding)
        {
            return Attribute(Control.PaddingProperty, padding);
        }

        public static XAttribute Margin(string margin)
        {
            return Attribute(FrameworkElement.MarginProperty, margin);
        }

        public static XAttribute AssignNullValueOnClearingEditText(bool value)
        {
            return Attribute(LookUpEditBase.AssignNullValueOnClearingEditTextProperty, value);
        }

        public static XAttribute PopupContentTemplate(string expression)
        {
            return Attribute(PopupBaseEdit.PopupContentTemplateProperty, expression);
        }

        public static XAttribute Style(string expression)
        {
            return Attribute(FrameworkElement.StyleProperty, expression);
        }

        public static XAttribute Text(string expression)
        {
            return Attribute(TextBlock.TextProperty, expression);
        }

        public static XAttribute TextTrimming(System.Windows.TextTrimming trimming)
        {
            return Attribute(TextBlock.TextTrimmingProperty, trimming);
        }

        public static XAttribute ValueMember(string member)
        {
            return Attribute(LookUpEditBase.ValueMemberProperty, member);
        }

        public static XAttribute HorizontalAlignment(System.Windows.HorizontalAlignment alignment)
        {
            return Attribute(FrameworkElement.HorizontalAlignmentProperty, alignment);
        }

        public static XAttribute VerticalAlignment(System.Windows.VerticalAlignment alignment)
        {
            return Attribute(FrameworkElement.VerticalAlignmentProperty, alignment);
        }

        /// <summary>
        /// Public entry for any other dependency property; unlike the private helper, it checks the
        /// property for null first.
        /// </summary>
        public static XAttribute Create<TValue>(DependencyProperty property, TValue value)
        {
            if (property == null) { throw new System.ArgumentNullException("property"); }
            return Attribute(property, value);
        }

        private static XAttribute Attribute<TValue>(DependencyProperty property, TValue value)
        {
            // The attribute name is only property.Name, e.g. "EditValue" for
            // BaseEdit.EditValueProperty, without the owner type; XAttribute throws for a null
            // value.
            return new XAttribute(property.Name, value);
        }
    }
    // end class
}
