/*
 * Holds the settings of one roof beam on top of the shared roof-solid settings: type, orientation,
 * alignment, vertical offset, fastener, service level, ceiling, fabrication and plane type, plus a
 * material that is created on first read. The copy constructor backs CreateCopy and ends by moving
 * the material to the category the helper deems applicable for beams. The serialization
 * constructor lets the base class read its data, and only when the "referenceBeamLine" key is
 * present does it read the older key layout and remap the stored bearing values. The display
 * methods wrap this object with the design results for the UI.
 */
using System;
using System.Runtime.Serialization;

using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Design.Solids;
using Daldaren.Shared.DesignInterface;
using Daldaren.Shared.Materials;
using static Daldaren.SuiteHelpers.Facilities;
using Daldaren.EntityType.BusinessEntities;

using Lormenix.Design;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	#region RoofBeamProperties

	///////////////////////////////////////////////////////////
	/// CLASS			: RoofBeamProperties
	/// 
	/// DESCRIPTION		: Specific class for roof beams
	///========================================================
	[Serializable]
	public class RoofBeamProperties : RoofSolidProperties
	{
		#region Constants and Enumerations
		//constants
		public enum RoofBeamAlignment
		{
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID245)]
			Center,
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID246)]
			MatchSlope
		}
		public enum RoofBeamOrientation
		{
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID247)]
			Plumb,
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID248)]
			Square
		}
		public enum RoofBeamOverhang
		{
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID8273)]
			Extend,
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID276)]
			None
		}

		/// <summary>
		/// Standard has a side effect: assigning it through BeamType also resets Alignment to
		/// Center.
		/// </summary>
		public enum RoofBeamType
		{
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID269)]
			Standard,
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID270)]
			Ridge,
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID271)]
			Hip,
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID272)]
			Valley,
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID273)]
			PlaneEdge,
			[LocDisplayNameAttribute(Daldaren.LocalizedStrings.Strings.ID.ID274)]
			GableEndBracing,
			// Part 088: a gable end bracing's ledger, a panel of the braces combined.
			CombinedPanel,
		}
		#endregion

		#region Fields and Properties
		/// <summary>
		/// Specifies the plane type the beam belongs to.
		/// </summary>
		private PlaneType planeType;
		public PlaneType PlaneType
		{
			set
			{
				this.planeType = value;
			}
			get
			{
				return this.planeType;
			}
		}

		private DesignMaterialSelection material;
		public override DesignMaterialSelection Material
		{
			get
			{
				if (this.material == null)
				{
					// Asia-Pacific beams that are not truss beams use the plain Beam category; all
					// others take whatever category the helper maps Beam to.
					MaterialApplicationCategory EffectiveMatAppCat = ((this.IsAsiaPacific) && (!this.IsTrussBeam)) ? MaterialApplicationCategory.Beam : GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.Beam);
					// Created once and cached, so later reads return the same selection; assigning
					// null through the setter makes the next read build a new default.
					this.material = DesignMaterialSelection.NewInstance(EffectiveMatAppCat,RootOrganization.Id);					
				}				
				return this.material;
			}
			set { this.material = value; }
		}

		private RoofBeamOrientation orientation;
		public RoofBeamOrientation Orientation
		{
			set
			{
				this.orientation = value;
			}
			get
			{
				return this.orientation;
			}
		}

		private RoofBeamAlignment alignment;
		public RoofBeamAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

				private float verticalOffset;
				public float VerticalOffset
				{
					set
					{
						this.verticalOffset = value;
					}
					get
					{
						return this.verticalOffset;
					}
				}

				private RoofBeamType beamType;
				public RoofBeamType BeamType
				{
					set
					{
						beamType = value;
						// Any assignment of Standard overwrites a previously set Alignment.
						// Callers that need a non-center alignment must set it after BeamType.
						if (beamType == RoofBeamType.Standard)
							this.Alignment = RoofBeamAlignment.Center;
					}
					get
					{
						return this.beamType;
					}
				}

		private PreferredFastener preferredFastener;
		public PreferredFastener PreferredFastener
		{
			set { preferredFastener = value; }
			get { return preferredFastener; }
		}

		private FastenerManufacturer preferredFastenerManufacturer;
		public FastenerManufacturer PreferredFastenerManufacturer
		{
			set { this.preferredFastenerManufacturer = value; }
			get { return this.preferredFastenerManufacturer; }
		}

		private ServiceLevel serviceLevel;
		public ServiceLevel ServiceLevel
		{
			set { this.serviceLevel = value; }
			get { return this.serviceLevel; }
		}

		private AppliedCeilings appliedCeiling;
		public AppliedCeilings AppliedCeiling
		{
			set { this.appliedCeiling = value; }
			get { return this.appliedCeiling; }
		}

		[NonSerialized]
		private static bool _memberAnalysisInfoApplicable = (GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.Beam)
												  == MaterialApplicationCategory.LsArchBm);

		public override bool IsMemberAnalysisInfoApplicable { get { return _memberAnalysisInfoApplicable; } }

		private FabricatedType _fabricationType;
		public FabricatedType FabricationType
		{
			get { return _fabricationType; }
			set { _fabricationType = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public RoofBeamProperties()
			: base()
		{
		}

		/// <summary>
		/// Protected copy constructor.
		/// </summary>
		/// <param name="src">Object to copy.</param>
		protected RoofBeamProperties(RoofBeamProperties src) : base(src)
		{
			if (src != null)
			{
				// BeamType is copied before Alignment so that the source's alignment replaces the
				// Center that a Standard type forces.
				this.BeamType = src.BeamType;
				this.Orientation = src.Orientation;
				this.VerticalOffset = src.verticalOffset;
				this.Alignment = src.Alignment;
				this.serviceLevel = src.serviceLevel;
				this.preferredFastener = src.preferredFastener;
				this.preferredFastenerManufacturer = src.preferredFastenerManufacturer;
				this.appliedCeiling = src.appliedCeiling;
				this.planeType = src.planeType;
				this._fabricationType = src.FabricationType;
				// Material is not copied in this constructor. Reading it here returns whatever the
				// base copy assigned, or else a freshly created default.
				if (this.Material.ApplicationCategory != GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.Beam))
				{
					// For Asia-Pacific non-truss beams, a material in a category other than the
					// applicable one is kept, which matches the Beam category that the getter uses
					// for them.
					if ((!IsAsiaPacific) || (IsTrussBeam))
					{
						// Builds a selection in the applicable category from the current one. A
						// beam copied from one in a different category is thus re-homed rather
						// than left as is.
						this.Material = DesignMaterialSelection.NewInstanceSubstituteCategory(GenericEntityPropertiesHelper.GetApplicableRoofSolidMemberMaterialAppCat(MaterialApplicationCategory.Beam), this.Material);
					}
				}
			}
		}
		#endregion

		public RoofAccessoryDirection DefaultRoofAccessoryOrientation
		{
			get
			{
				// Square only when the lower bearing is a beveled plate; every other bearing,
				// including none, gives Plumb.
				return this.LowerBearingDetail == LowerBearing.BeveledPlate ? RoofAccessoryDirection.Square : RoofAccessoryDirection.Plumb;
			}
		}

				#region Copy Constructor

		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		/// <param name="src">Object to copy.</param>
		/// <returns>The RoofBeamProperties copy.</returns>
		public override RoofSolidProperties CreateCopy()
		{
			// Goes through the protected copy constructor, so any field added to this class must
			// also be copied there to survive CreateCopy.
			return new RoofBeamProperties(this) as RoofSolidProperties;
		}
		#endregion
		public override DisplayRoofSolidProperties CreateDisplayProps(IDesignStatusResults results)
		{
			// Passes this object and the status results to the display wrapper. The wrapper, not
			// this class, decides what is shown.
			return new DisplayRoofBeamProperties(this, results) as DisplayRoofSolidProperties;
		}

		public override DisplayRoofSolidProperties CreateDisplayPropsForCompositeDisplay(IDesignStatusResults results)
		{
			return DisplayRoofBeamProperties.CreateForCompositeDisplay(this, results) as DisplayRoofSolidProperties;
		}

		#region Default Values
		/// <summary>
		/// Sets all member variables to their default values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			// Runs before the beam-specific defaults, so these assignments override anything the
			// base sets. planeType and preferredFastenerManufacturer are not touched here and keep
			// their current values.
			base.InitializeDefaultValues();
			this.BeamType = RoofBeamType.Standard;
			this.Alignment = RoofBeamAlignment.Center;
			this.Orientation = RoofBeamOrientation.Plumb;
			VerticalOffset = 0;
			this.preferredFastener = PreferredFastener.None;
			this.serviceLevel = ServiceLevel.None;
			this.appliedCeiling = AppliedCeilings.NoCeiling;
			this._fabricationType = FabricatedType.Unfabricated;
		}
		#endregion

		#region File Read/Write / Constructors
		/// <summary>
		/// Initialize object from serialized information.
		/// </summary>
		/// <param name="info">Serialized object data.</param>
		/// <param name="context">Serialization source context.</param>
		protected RoofBeamProperties(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Only the older layout is handled here. Without this key all data comes from the base
			// constructor and the fields of this class keep their initial values.
			if (info.Contains("referenceBeamLine"))
			{
				LoadLegacyProps(info);
			}
		}

		private void LoadLegacyProps(SerializationInfo info)
		{
			// These keys are read unconditionally, so a stream that has referenceBeamLine but
			// lacks any of them makes GetValue throw a SerializationException.
			this.HorizontalJustification = (BasicEdge)info.GetValue("BeamEdge_justification", typeof(BasicEdge));
			this.LeftEndCut = (RoofSolidProperties.EndCut)info.GetValue("leftCut", typeof(RoofSolidProperties.EndCut));
			this.RightEndCut = (RoofSolidProperties.EndCut)info.GetValue("rightCut", typeof(RoofSolidProperties.EndCut));
			this.LeftVerticalEndCut = (RoofSolidProperties.VerticalEndCut)info.GetValue("leftVerticalEndCut", typeof(RoofSolidProperties.VerticalEndCut));
			this.RightVerticalEndCut = (RoofSolidProperties.VerticalEndCut)info.GetValue("rightVerticalEndCut", typeof(RoofSolidProperties.VerticalEndCut));
			this.AllowLengthOverride = (bool)info.GetValue("allowLengthOverride", typeof(bool));
			this.LengthOverride = (float)info.GetValue("lengthOverride", typeof(float));
			this.Material = (DesignMaterialSelection)info.GetValue("_beamMaterialList", typeof(DesignMaterialSelection));
			this.LowerOverhangDetail = (RoofSolidProperties.LowerOverhang)info.GetValue("overhangDetail", typeof(RoofSolidProperties.LowerOverhang));
			this.UpperOverhangDetail = (RoofSolidProperties.UpperOverhang)info.GetValue("upperOverhangDetail", typeof(RoofSolidProperties.UpperOverhang));
			// Both enabled flags hang on this single key. When it is absent, they keep whatever
			// the base constructor set.
			if (info.Contains("upperOverhangDetailEnabled"))
			{
				this.UpperOverhangDetailEnabled = (bool)info.GetValue("upperOverhangDetailEnabled", typeof(bool));
				this.LowerOverhangDetailEnabled = (bool)info.GetValue("lowerOverhangDetailEnabled", typeof(bool));
			}
			this.LowerBearingDetail = (RoofSolidProperties.LowerBearing)info.GetValue("lowerBearing", typeof(RoofSolidProperties.LowerBearing));
			// Swaps the two values: a stored BeveledPlate becomes BirdsMouth and a stored
			// BirdsMouth becomes BeveledPlate. Other values pass through unchanged.
			if (this.LowerBearingDetail == RoofSolidProperties.LowerBearing.BeveledPlate)
				this.LowerBearingDetail = RoofSolidProperties.LowerBearing.BirdsMouth;
			else if (this.LowerBearingDetail == RoofSolidProperties.LowerBearing.BirdsMouth)
				this.LowerBearingDetail = RoofSolidProperties.LowerBearing.BeveledPlate;

			this.IntermediateBearingDetail = (RoofSolidProperties.IntermediateBearing)info.GetValue("intermediateBearing", typeof(RoofSolidProperties.IntermediateBearing));
			// A four-way rotation: BeveledPlate to BirdsMouth, None to BeveledPlate, Varies to
			// None, BirdsMouth to Varies. The else-if chain remaps a value at most once; separate
			// ifs would chain, for example BeveledPlate to BirdsMouth and then on to Varies.
			if (this.IntermediateBearingDetail == RoofSolidProperties.IntermediateBearing.BeveledPlate)
				this.IntermediateBearingDetail = RoofSolidProperties.IntermediateBearing.BirdsMouth;
			else if (this.IntermediateBearingDetail == RoofSolidProperties.IntermediateBearing.None)
				this.IntermediateBearingDetail = RoofSolidProperties.IntermediateBearing.BeveledPlate;
			else if (this.IntermediateBearingDetail == RoofSolidProperties.IntermediateBearing.Varies)
				this.IntermediateBearingDetail = RoofSolidProperties.IntermediateBearing.None;
			else if (this.IntermediateBearingDetail == RoofSolidProperties.IntermediateBearing.BirdsMouth)
				this.IntermediateBearingDetail = RoofSolidProperties.IntermediateBearing.Varies;

			this.UpperBearingDetail = (RoofSolidProperties.UpperBearing)info.GetValue("upperBearing", typeof(RoofSolidProperties.UpperBearing));
			// Same pattern for the upper bearing: BeveledPlate to BirdsMouth, Flush to
			// BeveledPlate, None to Flush, BirdsMouth to None. Any other value is kept.
			if (this.UpperBearingDetail == RoofSolidProperties.UpperBearing.BeveledPlate)
				this.UpperBearingDetail = RoofSolidProperties.UpperBearing.BirdsMouth;
			else if (this.UpperBearingDetail == RoofSolidProperties.UpperBearing.Flush)
				this.UpperBearingDetail = RoofSolidProperties.UpperBearing.BeveledPlate;
			else if (this.UpperBearingDetail == RoofSolidProperties.UpperBearing.None)
				this.UpperBearingDetail = RoofSolidProperties.UpperBearing.Flush;
			else if (this.UpperBearingDetail == RoofSolidProperties.UpperBearing.BirdsMouth)
				this.UpperBearingDetail = RoofSolidProperties.UpperBearing.None;

			// Alignment is read before BeamType, so a stored Standard type then forces Center and
			// replaces the stored alignment. Swapping these two lines would change how such beams
			// load.
			this.Alignment = (RoofBeamAlignment)info.GetValue("alignment", typeof(RoofBeamAlignment));
			this.BeamType = (RoofBeamType)info.GetValue("beamType", typeof(RoofBeamType));
			this.Orientation = (RoofBeamOrientation)info.GetValue("orientation", typeof(RoofBeamOrientation));
			this.VerticalOffset = (float)info.GetValue("verticalOffset", typeof(float));
			// The old reference line is kept in the Old_ property rather than turned into current
			// geometry here.
			this.Old_RefSeg = (LineSeg3D)info.GetValue("referenceBeamLine", typeof(LineSeg3D));

			// The first pair of end-cut lines is optional and read only as a pair. The presence of
			// the left key is taken to mean the right key exists too.
			if (info.Contains("leftEndCutLine"))
			{
				this.Old_LeftEndCutSeg = (LineSeg)info.GetValue("leftEndCutLine", typeof(LineSeg));
				this.Old_RightEndCutSeg = (LineSeg)info.GetValue("rightEndCutLine", typeof(LineSeg));
			}
			// The second pair is checked independently of the first, so a stream may carry either
			// pair, both or neither.
			if (info.Contains("leftEndCutLine2"))
			{
				this.Old_LeftEndCutSeg2 = (LineSeg)info.GetValue("leftEndCutLine2", typeof(LineSeg));
				this.Old_RightEndCutSeg2 = (LineSeg)info.GetValue("rightEndCutLine2", typeof(LineSeg));
			}
		}
		#endregion
	} //  end class RoofBeamProperties

	#endregion
} // end namespace
