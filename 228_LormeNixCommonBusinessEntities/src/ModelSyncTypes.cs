/*
 * These are plain serializable holders that describe synchronization. A parameter base class
 * bundles an owner type with customer, business-level and calendar parameters. A per-entity record
 * holds sync status and level, and a per-level record holds a root id, hierarchy type and
 * timestamp. None of these classes validates input or raises change notification: each property
 * simply reads or writes its field.
 */
using System;
using LormeNix.Common.BusinessEntities.Interfaces;

namespace LormeNix.Common.BusinessEntities{

	#region SupplyAssociatesParameter

	/// <summary>
	/// The class is abstract, so callers create a derived type. Every property is virtual, so a
	/// subclass can replace the plain field storage.
	/// </summary>
	[Serializable()]
	public abstract class SupplyAssociatesParameter : ISupplyAssociatesParameter
	{
		#region Members
		private Type _ownerType;
		private ICustomerParameter _customerParameter;
		private IBusinessLevelAssociatesParameter _businessLevelParameter;
		private ICalendarParameter _calendarParameter;
		#endregion

		#region Properties
		/// <summary>
		/// Holds a Type rather than an instance, and no check ties it to the other parameters.
		/// </summary>
		public virtual Type OwnerType
		{
			get{return _ownerType;}
			set{_ownerType = value;}
		}

		public virtual ICustomerParameter CustomerParameter
		{
			get {return _customerParameter;}
			set{_customerParameter = value;}
		}
		public virtual IBusinessLevelAssociatesParameter BusinessLevelParameter
		{
			get{return _businessLevelParameter;}
			set{_businessLevelParameter = value;}
		}
        public virtual ICalendarParameter CalendarParameter
        {
            get { return _calendarParameter; }
            set { _calendarParameter = value; }
        }


		#endregion

	}
	#endregion


	#region SyncHierarchyDetail
	/// <summary>
	/// There is no parameterless constructor, so every instance is created with all four values.
	/// EntityId is fixed at construction because it has no setter.
	/// </summary>
	[Serializable()]
	public class SyncHierarchyDetail {
		#region Members
		private Guid _entityId;
		private Int64 _entityDbId;
		/// <summary>
		/// Starts null and is filled only through the setter.
		/// </summary>
		private Infrastructure.Entity.BaseEntity _modifiedEntity;
		private SyncStatus _syncStatus;
		/// <summary>
		/// Typed as System.Enum, so a value from any enum type can be stored boxed. Callers must
		/// cast it back to the concrete enum they expect.
		/// </summary>
		private Enum _syncLevel;
		
		#endregion

		#region Properties

		public Enum SyncLevel {
			get {return _syncLevel;}
			set {_syncLevel =value;}
		}

		public Guid EntityId
		{
			get {return _entityId;}
		}

		public Int64 EntityDbId 
		{
			get{return _entityDbId;}
			set{_entityDbId = value;}
		}

		public SyncStatus SyncStatus {
			get{return _syncStatus;}
			set{_syncStatus = value;}
		}

		public Infrastructure.Entity.BaseEntity ModifiedEntity {
			get{return _modifiedEntity;}
			set{_modifiedEntity = value;}
		}
		#endregion

		#region .Ctor

		public  SyncHierarchyDetail(Int64 entityDbId, SyncStatus syncStatus, Enum syncLevel ,Guid entityId) 
		{			
			_entityDbId = entityDbId;
			_syncStatus = syncStatus;
			_syncLevel = syncLevel;
			_entityId = entityId;
		}

		#endregion

	}
	#endregion

	#region SyncHierarchyLevel
	/// <summary>
	/// Like SyncHierarchyDetail, this class needs all its values at construction, though each
	/// property can be changed later.
	/// </summary>
	[Serializable()]
	public class SyncHierarchyLevel {
		
		#region Members
		private Enum _syncHierarchyType;
		private Int64 _rootdbId;
		private System.Data.SqlTypes.SqlBinary  _timeStamp;
		#endregion	

		#region Properties

		/// <summary>
		/// Gets or sets the timestamp.
		/// </summary>
		/// <value>The timestamp.</value>
		public System.Data.SqlTypes.SqlBinary  TimeStamp {
			get {return _timeStamp;}
			set {_timeStamp = value;}
		}

		/// <summary>
		/// Gets or sets the root object's id if Any
		/// </summary>
		/// <value>The database id of the root object.</value>
		public Int64 RootDbId {
			get {return _rootdbId;}
			set {_rootdbId = value;}
		}


		/// <summary>
		/// Gets or sets the type of the hierarchy level that is changed.
		/// </summary>
		/// <value>The hierarchy type.</value>
		public Enum SyncHierarchyType {
			get {return _syncHierarchyType;}
			set {_syncHierarchyType = value;}
		}

		#endregion	

		#region .Ctor
		/// <summary>
		/// Initializes the <see cref="SyncHierarchyLevel"/> class.
		/// </summary>
		/// <param name="rootId">The root id.</param>
		/// <param name="syncHierarchyType">Type of the synchronize hierarchy.</param>
		/// <param name="timestamp">The timestamp</param>
		public  SyncHierarchyLevel(Int64 rootId, Enum syncHierarchyType, System.Data.SqlTypes.SqlBinary timestamp) {
			_rootdbId = rootId;
			_syncHierarchyType = syncHierarchyType;
            _timeStamp = timestamp;
		}
		#endregion

	}
	#endregion

}
