using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Materials;
using LormeNix.Utilities;

namespace Daldaren.Interfaces.AdditionalMaterials
{
    /// <summary>
    /// The find products list of the additional materials (no part declares it): written from
    /// FindProductsViewModel, which overrides its members. It lists the products of the facility's
    /// inventory costed in a cost category (328's Materials.GetAllProductsInInventory), with the
    /// products picked in it; those are added to the products managed, or take the place of one.
    /// </summary>
    public abstract class FindProductsViewModelBase
    {
        private readonly List<FindProductData> _selectedProducts = new List<FindProductData>();

        internal abstract IFacilityAccessor FacilityAccessor { get; }

        internal abstract CostCategory CostCategory { get; }

        public abstract IList<FindProductData> AllMaterials { get; }

        /// <summary>The products picked in the list.</summary>
        public IList<FindProductData> SelectedProducts
        {
            get { return _selectedProducts; }
        }

        internal abstract void ReplaceSelectedProduct();

        internal abstract void AddProduct(FindProductData product);

        internal abstract void MaterialSetup(IInventoryMaterial mat);

        /// <summary>
        /// Whether the product is the one picked when the list is loaded: by default none is.
        /// </summary>
        internal virtual bool QueryInitialProduct(FindProductData fpd)
        {
            return false;
        }

        /// <summary>
        /// The inventory's products for the list; the first that QueryInitialProduct takes is
        /// picked.
        /// </summary>
        internal BindingList<FindProductData> LoadProductsForBindingList()
        {
            var products = new BindingList<FindProductData>(Daldaren.SuiteHelpers.Materials
                .GetAllProductsInInventory(FacilityAccessor, CostCategory)
                .Select(product => new FindProductData(product)).ToList());
            _selectedProducts.Clear();
            FindProductData initial = products.FirstOrDefault(QueryInitialProduct);
            if (initial != null)
                _selectedProducts.Add(initial);
            return products;
        }

        /// <summary>
        /// Adds the picked products; in place of a product, only the first (one product takes the
        /// place of one).
        /// </summary>
        internal void AddSelectedProducts(bool replacing)
        {
            foreach (FindProductData product in replacing ? _selectedProducts.Take(1).ToList() : _selectedProducts.ToList())
                AddProduct(product);
        }
    }

    /// <summary>
    /// A product of the find products list, with the name of its material's category.
    /// </summary>
    public class FindProductData
    {
        public FindProductData(DisplayMaterialProduct product)
        {
            DisplayMaterialProduct = product;
        }

        public DisplayMaterialProduct DisplayMaterialProduct { get; }

        public IMaterialProduct MaterialProduct
        {
            get { return DisplayMaterialProduct.Product; }
        }

        /// <summary>The material's category name (empty for a material with none).</summary>
        public string MaterialCategory
        {
            get { return MaterialProduct.Material.MaterialCategoryObj?.Name ?? string.Empty; }
        }
    }
}

// FindProductsViewModel.cs imports these namespaces, which no part holds, and calls none of their
// types; each holds one empty class so that the using directives compile.
namespace Daldaren.ServiceInterfaces.GeneralFacilityData
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.MaterialProducts
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Resources
{
    internal static class NamespaceMarker
    {
    }
}
