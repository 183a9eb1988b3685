/*
 * Row model for one material's part code, built either from a plain material or from an aggregate
 * product. It exposes the material ID, the parent material ID, the obsolete flag and a tooltip.
 * Changes on its part-code value are re-raised as its own property changes.
 */
using LormeNix.Materials.ModelAccess.Interface;
using System;
using System.ComponentModel;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class MaterialPartCodeItem : MaterialPropertyWrapperHandle, IComparable<MaterialPartCodeItem>, IPartCodeItem
	{
		private readonly Guid _materialId;

		private readonly Guid _idParentMaterial;

		private readonly bool _isObsolete;

		private readonly PartCodeValueHandle _partCodeValue;

		private readonly string _tooltip;

		public sealed override Guid MaterialId => _materialId;

		public Guid ParentMaterialId => _idParentMaterial;

		public bool IsObsolete => _isObsolete;

		public PartCodeValueHandle PartCodeValue => _partCodeValue;

		public string Tooltip => _tooltip;

		public abstract MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip);

		public MaterialPartCodeItem(MaterialHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip)
		{
			_partCodeValue = partCodeValue;
			_tooltip = tooltip;
			_materialId = materialHandle.Id;
			base.Name = new NameCell(materialHandle.Name);
			// A plain material has no parent, so the parent ID is Guid.Empty. The aggregate
			// constructor sets the aggregate's material as parent.
			_idParentMaterial = Guid.Empty;
			_isObsolete = materialHandle.IsObsolete;
			PartCodeValue.PropertyChanged += OnPartCodeValueChanged;
		}

		protected MaterialPartCodeItem(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
		{
			_partCodeValue = partCodeValue;
			_tooltip = tooltip;
			_materialId = aggregateHandle.Id;
			base.Name = new NameCell(aggregateHandle.Name);
			_idParentMaterial = aggregateHandle.MaterialId;
			_isObsolete = aggregateHandle.IsObsolete;
			PartCodeValue.PropertyChanged += OnPartCodeValueChanged;
		}

		/// <summary>
		/// Re-raises the value's change under the same property name, so that bindings on this item
		/// refresh.
		/// </summary>
		public void OnPartCodeValueChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(e.PropertyName);
		}

		/// <summary>
		/// Compares through the base class's IComparable implementation.
		/// </summary>
		public virtual int CompareTo(MaterialPartCodeItem other)
		{
			return ((IComparable<MaterialPropertyWrapperHandle>)this).CompareTo(other);
		}
	}
}
