/*
 * Writes one angled stud record into a CDT output file. It converts the dimensions and minimum
 * coordinates through the writer, then emits right-aligned fields separated by colons, followed by
 * a closing STE line. The three angles are written as stored, without unit conversion. Only the
 * record-based constructor sets the marker to STA.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry.Content.Vertices;
using LormeNix.ProductionShared.Geometry.Shapes;
using System;

namespace LormeNix.Production.Output.Sections
{
    public class CDTStudAngular : Output.CDT.Sections.CDTMember
    {
        private const string BEGIN_MARKER = "STA";
        private const string END_MARKER = "STE";

        ///<summary>
        /// Specific values for CDT member
        ///</summary>
        private double _verticalAngle;
        private double _horizontalAngle;
        private double _rotationAngle;

        ///<summary>
        /// Single machine
        ///</summary>
        public CDTStudAngular() : base()
        {
        }

        ///<summary>
        /// Multi machine
        ///</summary>
        public CDTStudAngular(IOutputMemberRecord memberRecord, string inputUnit) : base(memberRecord, inputUnit)
        {
            _marker = BEGIN_MARKER;
            // The angles start at zero, so any angle left unset is written as 0.
            _verticalAngle = 0.0;
            _horizontalAngle = 0.0;
            _rotationAngle = 0.0;
        }


        /// <summary>
        ///  Specific properties for CDT member
        /// </summary>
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

        ///<summary>
        /// write file with specific values (diferent spaces)
        ///</summary>
        ///<param name="writer"></param>
        public override void Write(CDTWriter writer)
        {
            // The values are converted in place, so after Write returns these properties hold the
            // converted values.
            OverallLength = writer.ConvertValue(OverallLength);
            Width = writer.ConvertValue(Width);
            Thickness = writer.ConvertValue(Thickness);

            MinX = writer.ConvertValue(MinX);
            MinY = writer.ConvertValue(MinY);
            MinZ = writer.ConvertValue(MinZ);

            writer.Write(Marker + ":");
            // A positive alignment pads on the left to the given width; for example, 12.5 at width
            // 8 becomes "    12.5:".
            writer.Write($"{OverallLength,9}:");
            writer.Write($"{Width,8}:");
            writer.Write($"{Thickness,8}:");
            writer.Write($"{MinX,8}:");
            writer.Write($"{MinY,8}:");
            writer.Write($"{MinZ,8}:");
            writer.Write($"{VerticalAngle,8}:");
            writer.Write($"{HorizontalAngle,8}:");
            writer.Write($"{RotationAngle,8}:");
            writer.Write($"{Type,20}:");

            // Length is not converted by the writer but formatted to a string from the input unit
            // by the helper.
            string value = CDTHelper.GetValueInJobUnits(Length, _inputUnit);
            writer.Write($"{value,8}:");
            writer.Write($"{Measurement,20}:");
            // The last field ends with a semicolon instead of a colon, and the empty WriteLine
            // then ends the record line.
            writer.Write($"{Quality,20};");
            writer.WriteLine("");
            writer.WriteLine("STE;");
        }

    }
}
