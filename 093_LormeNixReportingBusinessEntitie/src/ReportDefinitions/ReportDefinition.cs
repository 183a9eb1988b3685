/*
 * Holds a report definition entity whose setters raise change notifications only when a value
 * really changes. It is built either from stored values through the full constructor or from XML
 * through LoadXml. Both paths turn settings strings into CriSettings and ReportSettings objects,
 * and SaveToXml writes them back with ToXml, so SaveToXml and LoadXml round-trip over the same
 * element names. LoadXml first resets most fields with Initialise and then reads child elements in
 * any order. If no HasPrerequisiteCommandSettings value was read, it derives one by scanning the
 * template XML.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Resources;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    /// <summary>
    /// Represents a definition for a report.
    /// </summary>
    [Serializable]
    public class ReportDefinition : BaseLormeNixOwnedEntity, ILocalizableEntity
    {
        private string _name;
        private string _description;
        private string _template;
        /// <summary>
        /// Kept in step with _sharedImage by the SharedImage setter, but SharedImageId can also
        /// change it on its own.
        /// </summary>
        private Guid? _sharedImageId;
        private Guid? _blockId;
        /// <summary>
        /// The SharedImage setter writes this object and updates _sharedImageId together, copying
        /// the image's Id or clearing it to null.
        /// </summary>
        [Associate("_sharedImageId", true)]
        private SharedImage _sharedImage;
        /// <summary>
        /// Stays null when the constructor gets a null or empty settings string, and SaveToXml then
        /// writes no CriSettings element.
        /// </summary>
        private CriSettings _customReportItemSettings;
        /// <summary>
        /// Same rule as the CRI settings: a null or empty string leaves this null and no
        /// ReportSettings element is written.
        /// </summary>
        private ReportSettings _reportSettings;
        /// <summary>
        /// Null means no type is set. SaveToXml writes an empty element for it, and LoadXml leaves
        /// it null when the text does not parse.
        /// </summary>
        private LormeNix.Reporting.ReportEngine.DataContext.DataContextType? _primaryRequiredDataContextType;
        private LormeNix.Reporting.ReportEngine.DataContext.DataContextType? _secondaryRequiredDataContextType;
        /// <summary>
        /// These flags are tri-state: null is kept apart from false and is passed to
        /// XmlHelper.WriteNullableBoolElement as is.
        /// </summary>
        private bool? _usesUnits;
        private bool? _usesLocalization;
        private bool? _hasSettings;
        private bool? _hasCriSettings;
        /// <summary>
        /// When LoadXml reads no usable value for this flag, it derives one by scanning the
        /// template; the result can still be null.
        /// </summary>
        private bool? _hasPrerequisiteCommandSettings;
        /// <summary>
        /// Written to XML only when not empty; Initialise resets it to String.Empty rather than
        /// null.
        /// </summary>
        private string _composerModel;
        private string _multiContext;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // String != compares by value, so assigning equal text raises no notification;
                // every other setter here uses the same check-then-notify pattern.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        public string Template
        {
            get { return _template; }
            set
            {
                if (_template != value)
                {
                    _template = value;
                    OnPropertyChanged("Template");
                }
            }
        }

        /// <summary>
        /// Gets or sets the shared image id.
        /// </summary>
        public Guid? SharedImageId
        {
            get { return _sharedImageId; }
            set
            {
                if (_sharedImageId != value)
                {
                    _sharedImageId = value;
                    OnPropertyChanged("SharedImageId");
                }
            }
        }
         
        public SharedImage SharedImage
        {
            get { return _sharedImage; }
            set
            {
                if (_sharedImage != value)
                {
                    _sharedImage = value;
                    // Right after this setter the id matches the image's Id, or is null when the
                    // image is null.
                    if (value != null)
                    {
                        _sharedImageId = value.Id;
                    }
                    else
                    {
                        _sharedImageId = null;
                    }
                    // Only "SharedImage" is announced here, even though _sharedImageId was changed
                    // as well.
                    OnPropertyChanged("SharedImage");
                }
            }
        }

        /// <summary>
        /// Gets or sets the block id.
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
        /// Gets or sets the CRI settings.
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
        /// Gets or sets the report settings.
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
        /// Gets or sets the primary required data context type.
        /// </summary>
        public LormeNix.Reporting.ReportEngine.DataContext.DataContextType? PrimaryRequiredDataContextType
        {
            get { return _primaryRequiredDataContextType; }
            set
            {
                if (_primaryRequiredDataContextType != value)
                {
                    _primaryRequiredDataContextType = value;
                    OnPropertyChanged("PrimaryRequiredDataContextType");
                }
            }
        }

        /// <summary>
        /// Gets or sets the secondary required data context type.
        /// </summary>
        public LormeNix.Reporting.ReportEngine.DataContext.DataContextType? SecondaryRequiredDataContextType
        {
            get { return _secondaryRequiredDataContextType; }
            set
            {
                if (_secondaryRequiredDataContextType != value)
                {
                    _secondaryRequiredDataContextType = value;
                    OnPropertyChanged("SecondaryRequiredDataContextType");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the report uses units.
        /// </summary>
        public bool? UsesUnits
        {
            get { return _usesUnits; }
            set
            {
                if (_usesUnits != value)
                {
                    _usesUnits = value;
                    OnPropertyChanged("UsesUnits");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the report uses localization.
        /// </summary>
        public bool? UsesLocalization
        {
            get { return _usesLocalization; }
            set
            {
                if (_usesLocalization != value)
                {
                    _usesLocalization = value;
                    OnPropertyChanged("UsesLocalization");
                }
            }
        }

        public bool? HasSettings
        {
            get { return _hasSettings; }
            set
            {
                if (_hasSettings != value)
                {
                    _hasSettings = value;
                    OnPropertyChanged("HasSettings");
                }
            }
        }

        public bool? HasCriSettings
        {
            get { return _hasCriSettings; }
            set
            {
                if (_hasCriSettings != value)
                {
                    _hasCriSettings = value;
                    OnPropertyChanged("HasCriSettings");
                }
            }
        }

        public bool? HasPrerequisiteCommandSettings
        {
            get
            {
                return _hasPrerequisiteCommandSettings;
            }
            set
            {
                if (_hasPrerequisiteCommandSettings != value)
                {
                    _hasPrerequisiteCommandSettings = value;
                    OnPropertyChanged("HasPrerequisiteCommandSettings");
                }
            }
        }

        public string ComposerModel
        {
            get
            {
                return _composerModel;
            }
            set
            {
                if (_composerModel != value)
                {
                    _composerModel = value;
                    OnPropertyChanged("ComposerModel");
                }
            }
        }

        public string MultiContext
        {
            get
            {
                return _multiContext;
            }
            set
            {
                if(_multiContext != value)
                {
                    _multiContext = value;
                    OnPropertyChanged("MultiContext");
                }
            }
        }

        // This property is now obsolete for any report models.
        public byte[] ObsoleteTemplate
        {
            get
            {
                return _obsoleteTemplate;
            }
            set
            {
                // Arrays compare by reference, so assigning a new array with the same bytes still
                // counts as a change and raises the notification.
                if (_obsoleteTemplate != value)
                {
                    _obsoleteTemplate = value;
                    OnPropertyChanged("ObsoleteTemplate");
                }
            }
        }
        private byte[] _obsoleteTemplate;

        /// <summary>
        /// The localization key is the entity's own Id, so it needs no separate field.
        /// </summary>
        public Guid LocalizationId
        {
            get { return Id; }
        }

        /// <summary>
        /// [NonSerialized] keeps the localized name out of binary serialization of this entity, so
        /// a deserialized copy holds null here.
        /// </summary>
        [NonSerialized]
        private string _uiName;
        public string UiName
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, _name); }
            // Passes OnPropertyChanged and the property name along with a ref to the backing
            // field, so the update and any notification happen inside the helper.
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); }
        }

        [NonSerialized]
        private string _uiDescription;
        public string UiDescription
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiDescription, _description); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiDescription), ref _uiDescription, value); }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReportDefinition() : base()
        {
        }

        /// <summary>
        /// Constructs the object supplying all values.
        /// </summary>
        public ReportDefinition(Guid id, string name, string description, string template, Guid? sharedImageId,
            Guid? blockId, System.Data.SqlTypes.SqlBinary timestamp, string criSettings, LormeNix.Reporting.ReportEngine.DataContext.DataContextType? primaryRequiredDataContextType, LormeNix.Reporting.ReportEngine.DataContext.DataContextType? secondaryRequiredDataContextType,
            string reportSettings, bool isUserDefined, bool isActive, bool? usesUnits, bool? usesLocalization, bool? hasSettings, bool? hasCriSettings, bool? hasPrerequisiteCommandSettings, 
            string composerModel, string multiContext)
            : base(id, isUserDefined, isActive)
        {
            _name = name;
            _description = description;
            _template = template;
            _sharedImageId = sharedImageId;
            _blockId = blockId;
            // Set through the inherited property rather than a field of this class.
            TimeStamp = timestamp;
            // A null or empty settings string leaves the field null instead of building a settings
            // object from nothing.
            if (!String.IsNullOrEmpty(criSettings))
            {
                _customReportItemSettings = new CriSettings(criSettings);
            }
            if (!String.IsNullOrEmpty(reportSettings))
            {
                _reportSettings = new ReportSettings(reportSettings);
            }
            _primaryRequiredDataContextType = primaryRequiredDataContextType;
            _secondaryRequiredDataContextType = secondaryRequiredDataContextType;
            _usesUnits = usesUnits;
            _usesLocalization = usesLocalization;
            _hasSettings = hasSettings;
            _hasCriSettings = hasCriSettings;
            _hasPrerequisiteCommandSettings = hasPrerequisiteCommandSettings;
            _composerModel = composerModel;
            _multiContext = multiContext;
            _obsoleteTemplate = null; // This property is now obsolete for any report models.
        }

        /// <summary>
        /// Gets or sets the entity display name.
        /// </summary>
        public override string EntityDisplayName
        {
            // Both directions go through Name, so setting the display name raises the "Name"
            // notification.
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// Writes out the settings to xml.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>        
        public override void SaveToXml(XmlWriter writer)
        {
            // Element names written here match the cases in LoadXml; an element added here needs a
            // matching case there to survive a round trip.
            writer.WriteStartElement("ReportDefinition");
            writer.WriteElementString("Id", Id.ToString());
            writer.WriteElementString("Name", Name);
            writer.WriteElementString("Description", Description);
            XmlHelper.WriteNullableGuidElement(writer, "SharedImageId", SharedImageId);
            // A null BlockId gives an empty string from Nullable.ToString, so the element is still
            // written.
            writer.WriteElementString("BlockId", BlockId.ToString());
            // bool.ToString writes "True" or "False", which bool.TryParse in LoadXml reads back.
            writer.WriteElementString("IsUserDefined", IsUserDefined.ToString());
            writer.WriteElementString("IsActive", IsActive.ToString());
            writer.WriteElementString("Template", Template);
            if (CustomReportItemSettings != null)
            {
                // The settings XML is written as escaped text content, so LoadXml gets the same
                // string back from InnerText.
                writer.WriteElementString("CriSettings", CustomReportItemSettings.ToXml());
            }
            if (ReportSettings != null)
            {
                writer.WriteElementString("ReportSettings", ReportSettings.ToXml());
            }

            // A set value is written as its enum name, which Enum.TryParse in LoadXml accepts; a
            // null value gives an empty string.
            writer.WriteElementString("PrimaryRequiredDataContextType", PrimaryRequiredDataContextType.HasValue ? PrimaryRequiredDataContextType.ToString() : String.Empty);
            writer.WriteElementString("SecondaryRequiredDataContextType", SecondaryRequiredDataContextType.HasValue ? SecondaryRequiredDataContextType.ToString() : String.Empty);

            XmlHelper.WriteNullableBoolElement(writer, "UsesUnits", UsesUnits);
            XmlHelper.WriteNullableBoolElement(writer, "UsesLocalization", UsesLocalization);
            XmlHelper.WriteNullableBoolElement(writer, "HasSettings", HasSettings);
            XmlHelper.WriteNullableBoolElement(writer, "HasCriSettings", HasCriSettings);

            XmlHelper.WriteNullableBoolElement(writer, "HasPrerequisiteCommandSettings", HasPrerequisiteCommandSettings);
            // Null or empty values produce no element, and LoadXml then leaves the field at the
            // String.Empty set by Initialise.
            if (!string.IsNullOrEmpty(ComposerModel)) writer.WriteElementString("ComposerModel", ComposerModel);
            if (!string.IsNullOrEmpty(MultiContext)) writer.WriteElementString("MultiContext", MultiContext);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads in an xml representation of an Entity
        /// </summary>
        /// <param name="node">The node containing the xml representation fo the entity.</param>
        /// <returns>Whether the Entity was restored successfully</returns>
        public override bool LoadXml(XmlNode node)
        {
            // All fields are reset first so values from an earlier load cannot survive when
            // elements are missing. _obsoleteTemplate is not reset here.
            Initialise();

            // Anything other than an XmlElement named ReportDefinition returns false, with the
            // fields already reset by Initialise.
            if ((node != null) && (node is XmlElement) && (node.LocalName == "ReportDefinition"))
            {
                // Stays Guid.Empty if no Id element is read or its text fails to parse. The method
                // then returns false, even though the other fields were loaded.
                Guid id = Guid.Empty;
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    // Self-closing elements such as <Name/> are skipped, so their fields keep the
                    // defaults from Initialise; element names without a case are ignored by the
                    // switch.
                    if ((childNode is XmlElement) && !((XmlElement)childNode).IsEmpty)
                    {
                        switch (childNode.LocalName)
                        {
                            case "Id":
                                // TryParse sets id to Guid.Empty on failure instead of throwing.
                                Guid.TryParse(childNode.InnerText, out id);
                                break;
                            case "Name":
                                _name = childNode.InnerText;
                                break;
                            case "Description":
                                _description = childNode.InnerText;
                                break;
                            case "SharedImageId":
                                // Unlike the Id case, the Guid constructor throws FormatException
                                // on text that is not a Guid, and that exception leaves this
                                // method.
                                _sharedImageId = new Guid(childNode.InnerText);
                                break;
                            case "BlockId":
                                _blockId = new Guid(childNode.InnerText);
                                break;
                            case "IsUserDefined":
                                // Text that does not parse leaves IsUserDefined at true from
                                // Initialise; parsing ignores case, so "True" and "true" both
                                // work.
                                if (!bool.TryParse(childNode.InnerText, out bool isUserDefined))
                                    break;
                                IsUserDefined = isUserDefined;
                                break;
                            case "IsActive":
                                if (!bool.TryParse(childNode.InnerText, out bool isActive))
                                    break;
                                IsActive = isActive;
                                break;
                            case "Template":
                                _template = childNode.InnerText;
                                break;
                            case "CriSettings":
                                _customReportItemSettings = new CriSettings(childNode.InnerText);
                                break;
                            case "ReportSettings":
                                _reportSettings = new ReportSettings(childNode.InnerText);
                                break;
                            case "PrimaryRequiredDataContextType":
                                // Enum.TryParse also accepts numeric text; on failure the field
                                // stays null from Initialise.
                                if (!Enum.TryParse(childNode.InnerText, out LormeNix.Reporting.ReportEngine.DataContext.DataContextType primaryContextType))
                                    break;
                                _primaryRequiredDataContextType = primaryContextType;
                                break;
                            case "SecondaryRequiredDataContextType":
                                if (!Enum.TryParse(childNode.InnerText, out LormeNix.Reporting.ReportEngine.DataContext.DataContextType secondaryContextType))
                                    break;
                                _secondaryRequiredDataContextType = secondaryContextType;
                                break;
                            case "UsesUnits":
                                if (!bool.TryParse(childNode.InnerText, out bool usesUnits))
                                    break;
                                _usesUnits = usesUnits;
                                break;
                            case "UsesLocalization":
                                if (!bool.TryParse(childNode.InnerText, out bool usesLocalization))
                                    break;
                                _usesLocalization = usesLocalization;
                                break;
                            case "HasSettings":
                                if (!bool.TryParse(childNode.InnerText, out bool hasSettings))
                                    break;
                                _hasSettings = hasSettings;
                                break;
                            case "HasCriSettings":
                                if (!bool.TryParse(childNode.InnerText, out bool hasCriSettings))
                                    break;
                                _hasCriSettings = hasCriSettings;
                                break;
                            case "HasPrerequisiteCommandSettings":
                                if (!bool.TryParse(childNode.InnerText, out bool hasPrerequisiteCommandSettings))
                                    break;
                                // Once a value is read here, LoadXml does not scan the template
                                // for this flag.
                                _hasPrerequisiteCommandSettings = hasPrerequisiteCommandSettings;
                                break;
                            case "ComposerModel":
                                _composerModel = childNode.InnerText;
                                break;
                            case "MultiContext":
                                _multiContext = childNode.InnerText;
                                break;
                        }
                    }
                }

                // Runs after the loop, so the template has been read whatever the element order; a
                // file without this element gets the value derived from the template.
                if (!_hasPrerequisiteCommandSettings.HasValue)
                {
                    _hasPrerequisiteCommandSettings = ContainsPrerequisiteCommandWithSettings();
                }

                // Only a non-empty id is stored in _id. An invalid id returns false, but the other
                // fields keep what was read.
                if (id != Guid.Empty)
                {
                    _id = id;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets all private fields to default values.
        /// </summary>
        private void Initialise()
        {
            // Strings reset to String.Empty rather than null, while the nullable fields go back to
            // null to mean not set.
            _name = String.Empty;
            _description = String.Empty;
            _template = String.Empty;
            _sharedImageId = null;
            // The image object is cleared along with its id, so no old image stays attached to a
            // newly loaded id.
            _sharedImage = null;
            _customReportItemSettings = null;
            _reportSettings = null;
            _primaryRequiredDataContextType = null;
            _secondaryRequiredDataContextType = null;
            _usesLocalization = null;
            _usesUnits = null;
            _hasCriSettings = null;
            _hasSettings = null;
            _hasPrerequisiteCommandSettings = null;
            _composerModel = String.Empty;
            _multiContext = String.Empty;
            _blockId = null;
            // IsUserDefined and IsActive default to true and are set through their inherited
            // properties.
            IsUserDefined = true;
            IsActive = true;
        }

        /// <summary>
        /// Looks in the template for LormeNixExtensions, then ReportPrerequisiteCommand, then
        /// CommandUsesSettings, each searched forward in document order. Returns that bool, or null
        /// if any step fails or the template is null.
        /// </summary>
        private bool? ContainsPrerequisiteCommandWithSettings()
        {
            bool? result = null;

            // With no template there is nothing to scan, so null is returned.
            if (_template == null)
                return result;

            XmlReader templateReader = XmlHelper.ReadXmlString(_template);

            try
            {
                // The && chain stops at the first step that returns false, leaving result null.
                if (XmlHelper.GetNextNamedElement(templateReader, "LormeNixExtensions") &&
                    XmlHelper.GetNextNamedElement(templateReader, "ReportPrerequisiteCommand") &&
                    XmlHelper.GetNextNamedElement(templateReader, "CommandUsesSettings") &&
                    XmlHelper.TryReadBool(templateReader, out bool hasSettings))
                {
                    // Example: LormeNixExtensions holds ReportPrerequisiteCommand, which holds
                    // CommandUsesSettings whose value TryReadBool reads as true; that gives true.
                    // If CommandUsesSettings is missing, null comes back and LoadXml keeps the
                    // flag null.
                    result = hasSettings;
                }
            }
            finally
            {
                // The reader is released here even when the search throws.
                templateReader.Dispose();
            }
            return result;
        }
    }
}
