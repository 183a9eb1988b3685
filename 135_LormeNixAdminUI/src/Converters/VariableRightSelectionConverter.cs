/*
 * Converts between a condition's stored right-hand value, kept as a string in values[1], and the
 * object a selector control shows. values[0] gives context such as the left-hand mapping, a Guid
 * or a material list. The parameter picks the kind: the string WallLocation, or a Type naming an
 * enum, material category, labor work type, entity type, material, bool, wall component type or
 * truss end detail. ConvertBack turns the selected object back into that string and leaves
 * values[0] untouched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.EntityTypes;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.Integration.FramingModel;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProjectManagement.Resources;
using LormeNix.TrussHelper;

namespace LormeNix.Admin.UI.Converters
{
    using EntityType = LormeNix.EntityTypes.EntityType;

    public class VariableRightSelectionConverter : IMultiValueConverter
    {
        #region Methods
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two non-null values and a parameter are required; anything else gives null
            // before any branch runs.
            if (values == null || parameter == null || values.Length != 2 || values[0] == null || values[1] == null)
                return null;

            if (parameter.ToString()== "WallLocation" )
            {
                // The stored True string maps to Interior and any other text to Exterior.
                // ConvertBack reverses this by comparing against the Interior text.
                return  values[1].ToString() == bool.TrueString ? LormeNix.ProjectManagement.Resources.Resource.WallPanelLocation_Interior : LormeNix.ProjectManagement.Resources.Resource.WallPanelLocation_Exterior;
            }

            if (parameter is Type)
            {
                var result = (Type)parameter;

                if (result.Equals(typeof(Enum)))
                {
                    if (values[1] is string value)
                    {
                        var conditionAttributeMapping = values[0] as ComponentDetailMapping;

                        if (conditionAttributeMapping != null)
                        {
                            var conditionAttributeMappingDataType = Type.GetType(conditionAttributeMapping.OutputDataType);
                            // Enum values are stored as their integer text. For example, "2" with
                            // an OutputDataType that resolves to an enum defining 2 returns that
                            // member. Non-numeric text, an unresolvable type or an undefined
                            // number gives null.
                            if (int.TryParse(value, out int numericValue) &&
                                conditionAttributeMappingDataType != null &&
                                conditionAttributeMappingDataType.IsEnum &&
                                Enum.IsDefined(conditionAttributeMappingDataType, numericValue))
                            {
                                return Enum.Parse(conditionAttributeMappingDataType, Enum.GetName(conditionAttributeMappingDataType, numericValue));
                            }
                        }
                    }
                }
                else if (result == typeof(MaterialCategoryModel))
                {
                    // This branch and the labor work type branch unbox values[0] as a Guid and
                    // parse values[1] as Guid text. values[0] must therefore be a boxed Guid, and
                    // values[1] must be valid Guid text, or a FormatException is thrown.
                    var primaryValue = (Guid)values[0];
                    var categoryId = new Guid(values[1].ToString());
                    if (primaryValue != Guid.Empty || categoryId != Guid.Empty)
                    {
                        return DataModel.Instance.MaterialCategoryCache[categoryId];
                    }
                }
                else if (result == typeof(LaborWorkType))
                {
                    var primaryValue = (Guid)values[0];
                    var selectedGuid = new Guid(values[1].ToString());
                    if (primaryValue != Guid.Empty || selectedGuid != Guid.Empty)
                    {
                        // First requires a labor work type with the id to exist; if none does, it
                        // throws InvalidOperationException.
                        return ApplicationModel.LaborWorkTypes.First(bmc => bmc.Id == selectedGuid);
                    }
                }
                else if (result == typeof(EntityType))
                {
                    var result1 = values[1].ToString();
                    // Blank text is looked up as Guid.Empty rather than being parsed.
                    Guid guid = string.IsNullOrWhiteSpace(result1) ? Guid.Empty : new Guid(result1);
                    return EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityType(guid);
                }
                else if (result == typeof(IMaterialModel))
                {
                    var materialContainer = values[0] as IEnumerable<IMaterialModel>;
                    var selectedGuid = string.IsNullOrWhiteSpace(values[1].ToString()) ? Guid.Empty : new Guid(values[1].ToString());
                    // An empty id, or a values[0] that is not an IMaterialModel sequence, gives
                    // null. Otherwise the result is the first material with the id, or null when
                    // none has it.
                    if (materialContainer != null && selectedGuid != Guid.Empty)
                    {
                        return materialContainer.FirstOrDefault(m => m.Id == selectedGuid);
                    }
                }
                else if (result == typeof(bool))
                {
                    // Only the exact True string shows Yes; False, empty or any other text shows
                    // No.
                    if (values[1].ToString() == bool.TrueString)
                    {
                        return LormeNix.Infrastructure.Resources.Resource.Boolean_Yes;
                    }
                    return LormeNix.Infrastructure.Resources.Resource.Boolean_No;
                }
                else if (result == typeof(WoodWallComponentType))
                {
                    // Wall component types pass through as their stored text.
                    return values[1].ToString(); 
                }
                else if (result == typeof(ModelTruss))
                {  
                    // An end detail matches when its LookupValue text equals the stored text; no
                    // match gives null.
                    return ApplicationModel.EndDetailAttributes.FirstOrDefault(d => d.LookupValue.ToString() == values[1].ToString());
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the first source unchanged. UnsetValue in the second slot
            // means nothing is written back unless a branch replaces it.
            var results = new object[2];
            results[0] = Binding.DoNothing;
            results[1] = DependencyProperty.UnsetValue;

            if (parameter != null)
            {
                if (parameter.ToString() == "WallLocation" )
                {
                    results[1] = value.ToString() == LormeNix.ProjectManagement.Resources.Resource.WallPanelLocation_Interior ? bool.TrueString: bool.FalseString;
                }
                else if (parameter is Type)
                {
                    var result = (Type)parameter;

                    if (result.Equals(typeof(Enum)))
                    {
                        // The selected enum member is stored as its number, so "2" round-trips
                        // with the Convert branch above; null becomes an empty string.
                        results[1] = value == null ? string.Empty : ((int)value).ToString();
                    }
                    else if (value is MaterialCategoryModel)
                    {
                        results[1] = ((MaterialCategoryModel)value).Id.ToString();
                    }
                    else if (value is LaborWorkType)
                    {
                        results[1] = ((LaborWorkType)value).Id.ToString();
                    }
                    else if (result == typeof(EntityType))
                    {
                        var currencyEntityType = value as EntityType;
                        // A null entity type writes null, unlike the enum, material, wall
                        // component and end detail branches, which write an empty string.
                        results[1] = value == null ? null : currencyEntityType.ID.ToString();
                    }
                    else if (result == typeof(IMaterialModel))
                    {
                        results[1] = value == null ? string.Empty : ((IMaterialModel)value).Id.ToString();
                    }
                    else if (result == typeof(bool))
                    {
                        // Any text other than the Yes text, the No text included, is stored as
                        // False.
                        if (value.ToString() == LormeNix.Infrastructure.Resources.Resource.Boolean_Yes)
                        {
                            results[1] = bool.TrueString;
                        }
                        else
                        {
                            results[1] = bool.FalseString;
                        }
                    }
                    else if (result == typeof(WoodWallComponentType))
                    {
                        results[1] = value == null ? string.Empty : value.ToString();
                    }
                    else if (result == typeof(ModelTruss))
                    {
                        // An end detail is stored as its LookupValue text, which Convert compares
                        // against to find it again.
                        results[1] = value == null ? string.Empty : ((IEndDetailAttribute)value).LookupValue.ToString();
                    }

                }
            }

            return results;
        }
        #endregion
    }
}
