using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	///     Contains calculation value for a <see cref="Matrix" />, which is placed
	///     on the <see cref="Matrix" /> by <see cref="RowValueId" />,
	///     <see cref="ColumnValueId" /> and <see cref="LayerValueId" />.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class CellValue : BaseEntity
	{
		/// <summary>
		///     Backing field for <see cref="Value" />
		/// </summary>
		private string _value = String.Empty;

		/// <summary>
		///     Backing field for <see cref="ColumnValueId" />
		/// </summary>
		private Guid _columnValueId;

		/// <summary>
		///     Backing field for <see cref="LayerValueId" />.
		/// </summary>
		private Guid? _layerValueId;

		/// <summary>
		///     Backing field for <see cref="RowValueId" />
		/// </summary>
		private Guid _rowValueId;

		/// <summary>
		///     Attribute surrogate.
		/// </summary>
		public CellValue()
		{
		}

		/// <summary>
		///     Create new instance.
		/// </summary>
		/// <param name="rowValueId">
		///     <see cref="AxisValue" />.id for the row axis on which this
		///     <see cref="CellValue" />
		///     is placed.
		/// </param>
		/// <param name="columnValueId">
		///     <see cref="AxisValue" />.id for the column axis on which this
		///     <see cref="CellValue" />
		///     is placed.
		/// </param>
		/// <param name="layerValueId">
		///     <see cref="AxisValue" />.id for the layer axis on which this
		///     <see cref="CellValue" />
		///     is placed.
		/// </param>
		public CellValue(Guid rowValueId, Guid columnValueId, Guid? layerValueId = null)
			: this()
		{
			// This constructor takes row before column, while the id constructor takes column
			// before row. Keep call sites in the matching order.
			_columnValueId = columnValueId;
			_rowValueId = rowValueId;
			_layerValueId = layerValueId;
		}

		/// <summary>
		///     Create a new instance with explicit identifier.
		/// </summary>
		/// <param name="id">Unique id of the instance.</param>
		/// <param name="columnValueId">
		///     <see cref="AxisValue" />.id for the column axis on which this
		///     <see cref="CellValue" />
		///     is placed.
		/// </param>
		/// <param name="rowValueId">
		///     <see cref="AxisValue" />.id for the row axis on which this
		///     <see cref="CellValue" />
		///     is placed.
		/// </param>
		/// <param name="layerValueId">
		///     <see cref="AxisValue" />.id for the layer axis on which this
		///     <see cref="CellValue" />
		///     is placed.
		/// </param>
		/// <param name="value">Calculation value.</param>
		/// <param name="timeStamp">Timestamp of this instance.</param>
		public CellValue(Guid id, Guid columnValueId, Guid rowValueId, Guid? layerValueId, string value, SqlBinary timeStamp)
			: base(id)
		{
			// Parameter order here is column, then row, then layer.
			_columnValueId = columnValueId;
			_rowValueId = rowValueId;
			_layerValueId = layerValueId;
			_value = value;
			TimeStamp = timeStamp;
		}

		/// <summary>
		///     <see cref="AxisValue" />.id for the column axis on which this
		///     <see cref="CellValue" />
		///     is placed.
		/// </summary>
		public Guid ColumnValueId
		{
			get { return _columnValueId; }
		}

		/// <summary>
		///     <see cref="AxisValue" />.id for the row axis on which this
		///     <see cref="CellValue" />
		///     is placed.
		/// </summary>
		public Guid RowValueId
		{
			get { return _rowValueId; }
		}

		/// <summary>
		///     <see cref="AxisValue" />.id for the layer axis on which this
		///     <see cref="CellValue" />
		///     is placed.
		/// </summary>
		public Guid? LayerValueId
		{
			get { return _layerValueId; }
			// LayerValueId is null for a matrix with only row and column axes. Only this assembly
			// can move a cell to another layer.
			internal set { Set(ref _layerValueId, value, "LayerValueId"); }
		}

		/// <summary>
		///     Calculation value.
		/// </summary>
		public string Value
		{
			get { return _value; }
			// The value is kept as text whatever the matrix ResultType is.
			set { Set(ref _value, value, "Value"); }
		}
	}
}
