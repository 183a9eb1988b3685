using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductionProducts
{
    /// <summary>
    /// The product type codes of a component as its ProductType column stores them (a byte; the
    /// management project models, part 155, read it so, and the production group screen of part
    /// 156 compares it with these). The column holds the component's product category
    /// (<see cref="ProductCategoryEnum"/>), so each code is that category's value.
    /// </summary>
    public static class ProductType
    {
        public const byte Truss = (byte)ProductCategoryEnum.RoofTrusses;

        public const byte Floor = (byte)ProductCategoryEnum.FloorTrusses;

        public const byte Wall = (byte)ProductCategoryEnum.WallPanels;
    }
}
