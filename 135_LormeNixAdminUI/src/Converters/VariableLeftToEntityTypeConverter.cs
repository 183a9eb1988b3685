/*
 * Turns a CostProductCategoryEnum into the entity types defined for the usage category chosen by
 * the switch below, sorted by name, for use as a binding source.
 */
using System;
using System.Linq;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Admin.UI.Converters
{
    using EntityType = LormeNix.EntityTypes.EntityType;

    internal class VariableLeftToEntityTypeConverter : OneWayToTargetValueConverter
    {
        #region Methods
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a CostProductCategoryEnum, null included, gives an empty
            // sequence rather than null.
            var entityTypes = Enumerable.Empty<EntityType>();

            if (value is CostProductCategoryEnum)
            {
                var productType = (CostProductCategoryEnum)value;
                // Categories without a case in the switch keep Unspecified and are still looked up
                // with it. Part maps to the Part usage category.
                var entityTypeUsageCategory = EntityTypeUsageCategory.Unspecified;

                switch (productType)
                {
                    case CostProductCategoryEnum.Consumable:
                        entityTypeUsageCategory = EntityTypeUsageCategory.Material;
                        break;
                    case CostProductCategoryEnum.Material:
                        entityTypeUsageCategory = EntityTypeUsageCategory.Consumable;
                        break;
                    case CostProductCategoryEnum.Part:
                        entityTypeUsageCategory = EntityTypeUsageCategory.Part;
                        break;
                }

                // OrderBy is deferred, so the sort runs each time the binding target enumerates
                // the result.
                entityTypes = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetDefinedEntityTypes(entityTypeUsageCategory)
                                               .OrderBy(entityType => entityType.Name);
            }

            return entityTypes;
        }
        #endregion
    }
}
