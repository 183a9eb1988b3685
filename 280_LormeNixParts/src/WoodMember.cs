/*
 * Models a wood member built on SolidMember, adding end cuts, notches, damage and dado lists,
 * bevels, per-end turbo web flags, folding geometry and many part flags. Initialize resets the
 * fields and picks a line location from MemberType, so the type must be set before it runs, as the
 * four-argument Initialize does. Both ends live in one end cut collection: End1 and End2 read and
 * write through it, and Bevels and the turbo web properties combine the two ends. Clone and Copy
 * give the target its own copies of the collections. GetObjectData drops empty collections before
 * saving, and FixSerialization rebuilds the fixity token and fills defaults on load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Pieces;
using LormeNix.Utilities;

namespace LormeNix.Parts
{
	/// <summary>
	/// Wood members.
	/// </summary>
	[Serializable]
	public class WoodMember : SolidMember, IWoodMember, IFoldableMember
	{
		#region fields
		private SquareCut squareCutStatus;
		private bool isSquareCutMember;
		private bool heelMember;
		private bool originalSpliceMember;
        private int bolts;
        private float boltDiameter;
		private NotchCollection notches;
		private bool gableStud;
		private WebOptimized isWebOptimized;
		private BracingTypeFlag manuallySelectedBracing;
		private bool bearingBlock;
		/// <summary>
		/// Holds both CutEnd values. End1 and End2 delegate to it without a null check, so
		/// Initialize creates it before assigning either end.
		/// </summary>
		private EndCutCollection endCutCollection;
        private DamageList damageList;
        private DadoCutList dadocutList;
        private bool overrideAnalysisType;
        private bool _hasOutlookerInfo;        
        private bool _isScabRepair;
        private bool _isManuallyHatched;
        private bool _isFieldInstalled;
        private bool _isUserModifiedPartNo;
        private bool _isUserModifiedHatch;
        private bool _isUserModifiedFieldInstall;
        private bool _isShipLoose;
        private bool _isSymmetricalPartNo;
        private bool _isBearingRelatedMaterialUpdated;
        private Polygon2D _modifiedPolygon;
        private PolygonFlag _modifiedPolygonFlag;
        /// <summary>
        /// The material object itself is not serialized. Only _altDesignOriginalMaterialID is kept,
        /// and the AltDesignOriginalMaterial getter resolves the object from that id on first read.
        /// </summary>
        [NonSerialized]
        private IMemberMaterial _altDesignOriginalMaterial;
        private Guid _altDesignOriginalMaterialID;
        /// <summary>
        /// Wrapped in a FixityToken. A null token still reads back as a fresh default Fixity
        /// through AltDesignMaterialFixity.
        /// </summary>
        private FixityToken _altDesignMaterialFixityToken; //fixity
        private bool _hasStructralDadoCut;
        private MitreLong _mitreLong;
        private bool _bracingReversed;
        private bool isProgramGeneratedStud;
        private bool _isFoldableMember;
        private Point2D _pivotPoint;
        private float _analysisAngle;
        private float _shippingAngle;
        private float _movementAngle;
        /// <summary>
        /// Initialize sets this to -1 rather than 0.
        /// </summary>
        private int _foldOrder;
        #endregion

        public override SquareCut SqCutStatus
		{
			get { return squareCutStatus; }
			set { squareCutStatus = value; }
		}

		public override bool IsSquareCutMember
		{
            get { return isSquareCutMember; }
			set { isSquareCutMember = value; }
		}

		public override bool IsHeelMbr
		{
			get { return heelMember; }
			set { heelMember = value; }
		}

		public override bool IsOriginalSpliceMember
		{
			get { return originalSpliceMember; }
			set { originalSpliceMember = value; }
		}

		public bool BracingReversed
		{
			get { return _bracingReversed; }
			set { _bracingReversed = value; }
		}

		public int Bolts
		{
			get { return bolts; }
			set { bolts = value; }
		}

        public float BoltDiameter
        {
            get { return boltDiameter; }
            set { boltDiameter = value; }
        }

		public override NotchCollection Notches
		{
			get 
			{ 
				// Created on first read, so callers of Notches always get a collection. The field
				// can still be null after GetObjectData or Copy.
				if (notches == null)
				{
					notches = new NotchCollection();
				}
				return notches; 
			}
			set { notches = value; }
		}

		public bool GableStud
		{
			get { return gableStud; }
			set { gableStud = value; }
		}

        public override WebOptimized IsWebOptimized
		{
			get { return isWebOptimized; }
			set { isWebOptimized = value; }
		}

		public BracingTypeFlag ManuallySelectedBracing
		{
			get { return manuallySelectedBracing; }
			set { manuallySelectedBracing = value; }
		}

		public bool BearingBlock
		{
			get { return bearingBlock; }
			set { bearingBlock = value; }
		}

		/// <summary>
		/// Provides access to the End1 collection CutEnd structure.
		/// </summary>
		public CutEnd End1
		{
			// Both getter and setter go straight into endCutCollection. They depend on Initialize,
			// Copy or EndCuts having created it.
			get { return endCutCollection.End1; }
			set { endCutCollection.End1 = value; }
		}

		/// <summary>
		/// Provides access to the End2 collection CutEnd structure.
		/// </summary>
		public CutEnd End2
		{
			get { return endCutCollection.End2; }
			set { endCutCollection.End2 = value; }
		}

		#region IFoldableMember Members

		public bool IsFoldableMember
		{
			get { return this._isFoldableMember; }
			set { this._isFoldableMember = value; }
		}

		public Point2D PivotPoint
		{
			get { return this._pivotPoint; }
			set { this._pivotPoint = value; }
		}

		public float AnalysisAngle
		{
			get { return this._analysisAngle; }
			set { this._analysisAngle = value; }
		}

		public float ShippingAngle
		{
			get { return this._shippingAngle; }
			set { this._shippingAngle = value; }
		}

		public float MovementAngle
		{
			get {return this._movementAngle; }
			set { this._movementAngle = value; }
		}

		public int FoldOrder
		{
			get {return this._foldOrder; }
			set { this._foldOrder = value; }
		}

		#endregion

		#region IWoodMember Members
		ICutEnd IWoodMember.EndCut1
		{
			get { return this.End1; }
		}

		ICutEnd IWoodMember.EndCut2
		{
			get { return this.End2; }
		}

        public IEnumerable<IMemberDamage> Damages
        {
            get
            {
                // Reading Damages never creates a list. An unset damageList yields an empty
                // sequence, unlike the DamageList property, which allocates one.
                if (this.damageList != null)
                    return this.damageList.OfType<IMemberDamage>();

                return Enumerable.Empty<IMemberDamage>();
            }
        }

        public bool IsDamagedMember
        {
            // Goes through Damages, so checking for damage on an undamaged member allocates
            // nothing.
            get { return this.Damages.Any(); }
        }

		bool IWoodMember.IsScabRepair
		{
            get { return this.IsScabRepair; }
		}

		bool IWoodMember.IsFoldableMember
		{
            get { return this.IsFoldableMember; }
		}

		// The piece the wood member is (part 215's bevel notes read its material).
		IPiece IWoodMember.Piece => this;
		#endregion

        public DamageList DamageList
        {
            get
            {
                // Lazily creates an empty list, so this property never returns null.
                if (this.damageList == null)
                {
                    this.damageList = new DamageList();
                }
                return this.damageList;
            }
            set { this.damageList = value; }
        }

        public DadoCutList DadoCutList
        {
            get
            {
                if (this.dadocutList == null)
                {
                    this.dadocutList = new DadoCutList();
                }
                return this.dadocutList;
            }
            set { this.dadocutList = value; }
        }

        public bool OverrideAnalysisType
        {
            get { return this.overrideAnalysisType; }
            set { this.overrideAnalysisType = value; }
        }

        public override bool IsTurbowebCut
        {
            // True when either end carries a turbo web cut, unlike the properties below, which
            // need both ends to agree.
            get { return End1.IsTurboWebCut || End2.IsTurboWebCut; }
        }

        public override IEndCutCollection EndCuts
		{
			get
			{
				// The only member that recreates the collection after GetObjectData has nulled an
				// empty one.
				if (endCutCollection == null)
					endCutCollection = new EndCutCollection();
				return endCutCollection;
			}
		}

		public override bool IsVerticalCuttingCorrectedForTurboWeb
		{
			// Reads true only when both ends are corrected. The setter writes the same value to
			// both ends.
			get { return End1.TurbOWeb.IsVerticalCuttingCorrectedForTurboWeb && End2.TurbOWeb.IsVerticalCuttingCorrectedForTurboWeb; }
			set
			{
				End1.TurbOWeb.IsVerticalCuttingCorrectedForTurboWeb = value;
				End2.TurbOWeb.IsVerticalCuttingCorrectedForTurboWeb = value;

			}
		}

		public virtual bool IsManuallyTurbOWebbed
		{
			// Both ends must be manually turbo-webbed for this to read true. Setting it true and
			// then clearing one end makes it read false.
			get { return End1.TurbOWeb.IsManuallyTurbOWebbed && End2.TurbOWeb.IsManuallyTurbOWebbed; }
			set
			{
				End1.TurbOWeb.IsManuallyTurbOWebbed = value;
				End2.TurbOWeb.IsManuallyTurbOWebbed = value;
			}
		}

	    public override bool IsTurboWebApexVertical
		{
			// Combines both ends with AND, and the setter applies one value to both ends.
			get { return End1.TurbOWeb.IsTurbOWebApexVertical && End2.TurbOWeb.IsTurbOWebApexVertical; }
			set
			{
				End1.TurbOWeb.IsTurbOWebApexVertical = value;
				End2.TurbOWeb.IsTurbOWebApexVertical = value;
			}
		}

	    public override IEnumerable<IBevel> Bevels
		{
			get
			{
				int iCounter;
				// Get the newest member endcut data
				BevelCollection aBevels = new BevelCollection(2);
				// Slot 0 stands for End1 and slot 1 for End2. An end's bevel goes into its slot
				// only when its type is not None.
				if (End1.BevelInfo.BevelType != BevelType.None)
					aBevels[0] = End1.BevelInfo;
				if (End2.BevelInfo.BevelType != BevelType.None)
					aBevels[1] = End2.BevelInfo;

				//If any of the End cut values are a null(NaN) or infinity value then it has to be a point1D
				if (aBevels[0].BevelType == BevelType.DoubleLine && !aBevels[0].isValidLine(aBevels[0].A) && aBevels[0].isValidLine(aBevels[0].B))
					aBevels[0].A.Copy(aBevels[0].B);

				// Same repair for End2 as above: an invalid A line on a DoubleLine bevel takes a
				// copy of a valid B line.
				if (aBevels[1].BevelType == BevelType.DoubleLine && !aBevels[1].isValidLine(aBevels[1].A) && aBevels[1].isValidLine(aBevels[1].B))
					aBevels[1].A.Copy(aBevels[1].B);

				// Account for type 2 cuts.
				if (aBevels[0].BevelType == BevelType.Double)
				{
					// A Double bevel becomes two entries. A clone is appended with A and B
					// swapped. For example, End1 with A=L1 and B=L2 gives [End1 (L1,L2), slot 1,
					// clone (L2,L1)].
					aBevels.Add((Bevel)aBevels[0].Clone());
					iCounter = aBevels.Count - 1;
					// The original A is captured in a new Line before the clone's A is
					// overwritten, so the clone's B still receives the old A value.
					Line OrgBevelAngle = new Line(aBevels[0].A.A, aBevels[0].A.B, aBevels[0].A.C);
					aBevels[iCounter].A.Copy(aBevels[0].B);
					aBevels[iCounter].B.Copy(OrgBevelAngle);
				}
				if (aBevels[1].BevelType == BevelType.Double)
				{
					// Same swap for End2. Its clone is appended after any End1 clone, so it is
					// always the last entry.
					aBevels.Add((Bevel)aBevels[1].Clone());
					iCounter = aBevels.Count - 1;
					Line OrgBevelAngle = new Line(aBevels[1].A.A, aBevels[1].A.B, aBevels[1].A.C);
					aBevels[iCounter].A.Copy(aBevels[1].B);
					aBevels[iCounter].B.Copy(OrgBevelAngle);
				}

				// Remove all of the bevels that have no cut on them
				for (int i = 0; i < aBevels.Count; i++)
				{
					if (aBevels[i].BevelType == BevelType.None)
					{
						aBevels.RemoveAt(i);
						// Setting i to -1 makes the loop restart from index 0 after each removal.
						// For example, with [None, None, X], both leading entries are removed in
						// turn and only X remains.
						i = -1;
					}
				}

				return aBevels;
			}
		}

		public override ITurboWeb[] TurboWeb
		{
			get
			{
				// Index 0 is End1's turbo web and index 1 is End2's. A new array is built on every
				// read.
				ITurboWeb[] TempTurboWeb = new ITurboWeb[2];
				TempTurboWeb[0] = End1.TurbOWeb;
				TempTurboWeb[1] = End2.TurbOWeb;
				return TempTurboWeb;
			}
		}

		public override Polygon2D ModifiedPolygon
		{
			get 
			{
				// Lazily created. Initialize assigns null, so the first read after it returns an
				// empty polygon.
				if (_modifiedPolygon == null)
					_modifiedPolygon = new Polygon2D();
				return _modifiedPolygon; 
			}
			set { _modifiedPolygon = value; }
		}

        public PolygonFlag ModifiedPolygonFlag
        {
            get { return _modifiedPolygonFlag; }
            set { _modifiedPolygonFlag = value; }
        }

	    private IMemberMaterial MemberMaterial
		{
			// Null when Material is unset or is not an IMemberMaterial, which makes MemberDepth
			// and MemberThickness return 0.
			get { return Material as IMemberMaterial; }
		}

		public override float MemberDepth
		{
			get
			{
				if (MemberMaterial == null)
					return 0f;

				// Laying the member flat swaps the material's dimensions. With width 1.5 and depth
				// 3.5, depth reads 3.5 upright and 1.5 on flat, and MemberThickness reads the
				// other value.
				return IsOnFlat ? MemberMaterial.Width : MemberMaterial.Depth;
			}
		}

		public override float MemberThickness
		{
			get
			{
				if (MemberMaterial == null)
					return 0f;

				return IsOnFlat ? MemberMaterial.Depth : MemberMaterial.Width;
			}
		}

        public bool HasOutlookerInfo
        {
            get { return this._hasOutlookerInfo; }
            set { this._hasOutlookerInfo = value; }
        }

        public bool IsScabRepair
        {
            get { return this._isScabRepair; }
            set { this._isScabRepair = value; }
        }

        public bool IsManuallyHatched
        {
            get { return this._isManuallyHatched; }
            set { this._isManuallyHatched = value; }
        }

        public bool IsFieldInstalled
        {
            get { return this._isFieldInstalled; }
            set { this._isFieldInstalled = value; }
        }

        public bool IsUserModifiedPartNo
        {
            get { return this._isUserModifiedPartNo; }
            set { this._isUserModifiedPartNo = value; }
        }

        public bool IsUserModifiedHatch
        {
            get { return this._isUserModifiedHatch; }
            set { this._isUserModifiedHatch = value; }
        }

        public bool IsUserModifiedFieldInstall
        {
            get { return this._isUserModifiedFieldInstall; }
            set { this._isUserModifiedFieldInstall = value; }
        }

        public bool IsShipLoose
        {
            get { return this._isShipLoose; }
            set { this._isShipLoose = value; }
        }

        public bool IsSymmetricalPartNo
        {
            get { return this._isSymmetricalPartNo; }
            set { this._isSymmetricalPartNo = value; }
        }

        public bool IsBearingRelatedMaterialUpdated
        {
            get { return this._isBearingRelatedMaterialUpdated; }
            set { this._isBearingRelatedMaterialUpdated = value; }
        }

        public IMemberMaterial AltDesignOriginalMaterial
        {
            get
            {
                // Resolves the material from the stored id only when the object is missing and the
                // id is set. This covers a freshly deserialized member, whose non-serialized field
                // is null.
                if ((_altDesignOriginalMaterial == null) && (_altDesignOriginalMaterialID != Guid.Empty))
                {
                    _altDesignOriginalMaterial = MaterialDeserializeUtils.GetSerializedMaterial(_altDesignOriginalMaterial, _altDesignOriginalMaterialID) as IMemberMaterial;
                }

                return _altDesignOriginalMaterial;
            }
            set
            {
                _altDesignOriginalMaterial = value;
                // Keeps the id in step with the object so that serialization can rebuild it. Null
                // clears the id to Guid.Empty, and the getter then does no lookup.
                if (_altDesignOriginalMaterial != null)
                    _altDesignOriginalMaterialID = _altDesignOriginalMaterial.Id;
                else
                    _altDesignOriginalMaterialID = Guid.Empty;
            }
        }

        public Guid AltDesignOriginalMaterialID
        {
            get { return _altDesignOriginalMaterialID; }
        }

        public IFixity AltDesignMaterialFixity
        {
            get
            {
                if (_altDesignMaterialFixityToken == null)
                    return FixityToken.NewInstance().Fixity;
                return _altDesignMaterialFixityToken.Fixity;
            }
            set
            {
                // The value is cast to the concrete Fixity type before it is wrapped in a new
                // token, so an IFixity that is not a Fixity throws here. Null passes the cast.
                _altDesignMaterialFixityToken = FixityToken.NewInstance((Fixity)value);
            }
        }

        public bool HasStructralDadoCut
        {
            get { return this._hasStructralDadoCut; }
            set { this._hasStructralDadoCut = value; }
        }

        public MitreLong MitreLong
        {
            get { return this._mitreLong; }
            set { this._mitreLong = value; }
        }

        IMitreLong IWoodMember.MitreLong
        {
            get { return this._mitreLong; }
        }

        public override bool HasLongEdgeBevel
        {
            // Null-safe: a member without MitreLong data has no long edge bevel.
            get { return _mitreLong != null && _mitreLong.HasBevel; }
        }

        public bool IsProgramGeneratedStud
        {
            get { return isProgramGeneratedStud; }
            set { isProgramGeneratedStud = value; }
        }

		#region contructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public WoodMember()
		{
		}

		/// <summary>
		/// Restores every member field to its default state. Base initialization runs first, and
		/// the LineLocation branch reads MemberType, so the type must already be set.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			heelMember = false;
			squareCutStatus = SquareCut.Unknown;
			isSquareCutMember = false;
			originalSpliceMember = false;
            Bolts = 0;
            BoltDiameter = 0.0f;
			// Notches gets a fresh collection, while the damage and dado lists are set to null and
			// recreated lazily by their getters.
			Notches = new NotchCollection();
            DamageList = null;
            DadoCutList = null;
			GableStud = false;
			_bracingReversed = false;
			// Must come before End1 and End2 are assigned, because those setters write into this
			// collection.
			endCutCollection = new EndCutCollection();

			End1 = new CutEnd();
			End2 = new CutEnd();

			// If the member is a commercial OR a commercial hip then line locations.piecelocn
			if (MemberType == MemberType.COMMERCIAL ||
				MemberType == MemberType.COMMERCIAL_HIP)
			{
				LineLocation = LineLocn.PieceLocn;
			}
				// If the member is a torbfircom OR a commercial OR a plank OR a basic scab OR a program generated stud then piecelocn_is_outside
            else if (MemberType == MemberType.TorRefComm ||
				MemberType == MemberType.COMMERCIAL_REV ||
				MemberType == MemberType.PLANK ||
				MemberType == MemberType.BASIC_SCAB ||
                MemberType == MemberType.PROGRAM_GENERATED_STUD)
            {
                LineLocation = LineLocn.Outside;
            }
				// If the member is a tor bot chord OR a second commercial OR a plank part then piecelocn_is_inside
			else if (MemberType == MemberType.TOR_BOT_CHORD ||
				MemberType == MemberType.COMMERCIAL_SEC ||
				MemberType == MemberType.PLANK_PART)
			{
				LineLocation = LineLocn.Inside;
			}
			else
			{
				// Any member type not listed above loses its material and falls back to an inside
				// line location.
				Material = null;
				LineLocation = LineLocn.Inside;
			}

			isWebOptimized = WebOptimized.None;
			manuallySelectedBracing = BracingTypeFlag.BT_NONE;
			bearingBlock = false;
			HasOutlookerInfo = false;            
			IsScabRepair = false;
			IsManuallyHatched = false;
			IsFieldInstalled = false;
			IsUserModifiedPartNo = false;
			IsUserModifiedHatch = false;
			IsUserModifiedFieldInstall = false;
			IsShipLoose = false;
			IsSymmetricalPartNo = false;
			IsBearingRelatedMaterialUpdated = false;
            // Goes through the setter, so the stored material id is also cleared to Guid.Empty.
            AltDesignOriginalMaterial = null;
            _altDesignMaterialFixityToken = null;
			HasStructralDadoCut = false;
			this.MitreLong = new MitreLong();
            ModifiedPolygon = null;
            ModifiedPolygonFlag = PolygonFlag.UNMODIFIED;
			_isFoldableMember = false;
			_pivotPoint = new Point2D();
			_analysisAngle = 0.0f;
			_shippingAngle = 0.0f;
			_movementAngle = 0.0f;
			// -1 is used here as the fold order of a member that does not fold.
			_foldOrder = -1;
			this.overrideAnalysisType = false;
			this.isProgramGeneratedStud = false;
		}

        /// <summary>
        /// Sets label, type, input group and layer first, so the parameterless Initialize below
        /// sees the new MemberType when it chooses LineLocation. The int group is cast straight to
        /// InputGroupType.
        /// </summary>
        public void Initialize(string szLabel, MemberType eMemberType, int iInputGroup, int iLayer )
        {
			SetMemberLabel(szLabel);
            MemberType = eMemberType;
            InputGroup = ( InputGroupType )iInputGroup;
			Layer = iLayer;
            Initialize();
        }

		public bool IsCutBy(Member CutMember)
		{
			// Gathers the end cuts of both ends into one list and checks whether any of them was
			// made by CutMember, compared with ==. Returns on the first match. With no end cuts it
			// returns false.
			List<MLine> MList = new List<MLine>();
			MList.AddRange(End1.EndCuts);
			MList.AddRange(End2.EndCuts);
			for (int x = MList.Count - 1; x >= 0; x--)
			{
				if (MList[x].member == CutMember)
				{
					return true;
				}
			}
			return false;
		}

		public void ReplaceEndCut(MLine OldEndCut, MLine NewEndCut)
		{
			// Replaces every occurrence of OldEndCut at both ends, not just the first. List sizes
			// never change, and nothing is reported when no entry matches.
			for (int x = End1.EndCuts.Count - 1; x >= 0; x--)
			{
				if (End1.EndCuts[x] == OldEndCut)
				{
					End1.EndCuts[x] = NewEndCut;
				}
			}
			for (int x = End2.EndCuts.Count - 1; x >= 0; x--)
			{
				if (End2.EndCuts[x] == OldEndCut)
				{
					End2.EndCuts[x] = NewEndCut;
				}
			}
		}
		#endregion
        
        //This is not serialized, there is no backing field for this.
		public override bool IsWoodMember
		{
			get { return true; }
		}

		#region IFoldableMember Members

		Point2D IFoldableMember.PivotPoint
		{
			get { return this.PivotPoint; }
		}

		float IFoldableMember.AnalysisAngle
		{
			get { return this.AnalysisAngle; }
		}

		float IFoldableMember.ShippingAngle
		{
			get { return this.ShippingAngle; }
		}

		float IFoldableMember.MovementAngle
		{
			get { return this.MovementAngle; }
		}

		int IFoldableMember.FoldOrder
		{
			get { return this.FoldOrder; }
		}

		public bool IsGableStud
		{
			get { return this.GableStud; }
		}

		Point2D IFoldableMember.GetFoldedDownPoint2D(Point2D point)
		{
			// Folding down turns the member through AnalysisAngle minus ShippingAngle. With 0.5
			// and 0.2, points turn 0.3 radians about PivotPoint.
			return this.RotatePoint2DAboutPivotThruAngle(point, this.PivotPoint, (this.AnalysisAngle - this.ShippingAngle));
		}

		Polygon2D IFoldableMember.GetFoldedDownPolygon2D(Polygon2D polygon)
		{
			return this.RotatedPolygon2DAboutPivotThruAngle(polygon, this.PivotPoint, (this.AnalysisAngle - this.ShippingAngle));
		}

		/// <summary>
		/// Rotates a point about a pivot point thru a given angle
		/// </summary>
		/// <param name="point"></param>
		/// <param name="pivot"></param>
		/// <param name="angle"></param>
		/// <returns></returns>
		public Point2D RotatePoint2DAboutPivotThruAngle(Point2D point, Point2D pivot, float angle)
		{
			float newX, newY, pointX, pointY;
			float cosAngle, sinAngle;

			// Moves the point so the pivot is the origin, rotates it there, then adds the pivot
			// back.
			pointX = point.X - pivot.X;
			pointY = point.Y - pivot.Y;

			// System.Math works in radians, so the angle is taken as radians.
			cosAngle = (float)System.Math.Cos(angle);
			sinAngle = (float)System.Math.Sin(angle);
			// This matrix turns clockwise for a positive angle. Point (1,0) about (0,0) through
			// pi/2 gives (0,-1).
			newX = (pointX * cosAngle) + (pointY * sinAngle);
			newY = (-pointX * sinAngle) + (pointY * cosAngle);

			return new Point2D(pivot.X + newX, pivot.Y + newY);
		}

		public Polygon2D RotatedPolygon2DAboutPivotThruAngle(Polygon2D poly, Point2D pivot, float angle)
		{
			// Each vertex is rotated in enumeration order into an array sized from poly.Count. An
			// empty polygon gives an empty polygon.
			Point2D[] pts = new Point2D[poly.Count];
			int cnt = 0;

			foreach (Point2D p in poly)
			{
				pts[cnt] = this.RotatePoint2DAboutPivotThruAngle(p, pivot, angle);
				cnt++;
			}
			return new Polygon2D(pts);
		}
		#endregion

		#region ICloneable

        public override object Clone()
        {
            // The base clone is completed here by giving the copy its own collections, polygon and
            // mitre data through Clone, so edits to them do not reach this member.
            WoodMember wood = (WoodMember)base.Clone();

            // Reads go through the lazy getters, which create empty lists when none exist, so the
            // clone receives a copied list either way.
            wood.DamageList = (this.DamageList == null ? null : (DamageList)this.DamageList.Clone());
            wood.endCutCollection = (endCutCollection == null ? null : (EndCutCollection)endCutCollection.Clone());
            wood.DadoCutList = (this.DadoCutList == null ? null : (DadoCutList)this.DadoCutList.Clone());
            wood.Notches = (this.Notches == null ? null : (NotchCollection)this.Notches.Clone());
            wood.ModifiedPolygon = (this.ModifiedPolygon == null ? null : (Polygon2D)this.ModifiedPolygon.Clone());
            // Assigning through the setter wraps the value in a new FixityToken owned by the
            // clone.
            wood.AltDesignMaterialFixity = (this.AltDesignMaterialFixity == null ? null : this.AltDesignMaterialFixity);
            wood.MitreLong = (this.MitreLong == null ? null : (MitreLong)this.MitreLong.Clone());
            wood.BracingReversed = this._bracingReversed;
            wood.IsFoldableMember = this._isFoldableMember;
            wood.PivotPoint = this._pivotPoint;
            wood.AnalysisAngle = this._analysisAngle;
            wood.ShippingAngle = this._shippingAngle;
            wood.MovementAngle = this._movementAngle;
            wood.FoldOrder = this._foldOrder;

            return wood;
        }

		/// <summary>
		/// Copies the values of a WoodPart object into this WoodPart object
		/// </summary>
		/// <param name="from">Object reference of member to copy</param>
		public override void Copy(Member from)
		{
			// Copying from null or from itself is a no-op, which also keeps the collections below
			// from being rebuilt from themselves.
			if (from == null || this == from)
				return;
			
			// Base fields come first. The three flags after it are declared on Member, so they are
			// copied even when the source is not a WoodMember.
			base.Copy(from);           
			IsHeelMbr = from.IsHeelMbr;
			IsOriginalSpliceMember = from.IsOriginalSpliceMember;
            IsWebOptimized = from.IsWebOptimized;

			WoodMember WoodMbr = from as WoodMember;

			if (WoodMbr != null)
			{
				SqCutStatus			= from.SqCutStatus;
				IsSquareCutMember	= from.IsSquareCutMember;
                Bolts = WoodMbr.Bolts;
                BoltDiameter = WoodMbr.BoltDiameter;
				GableStud			= WoodMbr.GableStud;
				ManuallySelectedBracing = WoodMbr.ManuallySelectedBracing;
				BearingBlock = WoodMbr.BearingBlock;
				HasOutlookerInfo = WoodMbr.HasOutlookerInfo;
				IsScabRepair = WoodMbr.IsScabRepair;
				IsManuallyHatched = WoodMbr.IsManuallyHatched;
				IsFieldInstalled = WoodMbr.IsFieldInstalled;
				IsUserModifiedPartNo = WoodMbr.IsUserModifiedPartNo;
				IsUserModifiedHatch = WoodMbr.IsUserModifiedHatch;
				IsUserModifiedFieldInstall = WoodMbr.IsUserModifiedFieldInstall;
				IsShipLoose = WoodMbr.IsShipLoose;
				ModifiedPolygonFlag = WoodMbr.ModifiedPolygonFlag;
				AltDesignOriginalMaterial = WoodMbr.AltDesignOriginalMaterial;
				HasStructralDadoCut = WoodMbr.HasStructralDadoCut;
				OverrideAnalysisType = WoodMbr.OverrideAnalysisType;
				// Reads the source's field rather than its property, so a source without notches
				// is not given an empty collection. The target gets a new collection filled by
				// Copy.
				notches = (WoodMbr.notches == null ? null : new NotchCollection());
				if (notches != null)
				    notches.Copy(WoodMbr.notches);
				// The end cuts are copied into a new collection, so End1 and End2 of this member
				// no longer share state with the source.
				endCutCollection = (WoodMbr.endCutCollection == null ? null : new EndCutCollection());
				if (endCutCollection != null)
					endCutCollection.Copy(WoodMbr.endCutCollection);
				DamageList = (WoodMbr.DamageList == null ? null : (DamageList)WoodMbr.DamageList.Clone());
				DadoCutList = (WoodMbr.DadoCutList == null ? null : (DadoCutList)WoodMbr.DadoCutList.Clone());
				// A fresh polygon is created and then filled by Copy, rather than sharing the
				// source's instance.
				ModifiedPolygon = (WoodMbr.ModifiedPolygon == null ? null : new Polygon2D());
				if (_modifiedPolygon != null)
					_modifiedPolygon.Copy(WoodMbr._modifiedPolygon);

                // The getter returns a new Fixity on every read, so the source's fixity is stored
                // through the setter, in a token of this member's own.
                AltDesignMaterialFixity = WoodMbr.AltDesignMaterialFixity;
                // Copies into this member's existing MitreLong, which Initialize created, instead
                // of replacing the object.
                this.MitreLong.Copy(WoodMbr.MitreLong);
                this._bracingReversed = WoodMbr.BracingReversed;
                this._isFoldableMember = WoodMbr.IsFoldableMember;
                this._pivotPoint = WoodMbr.PivotPoint;
                this._analysisAngle = WoodMbr.AnalysisAngle;
                this._shippingAngle = WoodMbr.ShippingAngle;
                this._movementAngle = WoodMbr.MovementAngle;
                this._foldOrder = WoodMbr.FoldOrder;
                this.isProgramGeneratedStud = WoodMbr.IsProgramGeneratedStud;
			}

		}

		#endregion 

        #region Serialization



        public WoodMember(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Empty collections are set to null before base serialization writes the fields, so they
        /// are not stored. This changes the live object, and the lazy getters recreate the
        /// collections on the next read.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //Custom serialization datamembers
            if (this.damageList != null && this.damageList.Count == 0)
                this.damageList = null;

            if (_modifiedPolygon != null && _modifiedPolygon.Count == 0)
                _modifiedPolygon = null;

            if (dadocutList != null && dadocutList.Count == 0)
                dadocutList = null;

			if (endCutCollection != null && endCutCollection.Count == 0)
				endCutCollection = null;

            if (notches != null && notches.Count == 0)
                notches = null;

            base.GetObjectData(info, context);
        }

		/// <summary>
		/// Runs during deserialization to patch fields from the stored data.
		/// </summary>
		protected override void FixSerialization(SerializationInfo info)
		{
			base.FixSerialization(info);

			// When the stored data holds a Fixity under this name, it is wrapped in a new token.
			// Otherwise the deserialized token, even a null one, is passed through
			// FixityToken.Intern.
			if (SerializationHelper.ContainsName(info, "WoodMember+_altDesignMaterialFixity"))
			{
				_altDesignMaterialFixityToken = FixityToken.NewInstance(
                    (Fixity)info.GetValue("WoodMember+_altDesignMaterialFixity", typeof(Fixity)));
			}
			else
			{			
				_altDesignMaterialFixityToken = FixityToken.Intern(_altDesignMaterialFixityToken);
			}
			// Stored data without this entry leaves the flag false instead of relying on whatever
			// deserialization produced.
			if (!SerializationHelper.ContainsName(info, "WoodMember+overrideAnalysisType"))
				this.overrideAnalysisType = false;
		}
		#endregion
    }
}
