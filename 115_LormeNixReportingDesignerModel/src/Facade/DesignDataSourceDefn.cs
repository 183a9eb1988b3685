/*
 * Wraps a report data source definition for the designer and keeps the wrapper's properties in
 * step with the underlying definition, raising a change notice whenever a value actually changes.
 * The constructor fills in missing connection properties. For the "LormeNix" provider it also
 * builds a context descriptor from the connect string and the stored allowed types. That
 * descriptor backs the context-type properties, decides which context elements ToXml writes, and
 * is rebuilt or dropped by RefreshSupportedContextTypes and ClearContextData when the provider
 * changes. GetComparisonProperties hides properties according to the provider and whether the
 * owning report is a report block, and GetComparisonChildren lists the data sets that query this
 * data source.
 */
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    public class DesignDataSourceDefn : BaseDesignItem, IDesignContextController
    {
        /// <summary>
        /// The underlying definition that most properties read from and write to directly, so
        /// changes made through this wrapper land in the persisted definition.
        /// </summary>
        DataSourceDefn _rdlDataSourceDefn;

        DesignConnectionProperties _connectionProperties;
        /// <summary>
        /// Null unless the provider is "LormeNix"; code reading it through ContextDescriptor or
        /// AllowedParentTypes must allow for that.
        /// </summary>
        MementoContextTypesDescriptor _contextDescriptor;

        /// <summary>
        /// Not serialized, so after deserialization the list is null and the flag below is false,
        /// and the commands are loaded again on first use.
        /// </summary>
        [NonSerialized]
        IReadOnlyList<DataCommandDescriptor> _commandDescriptors;

        [NonSerialized]
        bool _descriptorsLoadAttempted;

        //constructor

        internal DesignDataSourceDefn(BaseDesignItem parent, 
            DataSourceDefn rdlDataSourceDefn)
            : base(parent, rdlDataSourceDefn)
        {
            // Stored before the null check below, which may attach new connection properties to
            // this same definition.
            _rdlDataSourceDefn = rdlDataSourceDefn;

            // Connection properties are created when absent so the wrapper below always has an
            // object to bind to; the definition is changed in place.
            if (_rdlDataSourceDefn.ConnectionProperties == null)
            {
                _rdlDataSourceDefn.ConnectionProperties =
                    CreateRDLConnectionProperties();
            }

            _connectionProperties =
                new DesignConnectionProperties(this, _rdlDataSourceDefn.ConnectionProperties);

            // Context descriptors are built only for the "LormeNix" provider; for other providers
            // _contextDescriptor stays null and ContextDescriptor returns null.
            if (_connectionProperties.DataProvider == "LormeNix")
            {
                // Stays empty when the connect string is null or empty, so the descriptor then
                // reports no supported types.
                var supportedTypes = new List<LormeNix.Reporting.ReportEngine.DataContext.DataContextType>();

                if (!string.IsNullOrEmpty(_rdlDataSourceDefn.ConnectionProperties.ConnectstringValue))
                {
                    supportedTypes.AddRange(DataProviderHelper.RetrieveSupportedContextTypes(_rdlDataSourceDefn.ConnectionProperties.ConnectstringValue));
                }

                // The stored allowed types are turned into the multi-context text form that the
                // descriptor constructor takes.
                string selectedTypesStr =
                    LormeNix.Reporting.ReportEngine.DataContext.DataContextHelper.CreateMultiContextText(
                    _rdlDataSourceDefn.AllowedContextTypes);

                _contextDescriptor = new MementoContextTypesDescriptor(supportedTypes, selectedTypesStr);

                if (_rdlDataSourceDefn.AllowedParentContextTypes != null)
                {
                    var parentTypes = new List<LormeNix.Reporting.ReportEngine.DataContext.DataContextType>();
                    // Copied into a new list, so later edits through the descriptor do not change
                    // the definition's own list.
                    parentTypes.AddRange(_rdlDataSourceDefn.AllowedParentContextTypes);
                    this._contextDescriptor.ParentSelectedContextTypes = parentTypes;
                }
            }
        }

        #region DesignProperty

        [Priority(0)]
        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public String Name
        {
            get
            {
                return _rdlDataSourceDefn.Name.Nm;
            }
            set
            {
                // The change notice is raised only when the value differs, so assigning the same
                // name again is silent.
                if (_rdlDataSourceDefn.Name.Nm != value)
                {
                    _rdlDataSourceDefn.Name.Nm = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public bool Transaction
        {
            get
            {
                return _rdlDataSourceDefn.Transaction;
            }
            set
            {
                if (_rdlDataSourceDefn.Transaction != value)
                {
                    _rdlDataSourceDefn.Transaction = value;
                    OnPropertyChanged("Transaction");
                }
            }
        }

        [Comparable(ExpansionMode.ExpandedOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public DesignConnectionProperties ConnectionProperties
        {
            get { return _connectionProperties; }
            set
            {
                if (_connectionProperties != value)
                {
                    _connectionProperties = value;
                    OnPropertyChanged("ConnectionProperties");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public String DataSourceReference
        {
            get
            {
                return _rdlDataSourceDefn.DataSourceReference;
            }
            set
            {
                if (_rdlDataSourceDefn.DataSourceReference != value)
                {
                    _rdlDataSourceDefn.DataSourceReference = value;
                    OnPropertyChanged("DataSourceReference");
                }
            }
        }

        #endregion

        #region Extensions

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // A data source counts as populated as soon as it has a non-empty name, whatever its
            // connection settings hold.
            get { return !String.IsNullOrEmpty(Name); }
        }

        [Priority(30)]
        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public List<LormeNix.Reporting.ReportEngine.DataContext.DataContextType> AllowedContextTypes
        {
            // Throws when the provider is not "LormeNix", because the descriptor is then null.
            get { return this.ContextDescriptor.SelectedContextTypes; }
        }

        [Priority(30)]
        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        public List<LormeNix.Reporting.ReportEngine.DataContext.DataContextType> AllowedParentTypes
        {
            // Like AllowedContextTypes, this reads through ContextDescriptor and needs a non-null
            // descriptor.
            get { return this.ContextDescriptor.ParentSelectedContextTypes; }
        }

        [Priority(40)]
        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        [DefaultValue(null)]
        public LormeNix.Reporting.ReportEngine.DataContext.DataContextType? BlockContextType
        {
            // The same value as PrimaryContextType under another name; GetComparisonProperties
            // shows this one for report blocks and PrimaryContextType for other reports.
            get { return this.PrimaryContextType; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal IReadOnlyList<DataCommandDescriptor> CommandDescriptors {
            get
            {
                // Loaded on first access only. AsReadOnly wraps the list returned by
                // DesignerUtility, so later reads return that same wrapper.
                if (_commandDescriptors == null && !_descriptorsLoadAttempted)
                {
                    _commandDescriptors = DesignerUtility.GetAvailableCommands(this).AsReadOnly();
                    _descriptorsLoadAttempted = true;
                }

                return _commandDescriptors;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public MementoContextTypesDescriptor ContextDescriptor
        {
            get { return this._contextDescriptor; }
        }

        [Priority(40)]
        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        [DefaultValue(null)]
        public LormeNix.Reporting.ReportEngine.DataContext.DataContextType? PrimaryContextType
        {
            get {
                // None in the definition is shown to the designer as null, matching the
                // DefaultValue(null) attribute.
                if (_rdlDataSourceDefn.PrimaryContextType == LormeNix.Reporting.ReportEngine.DataContext.DataContextType.None) {
                    return null;
                }

                return _rdlDataSourceDefn.PrimaryContextType;
            }
            set
            {
                // Null is stored as None, so setting null or None leaves the definition in the
                // same state and the getter then returns null.
                var designTimeValue = value ?? LormeNix.Reporting.ReportEngine.DataContext.DataContextType.None;

                if (_rdlDataSourceDefn.PrimaryContextType != designTimeValue)
                {
                    this._rdlDataSourceDefn.PrimaryContextType = designTimeValue;
                    this.OnPropertyChanged("PrimaryContextType");
                    // A real change of context type also marks the owning report's live preview
                    // for rebuilding.
                    this.GetDesignReport().LivePreviewRebuildNeeded = true;
                }
            }
        }

        [Priority(50)]
        [Comparable(ExpansionMode.VisibleOnly)]
        [Expandable(ExpansionMode.NotVisible)]
        [DefaultValue(null)]
        public LormeNix.Reporting.ReportEngine.DataContext.DataContextType? SecondaryContextType
        {
            get
            {
                if (_rdlDataSourceDefn.SecondaryContextType == LormeNix.Reporting.ReportEngine.DataContext.DataContextType.None) {
                    return null;
                }

                return _rdlDataSourceDefn.SecondaryContextType;
            }
            set
            {
                // Same null-to-None mapping as PrimaryContextType.
                var designTimeValue = value ?? LormeNix.Reporting.ReportEngine.DataContext.DataContextType.None;

                if (_rdlDataSourceDefn.SecondaryContextType != designTimeValue)
                {
                    _rdlDataSourceDefn.SecondaryContextType = designTimeValue;
                    OnPropertyChanged("SecondaryContextType");
                    this.GetDesignReport().LivePreviewRebuildNeeded = true;
                }
            }
        }

        /// <summary>
        /// Writes a DataSource element. Its Name is an attribute; transaction, reference and
        /// connection properties are child elements in that order.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("DataSource");
            writer.WriteAttributeString("Name", Name);
            
            RdlPersistenceHelper.Serialize(writer, "Transaction", Transaction, false);
            RdlPersistenceHelper.Serialize(writer, "DataSourceReference", DataSourceReference);
            RdlPersistenceHelper.Serialize(writer, ConnectionProperties);

            // The two context-list elements are written only while a descriptor exists, that is,
            // for the "LormeNix" provider or after RefreshSupportedContextTypes has built one.
            if (this._contextDescriptor != null)
            {
                string serType = LormeNix.Reporting.ReportEngine.DataContext.DataContextHelper.CreateMultiContextText(this._contextDescriptor.SelectedContextTypes);
                // The selected types go out in the same multi-context text form the constructor
                // reads, with the text of Command passed as the extra argument.
                RdlPersistenceHelper.Serialize(writer, "AllowedContextTypes", serType, LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Command.ToString());

                string parentSerType = LormeNix.Reporting.ReportEngine.DataContext.DataContextHelper.CreateMultiContextText(this._contextDescriptor.ParentSelectedContextTypes);
                RdlPersistenceHelper.Serialize(writer, "AllowedParentContextTypes", parentSerType, LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Command.ToString());
            }

            // The primary and secondary types are written for every provider, using the raw stored
            // value (None rather than null), with the text of None passed as the extra argument.
            RdlPersistenceHelper.Serialize(writer, "PrimaryContextType", _rdlDataSourceDefn.PrimaryContextType.ToString(), LormeNix.Reporting.ReportEngine.DataContext.DataContextType.None.ToString());
            RdlPersistenceHelper.Serialize(writer, "SecondaryContextType", _rdlDataSourceDefn.SecondaryContextType.ToString(), LormeNix.Reporting.ReportEngine.DataContext.DataContextType.None.ToString());

            writer.WriteEndElement();
        }

        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            // Starts from the base list and removes entries. Trace: a "LormeNix" data source in a
            // report block loses ConnectString, PrimaryContextType, SecondaryContextType and
            // AllowedContextTypes. In an ordinary report it loses ConnectString, BlockContextType
            // and AllowedParentTypes. Any other provider loses DataProviderName and all five
            // context properties.
            List<DesignProperty> props = base.GetComparisonProperties(beingExpanded);

            // The connect string and the provider name are alternatives: the "LormeNix" provider
            // hides ConnectString, and every other provider hides DataProviderName.
            bool isLormeNixProvider = ConnectionProperties.DataProvider == "LormeNix";

            if (isLormeNixProvider)
            {
                ObservableItem.RemoveProperty(props, "ConnectString", typeof(DesignExpression));
            }
            else
            {
                ObservableItem.RemoveProperty(props, "DataProviderName", typeof(string));
            }

            //Remove some unneeded properties for reports and report blocks
            DesignReport drep = GetDesignReport();
            // Without an owning report only the connection property is removed, and all context
            // properties stay.
            if (drep != null)
            {
                // The primary and secondary types and the allowed types apply only to "LormeNix"
                // sources outside report blocks.
                if (!isLormeNixProvider || drep.IsReportBlock)
                {
                    ObservableItem.RemoveProperty(props, "PrimaryContextType", typeof(ReportEngine.DataContext.DataContextType?));
                    ObservableItem.RemoveProperty(props, "SecondaryContextType", typeof(ReportEngine.DataContext.DataContextType?));
                    ObservableItem.RemoveProperty(props, "AllowedContextTypes", typeof(List<ReportEngine.DataContext.DataContextType>));
                }

                // The block type and the allowed parent types apply only to "LormeNix" sources
                // inside report blocks.
                if (!isLormeNixProvider || !drep.IsReportBlock)
                {
                    ObservableItem.RemoveProperty(props, "BlockContextType", typeof(ReportEngine.DataContext.DataContextType?));
                    ObservableItem.RemoveProperty(props, "AllowedParentTypes", typeof(List<ReportEngine.DataContext.DataContextType>));
                }
            }

            return props;
        }

        public override List<BaseDesignItem> GetComparisonChildren()
        {
            // Children are the base children plus every data set in the owning report whose query
            // points at this data source.
            List<BaseDesignItem> children = base.GetComparisonChildren();

            DesignReport dr = this.GetDesignReport();

            // With no owning report, only the base children are returned.
            if (dr != null)
            {
                foreach (DesignDataSetDefn dataSetDefn in dr.DataSetDefinitions)
                {
                    if (dataSetDefn.Query.DataSourceDefn == this)
                        children.Add(dataSetDefn);
                }
            }

            return children;
        }

        public override BaseDesignItem GetDocumentPathRoot()
        {
            // The data source acts as its own root for document paths.
            return this;
        }

        internal void ClearContextData()
        {
            // The selections are cleared before the descriptor is dropped, so anything still
            // holding the old descriptor sees none.
            if (this._contextDescriptor != null)
            {
                this._contextDescriptor.SelectedContextTypes = null;
                this._contextDescriptor.ParentSelectedContextTypes = null;

                this._contextDescriptor = null;
                this.OnPropertyChanged("ContextDescriptor");
            }

            // Goes through the property setters, so each type that is not already None raises its
            // own change notice and flags the live preview.
            this.PrimaryContextType = ReportEngine.DataContext.DataContextType.None;
            this.SecondaryContextType = ReportEngine.DataContext.DataContextType.None;
        }

        public void RefreshSupportedContextTypes()
        {
            // Switching away from the "LormeNix" provider drops all context data; switching to it
            // builds a descriptor from the current connect string.
            if (ConnectionProperties.DataProvider != "LormeNix")
            {
                //clear the data included the context and try to continue
                ClearContextData();
            }
            else
            {
                // The supported types are read again from the current connect string; they stay
                // empty when the connect string is null or empty.
                var supportedTypes = new List<ReportEngine.DataContext.DataContextType>();

                if (!string.IsNullOrEmpty(_rdlDataSourceDefn.ConnectionProperties.ConnectstringValue))
                {
                    supportedTypes.AddRange(DataProviderHelper.RetrieveSupportedContextTypes(_rdlDataSourceDefn.ConnectionProperties.ConnectstringValue));
                }

                // An existing descriptor keeps its current selections and only has its supported
                // set replaced; a new one starts with an empty selection text.
                if (this._contextDescriptor != null)
                {
                    this._contextDescriptor.SupportedContextTypes = supportedTypes;
                }
                else
                {
                    this._contextDescriptor = new MementoContextTypesDescriptor(supportedTypes, string.Empty);
                }

                this.OnPropertyChanged("ContextDescriptor");

                // After the supported set changes, a primary or secondary type the descriptor no
                // longer supports falls back to Command through the setter, which notifies and
                // flags the live preview.
                if (this.PrimaryContextType.HasValue)
                {
                    //reset the type to Report if not supported anymore
                    if (!ContextTypesDescriptor.IsContextTypeSupported(this._contextDescriptor, this.PrimaryContextType.Value))
                    {
                        this.PrimaryContextType = ReportEngine.DataContext.DataContextType.Command;
                    }
                }

                if (this.SecondaryContextType.HasValue)
                {
                    //reset the type to Report if not supported anymore
                    if (!ContextTypesDescriptor.IsContextTypeSupported(this._contextDescriptor, this.SecondaryContextType.Value))
                    {
                        this.SecondaryContextType = ReportEngine.DataContext.DataContextType.Command;
                    }
                }
            }
        }

        #endregion //Extensions
    }

}
