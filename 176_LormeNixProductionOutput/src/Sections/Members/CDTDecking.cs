/*
 * Turns one decking member record into a single CDT output line. The constructor measures the
 * member's first side view to fill the length, width, thickness and minimum X and Y values. It
 * takes the minimum Z from the caller and sets the tool index to zero. Write then emits these
 * values in a fixed colon-separated order followed by the name, adding a tool index field only for
 * V5.
 */
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;

namespace LormeNix.Production.Output.Sections.Members
{
    /// <summary>
    /// A member's CDT Representation
    /// </summary>
    public class CDTDecking : CDT.Sections.Members.CDTMember
    {
        private const string BEGIN_MARKER = "BOO1";
        private const string END_MARKER = "BE";

        public CDTDecking(IOutputMemberRecord memberRecord, CDTValue minZValue, CDTScheme scheme)
        {
            _baseMemberRecord = memberRecord;
            Name = memberRecord.MaterialName;
            // Requires at least one side view with at least one point: FirstOrDefault on an empty
            // list yields null, and Min on an empty list throws.
            var memberPoints = memberRecord.SideViews.FirstOrDefault().PointList.ToList();
            var minX = memberPoints.Min(p => p.X);
            var minY = memberPoints.Min(p => p.Y);
            var maxX = memberPoints.Max(p => p.X);
            var maxY = memberPoints.Max(p => p.Y);
            LengthValue = CDTHelper.CreateValue(maxX - minX, scheme);
            // ActualWidth keeps the measured extent even when the written width is replaced below;
            // for points with Y from 10 to 58 it is 48.
            var width = ActualWidth = maxY - minY;
            var ml = scheme.StockLengths.FirstOrDefault(l => l.MaterialId == memberRecord.MaterialId.ToString());
            // The written width becomes that entry's first length only when the scheme enables
            // replacement and a stock length entry matches this material id, e.g. 96 instead of
            // the measured 48.
            if (scheme.IsReplaceSheetsWithStockLength && ml != null)
            {
                width = ml.Lengths.First();
            }
            WidthValue = CDTHelper.CreateValue(width, scheme);
            ThicknessValue = CDTHelper.CreateValue(memberRecord.Thickness, scheme);
            MinXValue = CDTHelper.CreateValue(minX, scheme);
            MinYValue = CDTHelper.CreateValue(minY, scheme);
            MinZValue = minZValue;
            ToolIndex = 0;
        }
        
        public string Name 
        { 
            get { return _name; } 
            set { _name = value; }
        }
        
        public double ActualWidth
        {
            get { return _actualWidth; }
            set { _actualWidth = value; }
        }
        
        public int ToolIndex 
        { 
            get { return _toolIndex; } 
            set { _toolIndex = value; } 
        }

        public IOutputMemberRecord BaseMemberRecord
        {
            get { return _baseMemberRecord; }
        }

        private string _name;
        private int _toolIndex;
        private double _actualWidth;
        private IOutputMemberRecord _baseMemberRecord;

        public override void Write(CDTWriter writer)
        {
            writer.Write($"{BEGIN_MARKER}:");
            writer.WriteWithoutConvert(LengthValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(WidthValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(ThicknessValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinXValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinYValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinZValue.ConvertedValue, "{0,8}:");

            if (writer.Version == CDT.Enums.CDTVersion.V5)
            {
                writer.Write($"{ToolIndex,8}:");
            }

            // Removes spaces, right-aligns to 20 characters and keeps the first 20, so "OSB 7/16"
            // becomes 13 spaces plus "OSB7/16". The ,8 alignment below has no effect on a
            // 20-character string, and a null Name throws.
            string formattedName = Name.Replace(" ", "").PadLeft(20).Substring(0, 20);
            writer.Write($"{formattedName,8};");

            writer.WriteLine("");
            // Versions before V4 close each record with a separate end line.
            if (writer.Version < CDT.Enums.CDTVersion.V4)
            {
                writer.WriteLine(END_MARKER + ";");
            }
        }
    }
}
