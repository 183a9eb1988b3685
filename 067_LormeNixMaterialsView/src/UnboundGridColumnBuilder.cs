using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using DevExpress.XtraGrid;
using LormeNix.Foundation.Units;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View.Converters;

namespace LormeNix.Materials.View
{
    internal static class UnboundGridColumnBuilder
    {
        /// <summary>
        /// Builds a read-only, sortable, filterable DevExpress grid column for a material property.
        /// The column's Tag holds a one-way binding on the property's field name. Real-valued
        /// properties get a unit converter when their external units are known, or a generic real
        /// converter otherwise. Other properties that carry a value resource string get a resource
        /// string converter instead.
        /// </summary>
        public static GridColumn Create(MaterialPropertyType materialProperty)
        {
            Binding binding = new Binding(materialProperty.FieldName)
            {
                Mode = BindingMode.OneWay
            };

            if (materialProperty.Type == MaterialPropertyType.TypeEnum.Real)
            {
                int extUnitValue;
                // Only these two property kinds carry ExternalUnits. Any other real property falls
                // through to -1, which selects the generic converter below.
                if (materialProperty is RealPropertyType)
                {
                    extUnitValue = ((RealPropertyType) materialProperty).ExternalUnits;
                }
                else if (materialProperty is UserDeclaredPropertyType)
                {
                    extUnitValue = ((UserDeclaredPropertyType) materialProperty).ExternalUnits;
                }
                else
                {
                    extUnitValue = -1;
                }

                // A non-negative value is cast to the ExternalUnits enum and turned into the unit
                // the converter formats with.
                binding.Converter = extUnitValue >= 0 ?
                    new RealValueUnitConverter(((ExternalUnits) extUnitValue).ToExternalUnit())
                    : (IValueConverter) new RealValueGenericConverter();
            }
            else if (!string.IsNullOrEmpty(materialProperty.PropertyValueResString))
            {
                binding.Converter = new ResourceStringConverter();
                // The converter receives the resource string name as its parameter, so it can map
                // raw values to localized text.
                binding.ConverterParameter = materialProperty.PropertyValueResString;
            }

            string displayName = materialProperty.DisplayName;
            // Here DisplayName is treated as a resource key, not literal header text.
            if (materialProperty.IsResourceString)
            {
                displayName = MaterialManagementUIHelpers.GetResourceString(displayName);
            }

            // FieldName repeats the binding path, which is the property's FieldName. The column
            // accepts no edits, filters by "contains" through a checked-list popup, and sorts by
            // value.
            var ret = new GridColumn
            {
                Header = displayName,
                Name = materialProperty.Name,
                FieldName = binding.Path.Path,
                AllowColumnFiltering = DefaultBoolean.True,
                AllowEditing = DefaultBoolean.False,
                AllowSorting = DefaultBoolean.True,
                AutoFilterCondition = AutoFilterCondition.Contains,
                FilterPopupMode = FilterPopupMode.CheckedList,
                SortMode = ColumnSortMode.Value,
                Tag = binding,
                UnboundType = UnboundColumnType.String,
                ShowInColumnChooser = true,
            };

            // The Description column cannot be moved
            if (materialProperty == PredefinedPropertyType.Description)
            {
                ret.AllowMoving = DefaultBoolean.False;
            }

            if (materialProperty is UserDeclaredPropertyType)
            {
                // Only user-declared properties get the binding attached to the column itself.
                // Others carry it only in Tag.
                ret.Binding = binding;
            }

            return ret;
        }
    }
}
