using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// Labor work type with a reporting column name and the quantity that scales its labor cost.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public class LaborWorkType : CacheableEntity, IOrderable
	{
		#region Fields
		private string _name;
		private string _description;
		private string _reportingField;
		private bool _isOverhead;
		private Guid _laborTypeId;
		[Associate("_laborTypeId")]
		private ApplicationSelectionListItem _laborType;
		private Guid _workTypeId;
		[Associate("_workTypeId")]
		private ApplicationSelectionListItem _workType;
		private QuantityToApply _quantityToApply;
		private int _itemOrder;
		#endregion

		#region Constructors

		public LaborWorkType()
		{
			
		}
		public LaborWorkType(Guid id, String name, String description, Guid laborTypeId, Guid workTypeId, Byte quantityToApply, SqlBinary timeStamp, int itemOrder, string reportingField, bool isOverhead = false)
			:this()
		{
			_id = id;
			_name = name;
			_description = description;
			_laborTypeId = laborTypeId;
			_workTypeId = workTypeId;
			// The stored byte is cast without a range check; a value outside 0 to 3 yields an
			// unnamed QuantityToApply.
			_quantityToApply = (QuantityToApply)quantityToApply;
			TimeStamp = timeStamp;
			_itemOrder = itemOrder;
			_reportingField = reportingField;
			_isOverhead = isOverhead;
		}

		#endregion

		#region Accessors
		public String Name
		{
			get { return _name; }
			set
			{
				// The reporting field is derived only when the name actually changed and no field
				// exists yet; an explicitly set field is never overwritten. Example: "Set-Up 2"
				// gives "SetUp2".
				if (SetString(ref _name, value, true) && string.IsNullOrWhiteSpace(_reportingField))
				{
					// make a good default for ReportingField
					ReportingField = new string(value.Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());
				}
			}
		}
		public String Description
		{
			get { return _description; }
			set { Set(ref _description, value); }
		}
		/// <summary>
		/// This defines the column name in reports.
		/// If the ReportingField is empty when the Name is set, a field name is calculated by taking the Name and keeping
		/// only letters, digits and underscores.
		/// </summary>
		public String ReportingField
		{
			get { return _reportingField; }
			set { SetString(ref _reportingField, value, true); }
		}
		/// <summary>
		/// Indicates if the LaborWorkType should be treated as an overhead.
		/// </summary>
		public bool IsOverhead
		{
			get { return _isOverhead; }
			set { Set(ref _isOverhead, value); }
		}
		public Guid LaborTypeId
		{
			get { return _laborTypeId; }
			set { Set(ref _laborTypeId, value); }
		}
		public ApplicationSelectionListItem LaborType
		{
			get { return _laborType; }
			set
			{
				if (Set(ref _laborType, value))
				{
					// Keeps the id in step with the reference; a null item stores Guid.Empty.
					LaborTypeId = value == null ? Guid.Empty : value.Id;
				}
			}
		}
		public Guid WorkTypeId
		{
			get { return _workTypeId; }
			set { Set(ref _workTypeId, value); }
		}
		public ApplicationSelectionListItem WorkType
		{
			get { return _workType; }
			set
			{
				if (Set(ref _workType, value))
				{
					WorkTypeId = value == null ? Guid.Empty : value.Id;
				}
			}
		}
		public QuantityToApply QuantityToApply
		{
			get { return _quantityToApply; }
			set { Set(ref _quantityToApply, value); }
		}

		public int ItemOrder
		{
			get { return _itemOrder; }
			set { Set(ref _itemOrder, value); }
		}

		#endregion
	}

	/// <summary>
	/// Describes what quantity is to be used to calculate the labor cost of this labor work type.
	/// </summary>
	public enum QuantityToApply : byte
	{
		/// <summary>
		/// Stored as a byte; the numeric values are persisted and must not be renumbered.
		/// </summary>
		One = 0,
		Plies = 1,
		Pieces = 2,
		Repetitions = 3
	}
}
