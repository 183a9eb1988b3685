/*
 * Holds system-wide reporting configuration as one lazily created shared instance, backed by a
 * single ReportingSettings record found by the system settings target id and the generic operating
 * company id. The constructor either loads that record and parses its SettingsXml into fields, or,
 * when no suitable record exists, starts from built-in defaults and a newly built entity marked as
 * new. Properties change only the in-memory fields, and nothing is stored until SaveSettings.
 * SaveSettings regenerates the XML through ToXml, then inserts the record the first time and
 * updates it afterwards. LoadSettings and ToXml share the tag constants, so values survive a save
 * and reload only while the two stay in step.
 */
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Settings;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.Net;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Has a private constructor, so the only instance is the one created by Instance.
    /// </summary>
    public class SystemSettings
    {
        /// <summary>
        /// Element names used both when writing in ToXml and when reading in LoadSettings. Changing
        /// a value makes stored XML that uses the old name silently fall back to the default for
        /// that setting.
        /// </summary>
        private const string SystemSettingsTag = "SystemSettings";
        private const string BackgroundServiceAddressTag = "BackgroundServiceAddress";
        private const string UseNonDefaultPortsTag = "UseNonDefaultPorts";
        private const string BackgroundServicePortTag = "BackgroundServicePort";
        private const string QueueManagerPortTag = "QueueManagerPort";
        private const string StagingAreaPathTag = "StagingAreaPath";
        private const string UseBackgroundInProcessTag = "UseBackgroundInProcess";
        private const string DisplayAccurateMenusTag = "DisplayAccurateReportSelectionContextMenus";
        private const string TurnOffHardwareGraphicsTag = "TurnOffHardwareGraphicsAcceleration";
        private const string EnableHpPrinterCompatibilityTag = "EnableHPPrinterCompatibility";
        private const string DoNotReusePreviewArtefactsTag = "DoNotReusePreviewArtefacts";
        private const string DefaultMediaSizeAdjustmentModeTag = "DefaultMediaSizeAdjustmentMode";
        private const string PrinterMediaSizeAdjustmentModesTag = "PrinterMediaSizeAdjustmentModes";
        private const string EnableInstrumentationLoggingTag = "EnableInstrumenationLogging";
        private const string InstrumentationLowLevelTag = "InstrumentationIncludeLowLevel";
        private const string InstrumentationLogPathTag = "InstrumentationLogPathTag";
        private const string UseCdoSmtpSupportTag = "UseCdoSmtpSupport";

        /// <summary>
        /// Both formats take a host and a port. The background service uses the configured address,
        /// and the queue manager uses the local machine name.
        /// </summary>
        private const string AddressFormat = "net.tcp://{0}:{1}/DeliveryService";
        private const string QueueManagerAddressFormat = "net.tcp://{0}:{1}/QueueManager";

        /// <summary>
        /// Used whenever UseNonDefaultPorts is false, and as the starting value of the port fields.
        /// </summary>
        private const int DefaultBackgroundServicePort = 2007;
        private const int DefaultQueueManagerPort = 2008;

        /// <summary>
        /// Created on the first read of Instance and kept for the life of the process.
        /// </summary>
        private static SystemSettings _instance;

        /// <summary>
        /// Entity that is saved. Its SettingsXml is rewritten from the fields every time the
        /// private ReportingSettings property is read.
        /// </summary>
        private ReportingSettings _reportingSettings;
        private string _backgroundServiceAddress;
        private bool _useNonDefaultPorts;
        /// <summary>
        /// These initialisers stay in effect when the stored XML has no port element, but a port
        /// element that does not parse as an integer sets the port to 0.
        /// </summary>
        private int _backgroundServicePort = DefaultBackgroundServicePort;
        private int _queueManagerPort = DefaultQueueManagerPort;
        private string _stagingAreaPath;
        /// <summary>
        /// True while the record has not yet been inserted successfully. It decides between Insert
        /// and Update in SaveSettings and gates SetDefaultBackgroundProcessing.
        /// </summary>
        private bool _isNewSettings;
        private bool _useBackgroundInProcess;
        private bool _displayAccurateReportSelectionContextMenus;
        private bool _turnOffHardwareGraphicsAcceleration;
        private bool _enableHpPrinterCompatibility;
        private bool _doNotReusePreviewArtefacts;
        private MediaSizeAdjustmentMode _defaultMediaSizeAdjustmentMode;
        private Dictionary<string, MediaSizeAdjustmentMode> _printerMediaSizeAdjustmentModes;
        private bool _enableInstrumentationLogging;
        private bool _includeLowLevelInstrumentation;
        private string _instrumentationLogPath;
        /// <summary>
        /// Defaults to true, so a stored record with no UseCdoSmtpSupport element still enables it.
        /// A present element that fails to parse sets it to false.
        /// </summary>
        private bool _useCdoSmtpSupport = true;

        private SystemSettings()
        {
            // Set before any loading so that missing elements in stored XML keep these values.
            _defaultMediaSizeAdjustmentMode = MediaSizeAdjustmentMode.Automatic;
            _printerMediaSizeAdjustmentModes = new Dictionary<string, MediaSizeAdjustmentMode>();

            // Get the existing settings.
            var reportingSettings = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().GetByTargetAndOwnerIds(
                ReportingSettingsManagerBC.SystemSettingsTargetId, ReportingSettingsManagerBC.GenericOperatingCompanyId);

            // Deal with the settings - if the settings don't exist, create new ones.
            if (reportingSettings == null
                || reportingSettings.OwnerType != ReportingSettingsOwnerType.OperatingCompany
                || reportingSettings.TargetType != SettingsTargetType.SystemConfiguration)
            {
                // A record that exists but has the wrong owner or target type is also treated as
                // missing. A new entity with a new Guid is then created and later inserted rather
                // than updated.
                _isNewSettings = true;

                // Create a new settings entity.
                _reportingSettings = CreateReportingSettings();
                // These defaults apply only to brand-new settings. Loaded settings without these
                // elements keep a null address, a null staging path and a false in-process flag.
                _backgroundServiceAddress = @"localhost";
                _backgroundServicePort = DefaultBackgroundServicePort;
                _queueManagerPort = DefaultQueueManagerPort;
                _stagingAreaPath = string.Empty;
                _useBackgroundInProcess = true;
            }
            else
            {
                // Only the object returned by Clone is stored and changed here. LoadSettings then
                // fills the fields from its SettingsXml.
                _reportingSettings = reportingSettings.Clone() as ReportingSettings;
                LoadSettings(_reportingSettings.SettingsXml);
            }
        }

        public static SystemSettings Instance
        {
            get
            {
                // Creation is lazy, so the first read triggers the database lookup in the
                // constructor.
                if (_instance == null)
                {
                    _instance = new SystemSettings();
                }

                return _instance;
            }
        }

        public string BackgroundServiceAddress
        {
            get
            {
                return _backgroundServiceAddress;
            }

            set
            {
                _backgroundServiceAddress = value;
            }
        }

        public bool UseNonDefaultPorts
        {
            get
            {
                return _useNonDefaultPorts;
            }

            set
            {
                _useNonDefaultPorts = value;
            }
        }

        public int BackgroundServicePort
        {
            get
            {
                return _backgroundServicePort;
            }

            set
            {
                _backgroundServicePort = value;
            }
        }

        public int QueueManagerPort
        {
            get
            {
                return _queueManagerPort;
            }

            set
            {
                _queueManagerPort = value;
            }
        }

        public string StagingAreaPath
        {
            get
            {
                return _stagingAreaPath;
            }

            set
            {
                _stagingAreaPath = value;
            }
        }

        public bool UseBackgroundInProcess
        {
            get
            {
                return _useBackgroundInProcess;
            }

            set
            {
                _useBackgroundInProcess = value;
            }
        }

        public string BackgroundServiceFormattedAddress
        {
            get
            {
                // The stored port is used only when UseNonDefaultPorts is true. For example, with
                // a stored port of 3000 the address uses 2007 while the flag is false and 3000
                // once it is true.
                var port = UseNonDefaultPorts ? _backgroundServicePort : DefaultBackgroundServicePort;
                return string.Format(CultureInfo.InvariantCulture, AddressFormat, _backgroundServiceAddress, port);
            }
        }

        public string QueueManagerFormattedAddress
        {
            get
            {
                // The queue manager address always uses this machine's host name, not
                // BackgroundServiceAddress.
                var hostName = Dns.GetHostName();
                var port = UseNonDefaultPorts ? _queueManagerPort : DefaultQueueManagerPort;
                return string.Format(CultureInfo.InvariantCulture, QueueManagerAddressFormat, hostName, port);
            }
        }

        public bool DisplayAccurateReportSelectionContextMenus
        {
            get
            {
                return _displayAccurateReportSelectionContextMenus;
            }

            set
            {
                _displayAccurateReportSelectionContextMenus = value;
            }
        }

        public bool TurnOffHardwareGraphicsAcceleration
        {
            get
            {
                return _turnOffHardwareGraphicsAcceleration;
            }

            set
            {
                _turnOffHardwareGraphicsAcceleration = value;
            }
        }

        public bool EnableHpPrinterCompatibility
        {
            get
            {
                return _enableHpPrinterCompatibility;
            }

            set
            {
                _enableHpPrinterCompatibility = value;
            }
        }

        public bool DoNotReusePreviewArtefacts
        {
            get
            {
                return _doNotReusePreviewArtefacts;
            }

            set
            {
                _doNotReusePreviewArtefacts = value;
            }
        }

        public MediaSizeAdjustmentMode DefaultMediaSizeAdjustmentMode
        {
            get
            {
                return _defaultMediaSizeAdjustmentMode;
            }

            set
            {
                _defaultMediaSizeAdjustmentMode = value;
            }
        }

        /// <summary>
        /// The setter accepts null. ToXml then writes no printer modes element, and after a reload
        /// the field is whatever MediaSizeAdjustment.LoadFromXml returns only if that element is
        /// present, otherwise the empty dictionary from the constructor.
        /// </summary>
        public Dictionary<string, MediaSizeAdjustmentMode> PrinterMediaSizeAdjustmentModes
        {
            get
            {
                return _printerMediaSizeAdjustmentModes;
            }

            set
            {
                _printerMediaSizeAdjustmentModes = value;
            }
        }

        private ReportingSettings ReportingSettings
        {
            get
            {
                // Reading this property has a side effect: it serialises the current field values
                // into SettingsXml before returning the entity, so whatever is saved reflects
                // unsaved property changes made up to that moment.
                _reportingSettings.SettingsXml = ToXml();
                return _reportingSettings;
            }
        }

        public bool EnableInstrumentationLogging
        {
            get
            {
                return _enableInstrumentationLogging;
            }

            set
            {
                _enableInstrumentationLogging = value;
            }
        }

        public bool IncludeLowLevelInstrumentation
        {
            get
            {
                return _includeLowLevelInstrumentation;
            }

            set
            {
                _includeLowLevelInstrumentation = value;
            }
        }

        public string InstrumentationLogPath
        {
            get
            {
                return _instrumentationLogPath;
            }

            set
            {
                _instrumentationLogPath = value;
            }
        }

        public bool UseCdoSmtpSupport
        {
            get
            {
                return _useCdoSmtpSupport;
            }

            set
            {
                _useCdoSmtpSupport = value;
            }
        }

        /// <summary>
        /// Inserts on the first save of a newly created record and updates on every later save. The
        /// flag is cleared once Insert reports no broken rules, so the next call updates. Returns the broken rules
        /// reported by the manager.
        /// </summary>
        public IList<Foundation.Validation.BrokenRule> SaveSettings()
        {
            List<Foundation.Validation.BrokenRule> brokenRules;
            var reportingSettingsManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();

            // A failed insert leaves the flag set, so the next call tries Insert again with the
            // same entity.
            if (_isNewSettings)
            {
                brokenRules = reportingSettingsManagerBC.Insert(ReportingSettings);
                if (brokenRules == null || brokenRules.Count == 0)
                {
                    _isNewSettings = false;
                }
            }
            else
            {
                brokenRules = reportingSettingsManagerBC.Update(ReportingSettings);
            }

            return brokenRules;
        }

        public void SetDefaultBackgroundProcessing(bool useBackgroundInProcess)
        {
            // Has effect only before the first successful insert. Once settings have been stored,
            // the stored in-process choice is kept and this call does nothing.
            if (_isNewSettings)
            {
                _useBackgroundInProcess = useBackgroundInProcess;
            }
        }

        private void LoadSettings(string xmlSettings)
        {
            // A null or empty string leaves every field at the defaults already set by the
            // initialisers and the constructor.
            if (!string.IsNullOrEmpty(xmlSettings))
            {
                var doc = new XmlDocument();
                doc.LoadXml(xmlSettings);

                // Only a top-level node named SystemSettings is read, and any other top-level
                // nodes are skipped.
                foreach (XmlNode childNode in doc.ChildNodes)
                {
                    if (childNode.Name == SystemSettingsTag)
                    {
                        foreach (XmlNode node in childNode.ChildNodes)
                        {
                            // Each known element overwrites its field, and unknown element names
                            // are ignored. When an element appears twice, the later one wins.
                            switch (node.Name)
                            {
                                case BackgroundServiceAddressTag:
                                    _backgroundServiceAddress = node.InnerText;
                                    break;
                                case UseNonDefaultPortsTag:
                                    // A failed bool.TryParse sets the field to false. ToXml writes
                                    // True or False through bool.ToString, which parses back.
                                    bool.TryParse(node.InnerText, out _useNonDefaultPorts);
                                    break;
                                case BackgroundServicePortTag:
                                    int.TryParse(node.InnerText, out _backgroundServicePort);
                                    break;
                                case QueueManagerPortTag:
                                    int.TryParse(node.InnerText, out _queueManagerPort);
                                    break;
                                case StagingAreaPathTag:
                                    _stagingAreaPath = node.InnerText;
                                    break;
                                case UseBackgroundInProcessTag:
                                    bool.TryParse(node.InnerText, out _useBackgroundInProcess);
                                    break;
                                case DisplayAccurateMenusTag:
                                    bool.TryParse(node.InnerText, out _displayAccurateReportSelectionContextMenus);
                                    break;
                                case TurnOffHardwareGraphicsTag:
                                    bool.TryParse(node.InnerText, out _turnOffHardwareGraphicsAcceleration);
                                    break;
                                case EnableHpPrinterCompatibilityTag:
                                    bool.TryParse(node.InnerText, out _enableHpPrinterCompatibility);
                                    break;
                                case DoNotReusePreviewArtefactsTag:
                                    bool.TryParse(node.InnerText, out _doNotReusePreviewArtefacts);
                                    break;
                                case DefaultMediaSizeAdjustmentModeTag:
                                    // Case-insensitive, so a value written by ToString parses back
                                    // in any case. An unrecognised name sets the field to the
                                    // enum's default value, not necessarily Automatic.
                                    Enum.TryParse(node.InnerText, true, out _defaultMediaSizeAdjustmentMode);
                                    break;
                                case PrinterMediaSizeAdjustmentModesTag:
                                    // Replaces the whole dictionary with the one built from the
                                    // element, rather than merging into the existing entries.
                                    _printerMediaSizeAdjustmentModes = MediaSizeAdjustment.LoadFromXml(node);
                                    break;
                                case EnableInstrumentationLoggingTag:
                                    bool.TryParse(node.InnerText, out _enableInstrumentationLogging);
                                    break;
                                case InstrumentationLowLevelTag:
                                    bool.TryParse(node.InnerText, out _includeLowLevelInstrumentation);
                                    break;
                                case InstrumentationLogPathTag:
                                    _instrumentationLogPath = node.InnerText;
                                    break;
                                case UseCdoSmtpSupportTag:
                                    bool.TryParse(node.InnerText, out _useCdoSmtpSupport);
                                    break;
                                default:
                                    break;
                            }
                        }

                        // Stops after the first SystemSettings node, so a second one would not be
                        // read.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a document whose single root element holds one child per setting, in a fixed
        /// order. The optional address, staging path, log path and printer modes are left out when
        /// empty, so after a reload those fields return to their defaults (null for the strings).
        /// </summary>
        private string ToXml()
        {
            var xmlDoc = new XmlDocument();
            // An empty namespace URI is passed, so the elements carry no namespace and
            // LoadSettings can match them by plain name.
            var settingsElement = xmlDoc.CreateNode(XmlNodeType.Element, SystemSettingsTag, string.Empty);

            // Save the background service address, if not empty.
            if (!string.IsNullOrEmpty(_backgroundServiceAddress))
            {
                var backgroundServiceAddress = xmlDoc.CreateNode(XmlNodeType.Element, BackgroundServiceAddressTag, string.Empty);
                backgroundServiceAddress.InnerText = _backgroundServiceAddress;
                settingsElement.AppendChild(backgroundServiceAddress);
            }

            // Save whether the setting should use the default ports or not.
            var useNonDefaultPorts = xmlDoc.CreateNode(XmlNodeType.Element, UseNonDefaultPortsTag, string.Empty);
            // Booleans are written as True or False, which bool.TryParse in LoadSettings accepts.
            useNonDefaultPorts.InnerText = _useNonDefaultPorts.ToString();
            settingsElement.AppendChild(useNonDefaultPorts);

            // Save the background service port.
            var backgroundServicePort = xmlDoc.CreateNode(XmlNodeType.Element, BackgroundServicePortTag, string.Empty);
            // Both ports are always written, even while UseNonDefaultPorts is false, so custom
            // values are kept for when the flag is turned back on.
            backgroundServicePort.InnerText = _backgroundServicePort.ToString();
            settingsElement.AppendChild(backgroundServicePort);

            // Save the queue manager service port.
            var queueManagerPort = xmlDoc.CreateNode(XmlNodeType.Element, QueueManagerPortTag, string.Empty);
            queueManagerPort.InnerText = _queueManagerPort.ToString();
            settingsElement.AppendChild(queueManagerPort);

            // Save the staging area path, if not empty.
            if (!string.IsNullOrEmpty(_stagingAreaPath))
            {
                var stagingAreaPath = xmlDoc.CreateNode(XmlNodeType.Element, StagingAreaPathTag, string.Empty);
                stagingAreaPath.InnerText = _stagingAreaPath;
                settingsElement.AppendChild(stagingAreaPath);
            }

            // Save whether we are to use the in process background service or not.
            var useBackgroundInProcess = xmlDoc.CreateNode(XmlNodeType.Element, UseBackgroundInProcessTag, string.Empty);
            useBackgroundInProcess.InnerText = _useBackgroundInProcess.ToString();
            settingsElement.AppendChild(useBackgroundInProcess);

            // Save whether the client can use accurate report context menus.
            var displayAccuratePopups = xmlDoc.CreateNode(XmlNodeType.Element, DisplayAccurateMenusTag, string.Empty);
            displayAccuratePopups.InnerText = _displayAccurateReportSelectionContextMenus.ToString();
            settingsElement.AppendChild(displayAccuratePopups);

            // Save whether the client should use hardware graphics acceleration.
            var turnOffHardwareGraphicsAcceleration = xmlDoc.CreateNode(XmlNodeType.Element, TurnOffHardwareGraphicsTag, string.Empty);
            turnOffHardwareGraphicsAcceleration.InnerText = _turnOffHardwareGraphicsAcceleration.ToString();
            settingsElement.AppendChild(turnOffHardwareGraphicsAcceleration);

            // Save whether to enable HP printer compatibility for printing.
            var enableHpPrinterCompatibility = xmlDoc.CreateNode(XmlNodeType.Element, EnableHpPrinterCompatibilityTag, string.Empty);
            enableHpPrinterCompatibility.InnerText = _enableHpPrinterCompatibility.ToString();
            settingsElement.AppendChild(enableHpPrinterCompatibility);

            var doNotReusePreviewArtefacts = xmlDoc.CreateNode(XmlNodeType.Element, DoNotReusePreviewArtefactsTag, string.Empty);
            doNotReusePreviewArtefacts.InnerText = _doNotReusePreviewArtefacts.ToString();
            settingsElement.AppendChild(doNotReusePreviewArtefacts);

            // Save the default media size adjustment mode.
            var defaultMediaSizeAdjustmentMode = xmlDoc.CreateNode(XmlNodeType.Element, DefaultMediaSizeAdjustmentModeTag, string.Empty);
            defaultMediaSizeAdjustmentMode.InnerText = _defaultMediaSizeAdjustmentMode.ToString();
            settingsElement.AppendChild(defaultMediaSizeAdjustmentMode);

            // Save the printer media size adjustment modes.
            if (_printerMediaSizeAdjustmentModes != null && _printerMediaSizeAdjustmentModes.Count > 0)
            {
                // Serialisation of the dictionary is delegated to MediaSizeAdjustment, which
                // builds its own element in this document. LoadSettings reads it back with the
                // matching LoadFromXml.
                settingsElement.AppendChild(MediaSizeAdjustment.SaveToXml(_printerMediaSizeAdjustmentModes, xmlDoc));
            }

            // Save whether to enable logging of instrumentation information.
            var enableInstrumentationLogging = xmlDoc.CreateNode(XmlNodeType.Element, EnableInstrumentationLoggingTag, string.Empty);
            enableInstrumentationLogging.InnerText = _enableInstrumentationLogging.ToString();
            settingsElement.AppendChild(enableInstrumentationLogging);

            // Save whether to include low level instrumentation information.
            var includeLowLevelInstrumentation = xmlDoc.CreateNode(XmlNodeType.Element, InstrumentationLowLevelTag, string.Empty);
            includeLowLevelInstrumentation.InnerText = _includeLowLevelInstrumentation.ToString();
            settingsElement.AppendChild(includeLowLevelInstrumentation);

            // Save the instrumentation log path, if not empty.
            if (!string.IsNullOrEmpty(_instrumentationLogPath))
            {
                var instrumentationLogPath = xmlDoc.CreateNode(XmlNodeType.Element, InstrumentationLogPathTag, string.Empty);
                instrumentationLogPath.InnerText = _instrumentationLogPath;
                settingsElement.AppendChild(instrumentationLogPath);
            }

            // Save whether to enable CDO SMTP support
            var useCdoSmtpSupport = xmlDoc.CreateNode(XmlNodeType.Element, UseCdoSmtpSupportTag, string.Empty);
            useCdoSmtpSupport.InnerText = _useCdoSmtpSupport.ToString();
            settingsElement.AppendChild(useCdoSmtpSupport);

            // The settings element is attached as the document root only after all children have
            // been added.
            xmlDoc.AppendChild(settingsElement);

            // Write the XML document.
            var builder = new StringBuilder();
            // Writing goes into the StringBuilder. Close flushes the writer, so reading the
            // builder before this point could miss buffered output.
            var writer = XmlWriter.Create(builder);
            xmlDoc.WriteTo(writer);
            writer.Close();

            return builder.ToString();
        }

        /// <summary>
        /// Builds the entity with the same owner and target ids that the constructor looks up, so
        /// after it is inserted, the next construction finds it and takes the loading branch.
        /// </summary>
        private ReportingSettings CreateReportingSettings()
        {
            // The initial SettingsXml comes from ToXml at creation time, when the constructor has
            // not yet set the address and in-process defaults. The XML is regenerated from the
            // current fields on save in any case.
            return new ReportingSettings(
                Guid.NewGuid(),
                true,
                ReportingSettingsOwnerType.OperatingCompany,
                ReportingSettingsManagerBC.GenericOperatingCompanyId,
                SettingsTargetType.SystemConfiguration,
                ReportingSettingsManagerBC.SystemSettingsTargetId,
                ToXml(),
                null,
                new SqlBinary(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 }));
        }
    }
}
