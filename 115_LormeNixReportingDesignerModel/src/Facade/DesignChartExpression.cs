/*
 * Presents an RDL ChartExpression to the designer as editable properties and writes it back out as
 * a ChartExpression XML element. The constructor fills in each missing child on the RDL object
 * (data values, data point and six expressions) before wrapping it, so the facade fields are never
 * built over null. Setters raise change notification only when the new value differs from the
 * current one. The three value properties map to fixed positions in the data values list, and
 * ToXml emits the children in a fixed order after the base layout content.
 */
using System;
using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// ChartExpression element.
    /// </summary>
    [Serializable]
    public class DesignChartExpression : LayoutDesignItem
    {
        private ChartExpression _rdlChartExpression;

        /// <summary>
        /// Wraps the Values list; positions 0, 1 and 2 back ChartExpressionValue,
        /// ChartExpressionValue2 and ChartExpressionValue3.
        /// </summary>
        private DesignDataValues _values;

        private DesignDataPoint _dataPoint;

        private DesignExpression _chartLabel;

        private DesignExpression _plotType;

        private DesignExpression _YAxis;

        private DesignExpression _noMarker;

        private DesignExpression _lineSize;

        private DesignExpression _colour;

        #region Construction
        /// <summary>
        /// Constructor for ChartExpression.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="rdlChartExpression"></param>
        internal DesignChartExpression(BaseDesignItem parent, ChartExpression rdlChartExpression)
          : base(parent, rdlChartExpression)
        {
          // Each block below follows the same rule: create the RDL child on the underlying object
          // when it is absent, then wrap it, so the RDL model and the facade hold the same
          // instance.
          _rdlChartExpression = rdlChartExpression;

          //Create DataValues element, if it does not exist.
          if (_rdlChartExpression.Values == null)
          {
            _rdlChartExpression.Values = CreateRDLDataValues();
          }
          // The value properties index into this wrapper, so it is built here before any of them
          // can be read.
          _values = new DesignDataValues(this, _rdlChartExpression.Values);

          //Create DataPoint element, if it does not exist.
          if (_rdlChartExpression.DP == null)
          {
            _rdlChartExpression.DP = CreateRDLDataPoint();
          }
          _dataPoint = new DesignDataPoint(this, _rdlChartExpression.DP);

          //Create Chart Label expression, if it does not exist.
          if (_rdlChartExpression.ChartLabel == null)
          {
            // Label and plot type are created as String expressions, while y axis, marker, line
            // size and colour use Variant.
            _rdlChartExpression.ChartLabel = CreateRDLExpression(ExpressionType.String);
          }
          _chartLabel = new DesignExpression(this, _rdlChartExpression.ChartLabel);

          //Create Plot Type expression, if it does not exist.
          if (_rdlChartExpression.PlotType == null)
          {
            _rdlChartExpression.PlotType = CreateRDLExpression(ExpressionType.String);
          }
          _plotType = new DesignExpression(this, _rdlChartExpression.PlotType);

          //Create Y Axis expression, if it does not exist.
          if (_rdlChartExpression.YAxis == null)
          {
            _rdlChartExpression.YAxis = CreateRDLExpression(ExpressionType.Variant);
          }
          _YAxis = new DesignExpression(this, _rdlChartExpression.YAxis);

          //Create "No Marker" expression, if it does not exist.
          if (_rdlChartExpression.NoMarker == null)
          {
            _rdlChartExpression.NoMarker = CreateRDLExpression(ExpressionType.Variant);
          }
          _noMarker = new DesignExpression(this, _rdlChartExpression.NoMarker);

          //Create Line  Size expression, if it does not exist.
          if (_rdlChartExpression.LineSize == null)
          {
            _rdlChartExpression.LineSize = CreateRDLExpression(ExpressionType.Variant);
          }
          _lineSize = new DesignExpression(this, _rdlChartExpression.LineSize);

          //Create Colour  expression, if it does not exist.
          if (_rdlChartExpression.Colour == null)
          {
            _rdlChartExpression.Colour = CreateRDLExpression(ExpressionType.Variant);
          }
          _colour = new DesignExpression(this, _rdlChartExpression.Colour);
        }
        #endregion

        /// <summary>
        /// ChartExpressionValue.
        /// </summary>
         [Description("DesignerModel_DesignChartExpression_Description_Value")]
        public DesignExpression ChartExpressionValue
        {
          get 
          {
            // Reading an absent position yields null rather than throwing; for example, with an
            // empty values list this returns null.
            if (_values != null && _values.Count > 0)
              return _values[0].Value;
            else
              return null;
          }
          set
          {
            // Writes are ignored when the list has no first entry, and assigning the current value
            // raises no notification.
            if (_values != null && _values.Count > 0 && _values[0].Value != value)
            {
              _values[0].Value = value;
              // The name passed matches the public property, which is how listeners know which
              // value changed.
              OnPropertyChanged("ChartExpressionValue");
            }
          }
        }

        /// <summary>
        /// ChartExpressionValue2.
        /// </summary>
        [Description("DesignerModel_DesignChartExpression_Description_Value2")]
        public DesignExpression ChartExpressionValue2
        {
          get
          {
            // Needs at least two entries; with exactly one, this getter returns null and the
            // setter below does nothing.
            if (_values != null && _values.Count > 1)
              return _values[1].Value;
            else
              return null;
          }
          set
          {
            if (_values != null && _values.Count > 1 && _values[1].Value != value)
            {
              _values[1].Value = value;
              OnPropertyChanged("ChartExpressionValue2");
            }
          }
        }

        /// <summary>
        /// ChartExpressionValue3.
        /// </summary>
        [Description("DesignerModel_DesignChartExpression_Description_Value3")]
        public DesignExpression ChartExpressionValue3
        {
          get
          {
            // Needs at least three entries; with two, this returns null and the setter ignores the
            // assignment.
            if (_values != null && _values.Count > 2)
              return _values[2].Value;
            else
              return null;
          }
          set
          {
            if (_values != null && _values.Count > 2 && _values[2].Value != value)
            {
              _values[2].Value = value;
              OnPropertyChanged("ChartExpressionValue3");
            }
          }
        }

        /// <summary>
        /// DP - Data Point element.
        /// </summary>
         [Description("DesignerModel_DesignChartExpression_Description_DP")]
        public DesignDataPoint DP
        {
          // Returns the wrapper built in the constructor until a different one is assigned through
          // the setter.
          get { return _dataPoint; }
          set 
          {
            // Notification fires only when a different data point is assigned; reassigning the
            // same one is silent.
            if (_dataPoint != value)
            {
              _dataPoint = value; 
              OnPropertyChanged("DP"); 
            }
          }
        }

        /// <summary>
         /// ChartLabel - Chart Label.
        /// </summary>
        [Description("DesignerModel_DesignChartExpression_Description_ChartLabel")]
        public DesignExpression ChartLabel
        {
          get { return _chartLabel; }
          set
          {
            if (_chartLabel != value)
            {
              _chartLabel = value;
              OnPropertyChanged("ChartLabel");
            }
          }
        }

        /// <summary>
        /// PlotType - Plot Type.
        /// </summary>
         [Description("DesignerModel_DesignChartExpression_Description_PlotType")]
        public DesignExpression PlotType
        {
          get { return _plotType; }
          set
          {
            if (_plotType != value)
            {
              _plotType = value;
              OnPropertyChanged("PlotType");
            }
          }
        }

        /// <summary>
        /// YAxis- Y Axis.
        /// </summary>
         [Description("DesignerModel_DesignChartExpression_Description_YAxis")]
        public DesignExpression YAxis
        {
          get { return _YAxis; }
          set
          {
            if (_YAxis != value)
            {
              _YAxis = value;
              OnPropertyChanged("YAxis");
            }
          }
        }

        /// <summary>
        /// NoMarker - No Marker.
        /// </summary>
         [Description("DesignerModel_DesignChartExpression_Description_NoMarker")]
        public DesignExpression NoMarker
        {
          get { return _noMarker; }
          set
          {
            if (_noMarker != value)
            {
              _noMarker = value;
              OnPropertyChanged("NoMarker");
            }
          }
        }
        
        /// <summary>
        /// LineSize- Line Size.
        /// </summary>
         [Description("DesignerModel_DesignChartExpression_Description_LineSize")]
        public DesignExpression LineSize
        {

          // There is no setter; the line size is changed by editing the returned DesignExpression
          // itself.
          get { return _lineSize; }
        }

        /// <summary>
        /// Colour- Colour
        /// </summary>
         [Description("DesignerModel_DesignChartExpression_Description_Colour")]
         [TypeConverter(typeof(ColorConverter))]
        public string Colour
        {
          // Exposes the colour as raw expression text so the ColorConverter on this property can
          // edit it as a string.
          get { return _colour.Expression; }
          set
          {
            // Changes the text inside the existing expression object instead of swapping the
            // object, so ToXml writes the new text under fyi:Color.
            if (_colour.Expression != value)
            {
              _colour.Expression = value;
              OnPropertyChanged("Colour");
            }
          }
        }

        /// <summary>
        /// Chart Expression output xml.
        /// </summary>
        /// <param name="writer"></param>
        internal override void ToXml(XmlWriter writer)
        {
          writer.WriteStartElement("ChartExpression");

          // Base layout content is written inside the ChartExpression element first, giving the
          // order: base content, values, data point, then the named expressions.
          base.ToXml(writer);
          _values.ToXml(writer);

          RdlPersistenceHelper.Serialize(writer, _dataPoint);

          // Each expression is written under the element name passed here; for instance the Colour
          // property is written as fyi:Color.
          RdlPersistenceHelper.Serialize(writer, "ChartLabel", _chartLabel);
          RdlPersistenceHelper.Serialize(writer, "PlotType", _plotType);
          RdlPersistenceHelper.Serialize(writer, "YAxis", _YAxis);
          RdlPersistenceHelper.Serialize(writer, "fyi:NoMarker", _noMarker);
          RdlPersistenceHelper.Serialize(writer, "fyi:LineSize", _lineSize);
          RdlPersistenceHelper.Serialize(writer, "fyi:Color", _colour);
          writer.WriteEndElement();
        }

        public override string ToString()
        {
            // Returns an empty string, so any display that relies on ToString shows nothing for
            // this item.
            return string.Empty;
        }
     }
}
