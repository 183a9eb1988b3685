/*
 * Turns framing member records into rows for a colon-delimited CDT output line. The constructors
 * take a bounding box from a record's first two side views: X and Y come from the first view, and
 * Z comes from the second view's Y values. They also derive a marker, a size text and a quality
 * text from the record and the scheme's region. The box is stored as a minimum corner plus
 * extents, and the Max properties are computed from those. Block members made by CreateFakeMember
 * or the copy constructor are flagged IsFake. ClosestVerticalDistance and ShiftY let callers
 * measure and adjust Y gaps between members.
 */
namespace LormeNix.Production.Output.Sections.Members
{
	using LormeNix.Production.Output.CDT.Helpers;
	using LormeNix.Production.Output.Helpers;
	using LormeNix.Production.Output.Sections.Members;
	using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
	using LormeNix.ProductionShared.DriverControlInterfaces.Common;
	using LormeNix.ProductionShared.Geometry;
	using System.Collections.Generic;
	using System.Linq;
	
	/// <summary>
	/// Holds one member's axis-aligned box. Setting Length, Width or Thickness moves only the far
	/// face, because each Max value is the minimum plus its extent.
	/// </summary>
	public class CDTMember : ICDTMember
	{
		protected string _measurement;
		protected string _quality;
		protected string _marker;
		protected long _memberId;
		protected double _length;
		protected double _width;
		protected double _thickness;
		protected double _minX;
		protected double _minY;
		protected double _minZ;
		protected string _type;
		protected string _displayLength;
		private const string STUD_MARKER = "ST";
		private const string STUD_LONGITUDINAL_MARKER = "STL";
		public const string BLOCK = "Block";
		protected bool _isFake;
		protected bool _isFlat;
		protected bool _isPlaceInParentWall;
		protected bool _isVertical;

		protected List<CDTCircleDrilling> _circleDrillingHoleList = new List<CDTCircleDrilling>();
		/// <summary>
		/// Only the panel constructor adds a record here; the other constructors leave the list
		/// empty.
		/// </summary>
		private List<IOutputMemberRecord> _baseMemberRecords = new List<IOutputMemberRecord>();

		public CDTMember()
		{
		}


		/// <summary>
		/// Builds a wall-panel member with X offset by spacing. For example, front-view X values
		/// from 100 to 400 with spacing 50 give MinX 150 and Length 300.
		/// </summary>
		public CDTMember(IOutputMemberRecord memberRecord, IOutputWallPanelRecord panelRecord, double spacing, CDTValidator validator, CDTScheme scheme)
		{
			_baseMemberRecords.Add(memberRecord);
			_isFake = false;
			// SideViews needs at least two views with non-empty point lists, or First, ElementAt
			// or Max throws.
			var frontViewpoints = memberRecord.SideViews.First().PointList.ToList();
			var backViewpoints = memberRecord.SideViews.ElementAt(1).PointList.ToList();

			var internalXMax = frontViewpoints.Max(p => p.X) + spacing;
			var internalXMin = frontViewpoints.Min(p => p.X) + spacing;
			var internalYMax = frontViewpoints.Max(p => p.Y);
			var internalYMin = frontViewpoints.Min(p => p.Y);

			var internalZMax = backViewpoints.Max(p => p.Y);
			var internalZMin = backViewpoints.Min(p => p.Y);

			// The member counts as vertical only when its assembly angle equals half pi within
			// angle tolerance; this sets both Marker and IsVertical.
			bool isVertical = NumericComparisonHelper.IsEqual(Angle.HalfPi, memberRecord.AssemblyPositionAngle, Tolerance.Angle);
			if (isVertical)
			{
				Marker = STUD_MARKER;
			}
			else
			{
				Marker = STUD_LONGITUDINAL_MARKER;
			}
			MemberId = memberRecord.MemberRecordId;
			Length = internalXMax - internalXMin;
			Width = internalYMax - internalYMin;
			Thickness = internalZMax - internalZMin;
			MinX = internalXMin;
			MinY = internalYMin;
			MinZ = internalZMin;
			// Falls back to the enum name when the display name is null.
			Type = memberRecord.MemberTypeDisplayName ?? memberRecord.MemberType.ToString();
			DisplayLength = OutputUnits.GetFormattedDisplayString(memberRecord.OverallLength, scheme.DisplayUnits, CDTHelper.CustomUnitFormats);

			if (scheme.IsRegionAsiaPacific)
			{
				// For Asia-Pacific, converts nominal sizes to millimetres and rounds them, then
				// formats thickness before width, so 45 and 90 give "45X90".
				var externalWidth = System.Math.Round(OutputUnits.GetExternalValue(memberRecord.NominalWidth, Foundation.Units.LengthMeasurementUnit.Millimeters));
				var nominalThickness = System.Math.Round(OutputUnits.GetExternalValue(memberRecord.NominalThickness, Foundation.Units.LengthMeasurementUnit.Millimeters));
				Measurement = string.Format("{0}X{1}", nominalThickness, externalWidth);
			}
			else
			{
				// Other regions round the nominal values as stored, with no unit conversion.
				var externalWidth = System.Math.Round(memberRecord.NominalWidth);
				var nominalThickness = System.Math.Round(memberRecord.NominalThickness);
				Measurement = string.Format("{0}X{1}", nominalThickness, externalWidth);
			}
			IsVertical = isVertical;
			IsFlat = memberRecord.IsFlat;
			// Grade wins; the material name is used only when the grade is null or empty.
			if (string.IsNullOrEmpty(memberRecord.Grade))
			{
				Quality = memberRecord.MaterialName;
			}
			else
			{
				Quality = memberRecord.Grade;
			}
			_isPlaceInParentWall = memberRecord.InWall;
			// Drillings get the same spacing, so they line up with the shifted X coordinates.
			_circleDrillingHoleList.AddRange(CDTHelper.GetCircleDrillings(memberRecord, panelRecord, scheme.DisplayUnits, spacing, validator));
		}

		/// <summary>
		/// Builds a member with unshifted coordinates. It adds no base record and no drillings, and
		/// it leaves IsVertical, IsFlat, IsFake and IsPlaceInParentWall false.
		/// </summary>
		public CDTMember(IOutputMemberRecord memberRecord, CDTScheme scheme)
		{
			var frontViewpoints = memberRecord.SideViews.First().PointList.ToList();
			var backViewpoints = memberRecord.SideViews.ElementAt(1).PointList.ToList();

			var internalXMax = frontViewpoints.Max(p => p.X);
			var internalXMin = frontViewpoints.Min(p => p.X);
			var internalYMax = frontViewpoints.Max(p => p.Y);
			var internalYMin = frontViewpoints.Min(p => p.Y);

			var internalZMax = backViewpoints.Max(p => p.Y);
			var internalZMin = backViewpoints.Min(p => p.Y);

			// Orientation here comes from shape: an X extent of 40 against a Y extent of 2400
			// gives ST, and any other case gives STL.
			if (NumericComparisonHelper.IsLessThan(internalXMax - internalXMin, internalYMax - internalYMin, Tolerance.Distance))
			{
				Marker = STUD_MARKER;
			}
			else
			{
				Marker = STUD_LONGITUDINAL_MARKER;
			}
			MemberId = memberRecord.MemberRecordId;
			Length = internalXMax - internalXMin;
			Width = internalYMax - internalYMin;
			Thickness = internalZMax - internalZMin;
			MinX = internalXMin;
			MinY = internalYMin;
			MinZ = internalZMin;
			// Type is always the enum name here, with no display-name fallback.
			Type = memberRecord.MemberType.ToString();

			if (scheme.IsRegionAsiaPacific)
			{
				var internalWidth = System.Math.Round(OutputUnits.GetExternalValue(memberRecord.Width, Foundation.Units.LengthMeasurementUnit.Millimeters));
				var internalThickness = System.Math.Round(OutputUnits.GetExternalValue(memberRecord.Thickness, Foundation.Units.LengthMeasurementUnit.Millimeters));
				// Unlike the panel constructor, this uses actual Width and Thickness and puts
				// width first.
				Measurement = string.Format("{0}X{1}", internalWidth, internalThickness);
			}
			else
			{
				var externalWidth = System.Math.Round(memberRecord.NominalWidth);
				var nominalThickness = System.Math.Round(memberRecord.NominalThickness);
				Measurement = string.Format("{0}X{1}", externalWidth, nominalThickness);
			}
			DisplayLength = OutputUnits.GetFormattedDisplayString(memberRecord.OverallLength, scheme.DisplayUnits, CDTHelper.CustomUnitFormats);
			if (string.IsNullOrEmpty(memberRecord.Grade))
			{
				Quality = memberRecord.MaterialName;
			}
			else
			{
				Quality = memberRecord.Grade;
			}
			const int TRISTRUCT_INDICATOR = 140;
			// When the member type's integer value equals this constant, the Measurement and
			// Quality set above are replaced.
			if ((int)memberRecord.MemberType == TRISTRUCT_INDICATOR)
			{
				if (scheme.IsRegionAsiaPacific)
				{
					// Thickness here is the Z extent derived from the second side view, not the
					// record's own thickness.
					var externalThickness = System.Math.Round(OutputUnits.GetExternalValue(Thickness, Foundation.Units.LengthMeasurementUnit.Millimeters));
					var externalNominalWidth = System.Math.Round(OutputUnits.GetExternalValue(memberRecord.NominalWidth, Foundation.Units.LengthMeasurementUnit.Millimeters));
					var externalWidth = System.Math.Round(OutputUnits.GetExternalValue(memberRecord.Width, Foundation.Units.LengthMeasurementUnit.Millimeters));
					Measurement = string.Format("{0}X{1}", externalThickness, externalNominalWidth);
					// Quality combines the rounded width, the display name and the external name,
					// with a millimetre suffix.
					Quality = string.Format("{0}mm {1} - {2}", externalWidth, memberRecord.MemberTypeDisplayName, memberRecord.NameExternal);
				}
				else
				{
					var externalThickness = System.Math.Round(Thickness);
					var externalNominalWidth = System.Math.Round(memberRecord.NominalWidth);
					// Width is rounded to one decimal and followed by an inch mark, unlike the
					// whole-millimetre value in the Asia-Pacific branch.
					var externalWidthInch = System.Math.Round(memberRecord.Width, 1);
					Measurement = string.Format("{0}X{1}", externalThickness, externalNominalWidth);
					Quality = string.Format("{0}\" {1} - {2}", externalWidthInch, memberRecord.MemberTypeDisplayName, memberRecord.NameExternal);
				}
			}
		}

		/// <summary>
		/// Makes a block from an existing member. It keeps that member's thickness, MinZ,
		/// measurement and quality, and takes the given size and position. MemberId stays 0 and no
		/// drillings are copied.
		/// </summary>
		public CDTMember(CDTMember member, CDTScheme scheme, double width, double length, double minX, double minY)
		{
			_marker = STUD_MARKER;
			_length = length;
			_width = width;
			_thickness = member.Thickness;
			_minX = minX;
			_minY = minY;
			_minZ = member.MinZ;
			_type = BLOCK;
			_measurement = member.Measurement;
			_quality = member.Quality;
			_isFake = true;
			_displayLength = OutputUnits.GetFormattedDisplayString(_length, scheme.DisplayUnits, CDTHelper.CustomUnitFormats);
		}

		public string Marker
		{
			get
			{
				return _marker;
			}
			set
			{
				_marker = value;
			}
		}

		public long MemberId
		{
			get
			{
				return _memberId;
			}
			set
			{
				_memberId = value;
			}
		}

		public double Length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
			}
		}

		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		public double Thickness
		{
			get
			{
				return _thickness;
			}
			set
			{
				_thickness = value;
			}
		}

		public double MinX
		{
			get
			{
				return _minX;
			}
			set
			{
				_minX = value;
			}
		}
		/// <summary>
		/// Derived from MinX and Length, so it has no setter and follows any change to either.
		/// </summary>
		public double MaxX
		{
			get
			{
				return _minX + _length;
			}
		}

		public double MinY
		{
			get
			{
				return _minY;
			}
			set
			{
				_minY = value;
			}
		}
		public double MaxY
		{
			get
			{
				return _minY + _width;
			}
		}

		public double MinZ
		{
			get
			{
				return _minZ;
			}
			set
			{
				_minZ = value;
			}
		}
		public double MaxZ
		{
			get
			{
				return _minZ + _thickness;
			}
		}

		public string Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		public string DisplayLength
		{
			get
			{
				return _displayLength;
			}
			set
			{
				_displayLength = value;
			}
		}

		public string Measurement
		{
			get
			{
				return _measurement;
			}
			set
			{
				_measurement = value;
			}
		}

		public string Quality
		{
			get
			{
				return _quality;
			}
			set
			{
				_quality = value;
			}
		}

		public bool IsFake
		{
			get { return _isFake; }
			// The protected setter still lets the static CreateFakeMember mark blocks, since it is
			// a member of the same class.
			protected set { _isFake = value; }
		}

		public bool IsPlaceInParentWall
		{
			get
			{
				return _isPlaceInParentWall;
			}
		}

		public bool IsFlat
		{
			get
			{
				return _isFlat;
			}
			set
			{
				_isFlat = value;
			}
		}
		public bool IsVertical
		{
			get
			{
				return _isVertical;
			}
			set
			{
				_isVertical = value;
			}
		}
		public List<IOutputMemberRecord> BaseMemberRecords
		{
			get { return _baseMemberRecords; }
			set { _baseMemberRecords = value; }
		}
		public List<CDTCircleDrilling> CircleDrillingHoleList
		{
			get
			{
				return _circleDrillingHoleList;
			}
		}

		/// <summary>
		/// Writes one record as colon-separated right-aligned fields, ending with a semicolon and a
		/// newline. Length is padded to 9 characters after "ST:" and to 8 after other markers.
		/// </summary>
		public virtual void Write(CDTWriter writer)
		{
			writer.Write(Marker + ":");
			if (Marker == STUD_MARKER)
			{
				writer.Write(Length, "{0,9}:");
			}
			else
			{
				writer.Write(Length, "{0,8}:");
			}
			writer.Write(Width, "{0,8}:");
			writer.Write(Thickness, "{0,8}:");
			writer.Write(MinX, "{0,8}:");
			writer.Write(MinY, "{0,8}:");
			writer.Write(MinZ, "{0,8}:");
			writer.Write(string.Format("{0,20}:", Type));
			writer.Write(string.Format("{0,8}:", DisplayLength));
			writer.Write(string.Format("{0,20}:", Measurement));
			writer.Write(string.Format("{0,20};", Quality));
			writer.WriteLine("");
		}

		/// <summary>
		/// Only MinY moves, and Width is unchanged, so MaxY shifts by the same amount.
		/// </summary>
		public void ShiftY(double shiftValue)
		{
			_minY += shiftValue;
		}	

		/// <summary>
		/// Makes a block from a record. Width is capped at 153 mm in internal units, then reduced
		/// by 1 mm: a requested 200 mm gives 152 mm and a requested 100 mm gives 99 mm.
		/// </summary>
		public static CDTMember CreateFakeMember(IOutputMemberRecord memberRecord, CDTScheme scheme, bool isNeedToCreateOnTop, double width, double startPointY)
		{
			double maxWallHeight = OutputUnits.GetInternalValue(153, Foundation.Units.LengthMeasurementUnit.Millimeters);
			if (width > maxWallHeight)
			{
				width = maxWallHeight;
			}
			width -= OutputUnits.GetInternalValue(1, Foundation.Units.LengthMeasurementUnit.Millimeters);
			// Reuses the shape-based constructor, so X, Z, Length, Marker, Measurement and Quality
			// come from the record; only Type, IsFake, Width and MinY are overwritten.
			CDTMember unknownMember = new CDTMember(memberRecord, scheme);
			unknownMember.Type = CDTMember.BLOCK;
			unknownMember.IsFake = true;
			unknownMember.Width = width;
			if (isNeedToCreateOnTop)
			{
				// On top, the block ends at startPointY; otherwise it starts there.
				unknownMember.MinY = startPointY - width;
			}
			else
			{
				unknownMember.MinY = startPointY;
			}
			return unknownMember;
		}

		/// <summary>
		/// Returns the gap between the Y ranges only when MinX or MaxX match within tolerance.
		/// Otherwise, and when the ranges touch or overlap, it returns 0. For example, this member
		/// at Y 100 to 200 and another at Y 0 to 80 give 20.
		/// </summary>
		public double ClosestVerticalDistance(CDTMember otherMember)
		{
			if (NumericComparisonHelper.IsEqual(this.MinX, otherMember.MinX, Tolerance.Distance) ||
				NumericComparisonHelper.IsEqual(this.MaxX, otherMember.MaxX, Tolerance.Distance))
			{
				if (NumericComparisonHelper.IsGreaterThan(this.MinY, otherMember.MaxY, Tolerance.Distance))
				{
					return this.MinY - otherMember.MaxY;
				}
				else if (NumericComparisonHelper.IsLessThan(this.MaxY, otherMember.MinY, Tolerance.Distance))
				{
					return otherMember.MinY - this.MaxY;
				}
			}
			return 0;
		}

	}
}
