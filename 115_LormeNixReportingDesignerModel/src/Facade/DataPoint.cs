/*
 * Wraps an engine DataPoint in a designer facade and supplies a collection type that builds one
 * such facade per engine data point. The constructor first fills in any missing child node on the
 * engine object (data values, label, action, style, marker) and then wraps that same node, so
 * after construction every child facade field holds a wrapper. DataElementName and
 * DataElementOutput read and write the engine object directly and raise change notification. ToXml
 * then writes the DataPoint element from the facades in a fixed order.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using System.ComponentModel;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.DesignerModel.Converters;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    #region DesignDataPoint
    [Serializable]
    public class DesignDataPoint : BaseDesignItem
    {
        /// <summary>
        /// Engine node this facade edits; the child facades below wrap nodes taken from it, and the
        /// two DataElement properties read and write it directly.
        /// </summary>
        private DataPoint _rdlDataPoint;

        private DesignDataValues _DataValues;
        private DesignDataLabel _DataLabel;
        private DesignAction _Action;
        private DesignStyle _Style;
        private DesignMarker _Marker;

        internal DesignDataPoint(BaseDesignItem parent, DataPoint rdlDataPoint)
            : base(parent, rdlDataPoint)
        {
            _rdlDataPoint = rdlDataPoint;

            // Each missing child is created on the engine object before it is wrapped, so the
            // engine object and the facade share one node and later edits through the facade reach
            // the engine.
            if (_rdlDataPoint.DataValues == null)
                _rdlDataPoint.DataValues = CreateRDLDataValues();
            _DataValues = new DesignDataValues(this, _rdlDataPoint.DataValues);

            if (_rdlDataPoint.DataLabel == null)
                _rdlDataPoint.DataLabel = CreateRDLDataLabel();
            _DataLabel = new DesignDataLabel(this, _rdlDataPoint.DataLabel);

            if (_rdlDataPoint.Action == null)
                _rdlDataPoint.Action = CreateRDLAction();
            _Action = new DesignAction(this, _rdlDataPoint.Action);

            if (_rdlDataPoint.Style == null)
                _rdlDataPoint.Style = CreateRDLStyle();
            _Style = new DesignStyle(this, _rdlDataPoint.Style);

            if (_rdlDataPoint.Marker == null)
                _rdlDataPoint.Marker = CreateRDLMarker();
            _Marker = new DesignMarker(this, _rdlDataPoint.Marker);
        }

        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignDataValue> DataValues
        {
            get { return _DataValues; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignDataLabel DataLabel
        {
            get
            {
                return _DataLabel;
            }
            set
            {
                // Only the facade field is swapped here; the engine's DataLabel node is left as it
                // was. Action, Style and Marker follow the same pattern.
                if (_DataLabel != value)
                {
                    _DataLabel = value;
                    OnPropertyChanged("DataLabel");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignAction Action
        {
            get
            {
                return _Action;
            }
            set
            {
                if (_Action != value)
                {
                    _Action = value;
                    OnPropertyChanged("Action");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignStyle Style
        {
            get
            {
                return _Style;
            }
            set
            {
                if (_Style != value)
                {
                    _Style = value;
                    OnPropertyChanged("Style");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignMarker Marker
        {
            get
            {
                return _Marker;
            }
            set
            {
                if (_Marker != value)
                {
                    _Marker = value;
                    OnPropertyChanged("Marker");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public string DataElementName
        {
            get { return _rdlDataPoint.DataElementName; }
            set
            {
                if (_rdlDataPoint.DataElementName != value)
                {
                    // Validation runs only when the value differs, so re-assigning the current
                    // name is never checked; an invalid name throws before the engine value
                    // changes, so no notification is raised.
                    if (!XmlUtil.IsValidXmlTag(value))
                        throw new ArgumentException(ReportingResourceHelper.GetResourceString("XmlDataElementName_InvalidInput"));
                    _rdlDataPoint.DataElementName = value;
                    OnPropertyChanged("DataElementName");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [TypeConverter(typeof(DataElementOutputConverter))]
        public DataElementOutputEnum DataElementOutput
        {
            get { return _rdlDataPoint.DataElementOutput; }
            set
            {
                if (_rdlDataPoint.DataElementOutput != value)
                {
                    _rdlDataPoint.DataElementOutput = value;
                    OnPropertyChanged("DataElementOutput");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // Populated state comes only from the data values; a point with only label, style,
            // action or marker settings does not count as populated.
            get { return _DataValues.IsPopulated; }
        }

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("DataPoint");

            // The call order here is the child element order in the written DataPoint: values,
            // label, action, style, marker, then the name.
            _DataValues.ToXml(writer);
            RdlPersistenceHelper.Serialize(writer, _DataLabel);
            RdlPersistenceHelper.Serialize(writer, _Action);
            RdlPersistenceHelper.Serialize(writer, _Style);
            RdlPersistenceHelper.Serialize(writer, _Marker);
            RdlPersistenceHelper.Serialize(writer, "DataElementName", _rdlDataPoint.DataElementName);
            // Auto is left out of the output; any other value is written by its enum member name.
            if (_rdlDataPoint.DataElementOutput != DataElementOutputEnum.Auto)
                RdlPersistenceHelper.Serialize(writer, "DataElementOutput", _rdlDataPoint.DataElementOutput.ToString());

            writer.WriteEndElement();
        }
    }
    #endregion DesignDataPoint

    #region DesignDataPoints
    [Serializable]
    class DesignDataPoints : ObservableFacadeCollection<DesignDataPoint, DataPoint>
    {
        private DataPoints _rdlDataPoints;

        /// <summary>
        /// The base collection gets the element name "DataPoints" and the engine's Items list; the
        /// DataPoints object itself is kept in _rdlDataPoints.
        /// </summary>
        internal DesignDataPoints(BaseDesignItem parent, DataPoints rdlDataPoints)
            : base("DataPoints", parent, rdlDataPoints.Items)
        {
            _rdlDataPoints = rdlDataPoints;
        }

        /// <summary>
        /// Factory the base collection uses to wrap each engine DataPoint in its list.
        /// </summary>
        protected internal override DesignDataPoint CreateItem(BaseDesignItem parent, DataPoint rdlItem)
        {
            return new DesignDataPoint(parent, rdlItem);
        }
    }
    #endregion

}
