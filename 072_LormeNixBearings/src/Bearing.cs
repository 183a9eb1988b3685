/*
 * Extends AlmedexBearing with truss-design settings: plate and Kzcp factors, gravity, shear and
 * wall-release flags, truss zone, chord gap values, connection angles and a material choice. It
 * also converts to and from member-bearing data (StandaloneBearingData out, FillFromIMemberBearing
 * in). Equals, Copy and Initialize each list these extra fields by hand. The two ConnectionJoint
 * links can be kept out of normal field serialization. SetupCrossStreamSerializationCollection
 * records their indexes in a shared collection, and GetObjectData then leaves them out. On load,
 * the deserialization constructor restores the fields, RepopulateCrossStreamReferences reattaches
 * the joints from the collection, and OnDeserialization rebuilds the material.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security;

using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Units;
using BearingFixity = LormeNix.FabricatedItems.BearingFixity;
using LormeNix.ModeledTruss;
using LormeNix.BuildingCode.NorthAmerica.NAEngineering.Geometry;
using SupportingEntityType = LormeNix.ModeledTruss.SupportingEntityType;

namespace LormeNix.Bearings
{
	/// <summary>
	/// A field added here must also go into Initialize, Copy and Equals by hand if it is to get a
	/// default, be copied and take part in comparison.
	/// </summary>
	[Serializable]
	public class Bearing : AlmedexBearing, ISerializable, IDeserializationCallback, ICrossStreamSerialization
	{
		private float _bearingPlateIncreaseFactor;
		private bool _gravityBearing;
		private bool _releasedAtWall;
		private bool _shearBearing;
		private bool _useBearingSizeKzcpFactor;
		private float _bearingSupportDepth;
		private float _bearingSizeKzcpFactor;
		private LormeNix.Analogs.ConnectionJoint _vpFromJoint;
		private LormeNix.Analogs.ConnectionJoint _vpToJoint;
		private LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone trussZone;
		/// <summary>
		/// Initialize sets this and _bottomChordExtend to -1; Equals compares both exactly and Copy
		/// copies them directly.
		/// </summary>
		private float topChordGap;
		private float _bottomChordExtend;
		/// <summary>
		/// Null stands for Guid.Empty, because the MemberBearingID setter stores null whenever it
		/// is given Guid.Empty.
		/// </summary>
		private Guid? memberBearingID;
		/// <summary>
		/// Held in internal angle units. Initialize sets a single 90-degree entry, and
		/// ConnectionAngle uses the list only when it has exactly one entry and no manual value is
		/// set.
		/// </summary>
		private float[] connectionAngles;
		private BearingMaterialChoiceTypeEnum _bearingMaterialChoiceType;
		private ApplyFlushPlate _applyFlushPlate;
		private float _requiredSizeOnGeometry;
		/// <summary>
		/// May be null; the ConnectingEntityIDs getter turns null into an empty sequence, but
		/// Equals treats null and an empty sequence as different.
		/// </summary>
		private IEnumerable<Guid> connectingEntityIDs;
		private bool unique;
		private bool _isDesignHangerAsStandardBearing;
		/// <summary>
		/// Negative means no manual value (Initialize sets -1). Any value of 0 or more overrides
		/// connectionAngles in ConnectionAngle, and setting a negative value through
		/// ConnectionAngle returns to the computed angle.
		/// </summary>
		private float connectionAngleManuallySetByUser;
		/// <summary>
		/// Index of the joint in a CrossStreamSerializationCollection. While this field has a
		/// value, GetObjectData writes the joint as null.
		/// </summary>
		private int? vpFromJointSerializationLocation;
		private int? vpToJointSerializationLocation;

		/// <summary>
		/// Initialize runs first so that any field SetFields does not assign keeps its default. The
		/// loop then looks for an "_userDefined" entry, copies it into UserDefinedForcePerpToGrain
		/// and stops at the first match; without that entry the value from SetFields or Initialize
		/// stays.
		/// </summary>
		protected Bearing(SerializationInfo info, StreamingContext context)
		{
			Initialize();
			SerializationHelper.SetFields(this, info, context);

			var e = info.GetEnumerator();

			while (e.MoveNext())
			{
				if (e.Current.Name == "_userDefined")
				{
					UserDefinedForcePerpToGrain = (int)info.GetValue("_userDefined", typeof(int));
					return;
				}
			}
		}

		/// <summary>
		/// UserDefined and BetterMaterial map to localized resource strings; NoChoice and any other
		/// value give an empty string.
		/// </summary>
		public static string MapBearingMaterialChoiceTypeEnumToString(BearingMaterialChoiceTypeEnum materialChoiceType)
		{
			switch (materialChoiceType)
			{
				case BearingMaterialChoiceTypeEnum.UserDefined:
					return GlobalResources.GetString("BearingMaterialChoice_UserDefined");
				case BearingMaterialChoiceTypeEnum.BetterMaterial:
					return GlobalResources.GetString("BearingMaterialChoice_SameAsTrussOrBetter");
				default:
					return string.Empty;

			}
		}

		/// <summary>
		/// A null or empty string gives NoChoice, an exact match of the UserDefined resource string
		/// gives UserDefined, and any other non-empty text gives BetterMaterial. So the three
		/// outputs of MapBearingMaterialChoiceTypeEnumToString map back to their enums.
		/// </summary>
		public static BearingMaterialChoiceTypeEnum MapBearingMaterialChoiceTypeStringToEnum(string nonMaterialChoice)
		{
			if (string.IsNullOrEmpty(nonMaterialChoice))
				return BearingMaterialChoiceTypeEnum.NoChoice;

			return nonMaterialChoice == GlobalResources.GetString("BearingMaterialChoice_UserDefined")
				? BearingMaterialChoiceTypeEnum.UserDefined
				: BearingMaterialChoiceTypeEnum.BetterMaterial;
		}

		/// <summary>
		/// Zero counts as set, since Initialize marks "not set" with -1.
		/// </summary>
		private bool IsConnectionAngleManuallySetByUser => connectionAngleManuallySetByUser >= 0;

		/// <summary>
		/// Midpoint of the rectangle from BearingRectF(0.0f), which is called four times, once per
		/// edge.
		/// </summary>
		public LormeNix.Geometry.Point2D CenterPt => new LormeNix.Geometry.Point2D((BearingRectF(0.0f).Left +
			BearingRectF(0.0f).Right) / 2.0f, (BearingRectF(0.0f).Top + BearingRectF(0.0f).Bottom) / 2.0f);

		/// <summary>
		/// Same value as UserDefinedForcePerpToGrain; Update, Copy and Equals all go through this
		/// alias.
		/// </summary>
		public int UserDefined
		{
			get => UserDefinedForcePerpToGrain;
			set => UserDefinedForcePerpToGrain = value;
		}

		public float BearingPlateIncreaseFactor
		{
			get => _bearingPlateIncreaseFactor;
			set => _bearingPlateIncreaseFactor = value;
		}

		public bool IsGravityBearing
		{
			get => _gravityBearing;
			set => _gravityBearing = value;
		}

		public bool ReleasedAtWall
		{
			get => _releasedAtWall;
			set => _releasedAtWall = value;
		}

		/// <summary>
		/// The released state reported to the base type is the gravity-bearing flag.
		/// </summary>
		public override bool IsReleasedBearing => IsGravityBearing;

		public override bool IsReleasedAtWall => ReleasedAtWall;

		public bool IsShearBearing
		{
			get => _shearBearing;
			set => _shearBearing = value;
		}

		public bool UseBearingSizeKzcpFactor
		{
			get => _useBearingSizeKzcpFactor;
			set => _useBearingSizeKzcpFactor = value;
		}

		public float BearingSupportDepth
		{
			get => _bearingSupportDepth;
			set => _bearingSupportDepth = value;
		}

		public float BearingSizeKzcpFactor
		{
			get => _bearingSizeKzcpFactor;
			set => _bearingSizeKzcpFactor = value;
		}

		/// <summary>
		/// Empty when there is no from-joint or it has no joint2; otherwise the iID of that joint2.
		/// </summary>
		public override string BearingID => vpFromJoint == null || vpFromJoint.joint2 == null
			? string.Empty
			: vpFromJoint.joint2.iID.ToString();

		/// <summary>
		/// Same null rules as BearingID, but reads the Label of joint2.
		/// </summary>
		public override string BearingLabel => vpFromJoint == null || vpFromJoint.joint2 == null
			? string.Empty
			: vpFromJoint.joint2.Label.ToString();

		public Analogs.ConnectionJoint vpFromJoint
		{
			get => _vpFromJoint;
			set => _vpFromJoint = value;
		}

		public Analogs.ConnectionJoint vpToJoint
		{
			get => _vpToJoint;
			set => _vpToJoint = value;
		}

		public LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone TrussZone
		{
			get => trussZone;
			set => trussZone = value;
		}

		public float TopChordGap
		{
			get => topChordGap;
			set => topChordGap = value;
		}

		public float BottomChordExtend
		{
			get => _bottomChordExtend;
			set => _bottomChordExtend = value;
		}

		/// <summary>
		/// False when no snap member is set; true for both TopChord and TopChordShear members.
		/// </summary>
		public bool IsATopChordBearing => SnapEdgeMbr != null && (
			SnapEdgeMbr.MemberType == MemberType.TopChord ||
			SnapEdgeMbr.MemberType == MemberType.TopChordShear);

		public BearingMaterialChoiceTypeEnum BearingMaterialChoiceType
		{
			get => _bearingMaterialChoiceType;
			set => _bearingMaterialChoiceType = value;
		}

		public ApplyFlushPlate ApplyFlushPlate
		{
			get => _applyFlushPlate;
			set => _applyFlushPlate = value;
		}

		public float RequiredSizeOnGeometry
		{
			get => _requiredSizeOnGeometry;
			set => _requiredSizeOnGeometry = value;
		}

		/// <summary>
		/// The getter gives Guid.Empty when nothing is stored, so the getter and setter round-trip
		/// Guid.Empty through null.
		/// </summary>
		public Guid MemberBearingID
		{
			get
			{
				if (!memberBearingID.HasValue)
					return Guid.Empty;

				return memberBearingID.Value;
			}
			set
			{
				if (value == Guid.Empty)
					memberBearingID = null;
				else
					memberBearingID = value;
			}
		}

		public override Guid ID => MemberBearingID;

		/// <summary>
		/// This property will always return a value; if it was set manually, that value is returned.
		/// Otherwise, if the ConnectionAngles is null this property will return 90.
		/// If there are zero or more then one, it will also return 90.
		/// If there is only one, it will return that one.
		/// </summary>
		public float ConnectionAngle
		{
			get
			{
				if (IsConnectionAngleManuallySetByUser)
					return connectionAngleManuallySetByUser;

				if (connectionAngles == null || connectionAngles.Count() == 0)
					return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(90.0f, AngleMeasurementUnit.Degrees);

				if (connectionAngles.Count() > 1)
					return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(90.0f, AngleMeasurementUnit.Degrees);

				// The single stored angle is returned as is, already in internal units, with no
				// conversion.
				return connectionAngles.First();
			}
			set { connectionAngleManuallySetByUser = value; }
		}

		/// <summary>
		/// Folds ConnectionAngle into the 0 to 90 degree range. In degrees, 120 gives 180 - 120 =
		/// 60, 200 gives 200 - 180 = 20, 300 gives 360 - 300 = 60, and 180 gives 0. An angle below
		/// 0 or above 360 can only come from connectionAngles, because manual values are never
		/// negative; such an angle falls through to 90.
		/// </summary>
		public float EquivalentAcuteBearingWallAngle
		{
			get
			{
				var angle = this.ConnectionAngle;
				var ninetyDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(90.0f, AngleMeasurementUnit.Degrees);
				var oneHundredEightyDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(180.0f, AngleMeasurementUnit.Degrees);
				var twoHundredSeventyDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(270.0f, AngleMeasurementUnit.Degrees);
				var threeHundredSixtyDegrees = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(360.0f, AngleMeasurementUnit.Degrees);

				if (angle >= 0 && angle < ninetyDegrees)
				{
					return angle;
				}

				if (angle >= ninetyDegrees && angle < oneHundredEightyDegrees)
				{
					return oneHundredEightyDegrees - angle;
				}

				if (angle >= oneHundredEightyDegrees && angle < twoHundredSeventyDegrees)
				{
					return angle - oneHundredEightyDegrees;
				}

				if (angle >= twoHundredSeventyDegrees && angle <= threeHundredSixtyDegrees)
				{
					return threeHundredSixtyDegrees - angle;
				}

				return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(90.0f, AngleMeasurementUnit.Degrees);
			}
		}

		public bool Unique
		{
			get => unique;
			set => unique = value;
		}

		public bool IsDesignHangerAsStandardBearing
		{
			get => _isDesignHangerAsStandardBearing;
			set => _isDesignHangerAsStandardBearing = value;
		}

		/// <summary>
		/// The base update runs first. updateFrom must be a BearingOptions, because the explicit
		/// cast throws InvalidCastException for any other IBearingOptions.
		/// </summary>
		public override void Update(IBearingOptions updateFrom)
		{
			base.Update(updateFrom);
			UserDefined = updateFrom.UserDefinedBearingStress;
			BearingMaterialChoiceType = (BearingMaterialChoiceTypeEnum)updateFrom.BearingMatChoiceTypeValue;
			IsDesignHangerAsStandardBearing = ((BearingOptions)updateFrom).IsDesignHangerAsStandardBearing;
		}

		/// <summary>
		/// Never null for readers. The setter stores the sequence reference as given, and Copy
		/// shares that same reference.
		/// </summary>
		public IEnumerable<Guid> ConnectingEntityIDs
		{
			get
			{
				if (connectingEntityIDs == null)
					return Enumerable.Empty<Guid>();

				return connectingEntityIDs;
			}
			set { connectingEntityIDs = value; }
		}

		public Bearing() { }

		public Bearing(float xloc, float size, float depth, BearingFixity type, BearingLocation edge)
			: base(xloc, size, depth, type, edge)
		{ }

		public Bearing(float xloc, float size, float depth, BearingFixity type, BearingLocation edge, BearingSymbol symbol)
			: base(xloc, size, depth, type, edge, symbol)
		{ }

		/// <summary>
		/// Runs the base defaults first, then overrides size, contact length, SizeY and depth. It
		/// also resets the Bearing fields, including the -1 markers for the chord gaps and the
		/// manual angle. The deserialization constructor calls it before reading stored fields.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			Size = 3.5f;
			ContactLength = 3.5f;
			SizeY = 6.0f;
			Depth = 6.0f;
			vpFromJoint = null;
			vpToJoint = null;
			UserDefined = 0;
			BearingPlateIncreaseFactor = 1.0f;
			IsGravityBearing = false;
			ReleasedAtWall = false;
			IsShearBearing = false;
			UseBearingSizeKzcpFactor = false;
			BearingSupportDepth = 1.5f;
			BearingSizeKzcpFactor = 1.0f;
			TrussZone = BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone.Interior;
			topChordGap = -1f;
			_bottomChordExtend = -1f;
			connectionAngles = new[]
			{
				UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(90.0f, AngleMeasurementUnit.Degrees)
			};
			connectionAngleManuallySetByUser = -1f; // -1f means it has never been set
			_bearingMaterialChoiceType = BearingMaterialChoiceTypeEnum.BetterMaterial;
			_applyFlushPlate = ApplyFlushPlate.Threshold;
			_requiredSizeOnGeometry = 0.0f;
			connectingEntityIDs = null;
			IsDesignHangerAsStandardBearing = false;
		}

		/// <summary>
		/// Builds the member-bearing form. Start and End lie around Point according to Location:
		/// with Point.X = 10 and Size = 4, Middle gives 8..12, Left 10..14 and Right 6..10. Any
		/// other location leaves Start, End and Justification at their defaults. Unmatched fixity,
		/// snap and symbol values map to ContinuousBearing, Up and Wood.
		/// </summary>
		public StandaloneBearingData StandaloneBearingData()
		{
			var result = default(StandaloneBearingData);

			void SetupStartEndAndJustification()
			{
				switch (Location)
				{
					case BearingLocation.Middle:
						result.Start = ShiftPointX(Point, -Size / 2.0f);
						result.End = ShiftPointX(Point, Size / 2.0f);
						result.Justification = Justification.Center;
						return;
					case BearingLocation.Left:
						result.Start = Point;
						result.End = ShiftPointX(Point, Size);
						result.Justification = Justification.Left;
						return;
					case BearingLocation.Right:
						result.Start = ShiftPointX(Point, -Size);
						result.End = Point;
						result.Justification = Justification.Right;
						return;
					default:
						return;
				}
			}

			SupportType GetSupportType()
			{
				switch (FixityType)
				{
					case BearingFixity.Uplift:
						return SupportType.Uplift;
					case BearingFixity.Lateral:
						return SupportType.Lateral;
					case BearingFixity.Outrigger:
						return SupportType.Outrigger;
					default:
						return SupportType.ContinuousBearing;
				}
			}

			SnapDirection GetSnapDirection()
			{
				switch (SnapDir)
				{
					case BearingSnapDir.BRG_SNAP_X_POS:
						return SnapDirection.Right;
					case BearingSnapDir.BRG_SNAP_X_NEG:
						return SnapDirection.Left;
					case BearingSnapDir.BRG_SNAP_Y_NEG:
						return SnapDirection.Down;
					default:
						return SnapDirection.Up;
				}
			}

			SupportingEntityType GetSupportingEntityType()
			{
				switch (SymbolType)
				{
					case BearingSymbol.SymbolSteel:
						return SupportingEntityType.Steel;
					case BearingSymbol.SymbolJackStud:
						return SupportingEntityType.Jackpost;
					case BearingSymbol.Hanger:
						return SupportingEntityType.Hanger;
					case BearingSymbol.SymbolWitness:
						return SupportingEntityType.Witness;
					case BearingSymbol.SymbolUnbrace:
						return SupportingEntityType.Lateral;
					case BearingSymbol.SymbolRidge:
						return SupportingEntityType.Ridge;
					default:
						return SupportingEntityType.Wood;
				}
			}

			SetupStartEndAndJustification();
			result.SupportType = GetSupportType();
			result.SnapDirection = GetSnapDirection();
			result.SupportingEntityType = GetSupportingEntityType();
			return result;
		}

		/// <summary>
		/// Returns a new point moved along X only; Y is kept.
		/// </summary>
		internal static Point2D ShiftPointX(Point2D point, float xShiftValue)
		{
			return new Point2D(point.X + xShiftValue, point.Y);
		}

		/// <summary>
		/// Inverse of StandaloneBearingData. For Start (2,0) and End (8,0), Point becomes (5,0)
		/// with Middle location and Size 6. Only the X extent counts toward Size. Point must be set
		/// before SetupSnapDirection, because that step nudges it by Tolerance.Distance: left or
		/// right in X, and +Y for Down, -Y for Up. A near-zero size forces the jack-stud symbol,
		/// and the bearing is then marked user-modified.
		/// </summary>
		public void FillFromIMemberBearing(IMemberBearing memberBearing, TrussConnectionChordType snapMemberType)
		{
			void SetupSnapDirection()
			{
				switch (memberBearing.SnapDirection)
				{
					case SnapDirection.Left:
						SnapDir = BearingSnapDir.BRG_SNAP_X_NEG;
						Point = new Point2D(Point.X - Tolerance.Distance, Point.Y);
						return;
					case SnapDirection.Right:
						SnapDir = BearingSnapDir.BRG_SNAP_X_POS;
						Point = new Point2D(Point.X + Tolerance.Distance, Point.Y);
						return;
					case SnapDirection.Down:
						SnapDir = BearingSnapDir.BRG_SNAP_Y_NEG;
						Point = new Point2D(Point.X, Point.Y + Tolerance.Distance);
						return;
					default:
						SnapDir = BearingSnapDir.BRG_SNAP_Y_POS;
						Point = new Point2D(Point.X, Point.Y - Tolerance.Distance);
						break;
				}
			}

			void SetupSnapMemberType()
			{
				switch (snapMemberType)
				{
					case TrussConnectionChordType.TopChord:
						SnapToMbrType = (int)AttachedEdge.Top;
						break;
					case TrussConnectionChordType.BottomChord:
						SnapToMbrType = (int)AttachedEdge.Bottom;
						break;
					default:
						SnapToMbrType = (int)AttachedEdge.None;
						break;
				}
			}

			BearingFixity BearingFixity()
			{
				switch (memberBearing.SupportType)
				{
					case SupportType.ContinuousBearing:
						return LormeNix.FabricatedItems.BearingFixity.Continuous;
					case SupportType.Outrigger:
						return LormeNix.FabricatedItems.BearingFixity.Outrigger;
					case SupportType.Uplift:
						return LormeNix.FabricatedItems.BearingFixity.Uplift;
					case SupportType.Lateral:
						return LormeNix.FabricatedItems.BearingFixity.Lateral;
					default:
						return LormeNix.FabricatedItems.BearingFixity.Continuous;
				}
			}

			BearingSymbol BearingSymbolType()
			{
				switch (memberBearing.SupportingEntityType)
				{
					case SupportingEntityType.Wood:
						return BearingSymbol.SymbolWood;
					case SupportingEntityType.Steel:
						return BearingSymbol.SymbolSteel;
					case SupportingEntityType.Lateral:
						return BearingSymbol.SymbolUnbrace;
					case SupportingEntityType.Ridge:
						return BearingSymbol.SymbolRidge;
					case SupportingEntityType.Jackpost:
						return BearingSymbol.SymbolJackStud;
					case SupportingEntityType.Witness:
						return BearingSymbol.SymbolWitness;
					case SupportingEntityType.Hanger:
						return BearingSymbol.Hanger;
					default:
						return BearingSymbol.SymbolWood;
				}
			}
			
			Point = memberBearing.Start.CalcMidpoint(memberBearing.End);
			Location = BearingLocation.Middle;
			Size = Math.Abs(memberBearing.End.X - memberBearing.Start.X);
			SetupSnapDirection();
			SetupSnapMemberType();
			FixityType = BearingFixity();
			SymbolType = BearingSymbolType();

			if (Tolerance.IsNearZero(Size))
			{
				SymbolType = BearingSymbol.SymbolJackStud;
			}

			UserModified = true;
		}


		/// <summary>
		/// Checks only the side asked for: true for LeftEndZone when isOnLeftZone is true, or
		/// RightEndZone when it is false. Interior always gives false.
		/// </summary>
		public bool IsOnLeftZoneOrRightZone(bool isOnLeftZone)
		{
			if (isOnLeftZone && TrussZone == LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone.LeftEndZone)
				return true;
			if (!isOnLeftZone && TrussZone == LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces.TrussZone.RightEndZone)
				return true;

			return false;
		}

		/// <summary>
		/// Requires the exact same runtime type as well as base equality. The plate factor and
		/// support depth are compared within tolerance, and the angle lists within Tolerance.Angle.
		/// The Kzcp factor, the chord gaps and the manual angle are compared exactly, and the
		/// joints by reference. _applyFlushPlate, _requiredSizeOnGeometry and Unique are not
		/// compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			Bearing cBearing = (Bearing)obj;
			return (base.Equals(obj) && this.UserDefined == cBearing.UserDefined &&
				Tolerance.IsNearEqual(this.BearingPlateIncreaseFactor, cBearing.BearingPlateIncreaseFactor) &&
				this.IsGravityBearing == cBearing.IsGravityBearing &&
				this.IsReleasedAtWall == cBearing.IsReleasedAtWall &&
				this.IsShearBearing == cBearing.IsShearBearing &&
				Tolerance.IsNearEqual(this.BearingSupportDepth, cBearing.BearingSupportDepth) &&
				this.UseBearingSizeKzcpFactor == cBearing.UseBearingSizeKzcpFactor &&
				this.BearingSizeKzcpFactor == cBearing.BearingSizeKzcpFactor &&
				this.IsDesignHangerAsStandardBearing == cBearing.IsDesignHangerAsStandardBearing &&
				this.vpFromJoint == cBearing.vpFromJoint &&
				this.vpToJoint == cBearing.vpToJoint &&
				this.TrussZone == cBearing.TrussZone &&
				this.topChordGap == cBearing.topChordGap &&
				this._bottomChordExtend == cBearing._bottomChordExtend &&
				this.AreConnectionAnglesEqual(cBearing.connectionAngles) &&
				this.connectionAngleManuallySetByUser == cBearing.connectionAngleManuallySetByUser &&
				this._bearingMaterialChoiceType == cBearing._bearingMaterialChoiceType &&
				((this.connectingEntityIDs == null && cBearing.connectingEntityIDs == null) || (this.connectingEntityIDs != null && cBearing.connectingEntityIDs != null && this.connectingEntityIDs.SequenceEqual(cBearing.connectingEntityIDs))));
		}

		/// <summary>
		/// Uses only the base hash; since Equals also requires base.Equals, equal Bearings keep the
		/// base's hash agreement.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// True when both lists are null, false when only one is null. Otherwise the lists must
		/// have the same count and match element by element in order within Tolerance.Angle, so
		/// [90, 0] and [0, 90] are not equal.
		/// </summary>
		private bool AreConnectionAnglesEqual(IEnumerable<float> connectionAnglesFrom)
		{
			if (connectionAnglesFrom == null && this.connectionAngles == null)
				return true;
			if (connectionAnglesFrom != null && this.connectionAngles != null && connectionAnglesFrom.Count() == connectionAngles.Count())
			{
				for (int idx = 0; idx < connectionAnglesFrom.Count(); ++idx)
				{
					if (Tolerance.IsNearEqual(connectionAnglesFrom.ElementAt(idx), connectionAngles.ElementAt(idx), Tolerance.Angle) == false)
						return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// A null source leaves the current angles unchanged. ToArray gives this bearing its own
		/// array, so later changes to the source do not reach it.
		/// </summary>
		public void CloneAndSetConnectionAngles(IEnumerable<float> connectionAnglesToCloneFrom)
		{
			if (connectionAnglesToCloneFrom == null)
				return;

			this.connectionAngles = connectionAnglesToCloneFrom.ToArray();
		}

		/// <summary>
		/// Does nothing for null or for itself. The base state is copied first, and the Bearing
		/// fields only when the source is a Bearing. Joints and connectingEntityIDs are shared by
		/// reference, while connection angles are copied into a new array. Unique and
		/// memberBearingID are not copied.
		/// </summary>
		public override void Copy(AlmedexBearing from)
		{
			if (from == null || ReferenceEquals(this, from))
				return;

			base.Copy(from);

			if (from is Bearing fromAsBearing)
			{
				this.UserDefined = fromAsBearing.UserDefined;
				this.BearingPlateIncreaseFactor = fromAsBearing.BearingPlateIncreaseFactor;
				this.IsGravityBearing = fromAsBearing.IsGravityBearing;
				this.ReleasedAtWall = fromAsBearing.ReleasedAtWall;
				this.IsShearBearing = fromAsBearing.IsShearBearing;
				this.BearingSupportDepth = fromAsBearing.BearingSupportDepth;
				this.UseBearingSizeKzcpFactor = fromAsBearing.UseBearingSizeKzcpFactor;
				this.BearingSizeKzcpFactor = fromAsBearing.BearingSizeKzcpFactor;
				this.IsDesignHangerAsStandardBearing = fromAsBearing.IsDesignHangerAsStandardBearing;
				this.vpFromJoint = fromAsBearing.vpFromJoint;
				this.vpToJoint = fromAsBearing.vpToJoint;
				this.TrussZone = fromAsBearing.TrussZone;
				this.topChordGap = fromAsBearing.topChordGap;
				this._bottomChordExtend = fromAsBearing._bottomChordExtend;
				this.CloneAndSetConnectionAngles(fromAsBearing.connectionAngles);
				this.connectionAngleManuallySetByUser = fromAsBearing.connectionAngleManuallySetByUser;
				this._bearingMaterialChoiceType = fromAsBearing._bearingMaterialChoiceType;
				this._applyFlushPlate = fromAsBearing._applyFlushPlate;
				this._requiredSizeOnGeometry = fromAsBearing._requiredSizeOnGeometry;
				this.connectingEntityIDs = fromAsBearing.connectingEntityIDs;
			}
		}

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			//This temporarily clears out references to possible very large analog elements (vpFromJoint and vpToJoint) before serializing, but repopulates them after so that the original object is unaffected.
			//This greatly improves performance.
			LormeNix.Analogs.ConnectionJoint tempFromJoint = _vpFromJoint;
			// Only a joint that SetupCrossStreamSerializationCollection registered has a location;
			// an unregistered joint stays in place and is written with the other fields.
			if (vpFromJointSerializationLocation.HasValue) _vpFromJoint = null;

			LormeNix.Analogs.ConnectionJoint tempToJoint = _vpToJoint;
			if (vpToJointSerializationLocation.HasValue) _vpToJoint = null;

			//serialize everything else
			SerializationHelper.GetFieldData(this, info, context);

			//And now repopulate the bearing with the link ConnectionJoints
			_vpFromJoint = tempFromJoint;
			// The location fields are still set while field data is gathered above, so the indexes
			// go out with the fields for RepopulateCrossStreamReferences to use on load.
			_vpToJoint = tempToJoint;

			//Clear out the serialization locations so they don't get reused by this object. If need be, they'll be repopulated in the deserialization constructor
			vpFromJointSerializationLocation = null;
			vpToJointSerializationLocation = null;
		}

		/// <summary>
		/// Implements IDeserializationCallback (Used when deserializing ICrossStreamSerializable objects from PersistentBObjects files)
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		public void OnDeserialization(object sender)
		{
			//Deserialize custom structures based on the values in serialized fields
			this.InvID = MaterialDeserializeUtils.GetSerializedConsiderList(this.InvID, this.ConsiderListID, ApplicationCategoryEnum.SteelInventory);
			// Runs after InvID is resolved, because the material lookup takes the resolved InvID.
			this.Material = MaterialDeserializeUtils.GetSerializedMaterial(this.Material, this.MaterialID, this.InvID, null, null);
		}

		#region ICrossStreamSerializable Members

		/// <summary>
		/// Implements ICrossStreamSerializable (Used when serializing to PersistentBObjects)
		/// </summary>
		/// <param name="data">data from serialization</param>
		public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
		{
			//If the ConnectionJoint links are populated and haven't been serialized previously, add them to the crossStream data and remember the location.
			if ((_vpFromJoint != null) && (!vpFromJointSerializationLocation.HasValue)) vpFromJointSerializationLocation = data.Add(_vpFromJoint);
			// The index returned by data.Add is kept. A joint already registered is not added
			// again until GetObjectData clears the locations, so
			// SetupCrossStreamSerializationCollection must run before each GetObjectData call that
			// should leave the joints out.
			if ((_vpToJoint != null) && (!vpToJointSerializationLocation.HasValue)) vpToJointSerializationLocation = data.Add(_vpToJoint);
		}

		/// <summary>
		/// Implements ICrossStreamSerializable (Used when deserializing from PersistentBObjects)
		/// </summary>
		/// <param name="data">CrossStreamSerializationCollection with all of the setup data for repopulating this object</param>
		public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
		{
			//If the ConnectionJoint links are serialized, repopulate with the deserialized ConnectionJoints
			if ((vpFromJointSerializationLocation != null) && data.GetAt((int)vpFromJointSerializationLocation) is LormeNix.Analogs.ConnectionJoint)
			{
				// The location is cleared only when the stored entry is a ConnectionJoint.
				// Otherwise the index stays and the joint keeps whatever deserialization left in
				// it.
				_vpFromJoint = (LormeNix.Analogs.ConnectionJoint)data.GetAt((int)vpFromJointSerializationLocation);
				vpFromJointSerializationLocation = null;
			}
			if ((vpToJointSerializationLocation != null) && data.GetAt((int)vpToJointSerializationLocation) is LormeNix.Analogs.ConnectionJoint)
			{
				// Same rule for the to-joint, checked independently of the from-joint.
				_vpToJoint = (LormeNix.Analogs.ConnectionJoint)data.GetAt((int)vpToJointSerializationLocation);
				vpToJointSerializationLocation = null;
			}
		}

		#endregion ICrossStreamSerializable Members
	}
}
