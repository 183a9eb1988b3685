using System;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Shared.Properties.OpenJoist;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren;
using Daldaren.Economics;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Numerics;
using Daldaren.Serialization;
using Daldaren.Server.ServiceInterface.Contracts;
using Daldaren.Shared;
using Daldaren.Utilities;
using Daldaren.ValueTypes;
using LormeNix.EntityTypes;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public abstract class RoofSolidProperties
        : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
    {
        #region Enums

        /// <summary>
        /// This enum describes the different types of end cut that can be (optionally)
        /// applied to truss solids.  To determine if a given truss solid has valid end
        /// cut settings, call the <see cref="IsSpecifiedEndMarkValid"/> method supplied
        /// by the <see cref="EndMarkUtility"/> static class in DesignUtilities.
        /// </summary>
        public enum EndCut
        {
            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_EndCut_Square)]
            Square = 0,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_EndCut_Plumb)]
            Plumb = 1,
        }

        /// <summary>
        /// This enum describes the different way vertical end cut can be specified.
        /// Applied to truss solids 
        /// </summary> 
        public enum VerticalEndCut
        {
            /// <summary>
            /// Undefined is -1 so that it sits apart from the real cut kinds, which start at zero.
            /// </summary>
            Undefined = -1,
            Square = 0,
            DoubleBevel = 1,
            SingleBevel = 2,
            Scruffy = 3
        }

        /// <summary>
        /// This enum describes the intermediate bearing types that are available for
        /// roof solid elements (chords and webs).
        /// </summary>
        public enum IntermediateBearing
        {
            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_BeveledPlate)]
            BeveledPlate = 0,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_None)]
            None = 1,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_IntermediateBearing_Varies)]
            Varies = 2,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_BirdsMouth)]
            BirdsMouth = 3,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_Connector)]
            Connector = 4,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_Flush)]
            Flush = 5,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_Notched)]
            Notched = 6,
        }

        /// <summary>
        /// This enum describes the lower bearing types that are available for
        /// roof solid elements (chords and webs).
        /// </summary>
        public enum LowerBearing
        {
            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_BirdsMouth)]
            BirdsMouth = 0,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_BeveledPlate)]
            BeveledPlate = 1,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_Connector)]
            Connector = 2,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_Flush)]
            Flush = 3,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_None)]
            None = 4,

            /// <summary>
            /// The value 5 is skipped, so stored numbers must not be assumed to be contiguous.
            /// </summary>
            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_Notched)]
            Notched = 6,
        }

        /// <summary>
        /// This enum describes the lower overhang types that are available for roof
        /// solid elements (chords and webs).
        /// </summary>
        public enum LowerOverhang
        {
            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Overhang_Extend)]
            Extend = 0,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Overhang_None)]
            None = 1,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Overhang_ScabToWeb)]
            ScabToWeb = 2,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_LowerOverhang_SoffitSupport)]
            SoffitSupport = 3,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Lower_Overhang_ScabToFlange)]
            ScabToFlange = 4

        }

        /// <summary>
        /// This enum describes the upper bearing types that are available for
        /// roof solid elements (chords and webs).
        /// </summary>
        public enum UpperBearing
        {
            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_BeveledPlate)]
            BeveledPlate = 0,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_Flush)]
            Flush = 1,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_None)]
            None = 2,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_BirdsMouth)]
            BirdsMouth = 3,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_Connector)]
            Connector = 4,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Bearing_Notched)]
            Notched = 5
        }

        /// <summary>
        /// This enum describes the upper overhang types that are available for roof
        /// solid elements (chords and webs).
        /// </summary>
        public enum UpperOverhang
        {
            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Overhang_Extend)]
            Extend = 0,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Overhang_None)]
            None = 1,

            [LocDisplayName(Strings.ID.DisplayPropsProp_Enum_Overhang_ScabToWeb)]
            ScabToWeb = 2
        }

        #endregion Enums

        #region Data Members

        bool isGenericMaterial;

        private BasicEdge horizontalJustification;

        /// <summary>
        /// Plumb is the starting end cut even before defaults are applied; the vertical end cuts
        /// start at Square, value 0.
        /// </summary>
        private EndCut rightEndCut = EndCut.Plumb;
        private EndCut leftEndCut = EndCut.Plumb;

        private DesignableEntityStatus setForDesignState;

        private VerticalEndCut rightVerticalEndCut ;
        private VerticalEndCut leftVerticalEndCut ;

        private LowerOverhang lowerOverhangDetail ;
        private UpperOverhang upperOverhangDetail ;
        /// <summary>
        /// Both overhang details start enabled, matching the defaults applied later.
        /// </summary>
        private bool lowerOverhangDetailEnabled = true;
        private bool upperOverhangDetailEnabled = true;

        private UpperBearing upperBearingDetail ;
        private IntermediateBearing intermediateBearingDetail ;
        private LowerBearing lowerBearingDetail ;

        private bool allowLengthOverride;
        private float lengthOverride;

        private AreaUsageCategory roofUsageCategory;
        private ProductSpecificationCollection additionalProducts;
        private Guid entityTypeID;
        /// <summary>
        /// The link depends on the type catalogue at run time, so it is not stored and is looked up
        /// again on load.
        /// </summary>
        [NonSerialized]
        private Guid linkedCurrentEntityTypeID;
        private string savedEntityTypeName;
        private EntityTypeResults entityTypeEvaluationResults;
        private bool isEntityTypeUserModified;

        private bool isStructural = true;
        private bool isTrussBeam = true;
        private LormeNix.Engineering.BuildingCode.ISolidDeflectionProperties _deflectionProperties;
        private MaterialAnalysisInfo _analysisInfo;
        private string schemeUsed;
        private CustomMemberBracingProperties _customMemberBracingProperties;
        private PlyToPlyLaminationProperties _roofSolidPlyToPlyLaminationProperties;
        private OpenJoistProperties _openJoistProperties;

        #endregion Data Members

        #region Old Data Members
        //These are needed to undelete wood trusses
        [NonSerialized]
        public LineSeg3D Old_RefSeg;

        [NonSerialized]
        public LineSeg Old_LeftEndCutSeg;
        [NonSerialized]
        public LineSeg Old_RightEndCutSeg;

        [NonSerialized]
        public LineSeg Old_LeftEndCutSeg2;
        [NonSerialized]
        public LineSeg Old_RightEndCutSeg2;
        #endregion
        #region Constructors

        /// <summary>
        /// Create a new, set of default specifications.
        /// </summary>
        protected RoofSolidProperties()
        {
        }

        /// <summary>
        /// Constructor that copies specifications from the specified
        /// other <see cref="RoofSolidProperties"/>.
        /// </summary>
        /// <param name="src">Other properties to copy settings from.</param>
        protected RoofSolidProperties(RoofSolidProperties src)
        {
            // A null source leaves every field at its initializer value, as the parameterless
            // constructor does.
            if (src != null)
            {
                horizontalJustification = src.horizontalJustification;
                LeftEndCut = src.LeftEndCut;
                RightEndCut = src.RightEndCut;
                lowerBearingDetail = src.lowerBearingDetail;
                intermediateBearingDetail = src.intermediateBearingDetail;
                upperBearingDetail = src.upperBearingDetail;
                leftVerticalEndCut = src.leftVerticalEndCut;
                rightVerticalEndCut = src.rightVerticalEndCut;
                allowLengthOverride = src.allowLengthOverride;
                lengthOverride = src.lengthOverride;
                this.UpperOverhangDetailEnabled = src.UpperOverhangDetailEnabled;
                this.LowerOverhangDetailEnabled = src.LowerOverhangDetailEnabled;
                lowerOverhangDetail = src.lowerOverhangDetail;
                upperOverhangDetail = src.upperOverhangDetail;
                isGenericMaterial = src.isGenericMaterial;
                roofUsageCategory = src.roofUsageCategory;
                // The private saved ID is copied directly so the copy keeps the saved value; the
                // link itself is copied unchanged on the next line.
                this.entityTypeID = src.entityTypeID;
                this.linkedCurrentEntityTypeID = src.linkedCurrentEntityTypeID;
                this.savedEntityTypeName = src.savedEntityTypeName;
                this.entityTypeEvaluationResults = src.EntityTypeEvaluationResults;
                this.isEntityTypeUserModified = src.isEntityTypeUserModified;
                this.isStructural = src.isStructural;
                this.SetForDesignState = src.SetForDesignState;
                // Products, bracing, lamination, open joist, deflection and analysis settings are
                // rebuilt as new instances rather than shared, so edits to the copy do not reach
                // the source.
                this.additionalProducts = ProductSpecificationCollection.New(src.additionalProducts);
                this.schemeUsed = src.schemeUsed;
                this.isTrussBeam = src.isTrussBeam;
                // Reading the source properties through their getters creates empty instances on
                // the source when its fields are null, so copying never passes null to these
                // constructors.
                this.CustomMemberBracingProperties = new CustomMemberBracingProperties(src.CustomMemberBracingProperties);
                this.RoofSolidPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties(src.RoofSolidPlyToPlyLaminationProperties);
                this.OpenJoistProperties = new OpenJoistProperties(src.OpenJoistProperties);
                // Requires src.Material to be non-null; a source whose defaults were applied
                // without a later material assignment throws here.
                this.Material = DesignMaterialSelection.NewInstance(src.Material.ApplicationCategory, src.Material);
                if (src._deflectionProperties != null)
                    this._deflectionProperties = src._deflectionProperties.GetCopy();
                // Reading AnalysisInfo may itself create an empty instance on the source when
                // analysis info applies, so this branch then copies that fresh instance.
                if (src.AnalysisInfo != null)
                    this._analysisInfo = MaterialAnalysisInfo.New(src.AnalysisInfo);
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Overridable Member Properties
        /// </summary>
        public abstract DesignMaterialSelection Material { get; set; }

        public bool IsGenericMaterial
        {
            get { return isGenericMaterial; }
            set { isGenericMaterial = value; }
        }

        /// <summary>
        /// Get's the number of plies the current specifications represent.  Will always
        /// be greater than 0.
        /// </summary>
        public int Plies
        {
            get { return Material.SelectedMaterialPly; }
            set
            {
                // Zero or negative counts are ignored, keeping the previous ply count, which is
                // what keeps Plies above zero.
                if (value > 0)
                {
                    // The selection is replaced with a new instance rather than changed in place,
                    // so any other holder of the old selection keeps its ply count.
                    Material = DesignMaterialSelection.NewInstance(Material.ApplicationCategory, Material, value);
                }
            }
        }

        /// <summary>
        /// Get's the total width of the current specification setting (sum of the 
        /// width of each ply).
        /// </summary>
        public float TotalWidth
        {
            // Width scales with plies while depth does not: for example, 3 plies of 1.5 wide give
            // 4.5.
            get { return Material.SelectedInstanceMaterial.ActualWidth * Plies; }
        }

        /// <summary>
        /// Get's the depth of the current specification setting.
        /// </summary>
        public float Depth
        {
            get { return Material.SelectedInstanceMaterial.ActualDepth; }
        }

        /// <summary>
        /// This is if this roof solid is to be justified horizontally
        /// </summary>
        public BasicEdge HorizontalJustification
        {
            get { return horizontalJustification; }

            set { horizontalJustification = value; }
        }

        public abstract bool IsMemberAnalysisInfoApplicable { get; }

        /// <summary>
        /// All the selection properties apply to this
        /// </summary>
        public DesignableEntityStatus SetForDesignState
        {
            get { return setForDesignState; }

            set { setForDesignState = value; }
        }

        public EndCut RightEndCut
        {
            get { return rightEndCut; }

            set { rightEndCut = value; }
        }

        public EndCut LeftEndCut
        {
            get { return leftEndCut; }

            set { leftEndCut = value; }
        }

        public VerticalEndCut RightVerticalEndCut
        {
            get { return rightVerticalEndCut; }

            set { rightVerticalEndCut = value; }
        }

        public VerticalEndCut LeftVerticalEndCut
        {
            get { return leftVerticalEndCut; }

            set { leftVerticalEndCut = value; }
        }

        public LowerOverhang LowerOverhangDetail
        {
            get { return lowerOverhangDetail; }

            set { lowerOverhangDetail = value; }
        }

        public UpperOverhang UpperOverhangDetail
        {
            get { return upperOverhangDetail; }

            set { upperOverhangDetail = value; }
        }

        
        public bool LowerOverhangDetailEnabled
        {
            get { return lowerOverhangDetailEnabled; }
            set { lowerOverhangDetailEnabled = value; }
        }

        public bool UpperOverhangDetailEnabled
        {
            get { return upperOverhangDetailEnabled; }
            set { upperOverhangDetailEnabled = value; }
        }

        public UpperBearing UpperBearingDetail
        {
            get { return upperBearingDetail; }

            set { upperBearingDetail = value; }
        }

        public IntermediateBearing IntermediateBearingDetail
        {
            get { return intermediateBearingDetail; }

            set { intermediateBearingDetail = value; }
        }

        public LowerBearing LowerBearingDetail
        {
            get { return lowerBearingDetail; }

            set { lowerBearingDetail = value; }
        }

        public bool AllowLengthOverride
        {
            get { return allowLengthOverride; }

            set { allowLengthOverride = value; }
        }

        public float LengthOverride
        {
            get { return lengthOverride; }

            set { lengthOverride = value; }
        }

        public AreaUsageCategory RoofUsageCategory
        {
            get { return roofUsageCategory; }

            set { roofUsageCategory = value; }
        }

        public ProductSpecificationCollection AdditionalProducts
        {
            get
            { return additionalProducts; }
            set
            {
                // The assigned collection is copied, so later changes to the caller's collection
                // do not show here.
                additionalProducts = ProductSpecificationCollection.New(value);
            }
        }

        /// <summary>
        /// <para>
        /// Get's/Set's the Entity type ID.
        /// </para>
        /// <para>
        /// Get's the <see cref="EntityTypingUtility.FindLinkedCurrentEntityTypeID(Guid)">linked current Entity type ID</see>
        /// for the saved ID, if the type exists.
        /// </para>
        /// <para>
        /// Set's the saved Entity Type ID, clearing any cached link to the current type.
        /// </para>
        /// </summary>
        public Guid EntityTypeID
        {
            // The linked current type wins over the saved ID whenever a link has been found; the
            // saved ID is still what gets written out, so the stored file keeps the original type.
            get { return linkedCurrentEntityTypeID == Guid.Empty ? entityTypeID : linkedCurrentEntityTypeID; }

            // Assigning clears the cached link, so the getter returns exactly the assigned value
            // until a new link is resolved.
            set
            {
                // save the directly assigend type ID
                this.entityTypeID = value;

                // invalidate any cached link
                this.linkedCurrentEntityTypeID = Guid.Empty;
            }
        }

        /// <summary>
        /// Get's/Set's the Entity Type name.
        /// </summary>
        public string SavedEntityTypeName
        {
            get { return this.savedEntityTypeName; }

            set { this.savedEntityTypeName = value; }
        }

        /// <summary>
        /// Gets and Sets the EntityTypeEvaluationResults
        /// </summary>
        public EntityTypeResults EntityTypeEvaluationResults
        {
            get { return this.entityTypeEvaluationResults; }

            set { this.entityTypeEvaluationResults = value; }
        }

        /// <summary>
        /// Marks whether the Detail has been edited by the user.
        /// </summary>
        public bool IsEntityTypeUserModified
        {
            get { return this.isEntityTypeUserModified; }
            set { this.isEntityTypeUserModified = value; }
        }

        public bool IsStructural
        {
            get { return isStructural; }
            set
            {
                isStructural = value;
            }
        }


        public LormeNix.Engineering.BuildingCode.ISolidDeflectionProperties DeflectionProperties
        {
            get { return _deflectionProperties; }
            set { _deflectionProperties = value; }
        }

        public MaterialAnalysisInfo AnalysisInfo
        {
            get
            {
                // Analysis info is created lazily only when the concrete type says it applies;
                // otherwise the getter can return null.
                if (IsMemberAnalysisInfoApplicable && _analysisInfo == null)
                    _analysisInfo = MaterialAnalysisInfo.New();
                return _analysisInfo;
            }
            set
            {
                _analysisInfo = value;
            }
        }
        public string SchemeUsed
        {
            get { return this.schemeUsed; }
            set { this.schemeUsed = value; }
        }
        public bool IsTrussBeam
        {
            // The stored flag only takes effect under the Asia Pacific configuration; everywhere
            // else the getter returns false whatever was set, while the copy constructor still
            // carries the raw field.
            get { return IsAsiaPacific && isTrussBeam; }
            set
            {
                isTrussBeam = value;
            }
        }

         /// <summary>
        /// EditProps will need to know when the job entity type is asia pacific,
        /// but an element connot know the job (thanks to how we use ruby to implement saved copy/paste and template searches),
        /// so the job sets up the element to check its config instead
        /// </summary>
        public bool IsAsiaPacific
        {
             get { return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific); }
        }

        public CustomMemberBracingProperties CustomMemberBracingProperties
        {
            get
            {
                // Created on first read so callers never see null; a null assigned through the
                // setter is replaced by an empty instance on the next read.
                if (_customMemberBracingProperties == null)
                {
                    _customMemberBracingProperties = new CustomMemberBracingProperties();
                }
                return _customMemberBracingProperties;
            }
            set
            {
                _customMemberBracingProperties = value;
            }
        }
        
        public PlyToPlyLaminationProperties RoofSolidPlyToPlyLaminationProperties
        {
            get
            {
                if (_roofSolidPlyToPlyLaminationProperties == null)
                {
                    _roofSolidPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties();
                }
                return _roofSolidPlyToPlyLaminationProperties;
            }
            set
            {
                _roofSolidPlyToPlyLaminationProperties = value;
            }
        }


        public void SetPlyToPlyLaminationPropertiesFromJobProps(PlyToPlyLaminationProperties plyToPlyLaminationJobProps)
        {
            // Job-level lamination settings are copied into this member's own instance rather than
            // shared, so later job changes do not reach it until this is called again.
            this.RoofSolidPlyToPlyLaminationProperties.CopyPlyToPlyPropsFrom(plyToPlyLaminationJobProps);

            // Explicitly set this element's IsUnique flag to false, since we know it is not unique
            this.RoofSolidPlyToPlyLaminationProperties.IsUnique = false;
        }

        public OpenJoistProperties OpenJoistProperties
        {
            get
            {
                if (_openJoistProperties == null)
                {
                    _openJoistProperties = new OpenJoistProperties();
                }
                return _openJoistProperties;
            }
            set
            {
                _openJoistProperties = value;
            }
        }

        #endregion Properties

        #region Methods
        public abstract RoofSolidProperties CreateCopy();

        /// <summary>
        /// The CreateDisplayProps factory method creates a new instance of the appropriate roof
        /// solid display properties type that is related to the instance of the runtime type of the
        /// current instance.  Export plans and reports apply legacy design status to the current
        /// instance and formulate a design status results instance to pass to the method.
        /// </summary>
        /// <param name="results">
        /// The design status results object of the ancilliary design that provides the colors for
        /// accepted and rejected instances.
        /// </param>
        /// <returns>A concrete props object that derives from DisplayRoofSolidProperties base type.</returns>
        public abstract DisplayRoofSolidProperties CreateDisplayProps(Lormenix.Design.IDesignStatusResults results);

        /// <summary>
        /// The CreateDisplayPropsForCompositeDisplay factory method creates a new instance of the
        /// appropriate roof solid display properties type that is related to the instance of the
        /// runtime type of the current instance.  The composite design generates these for the
        /// elements it is presenting.
        /// </summary>
        /// <param name="results">
        /// The design status results object of the ancilliary design that provides the colors for
        /// accepted and rejected instances.
        /// </param>
        /// <returns>A concrete props object that derives from DisplayRoofSolidProperties base type.</returns>
        public abstract DisplayRoofSolidProperties CreateDisplayPropsForCompositeDisplay(Lormenix.Design.IDesignStatusResults results);

        /// <summary>
        /// Material is set to null here, so the concrete type or caller must assign one before
        /// Plies, TotalWidth, Depth, copying or deserialization callbacks are used.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            HorizontalJustification = BasicEdge.BOTTOM;
            LowerBearingDetail = RoofSolidProperties.LowerBearing.BeveledPlate;
            IntermediateBearingDetail = RoofSolidProperties.IntermediateBearing.BeveledPlate;
            UpperBearingDetail = RoofSolidProperties.UpperBearing.BeveledPlate;
            LowerOverhangDetail = RoofSolidProperties.LowerOverhang.Extend;
            UpperOverhangDetail = RoofSolidProperties.UpperOverhang.None;
            UpperOverhangDetailEnabled = true;
            LowerOverhangDetailEnabled = true;
            LeftEndCut = RoofSolidProperties.EndCut.Plumb;
            RightEndCut = RoofSolidProperties.EndCut.Plumb;
            RightVerticalEndCut = VerticalEndCut.Square;
            LeftVerticalEndCut = VerticalEndCut.Square;
            // These fields are set directly, so no setter logic runs for them.
            roofUsageCategory = AreaUsageCategory.None;
            isStructural = true;
            isTrussBeam = true;
            Material = null;
            _deflectionProperties = null;
            // The default scheme name comes from the localized strings, so it follows the running
            // language.
            this.schemeUsed = Strings.Text(Strings.ID.PERM_Default_Scheme_Used);
            this.CustomMemberBracingProperties = new CustomMemberBracingProperties();

            // The bracing instance is replaced first and then given the largest float length, so
            // no real member length is cut short by a default limit.
            this.CustomMemberBracingProperties.MemberLength = float.MaxValue ;
            this.RoofSolidPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties();
            this.OpenJoistProperties = new OpenJoistProperties();
        }

        #endregion Methods

        #region Serialization

        protected RoofSolidProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);

            // The saved type ID is validated first and the linked current ID is then looked up
            // from the validated value, so this order must stay; the link is never read from the
            // stream because it is marked NonSerialized.
            this.entityTypeID = EntityTypingUtility.ValidateEntityTypeID(this.entityTypeID);
            // A Guid.Empty result here means no current link, and EntityTypeID then falls back to
            // the saved ID.
            this.linkedCurrentEntityTypeID = EntityTypingUtility.FindLinkedCurrentEntityTypeID(this.entityTypeID);

            // Files written by older versions may carry a "detailOnly" flag instead of the
            // structural flag; when present it overrides whatever isStructural was read above,
            // inverted, so a detail-only member loads as non-structural.
            if (SerializationInfoExtensions.Contains(info, "RoofSolidProperties+detailOnly"))
            {
                bool isDetailOnly = (bool)info.GetValue("RoofSolidProperties+detailOnly", typeof(bool));
                this.isStructural = !isDetailOnly;
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
 

        /// <summary>
        /// Runs after the whole object graph is deserialized; it assumes Material is non-null, so a
        /// stream with no material throws here.
        /// </summary>
        public virtual void OnDeserialization(object sender)
        {
            //intern the material
            this.Material = DesignMaterialSelection.Intern(this.Material.ApplicationCategory, this.Material);
        }

        #endregion Serialization
    
    
    
    
    }
}
