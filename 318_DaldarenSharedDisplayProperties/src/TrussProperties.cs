/*
 * Holds the editable settings of one roof truss or rafter type and derives chord materials and
 * depths from them. The settings cover shape, end conditions, spacing, heights, end cuts,
 * stacked-chord and drop-top options, and member material choices. Several setters keep the
 * embedded TrussTypeDescription's build-type flags in step with ShapeStatus, EndCondition,
 * GableStatus and IsGirder, and others reset dependent values, so the order of assignments matters
 * in the copy constructor and in InitializeDefaultValues. Instances come from a default
 * constructor, a material-seeded constructor, a field-by-field copy constructor, or the
 * ISerializable constructor. That last one restores fields through SerializeHelper and then
 * upgrades older stored data by key checks and a stored version number, which GetObjectData stamps
 * before writing.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Behaviors;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Settings;

using Daldaren;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Truss;
using Daldaren.Utilities;
using static Daldaren.SuiteHelpers.Facilities;
using LormeNix.Infrastructure.Resources;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Units;
using LormeNix.Structural;
using LormeNix.Structural.Members;
using LormeNix.Common;
using Daldaren.Materials;
using Daldaren.Materials.Catalogs;
using Daldaren.Infill;
using Daldaren.MembershipSecurity;
using ID = Daldaren.LocalizedStrings.Strings.ID;
using GableType = Daldaren.Shared.DisplayProperties.Truss.GableType;

namespace Daldaren.Shared.DisplayProperties
{
	#region Properties_Truss


	/// <summary>
	/// The material-derived members below read TrussMemberMaterialProperties without checking it
	/// for null, so an instance built by the parameterless constructor needs that property set
	/// before they are used.
	/// </summary>
	[Serializable]
	public class TrussProperties : PropertiesBase, IPersist, ISerializable, ISettingDependency
	{
		/// <summary>
		/// Explicit values 0 to 2 keep stored rafter kinds stable; IsStacked and IsSpliced are read
		/// from this value rather than from separate flags.
		/// </summary>
		public enum RafterTypes
		{
			[LocDisplayName( ID.STR_SINGLE_PIECE_RAFTER )]
			SingleRafter = 0,
			[LocDisplayName( ID.STR_END_SPLICED_RAFTER )]
			SplicedRafter = 1,
			[LocDisplayName( ID.STR_STACKED_RAFTER )]
			StackedRafter = 2,
		};

		#region FieldsPrivate

		private bool isRafterEndLevel = false;
		private bool isFasciaRafter = false;
		/// <summary>
		/// Starts as an empty list; the copy constructor builds a new list but shares the Image
		/// objects it holds with the source.
		/// </summary>
		[NonSerialized]
		private List<Image> webPatternImageList = new List<Image>();

		[NonSerialized]
		private List<string> webPatternList = new List<string>();

		[NonSerialized]
		private string webPattern = String.Empty;

		// Element, product, and model information
		//
		private InfillProperties trussInfillProperties = null;

		/// <summary>
		/// Setting the RespectOutlookerSet property to true also forces DropTopState to No; this
		/// initializer alone does not touch the drop-top state.
		/// </summary>
		private bool respectOutlookerSet = true;

		/// <summary>
		/// Bottom-chord end flags, exposed as IsBCLeftEndSystemDefine and IsBCRightEndSystemDefine;
		/// IsTrussEndCutModified is true only when these and the two top-chord flags are all false.
		/// </summary>
		private bool isLeftEndSystemDefine = true;
		private bool isRightEndSystemDefine = true;
		private bool isTCLeftEndSystemDefine = true;
		private bool isTCRightEndSystemDefine = true;

		/// <summary>
		/// Becomes Advanced through UseAdvancedDropTop and goes back to No whenever
		/// RespectOutlookerSet is set to true.
		/// </summary>
		private LormeNix.ModeledTruss.RakingTopChordData.DropTopOptions dropTopState;
		/// <summary>
		/// Null until an advanced drop top is used; the copy constructor writes this field directly
		/// so that a null stays null instead of passing through the copying property setter.
		/// </summary>
		private SchemedDropTopProperties lastDisplayedAdvancedDropTopProperties = null;
		/// <summary>
		/// Null means no explicit choice: the OutlookerMaterialDepth getter then builds a default
		/// from the organization's outlooker material on every read without storing it.
		/// </summary>
		private MaterialDepth outlookerMaterialDepth = null;
		/// <summary>
		/// Overwritten with the outlooker material's Size whenever OutlookerMaterialDepth is set
		/// and the resulting material is not a custom node.
		/// </summary>
		private float dropTopDistance = 0.0f;

		/// <summary>
		/// Carries the build-type flags that ShapeStatus, EndCondition, GableStatus and IsGirder
		/// read and write; replacing it through TypeDescription also replaces those flags and
		/// EntityTypeID.
		/// </summary>
		private TrussTypeDescription typeDescription = new TrussTypeDescription();

		/// <summary>
		/// Per-end lists; SwapEnds exchanges them, and the copy constructor rebuilds each
		/// ModVariable through ModVariablesCopy.
		/// </summary>
		private List<ModVariable> modVariablesRight;
		private List<ModVariable> modVariablesLeft;

		/// <summary>
		/// A null path is turned into an empty string the first time the matching property getter
		/// reads it.
		/// </summary>
		private string tmodLeftEndFilePath = null;
		private string tmodRightEndFilePath = null;

		/// <summary>
		/// The initializers use Disabled, but InitializeDefaultValues sets both ends to
		/// ExteriorTopChord.
		/// </summary>
		private TrussStackedChord leftStackedTopChord = TrussStackedChord.Disabled;
		private TrussStackedChord rightStackedTopChord = TrussStackedChord.Disabled;
		/// <summary>
		/// Null until InitializeDefaultValues, the copy constructor or the StackedChordSegments
		/// getter creates a list.
		/// </summary>
		private List<StackedTopChordSegmentData> stackedChordSegments = null;
		/// <summary>
		/// Only honored for shapes that are not single-chord; for single-chord shapes the property
		/// reports false whatever this holds.
		/// </summary>
		private bool respectPiggyBackPlane = true;
		/// <summary>
		/// InitializeDefaultValues sets both heel offsets to 2 feet in internal units, measured
		/// horizontally to bearing height.
		/// </summary>
		private float leftHeelOffset;
		private float rightHeelOffset;
		private RoofMemberSpacingOrientation leftHeelOffsetOrientation;
		private RoofMemberSpacingOrientation rightHeelOffsetOrientation;
		private TrussStackedChordApplication leftStackedTopChordNotchingApplication = TrussStackedChordApplication.NotchFromInside;
		private TrussStackedChordApplication rightStackedTopChordNotchingApplication = TrussStackedChordApplication.NotchFromInside;
		/// <summary>
		/// Unit depends on configuration: InitializeDefaultValues uses 10 degrees under
		/// TrussPlantCAD and an eighth inch otherwise.
		/// </summary>
		private float leftStackedTopChordNotchingTolerance;
		private float rightStackedTopChordNotchingTolerance;
		/// <summary>
		/// Both default to 4 feet in internal units; left and right are not exchanged by SwapEnds.
		/// </summary>
		private float rightHeelOffsetToFurthestInfillLine;
		private float leftHeelOffsetToFurthestInfillLine;
		private bool fixHeelHeight = true;

		/// <summary>
		/// After InitializeDefaultValues both auto-stub flags are false under the TrussPlantCAD
		/// configuration and true in any other.
		/// </summary>
		private bool useAutoStubLogic;
		[NonSerialized]
		private bool isAutoStubPossible;
		
		/// <summary>
		/// Setting IsTrussTypeUserModified to true also sets isEndTypeStatusUserModified; setting
		/// it to false leaves that flag alone.
		/// </summary>
		private bool isGirderStatusUserModified = false;
		private bool isGableStatusUserModified = false;
		private bool isEndTypeStatusUserModified = false;
		private bool _isShapeStatusUserModified = false;

		/// <summary>
		/// Marked NonSerialized but still carried over by the copy constructor, which assigns both
		/// flags from the source.
		/// </summary>
		[NonSerialized]
		private bool userJustChangedGirderStatus = false;
		[NonSerialized]
		private bool userJustChangedGableStatus = false;

		private bool isTrussTypeUserModified = false;

		private ShapeClass shapeStatus = ShapeClass.Standard;			// default standard truss
		private bool labelConsolidated = false;							// this gets newly inserted label ready to auto-place
		private LabelLocation preferredLabelLocation = LabelLocation.SystemDefined;

		/// <summary>
		/// Null unless set; the copy constructor builds a new ParapetAttachmentInfo only when the
		/// source has one.
		/// </summary>
		private ParapetAttachmentInfo _parapetInfo = null;

		private bool useEntityHeight = false;							// if true then use the edit field, otherwise calc'ed from adjacent objects
		private float bottomHeight;										// in feet at intersection of BC	   webbing
		private float trussDepth;										// in feet at intersection of BC,TC,   webbing
		/// <summary>
		/// Added to bottomHeight by the BottomChordHeight getter but not by its setter.
		/// </summary>
		private float heightOffset = 0;

		private TrussEdgeDefinition eEdge = TrussEdgeDefinition.None;
		private float fSetBack;
		private float fSetDown;
		private bool setDownIsVertical;

		/* new fields for truss end cut defaults */
		public enum TrussEndCut
		{
			/// <summary>
			/// Undefined is -1, outside the 0-based cuts; Bevel below shares SingleBevel's value 2,
			/// so the two compare equal and parsing either name yields the same cut.
			/// </summary>
			[LocDisplayName( ID.STR_NA )]
			Undefined = -1,
			[LocDisplayName( ID.String5593 )]
			Square = 0,
			[LocDisplayName( ID.String5594 )]
			DoubleBevel = 1,
			[LocDisplayName( ID.String5595 )]
			SingleBevel = 2,
			[LocDisplayName( ID.String5596 )]
			Scruffy = 3,
			// The roof truss's (part 202) cuts of a chord end: plumb (vertical), level (horizontal),
			// and cut at 45 or 50 degrees.
			Vertical = 4,
			Level = 5,
			CutAt45 = 6,
			CutAt50 = 7,
			// Read by part 202 under this name.
			Bevel = SingleBevel,
		}

		/// <summary>
		/// InitializeDefaultValues sets both extension ends to SingleBevel with the
		/// DoNotConsiderPly beveling method.
		/// </summary>
		private TrussEndCut leftExtensionEndType;
		private TrussEndCut rightExtensionEndType;
		private CaliforniaExtensionBevelingMethods extensionMethod;

		//Setdowns
		private SetdownInfo.ChordExtension chordEndType;
		private SetdownType typeSetdown;

		//Stepped Setdowns
		private bool stepped;
		/// <summary>
		/// Defaults come from DefaultSteppedInterval (3) and DefaultSteppedStartPosition (1).
		/// </summary>
		private int steppedInterval;
		private int steppedStartPosition;
		private OverframeType hipInfillOverframeType = OverframeType.Overframed;

		//Rafter trusses
		private float rafterThickness;
		private RafterTypes rafterType = RafterTypes.SingleRafter;

		/// <summary>
		/// Derived only from RafterType; there is no separate stored flag.
		/// </summary>
		[Browsable( false )]
		public bool IsStacked
		{
			get { return rafterType == RafterTypes.StackedRafter; }
		}

		[Browsable( false )]
		public bool IsSpliced
		{
			get { return rafterType == RafterTypes.SplicedRafter; }
		}

		/// <summary>
		/// The Ply setter ignores values below 1; the field itself starts at 0 until
		/// InitializeDefaultValues sets it to 1.
		/// </summary>
		private int numply;
		private DisplayTrussProperties.EndConditionType endCondition = DisplayTrussProperties.EndConditionType.Closed;
		private float spacing;								// spacing to next truss
		/// <summary>
		/// Both spacings default to 2 feet in internal units, and the first-member spacing is off
		/// until UseFirstMemberSpacing is set.
		/// </summary>
		private float firstMemberSpacing;
		private bool useFirstMemberSpacing = false;

		/// <summary>
		/// Left and right ripped-tail values are exchanged by SwapEnds; both depths to match
		/// default to a quarter inch.
		/// </summary>
		private bool isLeftRippedTail = false;
		private float leftDepthToMatch = 0.0f;
		private bool isRightRippedTail = false;
		private float rightDepthToMatch = 0.0f;

		/// <summary>
		/// Bottom-chord end cuts, exposed as BCLeftSpanType and BCRightSpanType; older stored data
		/// without top-chord keys seeds the top-chord cuts from these.
		/// </summary>
		private TrussEndCut leftSpanType;
		private TrussEndCut rightSpanType;

		private TrussEndCut tcLeftSpanType;
		private TrussEndCut tcRightSpanType;

		//Rafter Design Tab
		private TrussDetailOnly doDetailOnly = TrussDetailOnly.DesignFlag_None;

		public enum TrussDetailOnly
		{
			DesignFlag_None = 0,
			DesignFlag_Full,
			DesignFlag_Undefined            // filled if don't know or don't care
		}

		/// <summary>
		/// Plain integers defaulting to 0; nothing here limits their range.
		/// </summary>
		private int iTCFixity = 0;
		private int iBCFixity = 0;
		private int iWBFixity = 0;
		private int iWWFixity = 0;
		private int iCTFixity = 0;     // center tie fixity

		/// <summary>
		/// The property setter keeps this at or above BottomChordTributaryWidthMin; the default is
		/// 24 inches.
		/// </summary>
		private float bottomChordTributaryWidth;

		/// <summary>
		/// Both start at -1 and InitializeDefaultValues leaves them there; only the
		/// material-properties constructor sets them to the eave minimum.
		/// </summary>
		private float userDefinedDistanceToOverhang = -1f;
		private float systemCalculatedDistanceToOverhang = -1f;

		/// <summary>
		/// Defaults to a quarter inch in internal units.
		/// </summary>
		private float buttCut;

		private bool bevelBC = false;
		private bool bevelTC = false;
		private float bevelOffset = 0.0f;

		/// <summary>
		/// When ripTC or ripBC is set, the rip depth is subtracted from the chord material depth in
		/// TopChordDepth or BottomChordDepth.
		/// </summary>
		private bool ripTC = false;
		private float ripTCDepth = 0.0f;

		private bool ripBC = false;
		private float ripBCDepth = 0.0f;

		private bool holes = false;

		//CutToDecking
		private DisplayTrussProperties.CutToDeckingType cutToDecking;
		/// <summary>
		/// Defaults to 0.4375 inch (7/16) with CutToDecking set to Auto.
		/// </summary>
		private float deckingThickness;

		/// <summary>
		/// Reference types; the copy constructor shares these instances with its source instead of
		/// cloning them.
		/// </summary>
		private FPoint setbackOrigin = null;
		private LineEq setbackMeasureAlongLine = null;
		private float userSpecifiedSetback;

		// Dimension/Position/ Size
		//
		private CeilingType roofCeilingSupportType;

		/// <summary>
		/// Exposure flags are copied field by field and are not exchanged by SwapEnds.
		/// </summary>
		private bool leftEndVerticalExposed = false;

		private bool rightEndVerticalExposed = false;

		private bool leftCantileverExposed = false;

		private bool rightCantileverExposed = false;

		private bool leftPorchExposed = false;

		private bool rightPorchExposed = false;

		/// <summary>
		/// Defaults to 8.25 feet in internal units.
		/// </summary>
		private float heightFlatCeiling = 0.0f;

		/// <summary>
		/// Defaults to 0.29166666 feet, which is 3.5 inches.
		/// </summary>
		private float tailMaterialSize = 0.0f;

		public enum TailEnd
		{
			Left,
			Right,
			Both
		}

		/// <summary>
		/// Defaults to Both in InitializeDefaultValues.
		/// </summary>
		private TailEnd tailBearingEnd;

		// Member material properties - holds data from TrussMemberMaterialsPanel
		//
		private TrussTypeMaterialProperties trussMemberMaterialProperties = null;

		// Rafter Tab Options
		private LoadSupportType rafterDesignType;

		//Applies only to Trusses
		private FabricatedType trussFabrication;

		//Applies to Trusses and Studs
		private DesignableEntityStatus setForDesignState;

		//Applies only to Trusses
		private bool _isGrounded = false;

		//Applies only to Trusses
		private bool _designByOthers = false;



		//Applivalble only HalfTruss
		private HalfProfileClassification _halfProfileClass;

		//for pigback cap trusses
		private PiggybackCapTrussOffsetType piggybackCapTrussOffset = PiggybackCapTrussOffsetType.Default;

		/// <summary>
		/// Defaults to 0 with the Default offset type.
		/// </summary>
		private float piggybackCapTrussTCExtension = 0;

		//Gable End Bracing Tab Options
		private GableEndBracingProperties gableEndBracingProperties = null;

		/// <summary>
		/// Ordered so a &lt; comparison against the stored value picks the upgrade steps older data
		/// still needs; Current must name the newest member so GetObjectData stamps it.
		/// </summary>
		private enum SerializedVersion : byte
		{
			Fixup_Structural_And_FabricationType = 1,
			Fixup_SetForDesignState_ForNonStructural = 2,
			AddedDropTopCommand = 3,
			Current = AddedDropTopCommand
		}

		/// <summary>
		/// Compared against SerializedVersion after DataIn has run; a value of zero is below every
		/// named version, so every version-gated fixup runs for it.
		/// </summary>
		private SerializedVersion fileSerializedVersion;

		#endregion  //FieldsPrivate

		#region Constructor

		/// <summary>
		/// Leaves TrussMemberMaterialProperties null and both overhang distances at -1.
		/// </summary>
		public TrussProperties()
		{
			InitializeDefaultValues();
		}

		/// <summary>
		/// Keeps a copy made through NewInstance rather than the caller's object, and starts both
		/// overhang distances at the eave minimum.
		/// </summary>
		public TrussProperties( TrussTypeMaterialProperties materialProps )
		{
			InitializeDefaultValues();
			this.trussMemberMaterialProperties = TrussTypeMaterialProperties.NewInstance( materialProps );

			systemCalculatedDistanceToOverhang = DefaultConstants.RoofTrusses.TrussDistanceToEaveMin;
			userDefinedDistanceToOverhang = DefaultConstants.RoofTrusses.TrussDistanceToEaveMin;
		}

		/// <summary>
		/// Copies through the property setters, so their side effects run in this order:
		/// ShapeStatus and EndCondition come after GableStatus and IsGirder, so the closure and
		/// rafter flags they OR in are added last. RespectPiggyBackPlane follows ShapeStatus so the
		/// single-chord rule sees the new shape. InitializeDefaultValues is not called, so anything
		/// not copied keeps its field initializer.
		/// </summary>
		public TrussProperties( TrussProperties p )
		{

			// Created first because later setters in this constructor write build-type flags into
			// it.
			this.typeDescription = new TrussTypeDescription( p.TypeDescription );
			this.trussMemberMaterialProperties = TrussTypeMaterialProperties.NewInstance( p.TrussMemberMaterialProperties );
			ModVariablesRight = ModVariablesCopy( p.ModVariablesRight );
			ModVariablesLeft = ModVariablesCopy( p.ModVariablesLeft );
			IsGirderStatusUserModified = p.IsGirderStatusUserModified;
			IsGableStatusUserModified = p.IsGableStatusUserModified;
			IsTrussTypeUserModified = p.IsTrussTypeUserModified;
			// Copied after IsTrussTypeUserModified, whose true value also sets this flag, so the
			// source's own value is what remains.
			IsEndTypeStatusUserModified = p.IsEndTypeStatusUserModified;
			IsShapeStatusUserModified = p.IsShapeStatusUserModified;

			GableStatus = p.GableStatus;
			IsGirder = p.IsGirder;
			ShapeStatus = p.ShapeStatus;
			EndCondition = p.EndCondition;
			UseEntityHeight = p.UseEntityHeight;
			Edge = p.Edge;
			SetBack = p.SetBack;
			SetDownIsVertical = p.SetDownIsVertical;
			SetDown = p.SetDown;

			DoDetailOnly = p.DoDetailOnly;

			BCLeftSpanType = p.BCLeftSpanType;
			BCRightSpanType = p.BCRightSpanType;

			TCLeftSpanType = p.TCLeftSpanType;
			TCRightSpanType = p.TCRightSpanType;

			// Goes through the setter, which ignores values below 1.
			Ply = p.Ply;

			//Drop Top
			this.lastDisplayedAdvancedDropTopProperties = p.LastUsedAdvancedDropTopProperties == null ? null : new SchemedDropTopProperties( p.LastUsedAdvancedDropTopProperties );
			// The source getter never returns null, since it builds a default when unset, so this
			// always copies; the setter then derives DropTopDistance from that material unless it
			// is a custom node.
			this.OutlookerMaterialDepth = p.OutlookerMaterialDepth == null ? null : new MaterialDepth( p.OutlookerMaterialDepth );
			// Copied after the outlooker material so the source's distance replaces the one the
			// setter just derived.
			this.DropTopDistance = p.DropTopDistance;

			UseAutoStubLogic = p.UseAutoStubLogic;
			// Copied even though the field is NonSerialized.
			IsAutoStubPossible = p.IsAutoStubPossible;
			Spacing = p.Spacing;

			ButtCut = p.ButtCut;
			BevelBC = p.BevelBC;
			BevelTC = p.BevelTC;
			BevelOffset = p.BevelOffset;

			CutToDecking = p.CutToDecking;
			DeckingThickness = p.DeckingThickness;
			TCFixity = p.TCFixity;
			BCFixity = p.BCFixity;
			WBFixity = p.WBFixity;
			WWFixity = p.WWFixity;
			CTFixity = p.CTFixity;
			// Copies the raw field, because reading BottomChordHeight already includes the offset
			// copied next and would add it twice.
			this.bottomHeight = p.bottomHeight;
			TrussDepth = p.TrussDepth;
			HeightOffset = p.HeightOffset;
			BottomChordTributaryWidth = p.BottomChordTributaryWidth;

			HeightFlatCeiling = p.HeightFlatCeiling;
			TailMaterialSize = p.TailMaterialSize;
			TailBearingEnd = p.TailBearingEnd;

			LabelConsolidated = p.LabelConsolidated;
			PreferredLabelLocation = p.PreferredLabelLocation;

			RespectPiggyBackPlane = p.RespectPiggyBackPlane;
			RafterType = p.RafterType;

			IsBCLeftEndSystemDefine = p.IsBCLeftEndSystemDefine;
			IsBCRightEndSystemDefine = p.IsBCRightEndSystemDefine;

			IsTCLeftEndSystemDefine = p.IsTCLeftEndSystemDefine;
			IsTCRightEndSystemDefine = p.IsTCRightEndSystemDefine;

			FirstMemberSpacing = p.FirstMemberSpacing;
			UseFirstMemberSpacing = p.UseFirstMemberSpacing;

			// Written directly to the fields, so the -1 starting values of a source built by the
			// parameterless constructor carry over unchanged.
			this.userDefinedDistanceToOverhang = p.userDefinedDistanceToOverhang;
			this.systemCalculatedDistanceToOverhang = p.systemCalculatedDistanceToOverhang;

			this.leftEndVerticalExposed = p.leftEndVerticalExposed;
			this.rightEndVerticalExposed = p.rightEndVerticalExposed;
			this.leftCantileverExposed = p.leftCantileverExposed;
			this.rightCantileverExposed = p.rightCantileverExposed;
			this.leftPorchExposed = p.leftPorchExposed;
			this.rightPorchExposed = p.rightPorchExposed;

			//Applies only to Rafters & Dimensions Layout
			this.TrussFabrication = p.TrussFabrication;
			this.userJustChangedGableStatus = p.userJustChangedGableStatus;
			this.userJustChangedGirderStatus = p.userJustChangedGirderStatus;

			// The setback origin and measuring line are shared by reference with the source.
			UserSpecifiedSetback = p.UserSpecifiedSetback;
			SetbackOrigin = p.SetbackOrigin;
			SetbackMeasureAlongLine = p.SetbackMeasureAlongLine;

			// Always a new list, empty when the source has none, with each segment copied through
			// its own constructor.
			this.stackedChordSegments = new List<StackedTopChordSegmentData>();
			if( p.stackedChordSegments != null )
			{
				foreach( StackedTopChordSegmentData segData in p.stackedChordSegments )
				{
					this.stackedChordSegments.Add( new StackedTopChordSegmentData( segData ) );
				}
			}

			this.leftStackedTopChord = p.leftStackedTopChord;
			this.leftStackedTopChordNotchingApplication = p.leftStackedTopChordNotchingApplication;
			this.leftStackedTopChordNotchingTolerance = p.leftStackedTopChordNotchingTolerance;

			this.rightStackedTopChord = p.rightStackedTopChord;
			this.rightStackedTopChordNotchingApplication = p.rightStackedTopChordNotchingApplication;
			this.rightStackedTopChordNotchingTolerance = p.rightStackedTopChordNotchingTolerance;

			this.leftHeelOffset = p.leftHeelOffset;
			this.rightHeelOffset = p.rightHeelOffset;
			LeftHeelOffsetToFurthestInfillLine = p.LeftHeelOffsetToFurthestInfillLine;
			RightHeelOffsetToFurthestInfillLine = p.RightHeelOffsetToFurthestInfillLine;

			// A true value here resets DropTopState to Standard, so the source's state is copied
			// after it.
			RespectOutlookerSet = p.RespectOutlookerSet;
			this.DropTopState = p.DropTopState;

			this.leftHeelOffsetOrientation = p.leftHeelOffsetOrientation;
			this.rightHeelOffsetOrientation = p.rightHeelOffsetOrientation;

			this.RoofCeilingSupportType = p.RoofCeilingSupportType;
			LeftExtensionEndType = p.LeftExtensionEndType;
			RightExtensionEndType = p.RightExtensionEndType;
			ExtensionMethod = p.ExtensionMethod;
			ChordEndType = p.ChordEndType;

			//Setdowns
			TypeSetdown = p.TypeSetdown;

			//Stepped Setdowns
			Stepped = p.Stepped;
			SteppedInterval = p.SteppedInterval;
			SteppedStartPosition = p.SteppedStartPosition;
			HipInfillOverframeType = p.HipInfillOverframeType;

			RafterThickness = p.RafterThickness;
			RafterDesignType = p.RafterDesignType;
			FixHeelHeight = p.FixHeelHeight;

			// Read through the getters, which turn a null path into an empty string on the source
			// as well.
			TModRightEndFilePath = p.TModRightEndFilePath;
			TModLeftEndFilePath = p.TModLeftEndFilePath;
			webPattern = p.webPattern;

			SetForDesignState = p.SetForDesignState;
			IsStructural = p.IsStructural;

			IsGrounded = p.IsGrounded;
			DesignByOthers = p.DesignByOthers;
			// New lists that hold the same strings and Image objects as the source.
			if( p.webPatternList != null )
				this.webPatternList = new List<String>( p.webPatternList );
			if( p.webPatternImageList != null )
				this.webPatternImageList = new List<Image>( p.webPatternImageList );

			// Stays null when the source has none; otherwise a new InfillProperties is built from
			// the source's.
			if( p.TrussInfillProperties != null )
				this.TrussInfillProperties = new InfillProperties( p.TrussInfillProperties );

			this.gableEndBracingProperties = new GableEndBracingProperties( p.gableEndBracingProperties );

			this.isLeftRippedTail = p.isLeftRippedTail;
			this.isRightRippedTail = p.isRightRippedTail;

			this.leftDepthToMatch = p.leftDepthToMatch;
			this.rightDepthToMatch = p.rightDepthToMatch;

			isRafterEndLevel = p.isRafterEndLevel;
			this.isFasciaRafter = p.IsFasciaRafter;

			this.RipTC = p.RipTC;
			this.RipTCDepth = p.RipTCDepth;
			this.RipBC = p.RipBC;
			this.RipBCDepth = p.RipBCDepth;
			this.Holes = p.Holes;

			this.PiggybackCapTrussOffset = p.PiggybackCapTrussOffset;
			this.PiggybackCapTrussTCExtension = p.PiggybackCapTrussTCExtension;
			this.HalfProfileClass = p.HalfProfileClass;

			if( p.ParapetInfo != null )
				this.ParapetInfo = new ParapetAttachmentInfo( p.ParapetInfo );
		}

		/// <summary>
		/// Null stays null rather than becoming an empty list, and each ModVariable is rebuilt
		/// through its copy constructor, so edits to the copy's items do not reach the source's
		/// items.
		/// </summary>
		private static List<ModVariable> ModVariablesCopy( List<ModVariable> mvs )
		{
			if( mvs == null )
			{
				return null;
			}

			List<ModVariable> copy = new List<ModVariable>();

			foreach( ModVariable mv in mvs )
			{
				copy.Add( new ModVariable( mv ) );
			}

			return copy;
		}

		#endregion Constructor

		#region Properties


		[Browsable( false )]
		public bool IsRafterEndLevel
		{
			get
			{
				return isRafterEndLevel;
			}
			set
			{
				isRafterEndLevel = value;
			}
		}

		[Browsable(false)]
		public bool IsFasciaRafter
		{
			get { return isFasciaRafter;}
			set { isFasciaRafter = value;}
		}

		public List<Image> WebPatternImageList
		{
			get
			{
				return webPatternImageList;
			}
			set
			{
				webPatternImageList = value;
			}
		}

		public List<string> WebPatternList
		{
			get
			{
				return webPatternList;
			}
			set
			{
				webPatternList = value;
			}
		}

		public string WebPattern
		{
			get
			{
				return webPattern;
			}
			set
			{
				webPattern = value;
			}
		}

		[Browsable( false )]
		public InfillProperties TrussInfillProperties
		{
			get
			{
				return trussInfillProperties;
			}
			set
			{
				trussInfillProperties = value;
			}
		}

		/// <summary>
		/// Turning this on also sets DropTopState to No; turning it off leaves the drop-top state
		/// as it was.
		/// </summary>
		public bool RespectOutlookerSet
		{
			get
			{
				return respectOutlookerSet;
			}
			set
			{
				respectOutlookerSet = value;

				if( value == true )
				{
					DropTopState = DropTopOptions.No;
				}
			}
		}

		public List<ModVariable> ModVariablesRight
		{
			get
			{
				return modVariablesRight;
			}
			set
			{
				modVariablesRight = value;
			}
		}

		public List<ModVariable> ModVariablesLeft
		{
			get
			{
				return modVariablesLeft;
			}
			set
			{
				modVariablesLeft = value;
			}
		}

		/// <summary>
		/// Null is replaced by an empty string and kept, so this never returns null.
		/// </summary>
		public string TModLeftEndFilePath
		{
			get
			{
				if( tmodLeftEndFilePath == null )
				{
					tmodLeftEndFilePath = string.Empty;
				}
				return tmodLeftEndFilePath;
			}
			set
			{
				tmodLeftEndFilePath = value;
			}
		}

		public string TModRightEndFilePath
		{
			get
			{
				if( tmodRightEndFilePath == null )
				{
					tmodRightEndFilePath = string.Empty;
				}
				return tmodRightEndFilePath;
			}
			set
			{
				tmodRightEndFilePath = value;
			}
		}

		/// <summary>
		/// Creates and keeps an empty list on first read when the field is null, so callers always
		/// get a list to add to.
		/// </summary>
		public List<StackedTopChordSegmentData> StackedChordSegments
		{
			get
			{
				if( object.Equals(stackedChordSegments, null) )
				{
					stackedChordSegments = new List<StackedTopChordSegmentData>();
				}
				return this.stackedChordSegments;
			}
			set
			{
				this.stackedChordSegments = value;
			}
		}

		public DropTopOptions DropTopState
		{
			get
			{
				return dropTopState;
			}
			set
			{
				dropTopState = value;
			}
		}

		/// <summary>
		/// Stores a copy of the given properties, which the property setter copies once more, and
		/// switches DropTopState to Advanced; a later true RespectOutlookerSet drops the state back
		/// to No.
		/// </summary>
		public void UseAdvancedDropTop( SchemedDropTopProperties advDropTopProps )
		{
			this.LastUsedAdvancedDropTopProperties = new SchemedDropTopProperties( advDropTopProps );
			DropTopState = DropTopOptions.Advanced;
		}

		/* NOTE: LastDisplayedAdvancedDropTopProperties is only set WHEN it is last used */
		public SchemedDropTopProperties LastUsedAdvancedDropTopProperties
		{
			get
			{
				return lastDisplayedAdvancedDropTopProperties;
			}
			// Stores a new SchemedDropTopProperties built from the value, so the caller's instance
			// is not kept.
			set
			{
				lastDisplayedAdvancedDropTopProperties = new SchemedDropTopProperties( value );
			}
		}

		/// <summary>
		/// With no stored material the getter builds a new MaterialDepth from the root
		/// organization's non-design outlooker selection on each read and does not store it. The
		/// setter then reads that getter, so assigning null still updates DropTopDistance from the
		/// default.
		/// </summary>
		public MaterialDepth OutlookerMaterialDepth
		{
			get
			{
				/*  When initial property, it should be null. */
				if( outlookerMaterialDepth == null )
				{
					Guid orgId = RootOrganization.Id;
					NonDesignMaterialSelection matSelection = NonDesignMaterialSelection.NewInstance( MaterialApplicationCategory.RoofMembers_OutlookersRoofOverhang, orgId );
					return new MaterialDepth( matSelection.SelectedInstanceMaterial );
				}
				return outlookerMaterialDepth;
			}
			set
			{
				outlookerMaterialDepth = value;

				/*  We should update Drop Top Distance after changing Outlooker material. */
				if( OutlookerMaterialDepth != null && !OutlookerMaterialDepth.IsCustomNode )
				{
					// Example: a non-custom outlooker of Size s sets DropTopDistance to s,
					// replacing any distance set earlier; a custom node leaves the distance
					// unchanged.
					DropTopDistance = OutlookerMaterialDepth.Size;
				}
			}
		}

		public float DropTopDistance
		{
			get
			{
				return dropTopDistance;
			}
			set
			{
				dropTopDistance = value;
			}
		}

		public TrussStackedChord LeftStackedTopChord
		{
			get
			{
				return this.leftStackedTopChord;
			}
			set
			{
				this.leftStackedTopChord = value;
			}
		}

		public TrussStackedChord RightStackedTopChord
		{
			get
			{
				return this.rightStackedTopChord;
			}
			set
			{
				this.rightStackedTopChord = value;
			}
		}

		public float LeftHeelOffset
		{
			get
			{
				return this.leftHeelOffset;
			}
			set
			{
				this.leftHeelOffset = value;
			}
		}

		public float RightHeelOffset
		{
			get
			{
				return this.rightHeelOffset;
			}
			set
			{
				this.rightHeelOffset = value;
			}
		}

		public RoofMemberSpacingOrientation LeftHeelOffsetOrientation
		{
			get
			{
				return this.leftHeelOffsetOrientation;
			}
			set
			{
				this.leftHeelOffsetOrientation = value;
			}
		}

		public RoofMemberSpacingOrientation RightHeelOffsetOrientation
		{
			get
			{
				return this.rightHeelOffsetOrientation;
			}
			set
			{
				this.rightHeelOffsetOrientation = value;
			}
		}

		public TrussStackedChordApplication LeftStackedTopChordNotchingApplication
		{
			get
			{
				return this.leftStackedTopChordNotchingApplication;
			}
			set
			{
				this.leftStackedTopChordNotchingApplication = value;
			}
		}

		public TrussStackedChordApplication RightStackedTopChordNotchingApplication
		{
			get
			{
				return this.rightStackedTopChordNotchingApplication;
			}
			set
			{
				this.rightStackedTopChordNotchingApplication = value;
			}
		}

		public float LeftStackedTopChordNotchingTolerance
		{
			get
			{
				return this.leftStackedTopChordNotchingTolerance;
			}
			set
			{
				this.leftStackedTopChordNotchingTolerance = value;
			}
		}

		public float RightStackedTopChordNotchingTolerance
		{
			get
			{
				return this.rightStackedTopChordNotchingTolerance;
			}
			set
			{
				this.rightStackedTopChordNotchingTolerance = value;
			}
		}

		public float RightHeelOffsetToFurthestInfillLine
		{
			get { return rightHeelOffsetToFurthestInfillLine; }
			set { rightHeelOffsetToFurthestInfillLine = value; }
		}

		public float LeftHeelOffsetToFurthestInfillLine
		{
			get { return leftHeelOffsetToFurthestInfillLine; }
			set { leftHeelOffsetToFurthestInfillLine = value; }
		}

		public bool UseAutoStubLogic
		{
			get
			{
				return useAutoStubLogic;
			}
			set
			{
				useAutoStubLogic = value;
			}
		}

		public bool IsAutoStubPossible
		{
			get
			{
				return isAutoStubPossible;
			}
			set
			{
				isAutoStubPossible = value;
			}
		}

		/// <summary>
		/// Delegates to the current type description, so replacing TypeDescription changes the ID
		/// seen here.
		/// </summary>
		public Guid EntityTypeID
		{
			get
			{
				return typeDescription.EntityTypeID;
			}
			set
			{
				typeDescription.EntityTypeID = value;
			}
		}

		public string SavedEntityTypeName
		{
			get
			{
				return typeDescription.SavedEntityTypeName;
			}
		}

		/// <summary>
		/// Looks the name up from EntityTypeID with the saved name as the second argument; an empty
		/// result falls back to the special entity type name.
		/// </summary>
		public string DynamicEntityTypeName
		{
			get
			{
				string type = EntityTypingUtility.GetEntityTypeName( EntityTypeID, SavedEntityTypeName );
				if( type.Length < 1 )
				{
					type = EntityTypingUtility.GetSpecialEntityTypeName();
				}
				return type;
			}
		}

		public bool IsGirderStatusUserModified
		{
			get
			{
				return isGirderStatusUserModified;
			}
			set
			{
				isGirderStatusUserModified = value;
			}
		}

		public bool IsGableStatusUserModified
		{
			get
			{
				return isGableStatusUserModified;
			}
			set
			{
				isGableStatusUserModified = value;
			}
		}

		public bool IsEndTypeStatusUserModified
		{
			get
			{
				return isEndTypeStatusUserModified;
			}
			set
			{
				isEndTypeStatusUserModified = value;
			}
		}

		public bool IsShapeStatusUserModified
		{
			get { return _isShapeStatusUserModified; }
			set { _isShapeStatusUserModified = value; }
		}

		public bool UserJustChangedGirderStatus
		{
			get
			{
				return userJustChangedGirderStatus;
			}
			set
			{
				userJustChangedGirderStatus = value;
			}
		}

		public bool UserJustChangedGableStatus
		{
			get
			{
				return userJustChangedGableStatus;
			}
			set
			{
				userJustChangedGableStatus = value;
			}
		}

		public bool IsTrussTypeUserModified
		{
			get
			{
				return isTrussTypeUserModified;
			}
			set
			{
				isTrussTypeUserModified = value;
				// Only a true value propagates; clearing this flag keeps
				// isEndTypeStatusUserModified as it was.
				if( value == true )
				{
					isEndTypeStatusUserModified = value;
				}
			}
		}

		/// <summary>
		/// True only when all four chord ends, BC and TC on both sides, are user-defined; a single
		/// user-set end still reports false.
		/// </summary>
		public bool IsTrussEndCutModified
		{
			get
			{
				return !IsBCLeftEndSystemDefine && !IsBCRightEndSystemDefine && !IsTCLeftEndSystemDefine && !IsTCRightEndSystemDefine;
			}
		}

		public bool IsBCLeftEndSystemDefine
		{
			get
			{
				return isLeftEndSystemDefine;
			}
			set
			{
				isLeftEndSystemDefine = value;
			}
		}

		public bool IsBCRightEndSystemDefine
		{
			get
			{
				return isRightEndSystemDefine;
			}
			set
			{
				isRightEndSystemDefine = value;
			}
		}

		public bool IsTCLeftEndSystemDefine
		{
			get
			{
				return this.isTCLeftEndSystemDefine;
			}
			set
			{
				isTCLeftEndSystemDefine = value;
			}
		}

		public bool IsTCRightEndSystemDefine
		{
			get
			{
				return this.isTCRightEndSystemDefine;
			}
			set
			{
				isTCRightEndSystemDefine = value;
			}
		}

		/// <summary>
		/// Rebuilds the closure flags for the current EndCondition first, then ORs in the Rafter
		/// modifier for Rafter and ValleyRafter or calls ClearPlanes for any other shape.
		/// </summary>
		public ShapeClass ShapeStatus
		{
			get
			{
				return shapeStatus;
			}

			set
			{
				shapeStatus = value;
				// Runs before the rafter check; closures are only re-added for Standard and
				// PosiRoof, so this call also removes them for every other shape.
				UpdateEndBuildTypeModifier();

				if( shapeStatus == ShapeClass.Rafter )
				{
					typeDescription.BuildTypeModifier |= TrussBuildTypeModifier.Rafter;
				}
				else if( shapeStatus == ShapeClass.ValleyRafter )
				{
					typeDescription.BuildTypeModifier |= TrussBuildTypeModifier.Rafter;
				}
				else
				{
					typeDescription.ClearPlanes();
				}
			}
		}

		/// <summary>
		/// Left is tested first, so a modifier with both gable flags reads as LeftOutriggers. The
		/// setter assigns the single gable flag to BuildTypeModifier instead of OR-ing it as
		/// ShapeStatus does; None clears gables, and any other value changes nothing.
		/// </summary>
		public GableType GableStatus
		{
			get
			{
				if( ( typeDescription.BuildTypeModifier & TrussBuildTypeModifier.LeftGable ) == TrussBuildTypeModifier.LeftGable )
				{
					return GableType.LeftOutriggers;
				}
				if( ( typeDescription.BuildTypeModifier & TrussBuildTypeModifier.RightGable ) == TrussBuildTypeModifier.RightGable )
				{
					return GableType.RightOutriggers;
				}
				return GableType.None;
			}
			set
			{
				switch( value )
				{
					case GableType.None:
					{
						typeDescription.ClearGables();
						break;
					}
					case GableType.LeftOutriggers:
					{
						typeDescription.BuildTypeModifier = TrussBuildTypeModifier.LeftGable;
						break;
					}
					case GableType.RightOutriggers:
					{
						typeDescription.BuildTypeModifier = TrussBuildTypeModifier.RightGable;
						break;
					}
				}
			}
		}

		public bool LabelConsolidated
		{
			get
			{
				return labelConsolidated;
			}
			set
			{
				labelConsolidated = value;
			}
		}

		/// <summary>
		/// True until LabelConsolidated is set.
		/// </summary>
		public bool InitialLabel
		{
			get
			{
				return !LabelConsolidated;
			}
		}

		public LabelLocation PreferredLabelLocation
		{
			get
			{
				return preferredLabelLocation;
			}
			set
			{
				preferredLabelLocation = value;
			}
		}

		public TrussTypeDescription TypeDescription
		{
			get
			{
				return typeDescription;
			}
			set
			{
				typeDescription = value;
			}
		}

		public ParapetAttachmentInfo ParapetInfo
		{
			get { return _parapetInfo; }
			set { _parapetInfo = value; }
		}

		public bool UseEntityHeight
		{
			get { return useEntityHeight; }
			set { useEntityHeight = value; }
		}

		/// <summary>
		/// The getter adds HeightOffset but the setter stores the raw value: with offset 0.5,
		/// setting 8 then reading gives 8.5, and writing back what was read would add the offset
		/// again.
		/// </summary>
		public float BottomChordHeight
		{
			get
			{
				return bottomHeight + heightOffset;
			}
			set
			{
				bottomHeight = value;
			}
		}

		public float TrussDepth
		{
			get { return trussDepth; }
			set { trussDepth = value; }
		}

		public float HeightOffset
		{
			get
			{
				return heightOffset;
			}
			set
			{
				heightOffset = value;
			}
		}


		/// <summary>
		/// Rafter, ValleyRafter, CeilingJoist and HangingBeam count as single-chord; every other
		/// shape has both chords.
		/// </summary>
		public bool IsSingleChordTruss
		{
			get
			{
				if( ShapeStatus == ShapeClass.Rafter
					|| ShapeStatus == ShapeClass.ValleyRafter
					|| ShapeStatus == ShapeClass.CeilingJoist
					|| ShapeStatus == ShapeClass.HangingBeam )
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The setter checks the shape at the time of the call, so ShapeStatus should be set first;
		/// if the shape later becomes single-chord, the stored value is kept but the getter reports
		/// false.
		/// </summary>
		public bool RespectPiggyBackPlane
		{
			get
			{
				if( IsSingleChordTruss )
				{
					return false;
				}
				return respectPiggyBackPlane;
			}
			set
			{
				if( IsSingleChordTruss )
				{
					respectPiggyBackPlane = false;
				}
				else
				{
					respectPiggyBackPlane = value;
				}
			}
		}

		public TrussEdgeDefinition Edge
		{
			get { return eEdge; }
			set { eEdge = value; }
		}

		public float SetBack
		{
			get { return fSetBack; }
			set { fSetBack = value; }
		}

		public float SetDown
		{
			get { return fSetDown; }
			set { fSetDown = value; }
		}

		public bool SetDownIsVertical
		{
			get { return setDownIsVertical; }
			set { setDownIsVertical = value; }
		}

		public TrussEndCut LeftExtensionEndType
		{
			get
			{
				return leftExtensionEndType;
			}
			set
			{
				leftExtensionEndType = value;
			}
		}

		public TrussEndCut RightExtensionEndType
		{
			get
			{
				return rightExtensionEndType;
			}
			set
			{
				rightExtensionEndType = value;
			}
		}

		public CaliforniaExtensionBevelingMethods ExtensionMethod
		{
			get
			{
				return extensionMethod;
			}
			set
			{
				extensionMethod = value;
			}
		}

		public SetdownInfo.ChordExtension ChordEndType
		{
			get
			{
				return chordEndType;
			}
			set
			{
				chordEndType = value;
			}
		}

		public SetdownType TypeSetdown
		{
			get
			{
				return typeSetdown;
			}
			set
			{
				typeSetdown = value;
			}
		}

		public bool Stepped
		{
			get
			{
				return stepped;
			}
			set
			{
				stepped = value;
			}
		}

		public int SteppedInterval
		{
			get
			{
				return steppedInterval;
			}
			set
			{
				steppedInterval = value;
			}
		}

		public int SteppedStartPosition
		{
			get
			{
				return steppedStartPosition;
			}
			set
			{
				steppedStartPosition = value;
			}
		}

		public OverframeType HipInfillOverframeType
		{
			get
			{
				return hipInfillOverframeType;
			}
			set
			{
				hipInfillOverframeType = value;
			}
		}

		/// <summary>
		/// Used by InitializeDefaultValues for the stepped setdown interval and, below, the start
		/// position of 1.
		/// </summary>
		public static int DefaultSteppedInterval
		{
			get { return 3; }
		}

		public static int DefaultSteppedStartPosition
		{
			get { return 1; }
		}

		public float RafterThickness
		{
			get { return rafterThickness; }
			set { rafterThickness = value; }
		}

		public RafterTypes RafterType
		{
			get
			{
				return rafterType;
			}
			set
			{
				rafterType = value;
			}
		}

		/// <summary>
		/// Any RafterDesignType other than NonLoadSupport reads as structural. Setting this
		/// rewrites RafterDesignType, DoDetailOnly and SetForDesignState together, replacing any
		/// values assigned to those three before it.
		/// </summary>
		[Browsable( false )]
		public bool IsStructural
		{
			get
			{
				return ( RafterDesignType == LoadSupportType.NonLoadSupport ) ? false : true;
			}
			set
			{
				if( value == true )
				{
					RafterDesignType = LoadSupportType.Umbrella;
					DoDetailOnly = TrussDetailOnly.DesignFlag_Full;
					SetForDesignState = DesignableEntityStatus.Design;
				}
				else
				{
					RafterDesignType = LoadSupportType.NonLoadSupport;
					DoDetailOnly = TrussDetailOnly.DesignFlag_None;
					SetForDesignState = DesignableEntityStatus.NonDesign;
				}
			}
		}

		/// <summary>
		/// Reads through IsGirder() on the type description; true assigns the Girder flag to
		/// BuildTypeModifier and false calls ClearGirder.
		/// </summary>
		[Browsable( false )]
		public bool IsGirder
		{
			get
			{
				return typeDescription.IsGirder();
			}
			set
			{
				if( value == true )
				{
					typeDescription.BuildTypeModifier = TrussBuildTypeModifier.Girder;
				}
				else
				{
					typeDescription.ClearGirder();
				}
			}
		}

		/// <summary>
		/// Values below 1 are ignored and the previous count stays: setting 0 on a 2-ply truss
		/// keeps 2.
		/// </summary>
		[Browsable( false )]
		public int Ply
		{
			get
			{
				return numply;
			}
			set
			{
				if( value >= 1 )
				{  // if only 1, then a single ply truss 
					numply = value;
				}
			}
		}

		/// <summary>
		/// Recomputes the closure flags, which only take effect for Standard and PosiRoof shapes.
		/// </summary>
		public DisplayTrussProperties.EndConditionType EndCondition
		{
			get
			{
				return endCondition;
			}
			set
			{
				endCondition = value;
				UpdateEndBuildTypeModifier();
			}
		}

		public float Spacing
		{
			get
			{
				return spacing;
			}
			set
			{
				spacing = value;
			}
		}

		public float FirstMemberSpacing
		{
			get
			{
				return firstMemberSpacing;
			}
			set
			{
				firstMemberSpacing = value;
			}
		}

		public bool UseFirstMemberSpacing
		{
			get
			{
				return useFirstMemberSpacing;
			}
			set
			{
				useFirstMemberSpacing = value;
			}
		}

		public bool IsLeftRippedTail
		{
			get { return isLeftRippedTail; }
			set { isLeftRippedTail = value; }
		}

		public float LeftDepthToMatch
		{
			get { return leftDepthToMatch; }
			set { leftDepthToMatch = value; }
		}

		public bool IsRightRippedTail
		{
			get { return isRightRippedTail; }
			set { isRightRippedTail = value; }
		}

		public float RightDepthToMatch
		{
			get { return rightDepthToMatch; }
			set { rightDepthToMatch = value; }
		}

		public TrussEndCut BCLeftSpanType
		{
			get
			{
				return this.leftSpanType;
			}
			set
			{
				this.leftSpanType = value;
			}
		}

		public TrussEndCut BCRightSpanType
		{
			get
			{
				return this.rightSpanType;
			}
			set
			{
				this.rightSpanType = value;
			}
		}

		public TrussEndCut TCLeftSpanType
		{
			get
			{
				return this.tcLeftSpanType;
			}
			set
			{
				this.tcLeftSpanType = value;
			}
		}

		public TrussEndCut TCRightSpanType
		{
			get
			{
				return this.tcRightSpanType;
			}
			set
			{
				this.tcRightSpanType = value;
			}
		}

		public TrussDetailOnly DoDetailOnly
		{
			get
			{
				return doDetailOnly;
			}
			set
			{
				doDetailOnly = value;
			}
		}

		public int TCFixity
		{
			get
			{
				return iTCFixity;
			}
			set
			{
				iTCFixity = value;
			}
		}

		public int BCFixity
		{
			get
			{
				return iBCFixity;
			}
			set
			{
				iBCFixity = value;
			}
		}

		public int WBFixity
		{
			get
			{
				return iWBFixity;
			}
			set
			{
				iWBFixity = value;
			}
		}

		public int WWFixity
		{
			get
			{
				return iWWFixity;
			}
			set
			{
				iWWFixity = value;
			}
		}

		public int CTFixity
		{
			get
			{
				return iCTFixity;
			}
			set
			{
				iCTFixity = value;
			}
		}

		/// <summary>
		/// Values below BottomChordTributaryWidthMin are dropped and the previous width stays;
		/// deserialization separately resets stored widths below that minimum to 24 inches.
		/// </summary>
		public float BottomChordTributaryWidth
		{
			get
			{
				return bottomChordTributaryWidth;
			}
			set
			{
				if( !( value < DefaultConstants.RoofTrusses.BottomChordTributaryWidthMin ) )
				{
					bottomChordTributaryWidth = value;
				}
			}
		}

		public float UserDefinedDistanceToOverhang
		{
			get
			{
				return this.userDefinedDistanceToOverhang;
			}
			set
			{
				this.userDefinedDistanceToOverhang = value;
			}
		}

		public float SystemCalculatedDistanceToOverhang
		{
			get
			{
				return this.systemCalculatedDistanceToOverhang;
			}
			set
			{
				this.systemCalculatedDistanceToOverhang = value;
			}
		}

		public float ButtCut
		{
			get
			{
				return buttCut;
			}
			set
			{
				buttCut = value;
			}
		}

		public bool BevelBC
		{
			get
			{
				return bevelBC;
			}
			set
			{
				bevelBC = value;
			}
		}

		public bool BevelTC
		{
			get
			{
				return bevelTC;
			}
			set
			{
				bevelTC = value;
			}
		}

		public float BevelOffset
		{
			get
			{
				return bevelOffset;
			}
			set
			{
				bevelOffset = value;

			}
		}

		public bool RipTC
		{
			get { return ripTC; }
			set { ripTC = value; }
		}

		public float RipTCDepth
		{
			get { return ripTCDepth; }
			set { ripTCDepth = value; }
		}

		public bool RipBC
		{
			get { return ripBC; }
			set { ripBC = value; }
		}

		public float RipBCDepth
		{
			get { return ripBCDepth; }
			set { ripBCDepth = value; }
		}

		public bool Holes
		{
			get { return holes; }
			set { holes = value; }
		}

		public DisplayTrussProperties.CutToDeckingType CutToDecking
		{
			get
			{
				return cutToDecking;
			}
			set
			{
				cutToDecking = value;
			}
		}

		public float DeckingThickness
		{
			get
			{
				return deckingThickness;
			}
			set
			{
				deckingThickness = value;
			}
		}

		public FPoint SetbackOrigin
		{
			get
			{
				return setbackOrigin;
			}
			set
			{
				setbackOrigin = value;
			}
		}

		public LineEq SetbackMeasureAlongLine
		{
			get
			{
				return setbackMeasureAlongLine;
			}
			set
			{
				setbackMeasureAlongLine = value;
			}
		}

		public float UserSpecifiedSetback
		{
			get
			{
				return userSpecifiedSetback;
			}
			set
			{
				userSpecifiedSetback = value;
			}
		}

		// Dimension/Position/ Size
		//
		public CeilingType RoofCeilingSupportType
		{
			get
			{
				return this.roofCeilingSupportType;
			}
			set
			{
				this.roofCeilingSupportType = value;
			}
		}

		public bool LeftEndVerticalExposed
		{
			get
			{
				return leftEndVerticalExposed;
			}
			set
			{
				leftEndVerticalExposed = value;
			}
		}

		public bool RightEndVerticalExposed
		{
			get
			{
				return rightEndVerticalExposed;
			}
			set
			{
				rightEndVerticalExposed = value;
			}
		}

		public bool LeftCantileverExposed
		{
			get
			{
				return leftCantileverExposed;
			}
			set
			{
				leftCantileverExposed = value;
			}
		}

		public bool RightCantileverExposed
		{
			get
			{
				return rightCantileverExposed;
			}
			set
			{
				rightCantileverExposed = value;
			}
		}

		public bool LeftPorchExposed
		{
			get
			{
				return leftPorchExposed;
			}
			set
			{
				leftPorchExposed = value;
			}
		}

		public bool RightPorchExposed
		{
			get
			{
				return rightPorchExposed;
			}
			set
			{
				rightPorchExposed = value;
			}
		}

		public float HeightFlatCeiling
		{
			get
			{
				return heightFlatCeiling;
			}
			set
			{
				heightFlatCeiling = value;
			}
		}

		public float TailMaterialSize
		{
			get
			{
				return tailMaterialSize;
			}
			set
			{
				tailMaterialSize = value;
			}
		}

		public TailEnd TailBearingEnd
		{
			get
			{
				return tailBearingEnd;
			}
			set
			{
				this.tailBearingEnd = value;
			}
		}

		// Member material properties - holds data from TrussMemberMaterialsPanel
		//
		public TrussTypeMaterialProperties TrussMemberMaterialProperties
		{
			get { return trussMemberMaterialProperties; }
			set { trussMemberMaterialProperties = value; }
		}

		// Rafter Tab Options
		public LoadSupportType RafterDesignType
		{
			get
			{
				return rafterDesignType;
			}
			set
			{
				rafterDesignType = value;
			}
		}

		public FabricatedType TrussFabrication
		{
			get
			{
				return this.trussFabrication;
			}
			set
			{
				this.trussFabrication = value;
			}
		}

		public bool FixHeelHeight
		{
			get { return fixHeelHeight; }
			set { fixHeelHeight = value; }
		}

		public DesignableEntityStatus SetForDesignState
		{
			get { return setForDesignState; }
			set { setForDesignState = value; }
		}

		public bool IsGrounded
		{
			get { return _isGrounded; }
			set { _isGrounded = value; }
		}

		public bool DesignByOthers
		{
			get { return _designByOthers; }
			set { _designByOthers = value; }
		}

		public HalfProfileClassification HalfProfileClass
		{
			get { return _halfProfileClass; }
			set { _halfProfileClass = value; }
		}

		public PiggybackCapTrussOffsetType PiggybackCapTrussOffset
		{
			get { return piggybackCapTrussOffset; }
			set { piggybackCapTrussOffset = value; }
		}

		public float PiggybackCapTrussTCExtension
		{
			get { return piggybackCapTrussTCExtension; }
			set { piggybackCapTrussTCExtension = value; }
		}

		// GEB
		public GableEndBracingProperties GableEndBracingProps
		{
			get { return gableEndBracingProperties; }
			set { gableEndBracingProperties = value; }
		}

		#region Serialization

		/// <summary>
		/// Field initializers run but InitializeDefaultValues does not, so anything
		/// SerializeHelper.DataIn does not restore keeps its initializer. The upgrade steps after
		/// DataIn depend on their order: the legacy type-name block rebuilds TypeDescription before
		/// girder and gable flags are applied to it, and the version-gated fixups run last, each
		/// seeing the result of the one before.
		/// </summary>
		protected TrussProperties( SerializationInfo info, StreamingContext context )
		{
			SerializeHelper.DataIn( this, info, context );
			// Legacy data stored the truss type by name plus separate girder and gable values; all
			// three keys must be present for this rebuild.
			if( info.Contains( "trussTypeName" ) &&
				info.Contains( "bIsGirder" ) &&
				info.Contains( "gableStatus" ) )
			{
				string trussTypeName = ( string )info.GetValue( "trussTypeName", typeof( string ) );
				bool isGirder = ( bool )info.GetValue( "bIsGirder", typeof( bool ) );
				GableType gableStatusTmp = ( GableType )info.GetValue( "gableStatus", typeof( GableType ) );

				// A name not found among the defined types yields a blank TrussTypeDescription,
				// and the girder and gable values are still applied to it.
				TrussTypeDefinition typeFromName = TrussTypeDefinitionCollection.DefinedTrussTypes.Find( trussTypeName );
				if( typeFromName != null )
				{
					typeDescription = new TrussTypeDescription( typeFromName );
				}
				else
				{
					typeDescription = new TrussTypeDescription();
				}

				// GableStatus is applied after IsGirder; both write BuildTypeModifier directly.
				IsGirder = isGirder;
				GableStatus = gableStatusTmp;

			}

			// for older versions, truss end cuts are combination of LH||RH truss TC||BC
			if( !info.Contains( "isTCLeftEndSystemDefine" )
				&& info.Contains( "isLeftEndSystemDefine" ) && info.Contains( "isRightEndSystemDefine" )
				&& info.Contains( "leftSpanType" ) && info.Contains( "rightSpanType" ) )
			{
				// Without top-chord keys the top-chord ends take the bottom-chord flags and cuts,
				// so data whose BC left end was a user-defined SingleBevel opens with the TC left
				// end the same.
				bool isLeftEndSystemDefineBC = ( bool )info.GetValue( "isLeftEndSystemDefine", typeof( bool ) );
				bool isRightEndSystemDefineBC = ( bool )info.GetValue( "isRightEndSystemDefine", typeof( bool ) );

				this.isTCLeftEndSystemDefine = isLeftEndSystemDefineBC;
				this.isTCRightEndSystemDefine = isRightEndSystemDefineBC;

				TrussEndCut bcLeftSpanType = ( TrussEndCut )info.GetValue( "leftSpanType", typeof( TrussEndCut ) );
				TrussEndCut bcRightSpanType = ( TrussEndCut )info.GetValue( "rightSpanType", typeof( TrussEndCut ) );

				this.tcLeftSpanType = bcLeftSpanType;
				this.tcRightSpanType = bcRightSpanType;
			}

			// Older data lacks the separate end-type flag; it inherits the truss-type flag, as the
			// IsTrussTypeUserModified setter does for true.
			if( !info.Contains( "isEndTypeStatusUserModified" ) )
			{
				isEndTypeStatusUserModified = isTrussTypeUserModified;
			}

			// Make sure older versions (< v9.2.0) don't have unrealistic offsets.
			if( this.bottomChordTributaryWidth < DefaultConstants.RoofTrusses.BottomChordTributaryWidthMin )
			{
				// Example: a stored width of 0, below the minimum, becomes 24 inches in internal
				// units.
				this.bottomChordTributaryWidth = Units.TolTwentyFourInchToInternal;
			}

			// Older data may lack gable-end bracing and infill settings; empty objects are created
			// so later code does not meet null.
			if( gableEndBracingProperties == null )
				gableEndBracingProperties = new GableEndBracingProperties();

			FixupRafterTrusses( info );

			if( trussInfillProperties == null )
				trussInfillProperties = new InfillProperties();

			// Data saved before version 1 with user-defined fabrication becomes an Umbrella, fully
			// designed rafter.
			if( fileSerializedVersion < SerializedVersion.Fixup_Structural_And_FabricationType )
			{
				if( this.TrussFabrication == FabricatedType.UserDefined )
				{
					this.RafterDesignType = LoadSupportType.Umbrella;
					DoDetailOnly = TrussDetailOnly.DesignFlag_Full;
				}
			}

			// Runs after the step above, so user-defined fabrication already promoted to Umbrella
			// counts as structural here; anything still non-structural gets NonDesign.
			if( fileSerializedVersion < SerializedVersion.Fixup_SetForDesignState_ForNonStructural )
			{
				if( !IsStructural )
				{
					SetForDesignState = DesignableEntityStatus.NonDesign;
				}
			}

			if( fileSerializedVersion < SerializedVersion.AddedDropTopCommand )
			{	/*	Update tm state for Drop Top */
				// Older data kept a single dropped-top flag: true maps to Basic and false to No;
				// without the key the state stays as restored.
				if( info.Contains( "isTopDropped" ) )
				{
					bool isDropped = ( bool )info.GetValue( "isTopDropped", typeof( bool ) );
					this.DropTopState = isDropped ? DropTopOptions.Basic : DropTopOptions.No;
				}
			}
		}

		/// <summary>
		/// The bIsStacked key, when present, sets RafterType to Stacked or Single. The
		/// TrussPlantCAD check runs whether or not that key exists, so any stacked rafter loaded
		/// under that configuration becomes single.
		/// </summary>
		private void FixupRafterTrusses( SerializationInfo info )
		{
			/*  Fix to update RafterType for v9 data files. */
			if( info.Contains( "bIsStacked" ) )
			{
				bool isStack = ( bool )info.GetValue( "bIsStacked", typeof( bool ) );
				if( isStack == true )
				{
					this.RafterType = RafterTypes.StackedRafter;
				}
				else
				{
					this.RafterType = RafterTypes.SingleRafter;
				}
			}

			if( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.TrussPlantCAD ) &&
				this.RafterType == RafterTypes.StackedRafter )
				this.RafterType = RafterTypes.SingleRafter;

		}

		#endregion


		/// <summary>
		/// Sets fileSerializedVersion to Current before writing, so saved data carries the newest
		/// version and loading it skips every version-gated fixup; the in-memory field keeps that
		/// value afterwards.
		/// </summary>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			fileSerializedVersion = SerializedVersion.Current;
			SerializeHelper.DataOut( this, info, context );
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Creates a fresh TypeDescription first because ShapeStatus, GableStatus and EndCondition
		/// write flags into it. Distances are given in feet or inches and converted with the
		/// default units instance. Several assignments go through setters with side effects, so
		/// their order matters.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			TypeDescription = new TrussTypeDescription();

			const Units.LengthUnits imperial = Units.LengthUnits.Feet;

			Units u = UnitsFactory.DefaultInstance;

			ShapeStatus = ShapeClass.Standard;
			GableStatus = GableType.None;

			// 2 feet, that is 24 inches, for both the regular and the first-member spacing.
			this.spacing = u.DistanceToInternal( 2.0f, imperial );
			this.firstMemberSpacing = u.DistanceToInternal( 2.0f, imperial );
			this.useFirstMemberSpacing = false;
			this.numply = 1;

			// Setback of 7 feet; the set-down of 0.45833334 feet is 5.5 inches, measured along the
			// chord since SetDownIsVertical is false.
			SetBack = u.DistanceToInternal( 7.0f, imperial );
			SetDown = u.DistanceToInternal( 0.45833334f, imperial );
			SetDownIsVertical = false;

			this.eEdge = TrussEdgeDefinition.None;

			// Bottom chord at 8 feet with a 2-foot truss depth and no offset; useEntityHeight
			// starts true.
			this.bottomHeight = u.DistanceToInternal( 8.0f, imperial );
			this.trussDepth = u.DistanceToInternal( 2.0f, imperial );
			this.heightOffset = 0;
			useEntityHeight = true;

			ButtCut = u.DistanceToInternal( 0.25f, Units.LengthUnits.Inches );
			BevelBC = false;
			BevelOffset = 0.0f;

			CutToDecking = DisplayTrussProperties.CutToDeckingType.Auto;
			DeckingThickness = u.DistanceToInternal( 0.4375f, Units.LengthUnits.Inches );

			bottomChordTributaryWidth = u.DistanceToInternal( 24.0f, Units.LengthUnits.Inches );

			heightFlatCeiling = u.DistanceToInternal( 8.25f, imperial );
			tailMaterialSize = u.DistanceToInternal( 0.29166666f, imperial );
			tailBearingEnd = TailEnd.Both;

			// Set after ShapeStatus is Standard, which is not single-chord, so the true value is
			// kept.
			RespectPiggyBackPlane = true;

			LabelConsolidated = false;
			PreferredLabelLocation = LabelLocation.SystemDefined;

			// Runs UpdateEndBuildTypeModifier again, so the closure flag ends as Closed even when
			// this method is called on an instance that had another end condition.
			EndCondition = DisplayTrussProperties.EndConditionType.Closed;

			trussFabrication = FabricatedType.Conventional;

			RafterType = RafterTypes.SingleRafter;
			IsGrounded = false;
			DesignByOthers = false;

			lastDisplayedAdvancedDropTopProperties = null;
			DropTopState = DropTopOptions.No;
			DropTopDistance = UnitsFactory.DefaultInstance.StandardZero;
			// Setting null still runs the setter's check against the getter's default outlooker
			// material, so DropTopDistance can end up as that material's Size rather than the zero
			// set just above; this also reads RootOrganization.
			OutlookerMaterialDepth = null;

			/* Setting Auto Stub Policy  */
			if( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.TrussPlantCAD ) )
			{
				// TrussPlantCAD turns auto-stub off entirely; other configurations enable it.
				this.IsAutoStubPossible = false;
				this.UseAutoStubLogic = false;
			}
			else
			{
				this.IsAutoStubPossible = true;
				this.UseAutoStubLogic = true;
			}

			this.leftHeelOffset = u.DistanceToInternal( 2.0f, imperial );
			this.rightHeelOffset = u.DistanceToInternal( 2.0f, imperial );

			this.leftHeelOffsetToFurthestInfillLine = u.DistanceToInternal( 4.0f, imperial );
			this.rightHeelOffsetToFurthestInfillLine = u.DistanceToInternal( 4.0f, imperial );

			this.stackedChordSegments = new List<StackedTopChordSegmentData>();

			// Both ends default to an exterior stacked top chord notched from inside, not the
			// Disabled of the field initializers.
			this.LeftStackedTopChord = TrussStackedChord.ExteriorTopChord;
			this.leftStackedTopChordNotchingApplication = TrussStackedChordApplication.NotchFromInside;

			if( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.TrussPlantCAD ) )
			{
				// The tolerance is 10 degrees under TrussPlantCAD and an eighth inch otherwise;
				// the right-end block below makes the same split and also picks NoExtensions or
				// RetainEars for chordEndType.
				this.leftStackedTopChordNotchingTolerance = u.DistanceToInternal( 10.0f, Units.LengthUnits.Degrees );
			}
			else
			{
				this.leftStackedTopChordNotchingTolerance = Units.TolEighthInchToInternal;
			}

			this.rightStackedTopChord = TrussStackedChord.ExteriorTopChord;
			this.rightStackedTopChordNotchingApplication = TrussStackedChordApplication.NotchFromInside;

			if( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.TrussPlantCAD ) )
			{
				this.rightStackedTopChordNotchingTolerance = u.DistanceToInternal( 10.0f, Units.LengthUnits.Degrees );
				this.chordEndType = SetdownInfo.ChordExtension.NoExtensions;
			}
			else
			{
				this.rightStackedTopChordNotchingTolerance = Units.TolEighthInchToInternal;
				this.chordEndType = SetdownInfo.ChordExtension.RetainEars;
			}

			this.leftHeelOffsetOrientation = RoofMemberSpacingOrientation.HorizontalToBearingHeight;
			this.rightHeelOffsetOrientation = RoofMemberSpacingOrientation.HorizontalToBearingHeight;

			// Sets DropTopState to No again through the setter, matching the assignment made
			// earlier.
			this.RespectOutlookerSet = true;

			this.roofCeilingSupportType = CeilingType.Exterior;
			this.leftExtensionEndType = TrussEndCut.SingleBevel;
			this.rightExtensionEndType = TrussEndCut.SingleBevel;
			this.extensionMethod = CaliforniaExtensionBevelingMethods.DoNotConsiderPly;

			//New Setdown Settings
			this.TypeSetdown = SetdownType.StandardSetdown;

			//Stepped Setdown Settings
			this.Stepped = true;
			// Stepped setdowns are on by default, every 3rd member starting at position 1.
			this.SteppedInterval = DefaultSteppedInterval;
			this.SteppedStartPosition = DefaultSteppedStartPosition;
			this.HipInfillOverframeType = OverframeType.Overframed;

			//Rafter Trusses
			this.RafterThickness = Units.TolInchHalfInchToInternal;
			this.rafterDesignType = ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.TrussPlantCAD ) ? LoadSupportType.Umbrella : LoadSupportType.UpperBearing;
			this.IsStructural = true;

			//Applies to All Trusses
			this.TModLeftEndFilePath = string.Empty;
			this.TModRightEndFilePath = string.Empty;

			//Set the mod variables lists to empty lists instead of null default
			ModVariablesLeft = new List<ModVariable>();
			// Empty lists instead of null, so callers can add variables without creating a list.
			ModVariablesRight = new List<ModVariable>();

			//GEB
			gableEndBracingProperties = new GableEndBracingProperties();
			// A quarter inch in internal units for both ends, with ripped tails off.
			leftDepthToMatch = rightDepthToMatch = UnitsFactory.DefaultInstance.DistanceToInternal( 0.25f, Units.LengthUnits.Inches );
			isLeftRippedTail = isRightRippedTail = false;

			RipTC = false;
			RipTCDepth = 0;
			RipBC = false;
			RipBCDepth = 0;
			Holes = false;

			this.piggybackCapTrussOffset = PiggybackCapTrussOffsetType.Default;
			this.piggybackCapTrussTCExtension = 0.0f;
			this._parapetInfo = null;

			_halfProfileClass = HalfProfileClassification.Auto;

			userSpecifiedSetback = 0.0f;
			setbackOrigin = null;
			setbackMeasureAlongLine = null;
		}

		/// <summary>
		/// Exchanges the raw left and right fields of BC and TC end cuts, mod-variable lists, tmod
		/// file paths, ripped-tail flags and depths to match. Other left and right pairs stay as
		/// they are, such as heel offsets, stacked-chord settings, extension end types,
		/// system-define flags and exposure flags, and the gable side in TypeDescription is
		/// untouched.
		/// </summary>
		public void SwapEnds()
		{
			GenericUtilities.Swap( ref this.leftSpanType, ref this.rightSpanType );
			GenericUtilities.Swap( ref this.tcLeftSpanType, ref this.tcRightSpanType );
			GenericUtilities.Swap( ref this.modVariablesLeft, ref this.modVariablesRight );
			GenericUtilities.Swap( ref this.tmodLeftEndFilePath, ref this.tmodRightEndFilePath );
			GenericUtilities.Swap( ref this.isLeftRippedTail, ref this.isRightRippedTail );
			GenericUtilities.Swap( ref this.leftDepthToMatch, ref this.rightDepthToMatch );
		}

		/// <summary>
		/// Builds a TrussInputProperties from this instance and passes it, with the outrigger
		/// locations for each end, to a new DisplayTrussProperties.
		/// </summary>
		public DisplayTrussProperties GetDisplayProperties( List<IOutriggerLocation> locationsLeft, List<IOutriggerLocation> locationsRight )
		{
			TrussInputProperties inputProperties = new TrussInputProperties( this );
			DisplayTrussProperties result = new DisplayTrussProperties( inputProperties, locationsLeft, locationsRight );
			return result;
		}

		public bool IsPosiStrutRoof
		{
			get
			{
				return ( this.ShapeStatus == ShapeClass.PosiRoof );
			}
		}

		/// <summary>
		/// Example: TC 3.5 and BC 3.5 give 7; with a Z member of depth 9.25 the result is 9.25, or
		/// 16.25 under TrussPlantCAD. The chord depths already subtract any rip depth.
		/// </summary>
		public float GetPosiStrutMemberMaterialDepth()
		{
			float actualChordDepth = TopChordDepth + BottomChordDepth;

			if( TrussMemberMaterialProperties.ContainsMemberType( EntityTypeMember.Z ) )
			{
				float depth = TrussMemberMaterialProperties.GetSelectedMaterialForMemberType( EntityTypeMember.Z ).SelectedInstanceMaterial.ActualDepth;

				if( ProgramConfiguration.IsCurrentConfiguration( LormeNix.Settings.Configuration.TrussPlantCAD ) )
				{
					depth += actualChordDepth;
				}

				return depth;
			}

			return actualChordDepth;
		}

		#region Private
		/// <summary>
		/// Clears every closure flag first, so at most one remains, and adds one back only for
		/// Standard and PosiRoof shapes; any other shape, or an end condition outside the three
		/// cases, leaves none.
		/// </summary>
		private void UpdateEndBuildTypeModifier()
		{
			typeDescription.ClearClosures();
			if( ( shapeStatus == ShapeClass.Standard ) ||
				( shapeStatus == ShapeClass.PosiRoof ) )
			{
				switch( endCondition )
				{
					case DisplayTrussProperties.EndConditionType.Closed:
					{
						typeDescription.BuildTypeModifier |= TrussBuildTypeModifier.ClosureClosed;
						break;
					}
					case DisplayTrussProperties.EndConditionType.Open:
					{
						typeDescription.BuildTypeModifier |= TrussBuildTypeModifier.ClosureOpen;
						break;
					}
					case DisplayTrussProperties.EndConditionType.Partial:
					{
						typeDescription.BuildTypeModifier |= TrussBuildTypeModifier.ClosurePartial;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Unlike the chord properties below, neither this nor GetMaterialDepth checks the
		/// selection for null.
		/// </summary>
		public float GetMaterialWidth( EntityTypeMember member )
		{
			return TrussMemberMaterialProperties.GetSelectedMaterialForMemberType( member ).SelectedInstanceMaterial.ActualWidth;
		}

		public float GetMaterialDepth( EntityTypeMember member )
		{
			MaterialSelectionBase matSelection = TrussMemberMaterialProperties.GetSelectedMaterialForMemberType( member );
			return matSelection.SelectedInstanceMaterial.ActualDepth;
		}

		/// <summary>
		/// Values without a case fall back to Disabled.
		/// </summary>
		internal RakingTopChordTypes GetRakingTopChordType( TrussStackedChord stackedChordType )
		{
			switch( stackedChordType )
			{
				case TrussStackedChord.Disabled:
				{
					return RakingTopChordTypes.Disabled;
				}
				case TrussStackedChord.ExteriorTopChord:
				{
					return RakingTopChordTypes.ExteriorTC;
				}
				case TrussStackedChord.InteriorTopChord:
				{
					return RakingTopChordTypes.InteriorTC;
				}
				case TrussStackedChord.BottomChord:
				{
					return RakingTopChordTypes.BCInTension;
				}
			}

			return RakingTopChordTypes.Disabled;
		}

		/// <summary>
		/// Values outside the three handled cases map to NotchVertical.
		/// </summary>
		internal RakingTopChordNotchingApplicationTypes GetRakingTopChordApplicationType( TrussStackedChordApplication StackedChordApplication )
		{
			switch( StackedChordApplication )
			{
				case TrussStackedChordApplication.NotchVertical:
					return RakingTopChordNotchingApplicationTypes.NotchVertical;
				case TrussStackedChordApplication.NotchFromInside:
					return RakingTopChordNotchingApplicationTypes.ClosedFromInside;
				case TrussStackedChordApplication.NotchFromOutside:
					return RakingTopChordNotchingApplicationTypes.ClosedFromOutside;
			}
			return RakingTopChordNotchingApplicationTypes.NotchVertical;
		}

		/// <summary>
		/// HangingBeam takes the Interior member's material; every other shape takes Exterior.
		/// </summary>
		private EntityTypeMember InteriorTopChordMaterialType
		{
			get
			{
				return ( this.ShapeStatus == ShapeClass.HangingBeam ) ? EntityTypeMember.Interior : EntityTypeMember.Exterior;
			}
		}

		/// <summary>
		/// Returns 0 when no material is selected for that member type; the width below does the
		/// same.
		/// </summary>
		public float InteriorTopChordDepth
		{
			get
			{
				float retVal = 0;
				MaterialSelectionBase materialSelection = TrussMemberMaterialProperties.GetSelectedMaterialForMemberType( InteriorTopChordMaterialType );
				if( materialSelection != null )
					retVal = materialSelection.SelectedInstanceMaterial.ActualDepth;
				return retVal;
			}
		}

		public float InteriorTopChordWidth
		{
			get
			{
				float retVal = 0;
				MaterialSelectionBase materialSelection = TrussMemberMaterialProperties.GetSelectedMaterialForMemberType( InteriorTopChordMaterialType );
				if( materialSelection != null )
					retVal = materialSelection.SelectedInstanceMaterial.ActualWidth;
				return retVal;
			}
		}

		/// <summary>
		/// Checked in order: a ShortExterior member wins outright. Otherwise, if a StackedRafter
		/// member exists, it is used only for a stacked Rafter or CeilingJoist, and any other shape
		/// keeps Exterior without reaching the hanging-beam test. Otherwise a HangingBeam with
		/// Interior but no Exterior member uses Interior, and everything else uses Exterior.
		/// </summary>
		private EntityTypeMember TopChordMaterialType
		{
			get
			{
				EntityTypeMember topChordType = EntityTypeMember.Exterior;
				if( TrussMemberMaterialProperties.ContainsMemberType( EntityTypeMember.ShortExterior ) )
				{
					topChordType = EntityTypeMember.ShortExterior;
				}
				else if( TrussMemberMaterialProperties.ContainsMemberType( EntityTypeMember.StackedRafter ) )
				{
					if( ( ( ShapeStatus == ShapeClass.Rafter ) || ( ShapeStatus == ShapeClass.CeilingJoist ) ) &&
						IsStacked )
					{
						topChordType = EntityTypeMember.StackedRafter;
					}
				}
				else if( ShapeStatus == ShapeClass.HangingBeam &&
					!TrussMemberMaterialProperties.ContainsMemberType( EntityTypeMember.Exterior ) &&
					TrussMemberMaterialProperties.ContainsMemberType( EntityTypeMember.Interior ) )
				{
					topChordType = EntityTypeMember.Interior;
				}
				return topChordType;
			}
		}

		public MaterialSelectionBase TopChordMaterial
		{
			get
			{
				return TrussMemberMaterialProperties.GetSelectedMaterialForMemberType( TopChordMaterialType );
			}
		}

		public MaterialAnalysisInfo TopChordAnalysisInfo
		{
			get
			{
				return TrussMemberMaterialProperties.GetSelectedAnalysisForMemberType( TopChordMaterialType );
			}
		}

		/// <summary>
		/// With RipTC the rip depth is subtracted, so a chord 5.5 deep ripped by 1.5 reports 4;
		/// with no selected material the result is 0.
		/// </summary>
		public float TopChordDepth
		{
			get
			{
				MaterialSelectionBase topChordMaterial = this.TopChordMaterial;
				float retVal = 0;

				if( topChordMaterial != null )
				{
					retVal = RipTC ?
						 topChordMaterial.SelectedInstanceMaterial.ActualDepth - RipTCDepth
						 : topChordMaterial.SelectedInstanceMaterial.ActualDepth;
				}

				return retVal;
			}
		}

		public float TopChordWidth
		{
			get
			{
				MaterialSelectionBase matSelection = TopChordMaterial;
				float retVal = 0;

				if( matSelection != null )
				{
					retVal = matSelection.SelectedInstanceMaterial.ActualWidth;
				}

				return retVal;
			}
		}

		/// <summary>
		/// If a Rafter member exists, Rafter and CeilingJoist shapes use it and all others fall to
		/// Interior without reaching the hanging-beam test. Otherwise a HangingBeam with no
		/// Exterior member uses Block, and the default is Interior.
		/// </summary>
		private EntityTypeMember BottomChordMaterialType
		{
			get
			{
				if( TrussMemberMaterialProperties.ContainsMemberType( EntityTypeMember.Rafter ) )
				{
					if( ShapeStatus == ShapeClass.Rafter ||
						ShapeStatus == ShapeClass.CeilingJoist )
					{
						return EntityTypeMember.Rafter;
					}
				}
				else if( ShapeStatus == ShapeClass.HangingBeam &&
					!TrussMemberMaterialProperties.ContainsMemberType( EntityTypeMember.Exterior ) )
				{
					return EntityTypeMember.Block;
				}
				return EntityTypeMember.Interior;
			}
		}

		/// <summary>
		/// Uses the Block member when the materials define one, otherwise Interior.
		/// </summary>
		private EntityTypeMember BlockMaterialType
		{
			get
			{
				if( TrussMemberMaterialProperties.ContainsMemberType( EntityTypeMember.Block ) )
				{
					return EntityTypeMember.Block;
				}
				return EntityTypeMember.Interior;
			}
		}

		public MaterialSelectionBase BlockMaterial
		{
			get
			{
				return TrussMemberMaterialProperties.GetSelectedMaterialForMemberType( BlockMaterialType );
			}
		}

		public float BlockMaterialDepth
		{
			get
			{
				MaterialSelectionBase blockMaterial = BlockMaterial;
				float retVal = 0;

				if( blockMaterial != null )
					retVal = blockMaterial.SelectedInstanceMaterial.ActualDepth;

				return retVal;
			}
		}

		public MaterialSelectionBase BottomChordMaterial
		{
			get
			{
				return TrussMemberMaterialProperties.GetSelectedMaterialForMemberType( BottomChordMaterialType );
			}
		}

		public MaterialAnalysisInfo BottomChordAnalysisInfo
		{
			get
			{
				return TrussMemberMaterialProperties.GetSelectedAnalysisForMemberType( BottomChordMaterialType );
			}
		}

		/// <summary>
		/// With RipBC the rip depth is subtracted the same way as for the top chord; with no
		/// selected material the result is 0.
		/// </summary>
		public float BottomChordDepth
		{
			get
			{
				MaterialSelectionBase bottomChordMaterial = this.BottomChordMaterial;
				float retVal = 0;

				if( bottomChordMaterial != null )
				{
					retVal = RipBC ?
						 bottomChordMaterial.SelectedInstanceMaterial.ActualDepth - RipBCDepth
						 : bottomChordMaterial.SelectedInstanceMaterial.ActualDepth;
				}

				return retVal;
			}
		}

		public float BottomChordWidth
		{
			get
			{
				MaterialSelectionBase bottomChordMaterial = this.BottomChordMaterial;
				float retVal = 0;

				if( bottomChordMaterial != null )
				{
					retVal = bottomChordMaterial.SelectedInstanceMaterial.ActualWidth;
				}

				return retVal;
			}
		}

		public MaterialSelectionBase WebMaterial
		{
			get
			{
				return TrussMemberMaterialProperties.GetSelectedMaterialForMemberType( EntityTypeMember.Web );
			}
		}

		public float WebMaterialDepth
		{
			get
			{
				MaterialSelectionBase webMaterial = this.WebMaterial;
				float retVal = 0.0f;

				if( webMaterial != null )
					retVal = webMaterial.SelectedInstanceMaterial.ActualDepth;

				return retVal;
			}
		}

		/// <summary>
		/// Example: a top chord 1.5 wide and a bottom chord 3.5 wide give 3.5; a missing material
		/// counts as 0.
		/// </summary>
		public float GetRoofTrussSinglePlyWidth()
		{
			return Math.Max( this.TopChordWidth, this.BottomChordWidth );
		}

		#endregion

		#region ISettingDependency Members

		/// <summary>
		/// Reports no setting dependencies.
		/// </summary>
		public IEnumerable<SettingDependencyData> GetSettingDependencies()
		{
			return Enumerable.Empty<SettingDependencyData>();
		}

		#endregion

		/// <summary>
		/// Always true for this type.
		/// </summary>
		public bool ContainConsiderLists
		{
			get { return true; }
		}

		#endregion //Methods
	}
	#endregion  //Properties_Truss
}
