/*
 * Builds a sheathing or floor-decking component from a member record and writes it as a PLA1 or
 * PLI1 header line followed by a closed run of PP point records. Both constructors call Init,
 * which sets size, position and outline from the record's first side view and the spacing. Each
 * constructor then sets its own type, index, material text and Z depth. Write relies on Init
 * having run, since the parameterless constructor leaves the polygon and material text unset.
 */
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System;
using System.IO;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Components
{
    public class WUPSheathing : WUPComponent
    {

        #region Private Members
        private double _depth;
        private string _materialDescription;
        private double _zDepth;
        private PolygonN _sheathingPolygon;
        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public WUPSheathing() { }
        public WUPSheathing(IOutputMemberRecord memberRecord, double spacing, int index)
        {
            Init(memberRecord, spacing);
            _type = WUPComponentType.Sheathing;
            _index = index;
            _materialDescription = ((IHasPieceMaterial)memberRecord).MaterialName;
            // Sheathing sits below the reference surface, so an 18-thick board gives a Z depth of
            // -18.
            _zDepth = -((IHasPieceMaterial)memberRecord).Thickness;
        }

        public WUPSheathing(IOutputMemberRecord memberRecord, int index, double parentMaxZ)
        {
            Init(memberRecord, 0.0d);
            _type = WUPComponentType.FloorDecking;
            _index = index;
            // Floor decking is labelled with the record's external name, not its material name.
            _materialDescription = memberRecord.NameExternal;

            // The Z position is set from the bottom of Floor Decking to the Material Thickness of the Floor Decking
            _zDepth = parentMaxZ - ((IHasPieceMaterial)memberRecord).Thickness; // Subtract the Material Thickness of the Floor Decking from the parent's maximum Z position
        }
        #endregion

        #region Public Properties
        public double Depth { get => _depth; set => _depth = value; }
        public string MaterialDescription { get => _materialDescription; set => _materialDescription = value; }
        public double ZDepth { get => _zDepth; set => _zDepth = value; }
        public PolygonN SheathingPolygon { get => _sheathingPolygon; set => _sheathingPolygon = value; }
        #endregion

        #region Private Methods
        public void Init(IOutputMemberRecord memberRecord, double spacing)
        {
            // Only the first side view is read; a record with no side views makes ElementAt throw.
            var points = memberRecord.SideViews.ElementAt(0).PointList;
            // For vertical members the material width runs along the panel, so length and width
            // are swapped.
            if (WUPCommonHelper.IsSheathingMemberVertical(memberRecord))
            {
                _length = ((IHasPieceMaterial)memberRecord).Width;
                _width = (memberRecord.OverallLength);
            }
            else
            {
                _length = (memberRecord.OverallLength);
                _width = ((IHasPieceMaterial)memberRecord).Width;
            }
            _depth = ((IHasPieceMaterial)memberRecord).Thickness;
            // Position is the bottom-left corner of the side view's bounding box, with X moved by
            // spacing: a min X of 50 and a spacing of 1200 give 1250.
            _xPosition = spacing + points.Min(p => p.X);
            _yPosition = points.Min(p => p.Y);
            PolygonN sheathingPolygon = WUPGeometryHelper.GetMemberPolygon(memberRecord, true);

            // need to translate the polygon here to the spacing / x position of the panel - otherwise may get an arbitrary first point and thus not the zig zag we need for certain panels
            // which would result in WUP error
            sheathingPolygon = sheathingPolygon.Translation((float)spacing, 0);

            // The outline is made clockwise before it is reordered from the bottom-left point.
            if (!sheathingPolygon.IsClockwise())
                sheathingPolygon.Reverse();

            sheathingPolygon = WUPGeometryHelper.OrderFromBottomLeft(sheathingPolygon);
            // The rebuild keeps the first point and appends the rest backwards. This reverses the
            // direction of travel while keeping the same start, so A,B,C,D becomes A,D,C,B.
            _sheathingPolygon = new PolygonN();
            _sheathingPolygon.AddPoint(sheathingPolygon.Points.First());
            for (int i = sheathingPolygon.Points.Count() - 1; i > 0; i--)
            {
                _sheathingPolygon.AddPoint(sheathingPolygon.Points.ElementAt(i));
            }
        }

        #endregion

        #region Public Methods
        public override void Write(StreamWriter writer, bool isIncludeDecimals)
        {
            // Floor decking writes PLI1 and every other type writes PLA1; the rest of the header
            // is identical.
            if (_type == WUPComponentType.FloorDecking)
            {
                writer.Write("PLI1 " + WUPCommonHelper.ConvertRoundNumberToString(_length, isIncludeDecimals, 14) + ",");
            }
            else
            {
                writer.Write("PLA1 " + WUPCommonHelper.ConvertRoundNumberToString(_length, isIncludeDecimals, 14) + ",");
            }
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_width, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_depth, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_xPosition, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_yPosition, isIncludeDecimals, 9) + ",");
            // The index is right-aligned in width 9. The material text is left-padded to 57
            // characters, and longer text is not cut.
            writer.Write(string.Format("{0,9},", _index));
            writer.Write((_materialDescription.PadLeft(57) + ","));
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_zDepth, isIncludeDecimals, 9) + ";");
            writer.WriteLine();
            foreach (FPoint point in _sheathingPolygon.Points)
            {
                WritePP(writer, point, isIncludeDecimals);
            }
            // Repeating the first point closes the outline; an empty polygon makes First throw.
            WritePP(writer, _sheathingPolygon.Points.First(), isIncludeDecimals);
            writer.Flush();
        }

        /// <summary>
        /// Unlike the routing PP records, these carry the board thickness in the third field and
        /// the Z depth in the last field, with two zero fields between them.
        /// </summary>
        private void WritePP(StreamWriter writer, FPoint point, bool isIncludeDecimals)
        {
            writer.Write("PP " + WUPCommonHelper.ConvertRoundNumberToString(point.X, isIncludeDecimals, 16) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(point.Y, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_depth, isIncludeDecimals, 9) + ",");
            writer.Write("        0,        0,");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_zDepth, isIncludeDecimals, 9) + ";");
            writer.WriteLine();
        }
        #endregion
    }
}
