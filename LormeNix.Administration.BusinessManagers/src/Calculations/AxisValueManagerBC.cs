using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessManagers.Calculations
{
    /// <summary>
    /// The values of a matrix axis.
    /// </summary>
    public static class AxisValueManagerBC
    {
        /// <summary>
        /// The text an axis value shows: an entity type group's sub group by its id, an entity type
        /// by its id, a product category by its number; any other value as it is. False where the
        /// value names none of the kind its axis lists (the value itself is shown then).
        /// </summary>
        public static bool FormalizeAxisValue(string value, AxisSelectionType? selectionType, Guid? entityTypeGroupId, out string displayValue)
        {
            displayValue = value;
            if (entityTypeGroupId.HasValue)
            {
                var group = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityTypeGroup(entityTypeGroupId.Value);
                var subGroup = Guid.TryParse(value, out Guid subGroupId) && group != null
                    ? group.SubGroups.FirstOrDefault(candidate => candidate.ID == subGroupId)
                    : null;
                if (subGroup == null)
                {
                    return false;
                }

                displayValue = subGroup.Name;
                return true;
            }

            if (!selectionType.HasValue)
            {
                return true;
            }

            if (AxisDefinitionManagerBC.IsEntityTypeAxis(selectionType.Value))
            {
                if (!Guid.TryParse(value, out Guid entityTypeId))
                {
                    return false;
                }

                string name = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityTypeName(entityTypeId);
                if (string.IsNullOrEmpty(name))
                {
                    return false;
                }

                displayValue = name;
                return true;
            }

            if (selectionType == AxisSelectionType.Total || selectionType == AxisSelectionType.ProductCategory)
            {
                if (!int.TryParse(value, out int number) || !Enum.IsDefined(typeof(ProductCategoryEnum), number))
                {
                    return false;
                }

                displayValue = EnumToDisplayConverter.ToDisplayString((ProductCategoryEnum)number);
                return true;
            }

            return true;
        }
    }
}
