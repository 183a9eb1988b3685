/*
 * Holds the values of a mechanical zone (size, collar tie, stacked bottom chord, floor and AC
 * loads, threshold, unit, runners, support) as plain fields behind the IMechZoneBasics properties.
 * The default constructor sets every field through InitializeDefaultValues, which converts
 * lengths, pressures and forces given in feet, inches, lb/ft² and lb into internal units through
 * UnitsFactory. The copy constructor reads every value back from any IMechZoneBasics, and turns
 * the two support booleans back into enum values. Serialization goes through SerializeHelper in
 * both directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Daldaren.Serialization;

using LormeNix.ModeledTruss;


namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class SchemedMechZoneProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable, IMechZoneBasics
    {

        /// <summary>
        /// constructor
        /// </summary>
        public SchemedMechZoneProperties() : base()
        {
            this.InitializeDefaultValues();
        }

        /// <summary>
        /// The cast selects the IMechZoneBasics overload; without it this constructor would call
        /// itself.
        /// </summary>
        public SchemedMechZoneProperties(SchemedMechZoneProperties original)
            : this((IMechZoneBasics)original)
        { }

        /// <summary>
        /// Every field is assigned from original, so no defaults are needed. A null original throws
        /// NullReferenceException at the first read.
        /// </summary>
        public SchemedMechZoneProperties(IMechZoneBasics original)
        {
            _maintainWebs=original.MaintainWebs;
            _width = original.Width;
            _height = original.Height;
            _length = original.Length;

            _collarTieOption = original.CollarTieOption;
            _collarTieButtCutt = original.CollarTieButtCutt;

            _unInhabitable = original.UnInhabitable;

            _stackedBCType = original.StackedBCType;
            _stackedBCLength = original.StackedBCLength;

            _floorLiveLoad = original.FloorLiveLoad;
            _floorDeadLoad = original.FloorDeadLoad;

            _acLoadType = original.ACLoadingType;
            _acUserLoad = original.AC_UserLoad;
            _acUserWidth = original.AC_UserWidth;
            _acCenterlineLocation = original.AC_CenterlineLocation;
            _acAppliedLocation = original.AC_AppliedLocation;

            _thresholdHeight = original.LowerThresholdHeight;
            _thresholdOffset = original.LowerThresholdOffset;

            _unitMass = original.UnitMass;
            _unitCapacity = original.UnitCapacity;

            _runnerQuantity = original.RunnerQuantity;

            // The interface only exposes booleans, so true maps to TopChord or Decking and false
            // maps to BottomChord or Blocking. Any other chord or method value in the source comes
            // out as one of these two.
            _supportingChordType = original.IsSupportedByTopChord ? MechZoneProperties.SupportingChordType.TopChord : 
                MechZoneProperties.SupportingChordType.BottomChord;
            _supportMethodType = original.IsSupportedByDecking ? MechZoneProperties.SupportMethodType.Decking :
                MechZoneProperties.SupportMethodType.Blocking;
         }

        /// <summary>
        /// The values are given in feet, inches, lb/ft² and lb and then converted, so the stored
        /// floats are in UnitsFactory's internal units, not in the units written here.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            _maintainWebs = false;

            // Width is set before the values derived from it, because later lines read it.
            _width = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(5.0f, Daldaren.Shared.Units.LengthUnits.Feet);
            _height = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(5.0f, Daldaren.Shared.Units.LengthUnits.Feet);
            _length = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, Daldaren.Shared.Units.LengthUnits.Feet);

            _collarTieOption = MechZoneCollarTieOption.CutBelow;
            _collarTieButtCutt = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(0.25f, Daldaren.Shared.Units.LengthUnits.Inches);

            _unInhabitable = true;

            _stackedBCType = MechZoneStackedBCType.PositiveSlope;
            // This reads Width, which is already set above, so the stacked bottom chord length
            // defaults to the converted 5 ft width.
            _stackedBCLength = this.Width;

            _floorDeadLoad = Daldaren.Shared.UnitsFactory.DefaultInstance.AreaLoadToInternal(5.0f, Daldaren.Shared.Units.PressureUnits.lb_ft2);
            _floorLiveLoad = Daldaren.Shared.UnitsFactory.DefaultInstance.AreaLoadToInternal(10.0f, Daldaren.Shared.Units.PressureUnits.lb_ft2);

            _acLoadType = MechZoneACLoadType.None;
            _acUserLoad = Daldaren.Shared.UnitsFactory.DefaultInstance.ForceToInternal(100.0f, Daldaren.Shared.Units.ForceUnits.lb);
            _acUserWidth = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(5.0f, Daldaren.Shared.Units.LengthUnits.Feet);
            // Half the internal width, so the centerline defaults to the converted value of 2.5
            // ft, the middle of the 5 ft zone.
            _acCenterlineLocation = _width / 2;
            _acAppliedLocation = MechZoneACAppliedLocation.BottomChord;

            _thresholdHeight = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(8.0f, Daldaren.Shared.Units.LengthUnits.Feet);
            _thresholdOffset = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, Daldaren.Shared.Units.LengthUnits.Inches);

            // Unit mass and capacity start at zero.
            _unitMass = 0;
            _unitCapacity = 0;

            // The runner quantity defaults to two.
            _runnerQuantity = 2;

            _supportingChordType = MechZoneProperties.SupportingChordType.BottomChord;
            _supportMethodType = MechZoneProperties.SupportMethodType.Decking;
        }

        #region ISerializable Members

        /// <summary>
        /// The fields are filled only by SerializeHelper. InitializeDefaultValues is not called, so
        /// any field the helper does not set keeps its type's default value.
        /// </summary>
        private SchemedMechZoneProperties(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }


        #endregion

        #region IMechZoneBasics Members
        /// <summary>
        /// These fields back the IMechZoneBasics properties below, and both constructors and
        /// InitializeDefaultValues assign every one of them.
        /// </summary>
        private bool _maintainWebs;
        private float _width;
        private float _height;
        private float _length;
        private MechZoneCollarTieOption _collarTieOption;
        private float _collarTieButtCutt;
        private bool _unInhabitable;
        private MechZoneStackedBCType _stackedBCType;
        private float _stackedBCLength;
        private float _floorLiveLoad;
        private float _floorDeadLoad;
        private MechZoneACLoadType _acLoadType;

        private float _acUserLoad;
        private float _acUserWidth;
        private float _acCenterlineLocation;
        private MechZoneACAppliedLocation _acAppliedLocation;

        private float _thresholdHeight;
        private float _thresholdOffset;

        private float _unitMass;
        private float _unitCapacity;

        private int _runnerQuantity;

        private MechZoneProperties.SupportingChordType _supportingChordType;
        private MechZoneProperties.SupportMethodType _supportMethodType;

        public bool MaintainWebs
        {
            get { return _maintainWebs; }
            set { _maintainWebs = value; }
        }

        public float Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public MechZoneCollarTieOption CollarTieOption
        {
            get { return _collarTieOption; }
            set { _collarTieOption = value; }
        }

        public float CollarTieButtCutt
        {
            get { return _collarTieButtCutt; }
            set { _collarTieButtCutt = value; }
        }

        public bool UnInhabitable
        {
            get { return _unInhabitable; }
            set { _unInhabitable = value; }
        }

        public MechZoneStackedBCType StackedBCType
        {
            get { return _stackedBCType; }
            set { _stackedBCType = value; }
        }

        public float StackedBCLength
        {
            get { return _stackedBCLength; }
            set { _stackedBCLength = value; }
        }

        public float FloorLiveLoad
        {
            get { return _floorLiveLoad; }
            set { _floorLiveLoad = value; }
        }

        public float FloorDeadLoad
        {
            get { return _floorDeadLoad; }
            set { _floorDeadLoad = value; }
        }

        public MechZoneACLoadType ACLoadingType
        {
            get { return _acLoadType; }
            set { _acLoadType = value; }
        }

        public float AC_CenterlineLocation
        {
            get { return _acCenterlineLocation; }
            set { _acCenterlineLocation = value; }
        }

        public float AC_UserLoad
        {
            get { return _acUserLoad; }
            set { _acUserLoad = value; }
        }

        public float AC_UserWidth
        {
            get { return _acUserWidth; }
            set { _acUserWidth = value; }
        }

        public MechZoneACAppliedLocation AC_AppliedLocation
        {
            get { return _acAppliedLocation; }
            set { _acAppliedLocation = value; }
        }

        public float LowerThresholdHeight
        {
            get { return _thresholdHeight; }
            set { _thresholdHeight = value; }
        }

        public float LowerThresholdOffset
        {
            get { return _thresholdOffset; }
            set { _thresholdOffset = value; }
        }

        public float UnitMass
        {
            get { return _unitMass; }
            set { _unitMass = value; }
        }

        public float UnitCapacity
        {
            get { return _unitCapacity; }
            set { _unitCapacity = value; }
        }

        public int RunnerQuantity
        {
            get { return _runnerQuantity; }
            set { _runnerQuantity = value; }
        }

        public MechZoneProperties.SupportingChordType SupportingChordType
        {
            get { return _supportingChordType; }
            set { _supportingChordType = value; }
        }

        /// <summary>
        /// Read-only and derived from SupportingChordType; it is true only for TopChord.
        /// </summary>
        public bool IsSupportedByTopChord
        {
            get { return _supportingChordType == MechZoneProperties.SupportingChordType.TopChord; }
        }

        public MechZoneProperties.SupportMethodType SupportMethodType
        {
            get { return _supportMethodType; }
            set { _supportMethodType = value; }
        }

        /// <summary>
        /// Read-only and derived from SupportMethodType; it is true only for Decking.
        /// </summary>
        public bool IsSupportedByDecking
        {
            get { return _supportMethodType == MechZoneProperties.SupportMethodType.Decking; }
        }

        public IList<Daldaren.ServiceInterfaces.IUserLoad> AssociatedUserLoads
        {
            // Each call returns a new empty list, so items added to it are not kept by this
            // object.
            get { return new List<Daldaren.ServiceInterfaces.IUserLoad>(); }
        }
        #endregion
    }
}
