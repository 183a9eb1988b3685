using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using static LormeNix.Materials.ModelAccess.PropertyPresentation;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// Implementation of IDynamicPropertyCalculator that is used to calculate Material Property properties.
    /// </summary>
    public sealed class MaterialPropertyDynamicPropertyCalculator : IDynamicPropertyCalculator
    {
        private readonly MaterialKey _matKey;
        private MaterialCategoryHandle _matCat;

        private MaterialCategoryHandle MatCat
        {
            get
            {
                if (_matCat == null)
                {
                    // Resolved lazily and cached. If the find returns null, it is retried on the
                    // next access, and any CalculateValue branch would then fail on the null
                    // category.
                    _matCat = MaterialApi.Instance.DataHandle.MaterialCategoryCollection.Find(_matKey.MaterialCategoryKey);
                }

                return _matCat;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MaterialPropertyDynamicPropertyCalculator(MaterialKey matKey)
        {
            _matKey = matKey;
        }

        /// <summary>
        /// Constructor that allows you to instance the IDynamicPropertyCalculator over just the Material Id (not Material Key).
        /// </summary>
        public MaterialPropertyDynamicPropertyCalculator(Guid matId)
        {
            // The key found from a bare material Id may be invalid. The value getters then get
            // that key unchanged.
            _matKey = MaterialApi.Instance.DataHandle.FindMaterialKey(matId);
        }

        /// <summary>
        /// Calculates a result for the specified property.
        /// </summary>
        public Result CalculateValue(Guid propertyId, IEnumerable<Result> arguments)
        {
            DataType dataType;
            bool isAlias = false;
            bool isDBKeyAlias = false;

            //Find the property in our lookup list.
            if (PredefinedPropertyType.LookupAll.TryGetValue(propertyId, out MaterialPropertyType propertyType))
            {
                // Predefined properties are checked first. A user-defined property sharing a
                // predefined Id would never be reached.
                dataType = MaterialPropertyDynamicPropertyHelper.GetDataType(propertyType.Type);
                isDBKeyAlias = propertyType.Type == MaterialPropertyType.TypeEnum.AliasDBKey;
                isAlias = propertyType.Type == MaterialPropertyType.TypeEnum.Alias;
            }
            else // If we didn't find it in our lookup list then it must be a user defined property.
            {
                // Make sure this is a UDF.
                var propertyTypeHandle = MaterialApi.Instance.DataHandle.PropertyTypeCollection.Find(propertyId);
                if (propertyTypeHandle == null)
                {
                    // Not a valid property type.
                    return null;
                }

                //Get the property data type.
                dataType = MaterialPropertyDynamicPropertyHelper.GetDataType(propertyTypeHandle.DataType);
                // User-defined properties never set isAlias. Number-typed ones are therefore
                // always read as real values.
                isDBKeyAlias = propertyTypeHandle.DataType == DataTypeEnum.Database;
            }

            Result result = null;

            // Convert the value from MaterialCategoryHandle into a dynamic property result.
            switch (dataType)
            {
                case DataType.Boolean:
                    // Note: BooleanPresentation is localized for us.
                    bool? value = MatCat.GetBooleanPropertyValue(propertyId, _matKey, MaterialApi.Instance.DataHandle);
                    // A missing boolean value is shown as "No", not as blank.
                    result = new StringResult(BooleanPresentation.GetYesNo(value ?? false));
                    break;
                case DataType.Date:
                    DateTime? dateValue = MatCat.GetDatePropertyValue(propertyId, _matKey, MaterialApi.Instance.DataHandle);
                    // Formatted with the current culture's short date pattern. A missing date
                    // becomes an empty string.
                    result = new StringResult(dateValue.HasValue ? dateValue.Value.ToShortDateString() : String.Empty);
                    break;
                case DataType.Numeric:

                    // Alias properties hold integers. Everything else of Number type is read as
                    // float and widened to decimal, and a missing value becomes 0.
                    if (isAlias)
                    {
                        int? intValue = MatCat.GetIntegerPropertyValue(propertyId, _matKey, MaterialApi.Instance.DataHandle);
                        result = new NumberResult(intValue.HasValue ? Convert.ToDecimal(intValue.Value) : 0m);
                    }
                    else
                    {
                        float? floatValue = MatCat.GetRealPropertyValue(propertyId, _matKey, MaterialApi.Instance.DataHandle);
                        result = new NumberResult(floatValue.HasValue ? Convert.ToDecimal(floatValue.Value) : 0m);
                    }
                    break;
                case DataType.Text:
                    string strValue = String.Empty;

                    // Database-keyed values come back as enums and are turned into their display
                    // text. A null enum leaves the empty string.
                    if (isDBKeyAlias)
                    {
                        // This is little different since we need to translate the enum.
                        Enum enumValue = MatCat.GetEnumPropertyValue(propertyId, _matKey, MaterialApi.Instance.DataHandle);
                        if (enumValue != null)
                        {
                            // Translate enum index -> human readable string.
                            strValue = EnumToDisplayConverter.ToDisplayString(enumValue);
                        }
                    }
                    else
                    {
                        strValue = MatCat.GetTextPropertyValue(propertyId, _matKey, MaterialApi.Instance.DataHandle);
                    }

                    result = new StringResult(strValue ?? String.Empty);
                    break;
                default:
                    // Reached only if GetDataType ever returns a DataType not handled above.
                    throw new NotImplementedException(string.Format("DataType '{0}' of Material Property Id {1} is not supported.", dataType.ToString(), propertyId.ToString())
                        + " Please update " + this.GetType().Name + ".CalculateValue() to support this DataType.");
            }

            return result;
        }
    }
}
