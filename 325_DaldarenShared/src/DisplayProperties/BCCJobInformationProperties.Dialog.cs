using System;
using System.ComponentModel;
using System.Linq;
using LormeNix.TalmeRa.WebIntegration;

namespace Daldaren.Shared.DisplayProperties
{
    // The job's TalmeRa project, builder and dealer as the service's objects (part 020's job
    // property dialog makes and posts them).
    public partial class BCCJobInformationProperties
    {
        [NonSerialized]
        private IProjectData _project;

        [NonSerialized]
        private IBuilderData _builder;

        [NonSerialized]
        private IDealerData _dealer;

        /// <summary>
        /// The job's project; null when it belongs to none. Unless one was set, the project of
        /// ProjectId (with the job's location, builder and dealer). Setting it sets ProjectId and
        /// ProjectName.
        /// </summary>
        public IProjectData Project
        {
            get
            {
                if (_project == null && ProjectId >= 0)
                {
                    _project = new ProjectData
                    {
                        ProjectId = ProjectId,
                        Name = ProjectName,
                        ProjectName = ProjectName,
                        OwningOrganizationId = LocationId,
                        BuilderId = BuilderNumber,
                        DealerId = DealerOrganizationID >= 0 ? DealerOrganizationID : (int?)null,
                    };
                }
                return _project;
            }
            set
            {
                _project = value;
                ProjectId = value != null ? value.ProjectId : -1;
                ProjectName = value != null ? value.Name ?? string.Empty : string.Empty;
            }
        }

        /// <summary>
        /// The job's builder; null when it has none. Unless one was set, the builder of
        /// BuilderNumber. Setting it sets BuilderNumber and BuilderName.
        /// </summary>
        public IBuilderData Builder
        {
            get
            {
                if (_builder == null && BuilderNumber >= 0)
                {
                    _builder = new BuilderData { BuilderId = BuilderNumber, Name = BuilderName, OwningOrganizationId = LocationId };
                }
                return _builder;
            }
            set
            {
                _builder = value;
                BuilderNumber = value != null ? value.BuilderId : -1;
                BuilderName = value != null ? value.Name ?? string.Empty : string.Empty;
            }
        }

        /// <summary>
        /// The job's dealer; null when it has none. Unless one was set, the dealer of
        /// DealerOrganizationID. Setting it sets DealerOrganizationID and DealerName.
        /// </summary>
        public IDealerData Dealer
        {
            get
            {
                if (_dealer == null && DealerOrganizationID >= 0)
                {
                    _dealer = new DealerData { OrganizationId = DealerOrganizationID, Name = DealerName };
                }
                return _dealer;
            }
            set
            {
                _dealer = value;
                DealerOrganizationID = value != null ? value.OrganizationId : -1;
                DealerName = value != null ? value.Name ?? string.Empty : string.Empty;
            }
        }

        private void CopyServiceObjects(BCCJobInformationProperties src)
        {
            _project = src._project;
            _builder = src._builder;
            _dealer = src._dealer;
        }

        private void ClearServiceObjects()
        {
            _project = null;
            _builder = null;
            _dealer = null;
        }
    }

    public partial interface IBCCJobInfoProperties
    {
        /// <summary>
        /// The job's location; null when it belongs to none.
        /// </summary>
        ILocationData Location { get; }

        /// <summary>
        /// Set when the properties are shown to the user.
        /// </summary>
        bool BCCJobInfoDisplayed { get; set; }

        /// <summary>
        /// Set when the properties are shown in the job property dialog.
        /// </summary>
        bool BCCJobInfoDisplayedInDialog { get; set; }

        /// <summary>
        /// Readies the properties a new job takes from its template (its scheme): the template's
        /// location, builder and dealer stay; the project and ticket are the new job's own, so
        /// they start empty.
        /// </summary>
        void SetupSchemedInfo();

        /// <summary>
        /// Fills in what the service knows of the job's location: a job of no location (unless it
        /// is being saved under a new name) takes the user's default organization.
        /// </summary>
        void PopulateTalmeRaData(bool saveAs);
    }

    public partial class DisplayBCCJobInformationProperties
    {
        /// <summary>
        /// A location as the properties hold it.
        /// </summary>
        [Serializable]
        private sealed class JobLocation : ILocationData
        {
            public JobLocation(int locationId, string name, string type)
            {
                LocationId = locationId;
                Name = name;
                Type = type ?? string.Empty;
            }

            public int LocationId { get; }
            public string Name { get; }
            public string Type { get; }

            public override string ToString()
            {
                return Name;
            }
        }

        IDesignServiceTicketData IBCCJobInfoProperties.DesignServiceTicket
        {
            get { return _properties.DesignServiceTicket; }
            set
            {
                _properties.DesignServiceTicket = value;
                // The picker is built again from the job's ticket.
                _designServiceTicket = null;
            }
        }

        [Browsable(false)]
        public ILocationData Location
        {
            get { return _properties.LocationId < 0 ? null : new JobLocation(_properties.LocationId, _properties.LocationName, _properties.LocationType); }
        }

        [Browsable(false)]
        public bool BCCJobInfoDisplayed { get; set; }

        [Browsable(false)]
        public bool BCCJobInfoDisplayedInDialog { get; set; }

        public void SetupSchemedInfo()
        {
            _properties.Project = null;
            _properties.DesignServiceTicket = null;
            _properties.DesignTicketAttatchmentStatus = false;
            _properties.DesignServiceTicketCreationInJobInfo = false;
            _designServiceTicket = null;
        }

        public void PopulateTalmeRaData(bool saveAs)
        {
            IBCCIntegrationService service = LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.BCCIntegrationService as IBCCIntegrationService;
            if (service == null || (saveAs && _properties.LocationId < 0))
            {
                return;
            }
            ILocationData location;
            if (_properties.LocationId < 0)
            {
                string defaultOrganization = service.DefaultOrganization;
                location = service.ListLocations().FirstOrDefault(l => string.Equals(l.Name, defaultOrganization, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                location = service.ListLocations().FirstOrDefault(l => l.LocationId == _properties.LocationId);
            }
            if (location != null)
            {
                _properties.LocationId = location.LocationId;
                _properties.LocationName = location.Name;
                _properties.LocationType = location.Type;
            }
        }
    }
}
