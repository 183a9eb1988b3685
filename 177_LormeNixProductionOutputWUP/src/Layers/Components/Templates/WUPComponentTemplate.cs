/*
 * Keeps one member's output values and writes them as one fixed-layout record. One constructor
 * derives every value from a member record, and the other copies a sample template but takes a new
 * length and X range. The translate methods shift the stored bounds, and UpdateData resets the
 * length and one axis of the bounds from a new reference segment. Derived classes can replace both
 * the marker and the written record.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Templates
{
    using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.ProductionShared.Geometry;
    using ProductionShared.CommonUtilities;
    using System;
    using Utilities;

    public class WUPComponentTemplate : IWUPTemplate
    {
        private string _marker;
        private double _length;
        private double _width;
        private double _height;
        private double _minX;
        private double _maxX;
        private double _minY;
        private double _maxY;
        private double _minZ;
        private double _maxZ;
        private double _index;
        private string _memberName;
        private double _startPosition;
        private string _materialId;

        /// <summary>
        /// Every value other than the given length and X range comes from sampleTemplate, so the
        /// copy keeps its marker, Y and Z bounds, name and material.
        /// </summary>
        public WUPComponentTemplate(double length, double minX, double maxX, WUPComponentTemplate sampleTemplate)
        {
            this._marker = sampleTemplate.Marker;
            this._length = length;
            this._width = sampleTemplate.Width;
            this._height = sampleTemplate.Height;
            this._minX = minX;
            this._maxX = maxX;
            this._minY = sampleTemplate.MinY;
            this._maxY = sampleTemplate.MaxY;
            this._minZ = sampleTemplate.MinZ;
            this._maxZ = sampleTemplate.MaxZ;
            this._index = sampleTemplate.Index;
            this._memberName = sampleTemplate.MemberName;
            this._startPosition = sampleTemplate.StartPosition;
            this._materialId = sampleTemplate.MaterialId;
        }

        public WUPComponentTemplate(IOutputMemberRecord memberRecord, int materialIndex, bool isFloorMember)
        {
            // GetMarker is virtual, so a derived class's override decides the marker here, and
            // that marker then drives the flat space-maker width below.
            this._marker = GetMarker(memberRecord);
            this._length = memberRecord.OverallLength;
            this._width = memberRecord.ThinnedDepth;

            this._minX = ProductionShared.CommonUtilities.MemberUtils.GetMemberMinX(memberRecord);
            this._maxX = ProductionShared.CommonUtilities.MemberUtils.GetMemberMaxX(memberRecord);
            this._minY = ProductionShared.CommonUtilities.MemberUtils.GetMemberMinY(memberRecord);
            this._maxY = ProductionShared.CommonUtilities.MemberUtils.GetMemberMaxY(memberRecord);
            this._minZ = ProductionShared.CommonUtilities.MemberUtils.GetMemberMinZ(memberRecord);
            this._maxZ = ProductionShared.CommonUtilities.MemberUtils.GetMemberMaxZ(memberRecord);

            // Width is the thinned depth, or the thinned width for flat members. A flat space
            // maker instead uses its point extent: in Y when the marker is "LS", and in X for any
            // other marker, including markers from overrides.
            if (memberRecord.IsFlat)
            {
                this._width = memberRecord.ThinnedWidth;

                if (memberRecord.MemberType == OutputMemberType.SpaceMaker)
                {
                    if (this._marker == "LS")
                    {
                        this._width = WUPGeometryHelper.MaxY(memberRecord.Points) - WUPGeometryHelper.MinY(memberRecord.Points);
                    }
                    else
                    {
                        this._width = WUPGeometryHelper.MaxX(memberRecord.Points) - WUPGeometryHelper.MinX(memberRecord.Points);
                    }
                }
            }

            // Height and start position both come from the Z bounds, so a member spanning Z 38 to
            // 127 gets height 89 and start position 38.
            this._height = this._maxZ - this._minZ;
            this._index = materialIndex;
            this._startPosition = this._minZ;

            if (isFloorMember)
            {
                this._memberName = memberRecord.NameExternal ?? "";
            }
            else
            {
                // Non-floor names join the external name, the member type display name and the
                // material name with single spaces; a null part becomes empty but its spaces
                // remain.
                this._memberName = memberRecord.NameExternal + " " + memberRecord.MemberTypeDisplayName + " " + memberRecord.MaterialName;
            }

            this._materialId = memberRecord.MaterialId.ToString();
        }

        // Properties

        public string Marker => this._marker;

        public double MinX => this._minX;

        public double MaxX => this._maxX;

        public double MinY => this._minY;

        public double MaxY => this._maxY;

        public double MinZ => this._minZ;

        public double MaxZ => this._maxZ;

        public double Length
        {
            get
            {
                return this._length;
            }

            protected set
            {
                this._length = value;
            }
        }

        public double Width => this._width;

        public double Height => this._height;

        /// <summary>
        /// The int material index is held as a double, so a whole value such as 3 prints as "3".
        /// </summary>
        public double Index => this._index;

        public string MemberName => this._memberName;

        public double StartPosition => this._startPosition;

        public string MaterialId => this._materialId;

        /// <summary>
        /// The record holds the marker padded to 10, then length, width, height, minimum X and Y,
        /// the index padded to 9, the name behind exactly 11 leading spaces and the start position;
        /// the maximum bounds and the material id are not written.
        /// </summary>
        public virtual void Write(WUPWriter writer)
        {
            writer.Write(this._marker.PadRight(10));
            writer.Write(writer.GetOutputRoundedValue(this._length, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(this._width, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(this._height, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(this._minX, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(this._minY, 9) + ",");
            writer.Write(this._index.ToString().PadLeft(9) + ",");
            writer.Write(this._memberName.PadLeft(11 + this._memberName.Length) + ",");
            writer.Write(writer.GetOutputRoundedValue(this._startPosition, 9) + ";");

            writer.WriteLine("");
        }

        public virtual void TranslateX(double xAmount)
        {
            this._minX += xAmount;
            this._maxX += xAmount;
        }

        public virtual void TranslateY(double yAmount)
        {
            this._minY += yAmount;
            this._maxY += yAmount;
        }

        /// <summary>
        /// The start position is reset to the new minimum Z, so it keeps following the Z bounds
        /// after every move.
        /// </summary>
        public virtual void TranslateZ(double zAmount)
        {
            this._minZ += zAmount;
            this._maxZ += zAmount;
            this._startPosition = this._minZ;
        }

        public virtual void Translate(double xAmount, double yAmount, double zAmount)
        {
            this._minX += xAmount;
            this._maxX += xAmount;
            this._minY += yAmount;
            this._maxY += yAmount;
            this._minZ += zAmount;
            this._maxZ += zAmount;
            this._startPosition = this._minZ;
        }

        /// <summary>
        /// A segment that is vertical within tolerance resets only the Y bounds, and any other
        /// segment only the X bounds; the start becomes the minimum and the end the maximum as
        /// given, and the other bounds stay as they were.
        /// </summary>
        public void UpdateData(LineSeg newRefSegment)
        {
            this._length = newRefSegment.Length();

            if (newRefSegment.IsVertical(Tolerance.Distance))
            {
                this._minY = newRefSegment.StartPoint.Y;
                this._maxY = newRefSegment.EndPoint.Y;
            }
            else
            {
                this._minX = newRefSegment.StartPoint.X;
                this._maxX = newRefSegment.EndPoint.X;
            }
        }

        /// <summary>
        /// Vertical members get "QS"; other members get "OG" for top plates, "UG" for bottom plates
        /// and "LS" otherwise.
        /// </summary>
        protected virtual string GetMarker(IOutputMemberRecord memberRecord)
        {
            string marker = "LS";
            if (memberRecord.IsMemberVertical())
            {
                marker = "QS";
            }
            else
            {
                if (memberRecord.MemberIsOfType(WUPTypeSpecification.TopPlateAndVeryTopPlate))
                {
                    marker = "OG";
                }
                else if (memberRecord.MemberIsOfType(WUPTypeSpecification.BottomPlateAndVeryBottomPlate))
                {
                    marker = "UG";
                }
            }

            return marker;
        }
    }
}
