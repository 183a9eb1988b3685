/*
 * Builds DevExpress grid columns for query results from property metadata. One general factory
 * sets name, header, width, editing, sorting and filter condition, and for unbound columns a
 * string type with a date comparer. The metadata overload sends business properties to it as bound
 * columns and calculated values as unbound expression columns with a type and template selector.
 * The instance overload binds to a DataColumn and then runs the injected customizations on the
 * column's template data. The static constructor reads a cell style and header template from the
 * running application's resources, and the converter properties expose
 * QueryPropertyConverterHelper's converters through this type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration.Customizations;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Helpers;

namespace LormeNix.Common.UI.Helpers
{
    public class QueryPropertiesTemplateHelper
    {
        #region Static

        #region Fields
        /// <summary>
        /// ComponentResourceKey pairs this type with a string id, so resources declared under these
        /// keys are found with this helper as owner.
        /// </summary>
        public static readonly ResourceKey PreviewImageCellTemplateKey;
        public static readonly ResourceKey LookUpEditPopupContentTemplateKey;
        /// <summary>
        /// Read once in the static constructor and shared by every column the factory builds; the
        /// header template is always applied, the cell style only when setCellStyle is true.
        /// </summary>
        private static Style _normalColumnCellStyle;
        private static DataTemplate _normalColumnHeaderTemplate;
        /// <summary>
        /// Removes every character that is not a letter, digit or underscore, so "Due Date (UTC)"
        /// becomes "DueDateUTC", and with the leading "_" a column name without spaces or symbols.
        /// </summary>
        private static readonly Regex _columnNameCleanupRegex = new Regex(@"[^\w_]", RegexOptions.Compiled);
        /// <summary>
        /// Resolved once at type initialization; its FieldName replaces the home facility token in
        /// calculated expressions.
        /// </summary>
        private static readonly BusinessPropertyMetadata _facilityIdProperty = MetadataHelper.GetBusinessPropertyMetadata(LormeNix.Common.BusinessEntities.Metadata.FacilityBusinessPropertyId);
        #endregion Fields

        #region Constructors (1)

        static QueryPropertiesTemplateHelper()
        {
            // FindResource throws when a key is missing, and any exception here surfaces as a
            // TypeInitializationException that leaves the type unusable for the rest of the
            // process; Application.Current must also be set.
            var appResources = Application.Current;
            _normalColumnCellStyle = (Style)appResources.FindResource(DxGridResourceKeys.NormalColumnCellStyle);
            _normalColumnHeaderTemplate = (DataTemplate)appResources.FindResource(DxGridResourceKeys.NormalColumnHeaderTemplate);
            var ownerType = typeof(QueryPropertiesTemplateHelper);
            PreviewImageCellTemplateKey = new ComponentResourceKey(ownerType, "PreviewImageCellTemplate");
            LookUpEditPopupContentTemplateKey = new ComponentResourceKey(ownerType, "LookUpEditPopupContentTemplate");
        }

        #endregion Constructors (1)

        #region Properties (24)

        /// <summary>
        /// Each property below returns the matching QueryPropertyConverterHelper member; the
        /// GroupRowValue ones are multi-value converters.
        /// </summary>
        public static IValueConverter BooleanToStringConverter
        {
            get { return QueryPropertyConverterHelper.BooleanToStringConverter; }
        }

        public static IValueConverter LengthConverter
        {
            get { return QueryPropertyConverterHelper.LengthConverter; }
        }

        public static IValueConverter DistanceConverter
        {
            get { return QueryPropertyConverterHelper.DistanceConverter; }
        }

        public static object DistanceConverterParameter
        {
            get { return QueryPropertyConverterHelper.DistanceConverterParameter; }
        }

        public static IValueConverter AreaConverter
        {
            get { return QueryPropertyConverterHelper.AreaConverter; }
        }

        public static object AreaConverterParameter
        {
            get { return QueryPropertyConverterHelper.AreaConverterParameter; }
        }

        public static IValueConverter VolumeConverter
        {
            get { return QueryPropertyConverterHelper.VolumeConverter; }
        }

        public static object VolumeConverterParameter
        {
            get { return QueryPropertyConverterHelper.VolumeConverterParameter; }
        }

        public static IValueConverter VolumeSpecialConverter
        {
            get { return QueryPropertyConverterHelper.VolumeSpecialConverter; }
        }

        public static IValueConverter ForceConverter
        {
            get { return QueryPropertyConverterHelper.ForceConverter; }
        }

        public static IValueConverter DateTimeToDayOfWeekConverter
        {
            get { return QueryPropertyConverterHelper.DateTimeToDayOfWeekConverter; }
        }

        public static IValueConverter CurrencyConverter
        {
            get { return QueryPropertyConverterHelper.CurrencyConverter; }
        }

        public static IValueConverter PercentageConverter
        {
            get { return QueryPropertyConverterHelper.PercentageConverter; }
        }

        public static IValueConverter NoteDisplayConverter
        {
            get { return QueryPropertyConverterHelper.NoteDisplayConverter; }
        }

        public static IMultiValueConverter GroupRowValueConverter
        {
            get { return QueryPropertyConverterHelper.GroupRowValueConverter; }
        }

        public static IMultiValueConverter GroupRowValueBooleanToStringConverter
        {
            get { return QueryPropertyConverterHelper.GroupRowValueBooleanToStringConverter; }
        }

        public static IMultiValueConverter GroupRowValueLengthConverter
        {
            get { return QueryPropertyConverterHelper.GroupRowValueLengthConverter; }
        }

        public static IMultiValueConverter GroupRowValueDistanceConverter
        {
            get { return QueryPropertyConverterHelper.GroupRowValueDistanceConverter; }
        }

        public static IMultiValueConverter GroupRowValueAreaConverter
        {
            get { return QueryPropertyConverterHelper.GroupRowValueAreaConverter; }
        }

        public static IMultiValueConverter GroupRowValueVolumeConverter
        {
            get { return QueryPropertyConverterHelper.GroupRowValueVolumeConverter; }
        }

        public static IMultiValueConverter GroupRowValueVolumeSpecialConverter
        {
            get { return QueryPropertyConverterHelper.GroupRowValueVolumeSpecialConverter; }
        }

        public static IMultiValueConverter GroupRowValueForceConverter
        {
            get { return QueryPropertyConverterHelper.GroupRowValueForceConverter; }
        }

        public static IMultiValueConverter GroupRowValueDateTimeToDayOfWeekConverter
        {
            get { return QueryPropertyConverterHelper.GroupRowValueDateTimeToDayOfWeekConverter; }
        }

        public static IMultiValueConverter GroupRowValueNoteDisplayConverter
        {
            get { return QueryPropertyConverterHelper.GroupRowValueNoteDisplayConverter; }
        }

        #endregion Properties (24)

        #region Methods (8)

        /// <summary>
        /// Central factory for every column; the other overloads only choose its arguments.
        /// </summary>
        public static GridColumn CreateColumn(string columnName, string headerText, int width, string fieldName, bool setCellStyle, bool allowEditing, bool allowSorting, bool isUnbound, bool isVisible, bool isDateTime)
        {
            // Non-date sortable columns get Custom sort mode, while date or unsortable columns
            // keep Default; date columns filter by Equals, others by Contains, and MinWidth is
            // fixed at 20.
            var column = new GridColumn()
            {
                Name = columnName,
                FieldName = fieldName,
                Header = headerText,
                HeaderTemplate = _normalColumnHeaderTemplate,
                MinWidth = 20D,
                Width = width,
                AllowEditing = (allowEditing) ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False,
                FilterPopupMode = FilterPopupMode.CheckedList,
                AllowSorting = allowSorting ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False,
                SortMode = (isDateTime || !allowSorting) ? DevExpress.XtraGrid.ColumnSortMode.Default : DevExpress.XtraGrid.ColumnSortMode.Custom,
                AutoFilterCondition = isDateTime ? AutoFilterCondition.Equals : AutoFilterCondition.Contains,
                Visible = isVisible
            };

            // Both metadata-based overloads pass false here, so their cells keep the grid's
            // default style.
            if (setCellStyle)
            {
                column.CellStyle = _normalColumnCellStyle;
            }

            if (isUnbound)
            {
                // Because unbound values are strings, a date column would sort as text, so it is
                // switched to Custom and given DxGridHelper's date comparer through
                // GridControlBehavior.
                column.UnboundType = UnboundColumnType.String; // all unbound columns are being created as string types

                if (isDateTime)
                {
                    column.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                    column.SetValue(Foundation.UI.Behaviors.GridControlBehavior.ColumnSortComparerProperty, DxGridHelper.SortComparerForDateTimeType);
                }
            }

            return column;
        }

        /// <summary>
        /// Throws for null. Metadata that is neither a BusinessPropertyMetadata nor a
        /// CalculatedValue yields a bare GridColumn with no name, field or header.
        /// </summary>
        public static GridColumn CreateColumn(IPropertyMetadata property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            GridColumn column;
            var businessProperty = property as BusinessPropertyMetadata;
            if (businessProperty != null)
            {
                // Business properties become bound, sortable, read-only, hidden columns named "_"
                // plus the cleaned property name, bound to that name, with the localized name as
                // header.
                column = CreateColumn(
                    //column name to be used in the XAML -- preferably starting with a character ('_') and containing no spaces or special chars
                    "_" + _columnNameCleanupRegex.Replace(businessProperty.Name, ""),
                    //header text to display in column total header
                    BusinessManagers.FilterConfiguration.MetadataHelper.GetBusinessPropertyLocalizedName(businessProperty, true),
                    //the width to display the column
                    120,
                    //the name of the property on the bound class to display in the column
                    businessProperty.Name,
                    //whether or not the normal cell style is applied
                    false,
                    //whether or not the column can be edited interactively by the user
                    false,
                    //sorting
                    true,
                    false,
                    false,
                    //whether or not the column type is a DateTime
                    property.IsDate);
            }
            else
            {
                var calculatedProperty = property as CalculatedValue;
                if (calculatedProperty != null)
                {
                    // Calculated values are named from the cleaned expression and use FieldName
                    // for both header and field; isUnbound is false here, so the unbound type
                    // comes from the switch below rather than from the factory.
                    column = CreateColumn(
                        //column name to be used in the XAML -- preferably starting with a character ('_') and containing no spaces or special chars
                        "_" + _columnNameCleanupRegex.Replace(calculatedProperty.Expression, ""),
                        //header text to display in column total header
                        property.FieldName,
                        //the width to display the column
                        120,
                        //the name of the property on the bound class to display in the column
                        property.FieldName,
                        //whether or not the normal cell style is applied
                        false,
                        //whether or not the column can be edited interactively by the user
                        false,
                        //sorting
                        true,
                        false,
                        false,
                        //whether or not the column type is a DateTime
                        property.IsDate);

                    // Home facility replacement is tried only when the expression uses
                    // DateDiffWorkDay( or AddWorkDays(, matched case-insensitively; any other
                    // expression is used unchanged.
                    string expression = calculatedProperty.Expression;

                    // check for the special functions
                    if (expression.IndexOf("DateDiffWorkDay(", StringComparison.InvariantCultureIgnoreCase) > -1 ||
                        expression.IndexOf("AddWorkDays(", StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        // check for keyword for user's default facility
                        if (expression.IndexOf(Resource.QueryFilterValueToken_HomeFacility, StringComparison.InvariantCultureIgnoreCase) > -1)
                        {
                            // Only the token in single quotes is replaced: with token T and field
                            // F, "AddWorkDays([A], 2, 'T')" becomes "AddWorkDays([A], 2, [F])". An
                            // unquoted occurrence passes the outer check but is left as it is.
                            string tokenValue = string.Format("'{0}'", Resource.QueryFilterValueToken_HomeFacility);
                            string facilityIdSublField = string.Format("[{0}]", _facilityIdProperty.FieldName);
                            string updatedExpression = expression;

                            // Each search resumes just after the inserted field reference, so
                            // inserted text is never scanned again; the loop ends when no further
                            // quoted token is found.
                            for (int index = updatedExpression.IndexOf(tokenValue, StringComparison.InvariantCultureIgnoreCase); index > -1; )
                            {
                                updatedExpression = updatedExpression.Remove(index, tokenValue.Length);
                                updatedExpression = updatedExpression.Insert(index, facilityIdSublField);

                                // Stops when the inserted reference ends the string, since there
                                // is nothing left to search.
                                var nextIndex = (index + facilityIdSublField.Length);
                                if (nextIndex < updatedExpression.Length)
                                {
                                    index = updatedExpression.IndexOf(tokenValue, (index + facilityIdSublField.Length), StringComparison.InvariantCultureIgnoreCase);
                                }
                                else
                                {
                                    index = -1;
                                }
                            }

                            column.UnboundExpression = updatedExpression;
                        }
                        else
                        {
                            column.UnboundExpression = expression;
                        }
                    }
                    else
                    {
                        column.UnboundExpression = expression;
                    }

                    // All numeric kinds map to decimal, so currency, percentage and length values
                    // are shown as decimals.
                    switch (calculatedProperty.DataType)
                    {
                        case DataType.Numeric:
                        case DataType.Currency:
                        case DataType.Percentage:
                        case DataType.Length:
                            column.UnboundType = UnboundColumnType.Decimal;
                            break;
                        case DataType.Boolean:
                            column.UnboundType = UnboundColumnType.Boolean;
                            break;
                        case DataType.Date:
                            column.UnboundType = UnboundColumnType.DateTime;
                            break;
                        case DataType.Text:
                            column.UnboundType = UnboundColumnType.String;
                            break;
                        // Any other data type yields an Object column.
                        default:
                            column.UnboundType = UnboundColumnType.Object;
                            break;
                    }

                    // The same data object serves as Tag and feeds the template selector, so later
                    // changes to it are seen through both.
                    var templateData = new CalculatedValueGridColumnData(calculatedProperty);
                    column.Tag = templateData;
                    column.CellTemplateSelector = new CalculatedValueTemplateSelector(templateData);
                }
                else
                {
                    column = new GridColumn();
                }
            }

            return column;
        }

        /// <summary>
        /// Needs an instance because it runs the injected customizations; throws for a null
        /// dataColumn.
        /// </summary>
        public GridColumn CreateColumn(BusinessPropertyMetadata property, DataColumn dataColumn, bool allowEditing = false)
        {
            if (dataColumn == null)
            {
                throw new ArgumentNullException("dataColumn");
            }

            //the visible name for the column -- used when defining GridColumn custom Bindings.
            string visibleName;
            //Retrieve the source metadata when working with Proxy meta data
            var sourceProperty = BusinessManagers.FilterConfiguration.MetadataParser.ProxyPropertyService.GetSourceProperty(property);

            //For proxying we need to use a map of the source property
            if (sourceProperty != null)
            {
                // For a proxy the name is built from the source property's Id and DynamicId, so it
                // matches the source's column name; with Id 42 and DynamicId "a-b" the name is
                // "_42ab".
                visibleName = "_" + _columnNameCleanupRegex.Replace(sourceProperty.Id.ToString() + sourceProperty.DynamicId, "");
            }
            else
            {
                visibleName = "_" + _columnNameCleanupRegex.Replace(property.Id.ToString() + property.DynamicId, "");
            }

            // Header and field are both the DataColumn's name. The column is bound, sortable and
            // hidden, and editable only when allowEditing and property.IsEditable are both true.
            var column = CreateColumn(
                //column name to be used in the XAML -- preferably starting with a character ('_') and containing no spaces or special chars
                visibleName,
                //header text to display in column total header
                dataColumn.ColumnName,
                //the width to display the column
                120,
                //the name/alias of the data column in the database to display in the column
                dataColumn.ColumnName,
                //whether or not the normal cell style is applied
                false,
                //whether or not the column can be edited interactively by the user
                allowEditing && property.IsEditable,
                //whether or not the column can be sorted 
                true,
                //whether its a unbound column
                false,
                //whether the column is visible
                false,
                //whether or not the column type is a DateTime
                property.IsDate);

            var templateData = new BusinessPropertyGridColumnData(property, dataColumn);
            column.Tag = templateData;
            // The selector receives allowEditing exactly as the caller passed it, not combined
            // with IsEditable.
            column.CellTemplateSelector = new BusinessPropertyTemplateSelector(templateData, allowEditing, false);

            // Customizations run in enumeration order after Tag and selector are set, and all act
            // on the same template data object.
            foreach (var customization in _columnDataCustomizations)
            {
                customization.Customize(templateData);
            }

            return column;
        }

        public static bool UseBooleanDisplayTemplate(BusinessPropertyMetadata property)
        {
            return QueryPropertyConverterHelper.UseBooleanDisplayTemplate(property);
        }

        public static bool UseDateTimeDisplayTemplate(BusinessPropertyMetadata property)
        {
            return QueryPropertyConverterHelper.UseDateTimeDisplayTemplate(property);
        }

        public static bool UseLookUpEditDisplayTemplate(BusinessPropertyMetadata property)
        {
            return QueryPropertyConverterHelper.UseLookUpEditDisplayTemplate(property);
        }

        public static bool UseComboBoxDisplayTemplate(BusinessPropertyMetadata property, out Type enumType)
        {
            return QueryPropertyConverterHelper.UseComboBoxDisplayTemplate(property, out enumType);
        }

        /// <summary>
        /// Text editing is the fallback when none of the other four templates applies; the enum
        /// type from the combo box check is discarded.
        /// </summary>
        public static bool UseTextEditDisplayTemplate(BusinessPropertyMetadata property)
        {
            Type enumType;

            return (!UseBooleanDisplayTemplate(property) &&
                !UseDateTimeDisplayTemplate(property) &&
                !UseLookUpEditDisplayTemplate(property) &&
                !UseComboBoxDisplayTemplate(property, out enumType));
        }

        #endregion Methods (8)

        #endregion Static

        /// <summary>
        /// Set once by the constructor, never null, and enumerated on every call to the instance
        /// CreateColumn.
        /// </summary>
        private readonly IEnumerable<IGridColumnDataCustomization> _columnDataCustomizations;

        public QueryPropertiesTemplateHelper(IEnumerable<IGridColumnDataCustomization> columnDataCustomizations)
        {
            _columnDataCustomizations = columnDataCustomizations ?? throw new ArgumentNullException(nameof(columnDataCustomizations));
        }
    }
}
