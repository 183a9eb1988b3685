/*
 * Holds the send-to-sort command's options as plain read/write properties and turns them into an
 * XML string and back with XmlSerializer through SerializationHelper. The settings fall into
 * display flags, chosen option values, selected names and allowed flags, but each is stored on its
 * own and the class enforces no link between them. ToXML and FromXML skip serialization for null
 * or blank input, giving an empty string and a default instance. Clone returns a memberwise copy.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Management.ProductionSortAdapter.SendToSortConfiguration
{
    // note: data is to be stored and loaded to/from a user/job setting
    // note: members are public so we can use xml serialization
    public class SendToSortCommandConfigurationSettings : ICloneable
    {
        /// <summary>
        /// Display flags hold plain values; nothing in this class reads or acts on them.
        /// </summary>
        private Boolean _displaySortDialog;
        private Boolean _displaySortSchemeSelection;
        private Boolean _displayIncludeSchemesOption;
        private Boolean _displayIncludeMultiSchemesOption;
        private Boolean _displayEntitySortOption;
        private Boolean _displayMemberSortOption;
        private Boolean _displayFileOutputOption;
        private Boolean _displayCreateProductionGroupsOption;
        /// <summary>
        /// Selected names are null on a new or default instance until set or loaded from XML.
        /// </summary>
        private String _selectedSortSchemeName;
        /// <summary>
        /// Chosen option values default to false; nothing here checks them against the matching
        /// display or allowed flag.
        /// </summary>
        private Boolean _includeSchemesOption;
        private Boolean _includeMultiSchemesOption;
        private Boolean _entitySortOption;
        private Boolean _memberSortOption;
        private Boolean _fileOutputOption;
        private Boolean _createProductionGroupsOption;
        private String _description;

        /// <summary>
        /// SelectedCombiningGroupName is read by the post-sort processing to look up
        /// CombiningGroupSettings; if that lookup yields null, every entity ends up with no
        /// combining.
        /// </summary>
        private Boolean _displayCombiningGroupSelection;
        private String _selectedCombiningGroupName;
        /// <summary>
        /// The clear-previous-results pair, like the pairs below, is just stored; any meaning comes
        /// from the code that reads it.
        /// </summary>
        private Boolean _displayClearPreviousSortResultsOption;
        private Boolean _clearPreviousSortResultsOption;

        /// <summary>
        /// Allowed flags are ordinary settable properties and are saved and loaded with the rest.
        /// </summary>
        private Boolean _isFileOutputAllowed;
        private Boolean _isProductionGroupCreationAllowed;

        /// <summary>
        /// Single-sort settings: a display flag, the chosen option, the selected sort name and its
        /// own file-output allowed flag.
        /// </summary>
        private Boolean _displayUseSingleSortOption;
        private Boolean _useSingleSortOption;
        private String _selectedSingleSortName;
        private Boolean _isSingleSortFileOutputAllowed;

        /// <summary>
        /// Separate truss runs settings use the same trio of allowed flag, display flag and option
        /// value.
        /// </summary>
        private Boolean _isSeparateTrussRunsAllowed;
        private Boolean _displaySeparateTrussRunsOption;
        private Boolean _separateTrussRunsOption;

        /// <summary>
        /// Output-to-device settings add a selected device name to the usual display, option and
        /// allowed flags.
        /// </summary>
        private Boolean _displayOutputToDeviceOption;
        private Boolean _outputToDeviceOption;
        private String _selectedOutputDeviceName;
        private Boolean _isOutputToDeviceAllowed;

        /// <summary>
        /// Each property only reads or writes its backing field. XmlSerializer persists public
        /// read/write properties, so a new setting needs both a getter and a setter to be saved.
        /// </summary>
        public Boolean DisplaySortDialog
        {
            get { return _displaySortDialog; }
            set { _displaySortDialog = value; }
        }

        public Boolean DisplaySortSchemeSelection
        {
            get { return _displaySortSchemeSelection; }
            set { _displaySortSchemeSelection = value; }
        }

        public Boolean DisplayIncludeSchemesOption
        {
            get { return _displayIncludeSchemesOption; }
            set { _displayIncludeSchemesOption = value; }
        }

        public Boolean DisplayIncludeMultiSchemesOption
        {
            get { return _displayIncludeMultiSchemesOption; }
            set { _displayIncludeMultiSchemesOption = value; }
        }

        public Boolean DisplayEntitySortOption
        {
            get { return _displayEntitySortOption; }
            set { _displayEntitySortOption = value; }
        }

        public Boolean DisplayMemberSortOption
        {
            get { return _displayMemberSortOption; }
            set { _displayMemberSortOption = value; }
        }

        public Boolean DisplayFileOutputOption
        {
            get { return _displayFileOutputOption; }
            set { _displayFileOutputOption = value; }
        }

        public Boolean DisplayCreateProductionGroupsOption
        {
            get { return _displayCreateProductionGroupsOption; }
            set { _displayCreateProductionGroupsOption = value; }
        }

        public String SelectedSortSchemeName
        {
            get { return _selectedSortSchemeName; }
            set { _selectedSortSchemeName = value; }
        }

        public Boolean IncludeSchemesOption
        {
            get { return _includeSchemesOption; }
            set { _includeSchemesOption = value; }
        }

        public Boolean IncludeMultiSchemesOption
        {
            get { return _includeMultiSchemesOption; }
            set { _includeMultiSchemesOption = value; }
        }

        public Boolean EntitySortOption
        {
            get { return _entitySortOption; }
            set { _entitySortOption = value; }
        }

        public Boolean MemberSortOption
        {
            get { return _memberSortOption; }
            set { _memberSortOption = value; }
        }

        public Boolean FileOutputOption
        {
            get { return _fileOutputOption; }
            set { _fileOutputOption = value; }
        }

        public Boolean IsFileOutputAllowed
        {
            get { return _isFileOutputAllowed; }
            set { _isFileOutputAllowed = value; }
        }

        public Boolean CreateProductionGroupsOption
        {
            get { return _createProductionGroupsOption; }
            set { _createProductionGroupsOption = value; }
        }

        public Boolean IsProductionGroupCreationAllowed
        {
            get { return _isProductionGroupCreationAllowed; }
            set { _isProductionGroupCreationAllowed = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public Boolean DisplayCombiningGroupSelection
        {
            get { return _displayCombiningGroupSelection; }
            set { _displayCombiningGroupSelection = value; }
        }

        /// <summary>
        /// Read through _sendToSortCommandConfigSettings.SelectedCombiningGroupName when combining
        /// settings are looked up after a sort.
        /// </summary>
        public String SelectedCombiningGroupName
        {
            get { return _selectedCombiningGroupName; }
            set { _selectedCombiningGroupName = value; }
        }

        public Boolean DisplayClearPreviousSortResultsOption
        {
            get { return _displayClearPreviousSortResultsOption; }
            set { _displayClearPreviousSortResultsOption = value; }
        }

        public Boolean ClearPreviousSortResultsOption
        {
            get { return _clearPreviousSortResultsOption; }
            set { _clearPreviousSortResultsOption = value; }
        }

        public Boolean DisplayUseSingleSortOption
        {
            get { return _displayUseSingleSortOption; }
            set { _displayUseSingleSortOption = value; }
        }

        public Boolean UseSingleSortOption
        {
            get { return _useSingleSortOption; }
            set { _useSingleSortOption = value; }
        }

        public String SelectedSingleSortName
        {
            get { return _selectedSingleSortName; }
            set { _selectedSingleSortName = value; }
        }

        public Boolean IsSingleSortFileOutputAllowed
        {
            get { return _isSingleSortFileOutputAllowed; }
            set { _isSingleSortFileOutputAllowed = value; }
        }

        public Boolean IsSeparateTrussRunsAllowed
        {
            get { return _isSeparateTrussRunsAllowed; }
            set { _isSeparateTrussRunsAllowed = value; }
        }

        public Boolean DisplaySeparateTrussRunsOption
        {
            get { return _displaySeparateTrussRunsOption; }
            set { _displaySeparateTrussRunsOption = value; }
        }

        public Boolean SeparateTrussRunsOption
        {
            get { return _separateTrussRunsOption; }
            set { _separateTrussRunsOption = value; }
        }

        public Boolean DisplayOutputToDeviceOption
        {
            get { return _displayOutputToDeviceOption; }
            set { _displayOutputToDeviceOption = value; }
        }

        public Boolean OutputToDeviceOption
        {
            get { return _outputToDeviceOption; }
            set { _outputToDeviceOption = value; }
        }

        public String SelectedOutputDeviceName
        {
            get { return _selectedOutputDeviceName; }
            set { _selectedOutputDeviceName = value; }
        }

        public Boolean IsOutputToDeviceAllowed
        {
            get { return _isOutputToDeviceAllowed; }
            set { _isOutputToDeviceAllowed = value; }
        }

        /// <summary>
        /// XML elements missing from stored text keep the values this constructor leaves, which are
        /// false for every flag and null for every name.
        /// </summary>
        public SendToSortCommandConfigurationSettings()
        {
            // empty constructor required for serialization
        }

        /// <summary>
        /// A null instance gives String.Empty rather than XML, and FromXML turns that empty string
        /// into a default instance, so a null round trip becomes an all-default object. A new
        /// serializer is built on each call.
        /// </summary>
        public static String ToXML(SendToSortCommandConfigurationSettings settings)
        {
            if (settings == null)
                return String.Empty;

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SendToSortCommandConfigurationSettings));
            return SerializationHelper.ObjectToString(xmlSerializer, settings, false);
        }

        /// <summary>
        /// Null, empty or whitespace-only text returns a fresh default instance rather than null.
        /// Any other text is deserialized by SerializationHelper.StringToObject and cast to this
        /// type.
        /// </summary>
        public static SendToSortCommandConfigurationSettings FromXML(String settingsXML)
        {
            if (String.IsNullOrWhiteSpace(settingsXML))
                return new SendToSortCommandConfigurationSettings();

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SendToSortCommandConfigurationSettings));
            return (SendToSortCommandConfigurationSettings)SerializationHelper.StringToObject(xmlSerializer, settingsXML);
        }

        /// <summary>
        /// Every field is a Boolean or a String, so the memberwise copy shares no mutable state,
        /// and changing the clone leaves the original as it was.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
