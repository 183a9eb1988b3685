using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    using LormeNix.Reporting.Resources;

    /// <summary>
    /// Instruction to include another file. Reading it from XML raises an error when the file id is
    /// empty or the connection string is blank.
    /// </summary>
    [Serializable]
    public class IncludeFileInstruction
        : BaseInstruction
    {
        #region Class Constants
        /// <summary>
        /// The name of the xml element for the class.
        /// </summary>
        public const string IncludeFileInstructionRootElementName = "IncludeFileInstruction";
        
        private const string _includeFileIdElementName = "IncludeFileId";
        private const string _configuredValueElementName = "ConfiguredValue";
        private const string _descriptionElementName = "Description";
        private const string _connectionStringElementName = "DataProviderConnectionString";
        private const string _inheritsDeliveryTypeElementName = "UsesInheritedDeliveryType";
        private const string _resolveMultipleElementName = "ResolveMultiple";
        private const string _treatLoadErrorsAsWarningsElementName = "TreatLoadErrorsAsWarnings";
        private const string _runTimeInputValuesElementName = "RunTimeInputValues";
        /// <summary>
        /// The name of each child element inside RunTimeInputValues.
        /// </summary>
        private const string _runTimeInputValueElementName = "Value";
        private const string _resetPageNumberElementName = "ResetPageNumber";

        #endregion

        #region Fields

        private Guid _includeFileId;
        private string _configuredValue;
        private List<string> _runTimeInputValues;
        private string _description;
        private string _dataProviderConnectionString;
        private bool _usesInheritedDeliveryType;
        private bool _resolveMultiple;
        private bool _treatLoadErrorsAsWarnings;
        private int? _resetPageNumber;

        /// <summary>
        /// Not Serialized - Used for location, not output
        /// </summary>
        [NonSerialized]
        private Guid _includeFileNodeId;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IncludeFileInstruction"/> class.
        /// </summary>
        public IncludeFileInstruction()
        {
            // Delivery type is inherited by default. The other constructors do not call this one,
            // and the field is false in those paths unless read from XML.
            _usesInheritedDeliveryType = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncludeFileInstruction"/> class.
        /// </summary>
        /// <param name="includeFileId">The include file id.</param>
        /// <param name="configuredValue">The configured value.</param>
        /// <param name="treatLoadErrorsAsWarnings">Whether to treat load errors as warnings.</param>
        /// <param name="connectionString">The data provider connection string to use to locate the file.</param>
        /// <param name="currentDataSelection">The current data selection.</param>
        public IncludeFileInstruction(Guid includeFileId, string configuredValue, bool treatLoadErrorsAsWarnings, string connectionString, ReadOnlyCollection<DataContextPart> currentDataSelection)
            : base(currentDataSelection)
        {
            _includeFileId = includeFileId;
            _configuredValue = configuredValue;
            _dataProviderConnectionString = connectionString;
            _treatLoadErrorsAsWarnings = treatLoadErrorsAsWarnings;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IncludeFileInstruction"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public IncludeFileInstruction(XmlNode node)
        {
            // Fields are filled from the XML first and then checked, so a missing element and an
            // empty value are treated alike.
            DeserialiseContent(node);

            // The id check runs first. Because of the return, only one error is raised even when
            // both values are missing.
            if (_includeFileId == Guid.Empty)
            {
                // _id is passed for the message, which can be Guid.Empty if the Id element was
                // missing.
                XmlHelper.RaiseDeserialisationError(ReportingResourceHelper.GetResourceString, "JobPersistence_IncludeFileIdErrorFormat", _id);
                return;
            }

            // Whitespace-only counts as missing as well as null or empty.
            if (string.IsNullOrWhiteSpace(_dataProviderConnectionString))
            {
                XmlHelper.RaiseDeserialisationError(ReportingResourceHelper.GetResourceString, "JobPersistence_IncludeFileConnectStringErrorFormat", _id);
                return;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the include file id.
        /// </summary>
        /// <value>The include file id.</value>
        public Guid IncludeFileId
        {
            get { return _includeFileId; }
        }

        /// <summary>
        /// Gets the configured value.
        /// </summary>
        /// <value>The configured value.</value>
        public string ConfiguredValue
        {
            get { return _configuredValue; }
        }

        /// <summary>
        /// Gets or sets the run time input values.
        /// </summary>
        /// <value>The run time input values.</value>
        public List<string> RunTimeInputValues
        {
            // The list is returned as is, so a caller can change it in place. It stays null until
            // it is set or read from XML.
            get { return _runTimeInputValues; }
            set { _runTimeInputValues = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Gets the configured connection string.
        /// </summary>
        public string ConnectionString
        {
            get { return _dataProviderConnectionString; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the delivery type is inherited.
        /// </summary>
        /// <value>
        /// <c>true</c> if the delivery type is inherited; otherwise, <c>false</c>.
        /// </value>
        public bool IsDeliveryTypeInherited
        {
            get { return _usesInheritedDeliveryType; }
            set { _usesInheritedDeliveryType = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to resolve multiple containment for this node.
        /// </summary>
        /// <value>
        /// <c>true</c> to resolve multiple containment of this node; otherwise, <c>false</c>.
        /// </value>
        public bool ResolveMultiple
        {
            get { return _resolveMultiple; }
            set { _resolveMultiple = value; }
        }

        /// <summary>
        /// Gets a value indicating whether to treat load errors as warnings.
        /// </summary>
        /// <value>
        /// <c>true</c> to treat load errors as warnings; otherwise, <c>false</c>.
        /// </value>
        public bool TreatLoadErrorsAsWarnings
        {
            get { return _treatLoadErrorsAsWarnings; }
        }

        /// <summary>
        /// Gets or sets the include file node id.
        /// </summary>
        /// <value>The include file node id.</value>
        public Guid IncludeFileNodeId
        {
            get { return _includeFileNodeId; }
            set { _includeFileNodeId = value; }
        }

        /// <summary>
        /// Gets or sets the number to reset the compilation page number to.
        /// </summary>
        /// <value>The number to reset the page number to.</value>
        public int? ResetPageNumber
        {
            get { return _resetPageNumber; }
            set { _resetPageNumber = value; }
        }

        /// <summary>
        /// Gets the name of the root element for this class.
        /// </summary>
        /// <value>The name of the root element.</value>
        public override string RootElementName
        {
            get { return IncludeFileInstructionRootElementName; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called ot ontribute serialised data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);

            XmlHelper.WriteGuidElement(writer, _includeFileIdElementName, _includeFileId);
            XmlHelper.Serialise(writer, _configuredValueElementName, _configuredValue);
            XmlHelper.Serialise(writer, _descriptionElementName, _description);
            XmlHelper.Serialise(writer, _connectionStringElementName, _dataProviderConnectionString);
            // The last argument is the default. The no-argument constructor uses true for this
            // flag, so the two defaults differ.
            XmlHelper.Serialise(writer, _inheritsDeliveryTypeElementName, _usesInheritedDeliveryType, false);
            XmlHelper.Serialise(writer, _resolveMultipleElementName, _resolveMultiple, false);
            XmlHelper.Serialise(writer, _treatLoadErrorsAsWarningsElementName, _treatLoadErrorsAsWarnings, false);
            // A null list can be passed in, and a missing element leaves the field null when read
            // back.
            XmlHelper.SerialiseCollection(writer, _runTimeInputValuesElementName, _runTimeInputValueElementName, _runTimeInputValues);
            XmlHelper.WriteNullableIntElement(writer, _resetPageNumberElementName, _resetPageNumber);
        }

        /// <summary>
        /// Called to attempt to deserialise an element from a node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        protected override bool TryParseElement(XmlNode node)
        {
            switch (node.Name)
            {
                case _includeFileIdElementName:
                    XmlHelper.Deserialise(node, _includeFileIdElementName, Guid.TryParse, ref _includeFileId);
                    break;
                case _configuredValueElementName:
                    XmlHelper.Deserialise(node, _configuredValueElementName, ref _configuredValue);
                    break;
                case _descriptionElementName:
                    XmlHelper.Deserialise(node, _descriptionElementName, ref _description);
                    break;
                case _connectionStringElementName:
                    XmlHelper.Deserialise(node, _connectionStringElementName, ref _dataProviderConnectionString);
                    break;
                case _inheritsDeliveryTypeElementName:
                    XmlHelper.Deserialise(node, _inheritsDeliveryTypeElementName, Boolean.TryParse, ref _usesInheritedDeliveryType);
                    break;
                case _resolveMultipleElementName:
                    XmlHelper.Deserialise(node, _resolveMultipleElementName, Boolean.TryParse, ref _resolveMultiple);
                    break;
                case _treatLoadErrorsAsWarningsElementName:
                    XmlHelper.Deserialise(node, _treatLoadErrorsAsWarningsElementName, Boolean.TryParse, ref _treatLoadErrorsAsWarnings);
                    break;
                case _runTimeInputValuesElementName:
                    // A fresh list each time, so a repeated element replaces the earlier values.
                    _runTimeInputValues = new List<string>();
                    XmlHelper.DeserialiseCollection(node, _runTimeInputValuesElementName, _runTimeInputValues, _runTimeInputValueElementName);
                    break;
                case _resetPageNumberElementName:
                    XmlHelper.DeserialiseNullable(node, _resetPageNumberElementName, Int32.TryParse, ref _resetPageNumber);
                    break;
                default:
                    // Names not handled here go to BaseInstruction, which handles Id and the data
                    // selections.
                    return base.TryParseElement(node);
            }

            return true;
        }
        #endregion
    }
}
