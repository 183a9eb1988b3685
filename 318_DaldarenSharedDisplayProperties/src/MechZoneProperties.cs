using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using static Daldaren.Shared.Units;
using Daldaren.SuiteHelpers;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Shared.DisplayProperties
{
   [Serializable]
   public class MechZoneProperties : PropertiesBase, IMechZoneEntityData, IMechZoneBasics, System.Runtime.Serialization.IDeserializationCallback
   {
      #region Enumerations

      public enum RelativeReferenceLocation
      {
         Left,
         Center,
         Right
      }

      public enum SupportingChordType
      {
         BottomChord,
         TopChord
      }

      public enum SupportMethodType
      {
         Decking,
         Runners,
         // Read by the truss display properties (part 318) under these names.
         Blocking,
         Hangers,
      }

      #endregion Enumerations

      public MechZoneProperties()
      {
         InitializeDefaultValues();
      }

      public MechZoneProperties(MechZoneProperties from)
      {
         Copy(from);
         _id = Guid.NewGuid();
      }

      /// <summary>
      ///    Called in response to the OnDeserialization event, replace any null collections with
      ///    the empty ones.
      /// </summary>
      /// <param name="sender">sender of the event</param>
      void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
      {
         if (_associatedUserLoads == null)
         {
            _associatedUserLoads = new List<IUserLoad>();
         }

         _deckingMaterial = NonDesignMaterialSelection.Intern(_deckingMaterial);
      }

      #region IMechZoneEntityData Support

      public float Location
      {
         get => _location;

         set => _location = value;
      }

      /// <summary>
      /// Stores whether or not to maintain webs when modeling
      /// </summary>
      public bool MaintainWebs
      {
         get => _maintainWebs;

         set => _maintainWebs = value;
      }

      /// <summary>
      /// Stores the width of the mech zone
      /// </summary>
      public float Width
      {
         get => _width;

         set => _width = value;
      }

      /// <summary>
      /// Stores the height of the mech zone
      /// </summary>
      public float Height
      {
         get => _height;

         set => _height = value;
      }

      /// <summary>
      /// Stores the length of the mech zone
      /// </summary>
      public float Length
      {
         get => _length;

         set => _length = value;
      }

      /// <summary>
      /// Stores the angle of the mech zone rotated about the vertical axis
      /// </summary>
      public float Angle
      {
         get => _angle;

         set => _angle = value;
      }

      /// <summary>
      /// Stores the collar tie status option
      /// </summary>
      public MechZoneCollarTieOption CollarTieOption
      {
         get => _collarTieOption;

         set => _collarTieOption = value;
      }

      /// <summary>
      /// The scheme that may have been used for automatic assignment of collar tie status etc.
      /// </summary>
      public string SchemeUsed
      {
         get => _schemeUsed;

         set => _schemeUsed = value;
      }

      /// <summary>
      /// Stores the amount collar tie viability will be relaxed by
      /// </summary>
      public float CollarTieButtCutt
      {
         get => _collarTieButtCutt;

         set => _collarTieButtCutt = value;
      }

      /// <summary>
      /// Stores the uninhabitable status of the zone
      /// </summary>
      public bool UnInhabitable
      {
         get => _unInhabitable;

         set => _unInhabitable = value;
      }

      public MechZoneStackedBCType StackedBCType
      {
         get => _stackedBCType;
         set => _stackedBCType = value;

      }

      /// <summary>
      /// Stores the length for the variable stacked bottom chord if one is added
      /// </summary>
      public float StackedBCLength
      {
         get => _stackedBCLength;

         set => _stackedBCLength = value;
      }

      /// <summary>
      /// Stores the floor live load (OC loading)
      /// </summary>
      public float FloorLiveLoad
      {
         get => _floorLiveLoad;

         set => _floorLiveLoad = value;
      }

      /// <summary>
      /// Stores the floor dead load (OC Loading), which is all additional dead load brought in
      /// from the mechanical space.
      /// </summary>
      public float FloorDeadLoad
      {
         get => _floorDeadLoad;

         set => _floorDeadLoad = value;
      }

      /// <summary>
      /// Stores the type of loading at the air handling unit, if present
      /// </summary>
      public MechZoneACLoadType ACLoadingType
      {
         get => _acLoadType;

         set => _acLoadType = value;
      }

      public float AC_CenterlineLocation
      {
         get => _acCenterlineLocation;

         set => _acCenterlineLocation = value;
      }

      /// <summary>
      /// Stores the total user defined on-center floor loading
      /// </summary>
      public float AC_UserLoad
      {
         get => _acUserLoad;

         set => _acUserLoad = value;
      }

      /// <summary>
      /// Stores the width of the floor loading on the air handling unit
      /// </summary>
      public float AC_UserWidth
      {
         get => _acUserWidth;

         set => _acUserWidth = value;
      }

      /// <summary>
      /// Convenient interface to modification of the Zone's lateral position. For an existing zone, this is saved
      /// as metadata, so that the lateral position can be reconstructed from the re-calculated origin.
      /// </summary>

      public ObjectJustification.LateralPosition ZoneLateralPosition
      {
         get => _lateralPosition;
         set => _lateralPosition = value;
      }

      /// <summary>
      /// Convenient interface to modification of the Zone's medial position. For an existing zone, this is saved
      /// as metadata, so that the medial position can be reconstructed from the re-calculated origin.
      /// </summary>
      public ObjectJustification.MedialPosition ZoneMedialPosition
      {
         get => _medialPosition;
         set => _medialPosition = value;
      }

      /// <summary>
      /// The material to use for zone decking when modeling
      /// </summary>
      public NonDesignMaterialSelection DeckingMaterial
      {
         get => _deckingMaterial;

         set => _deckingMaterial = value;
      }

      /// <summary>
      /// The material to use for the stacked bottom chord zone
      /// </summary>
      public DesignMaterialSelection StackedBCMaterial
      {
         get => _stackedBCMaterial;

         set => _stackedBCMaterial = value;
      }

      /// <summary>
      /// Specifies whether the air handling unit is above or below the deck
      /// </summary>
      public MechZoneACAppliedLocation AC_AppliedLocation
      {
         get => _acAppliedLocation;

         set => _acAppliedLocation = value;
      }

      /// <summary>
      /// Distance of zone from bottom of root frame
      /// </summary>
      public float BottomHeight
      {
         get => _bottomHeight;

         set => _bottomHeight = value;
      }

      /// <summary>
      /// Stores the GUID associated with this zone
      /// </summary>
      public Guid ID
      {
         get => _id;

         set => _id = value;
      }

      /// <summary>
      /// Stores the threshold height of the mech zone, which is how tall it must be resting on the
      /// ground before which its load can be applied.
      /// </summary>
      public float LowerThresholdHeight
      {
         get => _thresholdHeight;

         set => _thresholdHeight = value;
      }

      /// <summary>
      /// Stores the offset from the bottom panel-point (votre or arriere)
      /// to where a vertically bounded zone's threshold height begins;
      /// the upperthresholdHeight is always the zone's height, but the
      /// lower one can be offset either direction.
      /// </summary>
      public float LowerThresholdOffset
      {
         get => _thresholdOffset;

         set => _thresholdOffset = value;
      }

      /// <summary>
      /// Stores the mass of the mech equipment
      /// </summary>
      public float UnitMass
      {
         get => _unitMass;

         set => _unitMass = value;
      }

      /// <summary>
      /// Stores the capacity of the piece of mech equipment
      /// </summary>
      public float UnitCapacity
      {
         get => _unitCapacity;

         set => _unitCapacity = value;
      }

      /// <summary>
      /// Indicates which chords support the runners or the decking in the zone
      /// </summary>
      public SupportingChordType SupportingChord
      {
         get => _supportingChord;

         set => _supportingChord = value;
      }

      /// <summary>
      /// Indicates whether decking or runners will support the zone
      /// </summary>
      public SupportMethodType SupportMethod
      {
         get => _supportMethod;

         set => _supportMethod = value;
      }

      /// <summary>
      /// The number of runners to use in the zone
      /// </summary>
      public int RunnerQuantity
      {
         get => _runnerQuantity;

         set => _runnerQuantity = value;
      }

      /// <summary>
      /// Gets or sets the desired collection of user loads to be associated with the mech zone
      /// </summary>
      public IList<IUserLoad> AssociatedUserLoads
      {
         get => _associatedUserLoads;

         set => _associatedUserLoads = value;
      }

      /// <summary>
      /// Derived property to make code easier to read
      /// </summary>
      public bool IsSupportedByTopChord => _supportingChord == SupportingChordType.TopChord;

      /// <summary>
      /// Derived property to make code easier to the support method of the zone
      /// </summary>
      public bool IsSupportedByDecking => _supportMethod == SupportMethodType.Decking;

      #endregion IMechZoneEntityData Support

      #region Methods

      public bool AreSame(MechZoneProperties other)
      {
         var isSame = false;

         if (other != null)
         {
            isSame = true;

            // check booleans
            isSame &= _maintainWebs == other.MaintainWebs;
            isSame &= _collarTieOption == other.CollarTieOption;
            isSame &= _unInhabitable == other.UnInhabitable;
            isSame &= _stackedBCType == other.StackedBCType;
            isSame &= _acLoadType == other.ACLoadingType;
            isSame &= _deckingMaterial == other.DeckingMaterial;
            isSame &= _stackedBCMaterial == other.StackedBCMaterial;
            isSame &= _acAppliedLocation == other.AC_AppliedLocation;

            // check doubles
            isSame &= Tolerance.IsNearEqual(_angle, other.Angle, Tolerance.SmallAngle);
            isSame &= Tolerance.IsNearEqual(_location, other.Location, Tolerance.SixteenthInch);
            isSame &= Tolerance.IsNearEqual(_width, other.Width, Tolerance.SixteenthInch);
            isSame &= Tolerance.IsNearEqual(_height, other.Height, Tolerance.SixteenthInch);
            isSame &= Tolerance.IsNearEqual(_length, other.Length, Tolerance.SixteenthInch);
            isSame &= Tolerance.IsNearEqual(_collarTieButtCutt, other.CollarTieButtCutt, Tolerance.SixteenthInch);
            isSame &= Tolerance.IsNearEqual(_stackedBCLength, other.StackedBCLength, Tolerance.SixteenthInch);
            isSame &= Tolerance.IsNearEqual(_acUserWidth, other.AC_UserWidth, Tolerance.SixteenthInch);
            isSame &= Tolerance.IsNearEqual(_acCenterlineLocation, other.AC_CenterlineLocation, Tolerance.SixteenthInch);
            isSame &= Tolerance.IsNearEqual(_bottomHeight, other.BottomHeight, Tolerance.SixteenthInch);
            isSame &= Tolerance.IsNearEqual(_thresholdHeight, other.LowerThresholdHeight, Tolerance.SixteenthInch);
            isSame &= Tolerance.IsNearEqual(_thresholdOffset, other.LowerThresholdOffset, Tolerance.SixteenthInch);

            var toleranceLoad = UnitsFactory.DefaultInstance.PressureToInternal(0.1f, PressureUnits.lb_ft2);
            var toleranceWeight = UnitsFactory.DefaultInstance.ForceToInternal(0.1f, ForceUnits.lb);
            isSame &= Tolerance.IsNearEqual(_floorDeadLoad, other.FloorDeadLoad, toleranceLoad);
            isSame &= Tolerance.IsNearEqual(_floorLiveLoad, other.FloorLiveLoad, toleranceLoad);
            isSame &= Tolerance.IsNearEqual(_acUserLoad, other.AC_UserLoad, toleranceWeight);

            var toleranceMass = UnitsFactory.DefaultInstance.MassToInternal(1, MassUnits.lb);
            isSame &= Tolerance.IsNearEqual(_unitMass, other.UnitMass, toleranceMass);
            isSame &= Tolerance.IsNearEqual( _unitCapacity, other.UnitCapacity, toleranceMass );

            // check enumerations
            isSame &= _supportMethod == other.SupportMethod;
            isSame &= _supportingChord == other.SupportingChord;

            // int
            isSame &= _runnerQuantity == other.RunnerQuantity;

            // check the user load collections
            isSame &= _associatedUserLoads.OrderBy(x => x).SequenceEqual(other._associatedUserLoads.OrderBy(y => y));
         }

         return isSame;
      }

      /// <summary>
      /// Returns true if this zone has any user loads associated with it, and false if otherwise.
      /// </summary>
      public bool HasAssociatedUserLoads => _associatedUserLoads.Any();

      public override void InitializeDefaultValues()
      {
         _maintainWebs = false;
         _location = UnitsFactory.DefaultInstance.DistanceToInternal(14, LengthUnits.Feet);
         _width = UnitsFactory.DefaultInstance.DistanceToInternal(5, LengthUnits.Feet);
         _height = UnitsFactory.DefaultInstance.DistanceToInternal(5, LengthUnits.Feet);
         _length = UnitsFactory.DefaultInstance.DistanceToInternal(10, LengthUnits.Feet);
         _angle = 0;
         _collarTieOption = MechZoneCollarTieOption.Inhibited;
         _collarTieButtCutt = UnitsFactory.DefaultInstance.DistanceToInternal(0.25f, LengthUnits.Inches);
         _unInhabitable = true;

         _stackedBCType = MechZoneStackedBCType.No_StackedBC;
         _stackedBCMaterial = null;

         _stackedBCLength = Width;

         _schemeUsed = Strings.Text(Strings.ID.ROOT_MECHZONE_NO_SCHEME_USED);

         _floorDeadLoad = UnitsFactory.DefaultInstance.AreaLoadToInternal(5, PressureUnits.lb_ft2);
         _floorLiveLoad = UnitsFactory.DefaultInstance.AreaLoadToInternal(10, PressureUnits.lb_ft2);
         _acLoadType = MechZoneACLoadType.None;
         _acUserLoad = UnitsFactory.DefaultInstance.ForceToInternal(100, ForceUnits.lb);
         _acUserWidth = UnitsFactory.DefaultInstance.DistanceToInternal(5, LengthUnits.Feet);
         _acCenterlineLocation = UnitsFactory.DefaultInstance.DistanceToInternal(2.5f, LengthUnits.Feet);
         _medialPosition = ObjectJustification.MedialPosition.Center;
         _lateralPosition = ObjectJustification.LateralPosition.Center;
         _deckingMaterial = NonDesignMaterialSelection.NewInstance( MaterialApplicationCategory.BasicMaterialCategory_Generic_Peaks, Facilities.RootOrganization.Id );

         _stackedBCMaterial = DesignMaterialSelection.NewInstance( MaterialApplicationCategory.BasicMaterialCategory_Generic_StackedBC, Facilities.RootOrganization.Id );
                  
         _acAppliedLocation = MechZoneACAppliedLocation.OnDeck;
         _bottomHeight = 0;
         _id = Guid.NewGuid();
         _thresholdHeight = 0;
         _thresholdOffset = 0;
         _unitMass = 0;
         _unitCapacity = 0;
         _supportMethod = SupportMethodType.Decking;
         _supportingChord = SupportingChordType.BottomChord;
         _runnerQuantity = 2;
         _associatedUserLoads = new List<IUserLoad>();
      }

      public void Copy(MechZoneProperties from)
      {
         ACLoadingType = from.ACLoadingType;
         AC_AppliedLocation = from.AC_AppliedLocation;
         AC_CenterlineLocation = from.AC_CenterlineLocation;
         AC_UserLoad = from.AC_UserLoad;
         AC_UserWidth = from.AC_UserWidth;
         AssociatedUserLoads = new List<IUserLoad>();
         Angle = from.Angle;
         BottomHeight = from.BottomHeight;
         CollarTieButtCutt = from.CollarTieButtCutt;
         CollarTieOption = from.CollarTieOption;
         DeckingMaterial = NonDesignMaterialSelection.NewInstance( from.DeckingMaterial );
         FloorDeadLoad = from.FloorDeadLoad;
         FloorLiveLoad = from.FloorLiveLoad;
         Height = from.Height;
         ID = from.ID;
         Length = from.Length;
         Location = from.Location;
         MaintainWebs = from.MaintainWebs;
         RunnerQuantity = from.RunnerQuantity;
         SchemeUsed = from.SchemeUsed;
         StackedBCLength = from.StackedBCLength;
         StackedBCMaterial = from.StackedBCMaterial;
         StackedBCType = from.StackedBCType;
         SupportingChord = from.SupportingChord;
         SupportMethod = from.SupportMethod;
         LowerThresholdHeight = from.LowerThresholdHeight;
         LowerThresholdOffset = from.LowerThresholdOffset;
         UnInhabitable = from.UnInhabitable;
         UnitMass = from.UnitMass;
         UnitCapacity = from.UnitCapacity;
         Width = from.Width;
         ZoneLateralPosition = from.ZoneLateralPosition;
         ZoneMedialPosition = from.ZoneMedialPosition;
      }

      #endregion Methods

      #region Member Variables

      private float _location;
      private bool _maintainWebs;
      private float _width;
      private float _height;
      private float _length;
      private float _angle;
      private MechZoneCollarTieOption _collarTieOption;
      private float _collarTieButtCutt;
      private bool _unInhabitable;
      private MechZoneStackedBCType _stackedBCType;
      private NonDesignMaterialSelection _deckingMaterial;
      private DesignMaterialSelection _stackedBCMaterial;
      private float _stackedBCLength;
      private float _floorLiveLoad;
      private float _floorDeadLoad;
      private MechZoneACLoadType _acLoadType;
      private float _acUserLoad;
      private float _acUserWidth;
      private float _acCenterlineLocation;
      private MechZoneACAppliedLocation _acAppliedLocation;
      private string _schemeUsed;
      private ObjectJustification.MedialPosition _medialPosition;
      private ObjectJustification.LateralPosition _lateralPosition;

      private float _bottomHeight;    // The bottom height of a model zone is not set - it requires instantiation of a MechZoneHandle object instance (or possibly the MechZoneStorageObject instance), then add it to a list of mechzones in a model metadata object instance, then create the model with that metadata definition, before it can be calculated.
      private Guid _id;
      private float _thresholdHeight;
      private float _thresholdOffset;
      private float _unitMass;
      private float _unitCapacity;
      private SupportMethodType _supportMethod;
      private SupportingChordType _supportingChord;
      private int _runnerQuantity;
      private IList<IUserLoad> _associatedUserLoads;

      #endregion Member Variables
   }
}
