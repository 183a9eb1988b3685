/*
 * Builds the CDT-format output for one floor panel and its framing members from a panel record and
 * a scheme. The CDTFloorPanel constructor splits the panel's member records into floor decking,
 * which becomes sheathing, and all other members, which become CDTMember or CDTStudAngular
 * depending on the scheme version. It also adds nailing lines when the scheme names a decking
 * fastener. CDTMember reads each record's two side views into an axis-aligned box plus descriptive
 * text. Write must be called once per object, because it converts the stored dimensions into
 * output units in place before formatting them into fixed-width, colon-separated fields.
 */
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.Sections;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Helpers;

namespace LormeNix.Production.Output.CDT.Sections
{
	public class CDTFloorPanel
	{
		private const string BEGIN_MARKER = "SPB";
		private const string END_MARKER = "SPE";

		private string _nameExternal;							//	NMPLAN
		private double _overallLength;							//  length
		private double _width;									//	width
		private double _thickness;								//	thickness
		private double _minX;									//	MinX
		private double _minY;									//	MinY
		private double _minZ;									//	MinZ
		private List<CDTMember> _members = new List<CDTMember>();
		private List<CDTSheathing> _sheathings = new List<CDTSheathing>();
		private List<CDTSheathingCut> _sheathingCuts = new List<CDTSheathingCut>();
		private List<CDTNailingLine> _nailingLines = new List<CDTNailingLine>();
		/// <summary>
		/// The scheme chooses the member class and the header/footer layout, and supplies input
		/// units and the decking fastener index; it is read both in the constructor and in Write.
		/// </summary>
		private CDTScheme _scheme;

		/// <summary>
		/// The panel origin is the smallest X over non-decking member points, with Y and Z fixed at
		/// 0; length comes from Span and width from Height.
		/// </summary>
		public CDTFloorPanel(IOutputFloorPanelRecord panelRecord, CDTScheme scheme)
		{
			_scheme = scheme;

			NameExternal = panelRecord.NameExternal;

			var memberList = panelRecord.GetAssemblyAllMemberList();
			var memberListWithoutBlockingRecords = memberList.Where(m => !CDTHelper.IsFloorDecking(m));

			// Min throws InvalidOperationException when every member record is floor decking,
			// because the filtered sequence is then empty.
			_minX = memberListWithoutBlockingRecords.Min(m => m.Points.Min(p => p.X));
			_minY = 0;
			_minZ = 0;

			_overallLength = panelRecord.Span;
			_width = panelRecord.Height;
			_thickness = panelRecord.Thickness;

			// Top face of the panel, used to seat decking and nailing lines on it.
			var maxZ = _minZ + _thickness;

			foreach(var memberRecord in memberList)
			{
				if(CDTHelper.IsFloorDecking(memberRecord))
				{
					// Decking is placed with its top flush with the panel top: for a panel 10
					// thick and decking 0.75 thick, its base Z is 9.25.
					_sheathings.Add(new CDTSheathing(memberRecord, maxZ - memberRecord.Thickness, _scheme));
				}
				else
				{
					// The Original format version uses plain CDTMember rows; any other version
					// uses CDTStudAngular.
					if(_scheme.Version == CDTFormatVersion.Original)
					{
						_members.Add(new CDTMember(memberRecord, _scheme.InputUnits));
					}
					else
					{
						_members.Add(new CDTStudAngular(memberRecord, _scheme.InputUnits));
					}
				}
			}

			// An index of 0 means no decking fastener, so no nailing lines are built.
			if(_scheme.DeckingFastenerIndex != 0)
			{
				var nailingRecords = panelRecord.AssemblyFeatures.OfType<IOutputNailingLineRecord>();
				foreach(var nailingLine in nailingRecords)
				{
					// Each nailing line lies on the panel's top face and uses the scheme's
					// fastener index.
					_nailingLines.Add(new CDTNailingLine(nailingLine, maxZ, _scheme.DeckingFastenerIndex));
				}
			}
		}

		public string NameExternal
		{
			get { return _nameExternal; }
			set { _nameExternal = value; }
		}

		public double OverallLength
		{
			get { return _overallLength; }
			set { _overallLength = value; }
		}

		public double Width
		{
			get { return _width; }
			set { _width = value; }
		}

		public double Thickness
		{
			get { return _thickness; }
			set { _thickness = value; }
		}

		public double MinX
		{
			get { return _minX; }
			set { _minX = value; }
		}

		public double MinY
		{
			get { return _minY; }
			set { _minY = value; }
		}

		public double MinZ
		{
			get { return _minZ; }
			set { _minZ = value; }
		}

		/// <summary>
		/// The derived maxima add the extents to the stored minima, so they follow any converted or
		/// reassigned value.
		/// </summary>
		public double MaxX
		{
			get { return _minX + _overallLength; }
		}

		public double MaxY
		{
			get { return _minY + _width; }
		}

		public double MaxZ
		{
			get { return _minZ + _thickness; }
		}

		public List<CDTMember> Members
		{
			get { return _members; }
			set { _members = value; }
		}

		public List<CDTSheathing> Sheathings
		{
			get { return _sheathings; }
			set { _sheathings = value; }
		}

		public List<CDTSheathingCut> SheathingCuts
		{
			get { return _sheathingCuts; }
			set { _sheathingCuts = value; }
		}

		public List<CDTNailingLine> NailingLines
		{
			get { return _nailingLines; }
		}

		/// <summary>
		/// Converts dimensions and origin in place before writing, so after this call the fields
		/// hold output units and a second call would convert them again.
		/// </summary>
		public void Write(CDTWriter writer)
		{
			//Set properties
			_overallLength = writer.ConvertValue(_overallLength);
			_width = writer.ConvertValue(_width);
			_thickness = writer.ConvertValue(_thickness);
			// The sorted list replaces the stored member list, so members are written in the order
			// the helper returns.
			_members = CDTHelper.SortMember(_members, writer);

			_minX = writer.ConvertValue(_minX);
			_minY = writer.ConvertValue(_minY);
			_minZ = writer.ConvertValue(_minZ);

			//ボードの配置データ
			if (_scheme.Version == CDTFormatVersion.Original)
			{
				// Each header field is right-aligned in 8 characters and ended by a colon; the
				// external name ends the record with a semicolon.
				writer.Write(BEGIN_MARKER + ":");
				writer.Write(string.Format("{0,8}:", _overallLength));
				writer.Write(string.Format("{0,8}:", _width));
				writer.Write(string.Format("{0,8}:", _thickness));
				writer.Write(string.Format("{0,8}:", _minX));
				writer.Write(string.Format("{0,8}:", _minY));
				writer.Write(string.Format("{0,8}:", _minZ));
				writer.WriteLine(string.Format("{0,8};", _nameExternal));
			}

			//下地の配置データ
			foreach (var member in _members)
			{
				// Each member converts and writes its own row; these rows sit between the SPB
				// header and the SPE footer.
				member.Write(writer);
			}

			if (_scheme.Version == CDTFormatVersion.Original)
			{
				// The SPE footer, like the SPB header, is written only for the Original format
				// version.
				writer.WriteLine(END_MARKER + ";");
			}
			// A blank line separates the member block from the sheathing block, and another blank
			// line follows the sheathings.
			writer.WriteLine("");

			//Write sheathings
			foreach (var sheathing in _sheathings)
			{
				sheathing.Write(writer);
			}

			writer.WriteLine("");
		}
	}

	/// <summary>
	/// Wrapper Member
	/// </summary>
	public class CDTMember
	{
		/// <summary>
		/// One framing member row: ST is used when the member's X extent is shorter than its Y
		/// extent, and STL otherwise.
		/// </summary>
		private const string STUD_MARKER = "ST";
		private const string STUD_LONGITUDINAL_MARKER = "STL";

		public const string BLOCK = "Block";
		private const string FLOOR_TRUSS = "FloorTruss";

		protected string _marker;

		private long _memberId;                     //	MemberId
		private double _overallLength;				//	L
		private double _width;						//	W
		private double _thickness;					//  T
		private double _minX;						//	X
		private double _minY;						//	Y
		private double _minZ;						//	Z
		private string _type;						//	Typ
		private double _length;						//	Leng
		private string _measurement;				//	Ksan
		private string _quality;					//	Hinsitu
		private bool _isFake;						//	Flag no real member (data for infill)
		private bool _isFlat;						//  Flat member
		private bool _isPlaceInParentWall;			//	Orientation of member
		private bool _isVertical;
		protected string _inputUnit;
		private List<IOutputMemberRecord> _baseMemberRecords = new List<IOutputMemberRecord>();
		private List<CDTCircleDrilling> _circleDrillingHoleList = new List<CDTCircleDrilling>();

		public CDTMember()
		{

		}


		/// <summary>
		/// Wall constructor: extents come from the side views, the nominal size is written as
		/// thickness X width, and the overall length is converted from millimeters.
		/// </summary>
		public CDTMember(IOutputMemberRecord memberRecord, bool isPlaceInParentWall, string inputUnit, IOutputWallPanelRecord panelRecord, LormeNix.Production.Output.Helpers.CDTValidator validator)
		{
			_baseMemberRecords.Add(memberRecord);

			_isFake = false;

			// The first side view gives X and Y; the second side view's Y values give the member's
			// Z range.
			var rightSide = memberRecord.SideViews.First().PointList.ToList();
			var leftSide = memberRecord.SideViews.ElementAt(1).PointList.ToList();

			double maxXAllPoints = rightSide.Max(p => p.X);
			double minXAllPoints = rightSide.Min(p => p.X);

			double maxYAllPoints = rightSide.Max(p => p.Y);
			double minYAllPoints = rightSide.Min(p => p.Y);

			double maxZAllPoints = leftSide.Max(p => p.Y);
			double minZAllPoints = leftSide.Min(p => p.Y);

			// For example, an X extent of 38 and a Y extent of 2400 gives ST, while 2400 by 38
			// gives STL; the tolerance keeps near-equal extents out of ST.
			if (NumericComparisonHelper.IsLessThan((maxXAllPoints - minXAllPoints), (maxYAllPoints - minYAllPoints), (double)Tolerance.Distance))
			{
				Marker = STUD_MARKER;
			}
			else
			{
				Marker = STUD_LONGITUDINAL_MARKER;
			}

			MemberId = memberRecord.MemberRecordId;
			OverallLength = maxXAllPoints - minXAllPoints;
			Width = maxYAllPoints - minYAllPoints;
			Thickness = maxZAllPoints - minZAllPoints;

			MinX = minXAllPoints;
			MinY = minYAllPoints;
			MinZ = minZAllPoints;

			Type = memberRecord.MemberTypeDisplayName ?? memberRecord.MemberType;

			Length = Foundation.Units.UnitsAPI.ConvertToExternal<Foundation.Units.LengthMeasurementUnit, double>(memberRecord.OverallLength, Foundation.Units.LengthMeasurementUnit.millimeters);
			Measurement = memberRecord.NominalThickness.ToString() + "X" + memberRecord.NominalWidth.ToString();
			// Vertical means the Y extent exceeds the X extent by more than the tolerance.
			IsVertical = LormeNix.ProductionShared.Geometry.NumericComparisonHelper.IsGreaterThan(Width, OverallLength, (double)Tolerance.Distance);
			// A member counts as flat when its type name contains "Flat", or when it is vertical
			// and its X extent exceeds its thickness.
			IsFlat = Type.Contains("Flat") || (IsVertical && NumericComparisonHelper.IsGreaterThan(OverallLength, Thickness, (double)Tolerance.Distance));

			// An empty or null grade falls back to the material name.
			if (string.IsNullOrEmpty(memberRecord.Grade))
			{
				Quality = memberRecord.MaterialName;
			}
			else
			{
				Quality = memberRecord.Grade;
			}

			_isPlaceInParentWall = isPlaceInParentWall;
			_inputUnit = inputUnit;

			// Circle drillings are collected from the helper, using the wall panel record and the
			// validator.
			_circleDrillingHoleList.AddRange(CDTHelper.GetCircleDrillings(memberRecord, panelRecord, inputUnit, validator));
		}


		/// <summary>
		/// Create Member for Floor record
		/// </summary>
		/// <param name="memberRecord"></param>
		/// <param name="inputUnit"></param>
		public CDTMember(IOutputMemberRecord memberRecord, string inputUnit)
		{
			// Floor constructor: the extents and marker are found the same way as in the wall
			// constructor, but the length is converted from inches and the nominal size is written
			// as width X thickness.
			var rightSide = memberRecord.SideViews.First().PointList.ToList();
			var leftSide = memberRecord.SideViews.ElementAt(1).PointList.ToList();

			double maxXAllPoints = rightSide.Max(p => p.X);
			double minXAllPoints = rightSide.Min(p => p.X);

			double maxYAllPoints = rightSide.Max(p => p.Y);
			double minYAllPoints = rightSide.Min(p => p.Y);

			double maxZAllPoints = leftSide.Max(p => p.Y);
			double minZAllPoints = leftSide.Min(p => p.Y);

			if (NumericComparisonHelper.IsLessThan((maxXAllPoints - minXAllPoints), (maxYAllPoints - minYAllPoints), (double)Tolerance.Distance))
			{
				Marker = STUD_MARKER;
			}
			else
			{
				Marker = STUD_LONGITUDINAL_MARKER;
			}

			MemberId = memberRecord.MemberRecordId;
			OverallLength = maxXAllPoints - minXAllPoints;
			Width = maxYAllPoints - minYAllPoints;
			Thickness = maxZAllPoints - minZAllPoints;

			MinX = minXAllPoints;
			MinY = minYAllPoints;
			MinZ = minZAllPoints;

			Type = memberRecord.MemberType;

			Length = Foundation.Units.UnitsAPI.ConvertToExternal<Foundation.Units.LengthMeasurementUnit, double>(memberRecord.OverallLength, Foundation.Units.LengthMeasurementUnit.inches);

			Measurement = memberRecord.NominalWidth.ToString() + "X" + memberRecord.NominalThickness.ToString();

			if (string.IsNullOrEmpty(memberRecord.Grade))
			{
				Quality = memberRecord.MaterialName;
			}
			else
			{
				Quality = memberRecord.Grade;
			}

			// Floor trusses replace both text fields, for example a length of 11.87 rounds to
			// 11.9, giving a Quality of 11.9" followed by display name and external name.
			if (memberRecord.MemberType == FLOOR_TRUSS)
			{
				var length = Math.Round(OverallLength, 1);
				var thick = Math.Round(Thickness, 5);
				Measurement = string.Format("{0}X{1}", thick, length);

				Quality = string.Format("{0}\" {1} - {2}", length, memberRecord.MemberTypeDisplayName, memberRecord.NameExternal);
			}

			_inputUnit = inputUnit;
		}


		/// <summary>
		/// Copy constructor for an infill member: it keeps the source member's marker, X range, Z
		/// range and text, but takes a new type, width and starting Y, and is flagged as fake.
		/// </summary>
		public CDTMember(CDTMember memberRecord, string type, double width, double minY, string inputUnit)
		{
			_isFake = true;
			_isPlaceInParentWall = false;

			_marker = memberRecord.Marker;

			_memberId = memberRecord.MemberId;
			_overallLength = memberRecord.OverallLength;
			_thickness = memberRecord.Thickness;

			_minX = memberRecord.MinX;

			_minZ = memberRecord.MinZ;

			_length = memberRecord.Length;
			_measurement = memberRecord.Measurement;
			_quality = memberRecord.Quality;

			_type = type;
			_width = width;
			_minY = minY;
			_inputUnit = inputUnit;

		}

		public string Marker
		{
			get { return _marker; }
			set { _marker = value; }
		}

		public long MemberId
		{
			get { return _memberId; }
			set { _memberId = value; }
		}

		// overall length
		public double OverallLength
		{
			get { return _overallLength; }
			set { _overallLength = value; }
		}

		// Width
		public double Width
		{
			get { return _width; }
			set { _width = value; }
		}

		// Thickness
		public double Thickness
		{
			get { return _thickness; }
			set { _thickness = value; }
		}

		// min X
		public double MinX
		{
			get { return _minX; }
			set { _minX = value; }
		}

		// max X
		public double MaxX
		{
			// Maximum values are derived from minimum plus extent and are never stored.
			get { return _minX + _overallLength; }
		}

		// min Y
		public double MinY
		{
			get { return _minY; }
			set { _minY = value; }
		}

		// max Y
		public double MaxY
		{
			get { return _minY + _width; }
		}

		// min Z
		public double MinZ
		{
			get { return _minZ; }
			set { _minZ = value; }
		}

		// max Z
		public double MaxZ
		{
			get { return _minZ + _thickness; }
		}

		// type
		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}

		// length
		public double Length
		{
			get { return _length; }
			set { _length = value; }
		}

		// Measurement
		public string Measurement
		{
			get { return _measurement; }
			set { _measurement = value; }
		}

		// Quality
		public string Quality
		{
			get { return _quality; }
			set { _quality = value; }
		}

		public bool IsFake
		{
			get { return _isFake; }
		}

		public bool IsPlaceInParentWall
		{
			get { return _isPlaceInParentWall; }
		}

		public bool IsFlat
		{
			get { return _isFlat; }
			set { _isFlat = value; }
		}

		public bool IsVertical
		{
			get { return _isVertical; }
			set { _isVertical = value; }
		}

		public List<IOutputMemberRecord> BaseMemberRecords
		{
			get { return _baseMemberRecords; }
		}

		public List<CDTCircleDrilling> CircleDrillingList
		{
			get { return _circleDrillingHoleList; }
		}

		/// <summary>
		/// Converts extents and origin in place, then writes one row; Length is not passed through
		/// ConvertValue but through the job-unit helper with the stored input unit.
		/// </summary>
		public virtual void Write(CDTWriter writer)
		{
			//Set properties
			OverallLength = writer.ConvertValue(OverallLength);
			Width = writer.ConvertValue(Width);
			Thickness = writer.ConvertValue(Thickness);

			MinX = writer.ConvertValue(MinX);
			MinY = writer.ConvertValue(MinY);
			MinZ = writer.ConvertValue(MinZ);

			writer.Write(Marker + ":");

			// ST rows give the length field 9 characters, and every other marker gets 8.
			if (Marker == STUD_MARKER)
			{
				writer.Write(string.Format("{0,9}:", OverallLength));
			}
			else
			{
				writer.Write(string.Format("{0,8}:", OverallLength));
			}

			writer.Write(string.Format("{0,8}:", Width));
			writer.Write(string.Format("{0,8}:", Thickness));
			writer.Write(string.Format("{0,8}:", MinX));
			writer.Write(string.Format("{0,8}:", MinY));
			writer.Write(string.Format("{0,8}:", MinZ));
			writer.Write(string.Format("{0,20}:", Type));

			var length = CDTHelper.GetValueInJobUnits(Length, _inputUnit);
			writer.Write(string.Format("{0,8}:", length));
			writer.Write(string.Format("{0,20}:", Measurement));
			writer.Write(string.Format("{0,20};", Quality));
			writer.WriteLine("");
		}

		/// <summary>
		/// Get polygon for a member
		/// </summary>
		/// <returns></returns>
		public PolygonN GetPolygon()
		{
			// The rectangle in the XY plane spanned by the member, with its corners in the order
			// (MinX,MinY), (MinX,MaxY), (MaxX,MaxY), (MaxX,MinY).
			return new PolygonN(new FPoint[]
			{
				new FPoint((float)MinX, (float)MinY),
				new FPoint((float)MinX, (float)MaxY),
				new FPoint((float)MaxX, (float)MaxY),
				new FPoint((float)MaxX, (float)MinY),
			});
		}

		/// <summary>
		/// Creates member that isn't real, it is important for outputting fossil punch and infill
		/// </summary>
		/// <param name="memberRecord"></param>
		/// <param name="isNeedToCreateOnTop"></param>
		/// <param name="fullWidth"></param>
		/// <param name="inputUnit"></param>
		/// <returns></returns>
		public static CDTMember CreateFakeMember(CDTMember memberRecord, bool isNeedToCreateOnTop, double fullWidth, string inputUnit)
		{
			// The fake member fills the rest of fullWidth: with fullWidth 300, a member width of
			// 89 and a Y range of 50 to 139, newWidth is 211.
			var newWidth = fullWidth - memberRecord.Width;
			double startMinY;
			if (isNeedToCreateOnTop)
			{
				// On top, the filler starts at the member's MaxY, so it spans 139 to 350 in the
				// example.
				startMinY = memberRecord.MaxY;
			}
			else
			{
				// Below, the filler ends at the member's MinY, so it spans -161 to 50 in the
				// example.
				startMinY = memberRecord.MinY - newWidth;
			}

			var type = BLOCK;
			return new CDTMember(memberRecord, type, newWidth, startMinY, inputUnit);
		}
	}
}
