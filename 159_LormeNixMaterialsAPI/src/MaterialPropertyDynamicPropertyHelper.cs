using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// Helper class that does common work for the Material Property dynamic property classes.
    /// </summary>
    public static class MaterialPropertyDynamicPropertyHelper
    {
        /// <summary>
        /// Creates a DynamicPropertyDescriptor from the specified MaterialPropertyType.
        /// </summary>
        /// <param name="propertyType">The MaterialPropertyType from which to create the DynamicPropertyDescriptor.</param>
        /// <returns>A new DynamicPropertyDescriptor object.</returns>
        public static DynamicPropertyDescriptor CreatePropertyDescriptor(MaterialPropertyType propertyType)
        {
            // The predefined display name is "<material node>.<name>". When IsResourceString is
            // set, FormulaDisplayName is a resource key, not display text.
            string displayName = string.Format("{0}.{1}", Resource.FormulaMaterialNode, propertyType.IsResourceString ? Resource.ResourceManager.GetString(propertyType.FormulaDisplayName) : propertyType.DisplayName);
            var dataType = GetDataType(propertyType.Type);
            return new DynamicPropertyDescriptor(propertyType.PropertyTypeID, displayName, dataType);
        }

        /// <summary>
        /// Creates a DynamicPropertyDescriptor from the specified MaterialPropertyType.
        /// </summary>
        /// <param name="property">The MaterialPropertyType from which to create the DynamicPropertyDescriptor.</param>
        /// <returns>A new DynamicPropertyDescriptor object.</returns>
        public static DynamicPropertyDescriptor CreateUserDefinedPropertyDescriptor(PropertyTypeHandle property)
        {
            //Integer data types are not supported.
            if (property.DataType == DataTypeEnum.Integer)
            {
                // Callers must drop null descriptors; the provider filters them out.
                return null;
            }
            
            // User-defined names get an extra node, giving "<material node>.<user-defined
            // node>.<property name>".
            string displayName = $"{Resource.FormulaMaterialNode}.{Resource.FormulaUserDefinedNode}.{property.Name}";
            var dataType = GetDataType(property.DataType);
            return new DynamicPropertyDescriptor(property.Id, displayName, dataType, property.Description);
        }

        /// <summary>
        /// Gets the Custom Component Editor FormulaExpression DataType from the specified MaterialPropertyType enum.
        /// </summary>
        /// <param name="inType">The MaterialPropertyType data type to convert.</param>
        /// <returns>The MaterialManagement DataType.</returns>
        public static DataType GetDataType(MaterialPropertyType.TypeEnum inType)
        {
            DataType outType;

            switch (inType)
            {
                case MaterialPropertyType.TypeEnum.Bool:
                    outType = DataType.Boolean;
                    break;
                case MaterialPropertyType.TypeEnum.Date:
                    outType = DataType.Date;
                    break;
                // Database-keyed aliases surface as strings because their enum values are shown as
                // display text.
                case MaterialPropertyType.TypeEnum.AliasDBKey:
                    outType = DataType.Text;
                    break;
                case MaterialPropertyType.TypeEnum.Alias:
                // Alias and AliasCommonKey both become Number. In the calculator, only Alias is
                // read as an integer.
                case MaterialPropertyType.TypeEnum.AliasCommonKey:
                    outType = DataType.Numeric;
                    break;
                case MaterialPropertyType.TypeEnum.Database:
                    outType = DataType.Text;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("inType", "Invalid Material Property data type encountered.");
            }

            return outType;
        }

        /// <summary>
        /// Gets the Custom Component Editor FormulaExpression DataType from the specified DataTypeEnum.
        /// </summary>
        /// <param name="inType">The DataTypeEnum data type to convert.</param>
        /// <returns>The equivalent MaterialManagement DataType.</returns>
        public static DataType GetDataType(DataTypeEnum inType)
        {
            DataType outType;

            switch (inType)
            {
                case DataTypeEnum.Date:
                    outType = DataType.Date;
                    break;
                case DataTypeEnum.Database:
                    outType = DataType.Text;
                    break;
                case DataTypeEnum.Real:
                    outType = DataType.Numeric;
                    break;
                case DataTypeEnum.String:
                    outType = DataType.Text;
                    break;
                default:
                    // Integer and Boolean are not mapped here and throw. Integer user properties
                    // are filtered out before this call.
                    throw new ArgumentOutOfRangeException("inType", "Invalid Material Property data type encountered.");
            }

            return outType;
        }
    }
}
