using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.DisplayProperties;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using LormeNix.EntityTypes;
using LormeNix.Engineering.BuildingCode.NBCC;
using System.Collections;
using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// LayinGableTrussProperties holds the properties for lay-in gable trusses
	/// </summary>
    [Serializable()]
	public class LayinGableTrussProperties : PropertiesBase, IPersist, ISerializable, IDeserializationCallback, ISettingDependency
	{
        #region Labels (ALWAYS INCLUDE)

		private bool labelConsolidated = false;
        /// <summary>
		/// Check to see if the first (initial) consolidation has been applied.
        /// The label is being managed by the user.
		/// </summary>
        public bool LabelConsolidated
        {
            get { return labelConsolidated; }
            set { labelConsolidated = value; }
        }

		/// <summary>
		/// An initial (first) consolidation has not been applied to this truss.
		/// </summary>
		public bool InitialLabel
		{
			// Always the opposite of LabelConsolidated, so it changes whenever that flag is set.
			get { return !LabelConsolidated; }
		}

		private LabelLocation preferredLabelLocation;
		/// <summary>
		/// This is the distance from the peak and the eave plane that should be used when attempting
		/// to place the label.
		/// </summary>
		public LabelLocation PreferredLabelLocation
		{
			get { return this.preferredLabelLocation; }
			set { this.preferredLabelLocation = value; }
		}

		#endregion

		#region Propertise (ALWAYS INCLUDE)

		private LayinGableDefiningEdge definingEdge = LayinGableDefiningEdge.BottomFace;
		/// <summary>
		/// Factory reference edge
		/// </summary>
		public LayinGableDefiningEdge DefiningEdge
		{
			get { return this.definingEdge; }
			set { this.definingEdge = value; }
		}

        private LayinGableProfileMethods profileMethod;
        /// <summary>
        /// Profiling method (plumb, tapered, etc.)
        /// </summary>
        public LayinGableProfileMethods ProfileMethod
        {
            get { return profileMethod; }
            set { profileMethod = value; }
        }

        private float gap;
        /// <summary>
        /// Overlap beyond center of gable profile member, ie. length button extends past profile member
        /// </summary>
        public float Gap
        {
            get { return gap; }
            set { gap = value; }
        }
        
        private bool retainEars = true;
        /// <summary>
        /// Whether or not to add webs to fill profile 'ears' in the gable truss
        /// </summary>
        public bool RetainEars
        {
            get { return retainEars; }
            set { retainEars = value; }
        }

        private float _bcButtCut;
        /// <summary>
        /// Bottom chord butt cut angle (for profile members)
        /// </summary>
        public float BCButtCut
        {
            get { return _bcButtCut; }
            set { _bcButtCut = value; }
        }

        private float _tcButtCut;
        /// <summary>
        /// Top chord butt cut angle (for profile members)
        /// </summary>
        public float TCButtCut
        {
            get { return _tcButtCut; }
            set { _tcButtCut = value; }
        }

        private LayinGableSpacingMethods spacingMethod;
        /// <summary>
        /// Infill placement method (ie. "OC" or "Even", for stud centers)
        /// </summary>
        public LayinGableSpacingMethods SpacingMethod
        {
            get { return this.spacingMethod; }
            set { this.spacingMethod = value; }
        }

        private float studSpacing;
        /// <summary>
        /// Adjusted stud spacing value, based on infill spacing method
        /// </summary>
        public float StudSpacing
        {
            get { return studSpacing; }
            set { studSpacing = value; }
        }

        private float minimumStudLength;
        /// <summary>
        /// Minimum stud length
        /// </summary>
        public float MinimumStudLength
        {
            get { return minimumStudLength; }
            set { minimumStudLength = value; }
        }

        private FabricatedType trussFabrication;
        /// <summary>
        /// Used to Fabricate truss - APlus/T-Rex
        /// </summary>
        public FabricatedType TrussFabrication
        {
            get { return trussFabrication; }
            set { trussFabrication = value; }
        }

        private float bottomChordTributaryWidth;
        /// <summary>
		/// Value to be used to represent the bottom chord tributary width.
		/// </summary>
		public float BottomChordTributaryWidth
		{
			get { return bottomChordTributaryWidth; }
			set 
			{ 
				// Values below the minimum are clamped up to it rather than rejected; for example,
				// if the minimum were 12 and 6 were set, 12 would be stored.
				if (value < DefaultConstants.RoofTrusses.BottomChordTributaryWidthMin)
				{
					this.bottomChordTributaryWidth = DefaultConstants.RoofTrusses.BottomChordTributaryWidthMin;
				} 
				else
				{
					this.bottomChordTributaryWidth = value;
				}
			}
		}

		/// <summary>
		/// The -1 default only survives in instances not built by the material constructor, such as
		/// those deserialized without this value.
		/// </summary>
		private float userDefinedDistanceToOverhang = -1.0f;
		/// <summary>
		/// The user defined distance to overhang to be cut off via Active Deck Framer.
		/// </summary>
		public float UserDefinedDistanceToOverhang
		{
			get { return this.userDefinedDistanceToOverhang; }
			set { this.userDefinedDistanceToOverhang = value; }
		}

		/// <summary>
		/// Truss distance to eave line in inches that's generated by the system for Active Deck Framer conflict resolution.
		/// </summary>
		public float SystemCalculatedDistanceToOverhang
		{
			// Always zero; only the user-defined distance holds an actual value.
			get { return 0.0f; }
		}

        private CeilingType roofCeilingSupportType;
        /// <summary>
        /// Roof/ceiling support type could be: no vent, with vent, with venting against ceiling support.
        /// </summary>
        public CeilingType RoofCeilingSupportType
		{
            get { return roofCeilingSupportType; }
			set { roofCeilingSupportType = value; }
        }
		#endregion
        #region Truss Type and Material(ALWAYS INCLUDE)

        #region TrussMemberMaterialProperties (ALWAYS INCLUDE)

        /// <summary>
        /// Material properies for individual member of the truss.
        /// </summary>
        private TrussTypeMaterialProperties trussMemberMaterialProperties;
        /// <summary>
        /// Material properies for individaul member of the truss.
        /// </summary>
        public TrussTypeMaterialProperties TrussMemberMaterialProperties
        {
            get { return trussMemberMaterialProperties; }
            set { trussMemberMaterialProperties = value; }
        }

        /// <summary>
        /// An collection of material members that user has modified their material selection from the default scheme 
        /// </summary>
        private List<EntityTypeMember> userModifiedMaterialMembers = new List<EntityTypeMember>();
        /// <summary>
        /// Input value for evaluating closest match entity type
        /// </summary>
        public List<EntityTypeMember> UserModifiedMaterialMembers
        {
            get { return userModifiedMaterialMembers; }
            set { userModifiedMaterialMembers = value; }
        }

        #endregion

        /// <summary>
		/// Truss type id
		/// </summary>
		private System.Guid entityTypeID;

        [NonSerialized()]
        private System.Guid linkedCurrentEntityTypeID;

		/// <summary>
		/// The readonly id of the truss type that applies to all truss with the same steel type
		/// </summary>
		public System.Guid EntityTypeID
		{
			get
			{
				// A linked current type, found on load, takes precedence over the stored ID, so
				// callers see the current type rather than the one saved.
				if (linkedCurrentEntityTypeID != Guid.Empty)
				{
					return linkedCurrentEntityTypeID;
				}
				return entityTypeID;
			}
			set
			{
				this.entityTypeID = value;
				// Setting an explicit ID drops any link, so the value just set is the one the
				// getter returns.
				this.linkedCurrentEntityTypeID = Guid.Empty;
			}
		}

		/// <summary>
		/// This gets the entity type name
		/// </summary>
		public string DynamicEntityTypeName
		{
			get
			{
				// The saved name is passed as a fallback for when the ID cannot be resolved to a
				// loaded type.
				string entityTypeName = EntityTypingUtility.GetEntityTypeName(this.EntityTypeID, this.SavedEntityTypeName);

				// An empty name from the lookup falls back to the special type name, so this never
				// returns an empty string.
				if (entityTypeName.Length < 1)
				{
					entityTypeName = EntityTypingUtility.GetSpecialEntityTypeName();
				}
				return entityTypeName;
			}
		}

		/// <summary>
		/// This is for the sake of the truss detail tool.
		/// There is no functioning system to load an EntityType currently when the truss details are populated
		/// Because of this, the entity type name will be saved as a string upon saving/serialization
		/// </summary>
		private string savedEntityTypeName;
		/// <summary>
		/// The name of the entity type as saved via serialization
		/// </summary>
		public string SavedEntityTypeName
		{
			get
			{
				return this.savedEntityTypeName;
			}
			set
			{
				this.savedEntityTypeName = value;
			}
		}

		private EntityTypeResults entityTypeEvaluationResults = null;
		/// <summary>
		/// Evaluation results for this truss
		/// </summary>
		public EntityTypeResults EntityTypeEvaluationResults
		{
			get { return this.entityTypeEvaluationResults; }
			set { this.entityTypeEvaluationResults = value; }
		}

		private bool isTrussTypeUserModified = false;
		/// <summary>
		/// If the truss was modified after being selected
		/// </summary>
		public bool IsTrussTypeUserModified
		{
			get { return this.isTrussTypeUserModified; }
			set { this.isTrussTypeUserModified = value; }
		}

		private LormeNix.ModeledTruss.SheathArea sheathingArea;
		/// <summary>
		/// Apply roof sheathing OSB to the truss - none, one side, or two sides
		/// </summary>
		public LormeNix.ModeledTruss.SheathArea SheathingArea
		{
			get { return sheathingArea; }
			set { sheathingArea = value; }
		}

		/// <summary>
		/// Apply a roof sheathing ply to the truss - none, one ply, or two plies
		/// </summary>
		private SheathPly sheathPly;
		public SheathPly SheathPly
		{
			get { return sheathPly; }
			set { sheathPly = value; }
		}

		private NonDesignMaterialSelection sheathingMaterial;
		public NonDesignMaterialSelection SheathingMaterial
		{
			get { return sheathingMaterial; }
			set { sheathingMaterial = value; }
		}

        #endregion

        #region Design (ALWAYS INCLUDE)

        private DesignableEntityStatus setForDesignState;
        /// <summary>
        /// Determines whether this should be designed in the Engineering Services
        /// </summary>
        public DesignableEntityStatus SetForDesignState
        {
            get { return setForDesignState; }
            set
            {
                setForDesignState = value;
            }
        }

        #endregion

        #region Functions (ALWAYS INCLUDE)

		/// <summary>
		/// This enumerator is needed to identify truss detail members and their design flags only.
		/// </summary>
		#region Enumerated Types

		public enum TrussDetailOnly : int
		{
			DesignFlag_None,
			DesignFlag_Full,
			DesignFlag_Undefined
		}

		#endregion

		/// <summary>
		/// Compares the infill properties: spacing, minimum stud length and sheathing
		/// </summary>
		/// <param name="compareProperties"></param>
		/// <returns></returns>
		public bool AreInfillPropertiesEquivalent(LayinGableTrussProperties compareProperties)
		{
			// Checks only infill and sheathing fields; profile, butt cuts, materials and design
			// state do not affect the result.
			if (this.SpacingMethod != compareProperties.SpacingMethod)
				return false;
			if (this.StudSpacing != compareProperties.StudSpacing)
				return false;
			if (this.MinimumStudLength != compareProperties.MinimumStudLength)
				return false;

			if (SheathingArea != compareProperties.SheathingArea)
				return false;
			if (this.SheathPly != compareProperties.SheathPly)
                return false;
            // The casts let SameContents from the base class run; a null SheathingMaterial on this
            // side would throw here.
            if (!((MaterialSelectionBase)this.SheathingMaterial).SameContents((MaterialSelectionBase)compareProperties.SheathingMaterial))
                return false;

            return true;
		}

        /// <summary>
        /// Updates the properties whose behavior was affected by a scheme change.
        /// </summary>
        /// <param name="replacementProps">The scheme-derived properties.</param>
        public void UpdatePropertiesFromScheme(LayinGableTrussProperties replacementProps)
        {
			// Only profile and infill settings follow the scheme; labels, materials, sheathing,
			// fabrication and design state keep their current values.
			this.DefiningEdge = replacementProps.DefiningEdge;
            this.ProfileMethod = replacementProps.ProfileMethod;
            this.Gap = replacementProps.Gap;
            this.RetainEars = replacementProps.RetainEars;
            this.BCButtCut = replacementProps.BCButtCut;
            this.TCButtCut = replacementProps.TCButtCut;
            this.SpacingMethod = replacementProps.SpacingMethod;
            this.StudSpacing = replacementProps.StudSpacing;
            this.MinimumStudLength = replacementProps.MinimumStudLength;
        }

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a LayinGableTrussProperties object.
		/// </summary>
		/// <param name="materialProps">Specifies the specific material properties to be associated with this LayinGableTrussProperties object.</param>
		public LayinGableTrussProperties(TrussTypeMaterialProperties materialProps)
			: base()
		{
			// The source is cloned through NewInstance so this object never shares its material
			// selections with the caller's instance.
			this.TrussMemberMaterialProperties = TrussTypeMaterialProperties.NewInstance(materialProps);
			// The -1 field initializer is overwritten here, so instances built by this constructor
			// start at TrussDistanceToEaveMin.
			this.userDefinedDistanceToOverhang = DefaultConstants.RoofTrusses.TrussDistanceToEaveMin;
			this.entityTypeID = Guid.Empty;
			this.linkedCurrentEntityTypeID = Guid.Empty;
			this.savedEntityTypeName = "";
			this.entityTypeEvaluationResults = null;
		}

		/// <summary>
		/// This is the copy constructor for LayinGableTrussProperties.
		/// </summary>
		/// <param name="p">LayinGableTrussProperties to copy from.</param>
		public LayinGableTrussProperties(LayinGableTrussProperties p)
			:
			base()
		{
			this.LabelConsolidated = p.LabelConsolidated;
			this.PreferredLabelLocation = p.PreferredLabelLocation;
			this.TrussMemberMaterialProperties = TrussTypeMaterialProperties.NewInstance(p.TrussMemberMaterialProperties);
			// Goes through the setter, so a source value below the minimum is raised to it again;
			// the copy always holds at least BottomChordTributaryWidthMin.
			this.BottomChordTributaryWidth = p.BottomChordTributaryWidth;
			this.userDefinedDistanceToOverhang = p.userDefinedDistanceToOverhang;
            this.ProfileMethod = p.ProfileMethod;
			this.DefiningEdge = p.DefiningEdge;
            this.Gap = p.Gap;
            this.RetainEars = p.RetainEars;
			this.BCButtCut = p.BCButtCut;
			this.TCButtCut = p.TCButtCut;
            this.SpacingMethod = p.SpacingMethod;
            this.StudSpacing = p.StudSpacing;
			this.MinimumStudLength = p.MinimumStudLength;
			this.trussFabrication = p.TrussFabrication;
			this.RoofCeilingSupportType = p.RoofCeilingSupportType;
			// The private saved ID is copied directly so the copy keeps the saved value; the next
			// line keeps the link itself as well.
			this.entityTypeID = p.entityTypeID;
			// The private linked ID is copied directly because EntityTypeID returns the linked ID
			// when one is set; copying only that would store the linked ID as the saved one.
			this.linkedCurrentEntityTypeID = p.linkedCurrentEntityTypeID;
			this.savedEntityTypeName = p.savedEntityTypeName;
			// The evaluation results reference is shared, not cloned, so both copies point to the
			// same results object.
			this.entityTypeEvaluationResults = p.EntityTypeEvaluationResults;
            this.SetForDesignState = p.SetForDesignState;
            this.SheathingArea = p.SheathingArea;
            this.sheathPly = p.SheathPly;
            // Cloned so later changes to this copy's sheathing material do not reach the source.
            this.SheathingMaterial = NonDesignMaterialSelection.NewInstance(p.SheathingMaterial);

        }

		#endregion

		#region Serialization

		/// <summary>
		/// Deserializes a LayinGableProperties object.
		/// </summary>
		/// <param name="info">Specifies the SerializationInfo object containing the object's state.</param>
		/// <param name="context">Specifies the structure for a serialization stream containing serialization data and context.</param>
		private LayinGableTrussProperties(SerializationInfo info, StreamingContext context)
			: base()
		{
			// Fields are restored by SerializeHelper, then the entity type fields below are
			// checked.
			SerializeHelper.DataIn(this, info, context);

			// Fail safe for everything else.
			this.entityTypeID = EntityTypingUtility.ValidateEntityTypeID(this.entityTypeID);
			// Resolved after validation so the link is looked up from a checked ID; the linked ID
			// is NonSerialized and must be rebuilt on every load.
			this.linkedCurrentEntityTypeID = EntityTypingUtility.FindLinkedCurrentEntityTypeID(this.entityTypeID);
		}

		/// <summary>
		/// Serializes a LayinGableProperties object.
		/// </summary>
		/// <param name="info">Specifies the SerializationInfo object containing the object's state.</param>
		/// <param name="context">Specifies the structure for a serialization stream containing serialization data and context.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writes through the same helper that DataIn reads from, so the two stay symmetric.
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// Tell re-code to how to retrieve the object after deserialization
		/// </summary>
		/// <param name="sender"></param>
		public void OnDeserialization(Object sender)
		{
			// Runs after the whole graph is deserialized, so the loaded sheathing selection is
			// replaced by the interned one for GableSheathing.
			this.sheathingMaterial = NonDesignMaterialSelection.Intern(MaterialApplicationCategory.GableSheathing, this.sheathingMaterial);
		}

		#endregion

		#region Settings Dependency

		public IEnumerable<SettingDependencyData> GetSettingDependencies()
		{
			// No setting dependencies are reported, even though ContainConsiderLists returns true.
			return Enumerable.Empty<SettingDependencyData>();
		}

        #endregion

        #region ISettingDependency Members

        public bool ContainConsiderLists
        {
            get { return true; }
        }

        #endregion

        #region PropertiesBase Methods (ALWAYS INCLUDE)

        /// <summary>
        /// Loads the default property values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            this.LabelConsolidated = false;
            this.PreferredLabelLocation = LabelLocation.Default;

            this.trussFabrication = FabricatedType.APlus;

            this.roofCeilingSupportType = CeilingType.VentedAgainstCeiling;

            this.DefiningEdge = LayinGableDefiningEdge.BottomFace;

            this.ProfileMethod = LayinGableProfileMethods.Plumb;
            this.Gap = 0.0f;

            // Both butt cuts default to a quarter inch, converted to internal units so they match
            // values read from the UI.
            this.BCButtCut = UnitsFactory.DefaultInstance.DistanceToInternal(0.25f, Units.LengthUnits.Inches);
            this.TCButtCut = UnitsFactory.DefaultInstance.DistanceToInternal(0.25f, Units.LengthUnits.Inches);
            this.SpacingMethod = LayinGableSpacingMethods.EvenSpacing;
            // Even spacing with a 24 inch stud value and an 8 inch minimum stud length are the
            // starting infill settings.
            this.StudSpacing = Units.TolTwentyFourInchToInternal;
            this.MinimumStudLength = Units.TolEightInchToInternal;

			this.SheathingArea = LormeNix.ModeledTruss.SheathArea.None;
			this.SheathPly = SheathPly.OnePly;
			// The default sheathing material uses the TrussSheathing category, while
			// deserialization interns it under GableSheathing.
			this.SheathingMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.TrussSheathing, SuiteHelpers.Facilities.RootOrganization.Id);
		}

		#endregion

		#region Member Fields
		private EntityTypeMember TopChordMaterialType { get { return EntityTypeMember.UpperChord; } }

        /// <summary>
        /// Material properies for top chord of the truss.
        /// </summary>
        public MaterialSelectionBase TopChordMaterial
        {
            // Throws if TrussMemberMaterialProperties is null; it is set in both public
            // constructors.
            get { return TrussMemberMaterialProperties.GetSelectedMaterialForMemberType(TopChordMaterialType); }
        }

        /// <summary>
        /// Gets the depth of the top chord material.
        /// </summary>
        public float TopChordDepth
        {
            get
            {
                MaterialSelectionBase topChordMaterial = TopChordMaterial;
                // The cast to object forces a reference null check, bypassing any overloaded == on
                // the material type; a missing member gives a depth of 0.
                return ((object)topChordMaterial != null) ? topChordMaterial.SelectedInstanceMaterial.ActualDepth : 0.0f;
            }
        }

        /// <summary>
        /// Gets the width of the top chord material.
        /// </summary>
        public float TopChordWidth
        {
            get
            {
                MaterialSelectionBase topChordMaterial = TopChordMaterial;
                // Reports a width of 0 when no top chord material is selected, matching the depth
                // getter.
                return ((object)topChordMaterial != null) ? topChordMaterial.SelectedInstanceMaterial.ActualWidth : 0.0f;
            }
        }

        private EntityTypeMember BottomChordMaterialType { get { return EntityTypeMember.LowerChord; } }

        /// <summary>
        /// Material properies for bottom chord of the truss.
        /// </summary>
        public MaterialSelectionBase BottomChordMaterial
        {
            get { return TrussMemberMaterialProperties.GetSelectedMaterialForMemberType(BottomChordMaterialType); }
        }

        /// <summary>
        /// Gets the depth of the bottom chord material.
        /// </summary>
        public float BottomChordDepth
        {
            get
            {
                MaterialSelectionBase bottomChordMaterial = BottomChordMaterial;
                // Reports a depth of 0 when no bottom chord material is selected.
                return ((object)bottomChordMaterial != null) ? bottomChordMaterial.SelectedInstanceMaterial.ActualDepth : 0.0f;
            }
        }

        /// <summary>
        /// Gets the width of the bottom chord material.
        /// </summary>
        public float BottomChordWidth
        {
            get
            {
                MaterialSelectionBase bottomChordMaterial = BottomChordMaterial;
                // Reports a width of 0 when no bottom chord material is selected.
                return ((object)bottomChordMaterial != null) ? bottomChordMaterial.SelectedInstanceMaterial.ActualWidth : 0.0f;
            }
        }

        #endregion
    }
}
