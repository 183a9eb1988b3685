/*
 * An abstract member that carries an outline polygon, its edge lines, and four material slots
 * (original, current, old, temp) plus a consider list. Each slot is kept both as a live reference
 * and as a Guid. The references are not serialized, so after loading, each getter rebuilds its
 * object from the Guid through MaterialDeserializeUtils on first read, and each setter keeps the
 * Guid in step. Serialization goes through SerializationHelper. The deserialization constructor
 * holds on to the SerializationInfo until OnDeserialization runs FixSerialization to rebuild the
 * fixity token. The corner-point properties pick an edge line by sorting on its intercept, then
 * pick a polygon vertex on that edge by X or Y.
 */
using LormeNix.Analogs;
using LormeNix.Defaults;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using LormeNix.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.Parts
{
	/// <summary>
	/// Only the Guid fields travel for materials and the consider list, since their reference
	/// fields are NonSerialized. For that reason every setter below must update the matching Guid
	/// along with the reference.
	/// </summary>
	[Serializable]
	public abstract class SolidMember : LineMember, ISerializable, IDeserializationCallback
	{
		private EntityTypeMember defaultMaterial;

		[NonSerialized]
		private IMaterial originalMaterial;

		/// <summary>
		/// Guid.Empty is what the OriginalMaterial setter stores when it is given null. The getter
		/// hands this value to MaterialDeserializeUtils to reload the material.
		/// </summary>
		private Guid originalMaterialID = Guid.Empty;

		[NonSerialized]
		private IMaterial material;

		private Guid materialID = Guid.Empty;

		/// <summary>
		/// This field can be null after Initialize. The MaterialFixity getter covers that case by
		/// returning a fresh default Fixity.
		/// </summary>
		private FixityToken materialFixityToken;

		[NonSerialized]
		private IMaterial oldMaterial;

		private Guid oldMaterialID = Guid.Empty;

		[NonSerialized]
		private IMaterial tempMaterial;

		private Guid tempMaterialID = Guid.Empty;

		[NonSerialized]
		private IConsiderList considerList;

		private Guid considerListID = Guid.Empty;

		/// <summary>
		/// Backs PointsOnEnd0. It is stored, reset and copied here but not read by any logic in
		/// this class.
		/// </summary>
		private int fpolyEnd0;

		/// <summary>
		/// This field can be null. The Polygon getter replaces null with an empty polygon, but
		/// ModifiedPolygon and GetPointIndex read the raw field.
		/// </summary>
		private Polygon2D memberPolygon;

		private List<MLinePoint> memberPolygonLines;

		private bool structural;

		private MemberEnds infiniteEnd;

		private InputGroupType inputGroup;

		private bool createdByAnalysis;

		private bool materialUpdated;

		private int layer = 0;

		private Member parent;

		private bool stackMember;

		private bool notAligned;

		private AdjustedDefaultMaterialEnum adjustedDefaultMaterial;

		private int continuity = 0;

		private int _plies;

		private bool _isOnFlat;

		private float _centerLineLength;

		private float _overallLength;

		private PosiStyle posiStyle;

		/// <summary>
		/// Holds two joint slots. Initialize, Clone and Copy all leave both slots null instead of
		/// sharing another member's joints.
		/// </summary>
		private LormeNix.Analogs.IJoint2[] fromToJts = new LormeNix.Analogs.IJoint2[2];

		/// <summary>
		/// Set only by the deserialization constructor and cleared by OnDeserialization after
		/// FixSerialization has used it.
		/// </summary>
		[NonSerialized]
		private SerializationInfo _serializationInfo;

		private float _stockLength;

		public virtual bool IsSheathingMember
		{
			get
			{
				return false;
			}
		}

		public virtual bool IsMetalWebMember
		{
			get
			{
				return false;
			}
		}

		public override bool IsSolidMember
		{
			get
			{
				return true;
			}
		}

		public override bool IsLineMember
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the raw polygon field, which may be null, unlike Polygon. The setter discards
		/// whatever it is given.
		/// </summary>
		public override Polygon2D ModifiedPolygon
		{
			get
			{
				return this.memberPolygon;
			}
			set
			{
			}
		}

		/// <summary>
		/// The three edge lines and MLines are looked up in the base collections by LineLocn key.
		/// </summary>
		public override Line CenterLine
		{
			get
			{
				return base.Line[LineLocn.Center];
			}
		}

		public override Line UpperLine
		{
			get
			{
				return base.Line[LineLocn.Top];
			}
		}

		public override Line LowerLine
		{
			get
			{
				return base.Line[LineLocn.Bottom];
			}
		}

		public override MLine CenterMLine
		{
			get
			{
				return base.MLine[LineLocn.Center];
			}
		}

		public override MLine UpperMLine
		{
			get
			{
				return base.MLine[LineLocn.Top];
			}
		}

		public override MLine LowerMLine
		{
			get
			{
				return base.MLine[LineLocn.Bottom];
			}
		}

		public override PosiStyle PosiStyle
		{
			get
			{
				return this.posiStyle;
			}
			set
			{
				this.posiStyle = value;
			}
		}

		public Point2D TopLeftMostPoint
		{
			get
			{
				// At near-zero angle the top edge is RightLine, because edges are sorted by
				// y-intercept and the largest comes last. Otherwise the left edge is LeftLine,
				// sorted by x-intercept.
				Line line = (!Tolerance.IsNearZero((double)base.Angle, 0.001)) ? this.LeftLine : this.RightLine;
				Polygon2D pointsOnLine = this.GetPointsOnLine(line);
				Point2D point2D;
				// The result needs exactly two polygon vertices within 0.001 of the chosen edge.
				// Any other count yields (0,0).
				if (pointsOnLine != null && pointsOnLine.Count == 2)
				{
					if (Tolerance.IsNearZero((double)base.Angle, 0.001))
					{
						// On a horizontal top edge the leftmost vertex is the one with the
						// smallest X. On a sloped member the top of the left edge is the vertex
						// with the largest Y.
						point2D = pointsOnLine.OrderBy((Point2D pt) => pt.X).FirstOrDefault<Point2D>();
					}
					else
					{
						point2D = pointsOnLine.OrderBy((Point2D pt) => pt.Y).LastOrDefault<Point2D>();
					}
				}
				else
				{
					point2D = new Point2D(0f, 0f);
				}
				return point2D;
			}
		}

		public Point2D TopRightMostPoint
		{
			get
			{
				// RightLine is used at every angle. At zero angle it is the top edge (largest
				// y-intercept). Otherwise it is the edge with the largest x-intercept.
				Line rightLine = this.RightLine;
				Polygon2D pointsOnLine = this.GetPointsOnLine(rightLine);
				Point2D point2D;
				if (pointsOnLine != null && pointsOnLine.Count == 2)
				{
					if (Tolerance.IsNearZero((double)base.Angle, 0.001))
					{
						point2D = pointsOnLine.OrderBy((Point2D pt) => pt.X).LastOrDefault<Point2D>();
					}
					else
					{
						point2D = pointsOnLine.OrderBy((Point2D pt) => pt.Y).LastOrDefault<Point2D>();
					}
				}
				else
				{
					point2D = new Point2D(0f, 0f);
				}
				return point2D;
			}
		}

		public Point2D BottomRightMostPoint
		{
			get
			{
				// At near-zero angle LeftLine is the bottom edge, since it has the smallest
				// y-intercept. The vertex with the largest X on it is the bottom-right corner. For
				// a sloped member the right edge is used, and its lowest-Y vertex is taken.
				Line line = (!Tolerance.IsNearZero((double)base.Angle, 0.001)) ? this.RightLine : this.LeftLine;
				Polygon2D pointsOnLine = this.GetPointsOnLine(line);
				Point2D point2D;
				if (pointsOnLine != null && pointsOnLine.Count == 2)
				{
					if (Tolerance.IsNearZero((double)base.Angle, 0.001))
					{
						point2D = pointsOnLine.OrderBy((Point2D pt) => pt.X).LastOrDefault<Point2D>();
					}
					else
					{
						point2D = pointsOnLine.OrderBy((Point2D pt) => pt.Y).FirstOrDefault<Point2D>();
					}
				}
				else
				{
					point2D = new Point2D(0f, 0f);
				}
				return point2D;
			}
		}

		/// <summary>
		/// Edges are treated as A·x + B·y + C = 0. Here -C/B is the y-intercept and -C/A is the
		/// x-intercept. For example, edges y = 0 (0x + 1y + 0) and y = 4 (0x + 1y − 4) sort to 0
		/// and 4, so this picks the y = 0 edge. A near-horizontal member has A near zero, which is
		/// why B is the divisor at small angles.
		/// </summary>
		private Line LeftLine
		{
			get
			{
				Line result;
				if (Tolerance.IsNearZero((double)base.Angle, 0.001))
				{
					result = base.Line.OrderBy((Line edgeLine) => -edgeLine.C / edgeLine.B).FirstOrDefault<Line>();
				}
				else
				{
					result = base.Line.OrderBy((Line edgeLine) => -edgeLine.C / edgeLine.A).FirstOrDefault<Line>();
				}
				return result;
			}
		}

		/// <summary>
		/// Same sort as LeftLine, but takes the last edge, the one with the largest intercept.
		/// </summary>
		private Line RightLine
		{
			get
			{
				Line result;
				if (Tolerance.IsNearZero((double)base.Angle, 0.001))
				{
					result = base.Line.OrderBy((Line edgeLine) => -edgeLine.C / edgeLine.B).LastOrDefault<Line>();
				}
				else
				{
					result = base.Line.OrderBy((Line edgeLine) => -edgeLine.C / edgeLine.A).LastOrDefault<Line>();
				}
				return result;
			}
		}

		public Point2D BottomLeftMostPoint
		{
			get
			{
				// LeftLine is used at every angle. At zero angle it is the bottom edge and the
				// smallest-X vertex is taken. On a sloped member it is the left edge and the
				// smallest-Y vertex is taken.
				Line leftLine = this.LeftLine;
				Polygon2D pointsOnLine = this.GetPointsOnLine(leftLine);
				Point2D point2D;
				if (pointsOnLine != null && pointsOnLine.Count == 2)
				{
					if (Tolerance.IsNearZero((double)base.Angle, 0.001))
					{
						point2D = pointsOnLine.OrderBy((Point2D pt) => pt.X).FirstOrDefault<Point2D>();
					}
					else
					{
						point2D = pointsOnLine.OrderBy((Point2D pt) => pt.Y).FirstOrDefault<Point2D>();
					}
				}
				else
				{
					point2D = new Point2D(0f, 0f);
				}
				return point2D;
			}
		}

		public override EntityTypeMember DefaultEntityTypeMember
		{
			get
			{
				return this.defaultMaterial;
			}
			set
			{
				this.defaultMaterial = value;
			}
		}

		/// <summary>
		/// The getter reloads the material from the stored Guid whenever the reference is null. The
		/// setter records the material's Id, or Guid.Empty for null, so the two fields never
		/// disagree.
		/// </summary>
		public override IMaterial OriginalMaterial
		{
			get
			{
				if (this.originalMaterial == null)
				{
					// The consider list is passed as the raw field. It is not read through
					// ConsiderList, so it is not lazily reloaded first and may still be null here.
					this.originalMaterial = MaterialDeserializeUtils.GetSerializedMaterial(this.originalMaterial, this.originalMaterialID, this.considerList, null, null);
				}
				return this.originalMaterial;
			}
			set
			{
				this.originalMaterial = value;
				if (this.originalMaterial != null)
				{
					this.originalMaterialID = this.originalMaterial.Id;
				}
				else
				{
					this.originalMaterialID = Guid.Empty;
				}
			}
		}

		public Guid OriginalMaterialID
		{
			get
			{
				return this.originalMaterialID;
			}
		}

		/// <summary>
		/// Works like OriginalMaterial: the reference is loaded lazily from materialID, and the
		/// setter keeps materialID matching the reference.
		/// </summary>
		public override IMaterial Material
		{
			get
			{
				if (this.material == null)
				{
					this.material = MaterialDeserializeUtils.GetSerializedMaterial(this.material, this.materialID, this.considerList, null, null);
				}
				return this.material;
			}
			set
			{
				this.material = value;
				if (this.material != null)
				{
					this.materialID = this.material.Id;
				}
				else
				{
					this.materialID = Guid.Empty;
				}
			}
		}

		public Guid MaterialID
		{
			get
			{
				return this.materialID;
			}
		}

		/// <summary>
		/// When no token is held, each read returns the Fixity of a newly made default token. The
		/// setter always wraps the given value in a new token.
		/// </summary>
		public override Fixity MaterialFixity
		{
			get
			{
				Fixity result;
				if (this.materialFixityToken == null)
				{
					result = FixityToken.NewInstance().Fixity;
				}
				else
				{
					result = this.materialFixityToken.Fixity;
				}
				return result;
			}
			set
			{
				this.materialFixityToken = FixityToken.NewInstance(value);
			}
		}

		/// <summary>
		/// Reloaded from considerListID on first read, using ApplicationCategoryEnum.Bearing as the
		/// category.
		/// </summary>
		public override IConsiderList ConsiderList
		{
			get
			{
				if (this.considerList == null)
				{
					this.considerList = MaterialDeserializeUtils.GetSerializedConsiderList(this.considerList, this.considerListID, ApplicationCategoryEnum.Bearing);
				}
				return this.considerList;
			}
			set
			{
				this.considerList = value;
				if (this.considerList != null)
				{
					this.considerListID = this.considerList.Id;
				}
				else
				{
					this.considerListID = Guid.Empty;
				}
			}
		}

		public Guid ConsiderlistID
		{
			get
			{
				return this.considerListID;
			}
		}

		public override int PointsOnEnd0
		{
			get
			{
				return this.fpolyEnd0;
			}
			set
			{
				this.fpolyEnd0 = value;
			}
		}

		/// <summary>
		/// Never returns null. An empty polygon is created and stored on first access.
		/// </summary>
		public override Polygon2D Polygon
		{
			get
			{
				if (this.memberPolygon == null)
				{
					this.memberPolygon = new Polygon2D();
				}
				return this.memberPolygon;
			}
			set
			{
				this.memberPolygon = value;
			}
		}

		public override List<MLinePoint> PolygonLines
		{
			get
			{
				if (this.memberPolygonLines == null)
				{
					this.memberPolygonLines = new List<MLinePoint>();
				}
				return this.memberPolygonLines;
			}
			set
			{
				this.memberPolygonLines = value;
			}
		}

		public override bool IsStructural
		{
			get
			{
				return this.structural;
			}
			set
			{
				this.structural = value;
			}
		}

		public override MemberEnds InfiniteEnd
		{
			get
			{
				return this.infiniteEnd;
			}
			set
			{
				this.infiniteEnd = value;
			}
		}

		public override InputGroupType InputGroup
		{
			get
			{
				return this.inputGroup;
			}
			set
			{
				this.inputGroup = value;
			}
		}

		public bool CreatedByAnalysis
		{
			get
			{
				return this.createdByAnalysis;
			}
			set
			{
				this.createdByAnalysis = value;
			}
		}

		/// <summary>
		/// Lazily reloaded from oldMaterialID like the other material slots. The setter keeps the
		/// Guid in step.
		/// </summary>
		public override IMaterial OldMaterial
		{
			get
			{
				if (this.oldMaterial == null)
				{
					this.oldMaterial = MaterialDeserializeUtils.GetSerializedMaterial(this.oldMaterial, this.oldMaterialID, this.considerList, null, null);
				}
				return this.oldMaterial;
			}
			set
			{
				this.oldMaterial = value;
				if (this.oldMaterial != null)
				{
					this.oldMaterialID = this.oldMaterial.Id;
				}
				else
				{
					this.oldMaterialID = Guid.Empty;
				}
			}
		}

		public Guid OldMaterialID
		{
			get
			{
				return this.oldMaterialID;
			}
		}

		/// <summary>
		/// Lazily reloaded from tempMaterialID. Setting null clears the Guid to Guid.Empty.
		/// </summary>
		public override IMaterial TempMaterial
		{
			get
			{
				if (this.tempMaterial == null)
				{
					this.tempMaterial = MaterialDeserializeUtils.GetSerializedMaterial(this.tempMaterial, this.tempMaterialID, this.considerList, null, null);
				}
				return this.tempMaterial;
			}
			set
			{
				this.tempMaterial = value;
				if (this.tempMaterial != null)
				{
					this.tempMaterialID = this.tempMaterial.Id;
				}
				else
				{
					this.tempMaterialID = Guid.Empty;
				}
			}
		}

		public Guid TempMaterialID
		{
			get
			{
				return this.tempMaterialID;
			}
		}

		public override bool IsMaterialUpdated
		{
			get
			{
				return this.materialUpdated;
			}
			set
			{
				this.materialUpdated = value;
			}
		}

		public override int Layer
		{
			get
			{
				return this.layer;
			}
			set
			{
				this.layer = value;
			}
		}

		public override Member Parent
		{
			get
			{
				return this.parent;
			}
			set
			{
				this.parent = value;
			}
		}

		public override bool IsStackMember
		{
			get
			{
				return this.stackMember;
			}
			set
			{
				this.stackMember = value;
			}
		}

		public override int Plies
		{
			get
			{
				return this._plies;
			}
			set
			{
				this._plies = value;
			}
		}

		public override bool IsOnFlat
		{
			get
			{
				return this._isOnFlat;
			}
			set
			{
				this._isOnFlat = value;
			}
		}

		public bool NotAligned
		{
			get
			{
				return this.notAligned;
			}
			set
			{
				this.notAligned = value;
			}
		}

		public AdjustedDefaultMaterialEnum AdjustedDefaultMaterial
		{
			get
			{
				return this.adjustedDefaultMaterial;
			}
			set
			{
				this.adjustedDefaultMaterial = value;
			}
		}

		/// <summary>
		/// Reads through Polygon, so asking for the count on a member with no polygon creates and
		/// stores an empty one, and the count is 0.
		/// </summary>
		public override int Points
		{
			get
			{
				return this.Polygon.Count;
			}
		}

		public override int Continuity
		{
			get
			{
				return this.continuity;
			}
			set
			{
				this.continuity = value;
			}
		}

		public override bool IsUltraSpan
		{
			get
			{
				return false;
			}
		}

		public float StockLength
		{
			get
			{
				return this._stockLength;
			}
			set
			{
				this._stockLength = value;
			}
		}

		public float CenterLineLength
		{
			get
			{
				return this._centerLineLength;
			}
			set
			{
				this._centerLineLength = value;
			}
		}

		public float OverallLength
		{
			get
			{
				return this._overallLength;
			}
			set
			{
				this._overallLength = value;
			}
		}

		/// <summary>
		/// Any non-zero PosiStyle value counts as a Posi member.
		/// </summary>
		public override bool IsPosiMember
		{
			get
			{
				return this.PosiStyle != (PosiStyle)0;
			}
		}

		public LormeNix.Analogs.IJoint2[] pFromToJts
		{
			get
			{
				return this.fromToJts;
			}
			set
			{
				this.fromToJts = value;
			}
		}

		/// <summary>
		/// The token made here is replaced by null when Initialize runs.
		/// </summary>
		public SolidMember()
		{
			this.materialFixityToken = FixityToken.NewInstance();
		}

		/// <summary>
		/// Clears every material slot and the consider list through their setters, so their Guids
		/// also become Guid.Empty. It then restores defaults such as one ply, structural, existing
		/// and an empty joint pair.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			this.DefaultEntityTypeMember = (EntityTypeMember)0;
			this.OriginalMaterial = null;
			this.Material = null;
			// Assigned directly rather than through MaterialFixity, whose setter would create a
			// new token. A null token makes the getter report a default Fixity.
			this.materialFixityToken = null;
			this.OldMaterial = null;
			this.TempMaterial = null;
			this.ConsiderList = null;
			this.PointsOnEnd0 = 0;
			this.Polygon = new Polygon2D();
			this.PolygonLines = new List<MLinePoint>();
			this.IsStructural = true;
			this.InfiniteEnd = (MemberEnds)0;
			this.InputGroup = (InputGroupType)0;
			this.CreatedByAnalysis = false;
			this.IsMaterialUpdated = false;
			this.Layer = 0;
			this.Parent = null;
			this.IsStackMember = false;
			this.NotAligned = false;
			this.AdjustedDefaultMaterial = AdjustedDefaultMaterialEnum.ADJ_DEFMAT_NONE;
			this.Continuity = 0;
			this.Plies = 1;
			this.IsOnFlat = false;
			this.CenterLineLength = 0f;
			this.OverallLength = 0f;
			this.PosiStyle = (PosiStyle)0;
			base.Exist = true;
			this.pFromToJts = new LormeNix.Analogs.IJoint2[2];
			this.pFromToJts[0] = null;
			this.pFromToJts[1] = null;
		}

		public bool IsMemberComplete
		{
			get
			{
				return this.LineParams.IsComplete();
			}
		}

		/// <summary>
		/// Only the first four characters are compared, ignoring case. For example, "ficT12" gives
		/// "FICT" and returns true. Labels shorter than four characters always return false.
		/// </summary>
		public bool IsMemberFictitious()
		{
			bool result = false;
			if (this.Label.Length >= 4)
			{
				string text = this.Label.Substring(0, 4).ToUpper();
				result = (text == "FICT" || text == "FICB" || text == "FICW" || text == "FICI");
			}
			return result;
		}

		public void InitializeMember()
		{
			this.LineParams.Initialize();
		}

		/// <summary>
		/// Only fills an empty ExternalLabel, so the first label set is kept and later calls do
		/// nothing.
		/// </summary>
		public void SetMemberLabel(string szLabel)
		{
			if (base.ExternalLabel.Length == 0)
			{
				base.ExternalLabel = szLabel;
			}
		}

		/// <summary>
		/// Each flag present in eCondition is tested on its own. Passing no flags returns true.
		/// </summary>
		public bool IsMemberCondition(MemberConditionEnum eCondition)
		{
			if ((eCondition & MemberConditionEnum.Exist) > (MemberConditionEnum)0 && !base.Exist)
			{
				return false;
			}
			// The material condition is judged by the outline having points, not by an assigned material.
			if ((eCondition & MemberConditionEnum.HavePoints) > (MemberConditionEnum)0 && this.Points == 0)
			{
				return false;
			}
			return true;
		}

		public bool IsInInputGroup(int iInputGroup)
		{
			return this.IsInInputGroup(iInputGroup, false);
		}

		/// <summary>
		/// The exact test XORs the two bit sets, so they must match bit for bit. The partial test
		/// needs just one shared bit. For inputGroup 0b0110 and 0b0010, the exact test is false and
		/// the partial test is true.
		/// </summary>
		public bool IsInInputGroup(int iInputGroup, bool bPartiallyContained)
		{
			bool result;
			if (!bPartiallyContained)
			{
				result = (((int)this.inputGroup ^ iInputGroup) == 0);
			}
			else
			{
				result = (((int)this.inputGroup & iInputGroup) != 0);
			}
			return result;
		}

		/// <summary>
		/// Searches the raw polygon field, which is not created on demand as it is in Polygon.
		/// </summary>
		public int GetPointIndex(Point2D Point, float Tolerance)
		{
			return Polygon2DUtils.Contains(this.memberPolygon, Point, Tolerance);
		}

		/// <summary>
		/// Collects, in polygon order, every vertex whose distance to the line is within 0.001. The
		/// corner properties rely on this returning exactly the two ends of an edge.
		/// </summary>
		private Polygon2D GetPointsOnLine(Line line)
		{
			Polygon2D polygon2D = new Polygon2D();
			foreach (Point2D point2D in this.Polygon)
			{
				if (Tolerance.IsNearZero((double)Lines.DistanceToPoint(line, point2D), 0.001))
				{
					polygon2D.Add(point2D);
				}
			}
			return polygon2D;
		}

		/// <summary>
		/// The clone gets its own fixity token, polygon and polygon-line list, each copied from
		/// this member. Its joint pair is new and empty.
		/// </summary>
		public override object Clone()
		{
			SolidMember solidMember = (SolidMember)base.Clone();
			solidMember.materialFixityToken = FixityToken.NewInstance(this.materialFixityToken);
			solidMember.memberPolygon = ((this.memberPolygon != null) ? ((Polygon2D)this.memberPolygon.Clone()) : null);
			solidMember.PolygonLines = ((this.PolygonLines != null) ? CloneHelper.DeepClone<MLinePoint>(this.PolygonLines) : null);
			solidMember.pFromToJts = new LormeNix.Analogs.IJoint2[2];
			for (int i = 0; i < 2; i++)
			{
				solidMember.pFromToJts[i] = null;
			}
			return solidMember;
		}

		/// <summary>
		/// Copying does nothing when the source is null or the same object. Fields specific to this
		/// class are copied only when the source is a SolidMember.
		/// </summary>
		public override void Copy(Member from)
		{
			if (from != null && this != from)
			{
				base.Copy(from);
				SolidMember solidMember = from as SolidMember;
				if (solidMember != null)
				{
					this.DefaultEntityTypeMember = solidMember.DefaultEntityTypeMember;
					this.PointsOnEnd0 = solidMember.PointsOnEnd0;
					this.IsStructural = solidMember.IsStructural;
					this.InfiniteEnd = solidMember.InfiniteEnd;
					this.InputGroup = solidMember.InputGroup;
					this.CreatedByAnalysis = solidMember.CreatedByAnalysis;
					this.IsMaterialUpdated = solidMember.IsMaterialUpdated;
					this.Layer = solidMember.Layer;
					this.IsStackMember = solidMember.IsStackMember;
					this.NotAligned = solidMember.NotAligned;
					this.AdjustedDefaultMaterial = solidMember.AdjustedDefaultMaterial;
					this.ConsiderList = solidMember.ConsiderList;
					this.Continuity = solidMember.Continuity;
					this.Plies = solidMember.Plies;
					this.IsOnFlat = solidMember.IsOnFlat;
					this.CenterLineLength = solidMember.CenterLineLength;
					this.StockLength = solidMember.StockLength;
					this.OverallLength = solidMember.OverallLength;
					this.ConsiderList = solidMember.ConsiderList;
					this.PosiStyle = solidMember.PosiStyle;
					// The source's material getters run here, so any unloaded material on the
					// source is reloaded from its Guid before being assigned.
					this.OriginalMaterial = solidMember.OriginalMaterial;
					this.Material = solidMember.Material;
					this.OldMaterial = solidMember.OldMaterial;
					this.TempMaterial = solidMember.TempMaterial;
					this.Parent = solidMember.Parent;
					// Joints are cleared, not copied, so the two members never share joint
					// objects.
					this.pFromToJts[0] = null;
					this.pFromToJts[1] = null;
					this.MaterialFixity = ((solidMember.MaterialFixity != null) ? ((this.MaterialFixity != null) ? this.MaterialFixity : Fixity.Empty) : null);
					// The source's fixity is taken through the setter, so this member ends up
					// holding a new token.
					this.MaterialFixity = solidMember.MaterialFixity;
					// Keeps this member's own polygon object and overwrites its contents. A
					// polygon is allocated only when this member has none. The field ends up null
					// when the source's polygon is null.
					this.memberPolygon = ((solidMember.memberPolygon != null) ? ((this.memberPolygon != null) ? this.memberPolygon : new Polygon2D()) : null);
					if (this.memberPolygon != null)
					{
						this.memberPolygon.Copy(solidMember.memberPolygon);
					}
					// The PolygonLines getter never returns null, so here this member always keeps
					// or creates a list. It is then refilled with clones of the source's items.
					this.PolygonLines = ((solidMember.PolygonLines != null) ? ((this.PolygonLines != null) ? this.PolygonLines : new List<MLinePoint>()) : null);
					if (this.PolygonLines != null)
					{
						this.PolygonLines.Clear();
						from.PolygonLines.ForEach(delegate(MLinePoint item)
						{
							this.PolygonLines.Add((MLinePoint)item.Clone());
						});
					}
				}
			}
		}

		/// <summary>
		/// SetFields restores the serialized fields. The info is kept so that OnDeserialization can
		/// finish the fixity token once the whole object graph is available.
		/// </summary>
		public SolidMember(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
			this._serializationInfo = info;
		}

		/// <summary>
		/// Empty polygon and line lists are set to null before writing, so they serialize as null.
		/// This changes the live object; the Polygon and PolygonLines getters recreate empty lists
		/// on their next read.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (this.memberPolygon != null && this.memberPolygon.Count == 0)
			{
				this.memberPolygon = null;
			}
			if (this.memberPolygonLines != null && this.memberPolygonLines.Count == 0)
			{
				this.memberPolygonLines = null;
			}
			SerializationHelper.GetFieldData(this, info, context);
		}

		/// <summary>
		/// Clearing the stored info makes any later call do nothing, so FixSerialization runs at
		/// most once.
		/// </summary>
		public void OnDeserialization(object sender)
		{
			if (this._serializationInfo != null)
			{
				this.FixSerialization(this._serializationInfo);
				this._serializationInfo = null;
			}
		}

		/// <summary>
		/// If the stream has a "SolidMember+materialFixity" entry, a new token is built from that
		/// Fixity. Otherwise the token restored by SetFields is passed through FixityToken.Intern.
		/// The stored info is read; OnDeserialization passes that same object.
		/// </summary>
		protected virtual void FixSerialization(SerializationInfo info)
		{
			if (SerializationHelper.ContainsName(this._serializationInfo, "SolidMember+materialFixity"))
			{
				this.materialFixityToken = FixityToken.NewInstance((Fixity)this._serializationInfo.GetValue("SolidMember+materialFixity", typeof(Fixity)));
			}
			else
			{
				this.materialFixityToken = FixityToken.Intern(this.materialFixityToken);
			}
		}
	}
}
