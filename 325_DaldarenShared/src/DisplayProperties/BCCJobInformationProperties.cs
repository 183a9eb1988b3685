using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using LormeNix.TalmeRa.WebIntegration;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A job's TalmeRa (BC CONNECT) properties: the location and project the job belongs to, its
    /// builder and dealer, and its design service ticket (parts 020, 033).
    /// </summary>
    [Serializable]
    public partial class BCCJobInformationProperties : PropertiesBase
    {
        public BCCJobInformationProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// A copy of the source's values (the ticket is shared).
        /// </summary>
        public BCCJobInformationProperties(BCCJobInformationProperties src)
        {
            LocationId = src.LocationId;
            LocationName = src.LocationName;
            ProjectId = src.ProjectId;
            ProjectName = src.ProjectName;
            BuilderNumber = src.BuilderNumber;
            BuilderName = src.BuilderName;
            DealerName = src.DealerName;
            DesignServiceTicket = src.DesignServiceTicket;
            DesignTicketAttatchmentStatus = src.DesignTicketAttatchmentStatus;
            DesignServiceTicketCreationInJobInfo = src.DesignServiceTicketCreationInJobInfo;
            CopyContactDetails(src);
            CopyServiceObjects(src);
        }

        /// <summary>
        /// The location (organization) id; -1 when the job belongs to none.
        /// </summary>
        public int LocationId { get; set; }

        public string LocationName { get; set; }

        public int ProjectId { get; set; }

        public string ProjectName { get; set; }

        /// <summary>
        /// The builder's id at the location; -1 when none.
        /// </summary>
        public int BuilderNumber { get; set; }

        public string BuilderName { get; set; }

        public string DealerName { get; set; }

        /// <summary>
        /// The job's design service ticket, or null.
        /// </summary>
        [NonSerialized]
        private IDesignServiceTicketData _designServiceTicket;

        public IDesignServiceTicketData DesignServiceTicket
        {
            get { return _designServiceTicket; }
            set { _designServiceTicket = value; }
        }

        /// <summary>
        /// Whether the job's file is to be attached to the design service ticket on its next upload.
        /// </summary>
        public bool DesignTicketAttatchmentStatus { get; set; }

        /// <summary>
        /// Set by the job information pane's ticket choice "new": the pane then opens the ticket
        /// creation dialog.
        /// </summary>
        public bool DesignServiceTicketCreationInJobInfo { get; set; }

        /// <summary>
        /// No location, project or ticket.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            LocationId = -1;
            LocationName = string.Empty;
            ProjectId = -1;
            ProjectName = string.Empty;
            BuilderNumber = -1;
            BuilderName = string.Empty;
            DealerName = string.Empty;
            DesignServiceTicket = null;
            DesignTicketAttatchmentStatus = false;
            DesignServiceTicketCreationInJobInfo = false;
            ClearContactDetails();
            ClearServiceObjects();
        }

        /// <summary>
        /// Pulls the job's design service ticket from the service (the given one, else the
        /// program's) into the properties, and keeps them in the job's template. False, with
        /// nothing changed, when there is no service, the job belongs to no location or has no
        /// ticket, or the service gives none back.
        /// </summary>
        public static bool UpdateJobInfoProperties(BCCJobInformationProperties props, ISettingsContainer<ICommonJobSettings> template, IBCCIntegrationService service)
        {
            if (service == null)
            {
                service = LormeNix.DisplayProperties.ProgramSettings.TalmeRaProperties.BCCIntegrationService as IBCCIntegrationService;
            }
            int ticketId;
            if (service == null || props == null || props.LocationId < 0 || props.DesignServiceTicket == null ||
                !int.TryParse(props.DesignServiceTicket.TicketId, out ticketId))
            {
                return false;
            }
            IDesignServiceTicketData ticket = service.GetDesignServiceTicket(props.LocationId, ticketId);
            if (ticket == null)
            {
                return false;
            }
            props.DesignServiceTicket = ticket;
            if (template != null)
            {
                template.SavePropertiesType(new DisplayBCCJobInformationProperties(props));
            }
            return true;
        }
    }

    /// <summary>
    /// A job's TalmeRa properties as the program hands them round (the job's, part 323's IJob).
    /// </summary>
    public partial interface IBCCJobInfoProperties
    {
        BCCJobInformationProperties ContainedProperties { get; }

        /// <summary>
        /// The job's design service ticket, or null (part 020 reads its status and clears it for a
        /// job saved under a new name).
        /// </summary>
        IDesignServiceTicketData DesignServiceTicket { get; set; }
    }

    /// <summary>
    /// The design service tickets to choose from, each node's data the ticket.
    /// </summary>
    [Serializable]
    public class BCCJobInformationPicker : StringPicker
    {
        public BCCJobInformationPicker()
        {
        }

        /// <summary>
        /// The chosen ticket, or null.
        /// </summary>
        public IDesignServiceTicketData SelectedTicket
        {
            get { return CurrentData as IDesignServiceTicketData; }
        }
    }

    /// <summary>
    /// The job's TalmeRa properties in the job information pane (part 033) and the job property
    /// dialog (part 020): location, project, builder, dealer and the design service ticket.
    /// </summary>
    [Serializable]
    public partial class DisplayBCCJobInformationProperties : DisplayPropertiesBase, IBCCJobInfoProperties, ICommonJobSettings
    {
        private readonly BCCJobInformationProperties _properties;
        private readonly bool _inJobInformationPane;
        private BCCJobInformationPicker _designServiceTicket;

        public DisplayBCCJobInformationProperties() : this(new BCCJobInformationProperties())
        {
        }

        public DisplayBCCJobInformationProperties(BCCJobInformationProperties properties) : this(properties, false)
        {
        }

        /// <summary>
        /// In the job information pane, properties the pane does not edit (the location and
        /// project) are read only there.
        /// </summary>
        public DisplayBCCJobInformationProperties(BCCJobInformationProperties properties, bool inJobInformationPane)
        {
            _properties = properties ?? throw new ArgumentNullException("properties");
            _inJobInformationPane = inJobInformationPane;
        }

        [Browsable(false)]
        public BCCJobInformationProperties ContainedProperties
        {
            get { return _properties; }
        }

        /// <summary>
        /// True while the ticket creation dialog shows these properties.
        /// </summary>
        [Browsable(false)]
        public bool JobInfoDisplayedInDSTCreationDialog { get; set; }

        [Browsable(false)]
        public bool InJobInformationPane
        {
            get { return _inJobInformationPane; }
        }

        [Category("TalmeRa")]
        [DisplayName("Location")]
        [ReadOnly(true)]
        public string LocationName
        {
            get { return _properties.LocationName; }
        }

        [Category("TalmeRa")]
        [DisplayName("Project")]
        [ReadOnly(true)]
        public string ProjectName
        {
            get { return _properties.ProjectName; }
        }

        [Category("TalmeRa")]
        [DisplayName("Builder")]
        [ReadOnly(true)]
        public string BuilderName
        {
            get { return _properties.BuilderName; }
        }

        [Category("TalmeRa")]
        [DisplayName("Dealer")]
        [ReadOnly(true)]
        public string DealerName
        {
            get { return _properties.DealerName; }
        }

        /// <summary>
        /// The ticket to choose; unless one was set, the job's ticket alone (none: an empty list).
        /// Setting it makes its chosen ticket the job's.
        /// </summary>
        [Category("TalmeRa")]
        [DisplayName("Design Service Ticket")]
        public BCCJobInformationPicker DesignServiceTicket
        {
            get
            {
                if (_designServiceTicket == null)
                {
                    _designServiceTicket = new BCCJobInformationPicker();
                    IDesignServiceTicketData ticket = _properties.DesignServiceTicket;
                    if (ticket != null)
                    {
                        _designServiceTicket.Contents.Add(new StringPickerNode(ticket.DisplayId, ticket));
                        _designServiceTicket.SelectString(ticket.DisplayId, false);
                    }
                }
                return _designServiceTicket;
            }
            set
            {
                _designServiceTicket = value;
                if (value != null && value.SelectedTicket != null)
                {
                    _properties.DesignServiceTicket = value.SelectedTicket;
                }
            }
        }

        /// <summary>
        /// The ticket's status as the service gave it.
        /// </summary>
        [Category("TalmeRa")]
        [DisplayName("Design Status")]
        [ReadOnly(true)]
        public string DesignStatus
        {
            get { return _properties.DesignServiceTicket != null ? _properties.DesignServiceTicket.DesignStatus : string.Empty; }
        }

        [Category("TalmeRa")]
        [DisplayName("Attach Job To Ticket")]
        public bool DesignTicketAttatchmentStatus
        {
            get { return _properties.DesignTicketAttatchmentStatus; }
            set { _properties.DesignTicketAttatchmentStatus = value; }
        }

        /// <summary>
        /// Choosing it asks the pane for a new ticket (shown in the job information pane only).
        /// </summary>
        [Category("TalmeRa")]
        [DisplayName("Create Design Service Ticket")]
        public bool DesignServiceTicketCreationInJobInfo
        {
            get { return _properties.DesignServiceTicketCreationInJobInfo; }
            set { _properties.DesignServiceTicketCreationInJobInfo = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }

    /// <summary>
    /// The TalmeRa values a job's drawings annotate: project, builder and the ticket's number.
    /// </summary>
    [Serializable]
    public class DisplayBCCAnnotationProperties : DisplayPropertiesBase, ICommonJobSettings
    {
        private readonly BCCJobInformationProperties _properties;

        public DisplayBCCAnnotationProperties() : this(new BCCJobInformationProperties())
        {
        }

        public DisplayBCCAnnotationProperties(BCCJobInformationProperties properties)
        {
            _properties = properties ?? throw new ArgumentNullException("properties");
        }

        [Browsable(false)]
        public BCCJobInformationProperties ContainedProperties
        {
            get { return _properties; }
        }

        [ReadOnly(true)]
        public string ProjectName
        {
            get { return _properties.ProjectName; }
        }

        [ReadOnly(true)]
        public string BuilderName
        {
            get { return _properties.BuilderName; }
        }

        [ReadOnly(true)]
        public string DesignServiceTicket
        {
            get { return _properties.DesignServiceTicket != null ? _properties.DesignServiceTicket.DisplayId : string.Empty; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
