/*
 * Builds WPF cell templates at runtime for DevExpress grid group summaries, total summaries and
 * group row values. SelectTemplate works out which of the three kinds the item is, takes
 * business-property metadata or a calculated value from the column's Tag, and writes the XAML as
 * an XElement tree that the template builder turns into a DataTemplate. The kind found sets the
 * binding path and group flags in shared fields, and every helper reads them, so they must be set
 * before any element is created. A group row value, or a group summary of a business property,
 * shows a header text block beside the value in a horizontal panel; other cases show only the
 * value text block. The value binding's StringFormat or converter is chosen from the property's
 * flags or data type and names static members of QueryPropertiesTemplateHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Grid;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Infrastructure.UI;

namespace LormeNix.Common.UI.FilterConfiguration
{
    /// <summary>
    /// Holds per-call state in fields, so one instance should not build two templates at the same
    /// time; each SelectTemplate call overwrites the state before it builds markup.
    /// </summary>
    public class BusinessPropertySummaryTemplateSelector : DataTemplateSelector
    {
        #region Fields

        /// <summary>
        /// Path the value binding reads: "SummaryValue" for group summaries, "Value" for total
        /// summaries and group rows. It is not reset, so an unrecognised item leaves the previous
        /// value here, but nothing is built in that case.
        /// </summary>
        private string _bindingValue;

        /// <summary>
        /// True only while building for a GridGroupValueData; it switches bindings to the
        /// MultiBinding form and converters to their GroupRowValue variants.
        /// </summary>
        private bool _isGroupRowValue;

        /// <summary>
        /// True only while building for a GridGroupSummaryData; it selects the header panel and
        /// makes the header bind to the summary item's display format.
        /// </summary>
        private bool _isGroupSummaryItem;

        /// <summary>
        /// Shared builder that collects the namespace prefixes declared by the helpers and builds
        /// the final DataTemplate from the element tree.
        /// </summary>
        TemplateBuilder<DataTemplate> _builder = new TemplateBuilder<DataTemplate>();

        /// <summary>
        /// XAML namespace prefixes; they must match the prefix text written into the markup strings
        /// below.
        /// </summary>
        readonly string _common = "common";

        readonly string _foundation = "foundation";

        #endregion Fields

        #region Properties

        /// <summary>
        /// Uses the helper type's name through typeof, so the x:Static references stay in step if
        /// that class is renamed.
        /// </summary>
        private static string TemplateHelper
        {
            get { return typeof(QueryPropertiesTemplateHelper).Name; }
        }

        /// <summary>
        /// An iterator, so each access yields new XAttribute objects; this matters because an
        /// XAttribute already attached to one element cannot be shared with another.
        /// </summary>
        private static IEnumerable<XAttribute> DefaultAttributes
        {
            get
            {
                yield return XamlAttributes.Name("PART_Editor");
                yield return XamlAttributes.Padding("0,1,5,1");
                yield return XamlAttributes.FontFamily("Calibri");
                yield return XamlAttributes.VerticalAlignment(VerticalAlignment.Center);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns an empty DataTemplate when the item is none of the three grid data kinds, or
        /// when the column Tag holds neither business-property data nor calculated-value data.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            BusinessPropertyMetadata dataMetadata = null;
            CalculatedValue calculatedValue = null;
            DataTemplate dataEditTemplate = new DataTemplate();

            // Resets both flags each call, because the helpers read them and a stale true from the
            // previous item would produce the wrong markup.
            _isGroupRowValue = false;
            _isGroupSummaryItem = false;

            // Checks group summary data first, then total summary data, then group row values; in
            // each case business-property data on the Tag wins over a calculated value.
            var groupSummaryData = item as GridGroupSummaryData;
            if (groupSummaryData != null && groupSummaryData.Column != null)
            {
                var businessPropertyData = groupSummaryData.Column.Tag as IBusinessPropertyGridColumnData;
                if (businessPropertyData != null)
                    dataMetadata = businessPropertyData.Property;
                else
                {
                    var calculatedValueData = groupSummaryData.Column.Tag as CalculatedValueGridColumnData;
                    if (calculatedValueData != null)
                        calculatedValue = calculatedValueData.CalculatedValue;
                }

                // Group summaries expose their value as SummaryValue, unlike the other two kinds,
                // which use Value.
                _bindingValue = "SummaryValue";
                _isGroupSummaryItem = true;
            }
            else
            {
                var totalSummaryData = item as GridTotalSummaryData;
                if (totalSummaryData != null)
                {
                    var businessPropertyData = totalSummaryData.Column.Tag as IBusinessPropertyGridColumnData;
                    if (businessPropertyData != null)
                        dataMetadata = businessPropertyData.Property;
                    else
                    {
                        var calculatedValueData = totalSummaryData.Column.Tag as CalculatedValueGridColumnData;
                        if (calculatedValueData != null)
                            calculatedValue = calculatedValueData.CalculatedValue;
                    }

                    _bindingValue = "Value";
                }
                else
                {
                    var groupRowValueData = item as GridGroupValueData;
                    if (groupRowValueData != null)
                    {
                        var businessPropertyData = groupRowValueData.Column.Tag as IBusinessPropertyGridColumnData;
                        if (businessPropertyData != null)
                            dataMetadata = businessPropertyData.Property;
                        else
                        {
                            var calculatedValueData = groupRowValueData.Column.Tag as CalculatedValueGridColumnData;
                            if (calculatedValueData != null)
                                calculatedValue = calculatedValueData.CalculatedValue;
                        }

                        _bindingValue = "Value";
                        _isGroupRowValue = true;
                    }
                }
            }

            // Metadata takes precedence; the calculated-value path runs only when no
            // business-property data was found.
            XElement tempElement = null;
            if (dataMetadata != null)
            {
                tempElement = CreateCellTemplateElement(dataMetadata);
            }
            else if (calculatedValue != null)
            {
                tempElement = CreateCellTemplateElement(calculatedValue);
            }

            // Only a successfully built element replaces the empty template created at the top of
            // the method.
            if (tempElement != null)
                dataEditTemplate = _builder.Build(tempElement);

            return dataEditTemplate;
        }

        private XElement CreateCellTemplateElement(BusinessPropertyMetadata property)
        {
            XElement templateElement = null;
            // For business properties, both group rows and group summaries get the header panel;
            // total summaries get the bare text block.
            if (_isGroupRowValue || _isGroupSummaryItem)
                templateElement = CreateStackPanelElement(property);
            else
                templateElement = CreateTextBlockElement(property);
            return templateElement;
        }

        private XElement CreateCellTemplateElement(CalculatedValue calculatedValue)
        {
            XElement templateElement = null;
            // For calculated values only group rows get the header panel, so a calculated group
            // summary shows just its value with no header text.
            if (_isGroupRowValue)
                templateElement = CreateStackPanelElement(calculatedValue);
            else
                templateElement = CreateTextBlockElement(calculatedValue);
            return templateElement;
        }

        private XElement CreateStackPanelElement(BusinessPropertyMetadata property)
        {
            // Header text first, then the value, side by side in one horizontal panel.
            XElement reportElement = new XElement(XamlNamespaces.Presentation + typeof(StackPanel).Name,
                                                  new XAttribute(
                                                      StackPanel.OrientationProperty.Name,
                                                      "Horizontal"));

            reportElement.Add(CreateTextBlockElementForHeaderText());
            reportElement.Add(CreateTextBlockElement(property));
            return reportElement;
        }

        private XElement CreateStackPanelElement(CalculatedValue calculatedValue)
        {
            XElement reportElement = new XElement(XamlNamespaces.Presentation + typeof(StackPanel).Name,
                                                  new XAttribute(
                                                      StackPanel.OrientationProperty.Name,
                                                      "Horizontal"));

            reportElement.Add(CreateTextBlockElementForHeaderText());
            reportElement.Add(CreateTextBlockElement(calculatedValue));
            return reportElement;
        }

        private XElement CreateTextBlockElementForHeaderText()
        {
            _builder.AddNamespace(_foundation, XamlNamespaces.Foundation);
            // Declares the foundation prefix before writing markup that uses it, so the style
            // reference can resolve the DevExpress grid resource key.
            string StyleValue = "{StaticResource {x:Static " + _foundation + ":DxGridResourceKeys.NormalTextBlockCellStyle}}";

            // The left padding here pairs with the value block's right padding, so the header and
            // value read as one line; the text comes from the summary item's display format for
            // group summaries and from the group column header text for group rows.
            XElement reportElement = new XElement(
                XamlNamespaces.Presentation + typeof(TextBlock).Name,
                XamlAttributes.Padding("5,1,0,1"),
                XamlAttributes.FontFamily("Calibri"),
                XamlAttributes.VerticalAlignment(VerticalAlignment.Center),
                XamlAttributes.TextTrimming(TextTrimming.CharacterEllipsis),
                XamlAttributes.Style(StyleValue),
                _isGroupSummaryItem ? XamlAttributes.Text("{Binding Path=SummaryItem.DisplayFormat, Mode=OneWay}") : XamlAttributes.Text("{Binding Path=GroupColumnHeaderText, Mode=OneWay}")
            );

            return reportElement;
        }

        private XElement CreateTextBlockElement(BusinessPropertyMetadata property)
        {
            _builder.AddNamespace(_foundation, XamlNamespaces.Foundation);
            // Same grid text style as the header; the value block adds the PART_Editor name and
            // default padding, font and alignment from DefaultAttributes.
            string StyleValue = "{StaticResource {x:Static " + _foundation + ":DxGridResourceKeys.NormalTextBlockCellStyle}}";

            XElement reportElement = new XElement(
                XamlNamespaces.Presentation + typeof(TextBlock).Name,
                DefaultAttributes, XamlAttributes.TextTrimming(TextTrimming.CharacterEllipsis),
                XamlAttributes.Style(StyleValue)
                );

            // Attaches the value binding as a TextBlock.Text property element, because a
            // MultiBinding cannot be written as a simple attribute string.
            ApplyAttributes(reportElement, property);
            return reportElement;
        }

        /// <summary>
        /// The first matching condition wins, so order matters: an int property that is also marked
        /// as currency is formatted "n0", not "c2", and the decimal and bool data-type checks apply
        /// only when no unit or format flag matched.
        /// </summary>
        private void ApplyAttributes(XElement editor, BusinessPropertyMetadata property)
        {
            // Declares the common prefix, which every converter reference below uses.
            _builder.AddNamespace(_common, XamlNamespaces.Common);
            // Group rows get a MultiBinding that already carries GroupRowValueConverter; simple
            // rows get a plain one-way Binding on _bindingValue.
            XElement valueBinding = _isGroupRowValue ? CreateDefaultGroupRowValueBinding() : CreateDefaultSimpleRowValueBinding();
            if (property.DataType == typeof(int))
            {
                // "n0" shows thousands separators and no decimals; for example 1234 is shown as
                // "1,234" under a culture that groups with commas.
                valueBinding.Add(new XAttribute(XName.Get("StringFormat"), "n0"));
            }
            else if (property.IsCurrency)
            {
                valueBinding.Add(new XAttribute(XName.Get("StringFormat"), "c2"));
            }
            else if (property.IsPercentage)
            {
                valueBinding.Add(new XAttribute(XName.Get("StringFormat"), "p2"));
            }
            else if (property.IsDate)
            {
                valueBinding.Add(new XAttribute(XName.Get("StringFormat"), "d"));
            }
            else if (property.IsTime)
            {
                valueBinding.Add(new XAttribute(XName.Get("StringFormat"), "t"));
            }
            else if (property.IsDayOfWeek)
            {
                string valueConverter = _isGroupRowValue
                    ? string.Format("{{x:Static {0}:{1}.GroupRowValueDateTimeToDayOfWeekConverter}}", _common, TemplateHelper)
                    : string.Format("{{x:Static {0}:{1}.DateTimeToDayOfWeekConverter}}", _common, TemplateHelper);
                // SetAttributeValue rather than Add, because on a group row the MultiBinding
                // already has a Converter attribute; this call replaces it, and Add would throw on
                // the duplicate.
                valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
            }
            else if (property.IsDistance)
            {
                string valueConverter = _isGroupRowValue
                    ? string.Format("{{x:Static {0}:{1}.GroupRowValueDistanceConverter}}", _common, TemplateHelper)
                    : string.Format("{{x:Static {0}:{1}.DistanceConverter}}", _common, TemplateHelper);
                valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
                // Distance, volume and area also pass a static ConverterParameter; the other
                // converters get none.
                valueBinding.SetAttributeValue(XName.Get("ConverterParameter"),
                    string.Format("{{x:Static {0}:{1}.DistanceConverterParameter}}", _common, TemplateHelper));
            }
            else if (property.IsVolume)
            {
                string valueConverter = _isGroupRowValue
                    ? string.Format("{{x:Static {0}:{1}.GroupRowValueVolumeConverter}}", _common, TemplateHelper)
                    : string.Format("{{x:Static {0}:{1}.VolumeConverter}}", _common, TemplateHelper);
                valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
                valueBinding.SetAttributeValue(XName.Get("ConverterParameter"),
                    string.Format("{{x:Static {0}:{1}.VolumeConverterParameter}}", _common, TemplateHelper));
            }

            else if (property.IsArea)
            {
                string valueConverter = _isGroupRowValue
                    ? string.Format("{{x:Static {0}:{1}.GroupRowValueAreaConverter}}", _common, TemplateHelper)
                    : string.Format("{{x:Static {0}:{1}.AreaConverter}}", _common, TemplateHelper);
                valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
                valueBinding.SetAttributeValue(XName.Get("ConverterParameter"),
                    string.Format("{{x:Static {0}:{1}.AreaConverterParameter}}", _common, TemplateHelper));
            }
            else if (property.IsSpecialVolume)
            {
                string valueConverter = _isGroupRowValue
                    ? string.Format("{{x:Static {0}:{1}.GroupRowValueVolumeSpecialConverter}}", _common, TemplateHelper)
                    : string.Format("{{x:Static {0}:{1}.VolumeSpecialConverter}}", _common, TemplateHelper);
                valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
            }
            else if (property.IsForce)
            {
                string valueConverter = _isGroupRowValue
                ? string.Format("{{x:Static {0}:{1}.GroupRowValueForceConverter}}", _common, TemplateHelper)
                : string.Format("{{x:Static {0}:{1}.ForceConverter}}", _common, TemplateHelper);
                valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
            }
            else if (property.IsLength)
            {
                string valueConverter = _isGroupRowValue
                ? string.Format("{{x:Static {0}:{1}.GroupRowValueLengthConverter}}", _common, TemplateHelper)
                    : string.Format("{{x:Static {0}:{1}.LengthConverter}}", _common, TemplateHelper);
                valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
            }
            else if (property.IsBool || property.DataType == typeof(bool))
            {
                // Matches either the bool flag or a bool data type, so a bool-typed property gets
                // the converter even without the flag.
                string valueConverter = _isGroupRowValue
                    ? string.Format("{{x:Static {0}:{1}.GroupRowValueBooleanToStringConverter}}", _common, TemplateHelper)
                    : string.Format("{{x:Static {0}:{1}.BooleanToStringConverter}}", _common, TemplateHelper);
                valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
            }
            else if (property.DataType == typeof(decimal))
            {
                // Plain "n" uses the culture's default decimal places, unlike the fixed "n0" used
                // for int.
                valueBinding.Add(new XAttribute(XName.Get("StringFormat"), "n"));
            }
            else if (LormeNix.Common.BusinessEntities.Metadata.NotesFieldBusinessPropertyIds.Contains(property.Id))
            {
                // Tested only after all flag and data-type checks, so a notes field with, for
                // example, a decimal type is formatted as a number instead.
                string valueConverter = _isGroupRowValue
                    ? string.Format("{{x:Static {0}:{1}.GroupRowValueNoteDisplayConverter}}", _common, TemplateHelper)
                    : string.Format("{{x:Static {0}:{1}.NoteDisplayConverter}}", _common, TemplateHelper);
                valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
            }
            else if (property.TryGetDynamicMetadata("DataType",
                out DataType dynamicDataType))
            {
                // Checked last: dynamic metadata is read only when nothing above matched, and the
                // result replaces the default binding.
                valueBinding = GetDynamicAttributes(property, dynamicDataType, valueBinding);
            }

            editor.Add(new XElement(XamlNamespaces.Presentation + typeof(TextBlock).Name + ".Text", valueBinding));
        }

        private XElement CreateDefaultSimpleRowValueBinding()
        {
            // One-way only; these cells display values and never write them back.
            return new XElement(XamlNamespaces.Presentation + "Binding", new XAttribute("Mode", "OneWay"),
                new XAttribute("Path", _bindingValue));
        }

        private XElement CreateDefaultGroupRowValueBinding()
        {
            // Binds the row handle, the grid and the value together, so the converter receives the
            // grid and row context along with the raw value.
            return new XElement(XamlNamespaces.Presentation + "MultiBinding",
                new XAttribute("Mode", "OneWay"),
                new XAttribute("Converter",
                    string.Format("{{x:Static {0}:{1}.GroupRowValueConverter}}", _common, TemplateHelper)),
                new XElement(XamlNamespaces.Presentation + "Binding",
                    new XAttribute("Path", "RowData.RowHandle.Value")),
                new XElement(XamlNamespaces.Presentation + "Binding",
                    new XAttribute("Path", "RowData.View.Grid")),
                new XElement(XamlNamespaces.Presentation + "Binding",
                    new XAttribute("Path", _bindingValue)));
        }

        private XElement GetDynamicAttributes(BusinessPropertyMetadata property, DataType dynamicDataType,
            XElement editValueBinding)
        {
            // Each matched case builds a new binding instead of changing the one passed in, so the
            // passed binding is returned only when no case applies.
            switch (dynamicDataType)
            {
                case DataType.Numeric:
                    // Without a Scale entry, a numeric type breaks out and keeps the default
                    // binding with no format; for example, scale 3 gives "n3", which shows 2.5 as
                    // "2.500".
                    if (property.TryGetDynamicMetadata("Scale", out int scale))
                    {
                        XElement decimalValueBinding = _isGroupRowValue ? CreateDefaultGroupRowValueBinding() : CreateDefaultSimpleRowValueBinding();
                        decimalValueBinding.Add(new XAttribute(XName.Get("StringFormat"), $"n{scale}"));
                        return decimalValueBinding;
                    }
                    break;
                case DataType.Currency:
                    XElement currencyValueBinding = _isGroupRowValue ? CreateDefaultGroupRowValueBinding() : CreateDefaultSimpleRowValueBinding();
                    currencyValueBinding.Add(new XAttribute(XName.Get("StringFormat"), "c2"));
                    return currencyValueBinding;
                case DataType.Length:
                    XElement lengthValueBinding = _isGroupRowValue ? CreateDefaultGroupRowValueBinding() : CreateDefaultSimpleRowValueBinding();
                    string lengthConverter = _isGroupRowValue
                        ? string.Format("{{x:Static {0}:{1}.GroupRowValueLengthConverter}}", _common, TemplateHelper)
                        : string.Format("{{x:Static {0}:{1}.LengthConverter}}", _common, TemplateHelper);
                    lengthValueBinding.SetAttributeValue(XName.Get("Converter"), lengthConverter);
                    return lengthValueBinding;
                case DataType.Volume:
                    XElement volumeValueBinding = _isGroupRowValue ? CreateDefaultGroupRowValueBinding() : CreateDefaultSimpleRowValueBinding();
                    // Picks the plain volume converter when the property is flagged as volume and
                    // the special-volume converter otherwise, for both the group-row and simple
                    // forms.
                    string volumeConverter = _isGroupRowValue
                        ? (property.IsVolume
                            ? string.Format("{{x:Static {0}:{1}.GroupRowValueVolumeConverter}}", _common, TemplateHelper)
                            : string.Format("{{x:Static {0}:{1}.GroupRowValueVolumeSpecialConverter}}", _common,
                                TemplateHelper))
                        : (property.IsVolume
                            ? string.Format("{{x:Static {0}:{1}.VolumeConverter}}", _common, TemplateHelper)
                            : string.Format("{{x:Static {0}:{1}.VolumeSpecialConverter}}", _common, TemplateHelper));
                    volumeValueBinding.SetAttributeValue(XName.Get("Converter"), volumeConverter);
                    return volumeValueBinding;
                case DataType.Force:
                    XElement forceValueBinding = _isGroupRowValue ? CreateDefaultGroupRowValueBinding() : CreateDefaultSimpleRowValueBinding();
                    string forceConverter = _isGroupRowValue
                        ? string.Format("{{x:Static {0}:{1}.GroupRowValueForceConverter}}", _common, TemplateHelper)
                        : string.Format("{{x:Static {0}:{1}.ForceConverter}}", _common, TemplateHelper);
                    forceValueBinding.SetAttributeValue(XName.Get("Converter"), forceConverter);
                    return forceValueBinding;
            }

            // Reached for types with no case, such as Date or Boolean, and for Numeric without a
            // scale; the binding then stays as built by the caller.
            return editValueBinding;
        }

        /// <summary>
        /// Same text block as for business properties; only the binding rules differ.
        /// </summary>
        private XElement CreateTextBlockElement(CalculatedValue calculatedValue)
        {
            _builder.AddNamespace(_foundation, XamlNamespaces.Foundation);
            string StyleValue = "{StaticResource {x:Static " + _foundation + ":DxGridResourceKeys.NormalTextBlockCellStyle}}";

            XElement reportElement = new XElement(XamlNamespaces.Presentation + typeof(TextBlock).Name,
                DefaultAttributes, XamlAttributes.TextTrimming(TextTrimming.CharacterEllipsis),
                XamlAttributes.Style(StyleValue)
            );
            ApplyAttributes(reportElement, calculatedValue);
            return reportElement;
        }

        private void ApplyAttributes(XElement editor, CalculatedValue calculatedValue)
        {
            _builder.AddNamespace(_common, XamlNamespaces.Common);
            // Calculated values use only their DataType; types without a case keep the unformatted
            // default binding.
            XElement valueBinding = _isGroupRowValue ? CreateDefaultGroupRowValueBinding() : CreateDefaultSimpleRowValueBinding();
            switch (calculatedValue.DataType)
            {
                case DataType.Boolean:
                    var valueConverter = _isGroupRowValue ? string.Format("{{x:Static {0}:{1}.GroupRowValueBooleanToStringConverter}}", _common, TemplateHelper)
                    : string.Format("{{x:Static {0}:{1}.BooleanToStringConverter}}", _common, TemplateHelper);
                    valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
                    break;
                case DataType.Date:
                    valueBinding.Add(new XAttribute(XName.Get("StringFormat"), "d"));
                    break;
                case DataType.Numeric:
                    // The decimal count comes from the calculated value; for example, 1 gives
                    // "n1", which shows 3.14159 as "3.1".
                    valueBinding.Add(new XAttribute(XName.Get("StringFormat"), $"n{calculatedValue.DecimalPlaces}"));
                    break;
                case DataType.Percentage:
                    valueBinding.Add(new XAttribute(XName.Get("StringFormat"), "p2"));
                    break;
                case DataType.Currency:
                    valueBinding.Add(new XAttribute(XName.Get("StringFormat"), "c2"));
                    break;
                case DataType.Length:
                    // Reuses the valueConverter variable declared in the Boolean case, which is
                    // legal because all switch sections share one scope.
                    valueConverter = _isGroupRowValue ? string.Format("{{x:Static {0}:{1}.GroupRowValueLengthConverter}}", _common, TemplateHelper)
                    : string.Format("{{x:Static {0}:{1}.LengthConverter}}", _common, TemplateHelper);
                    valueBinding.SetAttributeValue(XName.Get("Converter"), valueConverter);
                    break;
            }
            editor.Add(new XElement(XamlNamespaces.Presentation + typeof(TextBlock).Name + ".Text", valueBinding));
        }

        #endregion Methods
    }
}
