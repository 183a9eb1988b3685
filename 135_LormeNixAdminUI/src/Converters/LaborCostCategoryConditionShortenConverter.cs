/*
 * Builds a one-line summary of a labor cost category's first condition, in the form " left
 * criteria right...". It returns " N/A" when the value is not a category or has no conditions. The
 * left side is named from a component detail mapping (through its localizable-name converter),
 * another category, or a calculation. The right side starts as the condition's stored text and is
 * rewritten according to the left mapping's converter type. Wall flags become interior or exterior
 * labels, unit numbers become external units, and entity type, workstation and changeover ids
 * become names. The criteria is shown through the enum display converter.
 */
using System;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Foundation.Units;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.Resources;
using LormeNix.EntityTypes;

namespace LormeNix.Admin.UI.Converters
{
    using EntityType = LormeNix.EntityTypes.EntityType;

    public class LaborCostCategoryConditionShortenConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var category = value as LaborCostCategory;
            if (category != null)
            {
                var conditions = category.Conditions;
                // Only the first condition is summarised, and the trailing ellipsis is always
                // appended, however many conditions exist.
                if (conditions.Any())
                {
                    var condition = conditions.First();
                    // This is set only for a component detail mapping whose converter type is
                    // EntityType or AlternateEntityType. It steers the right side to entity-name
                    // resolution.
                    var isEntityType = false;

                    var leftVar = condition.VariableLeft;
                    // The left name stays empty when the left variable is none of the three
                    // handled types.
                    var leftVarName = string.Empty;

                    var leftComponentDetail = leftVar as ComponentDetailMapping;
                    if (leftComponentDetail != null)
                    {
                        leftVarName = (string)new ComponentDetailLocalizableNameConverter().Convert(leftComponentDetail, targetType, parameter, culture);
                        isEntityType = leftComponentDetail.ConverterType == "EntityType" || leftComponentDetail.ConverterType == "AlternateEntityType";
                    }
                    else
                    {
                        var leftCategory = leftVar as LaborCostCategory;
                        if (leftCategory != null)
                        {
                            leftVarName = leftCategory.Name;
                        }
                        else
                        {
                            var leftCalculation = leftVar as LaborCostCalculation;
                            if (leftCalculation != null)
                            {
                                leftVarName = leftCalculation.Name;
                            }
                        }
                    }

                    var rightVar = condition.VariableRight;

                    // The stored value is boolean text. Only an exact match with bool.TrueString
                    // ("True") maps to the interior label. Any other text, including lowercase
                    // "true" or empty text, maps to exterior.
                    if (leftComponentDetail != null && leftComponentDetail.ConverterType == "WallLocation")
                    {
                        rightVar = rightVar == bool.TrueString ? Resource.WallPanelLocation_Interior : Resource.WallPanelLocation_Exterior;
                    }

                    ExternalUnits externalUnit;
                    // A converter type that parses as an ExternalUnits member marks the right side
                    // as a measured quantity. That quantity is converted only when the output data
                    // type is double, float or decimal.
                    if (leftComponentDetail != null && Enum.TryParse(leftComponentDetail.ConverterType, out externalUnit))
                    {
                        var units = externalUnit.ToExternalUnit();
                        // The type is matched by full name. For example, an OutputDataType of
                        // "System.Double" takes this branch.
                        if (leftComponentDetail.OutputDataType == typeof(double).FullName ||
                            leftComponentDetail.OutputDataType == typeof(float).FullName)
                        {
                            double value2;
                            // Text that does not parse as a number is left as stored.
                            if (double.TryParse(rightVar, out value2))
                            {
                                rightVar = UnitsAPI.ConvertToExternal(value2, units);
                            }
                        }
                        else if (leftComponentDetail.OutputDataType == typeof(decimal).FullName)
                        {
                            decimal value3;
                            if (decimal.TryParse(rightVar, out value3))
                            {
                                rightVar = UnitsAPI.ConvertToExternal(value3, units);
                            }
                        }
                    }
                    else if (isEntityType)
                    {
                        var converter = new VariableRightSelectionConverter();
                        // The selection converter resolves the stored id text to an EntityType. If
                        // it yields null, the raw text stays.
                        var entityType = (EntityType)converter.Convert(new object[] { "dummy", rightVar }, typeof(object), typeof(EntityType), culture);
                        if (entityType != null)
                            rightVar = entityType.Name;
                    }
                    else if (leftComponentDetail != null)
                    {
                        if (leftComponentDetail.ConverterType == "AssemblyWorkstation") //convert assembly workstation ids to names
                        {
                            Guid selectedId = string.IsNullOrWhiteSpace(rightVar) ? Guid.Empty : new Guid(rightVar);//convert string to guid
                            // An id with no matching workstation leaves the raw text in place.
                            var selectedValue = ApplicationModel.AssemblyWorkStationsNames.FirstOrDefault(w => w.Id == selectedId);//get name that corresponds to guid id
                            if (selectedValue != null)
                                rightVar = selectedValue.Value;
                        }
                        else if (leftComponentDetail.ConverterType == "ChangeoverValue") //convert changeover setup/teardown time ids to names
                        {
                            Guid selectedId = string.IsNullOrWhiteSpace(rightVar) ? Guid.Empty : new Guid(rightVar);//convert string to guid
                            // Unlike the workstation branch, the lookup's result always replaces
                            // the right side.
                            rightVar = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().GetApplicationSelectionListValue(selectedId);//get name that corresponds to guid id
                        }
                    }


                    var factorEnumConverter = new EnumToDisplayConverter();
                    // Example: left name "Length", a GreaterThan criteria and a right side of "12"
                    // give " Length " followed by the criteria's display text, then " 12...".
                    return $" {leftVarName} {factorEnumConverter.Convert(condition.Criteria, typeof(System.Windows.Controls.TextBlock), typeof(CriteriaType), culture)} {rightVar}...";
                }
            }
            return " N/A";
        }
    }
}
