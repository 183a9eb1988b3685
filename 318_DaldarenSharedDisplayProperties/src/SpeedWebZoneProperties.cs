/*
 * Holds the settings of one speed-web zone (pattern, direction, start and end locations, chase
 * widths, horizontal web lengths, web count and two flags) and presents them through several
 * webbing-zone interfaces. Distances are stored in internal units: the public properties read and
 * write them unchanged, the explicit interface getters convert them with DistanceToSuite, and the
 * interface-based constructor converts them back with DistanceFromSuite. Many interface members
 * return fixed values instead of stored ones. Instances are duplicated by Copy and the copy
 * constructor, compared by SameDetailProperties and DoPropertiesMatch, and serialized through the
 * ISerializable pair, which passes all work to SerializeHelper.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using static Daldaren.Shared.Units;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren;
using LormeNix.ModeledTruss;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Foundation.Utilities;
using Geometry;
using Masters.Common;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Every field is a value type, so copying the fields one by one gives an instance that shares
    /// no state with its source.
    /// </summary>
    [Serializable]
    public class SpeedWebZoneProperties : PropertiesBase, IPersist, ISerializable, IRoofTrussDetailProperty, ISpeedWebZoneProperties
    {
        #region Private Data
        private WebPatternTypeEnum _webbingPattern;
        private LormeNix.ModeledTruss.WebbingDirectionEnum _webbingDirection;
        private WebStartLocationEnum _startLocation;
        private WebStartLocationEnum _endLocation;
        /// <summary>
        /// Both chase widths, like every float distance field here, hold internal distance units,
        /// not the units the interface getters return.
        /// </summary>
        private float _minimumChaseWidth;
        private float _maximumChaseWidth;
        private bool _oppositeEndToBearing;
        private EqualPanelMethodEnum _equalPanelMethod;
        private float _horizontalWebLength;
        private bool _useAltHorizontalWebLength;
        private float _altHorizontalWebLength;
        /// <summary>
        /// Compared only for the bend-to-bend directions; the other directions compare the
        /// horizontal web length instead.
        /// </summary>
        private int _numberOfWebs;
        /// <summary>
        /// Stored and converted on read, but the interface still reports square-cut webs as unused.
        /// </summary>
        private float _squareCutShorterThan;
        /// <summary>
        /// Has no public setter; it is set only by the constructors and InitializeDefaultValues,
        /// and read through ISpeedWebZoneProperties.Active.
        /// </summary>
        private bool _active = false;
        private bool _makeWebsPerpToBC = false;
        #endregion

        #region Public Properties
        public WebPatternTypeEnum WebbingPattern
        {
            get { return _webbingPattern; }
            set { _webbingPattern = value; }
        }

        public LormeNix.ModeledTruss.WebbingDirectionEnum WebbingDirection
        {
            get { return _webbingDirection; }
            set { _webbingDirection = value; }
        }

        public WebStartLocationEnum StartLocation
        {
            get { return _startLocation; }
            set { _startLocation = value; }
        }

        public WebStartLocationEnum EndLocation
        {
            get { return _endLocation; }
            set { _endLocation = value; }
        }

        /// <summary>
        /// Returns the raw internal value; callers that need converted units must go through the
        /// IWebbingZoneProperties view of this object.
        /// </summary>
        public float MinimumChaseWidth
        {
            get { return _minimumChaseWidth; }
            set { _minimumChaseWidth = value; }
        }

        public float MaximumChaseWidth
        {
            get { return _maximumChaseWidth; }
            set { _maximumChaseWidth = value; }
        }

        public bool IsOppositeEndToBearing
        {
            get { return _oppositeEndToBearing; }
            set { _oppositeEndToBearing = value; }
        }

        public EqualPanelMethodEnum EqualPanelMethd
        {
            get { return _equalPanelMethod; }
            set { _equalPanelMethod = value; }
        }

        public float HorizontalWebLength
        {
            get { return _horizontalWebLength; }
            set { _horizontalWebLength = value; }
        }

        public bool UseAltHorizontalWebLength
        {
            get { return _useAltHorizontalWebLength; }
            set { _useAltHorizontalWebLength = value; }
        }

        public float AltHorizontalWebLength
        {
            get { return _altHorizontalWebLength; }
            set { _altHorizontalWebLength = value; }
        }

        public int NumberOfWebs
        {
            get { return _numberOfWebs; }
            set { _numberOfWebs = value; }
        }

        public float SquareCutShorterThan
        {
            get { return _squareCutShorterThan; }
            set { _squareCutShorterThan = value; }
        }

        #endregion
        #region compare helper functions
        /// <summary>
        /// Throws if others is null; SameDetailProperties is the entry point that filters out null
        /// and other types. Equal panel method, the alternate horizontal web length, its flag and
        /// the square-cut length take no part in this comparison.
        /// </summary>
        public bool DoPropertiesMatch(SpeedWebZoneProperties others)
        {
            // Enum and flag settings must match exactly before any distance is checked.
            if (_webbingPattern != others._webbingPattern ||
                _webbingDirection != others._webbingDirection ||
                _startLocation != others._startLocation ||
                _endLocation != others._endLocation ||
                _oppositeEndToBearing != others._oppositeEndToBearing)
            {
                return false;
            }
            // Chase widths count only for Horizontal and Vertical webbing. For example, two
            // BendToBendHybrid zones with chase widths of 6 and 12 inches still match here.
            if (_webbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Horizontal || _webbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Vertical)
            {
                if (Math.Abs(_maximumChaseWidth - others._maximumChaseWidth) > Units.ToleranceDistance ||
                    Math.Abs(_minimumChaseWidth - others._minimumChaseWidth) > Units.ToleranceDistance)
                {
                    return false;
                }
            }

            // Exactly one of the web count and the horizontal web length is compared. Vertical and
            // Horizontal zones also take the else branch, so they compare both chase widths and
            // the horizontal length.
            if (_webbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.BendToBendEvenPieces ||
                _webbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.BendToBendHybrid)
            {
                if (_numberOfWebs != others._numberOfWebs)
                    return false;
            }
            else
            {
                // Distances differing by no more than Units.ToleranceDistance count as equal,
                // which absorbs rounding from unit conversion.
                if (Math.Abs(_horizontalWebLength - others._horizontalWebLength) > Units.ToleranceDistance)
                    return false;
            }

            // Checked last, so two zones with identical geometry settings still differ if only one
            // is active.
            if (_active != others._active)
                return false;

            if (_makeWebsPerpToBC != others._makeWebsPerpToBC)
                return false;
            return true;
        }
        #endregion
        #region IWoodWebbingZoneProperties properties
        #region Below for backward compatibility
        /// <summary>
        /// These explicit members give fixed answers, so callers using this interface always see no
        /// web material, no square-cut webs and a maximum-length square-cut method.
        /// </summary>
        LormeNix.ModeledTruss.ITrussMemberMaterial IWoodWebbingZoneProperties.WebMaterial
        {
            get { return null; }
        }

        bool IWoodWebbingZoneProperties.UseSquareCutWebs
        {
            get { return false; }
        }

        float IWoodWebbingZoneProperties.SquareCutWebLength
        {
            get { return 0.0f; }
        }

        /// <summary>
        /// Converts the stored internal distance on every read; the value returned is in the units
        /// DistanceToSuite produces.
        /// </summary>
        float IWoodWebbingZoneProperties.SquareCutShorterThan
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(_squareCutShorterThan); }
        }

        SquareCutWebMethodEnum IWoodWebbingZoneProperties.SquareCutWebMethod
        {
            get { return SquareCutWebMethodEnum.MaxLength; }
        }
        #endregion

        EqualPanelMethodEnum IWoodWebbingZoneProperties.EqualPanelMethod
        {
            get { return _equalPanelMethod; }
        }

        /// <summary>
        /// The public HorizontalWebLength returns the same field without conversion, so the two
        /// views can give different numbers for one zone.
        /// </summary>
        float IWoodWebbingZoneProperties.HorizontalWebLength
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(_horizontalWebLength); }
        }

        bool IWoodWebbingZoneProperties.UseAltHorizontalWebLength
        {
            get { return _useAltHorizontalWebLength; }
        }

        float IWoodWebbingZoneProperties.AltHorizontalWebLength
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(_altHorizontalWebLength); }
        }

        int IWoodWebbingZoneProperties.NumberOfWebs
        {
            get { return _numberOfWebs; }
        }

        int IWoodWebbingZoneProperties.NumberOfWebsToDouble
        {
            get { return 0; }
        }

        bool IWoodWebbingZoneProperties.DefineInitialWebLocation
        {
            get
            {
                return false;
            }
        }

        float IWoodWebbingZoneProperties.LeftWebLocation
        {
            get
            {
                return 0.0f;
            }
        }

        float IWoodWebbingZoneProperties.RightWebLocation
        {
            get
            {
                return 0.0f;
            }
        }
        #endregion

        #region IWebZoneProperties
        /// <summary>
        /// Enum and flag members pass stored values through unchanged; only distance members are
        /// converted.
        /// </summary>
        WebPatternTypeEnum IWebbingZoneProperties.WebbingPattern
        {
            get { return _webbingPattern; }
        }

        LormeNix.ModeledTruss.WebbingDirectionEnum IWebbingZoneProperties.WebbingDirection
        {
            get
            {
                return _webbingDirection;
            }
        }

        WebStartLocationEnum IWebbingZoneProperties.StartLocation
        {
            get { return _startLocation; }
        }

        WebStartLocationEnum IWebbingZoneProperties.EndLocation
        {
            get { return _endLocation; }
        }

        /// <summary>
        /// Like the other distance getters, converts with DistanceToSuite, mirroring the
        /// DistanceFromSuite call in the interface-based constructor.
        /// </summary>
        float IWebbingZoneProperties.MinimumChaseWidth
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(_minimumChaseWidth); }
        }

        float IWebbingZoneProperties.MaximumChaseWidth
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(_maximumChaseWidth); }
        }

        bool IWebbingZoneProperties.IsOppositeEndToBearing
        {
            get
            {
                return _oppositeEndToBearing;
            }
        }
        #region - Pre-2016, webbing included Strongbacks in this dialog
        /// <summary>
        /// Strongback settings are not stored here; both inclusion members always report Omit.
        /// </summary>
        IncludeStrongbackEnum IWebbingZoneProperties.IncludeStrongback
        {
            get
            {
                return IncludeStrongbackEnum.Omit;
            }
        }

        IncludeStrongbackEnum IWebbingZoneProperties.IncludeStrongbackAtChase
        {
            get
            {
                return IncludeStrongbackEnum.Omit;
            }
        }

        /// <summary>
        /// float.MaxValue puts no limit on spacing, which matches strongbacks being omitted.
        /// </summary>
        float IWebbingZoneProperties.MaximumStrongbackSpacing
        {
            get
            {
                return float.MaxValue;
            }
        }

        StrongbackVerticalLocationEnum IWebbingZoneProperties.StrongbackVerticalLocation
        {
            get
            {
                return StrongbackVerticalLocationEnum.ContainingPanel;
            }
        }

        float IWebbingZoneProperties.StrongbackVerticalReductionHeight
        {
            get
            {
                return 0.0f;
            }
        }

        int IWebbingZoneProperties.NumberOfVerticals
        {
            get
            {
                return 0;
            }
        }

        bool IWebbingZoneProperties.UseAlternateFloatingChaseLocation
        {
            get
            {
                return false;
            }
        }

        FixedChaseWebbingDirectionEnum IWebbingZoneProperties.WebbingDirectionAtFixedChase
        {
            get
            {
                return FixedChaseWebbingDirectionEnum.Vertical;
            }
        }

        int IWebbingZoneProperties.FixedDiagonalCount
        {
            get
            {
                return 0;
            }
        }

        FixedEndEnum IWebbingZoneProperties.FixedEnd
        {
            get
            {
                return FixedEndEnum.Left;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Always Default, with no backing field and no setter.
        /// </summary>
        public HybridWebbingOption HybridWebbing
        {
            get { return HybridWebbingOption.Default; }
        }

        /// <summary>
        /// Explicit, so Active is reachable only through an ISpeedWebZoneProperties reference.
        /// </summary>
        bool ISpeedWebZoneProperties.Active
        {
            get { return _active; }
        }

        bool IWoodWebbingZoneProperties.AddVertAtKwebDiagonal
        {
            get { return false; }
        }

        /// <summary>
        /// Compared in DoPropertiesMatch and copied by both constructors, but not exposed through
        /// the explicit interface members shown here.
        /// </summary>
        public bool MakeWebsPerpToBC
        {
            get { return _makeWebsPerpToBC; }
            set { _makeWebsPerpToBC = value; }
        }

        #region Constructors
        // Constructor
        public SpeedWebZoneProperties()
        {
            // Fills every field with its default so a new zone starts in a consistent state.
            InitializeDefaultValues();
        }

        /// <summary>
        /// Builds a zone from any ISpeedWebZoneProperties; a null argument gives the same result as
        /// the parameterless constructor.
        /// </summary>
        public SpeedWebZoneProperties(ISpeedWebZoneProperties speedWebZoneProperties)
        {
            if (speedWebZoneProperties != null)
            {
                _endLocation = speedWebZoneProperties.EndLocation;
                _startLocation = speedWebZoneProperties.StartLocation;
                _webbingDirection = speedWebZoneProperties.WebbingDirection;
                _webbingPattern = speedWebZoneProperties.WebbingPattern;
                _oppositeEndToBearing = speedWebZoneProperties.IsOppositeEndToBearing;

                // The interface reports distances in converted units, so each one is turned back
                // into internal units before it is stored, the reverse of the getters on this
                // class.
                _minimumChaseWidth = UnitsFactory.DefaultInstance.DistanceFromSuite(speedWebZoneProperties.MinimumChaseWidth);
                _maximumChaseWidth = UnitsFactory.DefaultInstance.DistanceFromSuite(speedWebZoneProperties.MaximumChaseWidth);

                _horizontalWebLength = UnitsFactory.DefaultInstance.DistanceFromSuite(speedWebZoneProperties.HorizontalWebLength);
                _useAltHorizontalWebLength = speedWebZoneProperties.UseAltHorizontalWebLength;
                _altHorizontalWebLength = UnitsFactory.DefaultInstance.DistanceFromSuite(speedWebZoneProperties.AltHorizontalWebLength);

                _horizontalWebLength = UnitsFactory.DefaultInstance.DistanceFromSuite(speedWebZoneProperties.HorizontalWebLength);
                // Counts, enums and flags need no conversion and are copied as they are.
                _numberOfWebs = speedWebZoneProperties.NumberOfWebs;
                _equalPanelMethod = speedWebZoneProperties.EqualPanelMethod;

                // Active is read from the interface so an inactive source stays inactive in the
                // copy.
                _active = speedWebZoneProperties.Active;
                _squareCutShorterThan = UnitsFactory.DefaultInstance.DistanceFromSuite(speedWebZoneProperties.SquareCutShorterThan);
                _makeWebsPerpToBC = speedWebZoneProperties.MakeWebsPerpToBC; 
            }
            else
                InitializeDefaultValues();
        }
        // Constructor
        public SpeedWebZoneProperties(SpeedWebZoneProperties speedWebZoneProperties)
        {
            // Copies fields directly, with no unit conversion, because both objects store internal
            // units.
            _endLocation = speedWebZoneProperties._endLocation;
            _startLocation = speedWebZoneProperties._startLocation;
            _webbingDirection = speedWebZoneProperties._webbingDirection;
            _webbingPattern = speedWebZoneProperties._webbingPattern;
            _oppositeEndToBearing = speedWebZoneProperties._oppositeEndToBearing;

            _minimumChaseWidth = speedWebZoneProperties._minimumChaseWidth;
            _maximumChaseWidth = speedWebZoneProperties._maximumChaseWidth;

            _horizontalWebLength = speedWebZoneProperties._horizontalWebLength;
            _useAltHorizontalWebLength = speedWebZoneProperties._useAltHorizontalWebLength;
            _altHorizontalWebLength = speedWebZoneProperties._altHorizontalWebLength;

            _numberOfWebs = speedWebZoneProperties._numberOfWebs;
            _equalPanelMethod = speedWebZoneProperties._equalPanelMethod;

            _active = speedWebZoneProperties._active;
            _squareCutShorterThan = speedWebZoneProperties._squareCutShorterThan;
            _makeWebsPerpToBC = speedWebZoneProperties._makeWebsPerpToBC; 
        }

        /// <summary>
        /// Returns an independent duplicate as the interface type, built by the copy constructor.
        /// </summary>
        public IRoofTrussDetailProperty Copy()
        {
            return new SpeedWebZoneProperties(this);
        }

        /// <summary>
        /// Gives false for null or for any object that is not a SpeedWebZoneProperties or derived
        /// from it, so DoPropertiesMatch never receives null from here.
        /// </summary>
        public bool SameDetailProperties(object obj)
        {
            SpeedWebZoneProperties objSpeedWeb = obj as SpeedWebZoneProperties;
            if (objSpeedWeb == null)
                return false;
            return DoPropertiesMatch(objSpeedWeb);
        }

        #endregion

        /// <summary>
        /// info based constructor
        /// </summary>
        protected SpeedWebZoneProperties(SerializationInfo info, StreamingContext context)
        {
            // Called by the formatter during deserialization; fields are left to SerializeHelper,
            // and InitializeDefaultValues is not called, so fields it does not set keep their zero
            // or initializer values.
            SerializeHelper.DataIn(this, info, context);
        }
        /// <summary>
        /// System.Serialization get object data call method for custom serialization
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Must stay paired with the DataIn call in the serialization constructor so the
            // written and read data agree.
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// The defaults are Vertical direction, Regular pattern, CommonChord at both ends, opposite
        /// end to bearing, and an inactive zone.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            _endLocation = WebStartLocationEnum.CommonChord;
            _startLocation = WebStartLocationEnum.CommonChord;
            _webbingDirection = LormeNix.ModeledTruss.WebbingDirectionEnum.Vertical;
            _webbingPattern = WebPatternTypeEnum.Regular;
            _oppositeEndToBearing = true;

            // Defaults are given in inches and converted to internal units: chase widths from 6 to
            // 24 inches, and a horizontal web length of 15 inches.
            _minimumChaseWidth = UnitsFactory.DefaultInstance.DistanceToInternal(6, LengthUnits.Inches);
            _maximumChaseWidth = UnitsFactory.DefaultInstance.DistanceToInternal(24, LengthUnits.Inches);

            _horizontalWebLength = UnitsFactory.DefaultInstance.DistanceToInternal(15, LengthUnits.Inches);
            _useAltHorizontalWebLength = false;
            _altHorizontalWebLength = UnitsFactory.DefaultInstance.DistanceToInternal(0, LengthUnits.Inches);

            // Five webs by default, a count used only when the direction is one of the
            // bend-to-bend kinds.
            _numberOfWebs = 5;
            _equalPanelMethod = EqualPanelMethodEnum.From_Side;

            _active = false;
            _squareCutShorterThan = UnitsFactory.DefaultInstance.DistanceToInternal(0, LengthUnits.Inches);
            _makeWebsPerpToBC = false; 
        }
    }
}
