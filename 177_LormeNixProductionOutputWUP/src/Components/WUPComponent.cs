/*
 * Builds one output record for a framing member from an IOutputMemberRecord and writes it as a
 * fixed-width text line, followed by the output of its drill holes. The constructor derives size,
 * position and start position from the member's points, side views and Z range. For members that
 * are not floor members, it then collects drill holes from circular obstructions and lifting
 * points whose centre lines cross the member outline. Those calls read _memberRecord, so it is
 * assigned first. Properties expose the derived values for later adjustment, Shift moves the
 * position, and Write emits the line and then each entry of DrillHoleList in the order it was
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using Polygon = LormeNix.ProductionShared.DriverControlInterfaces.Common.Polygon;

namespace LormeNix.Production.Output.WUP.Components
{
    public class WUPComponent
    {       
        protected WUPComponentType  _type;
        protected string            _marker;  
        protected double            _length;                     // X value of the point that defines the length.
        protected double            _width; 
        protected double            _height;                     // Y value of the point that defines the height.
        protected double            _xPosition;                  // X value of the point that defines the member's position.
        protected double            _yPosition;                  // Y value of the point that defines the member's position.
        protected double            _index; 
        protected string            _memberName;   
        protected double            _startPosition; 
        protected bool 				_isPlaceInParentWall;
        /// <summary>
        /// Starts empty so Write still works when no holes are found; SetObstructions and
        /// SetLiftingPoints only append, so calling either one twice adds each hole again.
        /// </summary>
        protected List<WUPMemberDrillHole> _drillHoleList = new List<WUPMemberDrillHole>();
        protected string _materialId;
        protected string _materialName;
        protected double _nominalThickness;
        protected double _nominalWidth;
        protected double _stockLength;
        /// <summary>
        /// Source record, kept so SetObstructions and SetLiftingPoints can read its outline and
        /// pass it on to each drill hole.
        /// </summary>
        protected IOutputMemberRecord _memberRecord;

        /// <summary>
        /// Leaves every field at its default apart from the empty drill-hole list; Write calls
        /// methods on _marker and _memberName, which stay null here until they are set through
        /// Marker and MemberName.
        /// </summary>
        public WUPComponent(){ }

        public WUPComponent(IOutputMemberRecord memberRecord, string marker, WUPComponentType type, double parentMaxZ, double spacing, int index, IEnumerable<IOutputAssemblyObstructionRecord> obstructionRecordList, IEnumerable<IOutputAssemblyObstructionRecord> liftingPointList, bool isFloorMember = false)
        {
            _memberRecord = memberRecord;

            // Length comes straight from OverallLength and width starts as Thickness; flat members
            // replace the width below.
            _length         = memberRecord.OverallLength;
            _width          = memberRecord.Thickness;

            if (memberRecord.IsFlat)
            {
                _width      = memberRecord.Width;

                // Generic rule as quoted by WUP
                // This means the lintel member, the top and bottom follows the rule of width subtract by (min Y to max Y)
                if (memberRecord.MemberType == OutputMemberType.Lintel)
                {
                    // An "LS" lintel takes its width from the Y span of its points, and every
                    // other lintel marker uses the X span; points with Y from 90 to 240 give a
                    // width of 150.
                    if (marker == "LS")
                    {
                        _width = memberRecord.Points.Max(p => p.Y) - memberRecord.Points.Min(p => p.Y);
                    }
                    else
                    {
                        _width = memberRecord.Points.Max(p => p.X) - memberRecord.Points.Min(p => p.X);
                    }

                }
            }

            // Height is the Y span of the second side view, so the record needs at least two side
            // views; ElementAt(1) throws otherwise.
            var importantViews = memberRecord.SideViews.ElementAt(1).PointList;
            _height         = importantViews.Max(p => p.Y) - importantViews.Min(p => p.Y);

            _marker         = marker;
            _type           = type;
            // Spacing offsets only X; Y is the member's lowest Y as returned by the helper.
            _xPosition      = spacing + WUPGeometryHelper.MemberMinX(memberRecord);
            _yPosition      = (WUPGeometryHelper.MemberMinY(memberRecord));
            _index          = index;

            // Floor members measure start position from their lowest Z and get no obstructions or
            // lifting points.
            if (isFloorMember) 
            {
                _startPosition  = WUPGeometryHelper.MemberMinZ(memberRecord);
                _memberName     = memberRecord.NameExternal ?? string.Empty;
            }
            else
            {
                // Other members measure start position down from the parent's top: parentMaxZ 140
                // and member max Z 90 give 50. The name joins external name, type display name and
                // material with single spaces.
                _startPosition  = parentMaxZ -  WUPGeometryHelper.MemberMaxZ(memberRecord);
                _memberName     = memberRecord.NameExternal + " " + memberRecord.MemberTypeDisplayName + " " + memberRecord.MaterialName;
                
                // Both calls run only for members that are not floor members, after _memberRecord
                // is set, with parentMaxZ passed as panelMaxZ.
                SetObstructions(obstructionRecordList, parentMaxZ);

                // set the lifting points as well
                SetLiftingPoints(liftingPointList, parentMaxZ);
            }

            _isPlaceInParentWall    = memberRecord.InWall;
            // MaterialId is stored as its string form.
            _materialId             = memberRecord.MaterialId.ToString();
            _materialName           = memberRecord.MaterialName;
            _nominalThickness       = memberRecord.NominalThickness;
            _nominalWidth           = memberRecord.NominalWidth;
            _stockLength            = memberRecord.StockLength;
        }

        public WUPComponentType Type
        {
            get
            {
                return _type;
            }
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

        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        public double XPosition
        {
            get
            {
                return _xPosition;
            }
            set
            {
                _xPosition = value;
            }
        }

        public double YPosition
        {
            get
            {
                return _yPosition;
            }
            set
            {
                _yPosition = value;
            }
        }

        public double Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        public string MemberName
        {
            get
            {
                return _memberName;
            }
            set
            {
                _memberName = value;
            }
        }

        public bool IsPlaceInParentWall
        {
            get
            {
                return _isPlaceInParentWall;
            }
        }

        public string MaterialName
        {
            get
            {
                return _materialName;
            }
            set
            {
                _materialName = value;
            }
        }

        public double StartPosition
        {
            get
            {
                return _startPosition;
            }
            set
            {
                _startPosition = value;
            }
        }

        public string MaterialId
        {
            get { return _materialId; }
            set { _materialId = value; }
        }

        public double NominalThickness
        {
            get { return _nominalThickness; }
            set { _nominalThickness = value; }
        }

        public double NominalWidth
        {
            get { return _nominalWidth; }
            set { _nominalWidth = value; }
        }

        public double StockLength
        {
            get { return _stockLength; }
            set { _stockLength = value; }
        }

        /// <summary>
        /// Returns the live list, so callers that add or remove entries change what Write emits.
        /// </summary>
        public List<WUPMemberDrillHole> DrillHoleList
        {
            get 
            { 
                return _drillHoleList; 
            }
        }

        public IOutputMemberRecord MemberRecord
        {
            get { return _memberRecord; }
        }

        /// <summary>
        /// Emits one line: the marker padded right to 10 characters, then length, width, height, X,
        /// Y, index and name separated by commas, then the start position ended with a semicolon.
        /// The helper formats each number in a field of width 9 and applies isIncludeDecimals. Each
        /// drill hole then writes its own output, and the writer is flushed once at the end.
        /// </summary>
        public virtual void Write(StreamWriter writer, bool isIncludeDecimals)
        {
            writer.Write(_marker.PadRight(10));
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_length, isIncludeDecimals,9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_width, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_height, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_xPosition, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_yPosition, isIncludeDecimals, 9) + ",");
            // Index uses plain ToString, so the decimal setting does not apply to it; it is
            // right-aligned in 9 characters.
            writer.Write(_index.ToString().PadLeft(9) + ",");
            // Padding to 11 plus the name's length always puts exactly 11 spaces before the name,
            // whatever its length; an empty name gives 11 spaces.
            writer.Write(_memberName.PadLeft(11 + _memberName.Length) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_startPosition, isIncludeDecimals,9) + ";");
            writer.WriteLine();

            foreach(WUPMemberDrillHole drillHole in _drillHoleList)
            {
                drillHole.Write(writer,isIncludeDecimals);
            }
            writer.Flush();
        }

        /// <summary>
        /// Moves only the X and Y position by the given distances; derived classes may override it.
        /// </summary>
        public virtual void Shift(double xDistance, double yDistance)
        {
            _xPosition += xDistance;
            _yPosition += yDistance;
        }

        /// <summary>
        /// Adds a drill hole for each piece of a circular obstruction's centre line that lies
        /// within the member outline. Obstructions are filtered first by IsDrillHoleBOY against
        /// this member and then by Circle shape. A centre line cut into two pieces by the outline
        /// gives two holes, and one that misses the outline gives none.
        /// </summary>
        public void SetObstructions(IEnumerable<IOutputAssemblyObstructionRecord> assemblyObstructionRecordList, double panelMaxZ)
        {
            PolygonN memberPolygon = WUPGeometryHelper.GetMemberPolygon(_memberRecord, true);
            foreach (IOutputAssemblyObstructionRecord obstructionRecord in assemblyObstructionRecordList)
            {
                if (WUPCommonHelper.IsDrillHoleBOY(obstructionRecord, _memberRecord))
                {
                    if (obstructionRecord.Shape == ObstructionShape.Circle)
                    {
                        LineSeg obstructionLine = GetObstructionCenterLineSeg(obstructionRecord);
                        foreach (LineSeg segment in memberPolygon.GetIntersectLineSegments(obstructionLine))
                        {
                            _drillHoleList.Add(new WUPMemberDrillHole(obstructionRecord, _memberRecord, panelMaxZ, segment));
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Uses the first polygon point as the centre. Vertical obstructions get a line along Y
        /// spanning ShapeHeight, and all others get a line along X spanning ShapeWidth: a vertical
        /// one centred at (100, 50) with height 20 gives (100, 40) to (100, 60). Coordinates are
        /// narrowed to float.
        /// </summary>
        private LineSeg GetObstructionCenterLineSeg(IOutputAssemblyObstructionRecord obstructionRecord)
        {
            double centerX = obstructionRecord.Polygon.ElementAt(0).X;
            double centerY = obstructionRecord.Polygon.ElementAt(0).Y;

            FPoint fpoint1;
            FPoint fpoint2;
            if (obstructionRecord.ObstructionType == ObstructionType.Vertical)
            {
                fpoint1 = new FPoint((float)centerX, (float)(centerY - obstructionRecord.ShapeHeight / 2));
                fpoint2 = new FPoint((float)centerX, (float)(centerY + obstructionRecord.ShapeHeight / 2));
                return new LineSeg(fpoint1, fpoint2);
            }
            else
            {
                fpoint1 = new FPoint((float)(centerX - obstructionRecord.ShapeWidth / 2), (float)centerY);
                fpoint2 = new FPoint((float)(centerX + obstructionRecord.ShapeWidth / 2), (float)centerY);
                return new LineSeg(fpoint1, fpoint2);
            }
        }

        /// <summary>
        /// Works like SetObstructions, but for every circular lifting point with no IsDrillHoleBOY
        /// filter, and with the centre line tilted by the member's angle to horizontal. Each
        /// intersecting piece is kept only when the lifting point's centre passes IsPointInside on
        /// the outline. The hole is built from the member polygon rather than the record.
        /// </summary>
        public void SetLiftingPoints(IEnumerable<IOutputAssemblyObstructionRecord> assemblyLiftingPointList, double panelMaxZ)
        {
            PolygonN memberPolygon = WUPGeometryHelper.GetMemberPolygon(_memberRecord, true);
            var angle = WUPGeometryHelper.GetMemberAngleToHorizontal(memberPolygon);
            foreach (IOutputAssemblyObstructionRecord liftingPoint in assemblyLiftingPointList)
            {
                if (liftingPoint.Shape == ObstructionShape.Circle)
                {
                    LineSeg liftingPointLine = GetLiftingPointCenterLineSeg(liftingPoint, angle);
                    foreach (LineSeg segment in memberPolygon.GetIntersectLineSegments(liftingPointLine))
                    {
                        // The centre test does not depend on the segment, so it gives the same
                        // answer for every piece of one lifting point.
                        FPoint liftingPointCenter = new FPoint((float)liftingPoint.Polygon.ElementAt(0).X, (float)liftingPoint.Polygon.ElementAt(0).Y);
                        if (memberPolygon.IsPointInside(liftingPointCenter, true))
                        {
                            _drillHoleList.Add(new WUPMemberDrillHole(liftingPoint, memberPolygon, panelMaxZ, segment));
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Builds a line of length ShapeThickness through the first polygon point, along direction
        /// (sin a, cos a), where Math.Sin and Math.Cos take a in radians. At angle 0 the line is
        /// vertical: centre (200, 100) and thickness 30 give (200, 85) to (200, 115). At PI/2 it
        /// lies along X.
        /// </summary>
        private LineSeg GetLiftingPointCenterLineSeg(IOutputAssemblyObstructionRecord liftingPoint, float memberAngleToHorizontal)
        {
            double centerX = liftingPoint.Polygon.ElementAt(0).X;
            double centerY = liftingPoint.Polygon.ElementAt(0).Y;
            var halfThickness = liftingPoint.ShapeThickness / 2;

            // (x0, y0) is the start point. (x1, y1) is the end point.
            var x0 = (float)(centerX - halfThickness * Math.Sin(memberAngleToHorizontal));
            var y0 = (float)(centerY - halfThickness * Math.Cos(memberAngleToHorizontal));
            var x1 = (float)(centerX + halfThickness * Math.Sin(memberAngleToHorizontal));
            var y1 = (float)(centerY + halfThickness * Math.Cos(memberAngleToHorizontal));
            var fpoint1 = new FPoint(x0, y0);
            var fpoint2 = new FPoint(x1, y1);
            return new LineSeg(fpoint1, fpoint2);
        }

        private float GetAngleIn90Degree(float radianAngle)
        {
            var absAngle = Math.Abs(radianAngle);
            if (NumericComparisonHelper.IsLessThanOrEqual(absAngle, Math.PI/2, Tolerance.Angle))
            {
                return absAngle;
            }

            return GetAngleIn90Degree(absAngle - (float)Math.PI/2);
        }
    }
}
