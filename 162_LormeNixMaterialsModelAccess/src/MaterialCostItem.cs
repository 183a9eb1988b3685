/*
 * Base for rows that show one material's cost. It forwards cost, price, unit base, quantity, image
 * and flags to a shared ICostInfo and re-raises that object's property changes as its own. Two
 * constructors fill the identity either from a material handle or from an aggregate product under
 * a parent material. Subclasses decide through MakeAggregate how an aggregate row is built.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using System;
using System.ComponentModel;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class MaterialCostItem : MaterialPropertyWrapperHandle, IComparable<MaterialCostItem>, IMaterialContainer
	{
		private readonly MaterialHandle _material;
		public MaterialHandle Material { get { return _material; } }

		private readonly ICostInfo _costInfo;
		public ICostInfo CostInfo { get { return _costInfo; } }

		public object Image
		{
			get
			{
				return _costInfo.Image;
			}
			set
			{
				_costInfo.Image = value;
			}
		}

		public float Cost
		{
			get
			{
				return _costInfo.Cost;
			}
			set
			{
				_costInfo.Cost = value;
			}
		}

		public float Price
		{
			get
			{
				return _costInfo.Price;
			}
			set
			{
				_costInfo.Price = value;
			}
		}

		public UnitBaseHandle UnitBase
		{
			get
			{
				return _costInfo.UnitBase;
			}
			set
			{
				_costInfo.UnitBase = value;
			}
		}

		/// <summary>
		/// Reads through UnitBase, so a null unit base on the cost info makes this throw.
		/// </summary>
		public string CostingBasedUnitDisplay { get { return UnitBase.DisplayName; } }

		public bool IsUsedForCosting
		{
			get
			{
				return _costInfo.IsUsedForCosting;
			}
			set
			{
				_costInfo.IsUsedForCosting = value;
			}
		}

		public bool IsStocked
		{
			get
			{
				return _costInfo.IsStocked;
			}
			set
			{
				_costInfo.IsStocked = value;
			}
		}

		public int Quantity
		{
			get
			{
				return _costInfo.Quantity;
			}
			set
			{
				_costInfo.Quantity = value;
			}
		}

		private readonly string _tooltip;
		public string Tooltip { get { return _tooltip; } }

		private readonly Guid _materialId;
		public sealed override Guid MaterialId { get { return _materialId; } }

		private readonly Guid _idParentMaterial;
		public Guid ParentMaterialID { get { return _idParentMaterial; } }

		private readonly bool _isObsolete;
		public bool IsObsolete { get { return _isObsolete; } }

		/// <summary>
		/// Builds a plain material row: the id, name and obsolete flag come from the material, and
		/// the parent id is Guid.Empty.
		/// </summary>
		public MaterialCostItem(MaterialHandle materialHandle, ICostInfo costInfo, string tooltip)
		{
			_material = materialHandle;
			_costInfo = costInfo;
			_tooltip = tooltip;

			_materialId = materialHandle.Id;
			Name = new NameCell(materialHandle.Name);
			_idParentMaterial = Guid.Empty;

			_isObsolete = materialHandle.IsObsolete;

			// Each change on the cost info is passed on under the same property name.
			CostInfo.PropertyChanged += OnCostInfoChanged;
		}

		/// <summary>
		/// Builds an aggregate row: the id, name and obsolete flag come from the aggregate product,
		/// the aggregate's MaterialId becomes the parent id, and Material refers to the parent
		/// material.
		/// </summary>
		protected MaterialCostItem(AggregateProductHandle aggregateHandle, MaterialHandle parentMaterial, ICostInfo costInfo, string tooltip)
		{
			_material = parentMaterial;
			_costInfo = costInfo;
			_tooltip = tooltip;

			_materialId = aggregateHandle.Id;
			Name = new NameCell(aggregateHandle.Name);
			_idParentMaterial = aggregateHandle.MaterialId;

			_isObsolete = aggregateHandle.IsObsolete;

			CostInfo.PropertyChanged += OnCostInfoChanged;
		}

		public void OnCostInfoChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(e.PropertyName);
		}

		/// <summary>
		/// Ordering is delegated to the base wrapper's IComparable implementation.
		/// </summary>
		public virtual int CompareTo(MaterialCostItem other)
		{
			return ((IComparable<MaterialPropertyWrapperHandle>)this).CompareTo(other);
		}

		public abstract MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip);
	}
}
