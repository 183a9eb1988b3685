using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	///     Contains calculated values that programs uses in computations.
	///     Calculation values are defined along three (or two)
	///     <see cref="AxisDefinition" />.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class Matrix : CacheableEntity, IMatrix
	{
		/// <summary>
		///     Backing field for <see cref="Name" />.
		/// </summary>
		private string _name = string.Empty;

		/// <summary>
		///     Backing field for <see cref="CellValues" />.
		/// </summary>
		private EntityCollection<CellValue> _cellValues = new EntityCollection<CellValue>();

		/// <summary>
		///     Backing field for <see cref="ResultType" />
		/// </summary>
		private DataType _dataType = DataType.Numeric;

		/// <summary>
		///     Backing field for <see cref="AxisDefinitions" />.
		/// </summary>
		private readonly EntityCollection<AxisDefinition> _axisDefinitions = new EntityCollection<AxisDefinition>();

		/// <summary>
		///     Backing field for <see cref="ThreeDCellValues" />.
		/// </summary>
		[NonSerialized]
		private Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, CellValue>>> _3DCellValues;

		/// <summary>
		///     Backing field for <see cref="TwoDCellValues" />.
		/// </summary>
		[NonSerialized]
		private Dictionary<Guid, Dictionary<Guid, CellValue>> _2DCellValues;

		/// <summary>
		///     Backing field for <see cref="Description"/>
		/// </summary>
		private string _description;

		/// <summary>
		///     Backing field for <see cref="IsActive"/>
		/// </summary>
		private bool _isActive;

		/// <summary>
		///     Backing field for <see cref="RowDefinitionId"/>
		/// </summary>
		private Guid _rowDefinitionId;

		/// <summary>
		///     Backing field for <see cref="ColumnDefinitionId"/>
		/// </summary>
		private Guid _columnDefinitionId;

		/// <summary>
		///     Backing field for <see cref="LayerDefinitionId"/>
		/// </summary>
		private Guid? _layerDefinitionId;

		/// <summary>
		///     Attribute surrogate.
		/// </summary>
		public Matrix()
		{
		}

		/// <summary>
		///     Create new instance.
		/// </summary>
		/// <param name="id">Unique id of the new instance.</param>
		/// <param name="matrixName">Name of the new instance.</param>
		/// <param name="description">Description of the new instance</param>
		/// <param name="dataType">Type of data this instance contains.</param>
		/// <param name="rowDefinitionId">Id of the row <see cref="AxisDefinition"/> for this instance.</param>
		/// <param name="columnDefinitionId">Id of the column <see cref="AxisDefinition"/> for this instance.</param>
		/// <param name="layerDefinitionId">Id of the layer <see cref="AxisDefinition"/> for this instance.</param>
		/// <param name="isActive">Is this <see cref="Matrix"/> available for components.</param>
		/// <param name="timestamp">If the <see cref="Matrix" /> has been updated in the database.</param>
		public Matrix(Guid id, string matrixName, string description, DataType dataType, Guid rowDefinitionId, Guid columnDefinitionId, Guid? layerDefinitionId, bool isActive, SqlBinary timestamp) : base(id)
		{
			// Ids are stored directly. The axis definition objects are added to the collection
			// separately.
			_name = matrixName;
			_description = description;
			_dataType = dataType;
			_rowDefinitionId = rowDefinitionId;
			_columnDefinitionId = columnDefinitionId;
			_layerDefinitionId = layerDefinitionId;
			_isActive = isActive;
			TimeStamp = timestamp;
		}

		/// <summary>
		///     Name of the <see cref="Matrix" />.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { Set(ref _name, value, "Name"); }
		}

		/// <summary>
		///     Calculation values of the <see cref="Matrix" />.
		/// </summary>
		public IEnumerable<CellValue> CellValues
		{
			get { return _cellValues; }
		}

		/// <summary>
		///     Type of data for this instance <see cref="EntityCollection" />.
		/// </summary>
		public DataType ResultType
		{
			get { return _dataType; }
			set { Set(ref _dataType, value, "ResultType"); }
		}

		/// <summary>
		///     Calculation values of the <see cref="Matrix" /> (3D-matrix).
		/// </summary>
		internal Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, CellValue>>> ThreeDCellValues
		{
			get { return _3DCellValues; }
			set { Set(ref _3DCellValues, value, "ThreeDCellValues"); }
		}

		/// <summary>
		///     Calculation values of the <see cref="Matrix" /> (2D-matrix).
		/// </summary>
		internal Dictionary<Guid, Dictionary<Guid, CellValue>> TwoDCellValues
		{
			get { return _2DCellValues; }
			set { Set(ref _2DCellValues, value, "TwoDCellValues"); }
		}

		/// <summary>
		///     Description of the <see cref="Matrix"/>.
		/// </summary>
		public string Description
		{
			get { return _description; }
			set { Set(ref _description, value, "Description"); }
		}

		/// <summary>
		///     Is this <see cref="Matrix"/> available? Inactive <see cref="Matrix"/> classes do not compute.
		/// </summary>
		public bool IsActive
		{
			get { return _isActive; }
			set { Set(ref _isActive, value, "IsActive"); }
		}

		/// <summary>
		///     Definition of row axis for <see cref="Matrix" />.
		/// </summary>
		public AxisDefinition RowDefinition
		{
			// Axis definitions live in one collection. Each axis property returns the first
			// definition of its AxisType, or null.
			get { return _axisDefinitions.FirstOrDefault(ad => ad.AxisType == AxisType.Row); }
			set
			{
				AxisDefinition axisDefinition = _axisDefinitions.FirstOrDefault(ad => ad.AxisType == AxisType.Row);
				if (axisDefinition != null)
				{
					if (axisDefinition != value)
					{
						if (value != null)
						{
							// When a row axis already exists and a different one is given, the
							// existing one is replaced by the new one in the collection.
							_axisDefinitions.Remove(axisDefinition);
							_axisDefinitions.Add(value);
						}
						else
						{
							_axisDefinitions.Remove(axisDefinition);
						}

						OnPropertyChanged("RowDefinition");
					}
				}
				else if (value != null)
				{
					_axisDefinitions.Add(value);
					OnPropertyChanged("RowDefinition");
				}

				// The id is updated on every set, even without a change, and becomes Guid.Empty
				// when the value is null.
				_rowDefinitionId = value != null ? value.Id : Guid.Empty;
			}
		}

		/// <summary>
		///     Definition of column axis for <see cref="Matrix" />.
		/// </summary>
		public AxisDefinition ColumnDefinition
		{
			get { return _axisDefinitions.FirstOrDefault(ad => ad.AxisType == AxisType.Column); }
			set
			{
				AxisDefinition axisDefinition = _axisDefinitions.FirstOrDefault(ad => ad.AxisType == AxisType.Column);
				if (axisDefinition != null)
				{
					if (axisDefinition != value)
					{
						if (value != null)
						{
							// When a column axis already exists and a different one is given, the
							// existing one is replaced by the new one in the collection.
							_axisDefinitions.Remove(axisDefinition);
							_axisDefinitions.Add(value);
						}
						else
						{
							_axisDefinitions.Remove(axisDefinition);
						}

						OnPropertyChanged("ColumnDefinition");
					}
				}
				else if (value != null)
				{
					_axisDefinitions.Add(value);
					OnPropertyChanged("ColumnDefinition");
				}

				// The id becomes Guid.Empty when the value is null.
				_columnDefinitionId = value != null ? value.Id : Guid.Empty;
			}
		}

		/// <summary>
		///     Definition of layer axis for <see cref="Matrix" />.
		/// </summary>
		public AxisDefinition LayerDefinition
		{
			get { return _axisDefinitions.FirstOrDefault(ad => ad.AxisType == AxisType.Layer); }
			set
			{
				AxisDefinition axisDefinition = _axisDefinitions.FirstOrDefault(ad => ad.AxisType == AxisType.Layer);
				if (axisDefinition != null)
				{
					if (value != null)
					{
						// The existing layer definition is replaced by the new one in the
						// collection.
						_axisDefinitions.Remove(axisDefinition);
						_axisDefinitions.Add(value);
					}
					else
					{
						_axisDefinitions.Remove(axisDefinition);
					}

					OnPropertyChanged("LayerDefinition");
				}
				else if (value != null)
				{
					_axisDefinitions.Add(value);
					OnPropertyChanged("LayerDefinition");
				}

				// The layer axis is optional, so its id becomes null rather than Guid.Empty when
				// cleared.
				_layerDefinitionId = value != null ? value.Id : (Guid?)null;
			}
		}

		/// <summary>
		///     Id of the row <see cref="AxisDefinition"/> for this instance.
		/// </summary>
		public Guid RowDefinitionId
		{
			get
			{
				return _rowDefinitionId;
			}
		}

		/// <summary>
		///     Id of the column <see cref="AxisDefinition"/> for this instance.
		/// </summary>
		public Guid ColumnDefinitionId
		{
			get
			{
				return _columnDefinitionId;
			}
		}

		/// <summary>
		///     Id of the layer <see cref="AxisDefinition"/> for this instance, if any.
		/// </summary>
		public Guid? LayerDefinitionId
		{
			get
			{
				return _layerDefinitionId;
			}
		}

		/// <summary>
		///     Get calculation values.
		/// </summary>
		public EntityCollection<CellValue> GetCellValues()
		{
			return _cellValues;
		}

		/// <summary>
		///     Get axis definitions.
		/// </summary>
		public EntityCollection<AxisDefinition> GetAxisDefinitions()
		{
			return _axisDefinitions;
		}

		/// <summary>
		///     Get <see cref="AxisDefinition">axis definition</see> for given axis type.
		/// </summary>
		/// <param name="axisType">Type of required axis.</param>
		/// <returns><see cref="AxisDefinition"/>; null, if none specified in this <see cref="Matrix"/>.</returns>
		public AxisDefinition GetAxisDefinition(AxisType axisType)
		{
			switch (axisType)
			{
				case AxisType.Row:
					return RowDefinition;
				case AxisType.Column:
					return ColumnDefinition;
				case AxisType.Layer:
					return LayerDefinition;
				default:
					// Any AxisType other than Row, Column or Layer gives null.
					return null;
			}
		}
	}
}
