using LormeNix.Administration.BusinessEntities.TrackingPoints;
using System;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Action that production triggers run. It holds the filter, the tracking point definition, the
    /// user defined field and the level the action applies to.
    /// </summary>
    public sealed class ClearAction : ActionConfiguration
    {
        #region Fields
        private string _filter;
        private Guid? _trackingPointDefinitionId;
        private Guid? _userDefinedFieldId;
        private BusinessObjectType _level;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ClearAction()
            : base()
        {
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public ClearAction(Guid? configureTrackingPointId,Guid? userDefinedFieldId, string filter, BusinessObjectType level)
            : this()
        {
            // The parameter named configureTrackingPointId is stored as TrackingPointDefinitionId.
            _filter = filter;
            _trackingPointDefinitionId = configureTrackingPointId;
            _userDefinedFieldId = userDefinedFieldId;
            _level = level;

        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Filter for the Action.
        /// </summary>
        public string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                Set(ref _filter, value, "Filter");
            }
        }

        /// <summary>
        /// Gets or sets the TrackingPointDefinitionId for the Action.
        /// </summary>
        public Guid? TrackingPointDefinitionId
        {
            get
            {
                return _trackingPointDefinitionId;
            }
            set
            {
                Set(ref _trackingPointDefinitionId, value, "TrackingPointDefinitionId");
            }
        }

        /// <summary>
        /// Gets or sets the UserDefinedFieldId for the Action.
        /// </summary>
        public Guid? UserDefinedFieldId
        {
            get
            {
                return _userDefinedFieldId;
            }
            set
            {
                Set(ref _userDefinedFieldId, value, "UserDefinedFieldId");
            }
        }

        public BusinessObjectType Level
        {
            get
            {
                return _level;
            }
            set
            {
                Set(ref _level, value, "Level");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Used to create an object of the same derived type.
        /// </summary>
        /// <returns>A new Action of the same derived type.</returns>
        public override ActionConfiguration Copy()
        {
            // Only the four ClearAction values are copied; nothing set by the base class is
            // carried over, so the copy starts with base defaults.
            ClearAction copiedAction = new ClearAction()
            {
                Filter = this.Filter,
                TrackingPointDefinitionId = this.TrackingPointDefinitionId,
                UserDefinedFieldId = this.UserDefinedFieldId,
                Level = this.Level
            };
            return copiedAction;
        }
        #endregion
    }
}
