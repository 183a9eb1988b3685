using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing.Design;

using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.BuildingCode;
using LormeNix.Geometry.Resources;
using LormeNix.Utilities;
using Daldaren.Interfaces;
using Daldaren.Serialization;

using Daldaren.LocalizedStrings;
using LormeNix.Truss.Persistence.Schemes;
using static LormeNix.ModeledTruss.IModeledTruss;
using RakingTopChordData = LormeNix.ModeledTruss.RakingTopChordData;


namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A responder for the DesignDropTopsDesigner
    /// </summary>
    [Serializable]
    public class DesignDropTopProperties : PropertiesBase, IPersist, ISerializable, IPropertiesTemplate, ISchemedRakingTopChordData
    {
        #region Constants

        /// <summary>
        /// Some standard sizes for MemberTapers
        /// </summary>
        private readonly float[] outlookerMemberDepthsInInches = new float[] { 3.5f, 5.5f, 7.25f, 9.25f, 11.25f, 0};

        #endregion Constants

        #region Fields

        /// <summary> Drop top state for
        /// the objects it represents.</summary>
        private RakingTopChordData.DropTopOptions dropTopState;

        /// <summary> Distance to drop the top. This gets
        /// Converted to an angle for internal use.</summary>
        private float dropTopDistance;

        // Outlooker Member Depth
        private float outlookerMemberDepth;

        // RakingTopChordType
        private float leftHeelOffset;
        /// <summary>
        /// Each side keeps its own heel offset, orientation and chord type. No shown code ties the
        /// left values to the right ones.
        /// </summary>
        private RakingTopChordData.MemberSpacingOrientation leftHeelOffsetOrientation;
        private RakingTopChordData.RakingTopChordTypes leftRakingTopChordType;

        // RakingTopChordType
        private float rightHeelOffset;
        private RakingTopChordData.MemberSpacingOrientation rightHeelOffsetOrientation;
        private RakingTopChordData.RakingTopChordTypes rightRakingTopChordType;

        /// <summary> Internal reference. this is used to 
        /// update preview.</summary>
        private LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame;

        /// <summary> The name of the object 
        /// that is being used to supply 
        /// these values.</summary>
        private string schemeUsed;

        /// <summary> The Scheme ID of the Scheme 
        /// that is being used to supply these values.</summary>
        private Guid _schemeID = Guid.Empty;

        #endregion Fields


        #region Construction
        
        /// <summary>
        /// Creates a new object using default values.
        /// </summary>
        public DesignDropTopProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// Omnibus constuctor. This is the constructor
        /// that is used to initialize a new
        /// DesignDropTopProperties object without first having a scheme.
        /// </summary>
        /// <param name="modeledTrussFrame">Our ModeledTrussFrame</param>
        /// <param name="facilityAccessor">Typed object for facilities</param>
        public DesignDropTopProperties(LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame, 
                                        IFacilityAccessor facilityAccessor)
        {
            // Initialize to sensible values.
            InitializeDefaultValues();

            // Internal references
            this.modeledTrussFrame = modeledTrussFrame;
        }

        /// <summary>
        /// Constructor built from the underlying modelRakingTC
        /// This constructor is coupled to the scheme infrastructure.
        /// </summary>
        /// <param name="rakingTCData">Our ISchemedRakingTCData</param>
        /// <param name="modeledTrussFrame">Our ModeledTrussFrame</param>
        /// <param name="facilityAccessor">Typed object for facilities</param>
        public DesignDropTopProperties(ISchemedRakingTopChordData rakingTCData, 
                                        LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame, 
                                        IFacilityAccessor facilityAccessor)
        {
            // Distances arrive in suite units and are converted with DistanceFromSuite. Enum
            // values are copied unchanged.
            this.dropTopState = rakingTCData.DropTopState;
            this.dropTopDistance = UnitsFactory.DefaultInstance.DistanceFromSuite(rakingTCData.DropTopDistance);
            this.outlookerMemberDepth = UnitsFactory.DefaultInstance.DistanceFromSuite(rakingTCData.DropTopDistance);

            leftHeelOffset = UnitsFactory.DefaultInstance.DistanceFromSuite(rakingTCData.LeftHeelOffset);
            leftHeelOffsetOrientation = rakingTCData.LeftHeelOffsetOrientation;
            leftRakingTopChordType = rakingTCData.LeftRakingTopChordType;

            rightHeelOffset = UnitsFactory.DefaultInstance.DistanceFromSuite(rakingTCData.RightHeelOffset);
            rightHeelOffsetOrientation = rakingTCData.RightHeelOffsetOrientation;
            rightRakingTopChordType = rakingTCData.RightRakingTopChordType;

            // Internal references
            this.modeledTrussFrame = modeledTrussFrame;

            // _schemeID is not read from the source here, so it stays Guid.Empty.
            schemeUsed = rakingTCData.SchemeUsed;
        }

        /// <summary>
        /// Constructor built from another properties object
        /// </summary>
        /// <param name="properties"></param>
        public DesignDropTopProperties (DesignDropTopProperties properties)
        {
            // _schemeID is not copied, so the copy keeps Guid.Empty. The frame reference is
            // shared, not copied.
            dropTopState = properties.dropTopState;
            dropTopDistance = properties.DropTopDistance;
            outlookerMemberDepth = properties.OutlookerMemberDepth;

            leftHeelOffset = properties.LeftHeelOffset;
            leftHeelOffsetOrientation = properties.LeftHeelOffsetOrientation;
            leftRakingTopChordType = properties.LeftRakingTopChordType;

            rightHeelOffset = properties.RightHeelOffset;
            rightHeelOffsetOrientation = properties.RightHeelOffsetOrientation;
            rightRakingTopChordType = properties.RightRakingTopChordType;

            // Internal references
            modeledTrussFrame = properties.modeledTrussFrame;

            schemeUsed = properties.SchemeUsed;
        }
		        
        #endregion Construction

        #region Methods


        /// <summary>
        /// Gets whether an advanced drop top is applied.
        /// </summary>
        public bool IsAnAdvancedDropTop
        {
            // This is true only for DropTopOptions.Advanced. No and every other state give false.
            get { return dropTopState == RakingTopChordData.DropTopOptions.Advanced; }
        }


        /// <summary>
        /// Initializes to default values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            dropTopState = RakingTopChordData.DropTopOptions.No;
            // The first entry of the depth table, 3.5, is stored directly here. The heel offsets
            // below, by contrast, pass through DistanceToInternal from inches.
            dropTopDistance = outlookerMemberDepthsInInches[0];
            outlookerMemberDepth = outlookerMemberDepthsInInches[0];

            // The default heel offset is 2 inches, converted to internal units.
            leftHeelOffset = UnitsFactory.DefaultInstance.DistanceToInternal(2.00f, Daldaren.Shared.Units.LengthUnits.Inches);
            leftHeelOffsetOrientation = RakingTopChordData.MemberSpacingOrientation.Plan;
            leftRakingTopChordType = RakingTopChordData.RakingTopChordTypes.SimpleCut;

            rightHeelOffset = UnitsFactory.DefaultInstance.DistanceToInternal(2.00f, Daldaren.Shared.Units.LengthUnits.Inches);
            rightHeelOffsetOrientation = RakingTopChordData.MemberSpacingOrientation.Plan;
            rightRakingTopChordType = RakingTopChordData.RakingTopChordTypes.SimpleCut;

            // The default scheme name is localized text, so its value depends on the current
            // language.
            schemeUsed = Strings.Text(Strings.ID.idDefaultScheme);
        }


        #endregion Methods

        #region ISchemedRakingTopChordData Members
        
        /// <summary> Implementation of the simple get 
        /// internal properties.</summary>
        public RakingTopChordData.DropTopOptions DropTopState
        {
            get { return dropTopState; }
        }

        /// <summary> Implementation of the simple get 
        /// internal properties.</summary>
        public float DropTopDistance
        {
            get { return dropTopDistance; }
            set { dropTopDistance = value; }
        }


        /// <summary> Implementation of the simple get 
        /// internal properties.</summary>
        public float OutlookerMemberDepth
        {
            get { return outlookerMemberDepth; }
            set { outlookerMemberDepth = value;  }


        }

        /// <summary> Implementation of the simple get 
        /// internal properties.</summary>
        public float LeftHeelOffset
        {
            get { return leftHeelOffset; }
            set { leftHeelOffset = value; }
        }
        /// <summary> Implementation of the simple get 
        /// internal properties.</summary>
        public RakingTopChordData.MemberSpacingOrientation LeftHeelOffsetOrientation
        {
            get { return leftHeelOffsetOrientation; }
            set { leftHeelOffsetOrientation = value; }
        }

        /// <summary> Not used, RAT/OR information. </summary>
        public RakingTopChordData.RakingTopChordNotchingApplicationTypes LeftRakingTopChordNotchingApplicationType
        {
            // This is a constant: notching is always None for these properties.
            get {return RakingTopChordData.RakingTopChordNotchingApplicationTypes.None;}
        }

        /// <summary> Not used, RAT/OR information. </summary>
        public float LeftRakingTopChordNotchingTolerance
        {
            get { return 0f; }
        }

        /// <summary> Not used, RAT/OR information. </summary>
        public List<RakingTopChordData.IOutriggerLocation> LeftRakingTopChordOutriggersLocations
        {
            // This returns null, not an empty list, so callers must check for null before using
            // it.
            get {return null;}
        }

        /// <summary> Implementation of the simple get 
        /// internal properties.</summary>
        public RakingTopChordData.RakingTopChordTypes LeftRakingTopChordType
        {
            get { return leftRakingTopChordType; }
            set { leftRakingTopChordType = value; }
        }
                
        /// <summary> Implementation of the simple get 
        /// internal properties.</summary>
        public float RightHeelOffset
        {
            get { return rightHeelOffset; }
            set { rightHeelOffset = value; }
        }

        /// <summary> Implementation of the simple get 
        /// internal properties.</summary>
        public RakingTopChordData.MemberSpacingOrientation RightHeelOffsetOrientation
        {
            get { return rightHeelOffsetOrientation; }
            set { rightHeelOffsetOrientation = value; }
        }

        /// <summary> Not used, RAT/OR information. </summary>
        public RakingTopChordData.RakingTopChordNotchingApplicationTypes RightRakingTopChordNotchingApplicationType
        {
            get { return RakingTopChordData.RakingTopChordNotchingApplicationTypes.None; }
        }

        /// <summary> Not used, RAT/OR information. </summary>
        public float RightRakingTopChordNotchingTolerance
        {
            get { return 0f; }
        }

        /// <summary> Not used, RAT/OR information. </summary>
        public List<RakingTopChordData.IOutriggerLocation> RightRakingTopChordOutriggersLocations
        {
            get {return null;}
        }

        /// <summary> Implementation of the simple get 
        /// internal properties.</summary>
        public RakingTopChordData.RakingTopChordTypes RightRakingTopChordType
        {
            get { return rightRakingTopChordType; }
            set { rightRakingTopChordType = value; }

        }

        /// <summary> Implementation of the simple get/set 
        /// internal properties.</summary>
        public string SchemeUsed
        {
            get { return schemeUsed;  }
            set { schemeUsed = value; }
        }

        #endregion ISchemedRakingTopChordData Members

        /// <summary>
        /// Copies the drop top settings of the given scheme properties into
        /// these properties, when a drop top is applied in them and the
        /// current configuration supports it.
        /// </summary>
        internal void UpdatePropertiesFromScheme(SchemedDropTopProperties replacementProps)
        {   
            // get out if we didn't get an object
            if (replacementProps == null || replacementProps.IsAnyDropTopApplied() == false || Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Sumter) == false)
                return; 

            // This is reached only with a non-null source that has some drop top applied, and only
            // in the Sumter configuration. Otherwise every field is left unchanged.
            dropTopState = replacementProps.DropTopState;
            dropTopDistance = UnitsFactory.DefaultInstance.DistanceFromSuite(replacementProps.DropTopDistance);
            outlookerMemberDepth = UnitsFactory.DefaultInstance.DistanceFromSuite(replacementProps.DropTopDistance);

            // The scheme supplies suite-unit distances, and they are converted with
            // DistanceFromSuite the same way as in the scheme constructor.
            leftHeelOffset = UnitsFactory.DefaultInstance.DistanceFromSuite(replacementProps.LeftHeelOffset);
            leftHeelOffsetOrientation = replacementProps.LeftHeelOffsetOrientation;
            leftRakingTopChordType = replacementProps.LeftRakingTopChordType;

            rightHeelOffset = UnitsFactory.DefaultInstance.DistanceFromSuite(replacementProps.RightHeelOffset);
            rightHeelOffsetOrientation = replacementProps.RightHeelOffsetOrientation;
            rightRakingTopChordType = replacementProps.RightRakingTopChordType;

            // The scheme name is copied, but _schemeID is not changed.
            schemeUsed = replacementProps.SchemeUsed;
        }

        #region Serialization

        /// <summary>
        /// This constructor is called from the SerializationFactory when the
        /// object is deserialized
        /// </summary>
        /// <param name="info">The serialization info</param>
        /// <param name="context">The streaming context</param>
        protected DesignDropTopProperties(SerializationInfo info, StreamingContext context)
        {
            // No defaults are set before reading, so any field SerializeHelper does not fill keeps
            // its zero or null value.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// This method is called from the SerializationFactory when the
        /// object is serialized
        /// </summary>
        /// <param name="info">The serialization info</param>
        /// <param name="context">The streaming context</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        #region IPersist Members


        /// <summary>
        /// The name of this element's container
        /// </summary>
        public string ContainerName
        {
            get { return Strings.Text(Strings.ID.idSchemeRepository); }
        }

        /// <summary>
        /// Name reads and writes SchemeUsed, so renaming changes the scheme name shown.
        /// </summary>
        public string Name
        {
            get { return SchemeUsed; }
            set { SchemeUsed = value; }
        }

        /// <summary>
        /// This is read-only. No shown code assigns it anything but Guid.Empty.
        /// </summary>
        public Guid SchemeID
        {
            get { return _schemeID; }
        }

        #endregion
    }
}
