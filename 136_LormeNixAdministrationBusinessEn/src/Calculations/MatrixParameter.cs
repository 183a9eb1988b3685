using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	///     Parameter for a <see cref="Matrix" />.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class MatrixParameter : BaseEntity
	{
		/// <summary>
		///     Backing field for <see cref="ParentId" />.
		/// </summary>
		private Guid _parentId;

		/// <summary>
		///     Backing field for <see cref="AxisValueType" />.
		/// </summary>
		private AxisValueType _axisValueType;

		/// <summary>
		///     Backing field for <see cref="AxisValueId" />.
		/// </summary>
		private Guid _axisValueId;

		/// <summary>
		///     Backing field for <see cref="AxisType" />.
		/// </summary>
		private AxisType _axisType;

		/// <summary>
		///     Surrogate.
		/// </summary>
		public MatrixParameter()
		{
		}

		/// <summary>
		///     Create a new instance.
		/// </summary>
		/// <param name="parentId">Id of parent <see cref="CalculationMap" />.</param>
		/// <param name="axisType">
		///     Type of related <see cref="Matrix" />.AxisDefinition for this
		///     <see cref="MatrixParameter" />.
		/// </param>
		public MatrixParameter(Guid parentId, AxisType axisType)
		{
			// This constructor does not chain to base(id), so the id comes from the base default.
			_parentId = parentId;
			_axisType = axisType;
		}

		/// <summary>
		///     Create a new instance with explicit ID.
		/// </summary>
		/// <param name="id">Unique id of the new instance.</param>
		/// <param name="parentId">Id of parent <see cref="CalculationMap" />.</param>
		/// <param name="axisType">
		///     Type of related <see cref="Matrix" />.AxisDefinition for this
		///     <see cref="MatrixParameter" />.
		/// </param>
		/// <param name="axisValueType">Type of selected value in <see cref="CalculationMap" />.</param>
		/// <param name="axisValueId">
		///     If <paramref name="axisValueType" /> is
		///     <see cref="AxisValueType.NamedValue" />, <see cref="AxisValue" />.id for
		///     which <see cref="MatrixParameter" /> is or <see cref="Guid.Empty" /> if
		///     none.
		/// </param>
		/// <param name="timestamp">If the <see cref="Matrix" /> has been updated in the database.</param>
		public MatrixParameter(Guid id, Guid parentId, AxisType axisType, AxisValueType axisValueType, Guid axisValueId, SqlBinary timestamp)
			: this(parentId, axisType)
		{
			// _id is assigned here because the constructor chains to this(parentId, axisType)
			// rather than base(id).
			_id = id;
			_axisValueType = axisValueType;
			_axisValueId = axisValueId;
			TimeStamp = timestamp;
		}

		/// <summary>
		///     Id of parent <see cref="CalculationMap" />.
		/// </summary>
		public Guid ParentId
		{
			get { return _parentId; }
		}

		/// <summary>
		///     Type of related <see cref="Matrix" />.<see cref="AxisDefinition" /> for
		///     this <see cref="MatrixParameter" />.
		/// </summary>
		public AxisType AxisType
		{
			get { return _axisType; }
		}

		/// <summary>
		///     Type of selected value in <see cref="CalculationMap" />.
		/// </summary>
		public AxisValueType AxisValueType
		{
			get { return _axisValueType; }
			set { Set(ref _axisValueType, value, "AxisValueType"); }
		}

		/// <summary>
		///     If <see cref="AxisValueType" /> is <see cref="AxisValueType.NamedValue" />
		///     , <see cref="AxisValue" />.id for which <see cref="MatrixParameter" /> is or
		///     <see cref="Guid.Empty" /> if none.
		/// </summary>
		public Guid AxisValueId
		{
			get { return _axisValueId; }
			set { Set(ref _axisValueId, value, "AxisValueId"); }
		}

		/// <summary>
		///     Maps the parent id of the copy to the id of the copied parent.
		/// </summary>
		protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
		{
			// idDictionary must map the original parent id, or the indexer throws
			// KeyNotFoundException. The copy then points at the copied parent instead of the
			// original one.
			base.ResolveDependencies(copy, idDictionary);

			((MatrixParameter)copy)._parentId = idDictionary[_parentId];
		}
	}
}
