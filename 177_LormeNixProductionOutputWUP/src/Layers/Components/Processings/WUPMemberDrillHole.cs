/*
 * Holds one drill hole on a member, with its drill axis, position, diameter and signed depth, and
 * writes it to WUP output. Write emits a BOX, BOY or BOZ line carrying the two coordinates that
 * lie across the drill axis, while WritePAFCircular emits a PAF header line followed by an MP
 * line. Position can change after construction through X, Y and Z; direction, diameter and depth
 * cannot.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    using LormeNix.Foundation.Units;
    using LormeNix.ProductionShared.OutputSecurity;
    using LormeNix.Production.Output.WUP.Enums;
    using LormeNix.Production.Output.WUP.Utilities;
    using System;

    public class WUPMemberDrillHole
    {
        private const string BOZ = "BOZ";
        private const string BOY = "BOY";
        private const string BOX = "BOX";
        private const string PAF = "PAF";
        private const int TOP_REFERRENCE_PLANE = 1;
        private const int DEFAULT_TOOL_INDEX = 121;

        private WUPDrillDirection _direction;
        private double _x;
        private double _y;
        private double _z;
        private double _diameter;
        private double _signedDepth;

        /// <summary>
        /// Coordinates default to 0, so a hole can be created first and placed later through the X,
        /// Y and Z setters.
        /// </summary>
        public WUPMemberDrillHole(WUPDrillDirection direction, double diameter, double signedDepth, double x = 0, double y = 0, double z = 0)
        {
            _direction = direction;
            _x = x;
            _y = y;
            _z = z;
            _diameter = diameter;
            _signedDepth = signedDepth;
        }

        public WUPDrillDirection Direction
        {
            get
            {
                return _direction;
            }
        }

        public double X { get => _x; set => _x = value; }
        public double Y { get => _y; set => _y = value; }
        public double Z { get => _z; set => _z = value; }
        public double Diameter { get => _diameter; }
        public double SignedDepth { get => _signedDepth; }

        public void Write(WUPWriter writer)
        {
            if (_direction == WUPDrillDirection.X)
            {
                // The keyword is left-aligned and padded to ten characters before the first
                // coordinate; an X hole writes Y and Z.
                writer.Write(string.Format("{0,-10}", BOX));
                writer.Write(writer.GetOutputRoundedValue(_y, 9) + ",");
                writer.Write(writer.GetOutputRoundedValue(_z, 9) + ",");
            }
            else if (_direction == WUPDrillDirection.Y)
            {
                writer.Write(string.Format("{0,-10}", BOY));
                writer.Write(writer.GetOutputRoundedValue(_x, 9) + ",");
                writer.Write(writer.GetOutputRoundedValue(_z, 9) + ",");
            }
            else// WUPDrillDirection.Z
            {
                // Any direction other than X or Y is written as a Z hole with X and Y.
                writer.Write(string.Format("{0,-10}", BOZ));
                writer.Write(writer.GetOutputRoundedValue(_x, 9) + ",");
                writer.Write(writer.GetOutputRoundedValue(_y, 9) + ",");
            }

            writer.Write(writer.GetOutputRoundedValue(_diameter, 9) + ",");
            // The signed depth is written as given, and the semicolon ends the record.
            writer.Write(writer.GetOutputRoundedValue(_signedDepth, 9) + ";");
            writer.WriteLine("");
        }

        public void WritePAFCircular(WUPWriter writer)
        {
            // Radius and depth are both written negated: diameter 20 and signed depth 30 give -10
            // and -30, while a negative signed depth comes out positive.
            double radius = _diameter / 2;
            writer.WriteLine(string.Format("{0}{1,16};", PAF, TOP_REFERRENCE_PLANE));
            // This line writes X and Z, not Y, whatever the drill direction.
            writer.Write("MP " + writer.GetOutputRoundedValue(_x, 16) + ",");
            writer.Write(writer.GetOutputRoundedValue(_z, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(-Math.Abs(radius), 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(-_signedDepth, 9) + ",");
            writer.Write(string.Format("{0,9},", DEFAULT_TOOL_INDEX));
            writer.Write(string.Format("{0,9};", 0));
            writer.WriteLine("");
        }
    }
}
