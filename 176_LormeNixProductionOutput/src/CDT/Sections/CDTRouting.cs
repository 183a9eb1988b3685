/*
 * Emits a routing block: a ROB header line carrying the begin coordinates from the sheathing-cut
 * base and an index, then one RL line per routing line holding a corner point and a height, then a
 * ROE line and a blank line. Both Write methods pass each value through writer.ConvertValue and
 * store the result back into the object. They then format it into a right-aligned field at least
 * eight characters wide, with colons between fields and a semicolon at the end.
 */
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.ProductionShared.OutputSecurity;
using System;
using System.Collections.Generic;

namespace LormeNix.Production.Output.CDT.Sections
{
   public class CDTRouting : CDTSheathingCut
   {
      private const string MARKER_BEGIN = "ROB";
      private const string MARKER_END = "ROE";
 
      private const int DEFAULT_INDEX = 1;

      private int _index;
      /// <summary>
      /// The field initializer gives every instance a list. That includes instances made by the
      /// parameterless constructor, which skips Init and so leaves Index at 0.
      /// </summary>
      private List<CDTRoutingLine> _routingLines = new List<CDTRoutingLine> ();

      #region Constructors
      public CDTRouting()
      {
      }

      public CDTRouting(double minX, double minY, double minZ)
         : base(minX, minY, minZ)
      {
         Init();
      }
      #endregion

      public int Index
      {
         get { return _index; }
         set { _index = value; }
      }

      public List<CDTRoutingLine> RoutingLines
      {
         get { return _routingLines; }
         set { _routingLines = value; }
      }

      /// <summary>
      /// Index gets its default of 1 only through this path, which runs from the coordinate
      /// constructor.
      /// </summary>
      private void Init()
      {
         Index = DEFAULT_INDEX;
         RoutingLines = new List<CDTRoutingLine>();
      }

      public override void Write(CDTWriter writer)
      {
         // The converted values overwrite the stored ones, so after Write the object holds its
         // values in output form.
         XBegin = writer.ConvertValue(XBegin);
         YBegin = writer.ConvertValue(YBegin);
         ZBegin = writer.ConvertValue(ZBegin);

         writer.Write(MARKER_BEGIN + ":");
         writer.Write(string.Format("{0,8}:", XBegin));
         writer.Write(string.Format("{0,8}:", YBegin));
         writer.Write(string.Format("{0,8}:", ZBegin));
         writer.WriteLine(string.Format("{0,8};", Index));

         // An empty list yields the header line followed directly by the ROE line.
         foreach (CDTRoutingLine line in RoutingLines)
         {
            line.Write(writer);
         }

         writer.WriteLine(MARKER_END + ";");
         writer.WriteLine("");
      }
   }

   public class CDTRoutingLine
   {
      private const string MARKER = "RL";

      private double _minX;
      private double _minY;
      private double _minZ;

      private double _height;

      #region Constructors
      public CDTRoutingLine()
      {
      }

      public CDTRoutingLine(double minX, double minY, double minZ, double height)
      {
         Init(minX, minY, minZ, height);
      }
      #endregion

      public double MinX
      {
         get { return _minX; }
         set { _minX = value; }
      }
      public double MinY
      {
         get { return _minY; }
         set { _minY = value; }
      }
      public double MinZ
      {
         get { return _minZ; }
         set { _minZ = value; }
      }

      public double Height
      {
         get { return _height; }
         set { _height = value; }
      }

      public void Init(double minX, double minY, double minZ, double height)
      {
         MinX = minX;
         MinY = minY;
         MinZ = minZ;
         Height = height;
      }

      public void Write(CDTWriter writer)
      {
         MinX = writer.ConvertValue(MinX);
         MinY = writer.ConvertValue(MinY);
         MinZ = writer.ConvertValue(MinZ);

         // Height is converted the same way as the corner coordinates.
         Height = writer.ConvertValue(Height);

         writer.Write(MARKER + ":");
         writer.Write(string.Format("{0,8}:", MinX));
         writer.Write(string.Format("{0,8}:", MinY));
         writer.Write(string.Format("{0,8}:", MinZ));
         writer.Write(string.Format("{0,8};", Height));
         // The record already ends with a semicolon, and this call terminates the line, so each
         // routing line takes exactly one line.
         writer.WriteLine("");
      }
   }
}
