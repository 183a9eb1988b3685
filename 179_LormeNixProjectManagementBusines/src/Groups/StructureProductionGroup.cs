using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.ExchangeIntegration;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using System.Linq;
using LormeNix.ManagementApp.Interfaces.Production;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    [Serializable]
    public class StructureProductionGroup : StructureGroup, IProductionDetail
    {
        #region Private Fields

        private Guid? _laborCostSchemesId;
        private Guid? _cuttingSortsId;
        private Guid? _workStationsId;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureProductionGroup"/> class.
        /// </summary>
        public StructureProductionGroup() : base(GroupType.StructureProductionGroup)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureProductionGroup"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public StructureProductionGroup(Guid id) : base(id, GroupType.StructureProductionGroup)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureProductionGroup"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="databaseId">The database id</param>
        /// <param name="containerId">The container id.</param>
        /// <param name="containerDbId">The container database id</param>
        /// <param name="reference">The reference.</param>
        /// <param name="description">The description.</param>
        /// <param name="note">The note.</param>
        /// <param name="order">The item/assembly order.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="laborCostSchemesId">The labor cost scheme id.</param>
        /// <param name="cuttingSortsId">The cutting sorts id.</param>
        /// <param name="selectionListsId">The selection list id.</param>
        /// <param name="workStationsId">The work stations id.</param>
        /// <param name="createdTime">The created time.</param>
        /// <param name="productionStatus">The production status.</param>
        /// <param name="productionReference">The production reference.</param>
        /// <param name="productionProjectReference">The reference of the project on a remote system.</param>
        /// <param name="productionProjectId">The id of the project on a remote system.</param>
        public StructureProductionGroup(Guid id, long databaseId, Guid containerId, long containerDbId, 
            string reference, string description, string note, int order, SqlBinary timestamp,
            Guid? laborCostSchemesId, Guid? cuttingSortsId, Guid? selectionListsId, Guid? workStationsId,
            long createdTime, ProductionStatus productionStatus, 
            string productionReference, string productionProjectReference, long productionProjectId)
            : base(id, databaseId, containerId, containerDbId, GroupType.StructureProductionGroup, reference, description,
            note, order, selectionListsId, createdTime, timestamp, productionStatus, 
            productionReference, productionProjectReference, productionProjectId)
        {
            _laborCostSchemesId = laborCostSchemesId;
            _cuttingSortsId = cuttingSortsId;
            _workStationsId = workStationsId;
        }
        #endregion

        #region Public Properties
        public override BusinessObjectType BusinessObjectType => BusinessObjectType.StructureProductionGroup;

        /// <summary>
        /// These fixed definition ids pick the scheduled tracking point; the date is null when no
        /// matching point exists.
        /// </summary>
        private static readonly Guid _scheduledTrackingPointId = new Guid("4681F619-53A9-4424-ADDA-2B646364304A");
        public DateTime? ScheduledDate
        {
            get
            {
                return TrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == _scheduledTrackingPointId)?.TrackingPointDate;
            }
        }

        /// <summary>
        /// The completed date is null when no tracking point with this definition id exists.
        /// </summary>
        private static readonly Guid _completedTrackingPointId = new Guid("23439698-A89F-449A-8917-F37DCD21428A");
        public DateTime? CompletedDate
        {
            get
            {
                return TrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == _completedTrackingPointId)?.TrackingPointDate;
            }
        }

        /// <summary>
        /// Gets or sets the id of the labor cost scheme.
        /// </summary>
        /// <value>The id of the labor cost scheme.</value>
        public Guid? LaborCostSchemesId
        {
            get { return _laborCostSchemesId; }
            set { Set(ref _laborCostSchemesId, value, nameof(LaborCostSchemesId)); }
        }

        /// <summary>
        /// Gets or sets the id of the cutting sorts.
        /// </summary>
        /// <value>The id of the cutting sorts.</value>
        public Guid? CuttingSortsId
        {
            get { return _cuttingSortsId; }
            set { Set(ref _cuttingSortsId, value, nameof(CuttingSortsId)); }
        }

        /// <summary>
        /// Gets or sets the work stations id.
        /// </summary>
        /// <value>The work stations id.</value>
        public Guid? WorkStationsId
        {
            get { return _workStationsId; }
            // An empty Guid is stored as null, so no work station is recorded as null rather than
            // Guid.Empty.
            set { Set(ref _workStationsId, value != Guid.Empty ? value : null, nameof(WorkStationsId)); }
        }

        #endregion

    }
}
