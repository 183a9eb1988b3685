using System;
using Daldaren.Materials;
using Daldaren.Utilities;
using LormeNix.Common.BusinessEntities.Formulas;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// An additional product as the products' lists show and edit it (no part declares it): written
    /// from its callers, the bill of materials' change log (CreateAssemblyInfo.cs) and the find
    /// products view model: the product, the formula or quantity that counts it, and its usage.
    /// </summary>
    [Serializable]
    public class DisplayProductSpecification
    {
        public DisplayProductSpecification(DisplayMaterialProduct product)
        {
            DisplayMaterialProduct = product;
        }

        public DisplayMaterialProduct DisplayMaterialProduct { get; }

        /// <summary>The formula that counts the product (none for a fixed quantity).</summary>
        public Formula Formula { get; set; }

        public string Quantity { get; set; }

        public BitFieldEnum Usage { get; set; }

        /// <summary>
        /// Whether the other specifies the same product (material and stock length), formula,
        /// usage and quantity.
        /// </summary>
        public bool SameContents(DisplayProductSpecification other)
        {
            return SameContents(other, true);
        }

        /// <summary>
        /// Whether the other specifies the same product, formula and usage, and (when asked) the
        /// same quantity: a quantity that its formula gives is worked out again each time, so the
        /// bill of materials finds an original specification without it.
        /// </summary>
        public bool SameContents(DisplayProductSpecification other, bool compareQuantity)
        {
            if (other == null)
                return false;
            IMaterialProduct product = DisplayMaterialProduct.Product, otherProduct = other.DisplayMaterialProduct.Product;
            return product.Material.ID == otherProduct.Material.ID
                && DisplayMaterialProduct.StockLength == other.DisplayMaterialProduct.StockLength
                && (ReferenceEquals(Formula, other.Formula) || (Formula != null && Formula.IsSame(other.Formula)))
                && Equals(Usage, other.Usage)
                && (!compareQuantity || Quantity == other.Quantity);
        }
    }
}

namespace Daldaren.Interfaces.BillOfMaterials
{
    using Daldaren.Shared.DisplayProperties;

    /// <summary>
    /// One change of a product specification in the bill of materials: the specification as it
    /// was and as it was changed to.
    /// </summary>
    public class DisplayProductSpecificationChangeInfo
    {
        public DisplayProductSpecificationChangeInfo(DisplayProductSpecification original, DisplayProductSpecification modified)
        {
            Original = original;
            Modified = modified;
        }

        public DisplayProductSpecification Original { get; }

        public DisplayProductSpecification Modified { get; }
    }
}
