/*
 * Describes one production pack. The GroupData base receives the group id, reference, description,
 * note, order, group type and guid. This class adds structure, shift, date, worker and value data,
 * plus component totals and reference fields. The totals are not constructor arguments; they start
 * at zero and are filled in through setters after construction.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.Reporting.Entities
{
	public class ProductionPackData : GroupData
	{
		#region Private Variables
		private long _structureId;
		private int _totalComponentQuantity;
		private int _totalUniqueDesigns;
		private int _totalComponentLumberPieces;
		private float _maximumShippingHeight;
		private float _maximumShippingLength;
		private float _totalComponentNominalVolume;
		private float _totalComponentPlateWeight;
		private Dictionary<string, object> _referenceFields;
		private long _shiftId;
		private string _shiftName;
		private DateTime _productionDate;
		private int _workers;
		private int _value;
		#endregion Private Variables

		#region Constructors
		/// <summary>
		/// Creates an empty ReferenceFields dictionary so callers can add entries without a null
		/// check. Assigning null through the setter removes that guarantee.
		/// </summary>
		public ProductionPackData(long groupId, long structureId, long shiftId, string reference, string description, string formattedNote, int itemOrderInParent, 
			CommonBusinessObjectType groupType, 
			string shiftName, DateTime productionDate, int workers, int value, Guid guidId)
			: base (groupId, reference, description, formattedNote, itemOrderInParent, groupType, guidId)
		{
			_structureId = structureId;
			_shiftId = shiftId;
			_shiftName = shiftName;
			_productionDate = productionDate;
			_workers = workers;
			_value = value;
			_referenceFields = new Dictionary<string, object>();
		}
		#endregion Constructors

		#region Public Properties
		/// <summary>
		/// The backing field is a non-nullable long, so this nullable wrapper always has a value.
		/// </summary>
		public Nullable<long> StructureId
		{
			get { return _structureId; }
		}

		public int TotalComponentQuantity{get{return _totalComponentQuantity;} set{_totalComponentQuantity = value;}}
		public int TotalUniqueDesigns{get{return _totalUniqueDesigns;} set{_totalUniqueDesigns = value;}}
		public int TotalComponentLumberPieces{get{return _totalComponentLumberPieces;} set{_totalComponentLumberPieces = value;}}
		public float MaximumShippingHeight{get{return _maximumShippingHeight;} set{_maximumShippingHeight = value;}}
		public float MaximumShippingLength{get{return _maximumShippingLength;} set{_maximumShippingLength = value;}}
		public float TotalComponentNominalVolume{get{return _totalComponentNominalVolume;} set{_totalComponentNominalVolume = value;}}
		public float TotalComponentPlateWeight{get{return _totalComponentPlateWeight;} set{_totalComponentPlateWeight = value;}}
		/// <summary>
		/// ShiftId has no setter while ShiftName does, so the name can change after construction
		/// but the id cannot.
		/// </summary>
		public long ShiftId{get{return _shiftId;}}
		public string ShiftName { get { return _shiftName; } set { _shiftName = value; } } 
		public DateTime ProductionDate { get { return _productionDate; } set { _productionDate = value; } }
		public int Workers { get { return _workers; } set { _workers = value; } }
		public int Value { get { return _value; } set { _value = value; } }
		public Dictionary<string, object> ReferenceFields
		{
			get { return _referenceFields; }
			set { _referenceFields = value; }
		}
		#endregion Public Properties
	}
}
