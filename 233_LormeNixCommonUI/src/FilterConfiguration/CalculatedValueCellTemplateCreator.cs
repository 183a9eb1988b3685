/*
 * Builds WPF cell templates for a grid column that shows a calculated value, by assembling XAML as
 * LINQ to XML elements and handing the root element to a TemplateBuilder that produces the
 * DataTemplate. CreateCellTemplate picks a DevExpress CheckEdit, DateEdit or TextEdit by the
 * value's kind. CreateReadOnlyTemplate gives an image-based template for booleans and null
 * otherwise. Each element factory first registers the namespace prefixes and keyed converter
 * resources that its markup refers to on the builder, then returns the element, and both public
 * methods use that one builder instance. Every editor's IsEnabled comes from a MultiBinding of the
 * row and the column's Tag through DataRowToEntityKeyNotNullConverter, and length columns also get
 * a DisplayTextConverter set on their column data.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using DevExpress.Xpf.Editors;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.FilterConfiguration.Converters;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Common.UI.FilterConfiguration
{
    /// <summary>
    /// Each instance is tied to one column's data, which CreateLengthTemplate also writes to, and
    /// to one builder that receives the namespaces and resources of every Create call made on it.
    /// </summary>
    public class CalculatedValueCellTemplateCreator
    {
        #region Private Members

        /// <summary>
        /// Decides which editor is built, and receives the length converter when the value is a
        /// length.
        /// </summary>
        private readonly CalculatedValueGridColumnData _columnData;
        /// <summary>
        /// Shared by every Create method: namespaces and resources are registered on it before
        /// Build is called with the root element.
        /// </summary>
        private readonly TemplateBuilder<DataTemplate> _builder = new TemplateBuilder<DataTemplate>();

        #region XamlConstruction

        /// <summary>
        /// XML prefixes passed to AddNamespace. The Foundation prefix is also written into the
        /// BindPropertyBehavior TargetProperty string, so that text has to match the registered
        /// prefix.
        /// </summary>
        private static class Prefix
        {
            public const string Sys = "sys";
            public const string Dxe = "dxe";
            public const string Dxg = "dxg";
            public const string Common = "common";
            public const string Foundation = "foundation";
            public const string I = "i";
        }

        /// <summary>
        /// Shorthands for XamlNamespaces values that qualify element names below.
        /// </summary>
        private static XNamespace Common
        {
            get { return XamlNamespaces.Common; }
        }

        private static XNamespace Dxe
        {
            get { return XamlNamespaces.DxEditors; }
        }

        private static XNamespace Foundation
        {
            get { return XamlNamespaces.Foundation; }
        }

        /// <summary>
        /// Simple name of QueryPropertiesTemplateHelper, inserted into the x:Static expression that
        /// CreateLengthTemplate builds.
        /// </summary>
        private static string TemplateHelper
        {
            get { return typeof (QueryPropertiesTemplateHelper).Name; }
        }

        /// <summary>
        /// Property-element name for attaching behaviors, placed in the interactivity namespace so
        /// that it is written with that namespace's prefix.
        /// </summary>
        private static XName InteractionBehaviors
        {
            get { return XamlNamespaces.Interactivity + "Interaction.Behaviors"; }
        }

        /// <summary>
        /// Attributes shared by the date, text and read-only check editors. As an iterator, it
        /// re-runs its three calls each time it is enumerated.
        /// </summary>
        private static IEnumerable<XAttribute> DefaultAttributes
        {
            get
            {
                yield return XamlAttributes.Name("PART_Editor");
                yield return XamlAttributes.Padding("5,2,5,2");
                yield return XamlAttributes.FontFamily("Calibri");
            }
        }
        #endregion
        
        /// <summary>
        /// Read through the column data on each access.
        /// </summary>
        private CalculatedValue CalculatedValue
        {
            get { return _columnData.CalculatedValue; }
        }
        #endregion

        #region Public Constructors

        public CalculatedValueCellTemplateCreator(CalculatedValueGridColumnData columnData)
        {
            _columnData = columnData;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// IsBool is tested before IsDate, so a value flagged as both gets a CheckEdit. Anything
        /// else gets the text editor, whose mask then depends on DataType.
        /// </summary>
        public DataTemplate CreateCellTemplate()
        {
            if (CalculatedValue.IsBool)
            {
                return _builder.Build(CreateCheckEditElement());
            }
            if (CalculatedValue.IsDate)
            {
                return _builder.Build(CreateDateEditElement());    
            }
            return _builder.Build(CreateTextEditElement());
        }

        /// <summary>
        /// A null result is what CalculatedValueTemplateSelector takes to mean "use the cell
        /// template".
        /// </summary>
        public DataTemplate CreateReadOnlyTemplate()
        {
            //creating the read-only template is only necessary because of this bug in the checkbox component from DevEx where the checkbox isn't alined properly when in readonly mode
            if (CalculatedValue.IsBool)
            {
                return _builder.Build(CreateReadOnlyBooleanTemplate());
            }
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds a CheckEdit whose DisplayTemplate replaces the box with an 11x10 check-mark image
        /// centred in the cell, shown only when the bound Value converts to Visible.
        /// </summary>
        private XElement CreateReadOnlyBooleanTemplate()
        {
            _builder.AddNamespace(Prefix.Dxe, Dxe);
            _builder.AddNamespace(Prefix.Foundation, Foundation);
                // The key string must match the StaticResource reference in the binding below.
                var _booleanToVisibilityConverter = new XElement(Foundation + Name<LormeNix.Foundation.Utilities.UI.Converters.BooleanToVisibilityConverter>(),
                XamlAttributes.Key("_booleanToVisibilityConverter"));
            _builder.Resources.Add(_booleanToVisibilityConverter);
            // Written in element form so the binding can carry the converter. It binds the Image's
            // Visibility to Value.
            var binding = new XElement(XamlNamespaces.Presentation + "Binding",
                new XAttribute("Converter", "{StaticResource _booleanToVisibilityConverter}"),
                new XAttribute("Path", "Value"));

            return new XElement(Dxe + Name<CheckEdit>(),
                DefaultAttributes,
                new XElement(Dxe + Name<CheckEdit>() + ".DisplayTemplate",
                    new XElement(XamlNamespaces.Presentation + Name<ControlTemplate>(),
                        new XElement(XamlNamespaces.Presentation + Name<Image>(),
                            XamlAttributes.Create(FrameworkElement.WidthProperty, "11"),
                            XamlAttributes.Create(FrameworkElement.HeightProperty, "10"),
                            XamlAttributes.HorizontalAlignment(HorizontalAlignment.Center),
                            XamlAttributes.VerticalAlignment(VerticalAlignment.Center),
                            XamlAttributes.Create(UIElement.SnapsToDevicePixelsProperty, "true"),
                            XamlAttributes.Create(Image.SourceProperty, "{DynamicResource icoBlackChekcMark1211Image}"),
                            new XElement(XamlNamespaces.Presentation + Name<Image>() + ".Visibility", 
                                binding)))));
        }

        /// <summary>
        /// Builds a DateEdit that is enabled per row through the shared converter. A behavior
        /// copies Column.Tag.DateFilter into the DateEditDateEnabledConverter.DateFilter attached
        /// property, so Column.Tag is expected to expose a DateFilter, as
        /// CalculatedValueGridColumnData does.
        /// </summary>
        private XElement CreateDateEditElement()
        {
            // CLR namespace of the converter. It is registered as prefix n1 and qualifies the
            // resource element.
            var _dataRowToEntityKeyNotNullConverter_Prefix = XamlNamespaces.ClrNamespace<DataRowToEntityKeyNotNullConverter>();
            _builder.AddNamespace("n1", _dataRowToEntityKeyNotNullConverter_Prefix);
            _builder.AddNamespace(Prefix.Dxe, Dxe);
            _builder.AddNamespace(Prefix.Common, Common);
            _builder.AddNamespace(Prefix.Foundation, Foundation);
            // The i prefix serves the Interaction.Behaviors element. The common and foundation
            // prefixes serve the behavior and the attached property.
            _builder.AddNamespace(Prefix.I, XamlNamespaces.Interactivity);

            var _dataRowToEntityKeyNotNullConverter = new XElement(_dataRowToEntityKeyNotNullConverter_Prefix + Name<DataRowToEntityKeyNotNullConverter>(),
                XamlAttributes.Key("_dataRowToEntityKeyNotNullConverter"));
            _builder.Resources.Add(_dataRowToEntityKeyNotNullConverter);

            // Two bindings feed the converter: the row under RowData.Row.Row and the column's Tag.
            // The converter's result drives IsEnabled.
            var binding_isEnabled = new XElement(XamlNamespaces.Presentation + "MultiBinding",
                new XAttribute("Converter", "{StaticResource _dataRowToEntityKeyNotNullConverter}"),
                BindingElement("RowData.Row.Row"),
                BindingElement("Column.Tag"));

            return new XElement(Dxe + Name<DateEdit>(),
                DefaultAttributes,
                new XElement(Dxe + Name<DateEdit>() + ".IsEnabled",
                    binding_isEnabled),
                new XElement(InteractionBehaviors,
                    new XElement(Common + Name<BindPropertyBehavior>(),
                        new XAttribute("TargetValue", "{Binding Column.Tag.DateFilter}"),
                        new XAttribute("TargetProperty", Prefix.Foundation + ":DateEditDateEnabledConverter.DateFilter"))));
        }

        /// <summary>
        /// Uses the same enabled binding as the date and text editors. The values of
        /// DefaultAttributes are written out one by one here, with ClickMode added after them.
        /// </summary>
        private XElement CreateCheckEditElement()
        {
            var _dataRowToEntityKeyNotNullConverter_Prefix = XamlNamespaces.ClrNamespace<DataRowToEntityKeyNotNullConverter>();
            _builder.AddNamespace("n1", _dataRowToEntityKeyNotNullConverter_Prefix);
            _builder.AddNamespace(Prefix.Dxe, Dxe);         

            var _dataRowToEntityKeyNotNullConverter = new XElement(_dataRowToEntityKeyNotNullConverter_Prefix + Name<DataRowToEntityKeyNotNullConverter>(),
                XamlAttributes.Key("_dataRowToEntityKeyNotNullConverter")); 
            _builder.Resources.Add(_dataRowToEntityKeyNotNullConverter); 

            var binding_isEnabled = new XElement(XamlNamespaces.Presentation + "MultiBinding",
                new XAttribute("Converter", "{StaticResource _dataRowToEntityKeyNotNullConverter}"),
                BindingElement("RowData.Row.Row"),
                BindingElement("Column.Tag"));

            return new XElement(Dxe + Name<CheckEdit>(),
                XamlAttributes.Name("PART_Editor"),
                new XElement(Dxe + Name<CheckEdit>() + ".IsEnabled", binding_isEnabled),
                XamlAttributes.Padding("5,2,5,2"), 
                XamlAttributes.FontFamily("Calibri"),
                XamlAttributes.Create(CheckEdit.ClickModeProperty, ClickMode.Release)); //It is expected that the selection is changed with a single click, not two clicks
        }

        /// <summary>
        /// Element-form Binding with only a Path. For example, BindingElement("Column.Tag") gives a
        /// Binding element with Path="Column.Tag" in the presentation namespace.
        /// </summary>
        private static XElement BindingElement(string expression)
        {
            return new XElement(XamlNamespaces.Presentation + "Binding", new XAttribute("Path", expression));
        }

        /// <summary>
        /// Builds the TextEdit for every other value. Each variant gets the enabled binding,
        /// ellipsis trimming and a 256-character MaxLength, and the switch then adds a mask or, for
        /// lengths, a custom edit template.
        /// </summary>
        private XElement CreateTextEditElement()
        {
            var _dataRowToEntityKeyNotNullConverter_Prefix = XamlNamespaces.ClrNamespace<DataRowToEntityKeyNotNullConverter>();
            _builder.AddNamespace("n1", _dataRowToEntityKeyNotNullConverter_Prefix);
            _builder.AddNamespace(Prefix.Dxe, Dxe);
            var _dataRowToEntityKeyNotNullConverter = new XElement(_dataRowToEntityKeyNotNullConverter_Prefix + Name<DataRowToEntityKeyNotNullConverter>(),
                XamlAttributes.Key("_dataRowToEntityKeyNotNullConverter"));
            _builder.Resources.Add(_dataRowToEntityKeyNotNullConverter);
            var binding_isEnabled = new XElement(XamlNamespaces.Presentation + "MultiBinding",
                new XAttribute("Converter", "{StaticResource _dataRowToEntityKeyNotNullConverter}"),
                BindingElement("RowData.Row.Row"),
                BindingElement("Column.Tag"));
            var maxlen = 256;
            var editor = new XElement(Dxe + Name<TextEdit>(),
                DefaultAttributes,
                XamlAttributes.TextTrimming(TextTrimming.CharacterEllipsis),
                new XElement(Dxe + Name<TextEdit>() + ".IsEnabled", binding_isEnabled));
            // The attribute is named after the dependency property, and the boxed int is written
            // as its text.
            editor.Add(new XAttribute(TextEdit.MaxLengthProperty.Name, (object)maxlen));

            // A DataType with no case here also leaves the editor unmasked. A Date type reaches
            // this switch only when IsDate was false.
            switch (CalculatedValue.DataType)
            {
                case DataType.Numeric:
                    // The mask is "n" plus the decimal places, so DecimalPlaces 3 gives "n3".
                    // Numeric values are right-aligned.
                    editor.Add(
                        XamlAttributes.Mask("n" + CalculatedValue.DecimalPlaces),
                        XamlAttributes.MaskType(MaskType.Numeric),
                        XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right));
                    break;

                case DataType.Percentage:
                    // "p2" and "c2" fix percentages and currency at two decimals, whatever
                    // DecimalPlaces holds.
                    editor.Add(
                        XamlAttributes.Mask("p2"),
                        XamlAttributes.MaskType(MaskType.Numeric), XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right));
                    break;

                case DataType.Currency:
                    editor.Add(
                        XamlAttributes.Mask("c2"),
                        XamlAttributes.MaskType(MaskType.Numeric),
                        XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right));
                    break;

                case DataType.Length:
                    // Adds an edit template and sets the column's converter instead of adding a
                    // mask.
                    CreateLengthTemplate(editor);
                    break;

                // Text, selection list and date fall through with the plain 256-character text editor
                // and no mask.
                case DataType.Text:
                    break;

                case DataType.SelectionList:
                    break;
                    
                case DataType.Date:
                    break;
            }
            return editor;
        }

        /// <summary>
        /// Sets the column's DisplayTextConverter to the same LengthConverter that the XAML
        /// references. It then gives the TextEdit an EditTemplate holding an AlmedexTextEdit named
        /// PART_Editor, whose Text binds two-way to the row field and is written back on lost
        /// focus.
        /// </summary>
        private void CreateLengthTemplate(XElement editor)
        {
            _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.LengthConverter;
            _builder.AddNamespace(Prefix.Common, XamlNamespaces.Common);
            _builder.AddNamespace(Prefix.Foundation, XamlNamespaces.Foundation);
            // With these constants this yields {x:Static
            // common:QueryPropertiesTemplateHelper.LengthConverter}. The doubled braces are
            // String.Format escapes for literal braces.
            var binding = String.Format("{{x:Static {0}:{1}.LengthConverter}}",
                Prefix.Common, TemplateHelper);

            // The Text path indexes the row by field name, so FieldName "Width" gives
            // RowData.Row.[Width]. The same static converter serves as both the display-text
            // converter and the binding converter.
            editor.Add(
                XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right),
                new XElement(XamlNamespaces.DxEditors + Name<TextEdit>() + ".EditTemplate",
                    new XElement(XamlNamespaces.Presentation + Name<ControlTemplate>(),
                        new XElement(XamlNamespaces.Foundation + Name<AlmedexTextEdit>(),
                            XamlAttributes.Name("PART_Editor"),
                            XamlAttributes.DisplayTextConverter(binding),
                            new XElement(XamlNamespaces.DxEditors + Name<TextEdit>() + ".Text",
                                new XElement(XamlNamespaces.Presentation + "Binding",
                                    new XAttribute("Path", String.Format("RowData.Row.[{0}]", CalculatedValue.FieldName)),
                                    new XAttribute("Mode", "TwoWay"),
                                    new XAttribute("UpdateSourceTrigger", "LostFocus"),
                                    new XAttribute("Converter", binding))),
                            XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right)))));
        }

        /// <summary>
        /// Looks up a resource in the application. It returns null when the key is absent or the
        /// resource is not a DataTemplate.
        /// </summary>
        private static DataTemplate FindDataTemplate(ResourceKey key)
        {
            return Application.Current.TryFindResource(key) as DataTemplate;
        }

        /// <summary>
        /// Simple type name without a namespace, e.g. Name&lt;DateEdit&gt;() is "DateEdit". The
        /// XNamespace placed in front of it supplies the qualification.
        /// </summary>
        private static string Name<T>()
        {
            return typeof (T).Name;
        }

        #endregion
    }
}
