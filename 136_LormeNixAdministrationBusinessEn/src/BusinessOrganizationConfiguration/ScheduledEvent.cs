namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    using System;
    using System.Data.SqlTypes;

    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// A scheduled event holds all the necessary parameters required to persist the schedule event.
    /// </summary>
    public class ScheduledEvent : CacheableEntity
    {
        private ActionConfiguration _actionConfiguration;

        private EventType _eventType;
        private string _name;
        private Guid? _facilitiesId;
        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduledEvent"/> class.
        /// Main constructor, used when an existing event is being constructed.
        /// </summary>
        /// <param name="databaseId">
        /// Key of the event.
        /// </param>
        /// <param name="id">
        /// The event id.
        /// </param>
        /// <param name="name">
        /// The user supplied description of the event.
        /// </param>
        /// <param name="eventType">
        /// The event type.
        /// </param>
        /// <param name="facilitiesId">The facilities id.</param>
        /// <param name="timeStamp">
        /// The time stamp.
        /// </param>
        /// <param name="dataUpgrade">
        /// True if this is for a data upgrade; false otherwise
        /// </param>
        public ScheduledEvent(long databaseId, Guid id, string name, EventType eventType, Guid? facilitiesId, SqlBinary timeStamp, bool dataUpgrade)
            : base(id)
        {
            _databaseId = databaseId;
            _name = name;
            _eventType = eventType;
            _facilitiesId = facilitiesId;
            TimeStamp = timeStamp;

            // A data upgrade skips CreateActionConfiguration, so ActionConfiguration stays null
            // until it is assigned.
            if (!dataUpgrade)
            {
                // This must run after _eventType is set, because the new configuration depends on
                // the type.
                CreateActionConfiguration();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduledEvent"/> class, making a copy of source.
        /// </summary>
        /// <param name="source">
        /// Source object.
        /// </param>
        public ScheduledEvent(ScheduledEvent source)
        {
            _name = source.Name;
            _eventType = source.EventType;
            _facilitiesId = source.FacilitiesId;
            // A source with no action configuration gives a copy with none. The id and timestamp are not
            // copied.
            _actionConfiguration = source.ActionConfiguration == null ? null : source.ActionConfiguration.Copy();
        }

        /// <summary>
        /// Gets or sets the action configuration.
        /// </summary>
        /// <remarks>
        /// This should be set before the <see cref="EventType"/> is set, since that action will create
        /// a default configuration for the specified type.
        /// </remarks>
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
                    // Only Clear and Report raise a typed change. Other event types only notify
                    // ActionConfiguration.
                    switch (_eventType)
                    {
                        case EventType.ClearValues:
                            OnPropertyChanged(() => ClearAction);
                            break;
                        case EventType.Report:
                            OnPropertyChanged(() => ReportAction);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the clear action parameters.
        /// </summary>
        public ClearAction ClearAction
        {
            get
            {
                return _actionConfiguration as ClearAction;
            }
        }

        /// <summary>
        /// Gets or sets the event type.
        /// </summary>
        public EventType EventType
        {
            get
            {
                return _eventType;
            }

            set
            {
                // Changing the type replaces the action configuration with a new default one and
                // discards the current configuration. This is why ActionConfiguration should be
                // assigned after EventType.
                if (Set(ref _eventType, value))
                {
                    CreateActionConfiguration();
                }
            }
        }

        /// <summary>
        /// Gets and sets that display name of the event.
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
        /// Gets the report action parameters.
        /// </summary>
        public ReportAction ReportAction
        {
            get
            {
                return _actionConfiguration as ReportAction;
            }
        }

        private void CreateActionConfiguration()
        {
            // Event types other than Clear and Report leave the existing configuration unchanged.
            switch (_eventType)
            {
                case EventType.ClearValues:
                    {
                        ActionConfiguration = new ClearAction();
                    }

                    break;
                case EventType.Report:
                    {
                        ActionConfiguration = new ReportAction();
                    }

                    break;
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
