/*
 * Holds the drop top and stacked top chord settings for a truss and serves them through
 * ISchemedRakingTopChordData. Distances are stored in suite units; the properties named
 * InInternalUnits convert through UnitsFactory.DefaultInstance on every access, and the grid
 * wrapper uses those. The outlooker depth and the drop distance are linked in both directions. The
 * constructors derive a depth by matching the distance against a table of standard inch sizes, and
 * setting a non-custom depth copies its size back into the distance. Persistence goes through
 * SerializeHelper, and the notching and outrigger members return fixed values.
 */
namespace Daldaren.Shared.DisplayProperties
{
	using LormeNix.DisplayProperties;
	using LormeNix.Geometry.Utilities;
	using LormeNix.ModeledTruss.RakingTopChordData;
	using Daldaren.Serialization;
	using Daldaren.Sets.Rules;
	using static Daldaren.Shared.Units;
	using Daldaren.SuiteHelpers;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Runtime.Serialization;

	/// <summary> A type of display Properties </summary>
	[Serializable]
	public class SchemedDropTopProperties : PropertiesBase, Daldaren.Interfaces.IPersist, ISchemedRakingTopChordData
	{
		private LormeNix.ModeledTruss.RakingTopChordData.DropTopOptions dropTopState;
		private float dropTopDistanceInSuiteUnits;
		private MaterialDepth outlookerMemberDepth;
		private float leftHeelOffsetInSuiteUnits;
		private LormeNix.ModeledTruss.RakingTopChordData.MemberSpacingOrientation leftHeelOffsetOrientation;
		private TrussStackedChordType leftStackedTopChordType;
		private float rightHeelOffsetInSuiteUnits;
		private LormeNix.ModeledTruss.RakingTopChordData.MemberSpacingOrientation rightHeelOffsetOrientation;
		private TrussStackedChordType rightStackedTopChordType;
		private string schemeUsed;

		/// <summary>
		/// Standard outlooker depths; the index of a match is cast to OutlookerSizes, so the order
		/// of entries must follow that enum.
		/// </summary>
		private float[] outlookerMemberDepthsInInches = new float[] {
			3.5f,
			5.5f,
			7.25f,
			9.25f,
			11.25f,
			0f};

		#region public Constructors()_______________________________________________________________________________________________________________________
		///<summary> Default constructor</summary>
		public SchemedDropTopProperties()
        {
			this.InitializeDefaultValues();
		}

		/// <summary> Copy constructor</summary>
		public SchemedDropTopProperties(SchemedDropTopProperties original)
			: this((ISchemedRakingTopChordData)original)
        {
			// The chained constructor derived a depth from the distance; this replaces it with the
			// original's own depth, so a custom depth chosen there is kept.
			this.outlookerMemberDepth = original.outlookerMemberDepth;
		}

		/// <summary> Copy Constructor</summary>
		public SchemedDropTopProperties(ISchemedRakingTopChordData original)
		{
			this.dropTopState = original.DropTopState;
			// Must be assigned before the next line, because the depth conversion reads the
			// instance drop distance through DropTopDistanceInInternalUnits to size the depth.
			this.dropTopDistanceInSuiteUnits = original.DropTopDistance;
			this.outlookerMemberDepth = ConvertDropDistanceInSuiteUnitsToMaterialDepth(dropTopDistanceInSuiteUnits);
			this.leftHeelOffsetInSuiteUnits = original.LeftHeelOffset;
			this.leftHeelOffsetOrientation = original.LeftHeelOffsetOrientation;
			// Set through the property, which casts RakingTopChordTypes to TrussStackedChordType;
			// the two enums must share numeric values.
			this.LeftRakingTopChordType = original.LeftRakingTopChordType;
			this.rightHeelOffsetInSuiteUnits = original.RightHeelOffset;
			this.rightHeelOffsetOrientation = original.RightHeelOffsetOrientation;
			this.RightRakingTopChordType = original.RightRakingTopChordType;
			this.schemeUsed = original.SchemeUsed;
		}

		/// <summary> Copy Constructor</summary>
		public SchemedDropTopProperties(IRakingTopChordData original)
		{
			this.dropTopState = original.DropTopState;
			this.dropTopDistanceInSuiteUnits = original.DropTopDistance;
			this.outlookerMemberDepth = ConvertDropDistanceInSuiteUnitsToMaterialDepth(dropTopDistanceInSuiteUnits);
			this.leftHeelOffsetInSuiteUnits = original.LeftHeelOffset;
			this.leftHeelOffsetOrientation = original.LeftHeelOffsetOrientation;
			this.LeftRakingTopChordType = original.LeftRakingTopChordType;
			this.rightHeelOffsetInSuiteUnits = original.RightHeelOffset;
			this.rightHeelOffsetOrientation = original.RightHeelOffsetOrientation;
			this.RightRakingTopChordType = original.RightRakingTopChordType;
			// Plain raking data carries no scheme name, so a fixed label is stored instead.
			this.schemeUsed = "No Scheme.";
		}
		#endregion

		#region public overriden functions()_______________________________________________________________________________________________________________________

		public override void InitializeDefaultValues()
		{
			this.dropTopState = DropTopOptions.No;
			// Goes through the internal-units setter, so StandardZero is converted to suite units
			// before it is stored.
			this.DropTopDistanceInInternalUnits = UnitsFactory.DefaultInstance.StandardZero;
			// Null makes the OutlookerMemberDepth getter fall back to the default outlooker
			// material.
			this.outlookerMemberDepth = null;
			// Heel offsets are written directly in suite units, with no conversion.
			this.leftHeelOffsetInSuiteUnits = 24.0f;
			this.leftHeelOffsetOrientation = MemberSpacingOrientation.Plan;
			this.leftStackedTopChordType = TrussStackedChordType.EndOnly;
			this.rightHeelOffsetInSuiteUnits = 24.0f;
			this.rightHeelOffsetOrientation = MemberSpacingOrientation.Plan;
			this.rightStackedTopChordType = TrussStackedChordType.EndOnly;
			this.schemeUsed = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.CustomDropTopApplied);
		}

		#endregion

		#region public properties_____________________________________________________________________________________________________________________________

		public DropTopOptions DropTopState
        {
			set => this.dropTopState = value;
			get => this.dropTopState;
        }

		public float DropTopDistance
		{
			set => this.dropTopDistanceInSuiteUnits = value;

			get => this.dropTopDistanceInSuiteUnits;
		}

		internal float DropTopDistanceInInternalUnits
		{
			set => this.dropTopDistanceInSuiteUnits = UnitsFactory.DefaultInstance.DistanceToSuite(value);

			// Converted on every read; no internal-units value is cached, so a change to the unit
			// settings shows up right away.
			get => UnitsFactory.DefaultInstance.DistanceFromSuite(this.dropTopDistanceInSuiteUnits);
		}

		public MaterialDepth OutlookerMemberDepth
		{
			set
			{
				this.outlookerMemberDepth = value;

				// A custom node keeps the drop distance as entered. Any other depth makes its Size
				// the new drop distance, so choosing a standard depth replaces a distance typed
				// earlier.
				if ( this.outlookerMemberDepth != null && !this.outlookerMemberDepth.IsCustomNode )
				{
					this.DropTopDistanceInInternalUnits = this.outlookerMemberDepth.Size;
				}
			}
			
			get
			{
				// Builds the default outlooker material for the root organization on each call;
				// the result is not stored, so the field stays null.
				if( this.outlookerMemberDepth is null )
                {
					Daldaren.Materials.MaterialSelectionBase selection = Daldaren.Materials.NonDesignMaterialSelection.NewInstance(Daldaren.Materials.MaterialApplicationCategory.RoofMembers_OutlookersRoofOverhang, Facilities.RootOrganization.Id);

					return new MaterialDepth(selection.SelectedInstanceMaterial);
				}

				return this.outlookerMemberDepth;
			}
		}

        public float LeftHeelOffset
		{
			set => this.leftHeelOffsetInSuiteUnits = value;
			get => this.leftHeelOffsetInSuiteUnits;
		}

		public float LeftHeelOffsetInInternalUnits
		{
			set => this.leftHeelOffsetInSuiteUnits = UnitsFactory.DefaultInstance.DistanceToSuite(value);

			get => UnitsFactory.DefaultInstance.DistanceFromSuite(this.leftHeelOffsetInSuiteUnits);
		}

		public MemberSpacingOrientation LeftHeelOffsetOrientation
		{
			set => this.leftHeelOffsetOrientation = value;
			get => this.leftHeelOffsetOrientation;
		}

		/// <summary>
		/// Fixed values: no notching, zero tolerance, and null rather than an empty list for
		/// outrigger locations, so callers of the interface must handle null.
		/// </summary>
		public RakingTopChordNotchingApplicationTypes LeftRakingTopChordNotchingApplicationType => RakingTopChordNotchingApplicationTypes.None;

		public float LeftRakingTopChordNotchingTolerance => 0f;

		public List<IOutriggerLocation> LeftRakingTopChordOutriggersLocations => null;


		public RakingTopChordTypes LeftRakingTopChordType
		{
			set => this.leftStackedTopChordType = (TrussStackedChordType)value;
			get => (LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordTypes)this.leftStackedTopChordType;
		}

		/// <summary>
		/// Same field as LeftRakingTopChordType, typed as TrussStackedChordType for the display
		/// wrapper.
		/// </summary>
		internal TrussStackedChordType LeftStackedChordType 
		{ 
			get => this.leftStackedTopChordType; 
			set => this.leftStackedTopChordType = value; 
		}

		public float RightHeelOffset
		{
			set => this.rightHeelOffsetInSuiteUnits = value;
			get => this.rightHeelOffsetInSuiteUnits;

		}

		internal float RightHeelOffsetInInternalUnits
		{
			set => this.rightHeelOffsetInSuiteUnits = UnitsFactory.DefaultInstance.DistanceToSuite(value);

			get => UnitsFactory.DefaultInstance.DistanceFromSuite(this.rightHeelOffsetInSuiteUnits);
		}

		public MemberSpacingOrientation RightHeelOffsetOrientation
		{
			set => this.rightHeelOffsetOrientation = value;
			get => this.rightHeelOffsetOrientation;
		}

		/// <summary>
		/// Same fixed values as the left side: no notching, zero tolerance, null outriggers.
		/// </summary>
		public RakingTopChordNotchingApplicationTypes RightRakingTopChordNotchingApplicationType => RakingTopChordNotchingApplicationTypes.None;

		public float RightRakingTopChordNotchingTolerance => 0f;

		public List<IOutriggerLocation> RightRakingTopChordOutriggersLocations => null;

		public RakingTopChordTypes RightRakingTopChordType
		{
			set => this.rightStackedTopChordType = (TrussStackedChordType)value;
			get => (LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordTypes)this.rightStackedTopChordType;
		}

		internal TrussStackedChordType RightStackedChordType 
		{ 
			get => this.rightStackedTopChordType; 
			set => this.rightStackedTopChordType = value; 
		}

		public string SchemeUsed
		{
			set => this.schemeUsed = value;
			get => this.schemeUsed;
		}

		#endregion

		#region public Functions()_____________________________________________________________________________________________________________________________

		public bool IsAnyDropTopApplied()
		{
			// Only Left and Double count; any other option, including No, returns false.
			return this.DropTopState == DropTopOptions.Left || this.DropTopState == DropTopOptions.Double;
		}

		public MaterialDepth ConvertDropDistanceInSuiteUnitsToMaterialDepth(float dropDistanceInInches)
		{
			// A zero distance gives null, which the OutlookerMemberDepth getter later replaces
			// with the default material.
			if (dropDistanceInInches != UnitsFactory.DefaultInstance.StandardZero)
			{
				// For example, a stored 5.5 matches the second table entry within a hundredth inch
				// and gives index 1; 5.6 matches nothing, which gives OS_CUSTOM and a custom node.
				OutlookerSizes memberDepthSize = this.outlookerMemberDepthsInSizes(dropDistanceInInches);

				if (memberDepthSize != OutlookerSizes.OS_CUSTOM)
				{
					// Named after the matched size and sized from the instance's current drop
					// distance converted to internal units.
					return new MaterialDepth(memberDepthSize.ToString(), this.DropTopDistanceInInternalUnits);
				}
				else
				{
					return MaterialDepth.CreateCustomMaterialDepthNode();
				}
			}
			return null;
		}

		#endregion

		#region internal Functions()_____________________________________________________________________________________________________________

		internal OutlookerSizes outlookerMemberDepthsInSizes(float memberDepthInInches)
		{
			OutlookerSizes returnValue = OutlookerSizes.OS_CUSTOM;

			// A linear scan that stops at the first entry within a hundredth inch; if nothing
			// matches, the result stays OS_CUSTOM.
			for (int i = 0; i < this.outlookerMemberDepthsInInches.Count(); ++i)
			{
				if (LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(memberDepthInInches, this.outlookerMemberDepthsInInches[i], Tolerance.HundredthInch))
				{
					returnValue = (OutlookerSizes)i;
					break;
				}
			}

			return returnValue;
		}
		#endregion

		#region ISerializable Members_________________________________________________________________________________________________________________________

		/// <summary> Deserialization constructor</summary>
		private SchemedDropTopProperties(SerializationInfo info, StreamingContext context)
		{
			// use the generic serialization helper
			SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// Writes the fields through the same helper that the private deserialization constructor
		/// reads with; that constructor does not run InitializeDefaultValues first.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// use the generic serialization helper
			SerializeHelper.DataOut(this, info, context);
		}
		#endregion
	}			
}
