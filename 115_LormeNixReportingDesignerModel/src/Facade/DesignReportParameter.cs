using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.OutputContext;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using DataType=LormeNix.Reporting.ReportEngine.Core.DataType;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Design-time wrapper over an RDL ReportParameter. Most properties read and write the wrapped
    /// element directly, so edits show up in the report definition at once. The three
    /// delivery-target flags are held only in this object and are written out by ToXml.
    /// </summary>
    [Serializable]
    public class DesignReportParameter : BaseDesignItem
    {
        private readonly ReportParameter _rdlReportParameter;
        private ReportParameterDefinition _parameterEntity;
        private DesignDefaultValue _defaultValue;
        private DesignValidValues _validValues;
        private bool _isAllowedForFileOutput;
        private bool _isAllowedForEmailOutput;
        private bool _isAllowedForPrinterOutput;

       


        #region DesignReportParameter Construction

        /// <summary>
        /// Fills in a missing DefaultValue or ValidValues on the RDL element before wrapping it.
        /// That way DefaultValue and ValidValues on this object are never null, even for a
        /// parameter read from XML that had neither.
        /// </summary>
        internal DesignReportParameter(BaseDesignItem parent, ReportParameter rdlReportParameter)
            : base(parent, rdlReportParameter)
        {
            #region RDL Link Initialization

            _rdlReportParameter = rdlReportParameter;

            // The expression type comes from the data type at construction time. A later change to
            // DataType does not rebuild the default value wrapper.
            ExpressionType expressionType = DataType.ConvertToExpressionType(_rdlReportParameter.DataTypeCode);

            if (_rdlReportParameter.DefaultValue == null)
                _rdlReportParameter.DefaultValue = CreateRDLDefaultValue(expressionType);

            _defaultValue = new DesignDefaultValue(this, _rdlReportParameter.DefaultValue, expressionType);

            if (_rdlReportParameter.ValidValues == null)
                _rdlReportParameter.ValidValues = CreateRDLValidValues();

            _validValues = new DesignValidValues(this, _rdlReportParameter.ValidValues);

            #endregion

            #region Initialize Allowed Target Types

            // An absent delivery-type list means no restriction. ToXml leaves out
            // AllowedDeliveryTypes when all three flags are true, so a save followed by a reload
            // gives back this same state.
            if (_rdlReportParameter.DeliveryTypes == null)
            {
                //by default all delivery types allowed
                _isAllowedForFileOutput = true;
                _isAllowedForPrinterOutput = true;
                _isAllowedForEmailOutput = true;
                // An early return is safe only because target-type setup is the last step. Any
                // initialization added after this region would be skipped for parameters without
                // delivery types.
                return;
            }

            //if enabled target types are specified then only those values should be enabled, rest disabled 
            foreach (TargetType type in _rdlReportParameter.DeliveryTypes)
            {
                switch (type)
                {
                    case TargetType.File:
                        _isAllowedForFileOutput = true;
                        break;
                    case TargetType.Printer:
                        _isAllowedForPrinterOutput = true;
                        break;
                    case TargetType.EmailAttach:
                    // Both e-mail variants map to the same single flag. ToXml writes both back
                    // whenever e-mail is allowed.
                    case TargetType.EmailBody:
                        _isAllowedForEmailOutput = true;
                        break;
                }
            }

            #endregion
        }

        /// <summary>
        /// Builds the RDL element from the entity's stored definition and has no design parent. The
        /// entity is kept only so ParameterEntity can return it. Clone and other paths that bypass
        /// this constructor leave ParameterEntity null.
        /// </summary>
        public DesignReportParameter(ReportParameterDefinition parameterEntity) : this(null, CreateRdlReportParameter(parameterEntity))
        {
            _parameterEntity = parameterEntity;
        }

        #endregion

        #region Design Properties

        [Comparable(ExpansionMode.NotVisible)]
        public ReportParameter RdlReportParameter
        {
            get { return _rdlReportParameter; }
        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(0)]
        public string Name
        {
            // Assumes the RDL element always has a Name node. A null Name throws here and also in
            // ToXml.
            get { return _rdlReportParameter.Name.Nm; }
            set
            {
                if (_rdlReportParameter.Name.Nm != value)
                {
                    _rdlReportParameter.Name.Nm = value;
                    OnPropertyChanged("Name");
                }
            }

        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(5)]
        public TypeCode DataType
        {
            get { return _rdlReportParameter.DataTypeCode; }
            set
            {
                if (_rdlReportParameter.DataTypeCode != value)
                {
                    _rdlReportParameter.DataTypeCode = value;
                    OnPropertyChanged("DataType");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(15)]
        [System.ComponentModel.DefaultValue(false)]
        public bool IsNullable
        {
            get { return _rdlReportParameter.Nullable; }
            set
            {
                if (_rdlReportParameter.Nullable != value)
                {
                    _rdlReportParameter.Nullable = value;
                    OnPropertyChanged("IsNullable");
                }
            }
        }


        [Comparable(ExpansionMode.NotVisible)]
        public bool IsHidden
        {
            get { return _rdlReportParameter.Hidden; }
            set
            {
                if (_rdlReportParameter.Hidden != value)
                {
                    _rdlReportParameter.Hidden = value;
                    OnPropertyChanged("IsHidden");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(30)]
        [System.ComponentModel.DefaultValue(false)]
        public bool IsMultiValue
        {
            get { return _rdlReportParameter.MultiValue; }
            set
            {
                if (_rdlReportParameter.MultiValue != value)
                {
                    _rdlReportParameter.MultiValue = value;
                    OnPropertyChanged("IsMultiValue");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(20)]
        [System.ComponentModel.DefaultValue(false)]
        public bool AllowBlank
        {
            get { return _rdlReportParameter.AllowBlank; }
            set
            {
                if (_rdlReportParameter.AllowBlank != value)
                {
                    _rdlReportParameter.AllowBlank = value;
                    OnPropertyChanged("AllowBlank");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(60)]
        public bool? IsUsedInQuery
        {
            // Maps the three-state RDL value onto bool?, with null standing for the automatic
            // state. The setter compares after converting back, so setting the same logical value
            // raises no change.
            get { return OutputContextHelper.AutoBoolToNullableBool(_rdlReportParameter.UsedInQuery); }
            set
            {
                TrueFalseAutoEnum usedInQuery = OutputContextHelper.NullableBoolToAutoBool(value);
                if (usedInQuery != _rdlReportParameter.UsedInQuery)
                {
                    _rdlReportParameter.UsedInQuery = usedInQuery;
                    OnPropertyChanged("IsUsedInQuery");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(10)]
        public string Prompt
        {
            get { return _rdlReportParameter.Prompt; }
            set
            {
                if (_rdlReportParameter.Prompt != value)
                {
                    _rdlReportParameter.Prompt = value;
                    OnPropertyChanged("Prompt");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(25)]
        [System.ComponentModel.DefaultValue(false)]
        public bool InputRequired
        {
            get { return _rdlReportParameter.IsInputRequired; }
            set
            {
                if (_rdlReportParameter.IsInputRequired != value)
                {
                    _rdlReportParameter.IsInputRequired = value;
                    OnPropertyChanged("InputRequired");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(26)]
        [System.ComponentModel.DefaultValue(false)]
        public bool PromptWhenEmpty
        {
            get { return _rdlReportParameter.PromptWhenEmpty; }
            set
            {
                if (_rdlReportParameter.PromptWhenEmpty != value)
                {
                    _rdlReportParameter.PromptWhenEmpty = value;
                    OnPropertyChanged("PromptWhenEmpty");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(40)]
        [System.ComponentModel.DefaultValue(false)]
        public bool IsPublic
        {
            get { return _rdlReportParameter.IsPublic; }
            set
            {
                if (_rdlReportParameter.IsPublic != value)
                {
                    _rdlReportParameter.IsPublic = value;
                    OnPropertyChanged("IsPublic");
                }
            }
        }


        [Expandable(ExpansionMode.NotVisible)]
        public Guid? Id
        {
            get { return _rdlReportParameter.Id; }
            set
            {
                if (_rdlReportParameter.Id != value)
                {
                    _rdlReportParameter.Id = value;
                    OnPropertyChanged("Id");
                }
            }
        }


        /// <summary>
        /// A parameter counts as shared exactly when it carries an Id. Shared parameters are
        /// excluded from IsPopulated and from searches, and they get their SortOrder written as an
        /// attribute.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public bool IsShared
        {
            get { return _rdlReportParameter.Id.HasValue; }
        }


        [Comparable(ExpansionMode.NotVisible)]
        public DesignDefaultValue DefaultValue
        {
            get { return _defaultValue; }
        }


        [Comparable(ExpansionMode.NotVisible)]
        public DesignValidValues ValidValues
        {
            get { return _validValues; }
        }


        [Comparable(ExpansionMode.VisibleOnly), Priority(35)]
        [System.ComponentModel.DefaultValue(false)]
        public bool IsMultiLine
        {
            get { return _rdlReportParameter.IsMultiLine; }
            set
            {
                if (_rdlReportParameter.IsMultiLine != value)
                {
                    _rdlReportParameter.IsMultiLine = value;
                    OnPropertyChanged("IsMultiLine");
                }
            }
        }


        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // Requires a non-shared parameter with a name and a concrete data type. For example,
            // Name "Region" with TypeCode.String and no Id is populated, while the same parameter
            // with an Id is not.
            get
            {
                return !_rdlReportParameter.Id.HasValue
                    && !String.IsNullOrEmpty(_rdlReportParameter.Name.Nm) 
                    && (_rdlReportParameter.DataTypeCode != System.TypeCode.Empty);
            }
        }


        [Expandable(ExpansionMode.NotVisible)]
        public ReportParameterDefinition ParameterEntity
        {
            get { return _parameterEntity; }
        }


        [Comparable(ExpansionMode.VisibleOnly)]
        [Priority(50)]
        [System.ComponentModel.DefaultValue(true)]
        public bool IsAllowedForFileOutput
        {
            get { return _isAllowedForFileOutput; }
            set
            {
                if (_isAllowedForFileOutput != value)
                {
                    _isAllowedForFileOutput = value;
                    OnPropertyChanged("IsAllowedForFileOutput");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly)]
        [Priority(55)]
        [System.ComponentModel.DefaultValue(true)]
        public bool IsAllowedForEmailOutput
        {
            get { return _isAllowedForEmailOutput; }
            set
            {
                if (_isAllowedForEmailOutput != value)
                {
                    _isAllowedForEmailOutput = value;
                    OnPropertyChanged("IsAllowedForEmailOutput");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly)]
        [Priority(45)]
        [System.ComponentModel.DefaultValue(true)]
        public bool IsAllowedForPrinterOutput
        {
            get { return _isAllowedForPrinterOutput; }
            set
            {
                if (_isAllowedForPrinterOutput != value)
                {
                    _isAllowedForPrinterOutput = value;
                    OnPropertyChanged("IsAllowedForPrinterOutput");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly)]
        [Priority(65)]
        public string ControllingSettingName
        {
            get { return _rdlReportParameter.ControllingSettingName; }
            set
            {
                if (_rdlReportParameter.ControllingSettingName != value)
                {
                    _rdlReportParameter.ControllingSettingName = value;
                    OnPropertyChanged("ControllingSettingName");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly)]
        [Priority(70)]
        public bool ControllingSettingSetState
        {
            get { return _rdlReportParameter.ControllingSettingSetState; }
            set
            {
                if (_rdlReportParameter.ControllingSettingSetState != value)
                {
                    _rdlReportParameter.ControllingSettingSetState = value;
                    OnPropertyChanged("ControllingSettingSetState");
                }
            }
        }


        [Comparable(ExpansionMode.VisibleOnly)]
        [Priority(75)]
        [System.ComponentModel.DefaultValue(false)]
        public bool UseDefaultIfHidden
        {
            get { return _rdlReportParameter.UseDefaultIfHidden; }
            set
            {
                if (_rdlReportParameter.UseDefaultIfHidden != value)
                {
                    _rdlReportParameter.UseDefaultIfHidden = value;
                    OnPropertyChanged("UseDefaultIfHidden");
                }
            }
        }

        /// <summary>
        /// Goes through OnNonDesignPropertyChanged rather than OnPropertyChanged, and it is raised
        /// even when the value is unchanged.
        /// </summary>
        [Comparable(ExpansionMode.NotVisible)]
        public int SortOrder
        {
            get { return _rdlReportParameter.SortOrder; }
            set
            {
                if (_rdlReportParameter.SortOrder != value)
                    _rdlReportParameter.SortOrder = value;

                OnNonDesignPropertyChanged("SortOrder");
            }
        }


        #endregion

        /// <summary>
        /// Make sure any change in this function updates the diagnostics regular expression.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            // The element order below is the RDL layout that gets read back. Changing names or
            // order here must also be reflected in the diagnostics regular expression mentioned
            // above.
            writer.WriteStartElement("ReportParameter");
            writer.WriteAttributeString("Name", _rdlReportParameter.Name.Nm);

            // SortOrder is persisted only for shared parameters.
            if (IsShared)
            {
                RdlPersistenceHelper.SerializeAttribute(writer, "SortOrder", _rdlReportParameter.SortOrder.ToString());
            }

            //<DataType>
            RdlPersistenceHelper.Serialize(writer, "DataType",  _rdlReportParameter.DataTypeCode, false);

            //<DefaultValue>
            RdlPersistenceHelper.Serialize(writer, _defaultValue);

            //<Nullable>
            RdlPersistenceHelper.Serialize(writer, "Nullable",  _rdlReportParameter.Nullable);

            //<AllowBlank>
            RdlPersistenceHelper.Serialize(writer, "AllowBlank",  _rdlReportParameter.AllowBlank);

            //<Hidden>
            RdlPersistenceHelper.Serialize(writer, "Hidden", _rdlReportParameter.Hidden, false);

            //<MultiValue>
            RdlPersistenceHelper.Serialize(writer, "MultiValue",  _rdlReportParameter.MultiValue);

            //<Prompt>
            RdlPersistenceHelper.Serialize(writer, "Prompt", _rdlReportParameter.Prompt);

            //<InputRequired>
            RdlPersistenceHelper.Serialize(writer, "InputRequired",  _rdlReportParameter.IsInputRequired);

            RdlPersistenceHelper.Serialize(writer, "PromptWhenEmpty", _rdlReportParameter.PromptWhenEmpty);

            // Written directly as the enum's name, so all three states, including the automatic
            // one, always appear in the output.
            writer.WriteElementString("UsedInQuery", _rdlReportParameter.UsedInQuery.ToString());
            RdlPersistenceHelper.Serialize(writer, "IsPublic", _rdlReportParameter.IsPublic, false);
            RdlPersistenceHelper.Serialize(writer, "IsMultiLine", _rdlReportParameter.IsMultiLine, false);

            #region Write Allowed Target Types

            // The element is written only when at least one target is disabled. With every flag
            // true it is left out, which the constructor reads as all targets allowed.
            if (!_isAllowedForPrinterOutput || !_isAllowedForFileOutput || !_isAllowedForEmailOutput)
            {
                writer.WriteStartElement("AllowedDeliveryTypes");

                if (_isAllowedForPrinterOutput)
                {
                    RdlPersistenceHelper.Serialize(writer, "DeliveryType", TargetType.Printer.ToString());
                }

                if (_isAllowedForFileOutput)
                {
                    RdlPersistenceHelper.Serialize(writer, "DeliveryType", TargetType.File.ToString());
                }

                if (_isAllowedForEmailOutput)
                {
                    // E-mail is saved as both e-mail target types so the constructor's mapping
                    // restores the single flag.
                    RdlPersistenceHelper.Serialize(writer, "DeliveryType", TargetType.EmailBody.ToString());
                    RdlPersistenceHelper.Serialize(writer, "DeliveryType", TargetType.EmailAttach.ToString());
                }

                writer.WriteEndElement();
            }

            #endregion

            #region Write Controlling Settings & UseDefaultIfHidden

            // The three controlling-setting values are written only when a name is present.
            // ControllingSettingSetState and UseDefaultIfHidden are lost on save whenever the name
            // is blank or whitespace.
            if (!string.IsNullOrWhiteSpace(_rdlReportParameter.ControllingSettingName))
            {
                RdlPersistenceHelper.Serialize(writer, "ControllingSettingName", _rdlReportParameter.ControllingSettingName);
                RdlPersistenceHelper.Serialize(writer, "ControllingSettingSetState", _rdlReportParameter.ControllingSettingSetState);
                RdlPersistenceHelper.Serialize(writer, "UseDefaultIfHidden", _rdlReportParameter.UseDefaultIfHidden);
            }

            #endregion

            //<ValidValues>
            RdlPersistenceHelper.Serialize(writer, _validValues);

            writer.WriteEndElement();
        }

        /// <summary>
        /// After the base clone, the clone's default values are replaced with clones of this
        /// instance's design values. This keeps the two copies from sharing DesignValue objects.
        /// </summary>
        public override object Clone()
        {
            DesignReportParameter newItem = (DesignReportParameter)base.Clone();

            //clear so that XML constructor of DesignDefaultValue does not populate these
            newItem.DefaultValue.Values.Clear();

            //add clones of the design-time values instead
            foreach (DesignValue pv in _defaultValue.Values)
            {
                DesignValue newValue = (DesignValue)pv.Clone();
                newItem.DefaultValue.Values.Add(newValue);
            }
            return newItem;
        }

        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            List<DesignProperty> comparisonProperties = base.GetComparisonProperties(beingExpanded);

            // Outside a report block, IsPublic is dropped from comparison. Whether this happens
            // depends on the owning design report, so a parameter with no report keeps every
            // property.
            DesignReport descendant = GetDesignReport();
            if(descendant != null)
            {
                if(!descendant.IsReportBlock)
                {
                    //'IsPublic' is the only property that can differ for shared parameters
                    ObservableItem.RemoveProperty(comparisonProperties, "IsPublic", typeof(bool));
                }
            }

            // Only a null name removes the dependent properties. An empty name keeps them in
            // comparison, even though ToXml does not write them for an empty name.
            if(this.ControllingSettingName == null)
            {
                ObservableItem.RemoveProperty(comparisonProperties, "ControllingSettingSetState", typeof(bool));
                ObservableItem.RemoveProperty(comparisonProperties, "UseDefaultIfHidden", typeof(bool));
            }

            return comparisonProperties;
        }

        public override List<BaseDesignItem> GetComparisonChildren()
        {
            List<BaseDesignItem> comparisonChildren = base.GetComparisonChildren();

            // Default and valid values are compared as child items, and only when populated, so
            // empty ones never produce comparison entries.
            if(this.ValidValues.IsPopulated)
            {
                comparisonChildren.Add(this.ValidValues);
            }

            if (this.DefaultValue.IsPopulated)
            {
                comparisonChildren.Add(this.DefaultValue);
            }

            return comparisonChildren;
        }

        /// <summary>
        /// Replacing DefaultValue or ValidValues also relinks the RDL element, so the wrapper and
        /// the serialized data stay in step. A value of the wrong type is ignored silently and
        /// raises no change.
        /// </summary>
        public override void SetNamedProperty(string name, object value)
        {
            bool propertySet = false;
            switch(name)
            {
                case "DefaultValue":
                {
                    DesignDefaultValue designObject = value as DesignDefaultValue;
                    if(null != designObject)
                    {
                        propertySet = true;
                        _defaultValue = designObject;
                        _rdlReportParameter.DefaultValue = designObject.Link as DefaultValue;
                    }

                    break;
                }
                case "ValidValues":
                {
                    DesignValidValues designObject = value as DesignValidValues;
                    if(null != designObject)
                    {
                        propertySet = true;
                        _validValues = designObject;
                        _rdlReportParameter.ValidValues = designObject.Link as ValidValues;
                    }

                    break;
                }
                default:
                    base.SetNamedProperty(name, value);
                    break;
            }
            if(propertySet)
            {
                OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// Each parameter is its own root for document paths.
        /// </summary>
        public override BaseDesignItem GetDocumentPathRoot()
        {
            return this;
        }

        /// <summary>
        /// Shared parameters are skipped entirely. The result-context value is added first and
        /// removed at the end, so every hit from this parameter is tagged with its name. An
        /// exception thrown by the searcher would leave that value in place.
        /// </summary>
        public void PerformSearch(VisualDesignItem parentReport, BaseSearcher searcher)
        {
            if(!IsShared)
            {
                searcher.AddResultContextValue("CollectionItemName", Name);
                searcher.Search(parentReport, "DesignReportParameters", Name);
                if(DefaultValue.ValueSourceType == ValueSourceType.Internal && DefaultValue.Values != null)
                {
                    foreach(DesignValue defaultValue in DefaultValue.Values)
                    {
                        if(defaultValue != null && defaultValue.IsPopulated)
                        {
                            searcher.Search(parentReport, "DesignReportParameters", defaultValue);
                        }
                    }
                }
                else if(DefaultValue.ValueSourceType == ValueSourceType.DataSet && DefaultValue.DataSetReference.IsPopulated)
                {
                    searcher.Search(parentReport, "DesignReportParameters", DefaultValue.DataSetReference);
                    // Field names are searched using the "Fields!" expression prefix, so
                    // references to the label and value fields are matched as they are written in
                    // expressions.
                    searcher.Search(parentReport, "DesignReportParameters", "Fields!" + DefaultValue.DataSetReference.LabelField);
                    searcher.Search(parentReport, "DesignReportParameters", "Fields!" + DefaultValue.DataSetReference.ValueField);
                }
                if(ValidValues.ValuesSourceType == ValueSourceType.Internal && ValidValues.ParameterValues != null)
                {
                    foreach(DesignParameterValue validValue in ValidValues.ParameterValues)
                    {
                        if(validValue != null && validValue.IsPopulated)
                        {
                            searcher.Search(parentReport, "DesignReportParameters", validValue.Label);
                            searcher.Search(parentReport, "DesignReportParameters", validValue.Value);
                        }
                    }
                }
                else if(ValidValues.ValuesSourceType == ValueSourceType.DataSet && ValidValues.DataSetReference.IsPopulated)
                {
                    searcher.Search(parentReport, "DesignReportParameters", ValidValues.DataSetReference);
                    searcher.Search(parentReport, "DesignReportParameters", "Fields!" + ValidValues.DataSetReference.LabelField);
                    searcher.Search(parentReport, "DesignReportParameters", "Fields!" + ValidValues.DataSetReference.ValueField);
                }
                searcher.TryRemoveResultContextValue("CollectionItemName");
            }
        }

        public string ToXml()
        {
            StringBuilder outerXml = new StringBuilder();
            // Disposing the writer flushes it into the StringBuilder. Reading the text before the
            // using block ends could return incomplete XML.
            using (XmlWriter writer = XmlWriter.Create(outerXml))
            {
                ToXml(writer);
            }
            return outerXml.ToString();
        }

        private static ReportParameter CreateRdlReportParameter(ReportParameterDefinition paramDef)
        {
            var xmlNode = CreateRDLFragment(paramDef.Definition);
            return new ReportParameter(null, null, xmlNode);
        }

        #region BySortOrder Comparer

        /// <summary>
        /// Sorts by ascending SortOrder and puts null entries after all non-null ones.
        /// </summary>
        private class BySortOrder : IComparer<DesignReportParameter>
        {
            public int Compare(DesignReportParameter lhs, DesignReportParameter rhs)
            {
                if (lhs == null && rhs == null)
                    return 0;

                if (lhs == null)
                    return 1;

                if (rhs == null)
                    return -1;

                return lhs.SortOrder.CompareTo(rhs.SortOrder);
            }
        }
        #endregion

        public static readonly IComparer<DesignReportParameter> CompareBySortOrder = new BySortOrder();
    }
}
