/*
 * Wraps an engine ActivePreviewValues object for the designer, exposing which source supplies the
 * preview values plus one wrapper for each possible source: a data set reference, a standard value
 * list reference, internal label/value pairs, or an embedded list name. The constructor creates
 * missing engine sub-objects first, so all three wrappers exist and stay bound to the same engine
 * object whatever source is currently selected. ValuesSourceType is the switch that IsPopulated,
 * ToXml, GetComparisonChildren, ToString and PerformSearch all read, so each of them looks only at
 * the active source and ignores the others. CreateInternalValue builds a single new internal pair.
 */
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    public class DesignActivePreviewValues : BaseDesignItem
    {
        /// <summary>
        /// Backing engine object; the properties below read and write through it, and the three
        /// wrappers bind to its sub-objects.
        /// </summary>
        private LormeNix.Reporting.ReportEngine.Core.ActivePreviewValues _rdlActivePreviewValues;
        private DesignDataSetReference _dataSetReference;
        private DesignStandardValueListReference _standardValueListReference;
        private DesignParameterValues _internalValues;

        internal DesignActivePreviewValues(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.ActivePreviewValues rdlActivePreviewValues)
              : base(parent, rdlActivePreviewValues)
        {
            // Each missing sub-object is created and attached to the engine object before it is
            // wrapped. This keeps every wrapper backed by a real object, so changing
            // ValuesSourceType later never finds a null source to wrap.
            _rdlActivePreviewValues = rdlActivePreviewValues;

            //-----------------------------------------------------------------------
            //Created the DataSetReference, Internal ValueList As Defaults
            //-----------------------------------------------------------------------
            if (_rdlActivePreviewValues.DataSetReference == null)
            {
                _rdlActivePreviewValues.DataSetReference = this.CreateRDLDataSetReference();
            }

            _dataSetReference = new DesignDataSetReference(this, _rdlActivePreviewValues.DataSetReference);

            if (_rdlActivePreviewValues.StandardValueListReference == null)
            {
                _rdlActivePreviewValues.StandardValueListReference = this.CreateRDLStandardValueListReference();
            }

            _standardValueListReference = new DesignStandardValueListReference(this, _rdlActivePreviewValues.StandardValueListReference);

            if (_rdlActivePreviewValues.InternalValues == null)
            {
                _rdlActivePreviewValues.InternalValues = this.CreateRDLParameterValues();
            }
            _internalValues = new DesignParameterValues(this, _rdlActivePreviewValues.InternalValues);
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public LormeNix.Reporting.ReportEngine.Core.ValueSourceType ValuesSourceType
        {
            // Unlike EmbeddedListName, this setter writes straight through and raises no change
            // notification.
            get { return _rdlActivePreviewValues.ValuesSourceType; }
            set { _rdlActivePreviewValues.ValuesSourceType = value; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignStandardValueListReference StandardValueListReference
        {
            get { return _standardValueListReference; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignDataSetReference DataSetReference
        {
            get { return _dataSetReference; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public System.Collections.ObjectModel.ObservableCollection<DesignParameterValue> InternalValues
        {
            get { return _internalValues; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string EmbeddedListName
        {
            get
            {
                return _rdlActivePreviewValues.EmbeddedListName;
            }
            set
            {
                // A notification is raised only when the name actually changes; assigning the same
                // string again does nothing.
                if (_rdlActivePreviewValues.EmbeddedListName != value)
                {
                    _rdlActivePreviewValues.EmbeddedListName = value;
                    OnPropertyChanged(nameof(EmbeddedListName));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get 
            {
                // Only the active source decides the result. With DataSet selected, an empty
                // internal list or list reference has no effect on it.
                switch (_rdlActivePreviewValues.ValuesSourceType)
                {
                    case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.DataSet:
                        return _dataSetReference.IsPopulated;
                    case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.StandardValueList:
                        return _standardValueListReference.IsPopulated;
                    case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.Internal:
                        return _internalValues.IsPopulated;
                    case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.EmbeddedValueList:
                        // Whitespace counts as empty here, so a name of "  " leaves an embedded
                        // list unpopulated.
                        return !string.IsNullOrWhiteSpace(_rdlActivePreviewValues.EmbeddedListName);

                }
                // Reached for ValueSourceType.None and for any value not listed above.
                return false;
            }
        }

        internal override void ToXml(XmlWriter writer)
        {
            // The type element is always written first; the source-specific content follows it.
            // For None, nothing follows, so the element holds only the type.
            writer.WriteStartElement(nameof(ActivePreviewValues));

            writer.WriteElementString(nameof(ValuesSourceType), ValuesSourceType.ToString());

            // Only the active source is written. The inactive wrappers that the constructor
            // created are left out of the XML.
            switch (ValuesSourceType)
            {
                case ReportEngine.Core.ValueSourceType.DataSet:
                    RdlPersistenceHelper.Serialize(writer, _dataSetReference);
                    break;
                case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.Internal:
                    _internalValues.ToXml(writer);
                    break;
                case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.StandardValueList:
                    RdlPersistenceHelper.Serialize(writer, _standardValueListReference);
                    break;
                case ReportEngine.Core.ValueSourceType.EmbeddedValueList:
                    writer.WriteElementString(nameof(EmbeddedListName), EmbeddedListName);
                    break;
            }
            writer.WriteEndElement();
        }

        public override System.Collections.Generic.List<BaseDesignItem> GetComparisonChildren()
        {
            // Base children come first, then the children of the active source. EmbeddedValueList
            // and None add nothing, because the embedded name is compared as a property rather
            // than as a child.
            System.Collections.Generic.List<BaseDesignItem> list = base.GetComparisonChildren();

            switch (this.ValuesSourceType)
            {
                case ReportEngine.Core.ValueSourceType.Internal:
                    list.AddRange(this.InternalValues);
                    break;
                case ReportEngine.Core.ValueSourceType.DataSet:
                    list.Add(this.DataSetReference);
                    break;
                case ReportEngine.Core.ValueSourceType.StandardValueList:
                    list.Add(this.StandardValueListReference);
                    break;
            }

            return list;
        }

        public override string ToString()
        {
            // Each case fills a localized format string with the name of the active source; an
            // unlisted value falls through to an empty string.
            switch (_rdlActivePreviewValues.ValuesSourceType)
            {
                case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.None:
                    return ReportingResourceHelper.GetResourceString("DesignerModel_DesignActivePreviewValues_NoneDefined");
                case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.Internal:
                    return ReportingResourceHelper.GetResourceString("DesignerModel_DesignActivePreviewValues_InternalDefined");  
                case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.StandardValueList:
                    return string.Format(ReportingResourceHelper.GetResourceString("DesignerModel_DesignActivePreviewValues_StandardValueListDefinedFormat"), this.StandardValueListReference.ListName); 
                case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.DataSet:
                    return string.Format(ReportingResourceHelper.GetResourceString("DesignerModel_DesignActivePreviewValues_DataSetValuesDefinedFormat"), this.DataSetReference.DataSetName);
                case LormeNix.Reporting.ReportEngine.Core.ValueSourceType.EmbeddedValueList:
                    return string.Format(ReportingResourceHelper.GetResourceString("DesignerModel_DesignActivePreviewValues_EmbeddedValueListDefinedFormat"), this.EmbeddedListName); 
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds a label/value pair parented to this object. The pair is not added to
        /// InternalValues here, so the caller must insert it into that collection.
        /// </summary>
        public DesignParameterValue CreateInternalValue(string name, string value)
        {
            ParameterValue rdlParamValue = this.CreateRDLParameterValueHeader();
            var designParamValue = new DesignParameterValue(this, rdlParamValue);
            designParamValue.Label.Expression = name;
            designParamValue.Value.Expression = value;
            // The value expression is marked as string-typed, so a value such as "42" is stored as
            // text rather than as a number.
            designParamValue.Value.UpdateExpressionType(System.TypeCode.String);
            return designParamValue;
        }

        public void PerformSearch(DesignTextbox parentTextbox, BaseSearcher searcher)
        {
            // The source type itself is always searched, before any source-specific content, with
            // ActivePreviewValues as the search label.
            searcher.Search(parentTextbox, nameof(ActivePreviewValues), this.ValuesSourceType);

            if (this.ValuesSourceType == ValueSourceType.Internal && this.InternalValues != null)
            {
                foreach (var internalValue in this.InternalValues)
                {
                    // Null or unpopulated pairs are skipped; for each remaining pair, both the
                    // label and the value expressions are searched.
                    if (internalValue != null && internalValue.IsPopulated)
                    {
                        searcher.Search(parentTextbox, nameof(ActivePreviewValues), internalValue.Label);
                        searcher.Search(parentTextbox, nameof(ActivePreviewValues), internalValue.Value);
                    }
                }
            }

            else if (this.ValuesSourceType == ValueSourceType.DataSet && this.DataSetReference.IsPopulated)
            {
                searcher.Search(parentTextbox, nameof(ActivePreviewValues), this.DataSetReference);
                // Field names are searched in field-reference form; a LabelField of "Name" is
                // searched as "Fields!Name".
                searcher.Search(parentTextbox, nameof(ActivePreviewValues), $"Fields!{this.DataSetReference.LabelField}");
                searcher.Search(parentTextbox, nameof(ActivePreviewValues), $"Fields!{this.DataSetReference.ValueField}");
            }
            else if (this.ValuesSourceType == ValueSourceType.EmbeddedValueList)
            {
                // Unlike the data set branch, this runs even when the list name is empty.
                searcher.Search(parentTextbox, nameof(ActivePreviewValues), this.EmbeddedListName);
            }
        }
    }
}
