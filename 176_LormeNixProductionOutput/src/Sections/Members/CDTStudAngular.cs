/*
 * Represents an angled wood member that reuses the base wood member's geometry and text fields and
 * adds three angles to its output record. The two-argument constructor builds through the base
 * roof and fake member constructor, then replaces the marker and zeroes the angles, which callers
 * then set through the properties. Write produces one colon-separated line in the base member's
 * column layout, with the three angle columns inserted after the minimum Z value, followed by a
 * separate closing line.
 */
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.EvsaDex.Utilities;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using System;

namespace LormeNix.Production.Output.Sections.Members
{
    /// <summary>
    /// Class CDTStudAngular
    /// </summary>
    public class CDTStudAngular : CDTWoodMember
    {
        #region Constants

        private const string BEGIN_MARKER = "STA";
        private const string END_MARKER = "STE";

        #endregion Constants

        private double _verticalAngle;
        private double _horizontalAngle;
        private double _rotationAngle;

        #region Constructors

        public CDTStudAngular()
        {
        }

        public CDTStudAngular(IOutputMemberRecord memberRecord, CDTScheme scheme)
            : base(memberRecord, scheme)
        {
            // Runs after the base constructor has chosen ST or STL from the geometry, so this
            // overrides that choice and every member built here starts with the begin marker.
            _marker = BEGIN_MARKER;
            _verticalAngle = 0;
            _horizontalAngle = 0;
            _rotationAngle = 0;
        }

        #endregion Constructors

        #region Properties

        public double VerticalAngle
        {
            get { return _verticalAngle; }
            set { _verticalAngle = value; }
        }

        public double HorizontalAngle
        {
            get { return _horizontalAngle; }
            set { _horizontalAngle = value; }
        }

        public double RotationAngle
        {
            get { return _rotationAngle; }
            set { _rotationAngle = value; }
        }

        #endregion Properties

        #region Methods

        public override void Write(CDTWriter writer)
        {
            writer.Write(Marker + ":");
            // The length column is nine characters wide, matching the base member's ST layout
            // rather than its eight-character STL layout.
            writer.WriteWithoutConvert(LengthValue.ConvertedValue, "{0,9}:");
            writer.WriteWithoutConvert(WidthValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(ThicknessValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinXValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinYValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinZValue.ConvertedValue, "{0,8}:");
            // Angles are written as plain doubles with no unit conversion, right-aligned in
            // eight-character columns.
            writer.Write(string.Format("{0,8}:", VerticalAngle));
            writer.Write(string.Format("{0,8}:", HorizontalAngle));
            writer.Write(string.Format("{0,8}:", RotationAngle));
            writer.Write(string.Format("{0,20}:", Type));
            writer.Write(string.Format("{0,8}:", DisplayLength));
            writer.Write(string.Format("{0,20}:", Measurement));
            writer.Write(string.Format("{0,20};", Quality));
            writer.WriteLine("");

            // The closing line comes after the data line has already been ended by the semicolon
            // and newline above.
            writer.WriteLine("STE;");
        }

        #endregion Methods
    }
}
