using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	///     Contains definition of one axis of a <see cref="Matrix" />.
	///     For example a row or a column definition.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class AxisDefinition : CacheableEntity
	{
		/// <summary>
		///     Backing field for <see cref="DataType" />.
		/// </summary>
		private AxisDataType _dataType = AxisDataType.Numeric;

		/// <summary>
		///     Backing field for <see cref="EntityTypeGroupID" />
		/// </summary>
		private Guid? _entityTypeGroupId;

		/// <summary>
		///     Backing field for <see cref="AxisType" />.
		/// </summary>
		private AxisType _axisType;

		/// <summary>
		/// Backing field for <see cref="RangeType"/>.
		/// </summary>
		private AxisRangeType _rangeType = AxisRangeType.LessThanOrEqualTo;

		/// <summary>
		///     Backing field for <see cref="AxisValues" />.
		/// </summary>
		private OrderedEntityCollection<AxisValue> _axisValues = new OrderedEntityCollection<AxisValue>();

		/// <summary>
		///     Backing field for <see cref="SelectionType" />
		/// </summary>
		private AxisSelectionType? _selectionType;

		/// <summary>
		///     Backing for <see cref="AxisTitle"/>.
		/// </summary>
		private string _axisTitle = String.Empty;

		/// <summary>
		///     Id of the <see cref="Matrix" /> that relates to the axis.
		/// </summary>
		private Guid _matricesId;

		/// <summary>
		///     Attribute surrogate.
		/// </summary>
		public AxisDefinition()
		{
		}

		/// <summary>
		///     Create new instance.
		/// </summary>
		/// <param name="axisType">
		///     <see cref="AxisDefinition" /> for which the <see cref="AxisDefinition" />
		///     instance is created.
		/// </param>
		/// <param name="matrix"><see cref="Matrix" /> that aggregates the axis.</param>
		public AxisDefinition(AxisType axisType, Matrix matrix)
			: this()
		{
			// This constructor leaves DataType at Numeric and RangeType at LessThanOrEqualTo, the
			// same pair the DataType setter picks for a numeric axis.
			_axisType = axisType;
			// Only the id is kept, not the matrix reference, so matrix must not be null.
			_matricesId = matrix.Id;
		}

		/// <summary>
		///     Create new instance.
		/// </summary>
		/// <param name="id">Unique id of the created instance.</param>
		/// <param name="matricesId">Id of the <see cref="Matrix" /> that uses the axis.</param>
		/// <param name="axisTitle">Title of the axis.</param>
		/// <param name="axisType">Type of <see cref="AxisDefinition" />.</param>
		/// <param name="dataType">Type of this <see cref="AxisDefinition" />.</param>
		/// <param name="axisSelectionType">Type of data contained in <see cref="AxisDefinition"/>, if <paramref name="dataType"/> equals <see cref="AxisDataType.Selection"/>.</param>
		/// <param name="entityTypeGroupId">Id of entity type group, if <paramref name="dataType"/> equals <see cref="AxisDataType.EntityGroup"/>.</param>
		/// <param name="rangeType">Type of range that belongs to the axis.</param>
		/// <param name="timestamp">Timestamp of this instance.</param>
		public AxisDefinition(Guid id, Guid matricesId, string axisTitle, AxisType axisType, AxisDataType dataType, AxisSelectionType? axisSelectionType, Guid? entityTypeGroupId, AxisRangeType rangeType, SqlBinary timestamp)
			: base(id)
		{
			// Fields are assigned directly, so loading raises no change notifications and skips
			// the DataType setter's resets. The stored RangeType and SelectionType stay exactly as
			// read.
			_matricesId = matricesId;
			_axisTitle = axisTitle;
			_axisType = axisType;
			_dataType = dataType;
			_selectionType = axisSelectionType;
			_entityTypeGroupId = entityTypeGroupId;
			_rangeType = rangeType;
			TimeStamp = timestamp;
		}

		/// <summary>
		///     Id of the <see cref="Matrix" /> that relates to the
		///     <see cref="AxisDefinition" />.
		/// </summary>
		public Guid MatricesId
		{
			get { return _matricesId; }
		}

		/// <summary>
		///     Get type of <see cref="AxisDefinition" />.
		/// </summary>
		public AxisType AxisType
		{
			get { return _axisType; }
		}

		/// <summary>
		///     Type of data contained in this <see cref="AxisDefinition" />
		/// </summary>
		public AxisDataType DataType
		{
			// Setting DataType resets dependent settings. RangeType, SelectionType and
			// EntityTypeGroupID are changed after the DataType notification, so listeners see the
			// new type first.
			get { return _dataType; }
			set
			{
				if (_dataType != value)
				{
					_dataType = value;

					OnPropertyChanged("DataType");

					// Numeric axes get a less-than-or-equal range and every other data type gets
					// Equal. Any RangeType chosen earlier is overwritten on each data type change.
					if (_dataType == AxisDataType.Numeric)
					{
						RangeType = AxisRangeType.LessThanOrEqualTo;
					}
					else
					{
						RangeType = AxisRangeType.Equal;
					}

					// Selection axes start with Components. Every other type clears SelectionType
					// to null, so it only holds a value for selection axes.
					if (_dataType == AxisDataType.Selection)
					{
						SelectionType = AxisSelectionType.Components;
					}
					else
					{
						SelectionType = null;
					}

					// The group id is kept only for EntityGroup axes. Switching to EntityGroup
					// does not set one, so it stays null until assigned.
					if (_dataType != AxisDataType.EntityGroup)
					{
						if (EntityTypeGroupID.HasValue)
						{
							EntityTypeGroupID = null;
						}
					}
				}
			}
		}

		/// <summary>
		///     Type of data contained in this <see cref="AxisDefinition" />, if <see cref="DataType"/> equals <see cref="AxisDataType.Selection"/>.
		/// </summary>
		public AxisSelectionType? SelectionType
		{
			get { return _selectionType; }
			set
			{
				if (_selectionType != value)
				{
					_selectionType = value;
					OnPropertyChanged("SelectionType");
				}
			}
		}

		/// <summary>
		///     Id of entity type group, if <see cref="DataType"/> equals <see cref="AxisDataType.EntityGroup"/>.
		/// </summary>
		public Guid? EntityTypeGroupID
		{
			get { return _entityTypeGroupId; }
			set
			{
				Set(ref _entityTypeGroupId, value, "EntityTypeGroupID");
			}
		}

		/// <summary>
		///     Range type of qualifying calculation parameter with <see cref="AxisDefinition" />.
		/// </summary>
		public AxisRangeType RangeType
		{
			get { return _rangeType; }
			set
			{
				if (_rangeType != value)
				{
					_rangeType = value;
					OnPropertyChanged("RangeType");
				}
			}
		}

		/// <summary>
		///     Get axis values which axis has.
		/// </summary>
		public IEnumerable<AxisValue> AxisValues
		{
			// Exposed as IEnumerable for reading; GetAxisValues returns the same live collection
			// for changes.
			get { return _axisValues; }
		}

		/// <summary>
		///     Title for the axis.
		/// </summary>
		public string AxisTitle
		{
			get { return _axisTitle; }
			set { Set(ref _axisTitle, value, "AxisTitle"); }
		}

		/// <summary>
		///     Gets axis values.
		/// </summary>
		public OrderedEntityCollection<AxisValue> GetAxisValues()
		{
			return _axisValues;
		}
	}
}
