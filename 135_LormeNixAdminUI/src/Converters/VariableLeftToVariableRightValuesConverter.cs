/*
 * Picks the list of choices offered for a condition's right-hand value. A string parameter of
 * WallLocation, AssemblyWorkstation or ChangeoverValue selects a fixed or looked-up list
 * regardless of the value. Otherwise the parameter is treated as a Type, and the bound value
 * narrows the choice further. Null is returned whenever no branch applies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Resources;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.Resources;
using LormeNix.TrussHelper;

namespace LormeNix.Admin.UI.Converters
{
    public class VariableLeftToVariableRightValuesConverter : OneWayToTargetValueConverter
    {
        /// <summary>
        /// Both lists are built once per converter instance from resource strings, in No/Yes and
        /// Interior/Exterior order, using the culture in effect when the instance was created.
        /// </summary>
        private readonly List<string> _yesNoList = new List<string>() { LormeNix.Infrastructure.Resources.Resource.Boolean_No, LormeNix.Infrastructure.Resources.Resource.Boolean_Yes };
        private readonly List<string> _wallPanelLocationList = new List<string>() { LormeNix.ProjectManagement.Resources.Resource.WallPanelLocation_Interior, LormeNix.ProjectManagement.Resources.Resource.WallPanelLocation_Exterior};
		
        #region Methods
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value with a string parameter still reaches the named lists below.
            if (value == null && parameter == null)
            {
                return null;
            }

            string type = parameter == null ? null : parameter.ToString();

            if (type == "WallLocation")
            {
                return _wallPanelLocationList;
            }

            if (type == "AssemblyWorkstation")
            {
                return ApplicationModel.AssemblyWorkStationsNames;
            }

            if (type == "ChangeoverValue")
            {
                return ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().GetActiveApplicationSelectionListItemNamesByCategory(ApplicationSelectionListCategoryType.DefaultChangeoverBlock);
            }
            
            // A parameter that is not one of the three names must be a Type here, or this cast
            // throws InvalidCastException. A null parameter leaves selector null, so every branch
            // is skipped and null is returned.
            var selector = (Type)parameter;

            if (selector == typeof(Enum))
            {
                // For enums, the mapping's OutputDataType is resolved by name with Type.GetType. A
                // name that does not resolve, or a type that is not an enum, gives null instead of
                // a list.
                var conditionAttributeMapping = value as ComponentDetailMapping;
                if (conditionAttributeMapping != null)
                {
                    Type conditionAttributeMappingDataType = Type.GetType(conditionAttributeMapping.OutputDataType);
                    if (conditionAttributeMappingDataType != null && conditionAttributeMappingDataType.IsEnum)
                    {
                        return Enum.GetValues(conditionAttributeMappingDataType);
                    }
                }
            }
            else if (selector == typeof(MaterialCategoryModel))
            {
                // Material categories are offered only once a non-empty Guid is bound. Guid.Empty
                // or a non-Guid value gives null, and the labor work type branch below follows the
                // same rule.
                if (value is Guid)
                {
                    var guidValue = (Guid)value;
                    if (guidValue != Guid.Empty)
                    {
                        // The new ObservableCollection copies the cache's current items, so later
                        // changes to the cache do not reach this list.
                        return new ObservableCollection<MaterialCategoryModel>(DataModel.Instance.MaterialCategoryCache);
                    }
                }
            }
            else if (selector == typeof(LaborWorkType))
            {
                if (value is Guid)
                {
                    var guidValue = (Guid)value;
                    if (guidValue != Guid.Empty)
                    {
                        return ApplicationModel.LaborWorkTypes;
                    }
                }
            }
            else if (selector == typeof(bool))
            {
                // The bool and ModelTruss choices ignore the bound value entirely.
                return _yesNoList;
            }
            else if (selector == typeof(ModelTruss))
            {
                return ApplicationModel.EndDetailAttributes;
            }

            return null;
        }
        #endregion
    }
}
