/*
 * Turns one member record into a layer entry of the WUP output: a marker, size, position, material
 * index and description, followed by the member's outline points. The first constructor fills the
 * fields through SetSheathingData or SetWoodMemberData depending on the member type, while the
 * second always uses SetSheathingData and sets a fixed marker. The Translate methods shift the
 * stored minimum corner and the outline, so a caller can place the component relative to its
 * container. Write emits one header line and then the outline, closed back on its first point.
 */
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Layers.Components
{
    public class WUPLayerComponent : IWUPComponent
    {
        private string _marker;
        private double _length;
        private double _width;
        private double _depth;
        private double _minX;
        private double _maxX;
        private double _minY;
        private double _maxY;
        private double _minZ;
        private double _maxZ;
        private int _index;
        private string _materialDescription;
        private double _zDepth;
        private PolygonN _sheathingPolygon;
        private IOutputMemberRecord _baseRecord;

        public WUPLayerComponent(IOutputMemberRecord memberRecord, int layerIndex, bool isOutsideLayer, WUPScheme scheme)
        {
            _baseRecord = memberRecord;

            if (isOutsideLayer)
            {
                // Outside layers get PLA and the others get PLI, followed by the absolute layer
                // index, so a layerIndex of -2 or 2 both give PLA2 or PLI2.
                _marker = string.Format("PLA{0}", Math.Abs(layerIndex));
            }
            else
            {
                _marker = string.Format("PLI{0}", Math.Abs(layerIndex));
            }

            // Sheathing and other members are read with the same steps; only the vertical test
            // that decides whether width and overall length swap differs.
            if (memberRecord.MemberIsOfType(WUPTypeSpecification.Sheathing))
            {
                SetSheathingData(memberRecord);
            }
            else
            {
                SetWoodMemberData(memberRecord);
            }

            // The material index depends only on the scheme and the record, not on the geometry
            // fields set above.
            _index = WUPCommonHelper.GetMaterialIndex(scheme, memberRecord);
        }

        /// <summary>
        /// Single-layer variant: the marker is PLI1, or PLA1 when the scheme is flipped, and the
        /// description and Z depth set by SetSheathingData are then overwritten.
        /// </summary>
        public WUPLayerComponent(IOutputMemberRecord memberRecord, WUPScheme scheme)
        {
            _baseRecord = memberRecord;
            SetSheathingData(memberRecord);
            _marker = "PLI1";
            if (scheme.IsFlip)
            {
                _marker = "PLA1";
            }
            // Replaces the material name set by SetSheathingData with the record's external name.
            _materialDescription = memberRecord.NameExternal;
            // Z depth here comes from the member's overall minimum Z rather than from the second
            // side view used in SetSheathingData.
            _zDepth = MemberUtils.GetMemberMinZ(memberRecord);
            _index = WUPCommonHelper.GetMaterialIndex(scheme, memberRecord);
        }

        public string Marker
        {
            get
            {
                return _marker;
            }
        }

        public double MinX
        {
            get
            {
                return _minX;
            }
        }

        public double MaxX
        {
            get
            {
                return _maxX;
            }
        }

        public double MinY
        {
            get
            {
                return _minY;
            }
        }

        public double MaxY
        {
            get
            {
                return _maxY;
            }
        }

        public double MinZ
        {
            get
            {
                return _minZ;
            }
        }

        public double MaxZ
        {
            get
            {
                return _maxZ;
            }
        }

        public double Length
        {
            get
            {
                return _length;
            }
        }

        public IOutputMemberRecord BaseRecord
        {
            get
            {
                return _baseRecord;
            }
        }

        private void SetSheathingData(IOutputMemberRecord sheathing)
        {
            // For vertical sheathing, width becomes the output length and overall length the
            // output width; otherwise both are taken unchanged.
            if (WUPCommonHelper.IsSheathingMemberVertical(sheathing))
            {
                _length = sheathing.Width;
                _width = sheathing.OverallLength;
            }
            else
            {
                _length = sheathing.OverallLength;
                _width = sheathing.Width;
            }
            _depth = sheathing.Thickness;

            // The first side view supplies the X and Y extents, and the Y values of the second
            // side view are read as the Z extents; ElementAt throws if fewer than two side views
            // exist.
            IEnumerable<Point2> points = sheathing.SideViews.ElementAt(0).PointList;
            _minX = WUPGeometryHelper.MinX(points);
            _maxX = WUPGeometryHelper.MaxX(points);
            _minY = WUPGeometryHelper.MinY(points);
            _maxY = WUPGeometryHelper.MaxY(points);
            _minZ = WUPGeometryHelper.MinY(sheathing.SideViews.ElementAt(1).PointList);
            _maxZ = WUPGeometryHelper.MaxY(sheathing.SideViews.ElementAt(1).PointList);
            _materialDescription = sheathing.MaterialName;
            // Z depth is fixed here, and none of the Translate methods change it, so Write prints
            // the value from construction.
            _zDepth = _minZ;

            PolygonN unOrderedsheathingPolygon = MemberUtils.GetMemberPolygon(sheathing, true);

            // Normalising to clockwise before reordering gives the rebuild below a known winding
            // to reverse.
            if (!unOrderedsheathingPolygon.IsClockwise())
            {
                unOrderedsheathingPolygon.Reverse();
            }
            // Starting with lower left point
            unOrderedsheathingPolygon = WUPGeometryHelper.OrderFromBottomLeft(unOrderedsheathingPolygon);
            // The rebuild keeps the first point and appends the rest backwards, reversing
            // direction while still starting at the same point: [p0,p1,p2,p3] becomes
            // [p0,p3,p2,p1].
            _sheathingPolygon = new PolygonN();
            _sheathingPolygon.AddPoint(unOrderedsheathingPolygon.Points.First());
            for (int i = unOrderedsheathingPolygon.Points.Length - 1; i > 0; i--)
            {
                _sheathingPolygon.AddPoint(unOrderedsheathingPolygon.Points.ElementAt(i));
            }
        }

        /// <summary>
        /// Same steps as SetSheathingData, except that the vertical test is IsMemberVertical
        /// instead of IsSheathingMemberVertical.
        /// </summary>
        private void SetWoodMemberData(IOutputMemberRecord member)
        {
            if (WUPCommonHelper.IsMemberVertical(member))
            {
                _length = member.Width;
                _width = member.OverallLength;
            }
            else
            {
                _length = member.OverallLength;
                _width = member.Width;
            }
            _depth = member.Thickness;

            IEnumerable<Point2> points = member.SideViews.ElementAt(0).PointList;
            _minX = WUPGeometryHelper.MinX(points);
            _maxX = WUPGeometryHelper.MaxX(points);
            _minY = WUPGeometryHelper.MinY(points);
            _maxY = WUPGeometryHelper.MaxY(points); ;
            _minZ = WUPGeometryHelper.MinY(member.SideViews.ElementAt(1).PointList);
            _maxZ = WUPGeometryHelper.MaxY(member.SideViews.ElementAt(1).PointList);
            _materialDescription = member.MaterialName;
            _zDepth = _minZ;

            PolygonN unOrderedsheathingPolygon = MemberUtils.GetMemberPolygon(member, true);

            // Starting with lower left point
            if (!unOrderedsheathingPolygon.IsClockwise())
            {
                unOrderedsheathingPolygon.Reverse();
            }
            unOrderedsheathingPolygon = WUPGeometryHelper.OrderFromBottomLeft(unOrderedsheathingPolygon);
            _sheathingPolygon = new PolygonN();
            _sheathingPolygon.AddPoint(unOrderedsheathingPolygon.Points.First());
            for (int i = unOrderedsheathingPolygon.Points.Length - 1; i > 0; i--)
            {
                _sheathingPolygon.AddPoint(unOrderedsheathingPolygon.Points.ElementAt(i));
            }
        }

        public void TranslateX(double xAmount)
        {
            // Only the minimum is shifted; _maxX keeps its constructed value, and the outline
            // offset is cast to float.
            _minX += xAmount;
            _sheathingPolygon = _sheathingPolygon.Translation((float)xAmount, 0);
        }

        public void TranslateY(double yAmount)
        {
            _minY += yAmount;
            _sheathingPolygon = _sheathingPolygon.Translation(0, (float)yAmount);
        }

        public void TranslateZ(double zAmount)
        {
            // Only the minimum moves; the outline is two-dimensional, and _zDepth is left as it
            // was.
            _minZ += zAmount;
        }

        /// <summary>
        /// Combined form of the three single-axis shifts, with the same rules: maxima and _zDepth
        /// stay as constructed.
        /// </summary>
        public void Translate(double xAmount, double yAmount, double zAmount)
        {
            _minX += xAmount;
            _minY += yAmount;
            _minZ += zAmount;

            _sheathingPolygon = _sheathingPolygon.Translation((float)xAmount, (float)yAmount);

        }

        public void Write(WUPWriter writer)
        {
            // Header fields are separated by commas and the line ends with a semicolon; numbers go
            // through the writer's rounding with 14 passed for length and 9 for the rest, and
            // depth and Z depth use the small-tolerance variant.
            writer.Write(_marker + " " + writer.GetOutputRoundedValue(_length, 14) + ",");
            writer.Write(writer.GetOutputRoundedValue(_width, 9) + ",");
            writer.Write(writer.GetOutputRoundedValueWithSmallTolerance(_depth, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_minX, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_minY, 9) + ",");

            //Protect the index for long lines, use case: > 10
            writer.Write(string.Format("{0,9}", _index) + ",");

            // The description is right-aligned in 57 characters; a longer one is written in full,
            // which widens the line.
            writer.Write(string.Format("{0,57}", _materialDescription) + ",");

            writer.Write(writer.GetOutputRoundedValueWithSmallTolerance(_zDepth, 9) + ";");
            writer.WriteLine("");
            //write the sheathing

            foreach (FPoint point in _sheathingPolygon.Points)
            {
                // Each outline point is written together with the depth and Z depth.
                writer.WritePP(point, _depth, 0, _zDepth);
            }
            // Repeating the first point closes the outline; an empty polygon would make First
            // throw.
            writer.WritePP(_sheathingPolygon.Points.First(), _depth, 0, _zDepth);
        }
    }
}
