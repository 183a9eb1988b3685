/*
 * Holds the design values of a rectangular wood member, such as bending, compression, shear,
 * tension, stiffness, support and grouping data, and exposes them both as editable properties and
 * through the lumber and engineered-product interfaces. Three interface values, Fb, Ft and Emin,
 * are derived on demand from stored inputs and cached in non-serialized nullable fields; every
 * setter that feeds one of them clears that cache, so the next read recomputes it.
 * GetDisplaySettings builds a property-grid description that depends on the material class. Lumber
 * gets a short list with lumber labels, while product lines and composite lumber get a longer list
 * gated by the material's design-usage flags. A recalculation hook then derives wood groups from
 * species, size and specific gravity. ApplyLumberTreatmentFactors scales the stored values in
 * place, and equality compares a fixed list of members through one shared static builder.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.NorthAmerica.DisplaySettings;
using LormeNix.EngineeringProperties.NorthAmerica.Properties;
using LormeNix.EngineeringProperties.NorthAmerica.TypeConverters;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Infrastructure.UI.DisplaySettings.Actipro;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    [PersistentlySerializable]
    [Serializable]
    public sealed class RectangularShapeProperties : DesignValuesBase<RectangularShapeProperties>, IRectangularShapeEWPPropertiesNA, ILumberPropertiesNA, IDesignStandardDisplaySettingsProvider
    {
        private string _version;
        private bool _allowHoles;
        private float _bendingDesignValueFb;
        private float _bendingDesignValueFbx;
        private float _bendingDesignValueFby;
        private float _compressionParallelToGrain;
        private float _compressionPerpendicularToGrainFcperp;
        private float _compressionPerpendicularToGrainFcperpx;
        private float _compressionPerpendicularToGrainFcperpy;
        private float _concentratedLoadCapacityOverLongSupports;
        private float _linearLoadCapacityOverLongSupports;
        private float _minimumEndSupportLength;
        private float _minimumIntermediateSupportLength;
        /// <summary>
        /// Stored E05x. It holds 0 whenever auto-calculation is on, because the E05x setter
        /// replaces any value at or below zero with 0.
        /// </summary>
        private float _modulusOfElasticityAt5PercentLevelE05x;
        /// <summary>
        /// A separate stored value with no link in this class to the E05x calculation or to the
        /// auto-calculation switch.
        /// </summary>
        private float _modulusOfElasticityAt5PercentLevelE05xUncalculated;
        private float _modulusOfElasticityAt5PercentLevelE05y;
        private float _modulusOfElasticityEx;
        private float _modulusOfElasticityEy;
        private float _shearModulusG;
        private float _shearParallelToGrainFv;
        private float _shearParallelToGrainFvy;
        private float _tensionParallelToGrain;
        private float _volumeFactor;
        /// <summary>
        /// Integer form of StructuralGroupValues. The Is... properties test its bits one flag at a
        /// time, but the Emin factors and the StructuralGroup value need an exact match with a
        /// single named member.
        /// </summary>
        private int _productType;
        private float _specificGravity;
        private int _woodGroup;
        private int _hngWoodGroup;
        /// <summary>
        /// Reference length for the Ft length adjustment: a test length equal to it gives a factor
        /// of 1 whatever the exponent.
        /// </summary>
        private const float _defaultActualLength = 240.0f;
        private float _testLength;
        private float _tensionFactorExponent;
        /// <summary>
        /// When true, reads of E05x and Emin are derived from Ex and ProductType instead of coming
        /// from the stored field.
        /// </summary>
        private bool _autoCalculateEminX;
        private string _evaluationNumber;
        private int _maxPlies;
        private int _allowSinglePly;

        /// <summary>
        /// Caches for the derived Emin, Fb and Ft values; null means recompute on the next read.
        /// They are NonSerialized, so a deserialized copy starts with them empty and rebuilds them
        /// from its own stored inputs.
        /// </summary>
        [NonSerialized]
        private Nullable<float> _calculatedLumberPropertyEmin;
        [NonSerialized]
        private Nullable<float> _calculatedLumberPropertyFb;
        [NonSerialized]
        private Nullable<float> _calculatedLumberPropertyFt;

        /// <summary>
        /// Equality compares only these members; _version, _autoCalculateEminX and the three caches
        /// are left out. E05x is read through its property, so with auto-calculation on, two
        /// records match when their derived Emin values match, whatever their stored fields hold.
        /// </summary>
        private static readonly EqualityBuilder<RectangularShapeProperties> _equalityBuilder =
            new EqualityBuilder<RectangularShapeProperties>()
                .With(rp => rp._allowHoles)
                .With(rp => rp._bendingDesignValueFb)
                .With(rp => rp._bendingDesignValueFbx)
                .With(rp => rp._bendingDesignValueFby)
                .With(rp => rp._compressionParallelToGrain)
                .With(rp => rp._compressionPerpendicularToGrainFcperp)
                .With(rp => rp._compressionPerpendicularToGrainFcperpx)
                .With(rp => rp._compressionPerpendicularToGrainFcperpy)
                .With(rp => rp._concentratedLoadCapacityOverLongSupports)
                .With(rp => rp._linearLoadCapacityOverLongSupports)
                .With(rp => rp._minimumEndSupportLength)
                .With(rp => rp._minimumIntermediateSupportLength)
                .With(rp => rp.ModulusOfElasticityAt5PercentLevelE05x)
                .With(rp => rp.ModulusOfElasticityAt5PercentLevelE05xUncalculated)
                .With(rp => rp._modulusOfElasticityAt5PercentLevelE05y)
                .With(rp => rp._modulusOfElasticityEx)
                .With(rp => rp._modulusOfElasticityEy)
                .With(rp => rp._shearModulusG)
                .With(rp => rp._shearParallelToGrainFv)
                .With(rp => rp._shearParallelToGrainFvy)
                .With(rp => rp._tensionParallelToGrain)
                .With(rp => rp._volumeFactor)
                .With(rp => rp._productType)
                .With(rp => rp._specificGravity)
                .With(rp => rp._woodGroup)
                .With(rp => rp._hngWoodGroup)
                .With(rp => rp._testLength)
                .With(rp => rp._tensionFactorExponent)
                .With(rp => rp._evaluationNumber)
                .With(rp => rp._maxPlies)
                .With(rp => rp._allowSinglePly);


        /// <summary>
        /// The record starts null (no values), and Emin is derived automatically until a positive
        /// E05x value is assigned.
        /// </summary>
        public RectangularShapeProperties()
            : base(isNull: true)
        {
            _autoCalculateEminX = true;
        }

        #region Design Values

        [LocalizedDisplayName("RectangularShapeProperties_AllowHoles")]
        public bool AllowHoles
        {
            get { return _allowHoles; }
            set { Set(ref _allowHoles, value); }
        }

        #region Bending
        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_BendingDesignValueFb))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float BendingDesignValueFb
        {
            get { return _bendingDesignValueFb; }
            set {
                Set(ref _bendingDesignValueFb, value);
                // The derived ILumberProperties.Fb multiplies this value by VolumeFactor, so the
                // cached product must be dropped.
                _calculatedLumberPropertyFb = null;
            }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_BendingDesignValueFbx))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float BendingDesignValueFbx
        {
            get { return _bendingDesignValueFbx; }
            set { Set(ref _bendingDesignValueFbx, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_BendingDesignValueFby))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float BendingDesignValueFby
        {
            get { return _bendingDesignValueFby; }
            set { Set(ref _bendingDesignValueFby, value); }
        }
        #endregion

        #region Compression
        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_CompressionParallelToGrain))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float CompressionParallelToGrain
        {
            get { return _compressionParallelToGrain; }
            set { Set(ref _compressionParallelToGrain, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_CompressionPerpendicularToGrainFcperp))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float CompressionPerpendicularToGrainFcperp
        {
            get { return _compressionPerpendicularToGrainFcperp; }
            set { Set(ref _compressionPerpendicularToGrainFcperp, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_CompressionPerpendicularToGrainFcperpx))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float CompressionPerpendicularToGrainFcperpx
        {
            get { return _compressionPerpendicularToGrainFcperpx; }
            set { Set(ref _compressionPerpendicularToGrainFcperpx, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_CompressionPerpendicularToGrainFcperpy))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float CompressionPerpendicularToGrainFcperpy
        {
            get { return _compressionPerpendicularToGrainFcperpy; }
            set { Set(ref _compressionPerpendicularToGrainFcperpy, value); }
        }
        #endregion

        #region Stiffness
        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ConcentratedLoadCapacityOverLongSupports))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(ForceMeasurementUnit.PoundForce, "StandardSymbol")]
        public float ConcentratedLoadCapacityOverLongSupports
        {
            get { return _concentratedLoadCapacityOverLongSupports; }
            set { Set(ref _concentratedLoadCapacityOverLongSupports, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_LinearLoadCapacityOverLongSupports))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(LineLoadMeasurementUnit.PoundsPerInch, "StandardSymbol")]
        public float LinearLoadCapacityOverLongSupports
        {
            get { return _linearLoadCapacityOverLongSupports; }
            set { Set(ref _linearLoadCapacityOverLongSupports, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_MinimumEndSupportLength))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(LengthMeasurementUnit.Inch, "StandardSymbol")]
        public float MinimumEndSupportLength
        {
            get { return _minimumEndSupportLength; }
            set { Set(ref _minimumEndSupportLength, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_MinimumIntermediateSupportLength))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(LengthMeasurementUnit.Inch, "StandardSymbol")]
        public float MinimumIntermediateSupportLength
        {
            get { return _minimumIntermediateSupportLength; }
            set { Set(ref _minimumIntermediateSupportLength, value); }
        }
        #endregion

        #region Modulus of Elasticity
        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ModulusOfElasticityAt5PercentLevelE05x))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float ModulusOfElasticityAt5PercentLevelE05x
        {
            // Reads go through CalculateActualEmin, so with auto-calculation on this returns the
            // value derived from Ex and ProductType, not the value last assigned.
            get { return CalculateActualEmin(); }
            // A value at or below zero turns auto-calculation on and stores 0; a positive value
            // turns it off and is stored as given. Example: assigning 0 or -1 makes later reads
            // derived, while assigning 580000 makes later reads return 580000.
            set { _autoCalculateEminX = value <= 0.0f;
                Set(ref _modulusOfElasticityAt5PercentLevelE05x, _autoCalculateEminX ? 0.0f : value);
                // Cleared so that a later switch back to auto-calculation never returns an Emin
                // computed from older inputs.
                _calculatedLumberPropertyEmin = null;
            }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ModulusOfElasticityAt5PercentLevelE05xUncalculated))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [System.ComponentModel.Browsable(false)]
        public float ModulusOfElasticityAt5PercentLevelE05xUncalculated
        {
            get { return _modulusOfElasticityAt5PercentLevelE05xUncalculated; }
            set { Set(ref _modulusOfElasticityAt5PercentLevelE05xUncalculated, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ModulusOfElasticityAt5PercentLevelE05y))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float ModulusOfElasticityAt5PercentLevelE05y
        {
            get { return _modulusOfElasticityAt5PercentLevelE05y; }
            set { Set(ref _modulusOfElasticityAt5PercentLevelE05y, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ModulusOfElasticityEx))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float ModulusOfElasticityEx
        {
            get { return _modulusOfElasticityEx; }
            set
            {
                Set(ref _modulusOfElasticityEx, value);
                // Ex drives the auto-calculated Emin, so the cache is cleared and change notices
                // are raised for both names that expose that derived value.
                _calculatedLumberPropertyEmin = null;
                OnPropertyChanged(nameof(EngineeringInterfaces.ILumberProperties.Emin));
                OnPropertyChanged(nameof(ModulusOfElasticityAt5PercentLevelE05x));
            }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ModulusOfElasticityEy))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float ModulusOfElasticityEy
        {
            get { return _modulusOfElasticityEy; }
            set { Set(ref _modulusOfElasticityEy, value); }
        }
        #endregion

        #region Shear
        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ShearModulusG))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float ShearModulusG
        {
            get { return _shearModulusG; }
            set { Set(ref _shearModulusG, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ShearParallelToGrainFv))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float ShearParallelToGrainFv
        {
            get { return _shearParallelToGrainFv; }
            set { Set(ref _shearParallelToGrainFv, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ShearParallelToGrainFvy))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float ShearParallelToGrainFvy
        {
            get { return _shearParallelToGrainFvy; }
            set { Set(ref _shearParallelToGrainFvy, value); }
        }
        #endregion

        #region Tension
        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_TensionParallelToGrain))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        public float TensionParallelToGrain
        {
            get { return _tensionParallelToGrain; }
            set
            {
                Set(ref _tensionParallelToGrain, value);
                // Ft depends on this value, TensionTestLength and TensionFactorExponent, and each
                // of their setters clears the Ft cache.
                _calculatedLumberPropertyFt = null;
            }
        }
        #endregion

        public float VolumeFactor
        {
            get { return _volumeFactor; }
            set
            {
                Set(ref _volumeFactor, value);
                // VolumeFactor scales the derived Fb, so that cache is cleared here as well.
                _calculatedLumberPropertyFb = null;
            }
        }

        #endregion

        #region External Properties

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ProductType))]
        public int ProductType
        {
            get { return _productType; }
            set
            {
                Set(ref _productType, value);
                // ProductType selects the variation and safety factor used for the auto-calculated
                // Emin, so the Emin cache is cleared and both names exposing it are notified.
                _calculatedLumberPropertyEmin = null;
                OnPropertyChanged(nameof(EngineeringInterfaces.ILumberProperties.Emin));
                OnPropertyChanged(nameof(ModulusOfElasticityAt5PercentLevelE05x));
            }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_SpecificGravity))]
        public float SpecificGravity
        {
            get { return _specificGravity; }
            set { Set(ref _specificGravity, value); }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_HangerWoodGroup))]
        public int HangerWoodGroup
        {
            get { return _hngWoodGroup; }
            set { Set(ref _hngWoodGroup, value); }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_WoodGroup))]
        public int WoodGroup
        {
            get { return _woodGroup; }
            set { Set(ref _woodGroup, value); }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_TensionTestLength))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(LengthMeasurementUnit.Inch, "StandardSymbol")]
        public float TensionTestLength
        {
            get { return _testLength; }
            set
            {
                // The test length is the numerator of the Ft length ratio.
                Set(ref _testLength, value);
                _calculatedLumberPropertyFt = null;
            }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_TensionFactorExponent))]
        public float TensionFactorExponent
        {
            get { return _tensionFactorExponent; }
            set
            {
                Set(ref _tensionFactorExponent, value);
                // The exponent applied to the Ft length ratio.
                _calculatedLumberPropertyFt = null;
            }
        }
        /// <summary>
        /// Ftp returns the raw tension value without the length adjustment that
        /// ILumberProperties.Ft applies; Fvp returns the same field as Fv.
        /// </summary>
        [LocalizedDisplayName(nameof(Resources.LumberProperties_Ftp))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [JsonIgnore]
        [Obsolete]
        public float Ftp { get { return _tensionParallelToGrain; } }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_Fvp))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [JsonIgnore]
        [Obsolete]
        public float Fvp { get { return _shearParallelToGrainFv; } }

        public string EvaluationNumber
        {
            get { return _evaluationNumber; }
            set { Set(ref _evaluationNumber, value); }
        }

        /// <summary>
        /// Assigned directly rather than through Set, and excluded from JSON and from equality.
        /// </summary>
        [JsonIgnore]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// The setter assigns directly and clears the Emin cache. Turning it on does not clear the
        /// stored E05x, which is then still returned for product types that have no factors.
        /// </summary>
        [JsonIgnore]
        public bool AutoCalculateEminX
        {
            get { return _autoCalculateEminX; }
            set {
                _autoCalculateEminX = value;
                _calculatedLumberPropertyEmin = null;
            }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_MaxPlies))]
        public int MaxPlies
        {
            get { return _maxPlies; }
            set { Set(ref _maxPlies, value); }
        }
        
        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_AllowSinglePly))]
        public int AllowSinglePly
        {
            get { return _allowSinglePly; }
            set { Set(ref _allowSinglePly, value); }
        }
        #endregion

        #region Interface Implementations
        [JsonIgnore]
        StructuralGroupValues IRectangularShapeEWPPropertiesNA.StructuralGroup
        {
            get
            {
                // Enum.IsDefined is false for any value that is not itself a named member, for
                // example an unnamed combination of flags, and such values report UNDEF.
                var value = (StructuralGroupValues)_productType;
                if (!Enum.IsDefined(typeof(StructuralGroupValues), value))
                {
                    return StructuralGroupValues.UNDEF;
                }
                return value;
            }
        }

        [JsonIgnore]
        public DisplaySettingsPrecedence DisplaySettingsPrecedence
        {
            // Always Library for this type.
            get { return DisplaySettingsPrecedence.Library; }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_E))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [JsonIgnore]
        float ILumberProperties.E
        {
            // E is the stored Ex without any adjustment.
            get { return _modulusOfElasticityEx; }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_Emin))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [JsonIgnore]
        float ILumberProperties.Emin
        {
            // Takes the same path as the E05x getter, so both names always report the same value.
            get { return CalculateActualEmin(); }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_Fb))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [JsonIgnore]
        float ILumberProperties.Fb
        {
            get
            {
                // Computed once and then cached until Fb or VolumeFactor changes, with a volume
                // factor of 0 treated as 1. Example: Fb 2600 with VolumeFactor 0 gives 2600; with
                // VolumeFactor 0.95 it gives 2470.
                if (!_calculatedLumberPropertyFb.HasValue)
                {
                    _calculatedLumberPropertyFb = _bendingDesignValueFb * (_volumeFactor == 0 ? 1 : _volumeFactor);
                }
                return _calculatedLumberPropertyFb.Value;
            }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_Fc))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [JsonIgnore]
        float ILumberProperties.Fc
        {
            get { return _compressionParallelToGrain; }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_Fcp))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [JsonIgnore]
        float ILumberProperties.Fcp
        {
            get { return _compressionPerpendicularToGrainFcperp; }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_Ft))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [JsonIgnore]
        float ILumberProperties.Ft
        {
            get
            {
                // Ft = tension × (test length ÷ 240) ^ exponent. Example: tension 1500, test
                // length 120 and exponent 0.5 give 1500 × 0.5^0.5 ≈ 1060.7. A fresh record with
                // test length 0 and exponent 0 gets Math.Pow(0, 0) = 1, so Ft equals the tension
                // value.
                if (!_calculatedLumberPropertyFt.HasValue)
                {
                    _calculatedLumberPropertyFt =
                        (float)(_tensionParallelToGrain * Math.Pow(_testLength / _defaultActualLength, _tensionFactorExponent));
                }
                return _calculatedLumberPropertyFt.Value;
            }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_Fv))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [JsonIgnore]
        float ILumberProperties.Fv
        {
            get { return _shearParallelToGrainFv; }
        }

        [LocalizedDisplayName(nameof(Resources.LumberProperties_G))]
        [TypeConverter(typeof(UnitToDisplayTypeConverter)), ExternalUnit(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol")]
        [JsonIgnore]
        float ILumberProperties.G
        {
            get { return _shearModulusG; }
        }

        [JsonIgnore]
        string ILumberProperties.HangerWoodGroupName
        {
            // Both group-name members return an empty string; only the numeric groups are kept.
            get { return string.Empty; }
        }

        [JsonIgnore]
        bool ILumberProperties.IsGlulam
        {
            // The bit test is true when every bit of the GLULAM flag is set, even if other bits
            // are set too.
            get { return (_productType & (int)StructuralGroupValues.GLULAM) == (int)StructuralGroupValues.GLULAM; }
        }

        [JsonIgnore]
        bool ILumberProperties.IsVisuallyGraded
        {
            get { return (_productType & (int)StructuralGroupValues.VISUALLYGRADED) == (int)StructuralGroupValues.VISUALLYGRADED; }
        }

        [JsonIgnore]
        string ILumberProperties.WoodGroupName
        {
            get { return string.Empty; }
        }

        [LocalizedDisplayName(nameof(Resources.RectangularShapeProperties_ProductType))]
        [JsonIgnore]
        int ILumberPropertiesNA.StructuralGroup
        {
            get { return ProductType; }
        }

        [JsonIgnore]
        bool ILumberPropertiesNA.IsSolidSawnLumber
        {
            // Solid sawn means visually graded, MSR or MEL.
            get { return ((ILumberProperties)this).IsVisuallyGraded || IsMSR || IsMEL; }
        }

        [JsonIgnore]
        bool ILumberPropertiesNA.IsStructuralCompositeMaterial
        {
            // Structural composite means LSL, LVL, PSL or GLULAM, so a glulam product is reported
            // both here and by IsGlulam.
            get { return IsLSL || (_productType & (int)StructuralGroupValues.LVL) == (int)StructuralGroupValues.LVL || (_productType & (int)StructuralGroupValues.PSL) == (int)StructuralGroupValues.PSL || (_productType & (int)StructuralGroupValues.GLULAM) == (int)StructuralGroupValues.GLULAM; }
        }

        /// <summary>
        /// IsMSR, IsMEL and IsLSL use the same all-bits-of-the-flag test as IsGlulam.
        /// </summary>
        [JsonIgnore]
        public bool IsMSR
        {
            get { return (_productType & (int)StructuralGroupValues.MSR) == (int)StructuralGroupValues.MSR; }
        }

        [JsonIgnore]
        public bool IsMEL
        {
            get { return (_productType & (int)StructuralGroupValues.MEL) == (int)StructuralGroupValues.MEL; }
        }

        [JsonIgnore]
        public bool IsLSL
        {
            get { return (_productType & (int)StructuralGroupValues.LSL) == (int)StructuralGroupValues.LSL; }
        }
        #endregion

        [Newtonsoft.Json.JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<RectangularShapeProperties> EqualityBuilder
        {
            // Returns the single static builder declared above, which all instances share.
            get { return _equalityBuilder; }
        }

        public OrientationTypeEnum Orientation
        {
            // Always Horizontal, whatever the stored values.
            get { return OrientationTypeEnum.Horizontal; }
        }

        protected override DesignableTypes GetDesignableTypes()
        {
            // Starts from the base flags and adds DesignableArray only when all six core values
            // are nonzero; a negative value counts as nonzero. Example: Ex, Fb, Fc, Fcp and Ft set
            // but Fv left at 0 means the flag is not added.
            var designableTypes = base.GetDesignableTypes();

            if (_modulusOfElasticityEx != 0 &&
                _bendingDesignValueFb != 0 &&
                _compressionParallelToGrain != 0 &&
                _compressionPerpendicularToGrainFcperp != 0 &&
                _tensionParallelToGrain != 0 &&
                _shearParallelToGrainFv != 0)
            {
                designableTypes |= DesignableTypes.DesignableArray;
            }
            return designableTypes;
        }

        #region DisplaySettings
        public Infrastructure.UI.DisplaySettings.IDisplaySettings GetDisplaySettings()
        {
            // Passes a null material and the UnitedStates standard. A null material reaches the
            // default branch, so only the ProductType setting is configured, with an empty list of
            // values.
            return GetDisplaySettings(null, DesignStandard.UnitedStates);
        }
        public Infrastructure.UI.DisplaySettings.IDisplaySettings GetDisplaySettings(IMaterial material, DesignStandard designStandard)
        {
            var displaySettings = new MaterialDependentDisplaySettings<RectangularShapeProperties>(false);
            int[] structuralGroupValues;
            // A null material makes the switch value null, which falls to the default branch.
            switch (material?.MaterialClassType)
            {
                case MaterialClassType.Lumber:
                case MaterialClassType.SolidSawnTimber:
                    AddLumberDisplaySettings(displaySettings);
                    // Lumber classes offer only the sawn-lumber grading groups plus UNDEF.
                    structuralGroupValues = new[]
                    {
                        (int)StructuralGroupValues.UNDEF,
                        (int)StructuralGroupValues.VISUALLYGRADED,
                        (int)StructuralGroupValues.MSR,
                        (int)StructuralGroupValues.MEL
                    };
                    break;
                case MaterialClassType.ProductLine:
                case MaterialClassType.StructuralCompositeLumber:
                    AddEWPDisplaySettings(material, designStandard, displaySettings);
                    // Product lines and composite lumber offer only the engineered groups plus
                    // UNDEF.
                    structuralGroupValues = new[]
                    {
                        (int)StructuralGroupValues.UNDEF,
                            (int) StructuralGroupValues.LVL,
                            (int) StructuralGroupValues.LSL,
                            (int) StructuralGroupValues.PSL,
                            (int) StructuralGroupValues.GLULAM
                    };
                    break;
                default:
                    structuralGroupValues = new int[] { };
                    break;
            }

            // ProductType choices come from the list picked above and are shown through
            // GradingMethodTypeConverter.
            displaySettings.Get(c => c.ProductType)
                .SetAttribute(new StandardValuesAttribute(structuralGroupValues))
                .TypeConverter(typeof(GradingMethodTypeConverter))
                .SetDescription(String.Empty)
                .SetSortOrder(19);

            // The hook captures displaySettings. When the current material is a wood material, it
            // recomputes WoodGroup from species, width, depth and specific gravity, and
            // HangerWoodGroup from species and specific gravity, on the current component rather
            // than on this instance.
            displaySettings.RecalculateValuesFunc = (sender, args) =>
                {
                if (displaySettings.CurrentMaterial is IWoodMaterial woodMaterial)
                {
                    displaySettings.CurrentComponent.WoodGroup =
                        CalculateWoodGroupValue(woodMaterial.Species,
                            woodMaterial.Width,
                            woodMaterial.Depth, displaySettings.CurrentComponent.SpecificGravity);
                    displaySettings.CurrentComponent.HangerWoodGroup =
                        CalculateHangerWoodGroupValue(woodMaterial.Species,
                            displaySettings.CurrentComponent.SpecificGravity);
                }
            };

            return displaySettings;
        }

        public void ApplyLumberTreatmentFactors(ILumberTreatmentFactors factors)
        {
            if (factors == null)
            {
                throw new ArgumentNullException(nameof(factors));
            }

            // Each line goes through its property setter, so the derived-value caches are cleared
            // along the way. The Fb factor scales all three bending values, Fv both shear values,
            // Fcp all three perpendicular-compression values and E50 both Ex and Ey.
            BendingDesignValueFb *= factors.Fb;
            BendingDesignValueFbx *= factors.Fb;
            BendingDesignValueFby *= factors.Fb;
            ShearParallelToGrainFv *= factors.Fv;
            ShearParallelToGrainFvy *= factors.Fv;
            TensionParallelToGrain *= factors.Ft;
            CompressionParallelToGrain *= factors.Fc;
            CompressionPerpendicularToGrainFcperp *= factors.Fcp;
            CompressionPerpendicularToGrainFcperpx *= factors.Fcp;
            CompressionPerpendicularToGrainFcperpy *= factors.Fcp;
            // Ex's setter clears the Emin cache, so an auto-derived Emin follows the scaled Ex
            // without any further step.
            ModulusOfElasticityEx *= factors.E50;
            ModulusOfElasticityEy *= factors.E50;
            // With auto-calculation on, reading E05x, multiplying it and writing it back would
            // store a positive value and switch auto-calculation off. Skipping keeps it derived;
            // E05y is skipped in that case as well.
            if (!AutoCalculateEminX)
            {
                ModulusOfElasticityAt5PercentLevelE05x *= factors.E05;
                ModulusOfElasticityAt5PercentLevelE05y *= factors.E05;
            }
            ShearModulusG *= factors.G;
        }

        private void AddEWPDisplaySettings(IMaterial material, DesignStandard designStandard, MaterialDependentDisplaySettings<RectangularShapeProperties> displaySettings)
        {
            // Only wood materials get per-property settings; for any other material the result
            // configures only ProductType.
            if (material is IWoodMaterial woodMaterial)
            {
                // Rejects negative values only, so zero passes. The message uses the localized
                // display name when the property carries one and otherwise the descriptor's
                // display name, and the failure is raised as an ArithmeticException.
                EventHandler<PropertyValidationEventArgs<float>> positiveFloatValidationDelegate = (sender, args) =>
                {
                    if (args.Value < 0.0f)
                    {
                        var displayName = (args.Context.PropertyDescriptor.Attributes.OfType<LocalizedDisplayNameAttribute>().FirstOrDefault()?.DisplayName) ??
                                          args.Context.PropertyDescriptor.DisplayName;
                        throw new ArithmeticException(String.Format(Properties.Resources.Validation_ValueMustBePositive,
                            new[] { displayName }));
                    }
                };

                // These two design-usage flags decide which optional groups of properties are
                // configured below.
                var designUsageRotationalStiffness = woodMaterial.DesignUsage.HasFlag(DesignUsage.RotationalStiffness);
                var designUsageCalculateEminX = woodMaterial.DesignUsage.HasFlag(DesignUsage.CalculateEminX);

                displaySettings.Get(p => p.BendingDesignValueFb)
                    .Validate(positiveFloatValidationDelegate)
                    .SetDescription(String.Empty).SetSortOrder(0);

                // The volume-factor label uses the US resource for UnitedStates and the CA
                // resource for every other standard.
                string resourceName = designStandard == DesignStandard.UnitedStates
                    ? nameof(Resources.RectangularShapeProperties_VolumeFactor_US)
                    : nameof(Resources.RectangularShapeProperties_VolumeFactor_CA);
                // Limited to the range 0 to 2. The localized label is attached and any plain
                // DisplayNameAttribute is removed.
                displaySettings.Get(p => p.VolumeFactor).Validate(0f, 2f)
                    .SetDescription(Properties.Resources.RectangularShapeProperties_ValidVolumeFactorRange).SetAttribute(new LocalizedDisplayNameAttribute(resourceName))
                    .SetSortOrder(1).ClearAttribute<DisplayNameAttribute>();

                // Fbx is configured only when the material is used for rotational stiffness.
                if (designUsageRotationalStiffness)
                {
                    displaySettings.Get(p => p.BendingDesignValueFbx)
                        .Validate(positiveFloatValidationDelegate)
                        .SetDescription(Properties.Resources.RectangularShapeProperties_RequiredForGlulamOnly).SetSortOrder(2);
                }

                displaySettings.Get(p => p.TensionParallelToGrain)
                    .Validate(positiveFloatValidationDelegate)
                    .SetDescription(String.Empty).SetSortOrder(3);
                displaySettings.Get(p => p.ShearParallelToGrainFv)
                    .Validate(positiveFloatValidationDelegate)
                    .SetDescription(String.Empty).SetSortOrder(4);
                displaySettings.Get(p => p.CompressionPerpendicularToGrainFcperp)
                    .Validate(positiveFloatValidationDelegate)
                    .SetDescription(String.Empty).SetSortOrder(5);
                displaySettings.Get(p => p.CompressionParallelToGrain)
                    .Validate(positiveFloatValidationDelegate)
                    .SetDescription(String.Empty).SetSortOrder(6);
                displaySettings.Get(p => p.ModulusOfElasticityEx)
                    .Validate(positiveFloatValidationDelegate)
                    .SetDescription(String.Empty).SetSortOrder(7);
                // Ey is likewise configured only for rotational stiffness.
                if (designUsageRotationalStiffness)
                {
                    displaySettings.Get(p => p.ModulusOfElasticityEy)
                        .Validate(positiveFloatValidationDelegate)
                        .SetDescription(String.Empty).SetSortOrder(8);
                }
                // Entering 0 here turns auto-calculation back on through the E05x setter.
                displaySettings.Get(p => p.ModulusOfElasticityAt5PercentLevelE05x)
                    .Validate(positiveFloatValidationDelegate)
                    .SetDescription(Properties.Resources.RectangularShapeProperties_ModulusOfElasticityAtFivePercentWithAutoCalculate).SetSortOrder(9);
                // The y-direction E05, load capacities, support lengths and AllowHoles are
                // configured only for rotational stiffness.
                if (designUsageRotationalStiffness)
                {
                    displaySettings.Get(p => p.ModulusOfElasticityAt5PercentLevelE05y)
                        .Validate(positiveFloatValidationDelegate)
                        .SetDescription(Properties.Resources.RectangularShapeProperties_ModulusOfElasticityAtFivePercent).SetSortOrder(10);

                    displaySettings.Get(p => p.ConcentratedLoadCapacityOverLongSupports)
                        .Validate(positiveFloatValidationDelegate)
                        .SetDescription(String.Empty).SetSortOrder(11);
                    displaySettings.Get(p => p.LinearLoadCapacityOverLongSupports)
                        .Validate(positiveFloatValidationDelegate)
                        .SetDescription(String.Empty).SetSortOrder(12);
                    displaySettings.Get(p => p.MinimumEndSupportLength)
                        .Validate(positiveFloatValidationDelegate)
                        .SetDescription(String.Empty).SetSortOrder(13);
                    displaySettings.Get(p => p.MinimumIntermediateSupportLength)
                        .Validate(positiveFloatValidationDelegate)
                        .SetDescription(String.Empty).SetSortOrder(14);
                    displaySettings.Get(p => p.AllowHoles)
                        .SetDescription(String.Empty).SetSortOrder(15);
                }

                // Specific gravity and the two tension-length inputs are configured only when the
                // material's usage includes CalculateEminX.
                if (designUsageCalculateEminX)
                {
                    displaySettings.Get(p => p.SpecificGravity)
                        .Validate(positiveFloatValidationDelegate).SetDescription(String.Empty)
                        .SetSortOrder(16);
                    displaySettings.Get(c => c.TensionTestLength)
                        .Validate(positiveFloatValidationDelegate)
                        .SetDescription(String.Empty).SetSortOrder(17);
                    displaySettings.Get(c => c.TensionFactorExponent)
                        .Validate(positiveFloatValidationDelegate)
                        .SetDescription(String.Empty).SetSortOrder(18);
                }

                // MaxPlies and AllowSinglePly are integers checked against a range of 0 to 10.
                displaySettings.Get(p => p.MaxPlies)
                    .Validate(0, 10)
                    .SetDescription(String.Empty).SetSortOrder(19);

                displaySettings.Get(p => p.AllowSinglePly)
                    .Validate(0, 10)
                    .SetDescription(String.Empty).SetSortOrder(20);
            }
        }

        private void AddLumberDisplaySettings(MaterialDependentDisplaySettings<RectangularShapeProperties> displaySettings)
        {
            // Applies the same negative-value check as the engineered-product list, passing the
            // display name straight to the format call.
            EventHandler<PropertyValidationEventArgs<float>> validationDelegate = (sender, args) =>
            {
                if (args.Value < 0.0f)
                {
                    var displayName = (args.Context.PropertyDescriptor.Attributes.OfType<LocalizedDisplayNameAttribute>().FirstOrDefault()?.DisplayName) ??
                                      args.Context.PropertyDescriptor.DisplayName;
                    throw new ArithmeticException(String.Format(Properties.Resources.Validation_ValueMustBePositive, displayName));
                }
            };
            #region Bending
            // A pseudo-property named Fb reads BendingDesignValueFb, and writing it also forces
            // VolumeFactor to 1 so the derived ILumberProperties.Fb equals the entered value.
            // Example: entering 1000 after VolumeFactor was 0.9 gives a derived Fb of 1000, not
            // 900.
            displaySettings.RegisterPseudoProperty(
                    nameof(ILumberProperties.Fb) /* Fb*/,
                    c => c.BendingDesignValueFb,
                    (c, value) => {
                        c.BendingDesignValueFb = value;
                        c.VolumeFactor = 1f;
                    })
                .Validate(validationDelegate)
                .SetAttribute(new ExternalUnitAttribute(PressureMeasurementUnit.PoundPerSquareInch, "StandardSymbol"))
                .SetAttribute(new LocalizedDisplayNameAttribute(nameof(Resources.LumberProperties_Fb)))
                .SetDescription(String.Empty)
                .SetSortOrder(0)
                .ClearAttribute<DisplayNameAttribute>();
            #endregion

            #region Tension
            // The remaining lumber entries keep the engineered-product properties but swap in the
            // short lumber labels, with sort orders 1 to 6.
            displaySettings.Get(c => c.TensionParallelToGrain)
                .Validate(validationDelegate)
                .SetDescription(String.Empty)
                .SetAttribute(new LocalizedDisplayNameAttribute(nameof(Resources.LumberProperties_Ft)))
                .SetSortOrder(1)
                .ClearAttribute<DisplayNameAttribute>();
            #endregion

            #region Stiffness
            displaySettings.Get(c => c.ShearParallelToGrainFv)
                .Validate(validationDelegate)
                .SetDescription(String.Empty)
                .SetAttribute(new LocalizedDisplayNameAttribute(nameof(Resources.LumberProperties_Fv)))
                .SetSortOrder(2)
                .ClearAttribute<DisplayNameAttribute>();
            displaySettings.Get(c => c.CompressionPerpendicularToGrainFcperp)
                .Validate(validationDelegate)
                .SetDescription(String.Empty)
                .SetAttribute(new LocalizedDisplayNameAttribute(nameof(Resources.LumberProperties_Fcp)))
                .SetSortOrder(3)
                .ClearAttribute<DisplayNameAttribute>();
            displaySettings.Get(c => c.CompressionParallelToGrain)
                .Validate(validationDelegate)
                .SetDescription(String.Empty)
                .SetAttribute(new LocalizedDisplayNameAttribute(nameof(Resources.LumberProperties_Fc)))
                .SetSortOrder(4)
                .ClearAttribute<DisplayNameAttribute>();
            displaySettings.Get(c => c.ModulusOfElasticityEx)
                .Validate(validationDelegate)
                .SetDescription(String.Empty)
                .SetAttribute(new LocalizedDisplayNameAttribute(nameof(Resources.LumberProperties_E)))
                .SetSortOrder(5)
                .ClearAttribute<DisplayNameAttribute>();
            // E05x is shown under the Emin label, and entering 0 returns it to auto-calculation.
            displaySettings.Get(c => c.ModulusOfElasticityAt5PercentLevelE05x)
                .Validate(validationDelegate)
                .SetDescription(Resources.RectangularShapeProperties_ModulusOfElasticityAtFivePercentWithAutoCalculate)
                .SetAttribute(new LocalizedDisplayNameAttribute(nameof(Resources.LumberProperties_Emin)))
                .SetSortOrder(6)
                .ClearAttribute<DisplayNameAttribute>();
            #endregion

            #region External

            // Specific gravity is sorted last, at 7, and keeps its own label.
            displaySettings.Get(c => c.SpecificGravity)
                .Validate(validationDelegate)
                .SetDescription(String.Empty)
                .SetSortOrder(7);
            #endregion
            }

        private static int CalculateWoodGroupValue(string speciesShortName,
                float width,
                float depth,
                float specificGravity)
        {
            // The species is lower-cased and matched to a power-of-two group code; unknown species
            // fall back to the specific-gravity bands. Example: "DF" gives 2, and "xyz" with
            // specific gravity 0.40 gives 16.
            var woodGroupValue = speciesShortName.ToLowerInvariant() switch
            {
                "sp" or "syp" => 1,
                "df" or "df-n" => 2,
                "hf" or "hf-n" or "df-s" => 4,
                "spf" or "ns-s" or "ns-g" => 8,
                "ns-r" or "spf-s" => 16,
                "esw" or "ewp" => 32,
                "psl" or "lsl" or "lvl" or "glam" => 512,
                _ => CalculateWoodGroupFromSpecificGravity(specificGravity)
            };

            // Overrides the result to 0 when specific gravity is outside 0.36–0.55, or when both
            // width and depth exceed 5.5, even for a matched species. Example: "SP" 6 × 8 gives 0,
            // while "SP" 3.5 × 11.25 with specific gravity 0.50 gives 1.
            if ((specificGravity < 0.36f) || (specificGravity > 0.55f) || (width > 5.5f && depth > 5.5f))
            {
                woodGroupValue = 0;
            }
            return woodGroupValue;
        }

        private static int CalculateHangerWoodGroupValue(string speciesShortName,
                float specificGravity)
        {
            // The hanger codes differ from the wood-group codes: "esw" gives 0, and "df-s" gives 2
            // here but 4 in the wood group.
            var hangerWoodGroupValue = speciesShortName.ToLowerInvariant() switch
            {
                "esw" => 0,
                "syp" or "sp" => 1,
                "df" or "df-n" or "df-s" => 2,
                "psl" or "lsl" or "spf" or "ewp" or "lvl" or "ns-s" or "ns-g" or "ns-r" or "glam" or "spf-s" => 4,
                "hf" or "hf-n" => 8,
                _ => CalculateWoodGroupFromSpecificGravity(specificGravity)
            };

            // Only the specific-gravity range forces 0 here; member size is not checked.
            if ((specificGravity < 0.36f) || (specificGravity > 0.55f))
            {
                hangerWoodGroupValue = 0;
            }
            return hangerWoodGroupValue;
        }

        /// <summary>
        /// Bands: below 0.36 gives 0, 0.36 up to 0.42 gives 16, 0.42 up to 0.50 gives 8, 0.50
        /// through 0.55 gives 2, and above 0.55 gives 0. Example: 0.45 gives 8, 0.55 gives 2 and
        /// 0.551 gives 0.
        /// </summary>
        private static int CalculateWoodGroupFromSpecificGravity(float specificGravity)
        {
            if (specificGravity < 0.36f)
            {
                return 0;
            }

            if (specificGravity < 0.42f)
            {
                return 16;
            }

            if (specificGravity < 0.50f)
            {
                return 8;
            }

            if (specificGravity <= 0.55f)
            {
                return 2;
            }

            return 0;
        }
        #endregion

        /// <summary>
        /// Serves both E05x and Emin reads. It returns the stored field when auto-calculation is
        /// off and otherwise a cached value derived from Ex and ProductType.
        /// </summary>
        private float CalculateActualEmin()
        {
            if (_autoCalculateEminX)
            {
                if (!_calculatedLumberPropertyEmin.HasValue)
                {
                    float variation;
                    float safetyFactor;

                    // Needs an exact match, so UNDEF or a combination of flags takes the default
                    // branch. That branch returns the stored field and leaves the cache empty.
                    switch ((StructuralGroupValues)_productType)
                    {
                        case StructuralGroupValues.VISUALLYGRADED:
                            variation = 0.25f;
                            safetyFactor = 1.03f;
                            break;
                        case StructuralGroupValues.MSR:
                            variation = 0.11f;
                            safetyFactor = 1.03f;
                            break;
                        case StructuralGroupValues.MEL:
                            variation = 0.15f;
                            safetyFactor = 1.03f;
                            break;
                        case StructuralGroupValues.GLULAM:
                            variation = 0.10f;
                            safetyFactor = 1.05f;
                            break;
                        case StructuralGroupValues.LVL:
                        case StructuralGroupValues.LSL:
                        case StructuralGroupValues.PSL:
                            variation = 0.15f;
                            safetyFactor = 1.05f;
                            break;
                        default:
                            return _modulusOfElasticityAt5PercentLevelE05x;
                    }
                    // Emin = round(safety × Ex × (1 − 1.645 × variation) ÷ 16,600) × 10,000, using
                    // Math.Round's default round-half-to-even. Example: MSR with Ex 1,600,000
                    // gives 1.03 × 1,600,000 × 0.81905 ≈ 1,349,794.4; divided by 16,600 that is ≈
                    // 81.31, which rounds to 81 and gives 810,000. An Ex of 0 gives 0.
                    _calculatedLumberPropertyEmin =
                        (float)Math.Round((safetyFactor * _modulusOfElasticityEx * (1 - 1.645 * variation)) / 16_600) * 10_000;
                }
                return _calculatedLumberPropertyEmin.Value;
            }

            return _modulusOfElasticityAt5PercentLevelE05x;
        }
    }
}
