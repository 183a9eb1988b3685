/*
 * An inclusion filter that refers to a data filter by Guid and carries optional configuration
 * text. It can be built from a live DataFilter and context manager. It can also be loaded from a
 * Filter element, where only the id and configuration are read and the DataFilter is resolved
 * later through the report's primary context manager. IncludeCondition turns the id and
 * configuration into a ContextFilter expression applied to Fields!SecondaryPart. ToXml writes the
 * same id, inclusion properties and configuration that the reader constructor expects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;

using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ComposerModel.Document
{
    public class ContextFilter : InclusionFilter
    {
        internal const string _filterTag = "Filter";
        private const string _idAttribute = "Id";
        private const string _configurationTag = "Configuration";
        private Guid _filterId;
        private string _filterConfiguration;
        /// <summary>
        /// Both stay null after loading from XML until Filter first resolves them.
        /// </summary>
        private IContextManager _contextManager;
        private DataFilter _filter;

        #region Properties

        public override Guid Id
        {
            get { return _filterId; }
        }

        public override string Configuration
        {
            get { return _filterConfiguration; }
            set {
                    if (_filterConfiguration != value) 
                    {
                        _filterConfiguration = value;
                        // The tag constant is "Configuration", so the change notification carries
                        // the property's own name.
                        this.OnPropertyChanged(_configurationTag);
                    }
                }
        }

        public override DataFilter Filter
        {
            get
            {
                // Resolution is skipped for an empty id. Once a context manager has been found, no
                // further attempt is made, even if the filter was not among the results. A null
                // primary context manager lets the next read try again.
                if (_contextManager == null && _filterId != Guid.Empty)
                {
                    ComposedReport report = ComposedReport.GetReport(this);
                    _contextManager = report.PrimaryContextManager;
                    if (_contextManager != null)
                    {
                        // Find the filter by ID
                        List<Guid> filterList = new List<Guid>(1);
                        filterList.Add(_filterId);
                        // GetFilters takes a list of ids, so the single id is wrapped in a list,
                        // and the results are scanned for the exact match.
                        ReadOnlyCollection<DataFilter> propertyList = _contextManager.GetFilters(filterList.AsReadOnly());
                        if (propertyList != null)
                        {
                            foreach (DataFilter filter in propertyList)
                            {
                                if (filter.Id == _filterId)
                                {
                                    _filter = filter;
                                    break;
                                }
                            }
                        }
                    }
                }
                return _filter;
            }
        }

        internal override string IncludeCondition
        {
            get
            {
                // Blank or whitespace configuration gives the two-argument form,
                // ContextFilter("<id>", Fields!SecondaryPart). Otherwise the configuration is
                // added as a quoted third argument.
                if (string.IsNullOrWhiteSpace(_filterConfiguration))
                {
                    return string.Format(CultureInfo.InvariantCulture,
                                             "ContextFilter(\"{0}\", Fields!SecondaryPart)",
                                             _filterId);
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture,
                                             "ContextFilter(\"{0}\", Fields!SecondaryPart, \"{1}\")",
                                             _filterId, _filterConfiguration);
                }
            }
        }
        #endregion

        #region Constructors

        public ContextFilter(ComposerItem parent, IContextManager contextManager, DataFilter filter)
            : base (parent, true)
        {
            _filter = filter;
            _contextManager = contextManager;
            // Reads the id from the filter, so this constructor needs a non-null filter.
            _filterId = _filter.Id;
            _filterConfiguration = string.Empty;
        }

        public ContextFilter(ComposerItem parent, XmlReader reader)
            : base(parent, false)
        {
            if (reader.MoveToAttribute(_idAttribute))
            {
                // A malformed id makes the Guid constructor throw. A missing attribute leaves
                // Guid.Empty, which turns off the lazy lookup in Filter.
                _filterId = new Guid(reader.Value);
                reader.MoveToElement();
            }
            else
                _filterId = Guid.Empty;

            _filterConfiguration = string.Empty;

            if (!reader.IsEmptyElement)
            {
                // Reads child elements until the first end tag. Every child other than
                // Configuration is handed to the base class reader.
                while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        string localName = reader.LocalName;
                        if (localName == _configurationTag)
                        {
                            _filterConfiguration = XmlInputHelper.ReadElementAsText(reader);
                        }
                        else
                        {
                            ReadInclusionFilterElement(reader);
                        }
                    }
                }
            }
        }
        #endregion

        #region Public Methods

        public override string ToString()
        {
            // Reading Filter here may trigger the lazy lookup. The raw Guid text is shown when no
            // filter can be resolved.
            string filterName = (Filter == null) ? _filterId.ToString() : _filter.Name;
            if (!IsInclusive)
            {
                // Exclusive filters wrap the name in a localized format string; inclusive ones
                // show the bare name.
                string formatString = ReportingResourceHelper.GetResourceString("Composer_ContextFilter_ExclusiveFilterFormat");
                return string.Format(CultureInfo.CurrentUICulture, formatString, filterName);
            }
            else
                return filterName;
        }

        public override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement(_filterTag);
            writer.WriteAttributeString(_idAttribute, _filterId.ToString());
            WriteInclusionFilterProperties(writer);
            // Omitting an empty configuration matches the reader, which defaults the configuration
            // to an empty string.
            if (!string.IsNullOrEmpty(_filterConfiguration))
            {
                writer.WriteElementString(_configurationTag, _filterConfiguration);
            }

            writer.WriteEndElement();
        }
        #endregion

        #region Protected Methods
        protected override void DoCleanUp()
        {
            base.DoCleanUp();
        }
        #endregion
    }
}
