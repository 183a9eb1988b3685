/*
 * Describes a straight saw cut from a begin point, held by the sheathing-cut base, to an end
 * point, and writes it as a single SL line. The coordinate constructor fills in the end point and
 * sets the inclination angle and tool index to their defaults. The parameterless constructor
 * leaves all of these at zero. Write converts all six coordinates through the writer, stores them
 * back, and emits them with the angle and tool index as colon-separated fields of width eight,
 * ending in a semicolon.
 */
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.ProductionShared.OutputSecurity;

namespace LormeNix.Production.Output.CDT.Sections
{
   public class CDTSawLine : CDTSheathingCut
   {
      private const string MARKER = "SL";
      /// <summary>
      /// This value is written as-is and never passed through ConvertValue.
      /// </summary>
      private const double DEFAULT_INCLINATION_ANGLE = 900;
      private const int DEFAULT_TOOL_INDEX = 1;

      private double _xEnd;
      private double _yEnd;
      private double _zEnd;
      private double _inclinationAngle;
      private int _toolIndex;

      #region Constructors
      public CDTSawLine()
      {
      }

      public CDTSawLine(double xBegin, double yBegin, double zBegin, double xEnd, double yEnd, double zEnd)
         : base(xBegin, yBegin, zBegin)
      {
         Init(xEnd, yEnd, zEnd);
      }
      #endregion

      public double XEnd
      {
         get { return _xEnd; }
         set { _xEnd = value; }
      }
      public double YEnd
      {
         get { return _yEnd; }
         set { _yEnd = value; }
      }
      public double ZEnd
      {
         get { return _zEnd; }
         set { _zEnd = value; }
      }

      public double InclinationAngle
      {
         get { return _inclinationAngle; }
         set { _inclinationAngle = value; }
      }

      public int ToolIndex
      {
         get { return _toolIndex; }
         set { _toolIndex = value; }
      }

      private void Init(double xEnd, double yEnd, double zEnd)
      {
         XEnd = xEnd;
         YEnd = yEnd;
         ZEnd = zEnd;

         InclinationAngle = DEFAULT_INCLINATION_ANGLE;
         ToolIndex = DEFAULT_TOOL_INDEX;
      }

      public override void Write(CDTWriter writer)
      {
         // The coordinates are converted in place, so the object keeps the output-form values once
         // it has been written.
         XBegin = writer.ConvertValue(XBegin);
         YBegin = writer.ConvertValue(YBegin);
         ZBegin = writer.ConvertValue(ZBegin);

         XEnd = writer.ConvertValue(XEnd);
         YEnd = writer.ConvertValue(YEnd);
         ZEnd = writer.ConvertValue(ZEnd);

         writer.Write(MARKER + ":");
         writer.Write(string.Format("{0,8}:", XBegin));
         writer.Write(string.Format("{0,8}:", YBegin));
         writer.Write(string.Format("{0,8}:", ZBegin));

         writer.Write(string.Format("{0,8}:", XEnd));
         writer.Write(string.Format("{0,8}:", YEnd));
         writer.Write(string.Format("{0,8}:", ZEnd));

         // InclinationAngle and ToolIndex bypass ConvertValue, unlike the coordinates.
         writer.Write(string.Format("{0,8}:", InclinationAngle));
         writer.Write(string.Format("{0,8};", ToolIndex));
         writer.WriteLine("");
      }
   }
}
