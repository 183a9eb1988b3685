using System;
using System.Data.SqlTypes;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// Represents an output report, which includes a report definition and a delivery definition.
    /// </summary>
    [Serializable]
    public class OutputReport : CacheableDataMoverEntity
    {
        public const string OutputReportTagName = 
            "OutputReport";

        private Guid? _deliveryDefinitionId;
        private DeliveryDefinition _deliveryDefinition;

        private Guid _reportDefinitionId;
 
        /// <summary>
        /// This links the report definition to _reportDefinitionId for the base entity's
        /// association handling.
        /// </summary>
        [Associate("_reportDefinitionId", true)]
        private ReportDefinition _reportDefinition;

        private Guid _outputSchemeId;
        private int? _sequence;
        private Guid? _blockId;

        private CriSettings _customReportItemSettings;

        private ReportSettings _reportSettings;

        /// <summary>
        /// This is marked ClientOnly and is set only through the override methods below.
        /// </summary>
        [ClientOnly]
        [Associate(true)]
        private DeliveryDefinition _overriddenDeliveryDefinition;

        /// <summary>
        /// The prerequisite command fields are also ClientOnly. They are not written by SaveToXml,
        /// and LoadXml neither reads nor resets them.
        /// </summary>
        [ClientOnly]
        private Guid _prerequisiteCommandId;
        
        [ClientOnly]
        private string _prerequisiteCommandConfiguration;

        /// <summary>
        /// Gets or sets the identifier of the associated delivery definition.
        /// </summary>
        /// <remarks>
        /// Must be paired to either a valid <c>GUID</c> or <c>null</c> for a valid relation to a <see
        /// cref="DeliveryDefinition"/>.
        /// </remarks>
        public Guid? DeliveryDefinitionId
        {
            get
            {
                return _deliveryDefinitionId;
            }
            set
            {
                // Setting only the id does not clear or check the cached DeliveryDefinition, so
                // the two can differ until the entity is set again.
                if (_deliveryDefinitionId != value)
                {
                    _deliveryDefinitionId = value;
                    OnPropertyChanged("DeliveryDefinitionId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the associated delivery definition.
        /// </summary>
        public DeliveryDefinition DeliveryDefinition
        {
            get
            {
                return _deliveryDefinition;
            }
            set
            {
                if (!ReferenceEquals(_deliveryDefinition, value))
                {
                    _deliveryDefinition = value;

                    // Setting the entity keeps DeliveryDefinitionId in step with it. Only the
                    // DeliveryDefinition change is raised, not a separate DeliveryDefinitionId
                    // change.
                    if (value == null)
                        _deliveryDefinitionId = null;
                    else
                        _deliveryDefinitionId = value.Id;

                    OnPropertyChanged("DeliveryDefinition");
                }
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the associated report definition.
        /// </summary>
        public Guid ReportDefinitionId
        {
            get { return _reportDefinitionId; }
            set
            {
                if (_reportDefinitionId != value)
                {
                    _reportDefinitionId = value;
                    OnPropertyChanged("ReportDefinitionId");
                }
            }
        }

        /// <summary>
        /// Gets or set the report definition.
        /// </summary>
        public ReportDefinition ReportDefinition
        {
            get { return _reportDefinition; }
            set
            {
                if (!ReferenceEquals(_reportDefinition, value))
                {
                    _reportDefinition = value;

                    // Clearing the report definition resets the id to Guid.Empty, because this id
                    // is not nullable.
                    if (value != null)
                        _reportDefinitionId = value.Id;
                    else
                        _reportDefinitionId = Guid.Empty;

                    OnPropertyChanged("ReportDefinition");
                }
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the associated output scheme.
        /// </summary>
        public Guid OutputSchemeId
        {
            get { return _outputSchemeId; }
            set
            {
                if (_outputSchemeId != value)
                {
                    _outputSchemeId = value;
                    OnPropertyChanged("OutputSchemeId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the output sequence where the output reports are generated and executed.
        /// <remarks>This is populated when the <see cref="OutputReport"/> was retrieved from the target <see cref="OutputScheme"/>. </remarks>
        /// </summary>
        public int? Sequence
        {
            get { return _sequence; }
            set
            {
                if (_sequence != value)
                {
                    _sequence = value;
                    OnPropertyChanged("Sequence");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Block id the output report is belonged to.
        /// </summary>
        public Guid? BlockId
        {
            get { return _blockId; }
            set
            {
                if (_blockId != value)
                {
                    _blockId = value;
                    OnPropertyChanged("BlockId");
                }
            }
        }

        /// <summary>
        /// Gets the current overridden delivery definition.
        /// </summary>
        public DeliveryDefinition OverriddenDeliveryDefinition
        {
            get { return _overriddenDeliveryDefinition; }
            private set
            {
                if (!ReferenceEquals(_overriddenDeliveryDefinition, value))
                {
                    _overriddenDeliveryDefinition = value;
                    OnPropertyChanged("OverriddenDeliveryDefinition");
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom report item settings of the associated report definition.
        /// </summary>
        public CriSettings CustomReportItemSettings
        {
            get { return _customReportItemSettings; }
            set
            {
                if (_customReportItemSettings != value)
                {
                    _customReportItemSettings = value;
                    OnPropertyChanged("CustomReportItemSettings");
                }
            }
        }

        /// <summary>
        /// Gets or sets the report settings of the associated report definition.
        /// </summary>
        public ReportSettings ReportSettings
        {
            get { return _reportSettings; }
            set
            {
                if (_reportSettings != value)
                {
                    _reportSettings = value;
                    OnPropertyChanged("ReportSettings");
                }
            }
        }

        /// <summary>
        /// Gets or sets Id of associated command to execute before the report generation.
        /// </summary>
        public Guid PrerequisiteCommandId
        {
            get
            {
                return _prerequisiteCommandId;
            }
            set
            {
                if (_prerequisiteCommandId != value)
                {
                    _prerequisiteCommandId = value;
                    OnPropertyChanged("PrerequisiteCommandId");
                }
            }
        }

        /// <summary>
        /// Gets or sets prerequisite command XML configuration.
        /// </summary>
        public string PrerequisiteCommandConfiguration
        {
            get
            {
                return _prerequisiteCommandConfiguration;
            }
            set
            {
                if (_prerequisiteCommandConfiguration != value)
                {
                    _prerequisiteCommandConfiguration = value;
                    OnPropertyChanged("PrerequisiteCommandConfiguration");
                }
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OutputReport()
        { }

        /// <summary>
        /// Initializes a new instance of <see cref="OutputReport"/>.
        /// </summary>
        /// <param name="id">The Id of the output report.</param>
        /// <param name="outputSchemeId">The associated output scheme Id.</param>
        /// <param name="reportDefinitionId">The associated report defintion Id.</param>
        /// <param name="sequence">The sequence number of the output report.</param>
        /// <param name="blockId">The Block Id of the output report.</param>
        /// <param name="timestamp">The timestamp of the output report.</param>
        /// <param name="criSettings">The individual output report's Custom Report Item settings.</param>
        /// <param name="reportSettings">The individual output report's Report settings.</param>
        public OutputReport(Guid id, Guid outputSchemeId, Guid reportDefinitionId, int? sequence, Guid? blockId,
            SqlBinary timestamp, string criSettings, string reportSettings): base(id)
        {
            _outputSchemeId = outputSchemeId;
            _reportDefinitionId = reportDefinitionId;
            _sequence = sequence;
            _blockId = blockId;
            // A null database timestamp leaves the base TimeStamp unchanged.
            if (!timestamp.IsNull)
                TimeStamp = timestamp;

            // Null or empty settings text leaves the settings null instead of building an empty
            // settings object.
            if (!string.IsNullOrEmpty(criSettings))
                _customReportItemSettings = new CriSettings(criSettings);

            if (!string.IsNullOrEmpty(reportSettings))
                _reportSettings = new ReportSettings(reportSettings);
        }

        /// <summary>
        /// Checks if the output report is a dummy object.
        /// </summary>
        /// <returns>True, if Id of the output report is Guid.Empty.</returns>
        public bool IsDummy()
        {
            // Only the Id decides this. A report built with the default constructor counts as a
            // dummy until an Id is assigned or loaded.
            return _id == Guid.Empty;
        }

        /// <summary>
        /// Initializes the overriden delivery definition by copying the values of the delivery definition of the associated report.
        /// </summary>
        public void InitializeOverridenDeliveryDefinition()
        {
            // With no delivery definition, any earlier override is dropped, so Apply later does
            // nothing.
            if(_deliveryDefinition != null)
                OverriddenDeliveryDefinition = _deliveryDefinition.CreateOverrideCopy();
            else
            {
                OverriddenDeliveryDefinition = null;
            }
        }

        public void ClearOverriddenDeliveryDefinition()
        {
            OverriddenDeliveryDefinition = null;
        }

        public void ReplaceOverriddenDeliveryDefinition(DeliveryDefinition newDeliveryDefinition)
        {
            if(newDeliveryDefinition == null)
                OverriddenDeliveryDefinition = null;
            else
            {
                // A copy is stored, not the passed instance, so edits to the override do not reach
                // the caller's object.
                OverriddenDeliveryDefinition = newDeliveryDefinition.CreateOverrideCopy();
            }
        }

        /// <summary>
        /// Applies the changes made to the overriden delivery definition to the output report.
        /// </summary>
        public void ApplyOverriddenDeliveryDefinition()
        {
            // The override is copied back onto the current delivery definition and the result
            // replaces it through the setter. That setter also refreshes DeliveryDefinitionId and
            // raises a change. Nothing is applied when no delivery definition is present.
            // InitializeOverridenDeliveryDefinition sets up that pairing.
            if(_overriddenDeliveryDefinition != null && _deliveryDefinition != null)
                DeliveryDefinition = _deliveryDefinition.CopyDefinitionData(_overriddenDeliveryDefinition);
        }

        public static int Compare(OutputReport outputRpt1, OutputReport outputRpt2)
        {
            // Null entries sort after every non-null entry, and two nulls are equal.
            if (outputRpt1 == null && outputRpt2 == null)
                return 0;
            if (outputRpt2 == null)
                return -1;
            if (outputRpt1 == null)
                return 1;
            // Only when both have a sequence is the difference returned, so a sorted list keeps
            // numbered reports in ascending order. Very large opposite-signed sequences could
            // overflow the subtraction, so they should stay small, like run positions. For
            // example, 3 and 7 give -4, putting the report with sequence 3 first.
            if (outputRpt1.Sequence.HasValue && outputRpt2.Sequence.HasValue)
                return outputRpt1.Sequence.Value - outputRpt2.Sequence.Value;
            // A report with a sequence sorts before one without, so unsequenced reports go to the
            // end. Two reports with no sequence compare as equal.
            if (outputRpt2.Sequence.HasValue)
                return 1;
            if (outputRpt1.Sequence.HasValue)
                return -1;
            return 0;
        }

        public override bool Equals(object obj)
        {
            OutputReport rpt = obj as OutputReport;
            if (rpt != null)
            {
                //We only check values, as this might be called after cloning, or during async load.
                if ( (Id == rpt.Id) && (_outputSchemeId == rpt._outputSchemeId) && (_sequence == rpt._sequence)
                        && (_blockId == rpt._blockId) && (_customReportItemSettings == rpt._customReportItemSettings)
                        && (_prerequisiteCommandId == rpt._prerequisiteCommandId)
                        && (_prerequisiteCommandConfiguration == rpt._prerequisiteCommandConfiguration))
                {
                    //But we also want to compare the associated entities
                    return Equals(_reportDefinition, rpt._reportDefinition)
                        && Equals(_deliveryDefinition, rpt._deliveryDefinition)
                        && Equals(_overriddenDeliveryDefinition, rpt._overriddenDeliveryDefinition);
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashing on Id alone stays consistent with Equals, because equal reports must share
            // an Id. Changing the Id while the report sits in a hash-based collection would lose
            // track of it there.
            return Id.GetHashCode();
        }

        public override void SaveToXml(XmlWriter writer)
        {
            if (writer != null)
            {
                writer.WriteStartElement(OutputReportTagName);
                XmlHelper.WriteGuidElement(writer, "Id", Id);
                XmlHelper.WriteNullableGuidElement(writer, "DeliveryDefinitionId", DeliveryDefinitionId);
                XmlHelper.WriteGuidElement(writer, "ReportDefinitionId", ReportDefinitionId);
                XmlHelper.WriteGuidElement(writer, "OutputSchemeId", OutputSchemeId);
                XmlHelper.WriteNullableIntElement(writer, "Sequence", Sequence);
                // A null BlockId writes an empty element, which LoadXml skips, so the round trip
                // keeps it null.
                writer.WriteElementString("BlockId", BlockId.ToString());
                if (CustomReportItemSettings != null)
                    writer.WriteElementString("CriSettings", CustomReportItemSettings.ToXml());
                if (ReportSettings != null)
                    writer.WriteElementString("ReportSettings", ReportSettings.ToXml());
                writer.WriteEndElement();
            }
        }

        public override bool LoadXml(XmlNode node)
        {
            // Resetting first means a failed or partial load never leaves values from an earlier
            // state. Sequence becomes 0 rather than null, so a loaded report with no Sequence
            // element is still sorted as sequenced.
            Initialise();

            if (node != null)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.LocalName == OutputReportTagName)
                {
                    Guid id = Guid.Empty;
                    XmlNode child = element.FirstChild;
                    while (child != null)
                    {
                        XmlElement childElement = child as XmlElement;
                        // Empty elements are skipped, so an empty DeliveryDefinitionId or BlockId
                        // leaves the field null after Initialise.
                        if (childElement != null && !childElement.IsEmpty)
                        {
                            switch (childElement.LocalName)
                            {
                                case "Id":
                                    // The Id uses TryParse, so an unreadable Id gives Guid.Empty
                                    // and makes the load return false. The other Guid fields use
                                    // the constructor and throw on malformed text.
                                    Guid.TryParse(childElement.InnerText, out id);
                                    break;
                                case "DeliveryDefinitionId":
                                    _deliveryDefinitionId = new Guid(childElement.InnerText);
                                    break;
                                case "OutputSchemeId":
                                    _outputSchemeId = new Guid(childElement.InnerText);
                                    break;
                                case "ReportDefinitionId":
                                    _reportDefinitionId = new Guid(childElement.InnerText);
                                    break;
                                case "Sequence":
                                    int seq;
                                    if(int.TryParse(childElement.InnerText, out seq))
                                        _sequence = seq;
                                    break;
                                case "BlockId":
                                    _blockId = new Guid(childElement.InnerText);
                                    break;
                                case "CriSettings":
                                    _customReportItemSettings = new CriSettings(childElement.InnerText);
                                    break;
                                case "ReportSettings":
                                    _reportSettings = new ReportSettings(childElement.InnerText);
                                    break;
                            }
                        }
                        child = child.NextSibling;
                    }

                    //we never cared about the linked Business Entities.
                    if (id != Guid.Empty)
                    {
                        _id = id;
                        return true;
                    }
                }
            }
            return false;
        }

        private void Initialise()
        {
            _sequence = 0;
            _outputSchemeId = Guid.Empty;
            _reportDefinitionId = Guid.Empty;
            _reportDefinition = null;
            _deliveryDefinitionId = null;
            _deliveryDefinition = null;
            _customReportItemSettings = null;
            _reportSettings = null;
            _blockId = null;
        }
    }
}
