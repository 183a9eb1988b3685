/*
 * Converts an Item into the product-type text shown for it. Components show their component's
 * product type, accessories a fixed resource label, processes the Production cost category, and
 * dimension, tag, connection and operation items their own item-type name. Null or non-Item input
 * and any other item type, such as Sheet or Plate, give an empty string.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using LormeNix.Fusion.Resources;
using LormeNix.Materials.Common;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
namespace LormeNix.Projects.UI.Items
{
    public class ItemProductTypeConverter
        : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = value as Item;
            var productTypeChange = String.Empty;
            if (item != null)
            {
                switch (item.ItemType)
                {
                    case ItemAndPieceType.Component:
                        // Reads the product type from the item's component, formatted for the
                        // binding culture.
                        productTypeChange = (item as ComponentItem).Component.ProductType.ToDisplayString(culture);
                        break;
                    case ItemAndPieceType.Accessory:
                        productTypeChange = Resource.ProductTypeDescription_Item;
                        break;
                    case ItemAndPieceType.Process:
                        // Formatted without the culture argument, unlike the other branches.
                        productTypeChange = CostProductCategoryEnum.Production.ToDisplayString();
                        break;
                    case ItemAndPieceType.Dimension:
                    case ItemAndPieceType.Tag:
                    case ItemAndPieceType.Connection:
                    case ItemAndPieceType.Operation:
                        productTypeChange = item.ItemType.ToDisplayString(culture); break;
                }
                return productTypeChange;
            }
            return string.Empty;
        }
    }
}
