/*
 * Builds DevExpress grid columns and per-cell WPF data templates for a scheduling grid whose rows
 * expose an indexed AttributesInfoList of attribute entries. A builder instance holds the shared
 * styles and an optional command given at construction. CreateColumn configures the column itself,
 * and CreateDefaultCellTemplate picks a cell visual tree from the column's data type, whether the
 * field is editable, whether the calendar may be edited, and metadata on the property. For fields
 * with a fixed set of choices, it fetches the items from the business managers when the template
 * is created and hands them to a combo box through CreateComboBoxElement. Once the visual tree is
 * chosen, the conditional-formatting helpers bind text color, background, font style, font weight
 * and decorations to sibling properties of the same attribute entry, and the template is sealed
 * before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.XtraGrid;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.DataManagementTools;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Converters;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.Units.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Scheduling.UI.Converters;

namespace LormeNix.Scheduling.UI.Main
{
    /// <summary>
    /// Turns column metadata into configured GridColumn objects and sealed cell DataTemplates. It
    /// keeps no per-column state, so one instance can build every column of a grid with the same
    /// styles and command.
    /// </summary>
    public class SchedulingDxGridColumnBuilder
    {
        #region Variables
        /// <summary>
        /// Cell style assigned to every column that CreateColumn builds.
        /// </summary>
        private Style _cellStyle;
        /// <summary>
        /// Header template shared by every column built here.
        /// </summary>
        private DataTemplate _headerTemplate;
        /// <summary>
        /// Style for the editable free-text TextBox and for the read-only hidden-field TextBox.
        /// </summary>
        private Style _textBoxStyle;
        /// <summary>
        /// Style for the read-only TextBlock that is used when no editor applies.
        /// </summary>
        private Style _textBlockStyle;
        /// <summary>
        /// Kept by both constructors but not applied by any method in this class.
        /// </summary>
        private Style _datePickerStyle;
        /// <summary>
        /// Stays null when the five-argument constructor is used. In that case date editors get no
        /// Tag binding and no focus handler, and OnDateBoxGotFocus never runs.
        /// </summary>
        private ICommand _dateEditSelectedCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the shared styles without checking them, so a null style simply leaves that
        /// visual with its default look.
        /// </summary>
        public SchedulingDxGridColumnBuilder(Style cellStyle, DataTemplate headerTemplate, Style textBoxStyle, Style textBlockStyle, Style datePickerStyle)
        {
            _cellStyle = cellStyle;
            _headerTemplate = headerTemplate;
            _textBoxStyle = textBoxStyle;
            _textBlockStyle = textBlockStyle;
            _datePickerStyle = datePickerStyle;
        }

        /// <summary>
        /// Chains to the style-only constructor and then keeps the command that date cells run when
        /// they gain focus.
        /// </summary>
        public SchedulingDxGridColumnBuilder(Style cellStyle, DataTemplate headerTemplate, Style textBoxStyle, Style textBlockStyle, Style datePickerStyle, ICommand dateEditSelectedCommand)
            : this(cellStyle, headerTemplate, textBoxStyle, textBlockStyle, datePickerStyle)
        {
            _dateEditSelectedCommand = dateEditSelectedCommand;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Creates a column bound to fieldName, with the shared cell style and header template.
        /// Every column gets a checked-list filter popup, a "contains" auto filter and custom
        /// sorting. Time columns also get a date-time sort comparer through an attached grid
        /// behavior.
        /// </summary>
        public GridColumn CreateColumn(string columnName, string headerText, int width, string fieldName, bool isEditable, bool isTime)
        {
            var column = new GridColumn();

            column.Name = columnName;
            column.CellStyle = _cellStyle;
            column.Header = headerText;
            column.HeaderTemplate = _headerTemplate;
            // A floor of 20 keeps a resized column from shrinking to nothing while still allowing
            // very narrow widths.
            column.MinWidth = 20;
            column.Width = new GridColumnWidth(width);
            // Maps the plain bool onto the three-state DefaultBoolean that the grid uses for
            // editing.
            column.AllowEditing = isEditable ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
            column.FilterPopupMode = FilterPopupMode.CheckedList;
            column.FieldName = fieldName;
            // Treats the column's value as a string when the grid needs an unbound type for it.
            column.UnboundType = UnboundColumnType.String;
            column.SortMode = ColumnSortMode.Custom;
            column.AutoFilterCondition = AutoFilterCondition.Contains;

            // A time column stores its values as text, so the attached comparer from DxGridHelper
            // takes over ordering under the custom sort mode set above.
            if (isTime)
            {
                column.SetValue(GridControlBehavior.ColumnSortComparerProperty, DxGridHelper.SortComparerForDateTimeType);

                if (isEditable)
                {
                    column.SortMode = ColumnSortMode.Custom;
                }
            }

            return column;
        }

        /// <summary>
        /// Builds the cell template for the attribute at position index in the row's
        /// AttributesInfoList. Branches are tried in order: editable field with an editable
        /// calendar, then hidden field with an editable calendar (read-only TextBox), then a
        /// check-mark image for boolean types, and otherwise a formatted TextBlock. For example, a
        /// Checkbox column that is not editable skips the first branch and shows only an image
        /// while the value is true. Item lists are loaded from the business managers on every call,
        /// so each call costs a query for list-type columns.
        /// </summary>
        public DataTemplate CreateDefaultCellTemplate(int index, bool isBoundToConcreteType, bool isEditableField, DetailColumnDataType columnType, Guid facilityId, Guid selectionListId, Guid businessPropertyMetadataId, bool canEditCalendar, BusinessPropertyMetadata property = null)
        {
            #region Setup the paths
            string valuePath;
            string propertyPath;
            string textColorValuePath;
            string backgroundColorValuePath;
            string fontStyleValuePath;
            string textDecorationValuePath;
            string fontWeightValuePath;
            // Concrete-type cells reach the row through "Data", and others through "RowData.Row".
            // With index 3, for example, the value path is "Data.AttributesInfoList[3].Value" or
            // "RowData.Row.AttributesInfoList[3].Value". Every other path points to a sibling
            // property of the same entry.
            if (isBoundToConcreteType)
            {
                valuePath = "Data.AttributesInfoList[" + index + "].Value";
                propertyPath = "Data.AttributesInfoList[" + index + "]";
                textColorValuePath = "Data.AttributesInfoList[" + index + "].TextColorValue";
                backgroundColorValuePath = "Data.AttributesInfoList[" + index + "].BackgroundColorValue";
                fontStyleValuePath = "Data.AttributesInfoList[" + index + "].FontStyleValue";
                textDecorationValuePath = "Data.AttributesInfoList[" + index + "].TextDecorationValue";
                fontWeightValuePath = "Data.AttributesInfoList[" + index + "].FontWeightValue";
            }
            else
            {
                valuePath = "RowData.Row.AttributesInfoList[" + index + "].Value";
                propertyPath = "RowData.Row.AttributesInfoList[" + index + "]";
                textColorValuePath = "RowData.Row.AttributesInfoList[" + index + "].TextColorValue";
                backgroundColorValuePath = "RowData.Row.AttributesInfoList[" + index + "].BackgroundColorValue";
                fontStyleValuePath = "RowData.Row.AttributesInfoList[" + index + "].FontStyleValue";
                textDecorationValuePath = "RowData.Row.AttributesInfoList[" + index + "].TextDecorationValue";
                fontWeightValuePath = "RowData.Row.AttributesInfoList[" + index + "].FontWeightValue";
            }
            #endregion

            // Both range strings stay empty when no property is given. Later branches treat empty
            // or whitespace text as "no bound".
            string minRange = string.Empty;
            string maxRange = string.Empty;
            if (property != null)
            {
                property.TryGetDynamicMetadata("MinRange", out minRange);
                property.TryGetDynamicMetadata("MaxRangeKey", out maxRange);
            }

            // One MultiBinding decides IsEnabled for every editor. Its converter receives the
            // controller from the grid's DataContext and the row object, in that order. Editor
            // branches share this same binding instance.
            MultiBinding isEnabledBinding = new MultiBinding { Converter = new ScheduleItemCellEnabledConverter() };

            // AncestorLevel 1 picks the nearest GridControl above the cell, so the controller
            // comes from the grid that hosts the cell.
            isEnabledBinding.Bindings.Add(new Binding("DataContext.Controller") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(GridControl), 1) });
            isEnabledBinding.Bindings.Add(new Binding("RowData.Row"));

            DataTemplate dataTemplate = new DataTemplate();

            // Editors are built only when both the field and the calendar allow editing. Otherwise
            // the cell falls through to one of the read-only visuals below.
            if (isEditableField && canEditCalendar)
            {
                if (columnType == DetailColumnDataType.Date)
                {
                    // DateEdit uses the "d" short-date mask as its display format. It accepts null
                    // input, so the user can clear a date.
                    var dateEditElement = new FrameworkElementFactory(typeof(DateEdit));

                    dateEditElement.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
                    dateEditElement.SetValue(Control.PaddingProperty, new Thickness(5, 3, 5, 3));
                    dateEditElement.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                    dateEditElement.SetValue(TextEdit.MaskProperty, "d");
                    dateEditElement.SetValue(TextEdit.MaskUseAsDisplayFormatProperty, true);
                    dateEditElement.SetValue(BaseEdit.AllowNullInputProperty, true);

                    // Each bound is applied only when its text is present and parses as a DateTime
                    // under the current culture. Text that does not parse leaves that side of the
                    // range open.
                    if (!string.IsNullOrWhiteSpace(minRange) && DateTime.TryParse(minRange, out DateTime min))
                    {
                        dateEditElement.SetValue(DateEdit.MinValueProperty, min);
                    }
                    if (!string.IsNullOrWhiteSpace(maxRange) && DateTime.TryParse(maxRange, out DateTime max))
                    {
                        dateEditElement.SetValue(DateEdit.MaxValueProperty, max);
                    }

                    // Attribute values are stored as text, so the converter turns the short-date
                    // string into a DateTime for EditValue and back when the user picks a date.
                    dateEditElement.SetBinding(BaseEdit.EditValueProperty, new Binding(valuePath)
                    {
                        Converter = new ShortDateStringToDateTimeConverter(),
                    });

                    dateEditElement.SetBinding(UIElement.IsEnabledProperty, isEnabledBinding);
                    // The factory is attached before the Tag binding and handler are added. This
                    // still works because the same factory object is changed and nothing is frozen
                    // until Seal at the end.
                    dataTemplate.VisualTree = dateEditElement;

                    // The Tag carries the whole attribute entry, not just its value, so
                    // OnDateBoxGotFocus can pass that entry to the command.
                    if (_dateEditSelectedCommand != null)
                    {
                        dateEditElement.SetBinding(FrameworkElement.TagProperty, new Binding(propertyPath));
                        dateEditElement.AddHandler(UIElement.GotFocusEvent, new RoutedEventHandler(OnDateBoxGotFocus));
                    }
                }
                else if (columnType == DetailColumnDataType.Employee)
                {
                    // With an empty metadata id, the list comes from a dedicated search for active
                    // employee personnel filtered by facilityId. Otherwise the query manager
                    // supplies employee names for that metadata id.
                    var resultData = new DataTable();
                    if (businessPropertyMetadataId == Guid.Empty)
                    {
                        var searchCriteria = new SearchCriteria();
                        searchCriteria.Add(facilityId);
                        resultData = SearchManagerBC.ExecuteDedicatedSearch(DedicatedSearchType.ActiveEmployeePersonnel, searchCriteria);
                    }
                    else
                    {
                        resultData = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().GetEmployeeFirstAndLastNames(businessPropertyMetadataId);
                    }

                    // Only the first column of each result row is used as the display text. A
                    // DBNull cell becomes an empty string.
                    var employees = resultData.AsEnumerable().Select(x => x[0].ToString()).ToList();

                    CreateComboBoxElement(employees, dataTemplate, valuePath, isEnabledBinding);
                }
                else if (columnType == DetailColumnDataType.List)
                {
                    // A List column with an empty selection list id gets a combo box with no
                    // items.
                    var items = new List<string>();

                    if (selectionListId != Guid.Empty)
                    {
                        foreach (var item in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(selectionListId))
                        {
                            items.Add(item.Value);
                        }
                    }

                    CreateComboBoxElement(items, dataTemplate, valuePath, isEnabledBinding);
                }
                else if (columnType == DetailColumnDataType.Checkbox || columnType == DetailColumnDataType.TrueFalse)
                {
                    // The check box's IsChecked is bound directly to the attribute value. The
                    // check box sits inside a Grid so it can be centered in the cell.
                    var checkBoxFactory = new FrameworkElementFactory(typeof(CheckBox));

                    checkBoxFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                    checkBoxFactory.SetValue(Control.PaddingProperty, new Thickness(5, 3, 5, 3));
                    checkBoxFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                    checkBoxFactory.SetBinding(ToggleButton.IsCheckedProperty, new Binding(valuePath));

                    checkBoxFactory.SetBinding(UIElement.IsEnabledProperty, isEnabledBinding);

                    var templateGrid = new FrameworkElementFactory(typeof(Grid));
                    templateGrid.AppendChild(checkBoxFactory);
                    dataTemplate.VisualTree = templateGrid;
                }
                else if (columnType == DetailColumnDataType.SpinnerControl)
                {
                    FrameworkElementFactory textEditElement;
                    // A plain TextEdit is used when neither range is given, and a SpinEdit when
                    // either one is. For example, MinRange "0" with no MaxRange gives a SpinEdit
                    // limited only below, because decimal.TryParse fails on the empty text and
                    // leaves MaxValue unset.
                    if (string.IsNullOrWhiteSpace(minRange) && string.IsNullOrWhiteSpace(maxRange))
                    {
                        textEditElement = new FrameworkElementFactory(typeof(TextEdit));
                    }
                    else
                    {
                        textEditElement = new FrameworkElementFactory(typeof(SpinEdit));
                        if (decimal.TryParse(minRange, out decimal minValue))
                        {
                            textEditElement.SetValue(SpinEdit.MinValueProperty, minValue);
                        }
                        if (decimal.TryParse(maxRange, out decimal maxValue))
                        {
                            textEditElement.SetValue(SpinEdit.MaxValueProperty, maxValue);
                        }
                        textEditElement.SetValue(SpinEdit.AllowNullInputProperty, true);
                        // Hiding the default button removes the spin arrows, leaving a
                        // range-checked numeric text box.
                        textEditElement.SetValue(ButtonEdit.AllowDefaultButtonProperty, false);
                    }

                    textEditElement.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Right);
                    // Numeric masking applies in every case. The exact mask string comes from the
                    // DataType metadata below, and no mask string is set when property is null.
                    textEditElement.SetValue(TextEdit.MaskTypeProperty, DevExpress.Xpf.Editors.MaskType.Numeric);
                    var textBinding = new Binding(valuePath);
                    if (property != null)
                    {
                        DataType dataType = DataType.Numeric;
                        property.TryGetDynamicMetadata("DataType", out dataType);
                        // Currency uses "c2" and percentage uses "p2". Length formats whole
                        // numbers and routes the value through the units LengthConverter. Any
                        // other type appends the Scale metadata, so a Scale of 3 gives "n3".
                        if (dataType == DataType.Currency)
                        {
                            textEditElement.SetValue(TextEdit.MaskProperty, "c2");
                        }
                        else if (dataType == DataType.Percentage)
                        {
                            textEditElement.SetValue(TextEdit.MaskProperty, "p2");
                        }
                        else if (dataType == DataType.Length)
                        {
                            textBinding.Converter = new LormeNix.Foundation.Units.UI.LengthConverter();
                            textEditElement.SetValue(TextEdit.MaskProperty, "n0");
                        }
                        else
                        {
                            int mask = 0;
                            property.TryGetDynamicMetadata("Scale", out mask);
                            textEditElement.SetValue(TextEdit.MaskProperty, "n" + mask);
                        }
                    }
                    // With this flag set, the chosen mask also formats the value while the editor
                    // is not being edited.
                    textEditElement.SetValue(TextEdit.MaskUseAsDisplayFormatProperty, true);
                    textEditElement.SetValue(Control.PaddingProperty, new Thickness(5, 3, 5, 3));
                    // The value is bound to Text rather than EditValue, so the attribute keeps a
                    // string representation.
                    textEditElement.SetBinding(TextEdit.TextProperty, textBinding);
                    textEditElement.SetBinding(UIElement.IsEnabledProperty, isEnabledBinding);

                    dataTemplate.VisualTree = textEditElement;
                }
                else if (columnType == DetailColumnDataType.Status || columnType == DetailColumnDataType.Inventory || columnType == DetailColumnDataType.Shop)
                {
                    var items = new List<string>();

                    // Undefined stays only as a starting value, because the enclosing condition
                    // guarantees that one of the three assignments below runs.
                    ApplicationSelectionListCategoryType categoryType = ApplicationSelectionListCategoryType.Undefined;
                    if (columnType == DetailColumnDataType.Status)
                    {
                        categoryType = ApplicationSelectionListCategoryType.JobStatus;
                    }
                    else if (columnType == DetailColumnDataType.Inventory)
                    {
                        categoryType = ApplicationSelectionListCategoryType.MaterialStatus;
                    }
                    else if (columnType == DetailColumnDataType.Shop)
                    {
                        categoryType = ApplicationSelectionListCategoryType.ShopStatus;
                    }

                    // Only the Value text of each item is kept for the combo box.
                    foreach (var item in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(categoryType, false))
                    {
                        items.Add(item.Value);
                    }

                    CreateComboBoxElement(items, dataTemplate, valuePath, isEnabledBinding);
                }
                else if (columnType == DetailColumnDataType.SalesEngineerDesigner || columnType == DetailColumnDataType.SalesEngineerConstraints)
                {
                    // Designer and contractor columns both start from the Skills category. Each
                    // picks the first active item of its own item type, and First throws if that
                    // category has no active item of the required type.
                    ApplicationSelectionListCategory applicationSelectionListCategoryType = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>().Get(ApplicationSelectionListCategoryType.Skills);

                    ApplicationSelectionListItem selectedSelectionItem = columnType == DetailColumnDataType.SalesEngineerDesigner ? applicationSelectionListCategoryType.ActiveApplicationSelectionListItems.First(x => x.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SkillsDesigner)
                        : applicationSelectionListCategoryType.ActiveApplicationSelectionListItems.First(x => x.ApplicationSelectionListItemType == ApplicationSelectionListItemType.QualificationContractor);

                    // Returns a table of personnel with the chosen skill. Names are read from its
                    // PersonnelName column.
                    var personnelResultData = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().GetPersonnelBySkillType(selectedSelectionItem.Id);

                    // Adds an extra row built from Person.UnassignedId and the text "Unassigned",
                    // filling the table's columns in order, so the list always offers an
                    // unassigned choice.
                    personnelResultData.Rows.Add(Person.UnassignedId, "Unassigned");

                    // The names are read through DefaultView, so any sort or filter on that view
                    // applies. The query is not turned into a list here; the combo box enumerates
                    // it when it reads ItemsSource.
                    var personnelName = personnelResultData.DefaultView.Cast<DataRowView>().Select(x => x.Row.Field<string>("PersonnelName"));

                    CreateComboBoxElement(personnelName, dataTemplate, valuePath, isEnabledBinding);
                }
                else
                {
                    // Free-text attributes get an editable TextBox limited to 256 characters, or
                    // 50 for tracking-point business objects.
                    int mask = 256;

                    var textBlockFactory = new FrameworkElementFactory(typeof(TextBox));
                    textBlockFactory.SetValue(FrameworkElement.StyleProperty, _textBoxStyle);
                    textBlockFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
                    textBlockFactory.SetValue(TextBox.TextAlignmentProperty, TextAlignment.Left);
                    textBlockFactory.SetValue(TextBox.TextWrappingProperty, TextWrapping.NoWrap);
                    textBlockFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

                    if (property != null && property.BusinessObjectMetadataId == Metadata.BusinessObjectTrackingPoint)
                    {
                        mask = 50;
                    }

                    textBlockFactory.SetValue(TextBox.MaxLengthProperty, mask);
                    // Focusing the box selects all of its text, so typing replaces the old value
                    // instead of adding to it.
                    textBlockFactory.AddHandler(UIElement.GotFocusEvent, new RoutedEventHandler(OnTextBoxGotFocus));
                    textBlockFactory.SetBinding(TextBox.TextProperty, new Binding(valuePath));
                    textBlockFactory.SetValue(Control.PaddingProperty, new Thickness(5, 3, 5, 3));
                    textBlockFactory.SetBinding(TextEdit.TextProperty, new Binding(valuePath));
                    textBlockFactory.SetBinding(UIElement.IsEnabledProperty, isEnabledBinding);

                    // The Grid wrapper is what routes this cell to
                    // SetConditionalFormattingForGridWithTextBox. That helper paints the Grid
                    // background and styles the TextBox text.
                    var templateGrid = new FrameworkElementFactory(typeof(Grid));
                    templateGrid.AppendChild(textBlockFactory);
                    dataTemplate.VisualTree = templateGrid;
                }
            }
            else if ((columnType == DetailColumnDataType.HiddenField) && canEditCalendar)
            {
                var textBlockFactory = new FrameworkElementFactory(typeof(TextBox));
                textBlockFactory.SetValue(FrameworkElement.StyleProperty, _textBoxStyle);
                textBlockFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
                textBlockFactory.SetValue(TextBox.TextAlignmentProperty, TextAlignment.Left);
                textBlockFactory.SetValue(TextBox.TextWrappingProperty, TextWrapping.NoWrap);
                textBlockFactory.SetValue(Control.PaddingProperty, new Thickness(5, 3, 5, 3));
                textBlockFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                textBlockFactory.AddHandler(UIElement.GotFocusEvent, new RoutedEventHandler(OnTextBoxGotFocus));
                textBlockFactory.SetBinding(TextBox.TextProperty, new Binding(valuePath));
                // The text can still be focused, selected and copied, but not changed.
                textBlockFactory.SetValue(TextBoxBase.IsReadOnlyProperty, true);

                // The TextBox is the root here, with no Grid wrapper, so its formatting is set by
                // SetConditionalFormattingForControl.
                dataTemplate.VisualTree = textBlockFactory;
            }
            else if (columnType == DetailColumnDataType.Checkbox || columnType == DetailColumnDataType.TrueFalse)
            {
                var imageFactory = new FrameworkElementFactory(typeof(Image));

                imageFactory.SetResourceReference(Image.SourceProperty, "icoBlackChekcMark1211Image");
                imageFactory.SetValue(FrameworkElement.WidthProperty, 12.0);
                imageFactory.SetValue(FrameworkElement.HeightProperty, 11.0);
                imageFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
                imageFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                imageFactory.SetValue(UIElement.SnapsToDevicePixelsProperty, true);

                // No IsEnabled binding is needed, because the image only displays the value.
                imageFactory.SetBinding(UIElement.VisibilityProperty, new Binding(valuePath) { Converter = new TripsBooleanToVisibilityConverter() });

                var templateGrid = new FrameworkElementFactory(typeof(Grid));
                templateGrid.AppendChild(imageFactory);
                dataTemplate.VisualTree = templateGrid;
            }
            else
            {
                var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
                textBlockFactory.SetValue(FrameworkElement.StyleProperty, _textBlockStyle);
                textBlockFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
                textBlockFactory.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Left);
                textBlockFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
                textBlockFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
                textBlockFactory.SetValue(TextBlock.PaddingProperty, new Thickness(5, 3, 5, 3));
                textBlockFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

                var textBinding = new Binding(valuePath);

                // Converters are chosen by the first flag that matches, in this order. For
                // example, a property flagged both IsLength and IsCurrency gets the length
                // converter. A property that matches no flag shows its raw value.
                if (property != null)
                {
                    // DataType metadata works alongside the IsLength, IsCurrency and IsPercentage
                    // flags, so either source selects the same converter.
                    DataType dataType = DataType.Numeric;
                    property.TryGetDynamicMetadata("DataType", out dataType);
                    // Volume, distance and area converters also take a parameter from
                    // QueryPropertiesTemplateHelper. The other converters are used without one.
                    if (property.IsVolume)
                    {
                        textBinding.Converter = QueryPropertiesTemplateHelper.VolumeConverter;
                        textBinding.ConverterParameter = QueryPropertiesTemplateHelper.VolumeConverterParameter;
                    }
                    else if (property.IsSpecialVolume)
                    {
                        textBinding.Converter = QueryPropertiesTemplateHelper.VolumeSpecialConverter;
                    }
                    else if (property.IsLength || (dataType == DataType.Length))
                    {
                        textBinding.Converter = QueryPropertiesTemplateHelper.LengthConverter;
                    }
                    else if (property.IsForce)
                    {
                        textBinding.Converter = QueryPropertiesTemplateHelper.ForceConverter;
                    }
                    else if (property.IsDayOfWeek)
                    {
                        textBinding.Converter = QueryPropertiesTemplateHelper.DateTimeToDayOfWeekConverter;
                    }
                    else if (property.IsCurrency || (dataType == DataType.Currency))
                    {
                        textBinding.Converter = new Converters.CurrencyConverter();
                    }
                    else if (property.IsPercentage || (dataType == DataType.Percentage))
                    {
                        textBinding.Converter = new Converters.PercentageConverter();
                    }
                    else if (property.IsDistance)
                    {
                        textBinding.Converter = QueryPropertiesTemplateHelper.DistanceConverter;
                        textBinding.ConverterParameter = QueryPropertiesTemplateHelper.DistanceConverterParameter;
                    }
                    else if (property.IsArea)
                    {
                        textBinding.Converter = QueryPropertiesTemplateHelper.AreaConverter;
                        textBinding.ConverterParameter = QueryPropertiesTemplateHelper.AreaConverterParameter;
                    }
                }

                textBlockFactory.SetBinding(TextBlock.TextProperty, textBinding);
                dataTemplate.VisualTree = textBlockFactory;
            }

            // Applies the conditional formatting to whatever root the chosen branch produced. The
            // helper inspects the root's type to decide where each binding belongs.
            SetConditionalFormattingBindings(dataTemplate.VisualTree, textColorValuePath, backgroundColorValuePath, textDecorationValuePath, fontStyleValuePath, fontWeightValuePath);

            // Sealing freezes the template, so every factory change, including the formatting
            // bindings above, must happen before this point.
            dataTemplate.Seal();

            return dataTemplate;
        }
        #endregion

        #region Conditional Formatting Methods

        /// <summary>
        /// Sets the text color, background color, text decoration, font style, and font weight for a specific cell element
        /// </summary>
        /// <param name="element">Element being edited</param>
        /// <param name="textColorBindingPath">Text color binding destination</param>
        /// <param name="backgroundColorBindingPath">Background color binding destination</param>
        /// <param name="textDecorationBindingPath">Text Decoration binding destination</param>
        /// <param name="fontStyleBindingPath">Font Style binding destination</param>
        /// <param name="fontWeightBindingPath">Font Weight binding destination</param>
        private void SetConditionalFormattingBindings(FrameworkElementFactory element, string textColorBindingPath, string backgroundColorBindingPath, string textDecorationBindingPath, string fontStyleBindingPath, string fontWeightBindingPath)
        {
            // A TextBlock root and a Grid whose first child is a TextBox each have a dedicated
            // helper. Every other root, including date, text and spin editors, combo boxes, the
            // read-only TextBox, and Grids holding a CheckBox or an Image, uses the generic
            // control bindings.
            if (element.Type == typeof(TextBlock))
            {
                SetConditionalFormattingForTextBlock(element, textColorBindingPath, backgroundColorBindingPath, textDecorationBindingPath, fontStyleBindingPath, fontWeightBindingPath);
            }
            else if ((element.Type == typeof(Grid)) && (element.FirstChild?.Type == typeof(TextBox)))
            {
                SetConditionalFormattingForGridWithTextBox(element, textColorBindingPath, backgroundColorBindingPath, textDecorationBindingPath, fontStyleBindingPath, fontWeightBindingPath);
            }
            else
            {
                SetConditionalFormattingForControl(element, textColorBindingPath, backgroundColorBindingPath, textDecorationBindingPath, fontStyleBindingPath, fontWeightBindingPath);

                // Combo boxes also need an item template, so the decoration, color and font style
                // reach the text shown for each item.
                if (element.Type == typeof(ComboBox))
                {
                    SetDataTemplateForComboBox(element, textDecorationBindingPath);
                }
            }
        }

        /// <summary>
        /// Sets the text decoration for a combobox element
        /// </summary>
        /// <param name="element">Combobox element to set the text decoration for</param>
        /// <param name="textDecorationBindingPath">The binding path for the text decoration</param>
        private void SetDataTemplateForComboBox(FrameworkElementFactory element, string textDecorationBindingPath)
        {
            // Store the text decoration value on the Combobox Tag property so that it can be bound on the contentpresenter element of the dropdown menu
            element.SetBinding(FrameworkElement.TagProperty, new Binding(textDecorationBindingPath));

            // Pass the text decorations from the combobox control to the dropdown contentpresenter
            var contentTemplate = new DataTemplate(typeof(ComboBox));
            // Each dropdown item is rendered as a TextBlock whose look is copied from the owning
            // combo box.
            var contentTextblockFactory = new FrameworkElementFactory(typeof(TextBlock));
            // A Binding with no path binds to the item itself, which is the string from
            // ItemsSource.
            contentTextblockFactory.SetBinding(TextBlock.TextProperty, new Binding());
            // The item text takes the combo box's Foreground, which is itself bound to the
            // attribute's text color.
            contentTextblockFactory.SetBinding(TextBlock.ForegroundProperty, new Binding("Foreground")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(ComboBox)
                }
            });
            contentTextblockFactory.SetBinding(TextBlock.FontStyleProperty, new Binding("FontStyle")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(ComboBox)
                }
            });
            // Text decorations travel through the combo box Tag set above, because that is where
            // the attribute's decoration value is stored.
            contentTextblockFactory.SetBinding(TextBlock.TextDecorationsProperty, new Binding("Tag")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(ComboBox)
                }
            });
            contentTemplate.VisualTree = contentTextblockFactory;

            // Replaces any item template, so the combo box shows each string item through the
            // decorated TextBlock.
            element.SetValue(ItemsControl.ItemTemplateProperty, contentTemplate);
        }

        /// <summary>
        /// Sets the text color, background color, text decoration, font style, and font weight for a TextBlock element
        /// </summary>
        /// <param name="element">Element being edited</param>
        /// <param name="textColorBindingPath">Text color binding destination</param>
        /// <param name="backgroundColorBindingPath">Background color binding destination</param>
        /// <param name="textDecorationBindingPath">Text Decoration binding destination</param>
        /// <param name="fontStyleBindingPath">Font Style binding destination</param>
        /// <param name="fontWeightBindingPath">Font Weight binding destination</param>
        private void SetConditionalFormattingForTextBlock(FrameworkElementFactory element, string textColorBindingPath, string backgroundColorBindingPath, string textDecorationBindingPath, string fontStyleBindingPath, string fontWeightBindingPath)
        {
            // TargetNullValue supplies black text and normal style and weight when the attribute's
            // formatting value is null. Background and decorations have no fallback, so a null
            // value leaves them unset.
            element.SetBinding(TextBlock.ForegroundProperty, new Binding(textColorBindingPath) { TargetNullValue = Brushes.Black });
            element.SetBinding(TextBlock.BackgroundProperty, new Binding(backgroundColorBindingPath));
            element.SetBinding(TextBlock.FontStyleProperty, new Binding(fontStyleBindingPath) { TargetNullValue = FontStyles.Normal });
            element.SetBinding(TextBlock.FontWeightProperty, new Binding(fontWeightBindingPath) { TargetNullValue = FontWeights.Normal });
            element.SetBinding(TextBlock.TextDecorationsProperty, new Binding(textDecorationBindingPath));
        }

        /// <summary>
        /// Sets the background color on a Grid element and the text color, text decoration, font style, and font weight on its TextBox
        /// </summary>
        /// <param name="gridWithTextBox">Grid element being modified</param>
        /// <param name="textColorBindingPath">Text color binding destination</param>
        /// <param name="backgroundColorBindingPath">Background color binding destination</param>
        /// <param name="textDecorationBindingPath">Text Decoration binding destination</param>
        /// <param name="fontStyleBindingPath">Font Style binding destination</param>
        /// <param name="fontWeightBindingPath">Font Weight binding destination</param>
        private void SetConditionalFormattingForGridWithTextBox(FrameworkElementFactory gridWithTextBox, string textColorBindingPath, string backgroundColorBindingPath, string textDecorationBindingPath, string fontStyleBindingPath, string fontWeightBindingPath)
        {
            // The background goes on the Grid so it fills the cell, while the text-related
            // bindings go on the TextBox inside it.
            gridWithTextBox.SetBinding(Control.BackgroundProperty, new Binding(backgroundColorBindingPath));

            // FirstChild is the single TextBox appended when the template was built, as the caller
            // has already checked.
            var textBox = gridWithTextBox.FirstChild;
            textBox.SetBinding(Control.ForegroundProperty, new Binding(textColorBindingPath) { TargetNullValue = Brushes.Black });
            textBox.SetBinding(Control.FontStyleProperty, new Binding(fontStyleBindingPath) { TargetNullValue = FontStyles.Normal });
            textBox.SetBinding(Control.FontWeightProperty, new Binding(fontWeightBindingPath) { TargetNullValue = FontWeights.Normal });
            textBox.SetBinding(TextBox.TextDecorationsProperty, new Binding(textDecorationBindingPath));
        }

        /// <summary>
        /// Sets the text color, background color, font style, and font weight for a basic control element
        /// </summary>
        /// <param name="element">Element being modified</param>
        /// <param name="textColorBindingPath">Text color binding destination</param>
        /// <param name="backgroundColorBindingPath">Background color binding destination</param>
        /// <param name="textDecorationBindingPath">Text Decoration binding destination</param>
        /// <param name="fontStyleBindingPath">Font Style binding destination</param>
        /// <param name="fontWeightBindingPath">Font Weight binding destination</param>
        private void SetConditionalFormattingForControl(FrameworkElementFactory element, string textColorBindingPath, string backgroundColorBindingPath, string textDecorationBindingPath, string fontStyleBindingPath, string fontWeightBindingPath)
        {
            // A null text color falls back to black, as in the other helpers.
            element.SetBinding(Control.ForegroundProperty, new Binding(textColorBindingPath) { TargetNullValue = Brushes.Black });

            // Making an edge case for comboboxes. The combobox inside the view is very sensitive. 
            // If you try to bind the background property and have not background value, it has problems resolving the Binding value.
            // A fallback value is used here.
            var backgroundBinding = new Binding(backgroundColorBindingPath)
            {
                FallbackValue = element.Type == typeof(ComboBox) ? Brushes.White : DependencyProperty.UnsetValue
            };
            element.SetBinding(Control.BackgroundProperty, backgroundBinding);

            // A null font style or weight falls back to normal, matching the TextBlock and TextBox
            // helpers.
            element.SetBinding(Control.FontStyleProperty, new Binding(fontStyleBindingPath) { TargetNullValue = FontStyles.Normal });
            element.SetBinding(Control.FontWeightProperty, new Binding(fontWeightBindingPath) { TargetNullValue = FontWeights.Normal });

            // Only set the text decorations on certain controls 
            // We do not want to set text decorations on comboboxes because that will cause them to be in an editing style by default which is an unwanted behavior
            if ((element.Type == typeof(DateEdit)) || (element.Type == typeof(TextEdit)) || (element.Type == typeof(SpinEdit)))
            {
                element.SetBinding(TextEdit.TextDecorationsProperty, new Binding(textDecorationBindingPath));
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Attached to the editable and the read-only TextBox. Selecting all on focus lets a new
        /// entry overwrite the old text, and in the read-only box it makes copying easy.
        /// </summary>
        private void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;
            textBox.SelectAll();
        }

        /// <summary>
        /// Runs only when a command was given, because the handler is attached only in that case.
        /// The Tag holds the attribute entry bound when the template was built, and the command is
        /// checked with CanExecute before it runs with that entry.
        /// </summary>
        private void OnDateBoxGotFocus(object sender, RoutedEventArgs e)
        {
            var dateBox = (DateEdit)sender;
            // The cast assumes the Tag binding resolved to a SchedulingAttributesInfo. A null Tag
            // passes through the cast as null.
            var schedulingAttributesInfo = (SchedulingAttributesInfo)dateBox.Tag;

            if (_dateEditSelectedCommand != null && _dateEditSelectedCommand.CanExecute(schedulingAttributesInfo))
            {
                _dateEditSelectedCommand.Execute(schedulingAttributesInfo);
            }
        }

        /// <summary>
        /// Builds a stretched combo box, makes it the template's root as a side effect, and also
        /// returns it. Items are fixed to the sequence given now. SelectedValue is bound to the
        /// attribute's value path, and that binding is two-way by default, so a pick writes back to
        /// the attribute.
        /// </summary>
        private FrameworkElementFactory CreateComboBoxElement(IEnumerable<string> itemsSource, DataTemplate dataTemplate, string attributeValueBindingPath, BindingBase enabledBinding)
        {
            var comboBoxElement = new FrameworkElementFactory(typeof(ComboBox));

            comboBoxElement.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            comboBoxElement.SetValue(Control.PaddingProperty, new Thickness(5, 3, 5, 3));
            comboBoxElement.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            // ItemsSource is set as a fixed value rather than a binding, so every cell made from
            // this template shares the same sequence.
            comboBoxElement.SetValue(ItemsControl.ItemsSourceProperty, itemsSource);
            comboBoxElement.SetBinding(Selector.SelectedValueProperty, new Binding(attributeValueBindingPath));
            // Takes the same enabled MultiBinding as the other editors, so the controller decides
            // whether the selection can change.
            comboBoxElement.SetBinding(UIElement.IsEnabledProperty, enabledBinding);

            dataTemplate.VisualTree = comboBoxElement;

            return comboBoxElement;
        }
        #endregion
    }
}
