using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	///     Contains value for <see cref="AxisDefinition" />.AxisValues.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class AxisValue : BaseEntity, IOrderable
	{
		/// <summary>
		///     Backing field for <see cref="ItemOrder" />
		/// </summary>
		private int _itemOrder;

		/// <summary>
		///     Backing field for <see cref="Value"/>
		/// </summary>
		private string _value = string.Empty;

		/// <summary>
		///     Backing field for <see cref="SelectionType" />
		/// </summary>
		private AxisSelectionType? _selectionType;

		/// <summary>
		///     Backing field for <see cref="SelectionTypeDisplayValue" />
		/// </summary>
		private string _selectionTypeDisplayValue = string.Empty;

		/// <summary>
		///     Backing field for <see cref="EntityTypeGroupId" />.
		/// </summary>
		private Guid? _entityTypeGroupId;

		/// <summary>
		///     Attribute surrogate.
		/// </summary>
		public AxisValue()
		{
		}

		/// <summary>
		///     Create a new instance of axis value with explicit ID.
		/// </summary>
		/// <param name="id">Unique id of the instance.</param>
		public AxisValue(Guid id)
			: base(id)
		{
		}

		/// <summary>
		///     Create a new instance with null data type.
		/// </summary>
		/// <param name="selectionType">
		///     Type of data for the value, if <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDefinition.DataType"/> for parent axisDefinition equals <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDataType.Selection"/>.
		/// </param>
		/// <param name="entityTypeGroupId">
		///     Id of entity type group, if <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDefinition.DataType"/> for parent axisDefinition equals <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDataType.EntityGroup"/>.
		/// </param>
		public AxisValue(AxisSelectionType? selectionType, Guid? entityTypeGroupId = null)
			: this()
		{
			// No id is passed here, so the id comes from the base default constructor.
			_entityTypeGroupId = entityTypeGroupId;
			_selectionType = selectionType;
		}

		/// <summary>
		///     Create a new instance that has explicit number as value.
		/// </summary>
		/// <param name="id">Unique id of the instance.</param>
		/// <param name="value">String value of this instance.</param>
		/// <param name="itemOrder">Order of the value in its parent <see cref="AxisDefinition" />.</param>
		/// <param name="selectionType">
		///     Type of data for the value, if <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDefinition.DataType"/> for parent axisDefinition equals <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDataType.Selection"/>.
		/// </param>
		/// <param name="entityTypeGroupId">
		///     Id of entity type group, if <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDefinition.DataType"/> for parent axisDefinition equals <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDataType.EntityGroup"/>.
		/// </param>
		/// <param name="timeStamp">Timestamp of this instance.</param>
		public AxisValue(Guid id, string value, int itemOrder, AxisSelectionType? selectionType, Guid? entityTypeGroupId, SqlBinary timeStamp)
			: base(id)
		{
			// Fields are set directly, so no change notifications are raised during construction.
			_value = value;
			_itemOrder = itemOrder;
			_selectionType = selectionType;
			_entityTypeGroupId = entityTypeGroupId;
			TimeStamp = timeStamp;
		}

		/// <summary>
		///     String value for <see cref="AxisValueType.Value" />.
		/// </summary>
		public string Value
		{
			get { return _value; }
			set { Set(ref _value, value, "Value"); }
		}

		/// <summary>
		///		How to display <see cref="Value"/>, when displaying this <see cref="AxisValue"/> instance.<br />
		///		If not set, defaults to <see cref="Value"/>.<br />
		///		Currently used when axisModel is built for matrix.
		/// </summary>
		public string SelectionTypeDisplayValue
		{
			get
			{
				// A null, empty or whitespace-only display value counts as unset. For example "  "
				// falls back to Value.
				if (!string.IsNullOrWhiteSpace(_selectionTypeDisplayValue))
				{
					return _selectionTypeDisplayValue;
				}
				return _value;
			}
			set { Set(ref _selectionTypeDisplayValue, value, "SelectionTypeDisplayValue"); }
		}

		/// <summary>
		///     Get type of <see cref="AxisValue" />, if <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDefinition.DataType"/> for parent axisDefinition equals <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDataType.Selection"/>.
		/// </summary>
		public AxisSelectionType? SelectionType
		{
			// SelectionType and EntityTypeGroupId have no setters and are fixed once constructed.
			get { return _selectionType; }
		}

		/// <summary>
		///     Id of entity type group, if <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDefinition.DataType"/> for parent axisDefinition equals <see cref="LormeNix.Administration.BusinessEntities.Calculations.AxisDataType.EntityGroup"/>.
		/// </summary>
		public Guid? EntityTypeGroupId
		{
			get { return _entityTypeGroupId; }
		}

		/// <summary>
		///     Order of the value in its parent <see cref="AxisDefinition" />.
		/// </summary>
		public int ItemOrder
		{
			get { return _itemOrder; }
			// ItemOrder is the position used by the parent's OrderedEntityCollection. Changing it
			// notifies like any other property.
			set { Set(ref _itemOrder, value, "ItemOrder"); }
		}
	}
}
