/*
 * Builds the WPF DataTemplate for one grid column's cells by writing XAML as LINQ to XML elements
 * and passing the root element to a TemplateBuilder. CreateCellTemplate checks the property
 * metadata in a fixed order and picks one editor: a preview image template from application
 * resources, a hyperlink box, a check box, a date editor, a lookup, a combo box, or a text or spin
 * editor. Each Create* method first registers, on the shared builder, the namespace prefixes and
 * keyed converter resources its markup uses; the builder then turns the element into the template.
 * Shared helpers add interaction behaviors and triggers, min/max limits, unit edit templates, and
 * color and font bindings. Besides returning a template, some paths write display converters into
 * the column data and may set unit flags on the property metadata, so callers see these changes
 * after the call.
 */
#region Namespace

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Xml.Linq;
using DevExpress.Xpf.Editors;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Methods;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.Methods;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.Converters;
using LormeNix.Common.UI.FilterConfiguration.Converters;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.ManagerBC;

#endregion

namespace LormeNix.Common.UI.FilterConfiguration
{
    /// <summary>
    /// Each instance serves one column. Its settings are fixed in the constructor, but it keeps one
    /// builder that collects namespaces and resources across the calls made on that instance.
    /// </summary>
    public class BusinessPropertyCellTemplateCreator
    {
        #region Fields

        /// <summary>
        /// Supplies the property metadata, the binding paths, the optional commands and converters,
        /// and receives the DisplayTextConverter and DisplayTextConverterParameter chosen while a
        /// template is built.
        /// </summary>
        private readonly IBusinessPropertyGridColumnData _columnData;
        /// <summary>
        /// When false, editors get IsReadOnly true and no update behaviors or mouse trigger. When
        /// true, they get a writable or converter-driven read-only state and the bulk-update
        /// behaviors. The combo box and email paths do not read this flag.
        /// </summary>
        private readonly bool _allowEditing;
        /// <summary>
        /// When true, the value editors add an explicit binding to CellValueBindingPath. Without it
        /// this class adds no value binding for the check, date, lookup or text editors.
        /// </summary>
        private readonly bool _isUnboundColumn;
        /// <summary>
        /// Shared by every Create* method. Namespace prefixes and Resources entries are added to it
        /// while the element tree is built, and Build then turns the finished element into a
        /// DataTemplate.
        /// </summary>
        private readonly TemplateBuilder<DataTemplate> _builder = new TemplateBuilder<DataTemplate>();

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores its arguments. No template is built until one of the public methods is
        /// called.
        /// </summary>
        public BusinessPropertyCellTemplateCreator(IBusinessPropertyGridColumnData columnData, bool allowEditing, bool isUnboundColumn)
        {
            _columnData = columnData;
            _allowEditing = allowEditing;
            _isUnboundColumn = isUnboundColumn;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The first check that matches decides the editor, so the order matters. A structure model
        /// property gets the preview image template even if it is also an email or boolean
        /// property, and an email property is never given a check box. Anything left over falls
        /// through to the text or spin editor.
        /// </summary>
        public DataTemplate CreateCellTemplate()
        {
            // This template comes from application resources and not from the builder. If the key
            // is missing, or the resource is not a DataTemplate, the method returns null.
            if (Property.Id == Metadata.StructureBusinessPropertyModelId)
            {
                return FindDataTemplate(QueryPropertiesTemplateHelper.PreviewImageCellTemplateKey);
            }

            if (Property.IsEmailAddress)
            {
                // The argument is evaluated before Build runs, so the namespaces and resources the
                // element needs are already registered on the builder when the template is made.
                return _builder.Build(CreateEmailAddressElement());
            }

            if (QueryPropertiesTemplateHelper.UseBooleanDisplayTemplate(Property))
            {
                return _builder.Build(CreateCheckEditElement());
            }

            if (QueryPropertiesTemplateHelper.UseDateTimeDisplayTemplate(Property))
            {
                return _builder.Build(CreateDateEditElement());
            }

            if (QueryPropertiesTemplateHelper.UseLookUpEditDisplayTemplate(Property))
            {
                return _builder.Build(CreateLookUpEditElement());
            }

            // The helper reports the enum type through the out variable. The combo box uses it for
            // the default display converter when a bound column has no custom converter.
            if (QueryPropertiesTemplateHelper.UseComboBoxDisplayTemplate(Property, out var enumType))
            {
                return _builder.Build(CreateComboBoxEditElement(enumType));
            }

            return _builder.Build(CreateTextEditElement());
        }

        /// <summary>
        /// Only boolean properties get a separate read-only template, a check mark image. For every
        /// other property this returns null.
        /// </summary>
        public DataTemplate CreateReadOnlyTemplate()
        {
            if (QueryPropertiesTemplateHelper.UseBooleanDisplayTemplate(Property))
            {
                return _builder.Build(CreateReadOnlyBooleanTemplate());
            }

            return null;
        }

        #endregion

        #region Private Methods

        private static XNamespace Common => XamlNamespaces.Common;

        private static XNamespace Dxe => XamlNamespaces.DxEditors;

        private static XNamespace Foundation => XamlNamespaces.Foundation;

        /// <summary>
        /// The name of the helper class, written into x:Static markup strings. It must match the
        /// class that the "common" prefix resolves to, and nameof keeps it in step if the class is
        /// renamed.
        /// </summary>
        private static string TemplateHelper => nameof(QueryPropertiesTemplateHelper);

        /// <summary>
        /// An attached property element name in the interactivity namespace. Editors put their
        /// behavior collection under it.
        /// </summary>
        private static XName InteractionBehaviors => XamlNamespaces.Interactivity + "Interaction.Behaviors";

        /// <summary>
        /// Attached property element for trigger collections. The date editor's GotFocus trigger
        /// and the mouse trigger share one element of this name.
        /// </summary>
        private static XName InteractionTriggers => XamlNamespaces.Interactivity + "Interaction.Triggers";

        /// <summary>
        /// Because this is an iterator, each enumeration yields new XAttribute objects. That lets
        /// the same set be added to both the outer TextEdit and the nested ComboBoxEdit. Every
        /// editor built with it is named PART_Editor.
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

        /// <summary>
        /// Read again from the column data on each access. Changes made through it, such as the
        /// unit flags set in ApplyAttributes, affect the shared metadata object itself.
        /// </summary>
        private BusinessPropertyMetadata Property => _columnData.Property;

        /// <summary>
        /// A CheckEdit whose display template draws only a fixed-size check mark image. The image's
        /// Visibility is bound to the cell value through a converter, so the box shows a mark or
        /// nothing instead of a live check box.
        /// </summary>
        private XElement CreateReadOnlyBooleanTemplate()
        {
            _builder.AddNamespace(Prefix.Dxe, Dxe);
            _builder.AddNamespace(Prefix.Foundation, Foundation);
            var n1 = XamlNamespaces.ClrNamespace<BusinessPropertyBooleanToVisibilityConverter>();
            _builder.AddNamespace("n1", n1);

            // Added as a keyed resource on the builder so the Visibility binding can refer to it
            // with StaticResource. The key in the binding string below must match this one.
            var converterElement = new XElement(n1 + Name<BusinessPropertyBooleanToVisibilityConverter>(), XamlAttributes.Key("_booleanToVisibilityConverter"));
            _builder.Resources.Add(converterElement);

            var binding = new XElement(XamlNamespaces.Presentation + "Binding",
                                    new XAttribute("Converter", "{StaticResource _booleanToVisibilityConverter}"),
                                    new XAttribute("Path", _columnData.CellValueBindingPath));

            // Replaces the CheckEdit's display template. The image and its Visibility binding are
            // the only visible content of the cell.
            var cedt = new XElement(Dxe + Name<CheckEdit>() + ".DisplayTemplate",
                           new XElement(XamlNamespaces.Presentation + Name<ControlTemplate>(),
                                        new XElement(XamlNamespaces.Presentation + Name<Image>(),
                                                     XamlAttributes.Create(FrameworkElement.WidthProperty, "11"),
                                                     XamlAttributes.Create(FrameworkElement.HeightProperty, "10"),
                                                     XamlAttributes.HorizontalAlignment(HorizontalAlignment.Center),
                                                     XamlAttributes.VerticalAlignment(VerticalAlignment.Center),
                                                     XamlAttributes.Create(UIElement.SnapsToDevicePixelsProperty, "true"),
                                                     XamlAttributes.Create(System.Windows.Controls.Image.SourceProperty, "{DynamicResource icoBlackChekcMark1211Image}"),
                                                     new XElement(XamlNamespaces.Presentation + Name<Image>() + ".Visibility", binding))));

            var cedit = new XElement(Dxe + Name<CheckEdit>(),
                                                    XamlAttributes.Name("PART_Editor"),
                                                    XamlAttributes.HorizontalAlignment(HorizontalAlignment.Center),
                                                    XamlAttributes.VerticalAlignment(VerticalAlignment.Center),
                                                    cedt);

            var gridElement = new XElement(XamlNamespaces.Presentation + Name<Grid>(), XamlAttributes.Margin("5,2,5,2"), cedit);

            // Only the background is applied here. Foreground, font and decoration bindings do not
            // reach the image-based display.
            ApplyColorAndFontAttributes(gridElement, false, true, false, false);

            return gridElement;
        }

        /// <summary>
        /// The address is shown as a read-only, underlined hyperlink box bound one way to the cell
        /// value. Navigating runs SendEmailCommand on the DataContext of the nearest GridControl
        /// ancestor, which is why the dxg prefix must be registered. This path adds no color or
        /// font bindings.
        /// </summary>
        private XElement CreateEmailAddressElement()
        {
            _builder.AddNamespace(Prefix.Foundation, Foundation);
            _builder.AddNamespace(Prefix.Dxg, XamlNamespaces.DxGrid);

            var element = new XElement(Foundation + Name<HyperlinkBox>(),
                                XamlAttributes.Padding("5,2,5,2"),
                                XamlAttributes.HorizontalAlignment(HorizontalAlignment.Stretch),
                                XamlAttributes.VerticalAlignment(VerticalAlignment.Center),
                                XamlAttributes.Create(Control.BackgroundProperty, "Transparent"),
                                XamlAttributes.Create(Control.BorderThicknessProperty, "0"),
                                XamlAttributes.Create(TextBoxBase.IsReadOnlyProperty, "true"),
                                XamlAttributes.Create(HyperlinkBox.NavigatingCommandProperty, "{Binding Path=DataContext.SendEmailCommand, RelativeSource={RelativeSource Mode=FindAncestor, AncestorType=dxg:GridControl}}"),
                                XamlAttributes.Create(TextBox.TextProperty, $"{{Binding Mode=OneWay, Path={_columnData.CellValueBindingPath}}}"),
                                XamlAttributes.Create(TextBox.TextAlignmentProperty, "Left"),
                                XamlAttributes.Create(TextBox.TextDecorationsProperty, "Underline"),
                                XamlAttributes.Create(FrameworkElement.ToolTipProperty, Resource.EmailAddress_ToolTip));

            return element;
        }

        /// <summary>
        /// Builds a DateEdit in this order: a date-filter behavior, an optional GotFocus command
        /// trigger, min/max limits, a read-only state and editing behavior, an optional value
        /// binding for unbound columns, the mouse trigger, and then colors. The later steps append
        /// to the behavior and trigger elements created by the earlier ones.
        /// </summary>
        private XElement CreateDateEditElement()
        {
            _builder.AddNamespace(Prefix.Dxe, Dxe);
            _builder.AddNamespace(Prefix.Common, Common);
            _builder.AddNamespace(Prefix.Foundation, Foundation);
            _builder.AddNamespace(Prefix.I, XamlNamespaces.Interactivity);

            XElement editElement;
            // Copies Column.Tag.DateFilter into the attached property
            // DateEditDateEnabledConverter.DateFilter on the editor. The "foundation:" text in
            // that value relies on the Foundation prefix registered above.
            var bindElement = new XElement(Common + Name<BindPropertyBehavior>(),
                                                                new XAttribute("TargetValue", "{Binding Column.Tag.DateFilter}"),
                                                                new XAttribute("TargetProperty", "foundation:DateEditDateEnabledConverter.DateFilter"));
            var attachedBehaviors = new XElement(InteractionBehaviors, bindElement);
            editElement = new XElement(Dxe + Name<DateEdit>(), DefaultAttributes, attachedBehaviors);
            // The field is only checked to decide whether to add the trigger. At runtime the
            // command itself is read through the binding on Column.Tag, and a blank parameter
            // leaves CommandParameter out.
            if (_columnData.DateEditGotFocusCommand != null)
            {
                _builder.AddNamespace(Prefix.Dxg, XamlNamespaces.DxGrid);
                _builder.AddNamespace(Prefix.I, XamlNamespaces.Interactivity);

                var invokeCommandAction = new XElement(XamlNamespaces.Interactivity + "InvokeCommandAction", new XAttribute("Command", $"{{Binding Path=Column.Tag.DateEditGotFocusCommand}}"));
                if (!string.IsNullOrWhiteSpace(_columnData.DateEditGotFocusCommandParameter))
                {
                    invokeCommandAction.Add(new XAttribute("CommandParameter", _columnData.DateEditGotFocusCommandParameter));
                }

                var eventTrigger = new XElement(XamlNamespaces.Interactivity + "EventTrigger", new XAttribute("EventName", "GotFocus"), (invokeCommandAction));
                editElement.Add(new XElement(InteractionTriggers, eventTrigger));
            }

            // The true argument makes the limit strings parse as dates, not numbers.
            ApplyMinMaxValueAttributes(editElement, true);

            if (_allowEditing)
            {
                // This needs both a converter and at least one binding. The converter becomes a
                // keyed resource, and a MultiBinding over the listed paths drives IsReadOnly with
                // ConverterParameter "invert". If either is missing, IsReadOnly is simply false.
                if (_columnData.CellEnabledConverter != null && _columnData.CellEnabledConverterBindings.Any())
                {
                    var n1 = XamlNamespaces.ClrNamespace(_columnData.CellEnabledConverter);
                    _builder.AddNamespace("n1", n1);

                    var converterElement = new XElement(n1 + Name(_columnData.CellEnabledConverter), XamlAttributes.Key("_cellEnabledConverter"));
                    _builder.Resources.Add(converterElement);

                    var multiBinding = new XElement(XamlNamespaces.Presentation + "MultiBinding",
                                                    new XAttribute("Converter", "{StaticResource _cellEnabledConverter}"),
                                                    new XAttribute("ConverterParameter", "invert"),
                                                    _columnData.CellEnabledConverterBindings.Select(b => BindingElement(b.Item1, b.Item2)));

                    editElement.Add(new XElement(Dxe + Name<DateEdit>() + ".IsReadOnly", multiBinding));
                }
                else
                {
                    editElement.Add(new XElement(Dxe + Name<DateEdit>() + ".IsReadOnly", false));
                }

                _builder.AddNamespace(Prefix.Dxg, XamlNamespaces.DxGrid);
                _builder.AddNamespace(Prefix.I, XamlNamespaces.Interactivity);
                _builder.AddNamespace(Prefix.Foundation, Foundation);

                // OneWayToSource means the behavior pushes its IsBulkUpdating value up into the
                // grid's DataContext and never reads it. FilterMethod is taken from the column's
                // Tag.
                var isBulkUpdatingBinding = "{Binding RelativeSource={RelativeSource Mode=FindAncestor, AncestorType=dxg:GridControl},\r\n                                             Path=DataContext.IsBulkUpdating, Mode=OneWayToSource}";
                var filterMethodBinding = "{Binding Column.Tag.DateEditRowFilter}";

                var dateEditUpdateSelectedBehaviorElement = new XElement(Foundation + Name<DateEditUpdateSelectedBehavior>(),
                                                                         new XAttribute("IsBulkUpdating", isBulkUpdatingBinding),
                                                                         new XAttribute("FilterMethod", filterMethodBinding));
                // The behaviors element created above already exists here, so the update behavior
                // joins the BindPropertyBehavior in one Interaction.Behaviors element instead of a
                // second property element.
                var behaviors = editElement.Element(InteractionBehaviors);
                if (behaviors != null)
                {
                    behaviors.Add(dateEditUpdateSelectedBehaviorElement);
                }
                else
                {
                    editElement.Add(new XElement(InteractionBehaviors, dateEditUpdateSelectedBehaviorElement));
                }
            }
            else
            {
                editElement.Add(new XElement(Dxe + Name<DateEdit>() + ".IsReadOnly", true));
            }

            // Unbound date cells are bound to the value path through
            // ShortDateStringToDateTimeConverter. PropertyChanged pushes each change to the source
            // at once instead of waiting for focus to leave.
            if (_isUnboundColumn)
            {
                var converterElement = new XElement(Common + Name<ShortDateStringToDateTimeConverter>(), XamlAttributes.Key("_editValueConverter"));
                _builder.Resources.Add(converterElement);

                var binding = new XElement(XamlNamespaces.Presentation + "Binding",
                                        new XAttribute("Converter", "{StaticResource _editValueConverter}"),
                                        new XAttribute("Path", _columnData.CellValueBindingPath),
                                        new XAttribute("UpdateSourceTrigger", "PropertyChanged"));

                editElement.Add(new XElement(Dxe + Name<DateEdit>() + ".EditValue", binding));
            }

            // The mouse trigger comes after the GotFocus trigger, so when both exist they end up
            // in the same Interaction.Triggers element.
            AddPreviewMouseButtonElement(editElement);
            ApplyColorAndFontAttributes(editElement, true, true, true, true);

            return editElement;
        }

        /// <summary>
        /// A centered CheckEdit inside a padded Grid. It shares the editing rules of the other
        /// editors: a read-only state from the cell-enabled converter or the editing flag, the
        /// toggle behavior and the mouse trigger.
        /// </summary>
        private XElement CreateCheckEditElement()
        {
            _builder.AddNamespace(Prefix.Dxe, Dxe);
            _builder.AddNamespace(Prefix.Dxg, XamlNamespaces.DxGrid);

            // With ClickMode.Release the click registers when the mouse button is released, not
            // when it is pressed.
            var cedit = new XElement(Dxe + Name<CheckEdit>(),
                                    XamlAttributes.Name("PART_Editor"),
                                    XamlAttributes.HorizontalAlignment(HorizontalAlignment.Center),
                                    XamlAttributes.VerticalAlignment(VerticalAlignment.Center),
                                    XamlAttributes.Create(CheckEdit.ClickModeProperty, ClickMode.Release));

            if (_allowEditing)
            {
                if (_columnData.CellEnabledConverter != null && _columnData.CellEnabledConverterBindings.Any())
                {
                    var n1 = XamlNamespaces.ClrNamespace(_columnData.CellEnabledConverter);
                    _builder.AddNamespace("n1", n1);

                    var converterElement = new XElement(n1 + Name(_columnData.CellEnabledConverter), XamlAttributes.Key("_cellEnabledConverter"));
                    _builder.Resources.Add(converterElement);

                    var multiBinding = new XElement(XamlNamespaces.Presentation + "MultiBinding",
                                                    new XAttribute("Converter", "{StaticResource _cellEnabledConverter}"),
                                                    new XAttribute("ConverterParameter", "invert"),
                                                    _columnData.CellEnabledConverterBindings.Select(b => BindingElement(b.Item1, b.Item2)));

                    cedit.Add(new XElement(Dxe + Name<CheckEdit>() + ".IsReadOnly", multiBinding));
                }
                else
                {
                    cedit.Add(new XElement(Dxe + Name<CheckEdit>() + ".IsReadOnly", false));
                }

                _builder.AddNamespace(Prefix.I, XamlNamespaces.Interactivity);
                _builder.AddNamespace(Prefix.Foundation, Foundation);

                var isBulkUpdatingBinding = "{Binding RelativeSource={RelativeSource Mode=FindAncestor, AncestorType=dxg:GridControl},\r\n                                             Path=DataContext.IsBulkUpdating, Mode=OneWayToSource}";
                var filterMethodBinding = "{Binding Column.Tag.CheckEditRowFilter}";
                var attachedBehaviors = new XElement(InteractionBehaviors,
                                                     new XElement(Foundation + Name<CheckEditToggleSelectedBehavior>(),
                                                                  new XAttribute("IsBulkUpdating", isBulkUpdatingBinding),
                                                                  new XAttribute("FilterMethod", filterMethodBinding)));
                cedit.Add(attachedBehaviors);
            }
            else
            {
                cedit.Add(new XElement(Dxe + Name<CheckEdit>() + ".IsReadOnly", true));
            }

            // Unbound cells bind IsChecked straight to the value path with no converter.
            if (_isUnboundColumn)
            {
                var binding = BindingElement(_columnData.CellValueBindingPath);
                cedit.Add(new XElement(Dxe + Name<CheckEdit>() + ".IsChecked", binding));
            }

            AddPreviewMouseButtonElement(cedit);

            // The margin is on the wrapping Grid, not on the CheckEdit, so the colors applied
            // below cover the whole padded cell.
            var gridElement = new XElement(XamlNamespaces.Presentation + Name<Grid>(), XamlAttributes.Margin("5,2,5,2"), cedit);

            ApplyColorAndFontAttributes(gridElement, false, true, false, false);

            return gridElement;
        }

        /// <summary>
        /// A CustomLookUpEdit whose items come from a MultiBinding and whose closed state is drawn
        /// by a TextBlock display template. Up to three CLR namespaces can be needed here, which is
        /// why the prefixes n1, n2 and n3 are kept apart.
        /// </summary>
        private XElement CreateLookUpEditElement()
        {
            var n1 = XamlNamespaces.ClrNamespace<BusinessPropertyToValueConverter>();
            _builder.AddNamespace("n1", n1);
            _builder.AddNamespace(Prefix.Common, Common);
            _builder.AddNamespace(Prefix.Foundation, Foundation);

            var style = "{StaticResource {x:Static foundation:DxGridResourceKeys.NormalTextBlockCellStyle}}";

            var converterElement = new XElement(n1 + Name<BusinessPropertyToValueConverter>(), XamlAttributes.Key("_textValueConverter"));
            _builder.Resources.Add(converterElement);

            var binding = new XElement(XamlNamespaces.Presentation + "Binding",
                                    new XAttribute("Converter", "{StaticResource _textValueConverter}"),
                                    new XAttribute("Path", _columnData.CellValueBindingPath));

            // The TextBlock takes foreground, background, font and decoration values from the
            // templated lookup editor. Color bindings set on the editor therefore also reach the
            // displayed text, which comes from the cell value through
            // BusinessPropertyToValueConverter.
            var cedt = new XElement(Foundation + Name<CustomLookUpEdit>() + ".DisplayTemplate",
                                    new XElement(XamlNamespaces.Presentation + Name<ControlTemplate>(),
                                        new XElement(XamlNamespaces.Presentation + Name<TextBlock>(),
                                                     XamlAttributes.Padding("5,2,5,2"),
                                                     XamlAttributes.VerticalAlignment(VerticalAlignment.Center),
                                                     XamlAttributes.Style(style),
                                                     XamlAttributes.Create(TextBlock.ForegroundProperty, "{Binding Foreground, RelativeSource={RelativeSource TemplatedParent}}"),
                                                     XamlAttributes.Create(TextBlock.BackgroundProperty, "{Binding Background, RelativeSource={RelativeSource TemplatedParent}}"),
                                                     XamlAttributes.Create(TextBlock.FontFamilyProperty, "{Binding FontFamily, RelativeSource={RelativeSource TemplatedParent}}"),
                                                     XamlAttributes.Create(TextBlock.FontSizeProperty, "{Binding FontSize, RelativeSource={RelativeSource TemplatedParent}}"),
                                                     XamlAttributes.Create(TextBlock.FontStyleProperty, "{Binding FontStyle, RelativeSource={RelativeSource TemplatedParent}}"),
                                                     XamlAttributes.Create(TextBlock.FontWeightProperty, "{Binding FontWeight, RelativeSource={RelativeSource TemplatedParent}}"),
                                                     XamlAttributes.Create(TextBlock.TextDecorationsProperty, "{Binding TextDecorations, RelativeSource={RelativeSource TemplatedParent}}"),
                                                     new XElement(XamlNamespaces.Presentation + Name<TextBlock>() + ".Text", binding))));

            // Each tuple in LookUpItemsSourceBindings gives a path and an optional relative
            // source. A converter is attached only when one is configured.
            var multiBinding = new XElement(XamlNamespaces.Presentation + "MultiBinding", _columnData.LookUpItemsSourceBindings.Select(b => BindingElement(b.Item1, b.Item2)));

            if (_columnData.LookUpItemsSourceConverter != null)
            {
                var n2 = XamlNamespaces.ClrNamespace(_columnData.LookUpItemsSourceConverter);
                _builder.AddNamespace("n2", n2);

                var itemsSourceConverterElement = new XElement(n2 + Name(_columnData.LookUpItemsSourceConverter), XamlAttributes.Key("_lookUpItemsSourceConverter"));
                _builder.Resources.Add(itemsSourceConverterElement);

                multiBinding.Add(new XAttribute("Converter", "{StaticResource _lookUpItemsSourceConverter}"));
            }

            // The doubled braces give literal braces in the interpolated string. The result reads
            // {StaticResource {x:Static
            // common:QueryPropertiesTemplateHelper.LookUpEditPopupContentTemplateKey}}.
            var popupContentTemplate = $"{{StaticResource {{x:Static {Prefix.Common}:{TemplateHelper}.{nameof(QueryPropertiesTemplateHelper.LookUpEditPopupContentTemplateKey)}}}}}";
            var cedit = new XElement(Foundation + Name<CustomLookUpEdit>(),
                                    XamlAttributes.Name("PART_Editor"),
                                    XamlAttributes.FontFamily("Calibri"),
                                    XamlAttributes.Margin("5,2,5,2"),
                                    XamlAttributes.PopupContentTemplate(popupContentTemplate),
                                    XamlAttributes.ValueMember("Value"),
                                    XamlAttributes.DisplayMember("Value"),
                                    XamlAttributes.AutoPopulateColumns(false),
                                    XamlAttributes.AssignNullValueOnClearingEditText(true),
                                    XamlAttributes.Create(CustomLookUpEdit.AllowNullInputProperty, "{Binding Column.Tag.AllowNullInput}"),
                                    new XElement(Foundation + Name<CustomLookUpEdit>() + ".ItemsSource", multiBinding),
                                    new XElement(cedt));

            // As with the date editor, this null check only decides whether to emit the attribute.
            // The command is bound at runtime through Column.Tag.LookUpOpeningCommand.
            if (_columnData.LookUpOpeningCommand != null)
            {
                cedit.Add(XamlAttributes.Create(CustomLookUpEdit.GotFocusCommandProperty, "{Binding Column.Tag.LookUpOpeningCommand}"));
                if (!string.IsNullOrWhiteSpace(_columnData.LookUpOpeningCommandParameter))
                {
                    cedit.Add(XamlAttributes.Create(CustomLookUpEdit.GotFocusCommandParameterProperty, _columnData.LookUpOpeningCommandParameter));
                }
            }

            if (_allowEditing)
            {
                // Unlike the other editors, the lookup feeds the cell-enabled converter result
                // into IsEnabled and passes no "invert" parameter.
                if (_columnData.CellEnabledConverter != null && _columnData.CellEnabledConverterBindings.Any())
                {
                    var n3 = XamlNamespaces.ClrNamespace(_columnData.CellEnabledConverter);
                    _builder.AddNamespace("n3", n3);

                    var cellEnabledConverterElement = new XElement(n3 + Name(_columnData.CellEnabledConverter), XamlAttributes.Key("_cellEnabledConverter"));
                    _builder.Resources.Add(cellEnabledConverterElement);

                    var multiBinding2 = new XElement(XamlNamespaces.Presentation + "MultiBinding",
                                                    new XAttribute("Converter", "{StaticResource _cellEnabledConverter}"),
                                                    _columnData.CellEnabledConverterBindings.Select(b => BindingElement(b.Item1, b.Item2)));

                    cedit.Add(new XElement(Foundation + Name<CustomLookUpEdit>() + ".IsEnabled", multiBinding2));
                }
                else
                {
                    cedit.Add(new XElement(Foundation + Name<CustomLookUpEdit>() + ".IsEnabled", true));
                }

                _builder.AddNamespace(Prefix.Dxg, XamlNamespaces.DxGrid);
                _builder.AddNamespace(Prefix.I, XamlNamespaces.Interactivity);
                _builder.AddNamespace(Prefix.Foundation, Foundation);

                var isBulkUpdatingBinding = "{Binding RelativeSource={RelativeSource Mode=FindAncestor, AncestorType=dxg:GridControl},\r\n                                             Path=DataContext.IsBulkUpdating, Mode=OneWayToSource}";
                var filterMethodBinding = "{Binding Column.Tag.LookUpEditRowFilter}";
                var attachedBehaviors = new XElement(InteractionBehaviors,
                                                     new XElement(Foundation + Name<LookUpEditUpdateSelectedBehavior>(),
                                                                  new XAttribute("IsBulkUpdating", isBulkUpdatingBinding),
                                                                  new XAttribute("FilterMethod", filterMethodBinding)));
                cedit.Add(attachedBehaviors);
            }
            else
            {
                // When editing is not allowed, the lookup gets IsReadOnly true and no IsEnabled
                // value.
                cedit.Add(new XElement(Foundation + Name<CustomLookUpEdit>() + ".IsReadOnly", true));
            }

            if (_isUnboundColumn)
            {
                var editValueBinding = BindingElement(_columnData.CellValueBindingPath);
                cedit.Add(new XElement(Foundation + Name<CustomLookUpEdit>() + ".EditValue", editValueBinding));
            }

            AddPreviewMouseButtonElement(cedit);
            ApplyColorAndFontAttributes(cedit, true, true, true, true);

            return cedit;
        }

        /// <summary>
        /// Builds a Binding element for a path. The RelativeSource attribute is added only when the
        /// second argument is not null or whitespace; the text is used as given, for example
        /// "{RelativeSource Self}".
        /// </summary>
        private static XElement BindingElement(string pathExpression, string relativeSourceExpression = null)
        {
            if (string.IsNullOrWhiteSpace(relativeSourceExpression))
            {
                return new XElement(XamlNamespaces.Presentation + "Binding", new XAttribute("Path", pathExpression));
            }

            return new XElement(XamlNamespaces.Presentation + "Binding", new XAttribute("Path", pathExpression), new XAttribute("RelativeSource", relativeSourceExpression));
        }

        /// <summary>
        /// The cell is a TextEdit for display whose edit template is an in-place ComboBoxEdit. The
        /// combo box takes its items from Column.Tag.EnumItemsSource, stores DbValue, and binds its
        /// EditValue two ways to the templated TextEdit. Here the update behavior is added whatever
        /// the editing flag says.
        /// </summary>
        private XElement CreateComboBoxEditElement(Type enumType)
        {
            _builder.AddNamespace(Prefix.Dxe, Dxe);
            _builder.AddNamespace(Prefix.Dxg, XamlNamespaces.DxGrid);
            _builder.AddNamespace(Prefix.I, XamlNamespaces.Interactivity);
            _builder.AddNamespace(Prefix.Foundation, Foundation);

            var isBulkUpdatingBinding = "{Binding RelativeSource={RelativeSource Mode=FindAncestor, AncestorType=dxg:GridControl},\r\n                                             Path=DataContext.IsBulkUpdating, Mode=OneWayToSource}";
            var filterMethodBinding = "{Binding Column.Tag.ComboBoxRowFilter}";
            var attachedBehaviors = new XElement(InteractionBehaviors,
                                                 new XElement(Foundation + Name<ComboBoxUpdateSelectedBehavior>(),
                                                              new XAttribute("IsBulkUpdating", isBulkUpdatingBinding),
                                                              new XAttribute("FilterMethod", filterMethodBinding)));

            // The behavior is added inside the combo box in the edit template, not on the outer
            // TextEdit, so it belongs to the editor the user actually works with.
            var template = new XElement(Dxe + Name<TextEdit>() + ".EditTemplate",
                new XElement(XamlNamespaces.Presentation + Name<ControlTemplate>(),
                    new XElement(Dxe + Name<ComboBoxEdit>(),
                        DefaultAttributes,
                        XamlAttributes.ItemsSource("{Binding Path=Column.Tag.EnumItemsSource}"),
                        XamlAttributes.EditMode(EditMode.InplaceActive),
                        XamlAttributes.EditValue("{Binding Path=EditValue, RelativeSource={RelativeSource TemplatedParent}}"),
                        XamlAttributes.ValueMember("DbValue"),
                        attachedBehaviors)));

            var element = new XElement(Dxe + Name<TextEdit>(),
                                       DefaultAttributes,
                                       XamlAttributes.TextTrimming(TextTrimming.CharacterEllipsis),
                                       template);

            // Unbound columns bind Text to the value path. Bound columns get a display converter
            // on the column data instead.
            if (_isUnboundColumn)
            {
                var binding = BindingElement(_columnData.CellValueBindingPath);
                element.Add(new XElement(Dxe + Name<TextEdit>() + ".Text", binding));
            }
            else
            {
                ConverterSourceExtension converter = null;
                if (!string.IsNullOrWhiteSpace(Property.EnumConverter))
                {
                    // The converter type is loaded by name from the assembly named in the
                    // metadata. An instance that is not an IValueConverter, or a type that is not
                    // found, leaves converter null. Assembly.Load throws if the assembly cannot be
                    // loaded.
                    var assembly = Assembly.Load(Property.AssemblyDll);
                    if (assembly != null)
                    {
                        var typeInstance = assembly.CreateInstance(Property.EnumConverter);
                        if (typeInstance != null && typeInstance is IValueConverter)
                        {
                            converter = new ConverterSourceExtension((IValueConverter)typeInstance);
                        }
                    }
                }

                // The default converter is used when no custom converter was produced, and it is
                // given the enum type found by CreateCellTemplate.
                converter ??= new ConverterSourceExtension(new BusinessPropertyToEnumDisplayConverter(), enumType);
                _columnData.DisplayTextConverter = converter;
            }

            AddPreviewMouseButtonElement(element);
            ApplyColorAndFontAttributes(element, true, true, true, true);

            return element;
        }

        /// <summary>
        /// Numeric ranges give a SpinEdit and all other properties a TextEdit. Then come special
        /// cases by property id, the read-only state and behaviors, the unit attributes from
        /// ApplyAttributes, the mouse trigger, and colors.
        /// </summary>
        private XElement CreateTextEditElement()
        {
            _builder.AddNamespace(Prefix.Dxe, Dxe);

            XElement element;
            XName editorName;
            // The same two metadata keys are read by ApplyMinMaxValueAttributes, so the editor is
            // a SpinEdit only when at least one limit will be written. A SpinEdit gets no
            // MaxLength and no unbound Text binding.
            if (Property.DynamicMetadata.ContainsKey("MinRange") || Property.DynamicMetadata.ContainsKey("MaxRangeKey"))
            {
                editorName = Dxe + Name<SpinEdit>();
                element = new XElement(editorName, DefaultAttributes, new XAttribute(ButtonEdit.AllowDefaultButtonProperty.Name, "False"), XamlAttributes.TextTrimming(TextTrimming.CharacterEllipsis), new XAttribute(BaseEdit.AllowNullInputProperty.Name, "true"));

                ApplyMinMaxValueAttributes(element, false);
            }
            else
            {
                editorName = Dxe + Name<TextEdit>();
                element = new XElement(editorName, DefaultAttributes, XamlAttributes.TextTrimming(TextTrimming.CharacterEllipsis));
                // The default is 256 characters. It becomes 50 for properties of the tracking
                // point business object and 10000 for notes fields; the tracking point check is
                // made first.
                var maxLength = 256;
                if (Property.BusinessObjectMetadataId == Metadata.BusinessObjectTrackingPoint)
                {
                    maxLength = 50;
                }
                else if (Metadata.NotesFieldBusinessPropertyIds.Contains(Property.Id))
                {
                    maxLength = 10000;
                }

                element.Add(new XAttribute(TextEditBase.MaxLengthProperty.Name, maxLength));

                if (_isUnboundColumn)
                {
                    var binding = BindingElement(_columnData.CellValueBindingPath);
                    element.Add(new XElement(Dxe + Name<TextEdit>() + ".Text", binding));
                }
            }

            // Both calendar unit size properties display with two decimals, so 3.5 is shown as
            // "3.50".
            if ((Property.Id == Metadata.CalendarUnitBusinessPropertyUnitSize) || (Property.Id == Metadata.CalendarUnitBusinessPropertyScheduledUnitSize))
            {
                element.Add(new XAttribute(BaseEdit.DisplayFormatStringProperty.Name, "n2"));
            }
            else if (Metadata.NotesFieldBusinessPropertyIds.Contains(Property.Id))
            {
                // Notes show their full text as a tooltip. The tooltip is enabled through
                // StringToBooleanConverter applied to that same text, and the text wraps.
                _builder.AddNamespace(Prefix.Foundation, Foundation);
                var converterElement = new XElement(Foundation + Name<StringToBooleanConverter>(), XamlAttributes.Key("_stringToBooleanConverter"));
                _builder.Resources.Add(converterElement);

                element.Add(new XAttribute(FrameworkElement.ToolTipProperty.Name, "{Binding Text, RelativeSource={RelativeSource Self}}"));
                element.Add(new XAttribute("ToolTipService." + ToolTipService.IsEnabledProperty.Name, "{Binding Text, RelativeSource={RelativeSource Self}, Converter={StaticResource _stringToBooleanConverter}}"));

                element.Add(new XAttribute(TextEditBase.TextWrappingProperty.Name, "Wrap"));

                // For editable notes the Tag is set to "AcceptsAltReturn" and content is aligned
                // to the top.
                if (_allowEditing)
                {
                    element.Add(new XAttribute(FrameworkElement.TagProperty.Name, "AcceptsAltReturn"));
                    element.Add(new XAttribute(Control.VerticalContentAlignmentProperty.Name, "Top"));
                }
            }

            if (_allowEditing)
            {
                if (_columnData.CellEnabledConverter != null && _columnData.CellEnabledConverterBindings.Any())
                {
                    var n1 = XamlNamespaces.ClrNamespace(_columnData.CellEnabledConverter);
                    _builder.AddNamespace("n1", n1);

                    var converterElement = new XElement(n1 + Name(_columnData.CellEnabledConverter), XamlAttributes.Key("_cellEnabledConverter"));
                    _builder.Resources.Add(converterElement);

                    var multiBinding = new XElement(XamlNamespaces.Presentation + "MultiBinding",
                                                    new XAttribute("Converter", "{StaticResource _cellEnabledConverter}"),
                                                    new XAttribute("ConverterParameter", "invert"),
                                                    _columnData.CellEnabledConverterBindings.Select(b => BindingElement(b.Item1, b.Item2)));

                    // editorName is either SpinEdit or TextEdit, so the IsReadOnly property
                    // element always names the editor that was created.
                    element.Add(new XElement(editorName + ".IsReadOnly", multiBinding));
                }
                else
                {
                    element.Add(new XElement(editorName + ".IsReadOnly", false));
                }

                _builder.AddNamespace(Prefix.Dxg, XamlNamespaces.DxGrid);
                _builder.AddNamespace(Prefix.I, XamlNamespaces.Interactivity);
                _builder.AddNamespace(Prefix.Foundation, Foundation);

                var isBulkUpdatingBinding = "{Binding RelativeSource={RelativeSource Mode=FindAncestor, AncestorType=dxg:GridControl},\r\n                                             Path=DataContext.IsBulkUpdating, Mode=OneWayToSource}";
                var filterMethodBinding = "{Binding Column.Tag.TextEditRowFilter}";
                var attachedBehaviors = new XElement(InteractionBehaviors,
                                                     new XElement(Foundation + Name<TextEditUpdateSelectedBehavior>(),
                                                                  new XAttribute("IsBulkUpdating", isBulkUpdatingBinding),
                                                                  new XAttribute("FilterMethod", filterMethodBinding)));
                element.Add(attachedBehaviors);
            }
            else
            {
                element.Add(new XElement(editorName + ".IsReadOnly", true));
            }

            // ApplyAttributes runs after the read-only state is set. It may add a replacement edit
            // template or set a display converter, and then the trigger and colors are added to
            // the same element.
            ApplyAttributes(element);
            AddPreviewMouseButtonElement(element);
            ApplyColorAndFontAttributes(element, true, true, true, true);

            return element;
        }

        /// <summary>
        /// For method properties it first copies one unit flag from the method's underlying
        /// business property. It then applies the first matching rule in a fixed order: int,
        /// currency, percentage, time, area, volume, special volume, force, length, distance, day
        /// of week, notes, and last the dynamic DataType.
        /// </summary>
        private void ApplyAttributes(XElement editor)
        {
            // The method is fetched by the id parsed from DynamicId. Its function and its
            // referenced business property decide whether a unit flag is copied.
            if (Property.BusinessObjectMetadataId == Metadata.MethodsBusinessObjectMetadataId)
            {
                Guid.TryParse(Property.DynamicId, out var methodId);
                var method = ManagerBCMapper.Instance.GetManagerBC<MethodManagerBC, Method>().Get(methodId);
                // Count methods are skipped because they are not measured in the unit of the
                // property they count.
                if (method is { BusinessPropertyId: not null } && method.MethodFunction != MethodFunction.Count)
                {
                    var businessPropertyMetadata = MetadataHelper.GetBusinessPropertyMetadata(method.BusinessPropertyId.Value);
                    if (businessPropertyMetadata is { IsLength: true })
                    {
                        // Only the first matching flag is copied, in the order length, volume,
                        // special volume, force. Because Property refers to the shared metadata
                        // object, the flag stays set after this call.
                        Property.IsLength = true;
                    }
                    else if (businessPropertyMetadata is { IsVolume: true })
                    {
                        Property.IsVolume = true;
                    }
                    else if (businessPropertyMetadata is { IsSpecialVolume: true })
                    {
                        Property.IsSpecialVolume = true;
                    }
                    else if (businessPropertyMetadata is { IsForce: true })
                    {
                        Property.IsForce = true;
                    }
                }
            }

            // The int check comes first, so an int property that also has a unit flag gets only
            // the "n0" mask and right alignment.
            if (Property.DataType == typeof(int))
            {
                editor.Add(XamlAttributes.Mask("n0"), XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right));
                return;
            }

            if (Property.IsCurrency)
            {
                CreateCurrencyTemplate(editor);
                return;
            }

            if (Property.IsPercentage)
            {
                CreatePercentageTemplate(editor);
                return;
            }

            if (Property.IsTime)
            {
                editor.Add(XamlAttributes.Mask("t"), XamlAttributes.MaskType(MaskType.DateTimeAdvancingCaret));
                return;
            }

            if (Property.IsArea)
            {
                _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.AreaConverter;
                _columnData.DisplayTextConverterParameter = QueryPropertiesTemplateHelper.AreaConverterParameter;
                return;
            }

            if (Property.IsVolume)
            {
                _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.VolumeConverter;
                _columnData.DisplayTextConverterParameter = QueryPropertiesTemplateHelper.VolumeConverterParameter;
                return;
            }

            if (Property.IsSpecialVolume)
            {
                _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.VolumeSpecialConverter;
                return;
            }

            if (Property.IsForce)
            {
                _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.ForceConverter;
                return;
            }

            if (Property.IsLength)
            {
                CreateLengthTemplate(editor);
                return;
            }

            if (Property.IsDistance)
            {
                _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.DistanceConverter;
                _columnData.DisplayTextConverterParameter = QueryPropertiesTemplateHelper.DistanceConverterParameter;
                return;
            }

            if (Property.IsDayOfWeek)
            {
                _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.DateTimeToDayOfWeekConverter;
                return;
            }

            if (Metadata.NotesFieldBusinessPropertyIds.Contains(Property.Id))
            {
                _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.NoteDisplayConverter;
                return;
            }

            // Used only when no earlier flag matched. DataType values outside the switch cases add
            // nothing.
            if (Property.TryGetDynamicMetadata("DataType", out DataType dynamicDataType))
            {
                ApplyAttributes(editor, dynamicDataType);
            }
        }

        /// <summary>
        /// Writes MinValue and MaxValue attributes, named after SpinEdit's properties, from the
        /// "MinRange" and "MaxRangeKey" metadata. The date editor uses the same attribute names.
        /// </summary>
        private void ApplyMinMaxValueAttributes(XElement editor, bool isDateEdit)
        {
            if (Property.TryGetDynamicMetadata("MinRange", out string minRange))
            {
                // Date limits are parsed in the current culture and written back in en-US format.
                // Numeric limits only lose their thousands separators, so "1,000" becomes "1000".
                // DateTime.Parse throws on text it cannot read as a date.
                minRange = isDateEdit ? DateTime.Parse(minRange).ToString(CultureInfo.GetCultureInfo("en-us")) : minRange.Replace(",", "");
                editor.Add(new XAttribute(SpinEdit.MinValueProperty.Name, minRange));
            }

            if (Property.TryGetDynamicMetadata("MaxRangeKey", out string maxRange))
            {
                maxRange = isDateEdit ? DateTime.Parse(maxRange).ToString(CultureInfo.GetCultureInfo("en-us")) : maxRange.Replace(",", "");
                editor.Add(new XAttribute(SpinEdit.MaxValueProperty.Name, maxRange));
            }
        }

        /// <summary>
        /// Only when editing is allowed, it adds a PreviewMouseLeftButtonDown trigger that invokes
        /// the grid DataContext's PreviewMouseLeftButtonDownCommand, passing the nearest UIElement
        /// ancestor as the parameter.
        /// </summary>
        private void AddPreviewMouseButtonElement(XElement editor)
        {
            if (_allowEditing)
            {
                _builder.AddNamespace(Prefix.Dxg, XamlNamespaces.DxGrid);
                _builder.AddNamespace(Prefix.I, XamlNamespaces.Interactivity);

                var commandElement = new XElement(XamlNamespaces.Interactivity + "InvokeCommandAction",
                                                  new XAttribute("Command", "{Binding Path=DataContext.PreviewMouseLeftButtonDownCommand, \r\n                                                    RelativeSource={RelativeSource Mode=FindAncestor, AncestorType={x:Type dxg:GridControl}}}"),
                                                  new XAttribute("CommandParameter", @"{Binding RelativeSource={RelativeSource Mode=FindAncestor, AncestorType={x:Type UIElement}}}")
                                                 );
                var triggerElement = new XElement(XamlNamespaces.Interactivity + "EventTrigger", new XAttribute("EventName", "PreviewMouseLeftButtonDown"), commandElement);

                // The trigger is appended to an existing triggers element if there is one, so an
                // editor never ends up with two Interaction.Triggers property elements.
                var interactionTriggersElement = editor.Element(InteractionTriggers);
                if (interactionTriggersElement != null)
                {
                    interactionTriggersElement.Add(triggerElement);
                }
                else
                {
                    editor.Add(new XElement(InteractionTriggers, triggerElement));
                }
            }
        }

        /// <summary>
        /// Applies formatting from the metadata DataType when no property flag matched. For
        /// example, Numeric with a Scale of 3 right-aligns the editor and adds the mask "n3";
        /// without a Scale it only right-aligns.
        /// </summary>
        private void ApplyAttributes(XElement editor, DataType dynamicDataType)
        {
            switch (dynamicDataType)
            {
                case DataType.Numeric:
                    editor.Add(XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right));
                    if (Property.TryGetDynamicMetadata("Scale", out int scale))
                    {
                        editor.Add(XamlAttributes.Mask("n" + scale));
                    }

                    break;
                case DataType.Percentage:
                    CreatePercentageTemplate(editor);
                    break;
                case DataType.Currency:
                    CreateCurrencyTemplate(editor);
                    break;
                case DataType.Length:
                    CreateLengthTemplate(editor);
                    break;
                case DataType.Volume:
                    _columnData.DisplayTextConverter = Property.IsVolume ? QueryPropertiesTemplateHelper.VolumeConverter : QueryPropertiesTemplateHelper.VolumeSpecialConverter;
                    break;
                case DataType.Force:
                    _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.ForceConverter;
                    break;
            }
        }

        /// <summary>
        /// Sets the length converter for display and also replaces the edit template with a
        /// AlmedexTextEdit that converts in both directions with the same converter. The value is
        /// written back once on LostFocus, not on every keystroke, so partial input is not
        /// converted.
        /// </summary>
        private void CreateLengthTemplate(XElement editor)
        {
            // The column gets the static converter object for display, while the edit template
            // below points to the same converter through an x:Static markup string.
            _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.LengthConverter;

            _builder.AddNamespace(Prefix.Common, XamlNamespaces.Common);
            _builder.AddNamespace(Prefix.Foundation, XamlNamespaces.Foundation);

            // With the prefix and helper name filled in, this reads {x:Static
            // common:QueryPropertiesTemplateHelper.LengthConverter}. It is used both as the
            // editor's display converter and as the binding converter.
            var converter = $"{{x:Static {Prefix.Common}:{TemplateHelper}.{nameof(QueryPropertiesTemplateHelper.LengthConverter)}}}";
            var template = new XElement(Dxe + Name<TextEdit>() + ".EditTemplate",
                                        new XElement(XamlNamespaces.Presentation + Name<ControlTemplate>(),
                                        new XElement(Foundation + Name<AlmedexTextEdit>(),
                                        XamlAttributes.Name("PART_Editor"),
                                        XamlAttributes.DisplayTextConverter(converter),
                                        new XElement(Dxe + Name<TextEdit>() + ".Text",
                                                    new XElement(XamlNamespaces.Presentation + "Binding",
                                                                new XAttribute("Path", _columnData.CellValueBindingPath),
                                                                new XAttribute("Mode", "TwoWay"),
                                                                new XAttribute("UpdateSourceTrigger", "LostFocus"),
                                                                new XAttribute("Converter", converter))),
                                                    XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right))));

            editor.Add(XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right), template);
        }

        /// <summary>
        /// Built the same way as the length template, with the currency converter: the display
        /// converter goes to the column data, and an AlmedexTextEdit edit template binds two ways
        /// and writes back on LostFocus.
        /// </summary>
        private void CreateCurrencyTemplate(XElement editor)
        {
            _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.CurrencyConverter;

            _builder.AddNamespace(Prefix.Common, XamlNamespaces.Common);
            _builder.AddNamespace(Prefix.Foundation, XamlNamespaces.Foundation);

            var converter = $"{{x:Static {Prefix.Common}:{TemplateHelper}.{nameof(QueryPropertiesTemplateHelper.CurrencyConverter)}}}";
            var template = new XElement(Dxe + Name<TextEdit>() + ".EditTemplate",
                                        new XElement(XamlNamespaces.Presentation + Name<ControlTemplate>(),
                                        new XElement(Foundation + Name<AlmedexTextEdit>(),
                                        XamlAttributes.Name("PART_Editor"),
                                        XamlAttributes.DisplayTextConverter(converter),
                                        new XElement(Dxe + Name<TextEdit>() + ".Text",
                                                    new XElement(XamlNamespaces.Presentation + "Binding",
                                                                new XAttribute("Path", _columnData.CellValueBindingPath),
                                                                new XAttribute("Mode", "TwoWay"),
                                                                new XAttribute("UpdateSourceTrigger", "LostFocus"),
                                                                new XAttribute("Converter", converter))),
                                                    XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right))));

            editor.Add(XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right), template);
        }

        /// <summary>
        /// Built the same way as the length template, with the percentage converter for both
        /// display and the two-way binding that writes back on LostFocus.
        /// </summary>
        private void CreatePercentageTemplate(XElement editor)
        {
            _columnData.DisplayTextConverter = QueryPropertiesTemplateHelper.PercentageConverter;

            _builder.AddNamespace(Prefix.Common, XamlNamespaces.Common);
            _builder.AddNamespace(Prefix.Foundation, XamlNamespaces.Foundation);

            var converter = $"{{x:Static {Prefix.Common}:{TemplateHelper}.{nameof(QueryPropertiesTemplateHelper.PercentageConverter)}}}";
            var template = new XElement(Dxe + Name<TextEdit>() + ".EditTemplate",
                new XElement(XamlNamespaces.Presentation + Name<ControlTemplate>(),
                    new XElement(Foundation + Name<AlmedexTextEdit>(),
                        XamlAttributes.Name("PART_Editor"),
                        XamlAttributes.DisplayTextConverter(converter),
                        new XElement(Dxe + Name<TextEdit>() + ".Text",
                            new XElement(XamlNamespaces.Presentation + "Binding",
                                new XAttribute("Path", _columnData.CellValueBindingPath),
                                new XAttribute("Mode", "TwoWay"),
                                new XAttribute("UpdateSourceTrigger", "LostFocus"),
                                new XAttribute("Converter", converter))),
                        XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right))));

            editor.Add(XamlAttributes.HorizontalContentAlignment(HorizontalAlignment.Right), template);
        }

        /// <summary>
        /// The flags choose which groups to apply, and empty or whitespace paths are skipped. The
        /// check box templates pass only background; the date, lookup, combo box and text editors
        /// pass all four.
        /// </summary>
        private void ApplyColorAndFontAttributes(XElement editor, bool applyForeground, bool applyBackground, bool applyFonts, bool applyTextDecorations)
        {
            if (applyForeground && !string.IsNullOrWhiteSpace(_columnData.ForegroundColorBindingPath))
            {
                editor.Add(XamlAttributes.Create(Control.ForegroundProperty, _columnData.ForegroundColorBindingPath));
            }

            if (applyBackground && !string.IsNullOrWhiteSpace(_columnData.BackgroundColorBindingPath))
            {
                editor.Add(XamlAttributes.Create(Control.BackgroundProperty, _columnData.BackgroundColorBindingPath));
            }

            if (applyFonts && !string.IsNullOrWhiteSpace(_columnData.FontStyleBindingPath))
            {
                editor.Add(XamlAttributes.Create(Control.FontStyleProperty, _columnData.FontStyleBindingPath));
            }

            if (applyFonts && !string.IsNullOrWhiteSpace(_columnData.FontWeightBindingPath))
            {
                editor.Add(XamlAttributes.Create(Control.FontWeightProperty, _columnData.FontWeightBindingPath));
            }

            if (applyTextDecorations && !string.IsNullOrWhiteSpace(_columnData.TextDecorationsBindingPath))
            {
                editor.Add(XamlAttributes.Create(TextEdit.TextDecorationsProperty, _columnData.TextDecorationsBindingPath));
            }
        }

        /// <summary>
        /// TryFindResource returns null when the key is not found, and the cast gives null if the
        /// resource is not a DataTemplate.
        /// </summary>
        private static DataTemplate FindDataTemplate(ResourceKey key)
        {
            return Application.Current.TryFindResource(key) as DataTemplate;
        }

        /// <summary>
        /// Gives the CLR type name used as the XAML element name. It is combined with a namespace
        /// that must contain the type.
        /// </summary>
        private static string Name<T>()
        {
            return typeof(T).Name;
        }

        /// <summary>
        /// Gives the runtime type name of an instance, used for configured converters. A null
        /// instance gives an empty string, which is why callers check the converter for null first.
        /// </summary>
        private static string Name(object member)
        {
            return member != null ? member.GetType().Name : string.Empty;
        }

        /// <summary>
        /// Prefixes used in the namespace declarations. Several markup strings in this class
        /// hardcode "dxg:", "foundation:" and "common:", so these values must stay in step with
        /// those strings.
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

        #endregion
    }
}
