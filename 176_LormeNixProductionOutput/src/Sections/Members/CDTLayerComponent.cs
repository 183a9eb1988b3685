/*
 * Builds CDT records for sheathing layer components on the outside or inside of a wall panel and
 * writes each one as a line. GenerateSheathings finds the lowest polygon bottom across all given
 * members and passes each member to CDTHelper.CreateSheathing with that shared base. It then trims
 * the components the scheme selects. Each component measures its first side view for length, width
 * and minimum X and Y, and its second side view for minimum Z. It also shifts its X position and
 * designed polygon by the spacing distance. Write lets AdjustedMinZ override the stored minimum Z.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;

namespace LormeNix.Production.Output.Sections.Members
{
    public class CDTLayerComponent : CDT.Sections.Members.CDTMember
    {
        private const string BEGIN_MARKER_OUTSIDE = "BOO";
        private const string BEGIN_MARKER_INSIDE = "BOI";
        private const string END_MARKER = "BE";
        
        public CDTLayerComponent(IOutputMemberRecord memberRecord, CDTValue spacingValue, CDTScheme scheme, int layerIndex, bool isOutside)
        {
            // The marker uses the absolute layer index, so layerIndex -2 on the inside gives
            // "BOI2" and 2 on the outside gives "BOO2".
            if (isOutside)
            {
                _marker = $"{BEGIN_MARKER_OUTSIDE}{Math.Abs(layerIndex)}";
            }
            else
            {
                _marker = $"{BEGIN_MARKER_INSIDE}{Math.Abs(layerIndex)}";
            }
            _baseMemberRecord = memberRecord;
            // A null spacingValue counts as a zero distance for the polygon shift.
            float spacingDistance = spacingValue != null ? (float)spacingValue.Value : 0.0f;
            _designedPolygon = CommonUtils
                .GetMemberPolygon(memberRecord, true)
                .Translation(spacingDistance, 0.0f);
            Name = memberRecord.MaterialName;
            // Requires at least one side view with points; Min on an empty list throws.
            List<Point2> memberPoints = memberRecord.SideViews.FirstOrDefault().PointList.ToList();
            double minX = memberPoints.Min(p => p.X), minY = memberPoints.Min(p => p.Y);
            double maxX = memberPoints.Max(p => p.X), maxY = memberPoints.Max(p => p.Y);
            LengthValue = CDTHelper.CreateValue(maxX - minX, scheme);
            // ActualWidth keeps the measured Y extent. The written width may instead be the first
            // stock length of a matching material when the scheme enables that replacement.
            double width = ActualWidth = maxY - minY;
            MaterialLength ml = scheme.StockLengths.FirstOrDefault(l => l.MaterialId == memberRecord.MaterialId.ToString());
            if (scheme.IsReplaceSheetsWithStockLength && ml != null)
            {
                width = ml.Lengths.First();
            }
            WidthValue = CDTHelper.CreateValue(width, scheme);
            ThicknessValue = CDTHelper.CreateValue(memberRecord.Thickness, scheme);
            // The X position is shifted by the spacing value, matching the X translation of
            // DesignedPolygon above.
            MinXValue = CDTHelper.CreateValue(minX, scheme) + spacingValue;
            MinYValue = CDTHelper.CreateValue(minY, scheme);
            // Minimum Z is the lowest Y of the second side view, so the record needs at least two
            // side views or ElementAt throws.
            MinZValue = CDTHelper.CreateValue(memberRecord.SideViews.ElementAt(1).PointList.Min(p => p.Y), scheme);
            ToolIndex = CDTHelper.GetMaterialIndex(scheme, memberRecord.MaterialName);
        }
        
        public string Name 
        { 
            get { return _name; } 
            set { _name = value; }
        }

        public double? AdjustedMinZ
        {
            get { return _adjustedMinZ; }
            set { _adjustedMinZ = value; }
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

        public bool IsIncluded
        {
            get { return _isIncluded; }
            set { _isIncluded = value; }
        }

        public PolygonN DesignedPolygon
        {
            get { return _designedPolygon; }
            set { _designedPolygon = value; }
        }

        public string Marker
        {
            get { return _marker; }
        }
        
        private string _marker;
        private string _name;
        private int _toolIndex;
        /// <summary>
        /// Components start included; nothing in this class clears the flag.
        /// </summary>
        private bool _isIncluded = true;
        private double? _adjustedMinZ;
        private double _actualWidth;
        private IOutputMemberRecord _baseMemberRecord;
        private PolygonN _designedPolygon;

        public override void Write(CDTWriter writer)
        {
            writer.Write(Marker + ":");
            writer.WriteWithoutConvert(LengthValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(WidthValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(ThicknessValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinXValue.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(MinYValue.ConvertedValue, "{0,8}:");
            // A caller-set AdjustedMinZ is written directly in place of the converted MinZ, so it
            // must already be in that converted form.
            double minZ = AdjustedMinZ.HasValue ? AdjustedMinZ.GetValueOrDefault() : MinZValue.ConvertedValue;
            writer.WriteWithoutConvert(minZ, "{0,8}:");

            if (writer.Version == CDT.Enums.CDTVersion.V5)
            {
                writer.Write($"{ToolIndex,8}:");
            }

            // Same name formatting as decking: spaces removed, then right-aligned and cut to
            // exactly 20 characters.
            string formattedName = Name.Replace(" ", "").PadLeft(20).Substring(0, 20);
            writer.Write($"{formattedName,8};");

            writer.WriteLine("");
            // Versions before V4 close each record with a separate end line.
            if (writer.Version < CDT.Enums.CDTVersion.V4)
            {
                writer.WriteLine(END_MARKER + ";");
            }
        }

        public void Trim(double trimWidth, CDTScheme scheme)
        {
            // Shortens only the length: a length of 96 with trimWidth 0.5 is rebuilt as 95.5, and
            // width and positions stay unchanged.
            LengthValue = CDTHelper.CreateValue(Length - trimWidth, scheme);
        }

        public static List<CDTLayerComponent> GenerateSheathings(IEnumerable<IOutputMemberRecord> sheathingMembers,
            IOutputWallPanelRecord panelRecord, CDTValue spacingValue, CDTScheme scheme, bool isLastWall, int layerIndex,
            bool isOutside)
        {
            // The shared minY is the lowest polygon bottom across all members, so every sheathing
            // is placed against one common base. An empty sequence makes Min throw, and the
            // sequence is enumerated here and again in the overload.
            double minY = sheathingMembers.Select(s => CommonUtils.GetMemberPolygon(s, true)).Min(p => p.Bottom());

            return GenerateSheathings(sheathingMembers, panelRecord, spacingValue, scheme, minY, isLastWall, layerIndex, isOutside);
        }

        private static List<CDTLayerComponent> GenerateSheathings(IEnumerable<IOutputMemberRecord> sheathingMembers,
            IOutputWallPanelRecord panelRecord, CDTValue spacingValue, CDTScheme scheme, double minY, bool isLastWall, int layerIndex,
            bool isOutside)
        {
            var sheathings = new List<CDTLayerComponent>();
            foreach (IOutputMemberRecord sheathingRecord in sheathingMembers)
            {
                CDTLayerComponent sheathing = CDTHelper.CreateSheathing(sheathingRecord, panelRecord, minY, spacingValue,
                    scheme, isLastWall, layerIndex, isOutside);

                // A null result from CreateSheathing drops that member from the list without
                // error.
                if (sheathing != null)
                {
                    bool trim = scheme.IsSheathingTrimmed;
                    // Partial sheets are trimmed whenever trimming is on, while full sheets also
                    // need IsTrimmedFullSize. With trimming on and full-size trimming off, only
                    // partial sheets lose TrimWidth.
                    if (sheathingRecord.IsFullSheet)
                    {
                        trim = scheme.IsSheathingTrimmed && scheme.IsTrimmedFullSize;
                    }

                    if (trim)
                    {
                        sheathing.Trim(scheme.TrimWidth, scheme);
                    }

                    sheathings.Add(sheathing);
                }
            }
            return sheathings;
        }
    }
}
