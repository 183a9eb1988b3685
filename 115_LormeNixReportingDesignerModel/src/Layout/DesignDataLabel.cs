/*
 * Wraps a chart data label from the report engine as a designer item, exposing its style, value,
 * visibility, position, rotation and offset to the property grid and writing them back out as a
 * DataLabel XML element. The constructor fills in any missing style, value or offset on the engine
 * object before wrapping them, so the wrappers and the getters never hold null. Scalar properties
 * read and write the engine object directly and raise a change notice only when the value really
 * changes. IsPopulated and ToXml both treat Auto position, zero rotation and hidden as the
 * defaults.
 */
using System;
using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;


namespace LormeNix.Reporting.DesignerModel.Layout
{
    [Serializable]
    public class DesignDataLabel : VisualDesignItem
    {
        /// <summary>
        /// Engine object this item edits; Visible, Position and Rotation are stored here rather
        /// than in fields of this class.
        /// </summary>
        DataLabel _rdlDataLabel;
        DesignStyle _style;
        DesignExpression _value;
        DesignRSize _offset;

        internal DesignDataLabel(BaseDesignItem parent, DataLabel rdlDataLabel)
            : base(parent, rdlDataLabel)
        {
            _rdlDataLabel = rdlDataLabel;
            if (_rdlDataLabel.Style == null)
            {
                // The RDL object must own the style before it is wrapped, so edits made through
                // DesignStyle land on the object that is serialized.
                _rdlDataLabel.Style = CreateRDLStyle();   // ensure RDL data label always has a style
            }
            _style = new DesignStyle(this, _rdlDataLabel.Style);

            if (_rdlDataLabel.Value == null)
            {
                // A missing value gets a fresh string-typed expression, so Value can be edited
                // without a null check.
                _rdlDataLabel.Value = CreateRDLExpression(ExpressionType.String);
            }
            _value = new DesignExpression(this, _rdlDataLabel.Value);

           
            if (_rdlDataLabel.Offset == null)
            {
                // A missing offset is created relative to width.
                _rdlDataLabel.Offset = CreateRDLRSize(RelativeTo.Width);
            }
            _offset = new DesignRSize(this, _rdlDataLabel.Offset);
        }

        #region Public Properties

        [Expandable(ExpansionMode.ExpandedOnly)]
        public DesignStyle Style
        {
            get { return _style; }
            // This swaps only the wrapper and does not touch _rdlDataLabel.Style; ToXml writes
            // _style, so the new wrapper is what gets saved.
            set
            {
                if (_style != value)
                {
                    _style = value;
                    OnPropertyChanged("Style");
                }
            }
        }

        #region Presentation
        [Category("DesignerModel_CategoryName_DataLabel"), CategoryPriority(10)]
        [Priority(10)]
        [Description("DesignerModel_DesignDataLabel_Description_Value")]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignExpression Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        [Category("DesignerModel_CategoryName_DataLabel")]
        [Priority(0)]

        [Description("DesignerModel_DesignDataLabel_Description_Visible")]
        [Expandable(ExpansionMode.VisibleOnly)]
        public Boolean Visible
        {
            get { return _rdlDataLabel.Visible; }
            set
            {
                if (_rdlDataLabel.Visible != value)
                {
                    _rdlDataLabel.Visible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }

        [Category("DesignerModel_CategoryName_DataLabel")]
        [Priority(20)]
        [Description("DesignerModel_DesignDataLabel_Description_Position")]
        [DefaultValue(DataLabelPositionEnum.Auto)]
        [TypeConverter(typeof(DataLabelPositionConverter))]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DataLabelPositionEnum Position
        {
            get { return _rdlDataLabel.Position; }
            set
            {
                if (_rdlDataLabel.Position != value)
                {
                    _rdlDataLabel.Position = value;
                    OnPropertyChanged("Position");
                }
            }
        }

        [Category("DesignerModel_CategoryName_DataLabel")]
        [Priority(30)]
        [Description("DesignerModel_DesignDataLabel_Description_Rotation")]
        [DefaultValue(0)]
        [Expandable(ExpansionMode.VisibleOnly)]
        public Int32 Rotation
        {
            get { return _rdlDataLabel.Rotation; }
            set
            {
                // The change check runs on the raw input, before it is clamped.
                if (_rdlDataLabel.Rotation != value)
                {
                    // The input is clamped into the inherited minimum and maximum and then cast to
                    // int.
                    int rotationAngle = (int)Math.Min(Math.Max(value, MinimumRotationAngle), MaximumRotationAngle);

                    // Only multiples of 90 are accepted after clamping: 180 gives 180 % 90 == 0
                    // and is stored, while 45 gives 45 and throws, leaving the old rotation in
                    // place.
                    if (rotationAngle % RotationAngleIncrement != 0)
                    {
                        throw new InvalidOperationException(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DesignerModel_ChartRotationProperty_Error"));
                    }

                    _rdlDataLabel.Rotation = rotationAngle;
                    OnPropertyChanged("Rotation");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public double MaximumRotationAngleDegrees { get { return MaximumRotationAngle; } }
        [Expandable(ExpansionMode.NotVisible)]
        public double MinimumRotationAngleDegrees { get { return MinimumRotationAngle; } }

        /// <summary>
        /// The step that Rotation values must be a multiple of; the rotation setter also uses it.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public double RotationAngleIncrement { get { return 90; } }

        [Category("DesignerModel_CategoryName_DataLabel")]
        [Priority(35)]
        [Description("DesignerModel_DesignDataLabel_Description_Offset")]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignRSize Offset
        {
            get { return _offset; }
        }

        #endregion

        #endregion

        #region Internal Interface

        /// <summary>
        /// Determine if item is populated with any real data
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // True as soon as any sub-object holds data or any scalar differs from its
                // default: Visible true, Position not Auto, or Rotation not 0. A label left
                // entirely at defaults reports false.
                return (_style.IsPopulated ||
                        _value.IsPopulated ||
                        _rdlDataLabel.Visible ||
                        Position != DataLabelPositionEnum.Auto ||
                        Rotation != 0 ||
                        _offset.IsPopulated);
            }
        }

        public override double CanvasLeft
        {
            // A data label has no canvas geometry of its own, so every read or write of these four
            // properties throws NotSupportedException.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        public override double CanvasTop
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        public override double CanvasWidth
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        public override double CanvasHeight
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        internal override void ToXml(XmlWriter writer)
        {
            // Child elements are written in the order Style, Value, Visible, Position, Rotation,
            // Offset.
            writer.WriteStartElement("DataLabel");
            RdlPersistenceHelper.Serialize(writer, _style);
            RdlPersistenceHelper.Serialize(writer, "Value", _value);
            RdlPersistenceHelper.Serialize(writer, "Visible", _rdlDataLabel.Visible, false);
            // Position is written only when it is not Auto, which matches the property's
            // DefaultValue.
            if (Position != DataLabelPositionEnum.Auto)
            {
                writer.WriteElementString("Position", _rdlDataLabel.Position.ToString());
            }
            RdlPersistenceHelper.Serialize(writer, "Rotation", Rotation, 0);
            RdlPersistenceHelper.Serialize(writer, "Offset", _offset);
            writer.WriteEndElement();
        }

        #endregion
    }
}
