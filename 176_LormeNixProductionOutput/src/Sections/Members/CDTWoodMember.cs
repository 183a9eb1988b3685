/*
 * Turns a member record into one colon-separated output line holding its size, position, type,
 * display length, measurement and quality. Panel wall members go through the five-argument
 * constructor, which shifts X by a spacing value, picks the marker from the assembly angle and
 * gathers circle drillings. Roof members and fake members go through the two-argument constructor,
 * which picks the marker by comparing length with width. Blocks that do not come from a record are
 * made with the cloning constructor or CreateFakeMember, both of which mark the result as fake.
 * Write then emits the line, and ClosestVerticalDistance compares two members stacked in the same
 * column.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Foundation.Units;
using LormeNix.Production.Output.EvsaDex.Utilities;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.CDT.Sections.Members;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.Production.Output.Sections.Members
{
    /// <summary>
    /// Stud Member
    /// </summary>
    public class CDTWoodMember : CDTMember
    {
        #region Constants

        /// <summary>
        /// Written when a panel member stands at a right angle, or when a roof or fake member's
        /// length is less than its width.
        /// </summary>
        private const string STUD_MARKER = "ST";
        private const string STUD_LONGITUDINAL_MARKER = "STL";
        /// <summary>
        /// Type text given to every block produced by the cloning constructor and by
        /// CreateFakeMember.
        /// </summary>
        public const string BLOCK = "Block";
        #endregion Constants

        #region Fields

        protected string _marker;
        protected long _memberId;
        protected string _type;
        protected string _displayLength;
        protected string _measurement;
        protected string _quality;
        protected bool _isFake;
        protected bool _isFlat;
        protected bool _isPlaceInParentWall;
        protected bool _isVertical;

        /// <summary>
        /// Filled only by the panel constructor, and exposed to callers through a getter with no
        /// setter.
        /// </summary>
        protected List<CDTCircleDrilling> _circleDrillingHoleList = new List<CDTCircleDrilling>();

        /// <summary>
        /// Only the panel constructor adds a record here; the other constructors leave the list
        /// empty.
        /// </summary>
        private List<IOutputMemberRecord> _baseMemberRecords = new List<IOutputMemberRecord>();
        #endregion Fields

        #region Constructors

        public CDTWoodMember()
        {
        }

        /// <summary>
        /// For wall members placed in a panel
        /// </summary>
        /// <param name="memberRecord"/>
        /// <param name="panelRecord"/>
        /// <param name="spacingValue"/>
        /// <param name="validator"/>
        /// <param name="scheme">The Belvifen scheme to use</param>
        public CDTWoodMember(IOutputMemberRecord memberRecord, IOutputWallPanelRecord panelRecord,
            CDTValue spacingValue, CDTValidator validator, CDTScheme scheme)
        {
            _baseMemberRecords.Add(memberRecord);

            _isFake = false;
            // The first side view gives the X and Y extents, and the Y values of the second side
            // view are read as Z.
            var frontSideViewPts = memberRecord.SideViews.First().PointList.ToList();
            var backSideViewPts = memberRecord.SideViews.ElementAt(1).PointList.ToList();

            var stubRectXMaxInternal = frontSideViewPts.Max(p => p.X);
            var stubRectXMinInternal = frontSideViewPts.Min(p => p.X);
            var stubRectYMaxInternal = frontSideViewPts.Max(p => p.Y);
            var stubRectYMinInternal = frontSideViewPts.Min(p => p.Y);
            var stubRectZMaxInternal = backSideViewPts.Max(p => p.Y);
            var stubRectZMinInternal = backSideViewPts.Min(p => p.Y);

            // The same spacing is added to both the minimum X and the maximum X before the
            // subtraction, so it moves the member along X while the length still comes from the
            // difference. For example, X from 10 to 50 with spacing 5 gives MinX 15 and a length
            // of 55 minus 15, which is 40.
            MinXValue = CDTHelper.CreateValue(stubRectXMinInternal, scheme) + spacingValue;
            MinYValue = CDTHelper.CreateValue(stubRectYMinInternal, scheme);
            MinZValue = CDTHelper.CreateValue(stubRectZMinInternal, scheme);

            var lengthVal = CDTHelper.CreateValue(stubRectXMaxInternal, scheme) + spacingValue;
            var widthVal = CDTHelper.CreateValue(stubRectYMaxInternal, scheme);
            var thicknessVal = CDTHelper.CreateValue(stubRectZMaxInternal, scheme);
            LengthValue = lengthVal - MinXValue;
            WidthValue = widthVal - MinYValue;
            ThicknessValue = thicknessVal - MinZValue;

            // Vertical means the assembly position angle equals pi/2 within the angle tolerance,
            // which gives ST; every other angle gives STL.
            var isVertical = NumericComparisonHelper.IsEqual((double)memberRecord.AssemblyPositionAngle, Math.PI / 2, (double)Tolerance.Angle);
            if (isVertical)
            {
                Marker = STUD_MARKER;
            }
            else
            {
                Marker = STUD_LONGITUDINAL_MARKER;
            }

            MemberId = memberRecord.MemberRecordId;
            // Falls back to the enum name when no display name is set.
            Type = memberRecord.MemberTypeDisplayName ?? memberRecord.MemberType.ToString();
            DisplayLength = OutputUnits.GetFormattedDisplayString(memberRecord.OverallLength, scheme.DisplayUnits, CDTHelper.CustomUnitFormats);



            if (scheme.IsRegionAsiaPacific)
            {

                // Convert units ie. 18.29118897637798 to .72 

                var wValue = Math.Round(OutputUnits.GetExternalValue(memberRecord.NominalWidth, LengthMeasurementUnit.Inch));
                // Unlike the roof constructor, this path uses nominal sizes in both branches and
                // puts thickness first, for example "2X4".
                var tValue = Math.Round(OutputUnits.GetExternalValue(memberRecord.NominalThickness, LengthMeasurementUnit.Inch));
                Measurement = string.Format("{0}X{1}", tValue, wValue);
            }
            else
            {
                var width = Math.Round(memberRecord.NominalWidth);
                var thickness = Math.Round(memberRecord.NominalThickness);

                Measurement = string.Format("{0}X{1}", thickness, width);
            }

            IsVertical = isVertical;
            IsFlat = memberRecord.IsFlat;
            // Grade is preferred, and the material name is used only when the grade is null or
            // empty.
            if (string.IsNullOrEmpty(memberRecord.Grade))
            {
                Quality = memberRecord.MaterialName;
            }
            else
            {
                Quality = memberRecord.Grade;
            }

            _isPlaceInParentWall = memberRecord.InWall;

            // Drilling positions get the same spacing value as the member, so they stay in the
            // same shifted X frame.
            _circleDrillingHoleList.AddRange(CDTHelper.GetCircleDrillings(memberRecord, panelRecord, scheme.DisplayUnits, spacingValue, validator, scheme));
        }

        /// <summary>
        /// For Roof members and Wall fake members
        /// </summary>
        /// <param name="memberRecord"/>
        /// <param name="scheme">The Belvifen scheme to use</param>
        public CDTWoodMember(IOutputMemberRecord memberRecord,
            CDTScheme scheme)
        {
            var stubRectBoundPts = memberRecord.SideViews.First().PointList.ToList();
            var stubRectBoundPtsSideView1 = memberRecord.SideViews.ElementAt(1).PointList.ToList();

            var stubRectXMax = stubRectBoundPts.Max(p => p.X);
            var stubRectXMin = stubRectBoundPts.Min(p => p.X);
            var stubRectYMax = stubRectBoundPts.Max(p => p.Y);
            var stubRectYMin = stubRectBoundPts.Min(p => p.Y);
            var stubRectZMax = stubRectBoundPtsSideView1.Max(p => p.Y);
            var stubRectZMin = stubRectBoundPtsSideView1.Min(p => p.Y);

            var lengthToUse = stubRectXMax - stubRectXMin;
            var widthToUse = stubRectYMax - stubRectYMin;

            // A member shorter than it is wide within the distance tolerance is marked ST,
            // otherwise STL; for example, length 3.5 and width 90 give ST. The test uses the same
            // Y extent that becomes the width below.
            if (NumericComparisonHelper.IsLessThan(lengthToUse, widthToUse, (double)Tolerance.Distance))
            {
                Marker = STUD_MARKER;
            }
            else
            {
                Marker = STUD_LONGITUDINAL_MARKER;
            }

            MemberId = memberRecord.MemberRecordId;
            LengthValue = CDTHelper.CreateValue(lengthToUse, scheme);
            WidthValue = CDTHelper.CreateValue(widthToUse, scheme);
            ThicknessValue = CDTHelper.CreateValue(stubRectZMax - stubRectZMin, scheme);
            MinXValue = CDTHelper.CreateValue(stubRectXMin, scheme);
            MinYValue = CDTHelper.CreateValue(stubRectYMin, scheme);
            MinZValue = CDTHelper.CreateValue(stubRectZMin, scheme);
            Type = memberRecord.MemberType.ToString();

            if (scheme.IsRegionAsiaPacific)
            {

                // Convert units ie. 18.29118897637798 to .72 

                var wValue = Math.Round(OutputUnits.GetExternalValue(memberRecord.Width, LengthMeasurementUnit.Inch));
                // In the Asia-Pacific branch this constructor rounds the actual width and
                // thickness, while the other branch rounds nominal sizes, and both put width
                // before thickness.
                var tValue = Math.Round(OutputUnits.GetExternalValue(memberRecord.Thickness, LengthMeasurementUnit.Inch));
                Measurement = string.Format("{0}X{1}", wValue, tValue);
            }
            else
            {
                var width = Math.Round(memberRecord.NominalWidth);
                var thickness = Math.Round(memberRecord.NominalThickness);

                Measurement = string.Format("{0}X{1}", width, thickness);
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

            // Custom blocks replace the measurement and quality chosen above with thickness by
            // nominal width, and with a text holding the actual width, display name and external
            // name.
            if (memberRecord.MemberType == OutputMemberType.CustomBlock)
            {
                if (scheme.IsRegionAsiaPacific)
                {
                    var addedThickness = Math.Round(OutputUnits.GetExternalValue(Thickness, LengthMeasurementUnit.Inch));
                    var memberWidth = Math.Round(OutputUnits.GetExternalValue(memberRecord.NominalWidth, LengthMeasurementUnit.Inch));
                    // The width is rounded to a whole millimetre here, while the other branch
                    // keeps inches to one decimal place.
                    var width = Math.Round(OutputUnits.GetExternalValue(memberRecord.Width, LengthMeasurementUnit.Millimeters));

                    Measurement = string.Format("{0}X{1}", addedThickness, memberWidth);
                    // The width is converted to millimetres, as its label says.
                    Quality = string.Format("{0}mm {1} - {2}", width, memberRecord.MemberTypeDisplayName, memberRecord.NameExternal);

                }
                else
                {
                    var addedThickness = Math.Round(Thickness);
                    var memberWidth = Math.Round(memberRecord.NominalWidth);
                    var width = Math.Round(memberRecord.Width, 1);

                    Measurement = string.Format("{0}X{1}", addedThickness, memberWidth);
                    Quality = string.Format("{0}\" {1} - {2}", width, memberRecord.MemberTypeDisplayName, memberRecord.NameExternal);
                }
            }
        }

        /// <summary>
        /// Clone a member
        /// </summary>
        public CDTWoodMember(CDTWoodMember member, CDTScheme scheme, double width, double length, double minX, double minY)
        {
            // Clones always take the ST marker and Block type whatever the source was, keep the
            // source's thickness and Z position, and take their length, width, X and Y from the
            // arguments.
            _marker = STUD_MARKER;
            LengthValue = CDTHelper.CreateValue(length, scheme);
            WidthValue = CDTHelper.CreateValue(width, scheme);
            ThicknessValue = new CDTValue(member.ThicknessValue);
            MinXValue = CDTHelper.CreateValue(minX, scheme);
            MinYValue = CDTHelper.CreateValue(minY, scheme);
            MinZValue = new CDTValue(member.MinZValue);
            _type = BLOCK;
            _measurement = member.Measurement;
            _quality = member.Quality;
            _isFake = true;
            _displayLength = OutputUnits.GetFormattedDisplayString(Length, scheme.DisplayUnits, CDTHelper.CustomUnitFormats);
        }

        #endregion Constructors

        #region Properties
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

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string DisplayLength
        {
            get { return _displayLength; }
            set { _displayLength = value; }
        }

        public string Measurement
        {
            get { return _measurement; }
            set { _measurement = value; }
        }

        public string Quality
        {
            get { return _quality; }
            set { _quality = value; }
        }

        public bool IsFake
        {
            get { return _isFake; }
            protected set { _isFake = value; }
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
            set { _baseMemberRecords = value; }
        }

        public List<CDTCircleDrilling> CircleDrillingHoleList
        {
            get { return _circleDrillingHoleList; }
        }
        #endregion Properties

        #region Methods
        public override void Write(CDTWriter writer)
        {
            writer.Write(Marker + ":");
            // Only the ST marker gets a nine-character length column; STL and any other marker get
            // eight.
            if (Marker == STUD_MARKER)
            {
                writer.WriteWithoutConvert(LengthValue.ConvertedValue, "{0,9}:");
            }
            else
            {
                writer.WriteWithoutConvert(LengthValue.ConvertedValue, "{0,8}:");
            }
            writer.WriteWithoutConvert(WidthValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(ThicknessValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinXValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinYValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinZValue.ConvertedValue, "{0,8}:");
            writer.Write(string.Format("{0,20}:", Type));
            writer.Write(string.Format("{0,8}:", DisplayLength));
            writer.Write(string.Format("{0,20}:", Measurement));
            // The quality column ends the record with a semicolon instead of a colon before the
            // newline.
            writer.Write(string.Format("{0,20};", Quality));
            writer.WriteLine("");
        }

        /// <summary>
        /// Builds a block through the roof constructor, so its marker, length and X position still
        /// come from the record's geometry, and only the width, Y position, type and fake flag are
        /// replaced.
        /// </summary>
        public static CDTWoodMember CreateFakeMember(IOutputMemberRecord memberRecord, CDTScheme scheme,
            bool isNeedToCreateOnTop, double width, double startPointY)
        {
            // Caps the width at 153 inches in internal units before one inch is taken off; for
            // example, a 200-inch request becomes 153 and then 152.
            var maxWidthAllowed = OutputUnits.GetInternalValue(153, LengthMeasurementUnit.Inch);
            if (width > maxWidthAllowed)
                width = maxWidthAllowed;

            // to create fake block adding tolerance
            width = width - OutputUnits.GetInternalValue(1, LengthMeasurementUnit.Inch);

            var fakeMember = new CDTWoodMember(memberRecord, scheme);
            fakeMember.Type = BLOCK;
            fakeMember.IsFake = true;
            fakeMember.WidthValue = CDTHelper.CreateValue(width, scheme);
            if (isNeedToCreateOnTop)
            {
                // Placing the block's minimum Y one width below the start point puts its top edge
                // at the start point; with a start of 100 and a width of 20, MinY is 80.
                fakeMember.MinYValue = CDTHelper.CreateValue(startPointY - width, scheme); // the location should be moved down to the width shows top of the timber
            }
            else
            {
                fakeMember.MinYValue = CDTHelper.CreateValue(startPointY , scheme);
            }

            return fakeMember;
        }

        /// <summary>
        /// Calculate closest vertical distance between this stud and other
        /// </summary>
        /// <returns></returns>
        public double ClosestVerticalDistance(CDTWoodMember otherMember)
        {
            //same X - so close vertically
            if (NumericComparisonHelper.IsEqual(MinX, otherMember.MinX, (double)Tolerance.Distance) ||
                NumericComparisonHelper.IsEqual(MaxX, otherMember.MaxX, (double)Tolerance.Distance))
            {
                //this above other member
                if (NumericComparisonHelper.IsGreaterThan(MinY, otherMember.MaxY, (double)Tolerance.Distance))
                {
                    // For example, this member's MinY of 50 above another member's MaxY of 40
                    // gives 10.
                    return MinY - otherMember.MaxY;
                }
                    //otherMember above this member
                else if (NumericComparisonHelper.IsLessThan(MaxY, otherMember.MinY, (double)Tolerance.Distance))
                {
                    return otherMember.MinY - MaxY;
                }
            }

            return 0;
        }

        #endregion Methods
    }
}
