/*
 * Shows one product cost in the user's current units for a main material or an aggregate. Cost and
 * Price are stored as external values rounded to two decimals; each change is converted to
 * internal units through the current UnitBaseHandle and written to the ProductCostHandle. Changing
 * UnitBase converts the stored cost, or the price when the cost is zero, to the new unit with
 * CostPerConverter, using the lazily built Dimension, and then recomputes the external Cost and
 * Price. Property setters raise a change notification only when the value actually changes.
 */
using System;
using System.ComponentModel;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class SingleCostInfo : HandleBase, ICostInfo, INotifyPropertyChanged
	{
		private readonly MaterialCategoryHandle _materialCategory;
		private readonly MaterialHandle _material;
		/// <summary>
		/// Built on first access through Dimension, because it needs the category, the material and
		/// the data handle.
		/// </summary>
		private MaterialDimension _dimension;
		private readonly ProductCostHandle _productCost;

		private readonly Guid _id;
		private readonly Guid _idParentMaterial;
		private object _image;

		private readonly string _name;
		private float _costExternal;
		private float _priceExternal;
		private UnitBaseHandle _unitBase;
		private int _quantity;
		private readonly DataHandle _dataHandle;

		// These are almost immutable.
		public MaterialCategoryHandle MaterialCategory
		{
			get
			{
				return _materialCategory;
			}
		}
		public MaterialHandle Material
		{
			get
			{
				return _material;
			}
		}
		public MaterialDimension Dimension
		{
			get
			{
				if (_dimension == null)
					_dimension = MaterialCategory.CreateDimension(_material, _dataHandle);
				return _dimension;
			}
		}

		public Guid Id
		{
			get
			{
				return _id;
			}
		}
		public Guid ParentMaterialID
		{
			get
			{
				return _idParentMaterial;
			}
		}
		public object Image
		{
			get
			{
				return _image;
			}
			set
			{
				if (value != _image)
				{
					_image = value;
					OnPropertyChanged("Image");
				}
			}
		}
		public string Name
		{
			get
			{
				return _name;
			}
		}
		public float Cost
		{
			get
			{
				return _costExternal;
			}
			set
			{
				// Rounded before comparing, e.g. 3.14159 is stored as 3.14, and the internal value
				// written to the product cost comes from the rounded number.
				var newCostExternal = (float)Math.Round(value, 2);
				if (newCostExternal != _costExternal)
				{
					_costExternal = newCostExternal;
					_productCost.Cost = _unitBase.ConvertToInternalUnit(_costExternal);
					OnPropertyChanged("Cost");
				}
			}
		}
		public float Price
		{
			get
			{
				return _priceExternal;
			}
			set
			{
				var newPriceExternal = (float)Math.Round(value, 2);
				if (newPriceExternal != _priceExternal)
				{
					_priceExternal = newPriceExternal;
					_productCost.Price = _unitBase.ConvertToInternalUnit(_priceExternal);
					OnPropertyChanged("Price");
				}
			}
		}
		public UnitBaseHandle UnitBase
		{
			get
			{
				return _unitBase;
			}
			set
			{
				// ReSharper disable once RedundantNameQualifier
				if (value != null && value.Type != _productCost.UnitBaseType)
				{
					// If the conversion fails, the old unit stays, but the change is still raised
					// so that bound views go back to the current unit.
					if (SetUnitBase(value)) // Costing Based Unit conversion worked.
						_unitBase = value; // We are done with UnitBase change

					OnPropertyChanged("UnitBase");

					// Regardless of the UnitBase has changed or not,
					// We must update Cost and Price even if both still remain 0.0f.
					Cost = _unitBase.ConvertToExternalUnit(_productCost.Cost);
					Price = _unitBase.ConvertToExternalUnit(_productCost.Price);
				}
			}
		}
		public string CostingBasedUnitDisplay { get { return _unitBase.DisplayName; } }

		public bool IsUsedForCosting
		{
			get
			{
				return _productCost.IsUsedForCosting;
			}
			set
			{
				if (value != _productCost.IsUsedForCosting)
				{
					_productCost.IsUsedForCosting = value;
					OnPropertyChanged("IsUsedForCosting");
				}
			}
		}

		public bool IsStocked
		{
			get
			{
				return _productCost.IsStocked;
			}
			set
			{
				if (value != _productCost.IsStocked)
				{
					_productCost.IsStocked = value;
					OnPropertyChanged("IsStocked");
				}
			}
		}

		public int Quantity
		{
			get
			{
				return _quantity;
			}
			set
			{
				if (value != _quantity)
				{
					_quantity = value;
					OnPropertyChanged("Quantity");
				}
			}
		}

		public CostingMethod CostingMethod
		{
			get
			{
				return _productCost.CostingMethod;
			}
		}
		#region Construction
		public SingleCostInfo(MaterialCategoryHandle materialCategory, MaterialHandle material, ProductCostHandle productCost, DataHandle dataHandle)
		{
			_materialCategory = materialCategory ?? throw new ArgumentNullException("materialCategory");
			_material = material ?? throw new ArgumentNullException("material");

			_productCost = productCost ?? throw new ArgumentNullException("productCost");
			_dataHandle = dataHandle ?? throw new ArgumentNullException("dataHandle");

			_id = _material.Id;
			_idParentMaterial = Guid.Empty; // This is a main material. It has no parent.
			_name = _material.Name;

			// The unit must be set before Cost and Price, because their setters convert with it. A
			// nonzero rounded value is written back, so construction may replace the stored cost
			// with its rounded internal equivalent.
			_unitBase = GetUnitBaseHandle();
			Cost = _unitBase.ConvertToExternalUnit(_productCost.Cost);
			Price = _unitBase.ConvertToExternalUnit(_productCost.Price);

			_quantity = 1;
		}

		/// <summary>
		/// This constructor is for Creating a aggregate.
		/// </summary>
		public SingleCostInfo(Guid idAggregate, string name, int quantity, MaterialCategoryHandle materialCategory, MaterialHandle material, ProductCostHandle productCost, DataHandle dataHandle):
			this(materialCategory, material, productCost, dataHandle)
		{
			// The aggregate takes its own id and name and points its parent at the material,
			// replacing the main-material values set by the chained constructor.
			_id = idAggregate;
			_idParentMaterial = _material.Id;
			_name = name;

			_quantity = quantity;
		}
		#endregion Construction

		private UnitBaseHandle GetUnitBaseHandle()
		{
			// Flat shapes count as sheets, so an Area unit type resolves to AreaLarge and not
			// AreaSmall.
			bool isSheet = _materialCategory.ShapeItem.Shape == ShapeType.Flat;
			return UnitBaseHandle.Get(_productCost.UnitBaseType, isSheet);
		}
		private bool SetUnitBase(UnitBaseHandle newUnitBase)
		{
			// These cases return true without converting; for None, the product cost keeps its old
			// unit type while the caller still adopts None.
			if (_productCost.UnitBaseType == newUnitBase.Type || newUnitBase == UnitBaseHandle.None)
				return true;

			UnitBaseHandle oldUnitBase = GetUnitBaseHandle();
			// With no previous unit there is nothing to convert from, so only the unit type is
			// taken.
			if (oldUnitBase == UnitBaseHandle.None)
			{
				// This is allowed only when this SingleCostInfo is not an aggregate.
				_productCost.UnitBaseType = newUnitBase.Type;
				return true;
			}

			float length = Dimension.Length;
			bool success = false;
			// A zero cost cannot give the price/cost ratio used below, so the price is converted
			// directly.
			if (_productCost.Cost == 0.0f)
			{
				// We need to convert based on price if the unbase is changing
				if (CostPerConverter.Convert(out float newPrice, newUnitBase, _productCost.Price, oldUnitBase, Dimension, length, 1))
				{
					_productCost.Price = newPrice;
					_productCost.UnitBaseType = newUnitBase.Type;
					success = true;
				}
			}
			else
			{
				if (CostPerConverter.Convert(out float newCost, newUnitBase, _productCost.Cost, oldUnitBase, Dimension, length, 1))
				{
					// The ratio keeps the markup: cost 10 and price 15 give 1.5, so a converted
					// cost of 4 gives price 6.
					float factor = _productCost.Price / _productCost.Cost;
					_productCost.Cost = newCost;
					_productCost.Price = _productCost.Cost * factor; // This is needed instead of newPrice, because of rounding.
					_productCost.UnitBaseType = newUnitBase.Type;
					success = true;
				}
			}
			return success;
		}
	}
}
