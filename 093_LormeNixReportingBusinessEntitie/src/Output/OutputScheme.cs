using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// A series of outputs for a delivery.
    /// </summary>
    /// <remarks>
    /// For each delivery, you may specify an output series.
    /// This will influence the output of a report a report designer has made.
    /// This ofter entails printing one report multiple times or combining report in one output.
    /// </remarks>
    [Serializable]
    public class OutputScheme : BaseLormeNixOwnedEntity, ILocalizableEntity
    {
        //XML tagname
        public const string OutputSchemeTagName = "OutputScheme";

        /// <summary>
        /// Our title
        /// </summary>
        private string _name;
        /// <summary>
        /// Our description
        /// </summary>
        private string _description;
        /// <summary>
        /// Identifies our <see cref="SharedImage"/>
        /// </summary>
        private Guid? _sharedImageId;
        /// <summary>
        /// Our <see cref="SharedImage"/>
        /// </summary>
        [Associate("_sharedImageId", true)]
        private SharedImage _sharedImage;
        /// <summary>
        /// Flag whether output reports should override the secondary output
        /// </summary>
        private bool _suppressSecondaryContext;
        /// <summary>
        /// Flag whether output should be watermarked
        /// </summary>
        private bool _watermarked;
        /// <summary>
        /// Our watermark template
        /// </summary>
        private string _defaultWatermark;
        /// <summary>
        /// Flag whether we have to ask for the first page number
        /// </summary>
        private bool _promptFirstPageNumber;
        /// <summary>
        /// Flag whether printer setting in our reports should override the User printer setting
        /// </summary>
        private bool _mergePrinterSettings;
        /// <summary>
        /// Identifies our <see cref="DeliveryDefinition"/>
        /// </summary>
        private Guid? _deliveryDefinitionId;
        /// <summary>
        /// Our <see cref="DeliveryDefinition"/>
        /// </summary>
        private DeliveryDefinition _deliveryDefinition;
        /// <summary>
        /// Our bandreport definitions
        /// </summary>
        private EntityCollection<OutputReport> _outputReports;
        /// <summary>
        /// Help field with readonly wrapper
        /// </summary>
        [NonSerialized]
        [ClientOnly]
        private ReadOnlyObservableCollection<OutputReport> _readOnlyOutputReports;
        /// <summary>
        /// The block we belong to. Null for user defined items
        /// </summary>
        private Guid? _blockId;
        /// <summary>
        /// Our delivery definition overridden with default settings
        /// </summary>
        [ClientOnly]
        [Associate(true)]
        private DeliveryDefinition _overriddenDeliveryDefinition;
        /// <summary>
        /// Tracks whether the collation object has been set.
        /// </summary>
        /// <remarks>Not persisted since it is a local setting.</remarks>
        [NonSerialized]
        private bool _collationFlowObjectSet;
        /// <summary>
        /// Gets/sets the collation flow object.
        /// </summary>
        private CollationFlow _collationFlow;
        /// <summary>
        /// Gets/sets the collation flow XML.
        /// </summary>
        private string _collationFlowXml;
        /// <summary>
        /// Gets/sets the binary representation of the Collation Flow.
        /// </summary>
        /// <remarks>Only used to load from disk, the CollationFlowXml fields is used to persist.</remarks>
        private byte[] _obsoleteCollationFlow;
        /// <summary>
        /// Gets our UI name
        /// </summary>
        [NonSerialized]
        private string _uiName;
        /// <summary>
        /// Gets our UI description
        /// </summary>
        [NonSerialized]
        private string _uiDescription;

        /// <summary>
        /// Gets/sets our name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets/sets our description.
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
        /// Gets/sets the <see cref="SharedImage"/> id of our shared image.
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

        /// <summary>
        /// Gets/sets our <see cref="SharedImage"/>.
        /// </summary>
        /// <remarks>
        /// The image is mainly used for HCL-UI purpose.
        /// </remarks>
        public SharedImage SharedImage
        {
            get { return _sharedImage; }
            set
            {
                if (_sharedImage != value)
                {
                    _sharedImage = value;
                    if (value != null)
                        _sharedImageId = value.Id;
                    else
                        _sharedImageId = null;
                    OnPropertyChanged("SharedImage");
                }
            }
        }

        /// <summary>
        /// Gets/sets whether secondary context should be suppressed when this output series is in use.
        /// </summary>
        public bool SuppressSecondaryContext
        {
            get { return _suppressSecondaryContext; }
            set
            {
                if (_suppressSecondaryContext != value)
                {
                    _suppressSecondaryContext = value;
                    OnPropertyChanged("SuppressSecondaryContext");
                }
            }
        }

        /// <summary>
        /// Gets/sets whether report should be watermarked
        /// </summary>
        public bool Watermarked
        {
            get { return _watermarked; }
            set
            {
                if (_watermarked != value)
                {
                    _watermarked = value;
                    OnPropertyChanged("Watermarked");
                }
            }
        }

        /// <summary>
        /// Gets/sets our watermark template
        /// </summary>
        public string DefaultWatermark
        {
            get { return _defaultWatermark; }
            set
            {
                if (_defaultWatermark != value)
                {
                    _defaultWatermark = value;
                    OnPropertyChanged("DefaultWatermark");
                }
            }
        }

        /// <summary>
        /// Gets/sets whether we have to ask our first pagenumber
        /// </summary>
        public bool PromptFirstPageNumber
        {
            get { return _promptFirstPageNumber; }
            set
            {
                if (_promptFirstPageNumber != value)
                {
                    _promptFirstPageNumber = value;
                    OnPropertyChanged("PromptFirstPageNumber");
                }
            }
        }

        /// <summary>
        /// Gets/sets the <see cref="DeliveryDefinition"/> Id of our delivery definition.
        /// </summary>
        public Guid? DeliveryDefinitionId
        {
            get { return _deliveryDefinitionId; }
            set
            {
                if (_deliveryDefinitionId != value)
                {
                    _deliveryDefinitionId = value;
                    OnPropertyChanged("DeliveryDefinitionId");
                }
            }
        }

        /// <summary>
        /// Gets/sets the <see cref="DeliveryDefinition"/> .
        /// </summary>
        public DeliveryDefinition DeliveryDefinition
        {
            get { return _deliveryDefinition; }
            set
            {
                if (_deliveryDefinition != value)
                {
                    _deliveryDefinition = value;
                    if (value == null)
                        _deliveryDefinitionId = null;
                    else _deliveryDefinitionId = value.Id;
                    OnPropertyChanged("DeliveryDefinition");
                }
            }
        }

        /// <summary>
        /// Gets our bandreport definitions
        /// </summary>
        public IReadOnlyList<OutputReport> OutputReports
        {
            get
            {
                return CollectionHelper.LazyCreateReadOnlyObservableCollection(_outputReports, ref _readOnlyOutputReports);
            }
        }

        /// <summary>
        /// Gets a list of the output reports sorted according to their sequence number.
        /// </summary>
        /// <remarks>
        /// This is a newly created list so the items aren't the actual items in this OutputScheme object.  This means
        /// that modifying the list does not change the OutputScheme.
        /// </remarks>
        public IReadOnlyList<OutputReport> SortedOutputReports
        {
            get
            {
                List<OutputReport> sortedList = new List<OutputReport>();
                sortedList.AddRange(_outputReports);

                sortedList.Sort(OutputReport.Compare);

                ReadOnlyObservableCollection<OutputReport> readOnlyCollection = new ReadOnlyObservableCollection<OutputReport>(
                    new EntityCollection<OutputReport>(sortedList));

                return readOnlyCollection;
            }
        }

        /// <summary>
        /// Gets/sets the id of the block we belong to. Null for non-block items.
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
        /// Gets/sets our <see cref="DeliveryDefinition"/> overridden with default settings.
        /// This one is useful to show default deliverydefinition values when settings overrides in our UI.
        /// </summary>
        public DeliveryDefinition OverriddenDeliveryDefinition
        {
            get { return _overriddenDeliveryDefinition; }
            private set
            {
                if (_overriddenDeliveryDefinition != value)
                {
                    _overriddenDeliveryDefinition = value;
                    OnPropertyChanged("OverriddenDeliveryDefinition");
                }
            }
        }

        /// <summary>
        /// Gets or sets the collation flow object.
        /// </summary>
        public CollationFlow CollationFlow
        {
            get { return _collationFlow; }
            set
            {
                if (_collationFlow != value)
                {
                    _collationFlow = value;
                    OnPropertyChanged("CollationFlow");
                    _collationFlowObjectSet = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the collation flow XML.
        /// </summary>
        /// <remarks>The object must be non-null to save the xml.</remarks>
        public string CollationFlowXml
        {
            get { return _collationFlowXml; }
            set
            {
                if (_collationFlowXml != value)
                {
                    _collationFlowXml = value;
                    OnPropertyChanged("CollationFlowXml");
                }
            }
        }

        /// <summary>
        /// Gets/sets the raw data of the Collation Flow.
        /// </summary>
        /// <remarks>This property is only here to be able to load PlanOption blocks that have collation flows
        /// saved in binary format.  These are obsolete and should not be used externally.</remarks>
        public byte[] ObsoleteCollationFlow
        {
            get { return _obsoleteCollationFlow; }
            set
            {
                if (_obsoleteCollationFlow != value)
                {
                    _obsoleteCollationFlow = value;
                    OnPropertyChanged("ObsoleteCollationFlow");
                }
            }
        }

        /// <summary>
        /// Gets/sets whether our output reports should override the printer setting
        /// </summary>
        public bool MergePrinterSettings
        {
            get { return _mergePrinterSettings; }
            set
            {
                if (_mergePrinterSettings != value)
                {
                    _mergePrinterSettings = value;
                    OnPropertyChanged("MergePrinterSettings");
                }
            }
        }

        /// <summary>
        /// Gets our localization id
        /// </summary>
        /// <remarks>Localized is performed via the id</remarks>
        public Guid LocalizationId
        {
            get { return base.Id; }
        }

        /// <summary>
        /// Gets our UI name
        /// </summary>
        public string UiName
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, _name); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); }
        }

        /// <summary>
        /// Gets our UI description
        /// </summary>
        public string UiDescription
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiDescription, _description); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiDescription), ref _uiDescription, value); }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public OutputScheme()
            : base()
        {
            Initialise();
        }

        /// <summary>
        /// Parameter constructor. This is used by the database population constructor.
        /// </summary>
        public OutputScheme(Guid id, string name, string description, Guid? sharedImageId, bool suppressSecondaryContext, string collationFlowXml, bool watermarked, string defaultWatermark,
            bool promptFirstPageNumber, Guid? blockId, SqlBinary timestamp, bool isUserDefined, bool isActive, bool mergePrinterSettings)
            : base(id, isUserDefined, isActive)
        {
            _outputReports = new EntityCollection<OutputReport>();
            _name = name;
            _description = description;
            _sharedImageId = sharedImageId;
            _suppressSecondaryContext = suppressSecondaryContext;
            _collationFlowXml = collationFlowXml;
            _collationFlowObjectSet = false;

            _watermarked = watermarked;
            _defaultWatermark = defaultWatermark;
            _promptFirstPageNumber = promptFirstPageNumber;
            _blockId = blockId;
            _mergePrinterSettings = mergePrinterSettings;

            TimeStamp = timestamp;
        }

        /// <summary>
        /// Gets our bandreport definitions
        /// </summary>
        public EntityCollection<OutputReport> GetEditableOutputReports()
        {
            return _outputReports;
        }

        /// <summary>
        /// Initializes the OverriddenDeliveryDefinition field based on our current delivery definition value.
        /// </summary>
        public void InitializeOverridenDeliveryDefinition()
        {
            OverriddenDeliveryDefinition = _deliveryDefinition.CreateOverrideCopy();
        }

        /// <summary>
        /// Clears our OverriddenDeliveryDefinition field.
        /// </summary>
        public void ClearOverriddenDeliveryDefinition()
        {
            OverriddenDeliveryDefinition = null;
        }

        /// <summary>
        /// Replaces our OverriddenDeliveryDefinition field with an override copy of the given DeliveryDefinition instance.
        /// </summary>
        /// <param name="newDeliveryDefinition">new delivery definition</param>
        public void ReplaceOverriddenDeliveryDefinition(DeliveryDefinition newDeliveryDefinition)
        {
            if (newDeliveryDefinition == null)
            {
                OverriddenDeliveryDefinition = null;
                return;
            }

            OverriddenDeliveryDefinition = newDeliveryDefinition.CreateOverrideCopy();
        }

        /// <summary>
        /// Copies the DeliveryDefinition properties with the OverriddenDeliveryDefinition values.
        /// </summary>
        public void ApplyOverriddenDeliveryDefinition()
        {
            if (_overriddenDeliveryDefinition != null && _deliveryDefinition != null)
            {
                this.DeliveryDefinition = _deliveryDefinition.CopyDefinitionData(_overriddenDeliveryDefinition);
            }
        }

        /// <summary>
        /// Initialize our CollationFlow if it isn't and returns true when succeeded.
        /// </summary>
        /// <remarks>Used when loading from database.</remarks>
        public bool TryInitialiseCollationFlow()
        {
            if (CollationFlow == null && !String.IsNullOrEmpty(_collationFlowXml))
            {
                //lets try to set our collationflow
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(_collationFlowXml);
                    CollationFlow = new CollationFlow(doc.DocumentElement);
                    return true;
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Instance.ProcessException(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Updates the CollationFlowXml field to represent the current CollationFlow object.
        /// </summary>
        public void UpdateCollationFlowXml()
        {
            if (_collationFlow != null)
            {
                _collationFlowXml = _collationFlow.ToXml();
            }
            else if (_collationFlowObjectSet)
            {
                _collationFlowXml = null;
            }
        }

        /// <summary>
        /// see <see cref="object.Equals(object)"/>
        /// </summary>
        public override bool Equals(object obj)
        {
            OutputScheme op = obj as OutputScheme;
            if (op != null)
            {
                bool result = Id == op.Id &&
                    _name == op._name &&
                    _description == op._description &&
                    _sharedImageId == op._sharedImageId &&
                    _suppressSecondaryContext == op._suppressSecondaryContext &&
                    _watermarked == op._watermarked &&
                    _defaultWatermark == op._defaultWatermark &&
                    _promptFirstPageNumber == op._promptFirstPageNumber &&
                    _mergePrinterSettings == op._mergePrinterSettings &&
                    Object.Equals(_deliveryDefinition, op._deliveryDefinition) &&
                    Object.Equals(_overriddenDeliveryDefinition, op._overriddenDeliveryDefinition) &&
                    _collationFlowXml == op._collationFlowXml;

                if (result)
                {
                    //check our bandreports
                    if (_outputReports != null || op._outputReports != null)
                    {
                        if (_outputReports == null || op._outputReports == null)
                            return false;

                        if (_outputReports.Count != op._outputReports.Count)
                            return false;

                        for (int cnt = 0; cnt < _outputReports.Count; ++cnt)
                        {
                            if (!_outputReports[cnt].Equals(op._outputReports[cnt]))
                            {
                                return false;
                            }
                        }
                    }
                }
                return result;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// see <see cref="object.GetHashCode"/>
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = Id.GetHashCode();
            hashcode = hashcode ^ (_name == null ? 0 : _name.GetHashCode());
            hashcode = hashcode ^ (_description == null ? 0 : _description.GetHashCode());
            hashcode = hashcode ^ _sharedImageId.GetHashCode();
            hashcode = hashcode ^ _suppressSecondaryContext.GetHashCode();
            hashcode = hashcode ^ _watermarked.GetHashCode();
            hashcode = hashcode ^ (_defaultWatermark == null ? 0 : _defaultWatermark.GetHashCode());
            hashcode = hashcode ^ _promptFirstPageNumber.GetHashCode();
            hashcode = hashcode ^ _mergePrinterSettings.GetHashCode();
            hashcode = hashcode ^ (_deliveryDefinition == null ? 0 : _deliveryDefinition.GetHashCode());
            hashcode = hashcode ^ (_overriddenDeliveryDefinition == null ? 0 : _overriddenDeliveryDefinition.GetHashCode());
            hashcode = hashcode ^ (_collationFlowXml == null ? 0 : _collationFlowXml.GetHashCode());

            //add all our bandreports to our hashcode
            if (_outputReports != null && _outputReports.Count > 0)
            {
                foreach (OutputReport bandReport in _outputReports)
                {
                    hashcode = hashcode ^ bandReport.GetHashCode();
                }
            }
            return hashcode;
        }

        #region ILormeNixEntity
        /// <summary>
        /// see <see cref="ILormeNixEntity.EntityDisplayName"/>
        /// </summary>
        public override string EntityDisplayName
        {
            get { return Name; }
            set { Name = value; }
        }

        #endregion

        #region IXmlSerializable
        /// <summary>
        /// see <see cref="IXmlSerializable.SaveToXml"/>
        /// </summary>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement(OutputSchemeTagName);

            writer.WriteElementString("Id", Id.ToString());
            writer.WriteElementString("Name", this.Name);
            writer.WriteElementString("Description", this.Description);
            XmlHelper.WriteNullableGuidElement(writer, "SharedImageId", this.SharedImageId);
            XmlHelper.WriteNullableBoolElement(writer, "SuppressSecondaryContext", SuppressSecondaryContext);
            writer.WriteElementString("IsWaterMarked", this.Watermarked.ToString());
            writer.WriteElementString("DefaultWaterMark", this.DefaultWatermark);
            writer.WriteElementString("PromptForFirstPageNumber", this.PromptFirstPageNumber.ToString());
            writer.WriteElementString("MergePrinterSettings", this.MergePrinterSettings.ToString());
            XmlHelper.WriteNullableGuidElement(writer, "DeliveryDefinitionId", this.DeliveryDefinitionId);
            writer.WriteElementString("BlockId", this.BlockId.ToString());

            UpdateCollationFlowXml();
            XmlHelper.WritePopulatedStringElement(writer, "CollationFlowXml", this.CollationFlowXml);

            writer.WriteElementString("IsUserDefined", this.IsUserDefined.ToString());
            writer.WriteElementString("IsActive", this.IsActive.ToString());

            writer.WriteEndElement();
        }

        /// <summary>
        /// see <see cref="IXmlSerializable.LoadXml"/>
        /// </summary>
        public override bool LoadXml(System.Xml.XmlNode node)
        {
            Initialise();
            if (node != null)
            {
                XmlElement root = node as XmlElement;
                if (root != null)
                {
                    if (root.LocalName == OutputSchemeTagName)
                    {
                        Guid guid = Guid.Empty;

                        for (XmlNode nodeList = root.FirstChild; nodeList != null; nodeList = nodeList.NextSibling)
                        {
                            XmlElement element = nodeList as XmlElement;
                            if (element != null && !element.IsEmpty)
                            {
                                switch (element.LocalName)
                                {
                                    case "Id":
                                        Guid.TryParse(element.InnerText, out guid);
                                        break;
                                    case "Name":
                                        _name = element.InnerText;
                                        break;
                                    case "Description":
                                        _description = element.InnerText;
                                        break;
                                    case "SharedImageId":
                                        _sharedImageId = new Guid(element.InnerText);
                                        break;
                                    case "SuppressSecondaryContext":
                                        bool suppressSecondaryContext;
                                        if (Boolean.TryParse(element.InnerText, out suppressSecondaryContext))
                                        {
                                            _suppressSecondaryContext = suppressSecondaryContext;
                                        }
                                        break;
                                    case "IsWaterMarked":
                                        bool watermarked;
                                        if (Boolean.TryParse(element.InnerText, out watermarked))
                                        {
                                            _watermarked = watermarked;
                                        }
                                        break;
                                    case "DefaultWaterMark":
                                        _defaultWatermark = element.InnerText;
                                        break;
                                    case "PromptForFirstPageNumber":
                                        bool promptFirstPageNumber;
                                        if (Boolean.TryParse(element.InnerText, out promptFirstPageNumber))
                                        {
                                            _promptFirstPageNumber = promptFirstPageNumber;
                                        }
                                        break;
                                    case "MergePrinterSettings":
                                        bool mergePrinterSettings;
                                        if (Boolean.TryParse(element.InnerText, out mergePrinterSettings))
                                        {
                                            _mergePrinterSettings = mergePrinterSettings;
                                        }
                                        break;
                                    case "DeliveryDefinitionId":
                                        _deliveryDefinitionId = new Guid(element.InnerText);
                                        break;
                                    case "BlockId":
                                        _blockId = new Guid(element.InnerText);
                                        break;
                                    case "IsUserDefined":
                                        bool isUserDefined;
                                        if (Boolean.TryParse(element.InnerText, out isUserDefined))
                                        {
                                            IsUserDefined = isUserDefined;
                                        }
                                        break;
                                    case "IsActive":
                                        bool isActive;
                                        if (Boolean.TryParse(element.InnerText, out isActive))
                                        {
                                            IsActive = isActive;
                                        }
                                        break;
                                    //This is here just for compatibility while loading from an older MPF.
                                    //Also, for plan option blocks that may have the binary version of the flow.
                                    //Do not save the collation flow this way.
                                    case "CollationFlow":
                                        byte[] buffer = Convert.FromBase64String(element.InnerText);
                                        Reporting.BusinessEntities.DataCollation.CollationFlowSerializationBinder binder =
                                            Reporting.BusinessEntities.DataCollation.CollationFlowSerializationBinder.Instance;
                                        BinaryFormatter bf = BinaryFormatterFactory.Instance.CreateFormatter(new SerializationBinder[] { binder });
                                        _collationFlow = (CollationFlow)SerializationHelper.ToObject(bf, buffer);
                                        _collationFlowObjectSet = true;
                                        UpdateCollationFlowXml();
                                        break;
                                    case "CollationFlowXml":
                                        _collationFlowXml = element.InnerText;
                                        break;
                                }
                            }
                        }
                        //no guid then fail
                        if (guid != Guid.Empty)
                        {
                            _id = guid;
                            //be aware our children are serialized outside of our tagname
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Initializes our data
        /// </summary>
        private void Initialise()
        {
            _name = String.Empty;
            _description = String.Empty;
            _suppressSecondaryContext = false;
            _watermarked = false;
            _defaultWatermark = String.Empty;
            _promptFirstPageNumber = false;
            _sharedImageId = null;
            _sharedImage = null;
            _deliveryDefinitionId = null;
            _deliveryDefinition = null;
            _overriddenDeliveryDefinition = null;
            _outputReports = new EntityCollection<OutputReport>();
            _blockId = null;
            IsUserDefined = true;
            IsActive = true;
            _mergePrinterSettings = true;
            _collationFlow = null;
            _collationFlowObjectSet = false;
            _collationFlowXml = null;
            _obsoleteCollationFlow = null;
        }
        #endregion
    }
}
