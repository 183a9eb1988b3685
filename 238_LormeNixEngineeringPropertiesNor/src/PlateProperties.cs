using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// Represents a collection of properties and strength values for a wood truss plate.
    /// </summary>
    [PersistentlySerializable]
    [Serializable]
    public sealed class PlateProperties : DesignValuesBase<PlateProperties>, IPlateProperties
    {
        #region Private Static Fields

        /// <summary>
        /// Creates, manages, and caches the <see cref="EqualityBuilder{T}"/> used for the <see cref="PlateProperties"/> object.
        /// </summary>
        private static readonly EqualityBuilder<PlateProperties> _equalityBuilder =
            (new EqualityBuilder<PlateProperties>())
            .With(pp => pp._referenceNumber)
            .With(pp => pp._plateType)
            .With(pp => pp._gaugeDescription)
            .With(pp => pp._gauge)
            .With(pp => pp._shearStep)
            .With(pp => pp._tensionStep)
            .With(pp => pp._xNailSpacing)
            .With(pp => pp._yNailSpacing)
            .With(pp => pp._nailsPerArea)
            .With(pp => pp._nailLen)
            .WithEnumerable(pp => pp._gripValues)
            .WithEnumerable(pp => pp._steelProperties)
            .With(pp => pp._options)
            .With(pp => pp._maxSpan)
            .With(pp => pp._approvalNumber)
            .With(pp => pp._increaseGrip)
            .With(pp => pp._actualThickness)
            .With(pp => pp._edgeDistanceTension)
            .With(pp => pp._edgeDistanceCompression)
            .With(pp => pp._endDistanceTension)
            .With(pp => pp._endDistanceCompression)
            .With(pp => pp._minLumberWidth)
            .With(pp => pp._maxLumberWidth);

        #endregion // Private Static Fields

        #region Private Fields

        /// <summary>
        /// The value of the field representing the reference number property for plates.
        /// </summary>
        int _referenceNumber;

        /// <summary>
        /// The value of the field representing the plate type property for plates.
        /// </summary>
        string _plateType=string.Empty;

        /// <summary>
        /// The value of the field representing the gauge description property for plates.
        /// </summary>
        string _gaugeDescription = string.Empty;

        /// <summary>
        /// The value of the field representing the gauge property for plates.
        /// </summary>
        float _gauge;

        /// <summary>
        /// The value of the field representing the shear step property for plates.
        /// </summary>
        short _shearStep;

        /// <summary>
        /// The value of the field representing the tension step property for plates.
        /// </summary>
        short _tensionStep;

        /// <summary>
        /// The value of the field representing the x-axis nail spacing property for plates.
        /// </summary>
        float _xNailSpacing;

        /// <summary>
        /// The value of the field representing the y-axis nail spacing property for plates.
        /// </summary>
        float _yNailSpacing;

        /// <summary>
        /// The value of the field representing the nails per area property for plates.
        /// </summary>
        float _nailsPerArea;

        /// <summary>
        /// The value of the field representing the nail length property for plates.
        /// </summary>
        float _nailLen;

        /// <summary>
        /// The value of the field representing the grip values property for plates.
        /// </summary>
        IPlateGripProperties[] _gripValues = new IPlateGripProperties[0];

        /// <summary>
        /// The proxy lists exist only for XML serialization and are excluded from binary
        /// serialization; they are filled just before XML output and cleared afterward.
        /// </summary>
        [NonSerialized]
        List<PlateGripProperties> _gripValuesProxy;

        /// <summary>
        /// The value of the field representing the steel properties property for plats.
        /// </summary>
        IPlateSteelProperties[] _steelProperties = new IPlateSteelProperties[0];

        [NonSerialized]
        List<PlateSteelProperties> _steelPropertiesProxy;

        /// <summary>
        /// The value of the field representing the options property for plates.
        /// </summary>
        long _options;

        /// <summary>
        /// The value of the field repesenting the maximum span property for plates.
        /// </summary>
        float _maxSpan;

        /// <summary>
        /// The value of the field representing the approval number property for plates.
        /// </summary>
        string _approvalNumber = string.Empty;

        /// <summary>
        /// The value of the field representing the increase grip property for plates.
        /// </summary>
        float _increaseGrip;

        /// <summary>
        /// The value of the field representing the actual thickness property for plates.
        /// </summary>
        float _actualThickness;

        /// <summary>
        /// The value of the field representing the edge distance tension property for plates.
        /// </summary>
        float _edgeDistanceTension;

        /// <summary>
        /// The value of the field representing the edge distance compression property for plates.
        /// </summary>
        float _edgeDistanceCompression;

        /// <summary>
        /// The value of the field representing the end distance tension property for plates.
        /// </summary>
        float _endDistanceTension;

        /// <summary>
        /// The value of the field representing the end distance compression property for plates.
        /// </summary>
        float _endDistanceCompression;

        /// <summary>
        /// The value of the field representing the minimum lumber width property for plates.
        /// </summary>
        float _minLumberWidth;

        /// <summary>
        /// The value of the field representing the maximum lumber width property for plates.
        /// </summary>
        float _maxLumberWidth;

        #endregion // Private Fields

        #region Constructor

        /// <summary>
        /// Instantiates a new instance of the <see cref="PlateProperties"/> class.
        /// </summary>
        public PlateProperties() : base(true) { }

        /// <summary>
        /// Instantiates a new instance of the <see cref="PlateProperties"/> class.
        /// </summary>
        public PlateProperties(PlateProperties copy)
            : base(copy)
        {
            // New arrays are sized from the source and each element cloned, so the copy shares no
            // grip or steel entries with the original.
            IPlateGripProperties[] tmpGripValues = new IPlateGripProperties[copy.GripValues.Length];
            IPlateSteelProperties[] tmpSteelValues = new IPlateSteelProperties[copy.SteelValues.Length];

            for (int i = 0; i < copy.GripValues.Length; i++)
            {
                // Each element must support Clone; a null entry in the source array would throw
                // here.
                tmpGripValues[i] = (IPlateGripProperties)copy.GripValues[i].Clone();
            }

            for (int i = 0; i < copy.SteelValues.Length; i++)
            {
                tmpSteelValues[i] = (IPlateSteelProperties)copy.SteelValues[i].Clone();
            }

            // Fields are assigned directly, bypassing the Set calls, so building a copy raises no
            // change notifications.
            this._plateType = copy.PlateType;
            this._gaugeDescription = copy.GaugeDescription;
            this._gauge = copy.Gauge;
            this._shearStep = copy.ShearStep;
            this._tensionStep = copy.TensionStep;
            this._xNailSpacing = copy.XNailSpacing;
            this._yNailSpacing = copy.YNailSpacing;
            this._nailsPerArea = copy.NailsPerArea;
            this._nailLen = copy.NailLen;
            this._gripValues = tmpGripValues;
            this._steelProperties = tmpSteelValues;
            this._options = copy.Options;
            this._maxSpan = copy.MaxSpan;
            this._approvalNumber = copy.ApprovalNumber;
            this._increaseGrip = copy.IncreaseGrip;
            this._actualThickness = copy.ActualThickness;
            this._edgeDistanceTension = copy.EdgeDistanceTension;
            this._edgeDistanceCompression = copy.EdgeDistanceCompression;
            this._endDistanceTension = copy.EndDistanceTension;
            this._endDistanceCompression = copy.EndDistanceCompression;
            this._minLumberWidth = copy.MinLumberWidth;
            this._maxLumberWidth = copy.MaxLumberWidth;
            this._referenceNumber = copy.ReferenceNumber;
        }

        #endregion // Constructor

        #region Serialization Methods
        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {

            // Fields restored as null by deserialization are passed back through their setters,
            // which turn null into an empty array or empty string; every consumer then sees
            // non-null values.
            if (null == this._gripValues)
            {
                this.GripValues = null;
            }
            if (null == this._steelProperties)
            {
                this.SteelValues = null;
            }
            if (null == this._plateType)
            {
                this.PlateType = null;
            }
            if (null == this._gaugeDescription)
            {
                this.GaugeDescription = null;
            }
            if (null == this._approvalNumber)
            {
                this.ApprovalNumber = null;
            }

        }
        #endregion Serialization

        #region Method Overrides

        /// <summary>
        /// Gets the equality builder for this instance.
        /// </summary>
        /// <value>
        /// The <see cref="EqualityBuilder{T}"/> used to build the <see cref="G:Equals(object)"/> and <see cref="G:GetHashCode"/> methods.
        /// </value>
        [JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<PlateProperties> EqualityBuilder
        {
            // The shared static builder compares both collections by content, so two plates with
            // equal grip and steel entries are equal.
            get { return _equalityBuilder; }
        }

        /// <summary>
        /// Creates and returns a copy of this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new PlateProperties(this);
        }

        /// <summary>
        /// The interface-typed arrays cannot be written by the XmlSerializer, so they are copied
        /// into concrete-typed lists first; the Cast throws if any element is a different
        /// implementation.
        /// </summary>
        public override void OnBeforeXmlSerialize()
        {
            base.OnBeforeXmlSerialize();
            this.GripValuesProxy = this._gripValues.Cast<PlateGripProperties>().ToList();
            this.SteelValuesProxy = this._steelProperties.Cast<PlateSteelProperties>().ToList();
        }
        public override void OnAfterXmlDeserialize()
        {
            // A document missing these elements leaves the proxy null; the setters then store
            // empty arrays rather than null.
            PlateGripProperties[] tmpGripValues = GripValuesProxy?.ToArray();
            GripValues = tmpGripValues;
            PlateSteelProperties[] tmpSteelValues = SteelValuesProxy?.ToArray();
            SteelValues = tmpSteelValues;
            // The arrays are restored before the base step runs, so anything the base does after
            // deserialization sees complete data.
            base.OnAfterXmlDeserialize();
        }


        /// <summary>
        /// The proxies are cleared once output finishes, so stale copies do not stay alive or drift
        /// from the real arrays.
        /// </summary>
        public override void OnDoneXmlSerialization()
        {
            base.OnDoneXmlSerialization();
            this.GripValuesProxy = null;
            this.SteelValuesProxy = null;
        }
        #endregion // Method Overrides

        #region IPlateProperties Interface Implementation

        /// <summary>
        /// Gets or sets the reference number of the plate.
        /// </summary>
        /// <value>
        /// The numeric value representing the order in which the plate was entered into the DATA file
        /// for TrussValues NA.
        /// </value>
        public int ReferenceNumber
        {
            get { return _referenceNumber; }
            // Writes go through Set, which is given the field by reference so the base class can
            // act on the change.
            set { Set(ref _referenceNumber, value); }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string PlateType
        {
            get { return _plateType; }
            // Null is stored as an empty string, so PlateType never returns null.
            set { Set(ref _plateType, (value??string.Empty)); }
        }

        /// <summary>
        /// Gets or sets the gauge description.
        /// </summary>
        /// <value>
        /// The gauge description.
        /// </value>
        public string GaugeDescription
        {
            get { return _gaugeDescription; }
            set { Set(ref _gaugeDescription, (value??string.Empty)); }
        }

        /// <summary>
        /// Gets or sets the gauge.
        /// </summary>
        /// <value>
        /// The gauge.
        /// </value>
        public float Gauge
        {
            get { return _gauge; }
            set { Set(ref _gauge, value); }
        }

        /// <summary>
        /// Gets or sets the shear step.
        /// </summary>
        /// <value>
        /// The shear step.
        /// </value>
        public short ShearStep
        {
            get { return _shearStep; }
            set { Set(ref _shearStep, value); }
        }

        /// <summary>
        /// Gets or sets the tension step.
        /// </summary>
        /// <value>
        /// The tension step.
        /// </value>
        public short TensionStep
        {
            get { return _tensionStep; }
            set { Set(ref _tensionStep, value); }
        }

        /// <summary>
        /// Gets or sets the x nail spacing.
        /// </summary>
        /// <value>
        /// The x nail spacing.
        /// </value>
        public float XNailSpacing
        {
            get { return _xNailSpacing; }
            set { Set(ref _xNailSpacing, value); }
        }

        /// <summary>
        /// Gets or sets the y nail spacing.
        /// </summary>
        /// <value>
        /// The y nail spacing.
        /// </value>
        public float YNailSpacing
        {
            get { return _yNailSpacing; }
            set { Set(ref _yNailSpacing, value); }
        }

        /// <summary>
        /// Gets or sets the nails per area.
        /// </summary>
        /// <value>
        /// The nails per area.
        /// </value>
        public float NailsPerArea
        {
            get { return _nailsPerArea; }
            set { Set(ref _nailsPerArea, value); }
        }

        /// <summary>
        /// Gets or sets the length of the nail.
        /// </summary>
        /// <value>
        /// The length of the nail.
        /// </value>
        public float NailLen
        {
            get { return _nailLen; }
            set { Set(ref _nailLen, value); }
        }

        /// <summary>
        /// Gets or sets the grip values.
        /// </summary>
        /// <value>
        /// The grip values.
        /// </value>
        [XmlIgnore]
        public IPlateGripProperties[] GripValues
        {
            get { return _gripValues; }
            // Null becomes an empty array, so GripValues is never null; this property is hidden
            // from XML and saved through GripValuesProxy instead.
            set { Set(ref _gripValues, value ?? new IPlateGripProperties[0]); }
        }

        /// <summary>
        /// This proxy is written under the element name GripValues, so stored XML keeps the name of
        /// the interface-typed property.
        /// </summary>
        [XmlArray("GripValues")]
        public List<PlateGripProperties> GripValuesProxy
        {
            get { return _gripValuesProxy; }
            set { _gripValuesProxy = value;  }
        }


        /// <summary>
        /// Gets or sets the plate steel properties.
        /// </summary>
        /// <value>
        /// The plate steel properties.
        /// </value>
        [XmlIgnore]
        public IPlateSteelProperties[] SteelValues
        {
            get { return _steelProperties; }
            // Null becomes an empty array; like GripValues, the steel entries reach XML only
            // through their proxy list.
            set { Set(ref _steelProperties, value ?? new IPlateSteelProperties[0]); }
        }

        /// <summary>
        /// Written under the element name SteelValues, standing in for the interface-typed array
        /// that XML cannot serialize.
        /// </summary>
        [XmlArray("SteelValues")]
        public List<PlateSteelProperties> SteelValuesProxy
        {
            get { return _steelPropertiesProxy; }
            set { _steelPropertiesProxy = value; }
        }

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        /// <value>
        /// The options.
        /// </value>
        public long Options
        {
            get { return _options; }
            set { Set(ref _options, value); }
        }

        /// <summary>
        /// Gets or sets the maximum span.
        /// </summary>
        /// <value>
        /// The maximum span.
        /// </value>
        public float MaxSpan
        {
            get { return _maxSpan; }
            set { Set(ref _maxSpan, value); }
        }

        /// <summary>
        /// Gets or sets the approval number.
        /// </summary>
        /// <value>
        /// The approval number.
        /// </value>
        public string ApprovalNumber
        {
            get { return _approvalNumber; }
            // Null is stored as an empty string, matching the other string properties and the
            // post-deserialization repair.
            set { Set(ref _approvalNumber, (value ?? string.Empty)); }
        }

        /// <summary>
        /// Gets or sets the amount to increase the grip.
        /// </summary>
        public float IncreaseGrip
        {
            get { return _increaseGrip; }
            set { Set(ref _increaseGrip, value); }
        }

        /// <summary>
        /// Gets or sets the actual thickness.
        /// </summary>
        public float ActualThickness
        {
            get { return _actualThickness; }
            set { Set(ref _actualThickness, value); }
        }

        /// <summary>
        /// Gets or sets the edge distance tension.
        /// </summary>
        public float EdgeDistanceTension
        {
            get { return _edgeDistanceTension; }
            set { Set(ref _edgeDistanceTension, value); }
        }

        /// <summary>
        /// Gets or sets the edge distance compression.
        /// </summary>
        public float EdgeDistanceCompression
        {
            get { return _edgeDistanceCompression; }
            set { Set(ref _edgeDistanceCompression, value); }
        }

        /// <summary>
        /// Gets or sets the end distance tension.
        /// </summary>
        public float EndDistanceTension
        {
            get { return _endDistanceTension; }
            set { Set(ref _endDistanceTension, value); }
        }

        /// <summary>
        /// Gets or sets the end distance compression.
        /// </summary>
        public float EndDistanceCompression
        {
            get { return _endDistanceCompression; }
            set { Set(ref _endDistanceCompression, value); }
        }

        /// <summary>
        /// Gets or sets the minimum lumber width.
        /// </summary>
        public float MinLumberWidth
        {
            get { return _minLumberWidth; }
            set { Set(ref _minLumberWidth, value); }
        }

        /// <summary>
        /// Gets or sets the maximum lumber width.
        /// </summary>
        public float MaxLumberWidth
        {
            get { return _maxLumberWidth; }
            set { Set(ref _maxLumberWidth, value); }
        }

        #endregion // IPlateProperties Interface Implementation               
    }
}
