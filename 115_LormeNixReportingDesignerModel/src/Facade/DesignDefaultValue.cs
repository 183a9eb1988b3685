/*
 * Wraps an engine DefaultValue so the designer can edit where a default comes from: a list of
 * values, a data set reference, a standard value list with a selected key, or an embedded list
 * named by two strings. The constructor makes sure the engine object has values, a data set
 * reference and a standard value list reference, creating any that are null, so all three wrappers
 * always exist. ValueSourceType then decides which of these parts ToXml writes and which the
 * comparison views show; the other parts are kept but left out there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// The DesignDefaultValue class is a facade on ReportEngine DefaultValue class.
    /// It defines a base class for assigning the Value property.
    /// 
    /// <DefaultValue ValueSourceType=?>?</DefaultValue>
    /// 
    /// WHERE :
    ///       ValueSourceType := DataSet | Values | Standard | Lookup | EmbeddedList
    ///       if (ValueSourceType == DataSet)
    ///           then <DataSetReference>...</DataSetReference>
    ///       if (ValueSourceType == Values)
    ///           then <Values>...</Values>
    ///       if (ValueSourceType == Standard)
    ///           then <StandardValueListReference>...</StandardValueListReference>
    ///                <SelectedStandardValueKey>string</SelectedStandardValueKey>
    ///       if (ValueSourceType == Lookup)
    ///           then <LookupValueListReference>...</LookupValueListReference>
    ///       if (ValueSourceType == EmbeddedList)
    ///           then <EmbeddedList>...</EmbeddedList>
    ///                <EmbeddedListValue>...</EmbeddedListValue>
    /// </summary>
    public class DesignDefaultValue : BaseDesignItem
    {
        #region Instance data

        /// <summary>
        /// Engine object that every property reads and writes through; the constructor may fill in
        /// its missing parts.
        /// </summary>
        DefaultValue _rdlDefaultValue;
        DesignValues _values;
        DesignDataSetReference _dataSetReference;
        DesignStandardValueListReference _standardValueListReference;

        #endregion

        #region Constructor

        /// <summary>
        /// expectedType is used only when the engine object has no values yet, to create them with
        /// that type.
        /// </summary>
        internal DesignDefaultValue(BaseDesignItem parent, DefaultValue rdlDefaultValue, ExpressionType expectedType)
            : base(parent, rdlDefaultValue)
        {
            this._rdlDefaultValue = rdlDefaultValue;
            // Each missing part is created and stored on the engine object before it is wrapped,
            // so the engine object and the wrapper share the same part.
            if ( _rdlDefaultValue.Values == null )
            {
                _rdlDefaultValue.Values = CreateRDLValues(expectedType);
            }
            _values = new DesignValues(this, this._rdlDefaultValue.Values);

            if ( _rdlDefaultValue.DataSetReference == null )
            {
                _rdlDefaultValue.DataSetReference = CreateRDLDataSetReference();
            }
            _dataSetReference = new DesignDataSetReference(this, _rdlDefaultValue.DataSetReference);

            if (_rdlDefaultValue.StandardValueListReference == null)
            {
                _rdlDefaultValue.StandardValueListReference = CreateRDLStandardValueListReference();
            }
            _standardValueListReference = new DesignStandardValueListReference(this, _rdlDefaultValue.StandardValueListReference);

        }
        #endregion

        #region Public properties

        /// <summary>
        /// The ValueSourceType specifies the source of the selection values for 
        /// </summary>
        public ValueSourceType ValueSourceType
        {
            get 
            { 
                return _rdlDefaultValue.ValueSourceType;
            }
            // Like the embedded list setters this raises PropertyChanged, so bindings
            // see the change.
            set
            {
                if (_rdlDefaultValue.ValueSourceType != value)
                {
                    _rdlDefaultValue.ValueSourceType = value;
                    OnPropertyChanged("ValueSourceType");
                }
            }
        }

        [Comparable(ExpansionMode.NotVisible)]
        public DesignStandardValueListReference StandardValueListReference
        {
            get { return _standardValueListReference; }
        }

        /// <summary>
        /// Reads and writes the engine value directly, with no change check and no PropertyChanged.
        /// </summary>
        public string SelectedStandardValueKey
        {
            get
            {
                    return _rdlDefaultValue.SelectedStandardValueKey;
            }
            set { _rdlDefaultValue.SelectedStandardValueKey = value; }
        }

        /// <summary>
        /// Returns the current DesignValues wrapper, which SetNamedProperty can swap for another
        /// instance.
        /// </summary>
        public ObservableCollection<DesignValue> Values
        {
            get { return _values; }
        }

        [Comparable(ExpansionMode.NotVisible)]
        public DesignDataSetReference DataSetReference
        {
            get { return _dataSetReference; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string EmbeddedListName
        {
            get { return _rdlDefaultValue.EmbeddedListName; }
            // PropertyChanged is raised only when the name actually changes.
            set
            {
                if (_rdlDefaultValue.EmbeddedListName != value)
                {
                    _rdlDefaultValue.EmbeddedListName = value;
                    OnPropertyChanged("EmbeddedListName");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string EmbeddedListValueName
        {
            get { return _rdlDefaultValue.EmbeddedListValueName; }
            set
            {
                if (_rdlDefaultValue.EmbeddedListValueName != value)
                {
                    _rdlDefaultValue.EmbeddedListValueName = value;
                    OnPropertyChanged("EmbeddedListValueName");
                }
            }
        }

        #endregion

        #region Internal IsPopulated property (for document map)

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // None always gives false. Otherwise any populated part counts, whichever source
                // type is selected. Example: DataSet selected with an empty data set reference but
                // a non-blank embedded list name gives true.
                return ValueSourceType != ValueSourceType.None &&
                       (_values.IsPopulated ||
                        _dataSetReference.IsPopulated ||
                        _standardValueListReference.IsPopulated ||
                        !string.IsNullOrWhiteSpace(_rdlDefaultValue.EmbeddedListName));
            }
        }
        #endregion

        #region Server methods

        /// <summary>
        /// This method adds a DesignDefaultValue to the DesignDefaultValues collection.
        /// </summary>
        public DesignValue AddDefaultValue()
        {
            // Creates a Variant expression, wraps it as a DesignValue, appends it to Values and
            // returns it for further editing.
            Expression link = CreateRDLExpression(ExpressionType.Variant);
            DesignValue value = new DesignValue(this, link);
            _values.Add(value);

            return value;
        }

        /// <summary>
        /// This method creates a DesignValue with the expression of desiredType.
        /// </summary>
        public DesignValue CreateDesignValue(string expression, TypeCode desiredType)
        {
            // Unlike AddDefaultValue, this does not add the value to Values, so the caller decides
            // where it goes; the type is set before the expression text is assigned.
            Expression link = CreateRDLExpression(ExpressionType.Variant);
            DesignValue value = new DesignValue(this, link);
            value.UpdateExpressionType(desiredType);
            value.Expression = expression;

            return value;
        }

        #endregion

        #region Implementation
        /// <summary>
        /// ValueSourceType is written as a child element, followed only by the part for that source
        /// type. Example: StandardValueList writes the reference and then SelectedStandardValueKey;
        /// None, or any type without a case here, writes just ValueSourceType inside DefaultValue.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("DefaultValue");

            writer.WriteElementString("ValueSourceType", this.ValueSourceType.ToString());
            switch (this.ValueSourceType)
            {
                case ValueSourceType.DataSet:
                    RdlPersistenceHelper.Serialize(writer, _dataSetReference);
                    break;
                case ValueSourceType.Internal:
                    _values.ToXml(writer);
                    break;
                case ValueSourceType.StandardValueList:
                    _standardValueListReference.ToXml(writer);
                    writer.WriteElementString("SelectedStandardValueKey", this.SelectedStandardValueKey);
                    break;
                case ValueSourceType.EmbeddedValueList:
                    writer.WriteElementString("EmbeddedListName", this.EmbeddedListName);
                    writer.WriteElementString("EmbeddedListValueName", this.EmbeddedListValueName);
                    break;
            }
                
            writer.WriteEndElement();
        }

        /// <summary>
        /// Values is shown only for Internal and SelectedStandardValueKey only for
        /// StandardValueList; the other properties from the base list stay as they are.
        /// </summary>
        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            List<DesignProperty> list = base.GetComparisonProperties(beingExpanded);
            if (ValueSourceType != ValueSourceType.Internal)
            {
                RemoveProperty(list, "Values", typeof (ObservableCollection<DesignValue>));
            }
            if (ValueSourceType != ValueSourceType.StandardValueList)
            {
                RemoveProperty(list, "SelectedStandardValueKey", typeof(string));
            }
            return list;
        }

        /// <summary>
        /// Adds the standard value list reference or the data set reference as a comparison child
        /// when it is the selected source; other source types add no extra child.
        /// </summary>
        public override List<BaseDesignItem> GetComparisonChildren()
        {
            List<BaseDesignItem> list = base.GetComparisonChildren();
            switch (ValueSourceType)
            {
                case ValueSourceType.StandardValueList:
                    list.Add(StandardValueListReference);
                    break;
                case ValueSourceType.DataSet:
                    list.Add(DataSetReference);
                    break;

            }
            return list;
        }
        /// <summary>
        /// Only "Values" is handled here. A DesignValues argument replaces the wrapper, points the
        /// engine object at that wrapper's Link cast to Values, and raises PropertyChanged. Any
        /// other argument type for "Values" is ignored, and every other name goes to the base
        /// class.
        /// </summary>
        public override void SetNamedProperty(string name, object value)
        {
            bool propertyValueChanged = false;
            switch (name)
            {
                case "Values":
                    if (value is DesignValues)
                    {
                        propertyValueChanged = true;
                        _values = (DesignValues)value;
                        _rdlDefaultValue.Values = _values.Link as Values;
                    }             
                    break;
                default:
                    base.SetNamedProperty(name, value);
                    break;
            }
            if (propertyValueChanged)
            {
                OnPropertyChanged(name);
            }
        }
        #endregion
    }
}
