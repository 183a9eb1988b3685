/*
 * Holds the settings for a roof truss heel end detail: the chosen heel style, the slider and wedge
 * materials, the kicker web, box gutter sizes and several distances. Constructors fill it from
 * another instance, from modeled truss end data (converting suite distances), or from truss type
 * settings. The Uses* properties decide which fields matter for the current EndDetailType.
 * SameProperties and SameDetailProperties compare only those fields, so a value hidden by the
 * chosen style never makes two details differ. The material getters create a default Fitting
 * selection when none is set, and deserialization passes both materials through Intern.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using Daldaren.Interfaces.Properties;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Stores information about Heel Detail end properties.
	/// </summary>
	[Serializable]
	public class HeelDetailProperties : EndDetailPropertiesBase, IRoofDetailProperties
	{
		#region Fields

		private HeelDetailTypes endDetailType;
		private Boolean extendVertical;
		private NonEndVerticalHeelTypes nonEndVerticalHeelType;
		private Single sliderLength;
		private Single offsetDistance;
		private Single reductionDistance;
		private OffsetFromDetailTypes offsetFrom;
		private Boolean useFourSidedWedge;
		private NonDesignMaterialSelection sliderMaterial;
		private NonDesignMaterialSelection wedgeMaterial;
		private LegMethod legMethod;
		private Boolean addKickerWeb;
		private Single kickerOffset;
		/// <summary>
		/// Starts true, so constructors that never assign IncludeWeb (the rafter-heel one) leave
		/// the web included.
		/// </summary>
		private Boolean includeWeb = true;
		/// <summary>
		/// Default kicker angle in radians, π/4 ≈ 0.785, i.e. 45 degrees; SameDetailProperties
		/// compares it as an angle.
		/// </summary>
		private Single kickerAngle = (float)Math.PI / 4;
		/// <summary>
		/// These box gutter defaults survive every constructor except the copy and heel-end ones,
		/// which overwrite them.
		/// </summary>
		private Single _boxGutterWidth = 0.25f;
		private Single _boxGutterDepth = 0.15f;
		private Single _parapetHeight = 0.5f;
		private Boolean _runDiagonalWebThrough = true;
		private Boolean _placeBoxGutterFillerWeb;

        #endregion Fields

		#region Constructor

		public HeelDetailProperties()
		{
			// Only this constructor sets BevelStart; other constructors that do not assign
			// offsetFrom leave the enum's zero value, and the deserialization constructor
			// substitutes BevelEnd.
			offsetFrom = OffsetFromDetailTypes.BevelStart;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		public HeelDetailProperties(HeelDetailProperties src)
			: base(src)
		{
			// Private fields of src are read directly; the values that go through properties
			// behave the same because those accessors are plain pass-throughs.
			endDetailType = src.EndDetailType;
			offsetDistance = src.offsetDistance;
			offsetFrom = src.OffsetFrom;
			ExtendVertical = src.ExtendVertical;
			IncludeWeb = src.IncludeWeb;
			NonEndVerticalHeelType = src.NonEndVerticalHeelType;
			SliderLength = src.SliderLength;
			ReductionDistance = src.ReductionDistance;
			// Reading src.SliderMaterial goes through its getter, which creates a default
			// selection on src when the field is null; the copy then gets its own NewInstance
			// instead of sharing src's object.
			SliderMaterial = (src.SliderMaterial == null) ? null : NonDesignMaterialSelection.NewInstance(src.SliderMaterial);
			WedgeMaterial = (src.WedgeMaterial == null) ? null : NonDesignMaterialSelection.NewInstance(src.WedgeMaterial);
			legMethod = src.LegMethod;
			useFourSidedWedge = src.useFourSidedWedge;
			addKickerWeb = src.AddKickerWeb;
			kickerOffset = src.KickerWebOffset;
			kickerAngle = src.KickerWebAngle;
			_boxGutterDepth = src._boxGutterDepth;
			_boxGutterWidth = src._boxGutterWidth;
			_parapetHeight = src._parapetHeight;
			_runDiagonalWebThrough = src._runDiagonalWebThrough;
			_placeBoxGutterFillerWeb = src._placeBoxGutterFillerWeb;

		}

		/// <summary>
		/// Constructor to retrieve rafter-heel end settings.
		/// </summary>
		public HeelDetailProperties(LormeNix.ModeledTruss.Details.IRoofRafterHeelEndData detailData, Daldaren.Materials.NonDesignMaterialSelection sliderMaterial, Daldaren.Materials.NonDesignMaterialSelection wedgeMaterial)
			: base(detailData)
		{
			// The material selections are stored as given, without NewInstance, so this object
			// shares them with the caller. Offset, slider, reduction and box gutter values are not
			// read here and keep their field defaults.
			this.sliderMaterial = sliderMaterial;
			this.wedgeMaterial = wedgeMaterial;
			endDetailType = (HeelDetailTypes)detailData.EndDetailType;
			nonEndVerticalHeelType = (NonEndVerticalHeelTypes)detailData.NonEndVerticalHeelType;
			addKickerWeb = detailData.AddKickerWeb;
			kickerOffset = detailData.KickerWebOffset;
			kickerAngle = detailData.KickerWebAngle;

		}

		/// <summary>
		/// Constructor corresponding to a detail at heel-end.
		/// </summary>
		public HeelDetailProperties(LormeNix.ModeledTruss.Details.IRoofHeelEndData detailData, Daldaren.Materials.NonDesignMaterialSelection sliderMaterial, Daldaren.Materials.NonDesignMaterialSelection wedgeMaterial)
			: base(detailData)
		{
			endDetailType = (HeelDetailTypes)detailData.EndDetailType;
			// Distances arrive in suite units and are converted with DistanceFromSuite; the box
			// gutter and parapet values below are copied without conversion.
			offsetDistance = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.EndOffsetDistance);
			offsetFrom = (OffsetFromDetailTypes)detailData.OffsetFrom;
			ExtendVertical = detailData.ExtendVertical;
			IncludeWeb = detailData.IncludeWeb;
			NonEndVerticalHeelType = (NonEndVerticalHeelTypes)detailData.NonEndVerticalHeelType;
			SliderLength = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.SliderLength);
			ReductionDistance = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.ReductionDistance);
			this.sliderMaterial = sliderMaterial;
			this.wedgeMaterial = wedgeMaterial;
			useFourSidedWedge = detailData.UseFourSidedWedge;
			_boxGutterDepth = detailData.BoxGutterDepth;
			_boxGutterWidth = detailData.BoxGutterWidth;
			_parapetHeight = detailData.ParapetHeight;
			_runDiagonalWebThrough = detailData.RunDiagonalWebThrough;
			_placeBoxGutterFillerWeb = detailData.PlaceBoxGutterFillerWeb;

		}

		/// <summary>
		/// Constructor for Truss Type detail preference manipulation.
		/// </summary>
		public HeelDetailProperties(TrussTypeHeelDetailSettings settings)
			: base(settings)
		{
			// Kicker and box gutter values are not taken from these settings and keep their field
			// initializers.
			endDetailType = settings.EndDetailType;
			offsetDistance = settings.OffsetDistance;
			offsetFrom = settings.OffsetFrom;
			ExtendVertical = settings.ExtendVertical;
			IncludeWeb = settings.IncludeWeb;
			NonEndVerticalHeelType = settings.NonEndVerticalHeelType;
			SliderLength = settings.SliderLength;
			ReductionDistance = settings.ReductionDistance;
			SliderMaterial = (settings.SliderMaterial == null) ? null : NonDesignMaterialSelection.NewInstance(settings.SliderMaterial);
			WedgeMaterial = (settings.WedgeMaterial == null) ? null : NonDesignMaterialSelection.NewInstance(settings.WedgeMaterial);
			legMethod = settings.LegMethod;
			useFourSidedWedge = settings.UseFourSidedWedge;

		}

		/// <summary>
		/// Same as the heel settings constructor above, plus the three kicker web values.
		/// </summary>
		public HeelDetailProperties(TrussTypeRafterHeelDetailSettings settings)
			: base(settings)
		{
			endDetailType = settings.EndDetailType;
			offsetDistance = settings.OffsetDistance;
			offsetFrom = settings.OffsetFrom;
			ExtendVertical = settings.ExtendVertical;
			IncludeWeb = settings.IncludeWeb;
			NonEndVerticalHeelType = settings.NonEndVerticalHeelType;
			SliderLength = settings.SliderLength;
			ReductionDistance = settings.ReductionDistance;
			SliderMaterial = (settings.SliderMaterial == null) ? null : NonDesignMaterialSelection.NewInstance(settings.SliderMaterial);
			WedgeMaterial = (settings.WedgeMaterial == null) ? null : NonDesignMaterialSelection.NewInstance(settings.WedgeMaterial);
			legMethod = settings.LegMethod;
			useFourSidedWedge = settings.UseFourSidedWedge;
			addKickerWeb = settings.AddKickerWeb;
			kickerOffset = settings.KickerWebOffset;
			kickerAngle = settings.KickerWebAngle;

		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// Returns this object as an IRoofTrussDetailProperty.
		/// </summary>
		/// <returns>This object as an IRoofTrussDetailProperty.</returns>
		public override IRoofTrussDetailProperty Copy()
		{
			// Goes through the copy constructor, so materials are duplicated rather than shared;
			// Clone returns the same result.
			return new HeelDetailProperties(this);
		}

		#region IRoofDetailProperties Members

		public HeelDetailTypes EndDetailType
		{
			get { return endDetailType; }
			set { endDetailType = value; }
		}

		public override bool IsCustomDetail
		{
			get
			{
				return (EndDetailType == HeelDetailTypes.Custom);
			}
		}

		public Boolean ExtendVertical
		{
			get { return extendVertical; }
			set { extendVertical = value; }
		}

		public Boolean IncludeWeb
		{
			get { return includeWeb; }
			set { includeWeb = value; }
		}

		public NonEndVerticalHeelTypes NonEndVerticalHeelType
		{
			get { return nonEndVerticalHeelType; }
			set { nonEndVerticalHeelType = value; }
		}

		public Single SliderLength
		{
			get { return sliderLength; }
			set { sliderLength = value; }
		}

		public Single OffsetDistance
		{
			get { return offsetDistance; }
			set { offsetDistance = value; }
		}

		public Single ReductionDistance
		{
			get { return reductionDistance; }
			set { reductionDistance = value; }
		}

		public OffsetFromDetailTypes OffsetFrom
		{
			get { return offsetFrom; }
			set { offsetFrom = value; }
		}

		public Boolean UseFourSidedWedge
		{
			get { return useFourSidedWedge; }
			set { useFourSidedWedge = value; }
		}

		public override bool IsLegDown
		{
			get
			{
				// Drives SameDetailProperties, which compares kicker settings only when both sides
				// are leg down.
				return (EndDetailType == HeelDetailTypes.LegDown);
			}
		}

		public override bool AllowsAutoLegDown
		{
			get
			{
				// Heel details always accept an automatic leg down, which SetLegDown then applies.
				return true;
			}
		}

		public override bool SetLegDown()
		{
			// Changing the style also changes which Uses* flags hold, so fields compared or shown
			// afterwards differ.
			EndDetailType = HeelDetailTypes.LegDown;
			return true;
		}

		public NonDesignMaterialSelection SliderMaterial
		{
			get
			{
				// Lazily creates a Fitting selection for the root organization and stores it, so
				// this getter changes the object on first read. Comparisons and
				// SelectedMemberMaterial therefore never see a null here.
				if (sliderMaterial == null)
				{
					sliderMaterial = NonDesignMaterialSelection.NewInstance(Daldaren.Materials.MaterialApplicationCategory.Fitting, Facilities.RootOrganization.Id);
				}
				return sliderMaterial;
			}
			set { sliderMaterial = value; }
		}

		public NonDesignMaterialSelection WedgeMaterial
		{
			get
			{
				if (wedgeMaterial == null)
				{
					// Same lazy default as SliderMaterial, created independently, so the two
					// fields do not share one instance.
					wedgeMaterial = NonDesignMaterialSelection.NewInstance(Daldaren.Materials.MaterialApplicationCategory.Fitting, Facilities.RootOrganization.Id);
				}
				return wedgeMaterial;
			}
			set { wedgeMaterial = value; }
		}

		public LegMethod LegMethod
		{
			get { return legMethod; }
			set { legMethod = value; }
		}

		public override Boolean UsesEndMemberMaterial
		{
			get 
			{
				// For an OffsetEndVertical style, the web material has to match the top chord material.
				// Leg down style also needs web and TC materials to match.
				return endDetailType == HeelDetailTypes.OffsetEndVertical ||
						endDetailType == HeelDetailTypes.LegDown;
			}
		}

		public Boolean AddKickerWeb
		{
			get { return addKickerWeb; }
			set { addKickerWeb = value; }
		}

		public Single KickerWebOffset
		{
			get { return kickerOffset; }
			set { kickerOffset = value; }
		}

		public Single KickerWebAngle
		{
			get { return kickerAngle; }
			set { kickerAngle = value; }
		}

		public Single BoxGutterWidth
		{
			get { return _boxGutterWidth; }
			set { _boxGutterWidth = value; }
		}

		public Single BoxGutterDepth
		{
			get { return _boxGutterDepth; }
			set { _boxGutterDepth = value; }
		}

		public Single ParapetHeight
		{
			get { return _parapetHeight; }
			set { _parapetHeight = value; }
		}

		public bool RunDiagonalWebThrough
		{
			get { return _runDiagonalWebThrough; }
			set { _runDiagonalWebThrough = value; }
		}

		public bool PlaceBoxGutterFillerWeb
		{
			get { return _placeBoxGutterFillerWeb; }
			set { _placeBoxGutterFillerWeb = value; }
		}

		#endregion IRoofDetailProperties Members

		/// <summary>
		/// The same condition is reported for every heel style, including Custom.
		/// </summary>
		public override LormeNix.ModeledTruss.CustomDetailCondition DetailConditionType
		{
			get
			{
				return LormeNix.ModeledTruss.CustomDetailCondition.HeelUnderTie;
			}
		}

		#endregion Properties

		#region Methods

		private protected override bool SameProperties(CustomizableDetailProperties other)
		{
			// Only another HeelDetailProperties can match; any other type returns false before the
			// base comparison runs.
			HeelDetailProperties endProperties = other as HeelDetailProperties;
			if (endProperties == null)
			{
				return false;
			}

			if (!base.SameProperties(endProperties))
			{
				return false;
			}

			// After this check both objects share a style. Each later field is compared only when
			// this object's Uses* flag says the style uses it.
			if (endDetailType != endProperties.endDetailType)
			{
				return false;
			}

			// UsesOffsetDist also depends on this object's ExtendVertical. Example: two
			// OffsetEndVertical details with ExtendVertical true and offsets 1.0 and 2.0 skip this
			// check; ExtendVertical itself is still compared below.
			if (UsesOffsetDist && !Units.EqualWithinTolerance(offsetDistance, endProperties.offsetDistance, Units.Type.Distance))
			{
				return false;
			}

			if (UsesOffsetDist && (offsetFrom != endProperties.offsetFrom))
			{
				return false;
			}

			if (UsesExtendVertical && (this.ExtendVertical != endProperties.ExtendVertical))
			{
				return false;
			}

			if (UsesIncludeWeb && (this.IncludeWeb != endProperties.IncludeWeb))
			{
				return false;
			}

			if (UsesNonEndVerticalHeelType && (this.NonEndVerticalHeelType != endProperties.NonEndVerticalHeelType))
			{
				return false;
			}

			// Distances use Units tolerance rather than exact equality, so tiny float differences
			// from unit conversion still match.
			if (UsesSliderLength && !Units.EqualWithinTolerance(this.SliderLength, endProperties.SliderLength, Units.Type.Distance))
			{
				return false;
			}

			// UsesReductionDistance is decided by this object's NonEndVerticalHeelType; a mismatch
			// in that type is caught above only when UsesNonEndVerticalHeelType holds.
			if (UsesReductionDistance && !Units.EqualWithinTolerance(this.ReductionDistance, endProperties.ReductionDistance, Units.Type.Distance))
			{
				return false;
			}

			// Both getters create defaults when unset, so an unset material is compared as the
			// default selection rather than as null.
			if (UsesSliderMaterial && (this.SliderMaterial != endProperties.SliderMaterial))
			{
				return false;
			}

			if (UsesWedgeMaterial && (this.WedgeMaterial != endProperties.WedgeMaterial))
			{
				return false;
			}

			// LegMethod is compared for every style, with no Uses* guard.
			if (legMethod != endProperties.legMethod)
			{
				return false;
			}

			if (UsesUseFourSidedWedge && (this.useFourSidedWedge != endProperties.useFourSidedWedge))
			{
				return false;
			}
			// Box gutter values are compared with exact float equality, not Units tolerance, and
			// only for the BoxGutterWithWeb style. Kicker settings are left to
			// SameDetailProperties.
			if (this.UseBoxGutterWithWebProperties)
			{
				if(this._boxGutterWidth != endProperties._boxGutterWidth || this._boxGutterDepth != endProperties._boxGutterDepth 
					|| this._parapetHeight != endProperties._parapetHeight || this._runDiagonalWebThrough != endProperties._runDiagonalWebThrough 
					|| this._placeBoxGutterFillerWeb != endProperties._placeBoxGutterFillerWeb)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns a copy of this object.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public override Object Clone()
		{
			return Copy();
		}

		/// <summary>
		/// Returns true if the specified property contains the same properties.
		/// </summary>
		/// <param name="obj">Property to test.</param>
		/// <returns>Returns true if the specified property contains the same properties.</returns>
		public override bool SameDetailProperties(Object obj)
		{
			// If the base comparison passes and obj is not a HeelDetailProperties, or either side
			// is not leg down, the result is true.
			if (!base.SameDetailProperties(obj))
				return false;

			HeelDetailProperties compareTo = obj as HeelDetailProperties;
			if ((compareTo != null) && (IsLegDown && compareTo.IsLegDown))
			{
				if (this.AddKickerWeb != compareTo.AddKickerWeb)
					return false;
				// Offset and angle matter only when a kicker web is added; two leg-down details
				// without kickers match whatever those values are.
				if (this.AddKickerWeb)
				{
					if (!Units.EqualWithinTolerance(this.KickerWebOffset, compareTo.KickerWebOffset, Units.Type.Distance))
						return false;
					if (!Units.EqualWithinTolerance(this.KickerWebAngle, compareTo.KickerWebAngle, Units.Type.Angle))
						return false;
				}
			}
			return true;
		}

		#region Serialization (2) 

		/// <summary>
		/// Used when deserializing. Data that lacks an offsetFrom entry gets BevelEnd, which
		/// differs from the BevelStart the public parameterless constructor chooses.
		/// </summary>
		private HeelDetailProperties(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			if (!info.Contains("offsetFrom"))
			{
				offsetFrom = OffsetFromDetailTypes.BevelEnd;
			}
		}

		/// <summary>
		/// Used to retrieve object data for serialization purposes.
		/// </summary>
		/// <param name="info">Property information to be serialized.</param>
		/// <param name="context">Streaming context to info.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Adds nothing beyond the base class, so everything written comes from the base
			// implementation.
			base.GetObjectData(info, context);
		}

		#endregion Serialization 

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
			// Each deserialized material is replaced by what NonDesignMaterialSelection.Intern
			// returns for it.
			sliderMaterial = NonDesignMaterialSelection.Intern(sliderMaterial);
			wedgeMaterial = NonDesignMaterialSelection.Intern(wedgeMaterial);
		}

		public override void UpdateMemberMaterialSelections(TrussTypeMaterialProperties materials, Boolean useLeftEndMaterials, Guid facilityId)
		{
			base.UpdateMemberMaterialSelections(materials, useLeftEndMaterials, facilityId);
		}

		public override NonDesignMaterialSelection SelectedMemberMaterial(LormeNix.EntityTypes.EntityTypeMember member)
		{
			// Slider and wedge members map to this detail's own materials; every other member
			// falls through to the base selection.
			if (member == LormeNix.EntityTypes.EntityTypeMember.BottomChordSlider ||
				member == LormeNix.EntityTypes.EntityTypeMember.TopChordSlider)
			{
				return SliderMaterial;
			}
			if (member == LormeNix.EntityTypes.EntityTypeMember.BottomChordWedge ||
				member == LormeNix.EntityTypes.EntityTypeMember.TopChordWedge)
			{
				return WedgeMaterial;
			}
			return base.SelectedMemberMaterial(member);
		}

		#region Roof Geometry Utility Methods (1) 

		/// <summary>
		/// Update the roof detail properties based on the
		/// values passed in
		/// </summary>
		/// <param name="overhangType">Type of the overhang</param>
		/// <param name="verticalOffset">The vertical offset</param>
		/// <param name="heelType">The heel reduction method</param>
		public void UpdateRoofDetailProperties(OverhangTypes overhangType, float verticalOffset, HeelReductionMethod heelType)
		{
			//Check for a heel type
			NonEndVerticalHeelType = NonEndVerticalHeelTypes.Standard;
			// Maps the reduction method onto the heel type; any other method keeps Standard, set
			// just above. Example: TaperCut sets TaperCut, which makes UsesReductionDistance true
			// unless the style is BoxGutterWithWeb.
			if (heelType == HeelReductionMethod.Birdsmouth)
			{
				NonEndVerticalHeelType = NonEndVerticalHeelTypes.Birdsmouth;
			}
			else if (heelType == HeelReductionMethod.ButterflyCut)
			{
				NonEndVerticalHeelType = NonEndVerticalHeelTypes.ButterflyCut;
			}
			else if (heelType == HeelReductionMethod.TaperCut)
			{
				NonEndVerticalHeelType = NonEndVerticalHeelTypes.TaperCut;
			}
		}

		#endregion Roof Geometry Utility Methods

		#region Legibility UI controls 

		/// <summary>
		/// The Uses* flags below decide which settings apply to the current style; SameProperties
		/// relies on them to skip settings the style ignores.
		/// </summary>
		public bool UsesExtendVertical
		{
			get
			{
				return (EndDetailType == HeelDetailTypes.OffsetEndVertical);
			}
		}

		public bool UsesIncludeWeb
		{
			get
			{
				return (EndDetailType == HeelDetailTypes.OffsetEndVertical);
			}
		}

		public bool UsesNonEndVerticalHeelType
		{
			get
			{
				// False for OffsetEndVertical, BoxGutterWithWeb, LegDown and Custom; every other
				// style uses the non-end-vertical heel type.
				return ((EndDetailType != HeelDetailTypes.OffsetEndVertical) && (EndDetailType != HeelDetailTypes.BoxGutterWithWeb)
					&& (EndDetailType != HeelDetailTypes.LegDown) && (EndDetailType != HeelDetailTypes.Custom));
			}
		}

		public bool UsesSliderLength
		{
			get
			{
				// Only the two partial slider styles take a length; the full slider styles use a
				// slider material but no length.
				return ((EndDetailType == HeelDetailTypes.PartialBCSlider) ||
					(EndDetailType == HeelDetailTypes.PartialTCSlider));
			}
		}

		public bool UsesReductionDistance
        {
			get
			{
				// Depends on the heel type as well as the style: TaperCut or ButterflyCut turn it
				// on, except under BoxGutterWithWeb.
				return ((NonEndVerticalHeelType == NonEndVerticalHeelTypes.TaperCut || NonEndVerticalHeelType == NonEndVerticalHeelTypes.ButterflyCut) 
					&& EndDetailType != HeelDetailTypes.BoxGutterWithWeb);
			}
		}

		public bool UsesSliderMaterial
		{
			get
			{
				// Covers all six slider styles, partial and full, top and bottom chord and web.
				return ((EndDetailType == HeelDetailTypes.PartialBCSlider) ||
						(EndDetailType == HeelDetailTypes.FullBCSlider) ||
						(EndDetailType == HeelDetailTypes.PartialTCSlider) ||
						(EndDetailType == HeelDetailTypes.FullTCSlider) ||
						(EndDetailType == HeelDetailTypes.FullTopWebSlider) ||
						(EndDetailType == HeelDetailTypes.FullBottomWebSlider));
			}
		}

		public bool UsesWedgeMaterial
		{
			get
			{
				return (EndDetailType == HeelDetailTypes.Wedge);
			}
		}

		public bool UsesUseFourSidedWedge
		{
			get
			{
				// Needs both the dplan configuration and a PitchChange or Wedge style; in any
				// other configuration the four-sided wedge setting is never compared.
				return (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.dplan) && ((EndDetailType == HeelDetailTypes.PitchChange) || (EndDetailType == HeelDetailTypes.Wedge)));
			}
		}

		public bool UsesOffsetDist
		{
			get
			{
				// The offset distance and offset origin matter only for OffsetEndVertical when the
				// vertical is not extended.
				return (EndDetailType == HeelDetailTypes.OffsetEndVertical && !ExtendVertical);
			}
		}

		public bool UseBoxGutterWithWebProperties
        {
			get
			{
				// Gates the exact-equality box gutter comparison at the end of SameProperties.
				return EndDetailType == HeelDetailTypes.BoxGutterWithWeb;
			}
        }

		#endregion

		#endregion Methods
	}
}
