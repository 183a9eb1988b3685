/*
 * Wraps an engine-level dataset definition so a report designer can edit, search, compare and save
 * it. The constructor first makes sure every child part of the definition exists, then builds
 * design wrappers over them and registers the dataset in its report under its name. Most property
 * setters write straight through to the wrapped definition and raise a change notification only
 * when the value really differs. The remaining methods feed other subsystems: the searcher, the
 * report processor's dataset descriptor, a status check against the live query columns, XML
 * persistence and the item-comparison view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Facade {
    [Serializable]
    public class DesignDataSetDefn : BaseDesignItem {
        /// <summary>
        /// The engine object being edited; scalar properties read and write it directly, so the
        /// designer and the engine always see the same values without a separate sync step.
        /// </summary>
        private LormeNix.Reporting.ReportEngine.Core.DataSetDefn _rdlDataSetDefn;
        /// <summary>
        /// The wrappers below each sit over one child object of the definition; UpdateFilters is
        /// the one path that replaces a child and its wrapper together.
        /// </summary>
        private DesignFields _fields;
        private DesignQuery _query;
        private DesignFilters _filters;
        private DesignExpression _rowKey;
        private DesignPrecalculatedValues _precalcValues;
        /// <summary>
        /// Kept only on this wrapper: it is neither stored in the definition nor written by ToXml,
        /// and only UpdateStatus or the Status setter change it.
        /// </summary>
        private DesignerUtility.DesignDataSetStatus _status;

        /// <summary>
        /// Each missing child is created before its wrapper is built, so no wrapper ever receives
        /// null and later code such as PerformSearch, ToXml and GetComparisonChildren can use them
        /// unchecked; note this mutates the definition passed in.
        /// </summary>
        internal DesignDataSetDefn(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.DataSetDefn rdlDataSetDefn)
            : base(parent, rdlDataSetDefn) {
            _rdlDataSetDefn = rdlDataSetDefn;

            if (rdlDataSetDefn.Fields == null) {
                rdlDataSetDefn.Fields = CreateRDLFields();
            }
            _fields = new DesignFields(this, _rdlDataSetDefn.Fields);

            if (_rdlDataSetDefn.Query == null) {
                _rdlDataSetDefn.Query = CreateRDLQuery();
            }
            _query = new DesignQuery(this, _rdlDataSetDefn.Query);

            if (_rdlDataSetDefn.Filters == null) {
                _rdlDataSetDefn.Filters = CreateRDLFilters();
            }
            _filters = new DesignFilters(this, _rdlDataSetDefn.Filters);

            if (_rdlDataSetDefn.RowKey == null) {
                _rdlDataSetDefn.RowKey = CreateRDLExpression(LormeNix.Reporting.ReportEngine.Core.ExpressionType.Integer);
            }
            _rowKey = new DesignExpression(this, _rdlDataSetDefn.RowKey);

            if (_rdlDataSetDefn.PrecalculatedValues == null) {
                _rdlDataSetDefn.PrecalculatedValues = CreateRDLPrecalculatedValues();
            }
            _precalcValues = new DesignPrecalculatedValues(this, _rdlDataSetDefn.PrecalculatedValues, "PrecalculatedValues");

            // The report's lookup is keyed by the name at construction time; the Name setter below
            // does not touch this entry.
            GetDesignReport().DataSetNames.Add(_rdlDataSetDefn.Name.Nm, this);
        }

        #region Functions
        /// <summary>
        /// Searches only named datasets that are not internal; two context values are pushed first
        /// so every hit is tagged with this dataset, and popped at the end so they do not tag
        /// results from the next item searched.
        /// </summary>
        public void PerformSearch(VisualDesignItem parentReport, BaseSearcher searcher) {
            if (IsPopulated && !IsInternal) {
                searcher.AddResultContextValue(BaseSearcher.ResultContext.DataSetName.ToString(), Name);
                searcher.AddResultContextValue(BaseSearcher.ResultContext.CollectionItemName.ToString(), Name);

                searcher.Search(parentReport, "DataSetDefinitions", Name);

                // Query parameters are searched only when the query is populated, whereas filters
                // below are searched whatever their state.
                if (Query.IsPopulated) {
                    foreach (DesignQueryParameter parameter in Query.QueryParameters) {
                        searcher.Search(parentReport, "DataSetDefinitions", parameter.Value);
                    }
                }

                foreach (DesignFilter filter in Filters) {
                    searcher.Search(parentReport, "DataSetDefinitions", filter.FilterExpression);

                    foreach (DesignFilterValue value in filter.FilterValues) {
                        searcher.Search(parentReport, "DataSetDefinitions", value.FilterValueExpression);
                    }
                }

                if (PrecalculatedValues.IsPopulated) {
                    foreach (DesignPrecalculatedValue precalcVal in PrecalculatedValues) {
                        searcher.Search(parentReport, "DataSetDefinitions", precalcVal.ValueName);
                        searcher.Search(parentReport, "DataSetDefinitions", precalcVal.ValueExpression);
                    }
                }

                searcher.TryRemoveResultContextValue(BaseSearcher.ResultContext.DataSetName.ToString());
                searcher.TryRemoveResultContextValue(BaseSearcher.ResultContext.CollectionItemName.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the filters by serializing the given collection to an XML node and parsing it
        /// back into a new engine Filters object, then swaps both the engine's and the wrapper's
        /// collection so they stay paired; anyone holding the old Filters collection keeps the
        /// stale instance.
        /// </summary>
        public void UpdateFilters(ICollection<DesignFilter> filters) {
            XmlNode fltrs = CreateRDLCollection("Filters", filters);
            LormeNix.Reporting.ReportEngine.Core.Filters rdlFilters = new LormeNix.Reporting.ReportEngine.Core.Filters(GetOwnerReport(), Link, fltrs);

            _rdlDataSetDefn.Filters = rdlFilters;
            _filters = new DesignFilters(this, rdlFilters);

            OnPropertyChanged("Filters");
        }

        /// <summary> Builds a <see cref="LormeNix.Reporting.ReportEngine.DataProvider.DataSetDescriptor"/> describing this <see cref="DesignDataSetDefn"/> for the report processor's benefit </summary>
        /// <returns> The <see cref="LormeNix.Reporting.ReportEngine.DataProvider.DataSetDescriptor"/> </returns>
        public LormeNix.Reporting.ReportEngine.DataProvider.DataSetDescriptor BuildDataSetDescriptor() {
            // All four conditions must hold or null is returned: for example an unnamed dataset, a
            // query with nothing set, a dataset with no fields, or one whose query targets the
            // internal data source each yield null.
            if (IsPopulated && Query.IsPopulated && !_fields.IsNullOrEmpty() && Query.DataSourceName != ReportingDataProvider.InternalDataSourceName) {
                // Create the descriptor ...
                LormeNix.Reporting.ReportEngine.DataProvider.DataSetDescriptor dsDesc = new DataSetDescriptor(_rdlDataSetDefn.Name.Nm);
                dsDesc.DataSourceName = Query.DataSourceName;
                dsDesc.CommandText = Query.CommandText?.Expression;
                // Connection properties are optional here; when absent, DataProvider and
                // ConnectionString are left as the new descriptor holds them.
                DesignConnectionProperties connProps = Query.DataSourceDefn?.ConnectionProperties;
                if (connProps != null) {
                    dsDesc.DataProvider = connProps.DataProvider;
                    dsDesc.ConnectionString = connProps.ConnectString?.Expression;
                }

                // Add field descriptors...
                foreach (DesignField field in _fields.Values) {
                    // Fields that are not populated are left out, so the descriptor can list fewer
                    // fields than the collection holds.
                    if (field.IsPopulated) {
                        dsDesc.AddField(field.BuildFieldDescriptor());
                    }
                }
                return dsDesc;
            }
            return null;
        }

        /// <summary>
        /// Sets one of four states: Unknown when no connection properties are reachable, Missing
        /// when fetching the query's columns returns null, Ok when the columns match the fields,
        /// NeedsRefresh otherwise. The Status setter raises a notification only when the state
        /// changes.
        /// </summary>
        public void UpdateStatus() {
            DesignConnectionProperties connProps = Query?.DataSourceDefn?.ConnectionProperties;
            if (connProps != null) {
                List<DesignerUtility.QueryColumn> columns =
                    DesignerUtility.GetQueryColumns(connProps.DataProvider, connProps.ConnectString.Expression.ToString(), Query.CommandText.Expression, Query.QueryParameters, false, false);

                if (columns != null) {
                    if (CheckQueryFields(columns)) {
                        Status = DesignerUtility.DesignDataSetStatus.Ok;
                    } else {
                        Status = DesignerUtility.DesignDataSetStatus.NeedsRefresh;
                    }
                } else {
                    Status = DesignerUtility.DesignDataSetStatus.Missing;
                }
            } else {
                Status = DesignerUtility.DesignDataSetStatus.Unknown;
            }
        }

        /// <summary>
        /// Matches by count first, then by name lookup and a type check via SameAs. Example: fields
        /// {Id, Name} against columns {Id, Name, Date} fail on 2 vs 3; against {Id, Amount} fail on
        /// the lookup of Amount. With equal counts, duplicate column names such as {Id, Id} against
        /// {Id, Name} still pass, since only the columns are looked up.
        /// </summary>
        private bool CheckQueryFields(List<DesignerUtility.QueryColumn> queryColumns) {
            // First just check that the count is the same...
            if (Fields.Count != queryColumns.Count) {
                return false;
            }

            // Then that each column in the query exists in the collection of DesignDataSetFields,
            // and is the same type...
            foreach (DesignerUtility.QueryColumn queryCol in queryColumns) {
                DesignField designField;
                if (!Fields.TryGetValue(queryCol.Name, out designField)) {
                    return false;
                }
                if (queryCol.SameAs(designField) == false) {
                    return false;
                }
            }

            return true;
        }
        #endregion Functions

        #region Properties
        /// <summary>
        /// IsPopulated and IsInternal both derive from this name, so renaming to an empty string
        /// makes the dataset count as unpopulated and drop out of search, descriptors and the Name
        /// attribute content.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        [Priority(0)]
        public string Name {
            get {
                return _rdlDataSetDefn.Name.Nm;
            }
            set {
                if (_rdlDataSetDefn.Name.Nm != value) {
                    _rdlDataSetDefn.Name.Nm = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Replacing the wrapper does not replace the definition's Fields, while ToXml and
        /// CheckQueryFields read the wrapper; the Query setter behaves the same way.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignFields Fields {
            get {
                return _fields;
            }
            set {
                if (_fields != value) {
                    _fields = value;
                    OnPropertyChanged("Fields");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.ExpandedOnly)]
        public DesignQuery Query {
            get {
                return _query;
            }
            set {
                if (_query != value) {
                    _query = value;
                    OnPropertyChanged("Query");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.NotVisible)]
        public DesignerUtility.DesignDataSetStatus Status {
            get {
                return _status;
            }
            set {
                if (_status != value) {
                    _status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// Whether string comparison should be case-sensitive.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public TrueFalseAutoEnum CaseSensitivity {
            get {
                return _rdlDataSetDefn.CaseSensitivity;
            }
            set {
                if (_rdlDataSetDefn.CaseSensitivity != value) {
                    _rdlDataSetDefn.CaseSensitivity = value;
                    OnPropertyChanged("CaseSensitivity");
                }
            }
        }

        /// <summary>
        /// Stored and written out as a plain string with no default passed to the serializer,
        /// unlike the sensitivity settings around it.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public string Collation {
            get {
                return _rdlDataSetDefn.Collation;
            }
            set {
                if (_rdlDataSetDefn.Collation != value) {
                    _rdlDataSetDefn.Collation = value;
                    OnPropertyChanged("Collation");
                }
            }
        }

        /// <summary>
        /// Whether accent marks should be taken into account when comparing strings.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public TrueFalseAutoEnum AccentSensitivity {
            get {
                return _rdlDataSetDefn.AccentSensitivity;
            }
            set {
                if (_rdlDataSetDefn.AccentSensitivity != value) {
                    _rdlDataSetDefn.AccentSensitivity = value;
                    OnPropertyChanged("AccentSensitivity");
                }
            }
        }

        /// <summary>
        /// Whether the Japanese Katakana character set should be taken into account when comparing strings.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public TrueFalseAutoEnum KanatypeSensitivity {
            get {
                return _rdlDataSetDefn.KanatypeSensitivity;
            }
            set {
                if (_rdlDataSetDefn.KanatypeSensitivity != value) {
                    _rdlDataSetDefn.KanatypeSensitivity = value;
                    OnPropertyChanged("KanatypeSensitivity");
                }
            }
        }

        /// <summary>
        /// Whether character width should be taken into account when comparing strings.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public TrueFalseAutoEnum WidthSensitivity {
            get {
                return _rdlDataSetDefn.WidthSensitivity;
            }
            set {
                if (_rdlDataSetDefn.WidthSensitivity != value) {
                    _rdlDataSetDefn.WidthSensitivity = value;
                    OnPropertyChanged("WidthSensitivity");
                }
            }
        }

        /// <summary>
        /// Collection of <see cref="DesignFilter"/> instances
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public System.Collections.ObjectModel.ObservableCollection<DesignFilter> Filters {
            get {
                return _filters;
            }
        }

        /// <summary>
        /// Collection of precalculated, complex aggregations of data used in a <see cref="LormeNix.Reporting.ReportEngine.Core.DataSetDefn"/>
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignPrecalculatedValues PrecalculatedValues {
            get {
                return _precalcValues;
            }
        }

        /// <summary>
        /// Holds raw XML text; ToXml parses it and writes only the content of its root element.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public string XmlRowData {
            get {
                return _rdlDataSetDefn.XmlRowData;
            }
            set {
                if (_rdlDataSetDefn.XmlRowData != value) {
                    _rdlDataSetDefn.XmlRowData = value;
                    OnPropertyChanged("XmlRowData");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public string XmlRowFile {
            get {
                return _rdlDataSetDefn.XmlRowFile;
            }
            set {
                if (_rdlDataSetDefn.XmlRowFile != value) {
                    _rdlDataSetDefn.XmlRowFile = value;
                    OnPropertyChanged("XmlRowFile");
                }
            }
        }

        /// <summary>
        /// The same false default is passed to the serializer in ToXml for this flag.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        [Priority(50)]
        [DefaultValue(false)]
        public bool TreatMissingFieldsAsWarnings {
            get {
                return _rdlDataSetDefn.TreatMissingFieldsAsWarnings;
            }
            set {
                if (_rdlDataSetDefn.TreatMissingFieldsAsWarnings != value) {
                    _rdlDataSetDefn.TreatMissingFieldsAsWarnings = value;
                    OnPropertyChanged("TreatMissingFieldsAsWarnings");
                }
            }
        }

        /// <summary>
        /// Internal and not listed as comparable, but still written by ToXml with a false default.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal bool UsesExternalFiltering {
            get {
                return _rdlDataSetDefn.UsesExternalFiltering;
            }
            set {
                if (_rdlDataSetDefn.UsesExternalFiltering != value) {
                    _rdlDataSetDefn.UsesExternalFiltering = value;
                    OnPropertyChanged("UsesExternalFiltering");
                }
            }
        }

        /// <summary>
        /// Read-only; when the definition had no row key, the constructor created an empty
        /// integer-typed expression for it.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        [Priority(40)]
        public DesignExpression RowKey {
            get {
                return _rowKey;
            }
        }

        /// <summary>
        /// Decided by the provider from the name alone; PerformSearch skips internal datasets and
        /// BuildDataSetDescriptor separately skips queries on the internal data source.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal bool IsInternal {
            get {
                return ReportingDataProvider.IsInternalDataSet(_rdlDataSetDefn.Name.Nm);
            }
        }

        #endregion Properties

        #region Overrides
        /// <summary>
        /// Only the name is checked; a named dataset with no fields or query still counts as
        /// populated.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated {
            get {
                return !string.IsNullOrEmpty(_rdlDataSetDefn.Name.Nm);
            }
        }

        /// <summary>
        /// Writes one DataSet element in a fixed order: query, comparison settings, flags, row key,
        /// fields, filters, precalculated values and then any inline rows. Each scalar call passes
        /// a default value, True for CaseSensitivity and False for the other sensitivities.
        /// </summary>
        internal override void ToXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DataSet");
            writer.WriteAttributeString("Name", Name);

            RdlPersistenceHelper.Serialize(writer, _query);
            RdlPersistenceHelper.Serialize(writer, "CaseSensitivity", this.CaseSensitivity.ToString(), TrueFalseAutoEnum.True.ToString());
            RdlPersistenceHelper.Serialize(writer, "Collation", this.Collation);
            RdlPersistenceHelper.Serialize(writer, "AccentSensitivity", this.AccentSensitivity.ToString(), TrueFalseAutoEnum.False.ToString());
            RdlPersistenceHelper.Serialize(writer, "KanatypeSensitivity", this.KanatypeSensitivity.ToString(), TrueFalseAutoEnum.False.ToString());
            RdlPersistenceHelper.Serialize(writer, "WidthSensitivity", this.WidthSensitivity.ToString(), TrueFalseAutoEnum.False.ToString());
            RdlPersistenceHelper.Serialize(writer, "UsesExternalFiltering", this.UsesExternalFiltering, default(bool));
            RdlPersistenceHelper.Serialize(writer, "TreatMissingFieldsAsWarnings", this.TreatMissingFieldsAsWarnings, default(bool));
            RdlPersistenceHelper.Serialize(writer, "RowKey", _rowKey, string.Empty);
            _fields.ToXml(writer);
            _filters.ToXml(writer);
            _precalcValues.ToXml(writer);

            // XmlRowData is serialized separately as its raw XML and has its own namespace...
            if (!string.IsNullOrEmpty(_rdlDataSetDefn.XmlRowData)) {
                XmlDocument xmlRows = new XmlDocument();
                xmlRows.LoadXml(_rdlDataSetDefn.XmlRowData);

                if (xmlRows.DocumentElement != null) {
                    // The root element's own tag is dropped: its children are written inside a
                    // Rows element in the persistence helper's namespace, so a root such as Data
                    // holding two Row elements becomes Rows holding those two Row elements.
                    writer.WriteStartElement(RdlPersistenceHelper.FyiNamespace, "Rows", RdlPersistenceHelper.FyiNamespaceURI);
                    xmlRows.DocumentElement.WriteContentTo(writer);
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Breakup will make the code more complex")]
        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded) {
            List<DesignProperty> properties = base.GetComparisonProperties(beingExpanded);

            // The DataProvider value decides which query properties take part in a comparison.
            // A missing DataSourceDefn or ConnectionProperties is treated as an external
            // provider, as in BuildDataSetDescriptor and UpdateStatus.
            if (_query.DataSourceDefn?.ConnectionProperties?.DataProvider == "LormeNix") {
                // We don't want to compare CommandText or Timeout for internal DataSetDefns...this applies to the RDL DS
                RemoveProperty(properties, "CommandText", typeof(DesignExpression));
                // Removal is by name and type, so a property with the same name but another type
                // stays in the list.
                RemoveProperty(properties, "Timeout", typeof(int));
            } else {
                // ... and these internal ones shouldn't exist for external DataSetDefns ...
                RemoveProperty(properties, "Category", typeof(string));
                RemoveProperty(properties, "ResultSet", typeof(string));
                RemoveProperty(properties, "Description", typeof(string));
            }
            return properties;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Breakup will make the code more complex")]
        public override List<BaseDesignItem> GetComparisonChildren() {
            List<BaseDesignItem> result = base.GetComparisonChildren();
            result.AddRange(this.Fields.Values);
            result.AddRange(Query.QueryParameters);
            result.AddRange(Filters);
            result.AddRange(PrecalculatedValues);
            return result;
        }

        /// <summary>
        /// Returning itself makes this dataset the top of the document path for its children,
        /// rather than an ancestor further up.
        /// </summary>
        public override BaseDesignItem GetDocumentPathRoot() {
            return this;
        }
        #endregion Overrides
    }
}
