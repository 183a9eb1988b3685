using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.WorkStations
{
    /// <summary>
    /// Foreign key relationship with the Facility class. A Facility is the parent object and Work Stations are the children of Facilities.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class FacilityWorkStation : CacheableEntity, IParentId
    {
        /// <summary>
        /// This id also serves as ParentId, which ties each record to one facility.
        /// </summary>
        private Guid _facilityID;

        private Guid _workStationID;
        private Guid? _laborCostSchemesID;
        private Guid? _sortWorkStationsID;

        private bool _inUse;
        private bool _costComparison;

        private Guid? _productionGroupTypeID;

        /// <summary>
        /// Gets or sets the ID of the Facilty that is associated with this WorkStation.
        /// </summary>
        /// <value>The parent Facility's ID.</value>
        public Guid FacilityID
        {
            get { return _facilityID; }
            set { Set(ref _facilityID, value, "FacilityID"); }
        }

        /// <summary>
        /// Gets or sets the WorkStation id.
        /// </summary>
        /// <value>The Facility WorkStations's ID.</value>
        public Guid WorkStationID
        {
            get { return _workStationID; }
            set { Set(ref _workStationID, value, "WorkStationID"); }
        }

        /// <summary>
        /// Gets or sets the labor cost schemes ID. The parent LaborCostCategory class is a foreign key to the Facility WorkStation.
        /// </summary>
        /// <value>The Facility WorkStation labor cost schemes ID.</value>
        public Guid? LaborCostSchemesID
        {
            get { return _laborCostSchemesID; }
            set { Set(ref _laborCostSchemesID, value, "LaborCostSchemesID"); }
        }

        /// <summary>
        /// Gets or sets the sort FacilityWorkStation ID
        /// </summary>
        /// <value>The sort WorkStations ID.</value>
        public Guid? SortWorkStationsID
        {
            get { return _sortWorkStationsID; }
            set
            {
                // An empty Guid is stored as null, so "no sort work station" always has only one
                // form; the constructors assign the field directly and skip this step.
                Set(ref _sortWorkStationsID, (value == Guid.Empty ? null : value), "SortWorkStationsID");
            }
        }

        /// <summary>
        /// Gets or sets the work station in use.
        /// The work station is selected in the master workstations table; when this item is checked, it becomes an entry in the work station table.
        /// </summary>
        /// <value>The work is selected in the master workstations table.</value>
        public bool InUse
        {
            get { return _inUse; }
            set { Set(ref _inUse, value, "InUse"); }
        }

        /// <summary>
        /// Gets or sets whether to enable the work station cost comparison feature or not.
        /// </summary>
        /// <value>The work station cost is selected in the master workstations table.</value>
        public bool CostComparison
        {
            get { return _costComparison; }
            set { Set(ref _costComparison, value, "CostComparison"); }
        }

        public Guid? ProductionGroupTypeID
        {
            get { return _productionGroupTypeID; }
            set { Set(ref _productionGroupTypeID, value, "ProductionGroupTypeID"); }
        }

        /// <summary>
        /// Gets the ID of the parent Facility.
        /// </summary>
        public Guid ParentId
        {
            // Read-only alias of FacilityID for IParentId; set FacilityID to change it.
            get { return _facilityID; }
        }

         /// <summary>
         /// Initializes a new instance of the <see cref="FacilityWorkStation"/> class.
         /// </summary>
        public FacilityWorkStation() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FacilityWorkStation"/> class.
        /// </summary>
        /// <param name="facilityID">The workstation facility identifier.</param>
        /// <param name="workStationID">The workstation identifier.</param>
        public FacilityWorkStation(Guid facilityID, Guid workStationID)
            : this()
        {
            _facilityID = facilityID;
            _workStationID = workStationID;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FacilityWorkStation"/> class.
        /// </summary>
        /// <param name="id">The facility workstation identifier.</param>
        /// <param name="facilityID">The workstation facility identifier.</param>
        /// <param name="workStationID">The workstation identifier.</param>
        /// <param name="laborCostSchemesID">The labor cost scheme identifier.</param>
        /// <param name="sortWorkStationsID">The sort workstation identifier.</param>
        /// <param name="inUse">if set to <c>true</c> the workstation is in use.</param>
        /// <param name="costComparison">if set to <c>true</c> the workstation cost comparison is selected.</param>
        /// <param name="productionGroupTypeID">The production group type identifier.</param>
        /// <param name="timeStamp">The timestamp identifier</param>
        public FacilityWorkStation(Guid id, Guid facilityID, Guid workStationID, Guid? laborCostSchemesID, Guid? sortWorkStationsID, bool inUse, bool costComparison, Guid? productionGroupTypeID, SqlBinary timeStamp)
            : base(id)
        {
            // Fields are set directly so no change events fire while an instance is loaded from
            // stored values.
            _facilityID = facilityID;
            _workStationID = workStationID;
            _laborCostSchemesID = laborCostSchemesID;
            _sortWorkStationsID = sortWorkStationsID;
            _inUse = inUse;
            _costComparison = costComparison;
            _productionGroupTypeID = productionGroupTypeID;
            // Keeps the stored row version for this record.
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FacilityWorkStation"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public FacilityWorkStation(FacilityWorkStation source)
        {
            // The copy gets the base entity's default id and no timestamp; only the foreign keys
            // and flags are carried over.
            _workStationID = source.WorkStationID;
            _laborCostSchemesID = source.LaborCostSchemesID;
            _sortWorkStationsID = source.SortWorkStationsID;
            _inUse = source.InUse;
            _costComparison = source.CostComparison;
            _productionGroupTypeID = source.ProductionGroupTypeID;
            _facilityID = source.FacilityID;
        }
    }
}
