/*
 * Builds one sheathing board from an output member record and writes it as a BOO1 line followed by
 * a BE line. Both constructors take length and width from the bounding box of the first side
 * view's points. Width may be swapped for a stock length from the scheme, while ActualWidth keeps
 * the measured value. MinZ comes either from the second side view or from the caller. Write
 * converts all six dimensions through the writer and stores them back before formatting them, and
 * Trim shortens the board along X.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Sections
{
   public class CDTSheathing
   {
      private const string BEGIN_MARKER = "BOO1";
      private const string END_MARKER = "BE";

      #region Variables

      private string _name;
      private double _length;
      private double _width;
      private double _thickness;

      private double _minX;
      private double _minY;
      private double _minZ;

      private double _actualWidth;

      /// <summary>
      /// A sheathing starts with exactly the record it was built from. Callers can still add
      /// records through the getter, because only the list reference is read-only.
      /// </summary>
      List<IOutputMemberRecord> _baseMemberRecords = new List<IOutputMemberRecord>();
      #endregion

      public CDTSheathing(IOutputMemberRecord memberRecord, CDTScheme scheme)
      {
         BaseMemberRecords.Add(memberRecord);

         Name = memberRecord.MaterialName;

         // The first side view must exist and hold points. FirstOrDefault yields null on an empty
         // sequence, and Min or Max throw on an empty list.
         List<Point2> pointList = memberRecord.SideViews.FirstOrDefault().PointList.ToList();

         double minX = pointList.Min(p => p.X);
         double minY = pointList.Min(p => p.Y);
         double maxX = pointList.Max(p => p.X);
         double maxY = pointList.Max(p => p.Y);
         // Example: X spanning 0 to 96 and Y spanning 0 to 48 give Length 96 and ActualWidth 48.
         Length = maxX - minX;
         double width = ActualWidth = maxY - minY;
         // MaterialId is matched as a string. When the scheme flag is set and a match exists, for
         // example a stock length of 120, Width becomes 120 while ActualWidth stays 48, and MaxY
         // then follows Width.
         MaterialLength stockLength = scheme.StockLengths.FirstOrDefault(l => l.MaterialId == memberRecord.MaterialId.ToString());
         if (scheme.IsReplaceSheetsWithStockLength && stockLength != null)
            width = stockLength.Length;
         Width = width;
         Thickness = memberRecord.Thickness;
         MinX = minX;
         MinY = minY;
         // This requires at least two side views. The lowest Y of the second view becomes the
         // board's Z origin.
         MinZ = memberRecord.SideViews.ElementAt(1).PointList.Min(p => p.Y);
      }

      /// <summary>
      /// Same derivation as the first constructor, but the Z origin is given, so only the first
      /// side view is read.
      /// </summary>
      public CDTSheathing(IOutputMemberRecord memberRecord, double minZ, CDTScheme scheme)
      {
         BaseMemberRecords.Add(memberRecord);

         Name = memberRecord.MaterialName;

         List<Point2> pointList = memberRecord.SideViews.FirstOrDefault().PointList.ToList();

         double minX = pointList.Min(p => p.X);
         double minY = pointList.Min(p => p.Y);
         double maxX = pointList.Max(p => p.X);
         double maxY = pointList.Max(p => p.Y);
         Length = maxX - minX;
         double width = ActualWidth = maxY - minY;
         MaterialLength stockLength = scheme.StockLengths.FirstOrDefault(l => l.MaterialId == memberRecord.MaterialId.ToString());
         if (scheme.IsReplaceSheetsWithStockLength && stockLength != null)
            width = stockLength.Length;
         Width = width;
         Thickness = memberRecord.Thickness;
         MinX = minX;
         MinY = minY;
         MinZ = minZ;
      }

      #region Properties

      public string Name
      {
         get { return _name; }
         set { _name = value; }
      }

      public double Length
      {
         get { return _length; }
         set { _length = value; }
      }
      public double Width
      {
         get { return _width; }
         set { _width = value; }
      }

      public double ActualWidth
      {
         get { return _actualWidth; }
         set { _actualWidth = value; }
      }
      public double Thickness
      {
         get { return _thickness; }
         set { _thickness = value; }
      }


      public double MinX
      {
         get { return _minX; }
         set { _minX = value; }
      }
      public double MaxX
      {
         get { return _minX + _length; }
      }
      public double MinY
      {
         get { return _minY; }
         set { _minY = value; }
      }
      public double MaxY
      {
         get { return _minY + _width; }
      }
      public double MinZ
      {
         get { return _minZ; }
         set { _minZ = value; }
      }

      public List<IOutputMemberRecord> BaseMemberRecords
      {
         get { return _baseMemberRecords; }
      }

      #endregion

      public void Write(CDTWriter writer)
      {
         Length = writer.ConvertValue(Length);
         Width = writer.ConvertValue(Width);
         Thickness = writer.ConvertValue(Thickness);

         MinX = writer.ConvertValue(MinX);
         MinY = writer.ConvertValue(MinY);
         MinZ = writer.ConvertValue(MinZ);

         writer.Write(BEGIN_MARKER + ":");
         writer.Write(string.Format("{0,8}:", Length));
         writer.Write(string.Format("{0,8}:", Width));
         writer.Write(string.Format("{0,8}:", Thickness));

         writer.Write(string.Format("{0,8}:", MinX));
         writer.Write(string.Format("{0,8}:", MinY));
         writer.Write(string.Format("{0,8}:", MinZ));

         // Strips spaces and fits the name into exactly 20 characters. Shorter names are
         // right-aligned: "OSB 7/16" becomes "OSB7/16" after 13 spaces. Longer names keep only
         // their first 20 characters.
         string name = Name.Replace(" ", "").PadLeft(20).Substring(0, 20);
         writer.Write(name + ";");
         writer.WriteLine("");
         writer.WriteLine(END_MARKER + ";");
      }

      /// <summary>
      /// Only Length changes, so MaxX drops by trimWidth while MinX stays where it is.
      /// </summary>
      public void Trim(double trimWidth)
      {
         _length = _length - trimWidth;
      }
   }
}
