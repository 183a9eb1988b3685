/*
 * Produces display text for a condition's right-hand value. values[0] is a ConditionBuilder whose
 * VariableLeft mapping names the value's type, and values[1] is the stored value. Wall member
 * types go through the application's alias lookup. Every other type is handed to a
 * NullableEnumToDisplayConverter, with the resolved type as its parameter.
 */
using System;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Fusion.Model;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Admin.UI.Converters
{
    public class VariableRightDisplayConverter : OneWayToTargetMultiValueConverter
    {
        private NullableEnumToDisplayConverter _converter;

        public VariableRightDisplayConverter()
        {
            // One display converter is created per instance and reused for every call.
            _converter = new NullableEnumToDisplayConverter();
        }

        #region Methods
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] == null || values[1] == null)
            {
                return null;
            }

            var condition = values[0] as ConditionBuilder;

            // A non-ConditionBuilder, a blank or whitespace value, or a VariableLeft that is not a
            // ComponentDetailMapping gives null.
            if (condition != null &&
                !string.IsNullOrWhiteSpace(values[1].ToString()))
            {
                var result = condition.VariableLeft as ComponentDetailMapping;

                if (result != null)
                {
                    var dataType = Type.GetType(result.OutputDataType);

                    if (dataType == typeof(ComponentPieceWallMemberType))
                    {
                        // Enum.Parse accepts the member name or its numeric text and throws if the
                        // text matches neither.
                        return ApplicationModel.GetWallMemberTypeAlias((ComponentPieceWallMemberType)Enum.Parse(typeof(ComponentPieceWallMemberType), values[1].ToString()));
                    }
                    
                    return _converter.Convert(values[1], targetType, dataType, culture);
                }
            }

            return null;
        }
        #endregion
    }
}
