using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.Calculations
{
	/// <summary>
	///     Overrides <see cref="Matrix" /> for context of particular
	///     <see cref="Facility" />.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class FacilityMatrix : CacheableEntity, IMatrix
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
		///     Backing field for <see cref="FacilityId" />.
		/// </summary>
		private Guid _facilityId;

		/// <summary>
		///     Backing field for <see cref="MatrixId" />.
		/// </summary>
		private Guid _matrixId;

		/// <summary>
		///     Backing field for <see cref="UseDefaultValues" />.
		/// </summary>
		private bool _useDefaultValues;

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
		///     Attribute surrogate.
		/// </summary>
		public FacilityMatrix()
		{
		}

		/// <summary>
		///     Create new instance.
		/// </summary>
		/// <param name="facilitiesId">Record id of the <see cref="Facility" />.</param>
		/// <param name="matricesId">Record id of the <see cref="Matrix" />.</param>
		public FacilityMatrix(Guid facilitiesId, Guid matricesId)
			: this()
		{
			// Only the ids are stored. Name, cell values and lookups are filled in separately.
			_facilityId = facilitiesId;
			_matrixId = matricesId;
		}

		/// <summary>
		///     Create a new instance with explicit identifier.
		/// </summary>
		/// <param name="id">Unique id of the new instance.</param>
		/// <param name="facilityId">Record id of the <see cref="Facility" />.</param>
		/// <param name="matrixId">Record id of the <see cref="Matrix" />.</param>
		/// <param name="useDefaultValues">
		///     Does <see cref="Facility" /> use default matrix from
		///     <see cref="Matrix" />.
		/// </param>
		/// <param name="timestamp">If the <see cref="Matrix" /> has been updated in the database.</param>
		public FacilityMatrix(Guid id, Guid facilityId, Guid matrixId, bool useDefaultValues, SqlBinary timestamp)
			: base(id)
		{
			// useDefaultValues is taken from storage as is. ResultType keeps its Double default
			// unless set later.
			_facilityId = facilityId;
			_matrixId = matrixId;
			_useDefaultValues = useDefaultValues;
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
			// ResultType defaults to Double until set.
			get { return _dataType; }
			set { Set(ref _dataType, value, "ResultType"); }
		}

		/// <summary>
		///     Calculation values of the <see cref="Matrix" /> (3D-matrix).
		/// </summary>
		internal Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, CellValue>>> ThreeDCellValues
		{
			// The 3D and 2D lookups are marked NonSerialized, so they are null after
			// deserialization until assigned again.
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
		///     <see cref="IFacilityInfo.Id" /> of the <see cref="Facility" />
		///     that the instance is for.
		/// </summary>
		public Guid FacilityId
		{
			get { return _facilityId; }
			set { Set(ref _facilityId, value, "FacilityId"); }
		}

		/// <summary>
		///     <see cref="BaseEntity.Id" /> of the <see cref="Matrix" /> that the
		///     instance is for.
		/// </summary>
		public Guid MatrixId
		{
			get { return _matrixId; }
		}

		/// <summary>
		///     Does the <see cref="Facility" /> use default values.
		/// </summary>
		public bool UseDefaultValues
		{
			get { return _useDefaultValues; }
			set { Set(ref _useDefaultValues, value, "UseDefaultValues"); }
		}

		/// <summary>
		///     Get calculation values.
		/// </summary>
		public EntityCollection<CellValue> GetCellValues()
		{
			// Returns the live collection behind CellValues, so changes made through it show in
			// CellValues.
			return _cellValues;
		}
	}
}
