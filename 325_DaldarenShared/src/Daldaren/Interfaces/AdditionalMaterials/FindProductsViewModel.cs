/*
 * Keeps a bindable list of products to find and passes the chosen ones into a
 * ManageProductsViewModel. The constructor loads the list once, and MaterialSetup reloads it in
 * place. Adding and replacing act on the manage-products model's selected products. The initial
 * match is chosen by the first selected product's material category.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Utilities;
using Daldaren.Materials;
using Daldaren.Resources;
using Daldaren.ServiceInterfaces.GeneralFacilityData;
using Daldaren.ServiceInterfaces.MaterialProducts;
using Daldaren.Utilities;


namespace Daldaren.Interfaces.AdditionalMaterials
{
    public class FindProductsViewModel : FindProductsViewModelBase
    {
        private readonly ManageProductsViewModel _viewModelManageProducts;
        private readonly IFacilityAccessor _facilityAccessor;
        private readonly CostCategory _costCategory;

        /// <summary>
        /// The constructor swaps this for a loaded list, and it stays that instance afterwards, so
        /// anything bound to AllMaterials keeps seeing reloads.
        /// </summary>
        private readonly BindingList<FindProductData> _allProducts = new BindingList<FindProductData>();

        public FindProductsViewModel(IFacilityAccessor facilityAccessor, CostCategory costCategory, ManageProductsViewModel viewModelManageProducts)
        {
            _facilityAccessor = facilityAccessor;
            _costCategory = costCategory;
            _viewModelManageProducts = viewModelManageProducts;
            _allProducts = LoadProductsForBindingList();
            _allProducts.AllowNew = true;
            _allProducts.AllowRemove = true;
            _allProducts.AllowEdit = true;
        }

        private ManageProductsViewModel ViewModelManageProducts
        {
            get { return _viewModelManageProducts; }
        }

        internal override IFacilityAccessor FacilityAccessor
        {
            get
            {
                return _facilityAccessor;
            }
        }
        
        internal override CostCategory CostCategory
        {
            get
            {
                return _costCategory;
            }
        }

        public override IList<FindProductData> AllMaterials
        {
            get
            {
                return _allProducts;
            }
        }

        internal override void ReplaceSelectedProduct()
        {
            // Quantity, formula and usage are saved before the delete removes the product, then
            // copied onto the new first selected product after the add; both steps rely on a
            // product being selected.
            Formula formula = ViewModelManageProducts.SelectedProducts[0].Formula;
            string quantity = ViewModelManageProducts.SelectedProducts[0].Quantity;
            BitFieldEnum usage = ViewModelManageProducts.SelectedProducts[0].Usage;
            ViewModelManageProducts.DeleteSelectedProducts();            
            AddSelectedProducts(true);
            ViewModelManageProducts.SelectedProducts[0].Quantity = quantity;
            ViewModelManageProducts.SelectedProducts[0].Formula = formula;
            ViewModelManageProducts.SelectedProducts[0].Usage = usage;
        }

        internal override void AddProduct(FindProductData product)
        {
            ViewModelManageProducts.AddMaterial(product.MaterialProduct); 
        }
        internal override void MaterialSetup(IInventoryMaterial mat)
        {
           // The list is cleared and refilled rather than replaced, because the field is readonly
           // and bindings hold this instance.
           _allProducts.Clear();
            foreach (var fpd in LoadProductsForBindingList())
            {
                _allProducts.Add(fpd);
            }
        }
        internal override bool QueryInitialProduct(FindProductData fpd)
        {
            if (ViewModelManageProducts.SelectedProducts.Any())
            {
                DisplayMaterialProduct displayProduct = ViewModelManageProducts.SelectedProducts[0].DisplayMaterialProduct;

                // A missing category is treated as an empty string, so a selected product without
                // a category matches only entries whose MaterialCategory is "".
                return fpd.MaterialCategory == (displayProduct.Product.Material.MaterialCategoryObj?.Name ?? string.Empty);
            }

            // The base rule applies only when nothing is selected.
            return base.QueryInitialProduct(fpd);
        }

    }
}
