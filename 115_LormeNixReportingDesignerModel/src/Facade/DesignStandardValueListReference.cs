using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using System;
using System.Xml;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Provides reference to an external, shared value set
    /// </summary>
    public class DesignStandardValueListReference : BaseDesignItem
    {
        /// <summary>
        /// Unlike the other wrappers, these setters raise no property-changed notifications.
        /// Callers must refresh any bound views themselves.
        /// </summary>
        private StandardValueListReference _rdlStandardValueListReference;


        internal DesignStandardValueListReference(BaseDesignItem parent, StandardValueListReference rdlStandardValueListReference)
            : base(parent, rdlStandardValueListReference)
        {
            _rdlStandardValueListReference = rdlStandardValueListReference;
        }


        /// <summary>
        /// Gets or sets the data source from which this list is to be sourced
        /// </summary>
        [Comparable(ExpansionMode.NotVisible)]
        public string DataSourceName
        {
            get { return _rdlStandardValueListReference.DataSourceName; }
            set { _rdlStandardValueListReference.DataSourceName = value; }
        }


        /// <summary>
        /// Gets or sets the name of the list to be accessed from the data source
        /// </summary>
        public string ListName
        {
            get { return _rdlStandardValueListReference.ListName; }
            set { _rdlStandardValueListReference.ListName = value; }
        }


        /// <summary>
        /// Gets ort sets the unique id of the list to be accessed from the data source
        /// </summary>
        [Comparable(ExpansionMode.NotVisible)]
        public Guid ListId
        {
            get { return _rdlStandardValueListReference.ListId; }
            set { _rdlStandardValueListReference.ListId = value; }
        }


        /// <summary>
        /// Gets or sets the view configuration to apply to the list when accessing the list from the data source
        /// </summary>
        public string ConfigurationString
        {
            get { return _rdlStandardValueListReference.ConfigurationString; }
            set { _rdlStandardValueListReference.ConfigurationString = value; }
        }


        /// <summary>
        /// Gets or sets the underlying value type of items in this list
        /// </summary>
        [Comparable(ExpansionMode.NotVisible)]
        public ExternalListValueType ValueType
        {
            get { return _rdlStandardValueListReference.ValueType; }
            set { _rdlStandardValueListReference.ValueType = value; }
        }


        /// <summary>
        /// Gets or sets whether the reference is a legacy version, which will attempt to locate the
        /// referenced values using the List Name, or not, which will attempt to locate the referenced
        /// list using the List Id
        /// </summary>
        [Comparable(ExpansionMode.NotVisible)]
        public bool IsLegacy
        {
            get { return _rdlStandardValueListReference.IsLegacy; }
            set { _rdlStandardValueListReference.IsLegacy = value; }
        }


        #region Control Members

        /// <inheritdoc />
        internal override bool IsPopulated
        {
            // A reference is usable only with a data source and at least one way to locate the
            // list, either a non-empty id or a name. For example, a data source with an empty id
            // and the name "Regions" is populated.
            get { return !string.IsNullOrEmpty(DataSourceName) && ((ListId != Guid.Empty) || !string.IsNullOrEmpty(ListName)); }
        }


        /// <inheritdoc />
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("StandardValueListReference");
            writer.WriteElementString("DataSourceName", _rdlStandardValueListReference.DataSourceName);
            // Legacy references are saved by name only. Others are saved by id plus configuration,
            // so the name, and for legacy references the id, are not written out.
            if (_rdlStandardValueListReference.IsLegacy)
            {
                writer.WriteElementString("StandardValueListName", _rdlStandardValueListReference.ListName);
            }
            else
            {
                writer.WriteElementString("StandardValueListId", _rdlStandardValueListReference.ListId.ToString());
                Helpers.RdlPersistenceHelper.Serialize(writer, "ConfigurationString", _rdlStandardValueListReference.ConfigurationString);
            }
            writer.WriteEndElement();
        }


        /// <summary>
        /// Updates the settings for the reference given the supplied information by the caller
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="selectionList"></param>
        /// <param name="configuration"></param>
        internal void Update(string dataSourceName, IExternalSelectionList selectionList, string configuration)
        {
            DataSourceName = dataSourceName;
            if (selectionList != null)
            {
                // A list with a real id becomes a non-legacy reference. One without an id becomes
                // legacy and keeps the previous ListId and ConfigurationString, which ToXml will
                // not write.
                if (selectionList.Id != Guid.Empty)
                {
                    ListId = selectionList.Id;
                    ConfigurationString = configuration;
                    IsLegacy = false;
                }
                else
                {
                    IsLegacy = true;
                }
                // The display name is kept in both cases so that a legacy reference can still be
                // found by name.
                ListName = selectionList.DisplayName;
                ValueType = selectionList.ValueType;
            }
            else
            {
                // A null list clears both identifiers, but IsLegacy and ConfigurationString keep
                // their earlier values.
                ListName = null;
                ListId = Guid.Empty;
                ValueType = ExternalListValueType.NoneSelected;
            }
        }


        /// <summary>
        /// Clears the list reference settings
        /// </summary>
        internal void Clear()
        {
            // ValueType, IsLegacy and ConfigurationString are left unchanged. Clearing only
            // empties the data source and list identifiers, which makes IsPopulated false.
            DataSourceName = string.Empty;
            ListName = string.Empty;
            ListId = Guid.Empty;
        }

        #endregion
    }
}
