/*
 * Turns a CostProductCategoryEnum into the entity types defined for the matching usage category,
 * sorted by name, for use as a binding source.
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

    internal class VariableLeftToAlternateEntityTypeConverter : OneWayToTargetValueConverter
    {
        #region Methods
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var entityTypes = Enumerable.Empty<EntityType>();

            // A value that is not a CostProductCategoryEnum, null included, gives an empty
            // sequence rather than null.
            if (value is CostProductCategoryEnum)
            {
                var productType = (CostProductCategoryEnum)value;
                // Consumable and Material map to the usage category of the same name. Every other
                // product category stays Unspecified and is still passed to GetDefinedEntityTypes.
                var entityTypeUsageCategory = EntityTypeUsageCategory.Unspecified;

                switch (productType)
                {
                    case CostProductCategoryEnum.Consumable:
                        entityTypeUsageCategory = EntityTypeUsageCategory.Consumable;
                        break;
                    case CostProductCategoryEnum.Material:
                        entityTypeUsageCategory = EntityTypeUsageCategory.Material;
                        break;
                }

                // OrderBy is deferred, so the sort runs when the binding target enumerates the
                // result.
                entityTypes = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetDefinedEntityTypes(entityTypeUsageCategory)
                                               .OrderBy(entityType => entityType.Name);
            }

            return entityTypes;
        }
        #endregion
    }
}
