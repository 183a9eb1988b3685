namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlTypes;

    using LormeNix.Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// A trigger holds all the necessary parameters to describe when a <see cref="ScheduledEvent"/> should
    /// be executed.
    /// </summary>
    public class TriggerConfiguration : CacheableEntity
    {
        private string _name;
        private bool _executeOnSet;
        private bool _executeOnChange;
        private ExecuteTriggers _executeTriggers;

        private ActionType _actionType;

        /// <summary>
        /// Gets the tracking point triggers ids.
        /// </summary>
        private IList<Guid> _trackingPointTriggerIds;

        /// <summary>
        /// Gets the data options.
        /// </summary>
        private IList<DataTriggerOptions> _dataTriggerOptions;

        /// <summary>
        /// Gets the project record group ids.
        /// </summary>
        private IList<Guid> _groupTypeTriggerIds;

        /// <summary>
        /// Gets the field ids.
        /// </summary>
        private IList<Guid> _structureCategoryTriggerIds;

        /// <summary>
        /// Gets the transaction status ids.
        /// </summary>
        private IList<Guid> _transactionStatusTriggerIds;

        /// <summary>
        /// Gets the calendar ids.
        /// </summary>
        private IList<Guid> _calendarUnitsTriggerIds;

        /// <summary>
        /// Gets the audit ids.
        /// </summary>
        private IList<Guid> _auditTriggerIds;

        private ActionConfiguration _actionConfiguration;

        private Guid? _facilitiesId;

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerConfiguration"/> class.
        /// Main constructor, used when an existing trigger is being constructed.
        /// </summary>
        /// <param name="databaseId">
        /// the trigger id on the database.
        /// </param>
        /// <param name="id">
        /// The trigger id.
        /// </param>
        /// <param name="name">
        /// The user supplied name.
        /// </param> 
        /// <param name="actionType">
        /// The action type.
        /// </param>
        /// <param name="facilitiesId">The facilities id.</param>
        /// <param name="timeStamp">
        /// The time stamp.
        /// </param>
        /// <param name="executeTriggers">
        /// The execute Triggers.
        /// </param>
        public TriggerConfiguration(long databaseId, Guid id, string name, ActionType actionType, Guid? facilitiesId, SqlBinary timeStamp, ExecuteTriggers executeTriggers)
            : base(id)
        {
            // The id lists are not created in this constructor and stay null until they are
            // assigned.
            _databaseId = databaseId;
            _name = name;
            _actionType = actionType;
            _executeTriggers = executeTriggers;
            TimeStamp = timeStamp;

            _facilitiesId = facilitiesId;

            // The two booleans are derived from the flags once. For example, ExecuteOnSet |
            // ExecuteOnChange makes both true.
            _executeOnSet = (_executeTriggers & ExecuteTriggers.ExecuteOnSet) == ExecuteTriggers.ExecuteOnSet;
            _executeOnChange = (_executeTriggers & ExecuteTriggers.ExecuteOnChange) == ExecuteTriggers.ExecuteOnChange;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerConfiguration"/> class.
        /// Constructor used to use when a new trigger is being built up
        /// </summary>
        public TriggerConfiguration()
        {
            // A new trigger starts with empty lists, so the collection properties are never null
            // on this path.
            _trackingPointTriggerIds = new List<Guid>();
            _dataTriggerOptions = new List<DataTriggerOptions>();
            _groupTypeTriggerIds = new List<Guid>();
            _structureCategoryTriggerIds = new List<Guid>();
            _transactionStatusTriggerIds = new List<Guid>();
            _calendarUnitsTriggerIds = new List<Guid>();
            _auditTriggerIds = new List<Guid>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerConfiguration"/> class.
        /// Constructor makes a copy of the source object.
        /// </summary>
        /// <param name="source">
        /// Source object.
        /// </param>
        public TriggerConfiguration(TriggerConfiguration source)
        {
            _name = source.Name;
            _executeOnSet = source.ExecuteOnSet;
            _executeOnChange = source.ExecuteOnChange;
            _executeTriggers = source.ExecuteTriggers;
            // The lists are shared with the source, not copied. Edits to one trigger's lists show
            // in the other; use Clone for separate lists.
            _trackingPointTriggerIds = source.TrackingPointTriggerIds;
            _dataTriggerOptions = source.DataTriggerOptions;
            _groupTypeTriggerIds = source.GroupTypeTriggerIds;
            _structureCategoryTriggerIds = source.StructureCategoryTriggerIds;
            _transactionStatusTriggerIds = source.TransactionStatusTriggerIds;
            _calendarUnitsTriggerIds = source.CalendarUnitsTriggerIds;
            _auditTriggerIds = source.AuditTriggerIds;
            _facilitiesId = source.FacilitiesId;

            _actionType = source.ActionType;
            // The action configuration is copied when the source has one. ExecuteTriggers flags are
            // copied along with the two booleans.
            _actionConfiguration = source.ActionConfiguration == null ? null : source.ActionConfiguration.Copy();
        }

        /// <summary>
        /// Clones the object
        /// </summary>
        /// <returns>
        /// A clone of the object
        /// </returns>
        public override object Clone()
        {
            // The base clone shares references, so each list is copied again to separate it from
            // the original.
            var clonedObject = base.Clone() as TriggerConfiguration;
            clonedObject._trackingPointTriggerIds = new List<Guid>(_trackingPointTriggerIds);
            clonedObject._dataTriggerOptions = new List<DataTriggerOptions>(_dataTriggerOptions);
            clonedObject._transactionStatusTriggerIds = new List<Guid>(_transactionStatusTriggerIds);
            clonedObject._calendarUnitsTriggerIds = new List<Guid>(_calendarUnitsTriggerIds);
            clonedObject._groupTypeTriggerIds = new List<Guid>(_groupTypeTriggerIds);
            clonedObject._structureCategoryTriggerIds = new List<Guid>(_structureCategoryTriggerIds);
            clonedObject._auditTriggerIds = new List<Guid>(_auditTriggerIds);
            return clonedObject;
        }

        /// <summary>
        /// Gets and sets that display name of the trigger.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                Set(ref _name, value);
            }
        }

        /// <summary>
        /// Gets and set the execute triggers
        /// </summary>
        public ExecuteTriggers ExecuteTriggers
        {
            get
            {
                return _executeTriggers;
            }

            set
            {
                // Setting the flags directly does not refresh ExecuteOnSet or ExecuteOnChange.
                Set(ref _executeTriggers, value);
            }
        }

        /// <summary>
        /// Gets and sets the execute on set. 
        /// The execute trigger will be set to execute on set if true
        /// </summary>
        public bool ExecuteOnSet
        {
            get
            {
                return _executeOnSet;
            }

            set
            {
                // SetExecuteTrigger runs even when the value did not change. It rebuilds the flags
                // from both booleans.
                Set(ref _executeOnSet, value);
                SetExecuteTrigger();
            }
        }

        /// <summary>
        /// Gets and sets the execute on change. 
        /// The execute trigger will be set to execute on change if true
        /// </summary>
        public bool ExecuteOnChange
        {
            get
            {
                return _executeOnChange;
            }

            set
            {
                Set(ref _executeOnChange, value);
                SetExecuteTrigger();
            }
        }

        /// <summary>
        /// Gets a T tracking points collection.
        /// </summary>
        public IList<Guid> TrackingPointTriggerIds
        {
            get
            {
                return _trackingPointTriggerIds;
            }

            set
            {
                // The list is replaced by reference. Callers that keep the old list see no further
                // updates.
                Set(ref _trackingPointTriggerIds, value);
            }
        }

        /// <summary>
        /// Gets the data options.
        /// </summary>
        public IList<DataTriggerOptions> DataTriggerOptions
        {
            get
            {
                return _dataTriggerOptions;
            }

            set
            {
                Set(ref _dataTriggerOptions, value);
            }
        }

        /// <summary>
        /// Gets the project record group ids.
        /// </summary>
        public IList<Guid> GroupTypeTriggerIds
        {
            get
            {
                return _groupTypeTriggerIds;
            }

            set
            {
                Set(ref _groupTypeTriggerIds, value);
            }
        }

        /// <summary>
        /// Gets the field ids.
        /// </summary>
        public IList<Guid> StructureCategoryTriggerIds
        {
            get
            {
                return _structureCategoryTriggerIds;
            }

            set
            {
                Set(ref _structureCategoryTriggerIds, value);
            }
        }

        /// <summary>
        /// Gets the transaction status ids.
        /// </summary>
        public IList<Guid> TransactionStatusTriggerIds
        {
            get
            {
                return _transactionStatusTriggerIds;
            }

            set
            {
                Set(ref _transactionStatusTriggerIds, value);
            }
        }

        /// <summary>
        /// Gets the calendar ids.
        /// </summary>
        public IList<Guid> CalendarUnitsTriggerIds
        {
            get
            {
                return _calendarUnitsTriggerIds;
            }

            set
            {
                Set(ref _calendarUnitsTriggerIds, value);
            }
        }

        /// <summary>
        /// Gets the audit ids.
        /// </summary>
        public IList<Guid> AuditTriggerIds
        {
            get
            {
                return _auditTriggerIds;
            }

            set
            {
                Set(ref _auditTriggerIds, value);
            }
        }

        /// <summary>
        /// Gets or sets the action type.
        /// </summary>
        public ActionType ActionType
        {
            get
            {
                return _actionType;
            }

            set
            {
                // Changing ActionType does not create or replace the configuration, unlike
                // EventType on ScheduledEvent.
                Set(ref _actionType, value);
            }
        }

        /// <summary>
        /// Gets or sets the action configuration.
        /// </summary>
        public ActionConfiguration ActionConfiguration
        {
            get
            {
                return _actionConfiguration;
            }

            set
            {
                if (Set(ref _actionConfiguration, value))
                {
                    // The typed accessor matching ActionType is notified. None and other values
                    // return without any extra notification.
                    switch (_actionType)
                    {
                        default:
                            return;
                        case ActionType.Recost:
                            OnPropertyChanged(() => RecostAction);
                            break;
                        case ActionType.Report:
                            OnPropertyChanged(() => ReportAction);
                            break;
                        case ActionType.CommunicateWithProduction:
                            OnPropertyChanged(() => ProductionCommunicationAction);
                            break;
                        case ActionType.External:
                            OnPropertyChanged(() => ExternalAction);
                            break;
                        case ActionType.NotifyUsers:
                            OnPropertyChanged(() => NotifyUsersAction);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the recost action parameters.
        /// </summary>
        public RecostAction RecostAction
        {
            get
            {
                // Each typed accessor returns null when the configuration is of another type.
                return _actionConfiguration as RecostAction;
            }
        }

        /// <summary>
        /// Gets the report action parameters.
        /// </summary>
        public ReportAction ReportAction
        {
            get
            {
                return _actionConfiguration as ReportAction;
            }
        }

        /// <summary>
        /// Gets the production communication action parameters.
        /// </summary>
        public ProductionCommunicationAction ProductionCommunicationAction
        {
            get
            {
                return _actionConfiguration as ProductionCommunicationAction;
            }
        }

        /// <summary>
        /// Gets the external action parameters.
        /// </summary>
        public ExternalAction ExternalAction
        {
            get
            {
                return _actionConfiguration as ExternalAction;
            }
        }

        /// <summary>
        /// Gets the notify user action parameters.
        /// </summary>
        public NotifyUsersAction NotifyUsersAction
        {
            get
            {
                return _actionConfiguration as NotifyUsersAction;
            }
        }

        /// <summary>
        /// The set execute trigger.
        /// </summary>
        private void SetExecuteTrigger()
        {
            // The flags are cleared first and then rebuilt, so a cleared boolean also removes its
            // flag. With both booleans true the result is ExecuteOnSet | ExecuteOnChange.
            ExecuteTriggers = ExecuteTriggers.ExecuteOnNone;
            if (_executeOnSet)
            {
                ExecuteTriggers |= ExecuteTriggers.ExecuteOnSet;
            }

            if (_executeOnChange)
            {
                ExecuteTriggers |= ExecuteTriggers.ExecuteOnChange;
            }
        }

        /// <summary>
        /// Gets or sets the facilities id.
        /// </summary>
        public Guid? FacilitiesId
        {
            get
            {
                return _facilitiesId;
            }

            set
            {
                Set(ref _facilitiesId, value);
            }
        }
    }
}
