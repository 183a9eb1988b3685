/*
 * Holds material product data for display and for saving. DisplayMaterialProduct wraps an
 * IMaterialProduct with a part code, an inventory unit and a stock flag. These values are either
 * looked up through suite helpers for the product's stock length or passed in directly.
 * MaterialProductBase keeps a material's ID and name beside the material itself and resolves the
 * material again by ID when it is missing; only user-defined or non-modeled loose materials go
 * into its serialized data. ProductCosting is a fixed set of cost and price figures, compared
 * through the SameContents extension.
 */
using System;
using System.Runtime.Serialization;
using System.Linq.Expressions;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Common;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Utilities;
using Daldaren.Interfaces;
using Daldaren.Materials.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Security;
using Daldaren.LocalizedStrings;
using LormeNix.Foundation.Utilities;
using Daldaren.BusinessLayerAccess;
using Daldaren.BusinessLayerAccess.Materials;
using Daldaren.BusinessLayerAccess.ModelImport;
using Daldaren.SuiteAccess;

using MessageBoxOptions = System.Windows.Forms.MessageBoxOptions;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessEntities;

using LormeNix.Foundation.Utilities.Logging;

namespace Daldaren.Materials
{
    /// <summary>
    /// Pairs a product with figures looked up per facility, so lists can show them without
    /// repeating the lookups.
    /// </summary>
    [Serializable]
    public class DisplayMaterialProduct
    {
        private readonly IMaterialProduct _product;
        private string _partCode;
        private readonly string _inventoryUnit;
        private readonly bool _inStock;
        private readonly IFacilityAccessor _facilityAcc;
        private readonly CostCategory _costCategory;

        public DisplayMaterialProduct(IMaterialProduct product,
            IFacilityAccessor facilityAcc,
            CostCategory costCategory = null)
        {
            // Must be assigned before the helper calls below, since each of them passes
            // StockLength, which reads Product.
            _product = product;

            _facilityAcc = facilityAcc;
            _costCategory = costCategory;
            _partCode = Daldaren.SuiteHelpers.Materials.GetPartCode(product.Material, _facilityAcc, StockLength);
            _inventoryUnit = Daldaren.SuiteHelpers.Materials.GetInventoryUnit(product.Material, _facilityAcc, StockLength);
            _inStock = Daldaren.SuiteHelpers.Costing.IsMaterialInStock(product.Material, _facilityAcc, StockLength, _costCategory);
        }

        /// <summary>
        /// Takes values that are already known; the facility accessor and cost category stay null
        /// on objects built this way.
        /// </summary>
        public DisplayMaterialProduct(IMaterialProduct product, string partCode, string inventoryUnit,
            bool inStock)
        {
            _product = product;
            _partCode = partCode;
            _inventoryUnit = inventoryUnit;
            _inStock = inStock;
        }

        public IMaterialProduct Product
        {
            get { return _product; }
        }

        public string PartCode
        {
            get { return _partCode; }
            set { _partCode = value; }
        }

        public string InventoryUnit
        {
            get { return _inventoryUnit; }
        }
        public bool InStock
        {
            get { return _inStock; }
        }

        /// <summary>
        /// Empty when the product has no stock length or none is defined; otherwise the internal
        /// length is converted to a display distance string.
        /// </summary>
        public string StockLengthDisplay
        {
            get
            {
                if (Product is IStockLengthMaterialProduct)
                {
                    IStockLengthMaterialProduct stockLengthProduct = (Product as IStockLengthMaterialProduct);
                    if (stockLengthProduct.IsStockLengthDefined)
                    {
                        return UnitsFactory.DefaultInstance.InternalToDisplayString(stockLengthProduct.StockLength, Units.Type.Distance, true);
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns 0 for products without a defined stock length, and that 0 is what the lookups in
        /// the first constructor receive.
        /// </summary>
        public float StockLength
        {
            get
            {
                if (Product is IStockLengthMaterialProduct)
                {
                    IStockLengthMaterialProduct stockLengthProduct = (Product as IStockLengthMaterialProduct);
                    if (stockLengthProduct.IsStockLengthDefined)
                        return stockLengthProduct.StockLength;
                }

                return 0;
            }
        }

        public override string ToString()
        {
            // Prints the part code first, e.g. "SKU:A12, Stud In Stock: True".
            return string.Format("SKU:{1}, {0} In Stock: {2}", Product.Material.Name, PartCode, InStock);
        }
    }

    [Serializable]
    public abstract class MaterialProductBase : IMaterialProduct, IPersist, ISerializable
    {
        /// <summary>
        /// May be null after deserializing a product whose material is not user-defined; the
        /// Material getter then reloads it from _materialID.
        /// </summary>
        private IInventoryMaterial _material;
        /// <summary>
        /// The ID and name are kept so the material can be found again, or replaced by a
        /// user-defined material with the same ID and name, when _material was not saved.
        /// </summary>
        private Guid _materialID;
        private string _materialName;
        private int _serializedVersion;

        protected MaterialProductBase()
        {
            // New objects carry the current version, so the upgrade step in the deserialization
            // constructor runs only for data saved under version 0.
            _serializedVersion = (int)SerializedVersion.Current;
        }

        public MaterialProductBase(IInventoryMaterial material)
        {
            _material = material;
            _materialID = material.ID;
            _materialName = material.Name;
            _serializedVersion = (int)SerializedVersion.Current;
        }

        public IInventoryMaterial Material
        {
            get
            {
                // If no material with the ID is found, a user-defined material carrying the saved
                // ID and name is returned. It is not stored in _material, so each access repeats
                // the lookup and builds a new object.
                if (_material == null)
                {
                    _material = SuiteHelpers.Materials.GetInventoryMaterial(_materialID);
                    if (_material == null)
                    {
                        return new InventoryUserDefinedMaterial(_materialID, _materialName, 0, 0,
                            MaterialManufacturers.GenericManufacturer, false,
                            string.Empty, MaterialSource.LormeNixSource, false, new ProductTags(), false);
                    }
                }
                return _material;
            }
        }

        /// <summary>
        /// Version 0 data held the material object itself; version 1 relies on the ID and name
        /// instead.
        /// </summary>
        private enum SerializedVersion
        {
            MaterialAlwaysStored = 0,
            Current = 1
        };

        #region Custom Serialization

        protected MaterialProductBase(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
            IInventoryMaterial previousMaterial;
            // For version 0 data, takes the ID and name from the stored material entry and marks
            // the object current, so later saves use the ID-and-name form.
            if (_serializedVersion < (int)SerializedVersion.Current &&
                info.TryGetValue("MaterialProductBase+_material", out previousMaterial))
            {
                if (previousMaterial != null)
                {
                    _materialID = previousMaterial.ID;
                    _materialName = previousMaterial.Name;
                    _serializedVersion = (int)SerializedVersion.Current;
                }
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The material is nulled only for the duration of DataOut and restored right after.
            // The live object keeps its material, while materials other than user-defined or loose
            // ones stay out of the data and are found again by ID on load.
            IInventoryMaterial temp = _material;
            // Only user defined materials should be saved to the file
            if (!(_material is IInventoryUserDefinedMaterial) && !(_material is INonModeledLooseMaterial))
                _material = null;
            SerializeHelper.DataOut(this, info, context);
            _material = temp;
        }

        public override string ToString()
        {
            return string.Format("{0}", Material.Name);
        }

        #endregion
    }

    #region ProductCosting

    [Serializable]
    internal class ProductCosting : IProductCosting
    {
        private readonly float _cost;
        private readonly float _price;
        private readonly float _unitcost;
        private readonly float _unitprice;
        private readonly CostMethod _costMethod;

        #region Constructor
        /// <summary>
        /// Unit cost comes before price in the parameter order.
        /// </summary>
        internal ProductCosting(float cost, float unitCost, float price, float unitPrice, CostMethod costMethod)
        {
            _cost = cost;
            _unitcost = unitCost;
            _price = price;
            _unitprice = unitPrice;
            _costMethod = costMethod;
        }
        #endregion Constructor

        #region IProductCosting Implementation

        public float Cost
        {
            get { return _cost; }
        }
        public float UnitCost
        {
            get { return _unitcost; }
        }
        public float Price
        {
            get { return _price; }
        }
        public float UnitPrice
        {
            get { return _unitprice; }
        }
        public CostMethod CostMethod
        {
            get { return _costMethod; }
        }

        public bool SameContents(ProductCosting other)
        {
            return ProductCostingUtilities.SameContents(this, other);
        }
        #endregion

    }

    public static class ProductCostingUtilities
    {
        /// <summary>
        /// Two nulls count as equal through ReferenceEquals, but one null against a value does not.
        /// Only Cost, Price and CostMethod are compared, using exact float equality, so costings
        /// that differ only in unit cost or unit price count as the same.
        /// </summary>
        public static bool SameContents(this IProductCosting thisCosting, IProductCosting otherCosting)
        {
            if (ReferenceEquals(thisCosting, otherCosting))
                return true;
            if (thisCosting == null)
                return false;
            if (otherCosting == null)
                return false;
            if (thisCosting.Cost != otherCosting.Cost)
                return false;
            if (thisCosting.Price != otherCosting.Price)
                return false;
            if (thisCosting.CostMethod != otherCosting.CostMethod)
                return false;

            return true;           
        }
    }
    #endregion ProductCosting
}
