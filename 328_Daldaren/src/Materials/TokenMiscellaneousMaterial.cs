/*
 * Represents a miscellaneous material that carries a product class and product data, both held as
 * interface references, on top of the TokenMaterial base. The defaults constructor leaves both
 * null, and the full constructor stores whatever it is given. The copy constructor shares the same
 * two objects with its source rather than duplicating them.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.MaterialManagement.MaterialsAPI.Model;

namespace Daldaren.Materials
{
    public class TokenMiscellaneousMaterial : TokenMaterial, ITokenMiscellaneousMaterial
    {
        /// <summary>
        /// Both references are null after the defaults constructor, so readers of ProductClass and
        /// ProductData must allow for that until values are assigned.
        /// </summary>
        private IProductClass _productClass;
        private IProductData _productData;

        //-------------------------------------------------------------------------------
        public IProductClass ProductClass
        {
            get { return _productClass; }
            set { _productClass = value; }
        }
        //-------------------------------------------------------------------------------
        public IProductData ProductData
        {
            get { return _productData; }
            set { _productData = value; }
        }
        //-------------------------------------------------------------------------------
        public TokenMiscellaneousMaterial(Guid materialID, string name, string alternateID,
                                          MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                                          bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
        {
            _productClass = null;
            _productData = null;
        }
        //-------------------------------------------------------------------------------
        public TokenMiscellaneousMaterial(Guid materialID, string name, string alternateID,
                                          MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                                          bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth,
                                          IProductClass productClass, IProductData productData)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
        {
            // Null arguments are accepted and stored as they are.
            _productClass = productClass;
            _productData = productData;
        }
        //-------------------------------------------------------------------------------
        public TokenMiscellaneousMaterial(TokenMiscellaneousMaterial tokenMiscellaneousMaterial)
            : base(tokenMiscellaneousMaterial)
        {
            // Only the references are copied, so the copy and the source point at the same product
            // class and product data objects, and a change made through one is visible through the
            // other.
            _productClass = tokenMiscellaneousMaterial._productClass;
            _productData = tokenMiscellaneousMaterial._productData;
        }
    }
}
