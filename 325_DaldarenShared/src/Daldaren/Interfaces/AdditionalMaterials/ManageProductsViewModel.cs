using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Utilities;

namespace Daldaren.Interfaces.AdditionalMaterials
{
    /// <summary>
    /// The additional products managed for an object (no part declares it): written from
    /// FindProductsViewModel, which adds to it and replaces its picked product. Each product is a
    /// specification (product, formula, quantity, usage) shown for the facility and cost category.
    /// </summary>
    public class ManageProductsViewModel
    {
        private readonly IFacilityAccessor _facilityAccessor;
        private readonly CostCategory _costCategory;
        private readonly BindingList<DisplayProductSpecification> _products = new BindingList<DisplayProductSpecification>();
        private readonly List<DisplayProductSpecification> _selectedProducts = new List<DisplayProductSpecification>();

        public ManageProductsViewModel(IFacilityAccessor facilityAccessor, CostCategory costCategory)
        {
            _facilityAccessor = facilityAccessor;
            _costCategory = costCategory;
        }

        public IList<DisplayProductSpecification> Products
        {
            get { return _products; }
        }

        /// <summary>The products picked in the list.</summary>
        public IList<DisplayProductSpecification> SelectedProducts
        {
            get { return _selectedProducts; }
        }

        /// <summary>
        /// Adds a specification of the product, which becomes the one picked.
        /// </summary>
        public void AddMaterial(IMaterialProduct product)
        {
            var specification = new DisplayProductSpecification(new DisplayMaterialProduct(product, _facilityAccessor, _costCategory));
            _products.Add(specification);
            _selectedProducts.Clear();
            _selectedProducts.Add(specification);
        }

        /// <summary>
        /// Takes the picked products out of the list; none is picked then.
        /// </summary>
        public void DeleteSelectedProducts()
        {
            foreach (DisplayProductSpecification product in _selectedProducts.ToList())
                _products.Remove(product);
            _selectedProducts.Clear();
        }
    }
}
