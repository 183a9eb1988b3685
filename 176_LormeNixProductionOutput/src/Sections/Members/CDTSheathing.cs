/*
 * Builds sheathing pieces from wall member records and writes each one as a colon-separated record
 * line in CDT output. The constructor takes the X/Y extent from the first side view, shifted along
 * X by the spacing, and the bottom Z from the second side view. When the scheme asks for it, the
 * constructor swaps the measured width for a stock length. GenerateSheathings gathers every member
 * of the sheet zones and finds their lowest polygon bottom. It then hands each member to
 * CDTHelper.CreateSheathing and trims the length according to the scheme flags. Write overwrites
 * the stored dimensions with their converted values before printing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Helpers;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.Sections.Members
{
    public class CDTSheathing : ICDTMember
    {
        #region Local Variables

        private const string BEGIN_MARKER = "BOO1";
        private const string END_MARKER = "BE";
        private string _name;
        private double _length;
        private double _width;
        private double _thickness;
        private double _minX;
        private double _minY;
        private double _minZ;
        private int _toolIndex;
        /// <summary>
        /// Measured Y extent of the outline; it stays the same when Width is replaced by a stock
        /// length.
        /// </summary>
        private double _actualWidth;
        private IOutputMemberRecord _baseMemberRecord;
        /// <summary>
        /// Member polygon moved along X by the spacing, matching the offset applied to MinX.
        /// </summary>
        private PolygonN _designedPolygon;
        private bool _isIncluded = true;
        #endregion

        #region Constructor

        public CDTSheathing(IOutputMemberRecord memberRecord, double spacing, CDTScheme scheme)
        {
            _baseMemberRecord = memberRecord;
            // The spacing is cast to float for the translation, so very large offsets can lose
            // precision here.
            _designedPolygon = memberRecord.GetMemberPolygon(true).Translation((float)spacing, 0);
            Name = memberRecord.MaterialName;

            List<Point2> boundaryPointLIst = memberRecord.SideViews.FirstOrDefault().PointList.ToList();
            // Spacing is added to both X bounds, so Length is unaffected; for example, X from 0 to
            // 48 with spacing 100 gives MinX 100 and Length 48.
            double minX = boundaryPointLIst.Min(p => p.X) + spacing;
            double minY = boundaryPointLIst.Min(p => p.Y);
            double maxX = boundaryPointLIst.Max(p => p.X) + spacing;
            double maxY = boundaryPointLIst.Max(p => p.Y);
            Length = maxX - minX;
            double actualWidth = ActualWidth = maxY - minY;
            // The stock entry is matched by comparing the material id as a string.
            MaterialLength foundMaterial = scheme.StockLengths.FirstOrDefault(l => l.MaterialId == memberRecord.MaterialId.ToString());
            if (scheme.IsReplaceSheetsWithStockLength && foundMaterial != null)
            {
                // Only the first listed length is used, and only when the scheme flag is set and a
                // match exists.
                actualWidth = foundMaterial.Lengths.First();
            }

            Width = actualWidth;
            Thickness = memberRecord.Thickness;
            MinX = minX;
            MinY = minY;

            // Needs at least two side views; the lowest Y of the second one becomes the bottom Z.
            MinZ = memberRecord.SideViews
                .ElementAt(1)
                .PointList
                .Min(p => p.Y);
            ToolIndex = scheme.GetMaterialIndex(memberRecord.MaterialName);
        }
        #endregion
        #region Public Properties

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public double Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }

        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        public double ActualWidth
        {
            get
            {
                return _actualWidth;
            }
            set
            {
                _actualWidth = value;
            }
        }

        public double Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                _thickness = value;
            }
        }

        public double MinX
        {
            get
            {
                return _minX;
            }
            set
            {
                _minX = value;
            }
        }

        /// <summary>
        /// Derived from Length, so it follows any Trim or conversion; MinX 100 with Length 48 gives
        /// 148.
        /// </summary>
        public double MaxX
        {
            get { return _minX + _length; }
        }

        public double MinY
        {
            get
            {
                return _minY;
            }
            set
            {
                _minY = value;
            }
        }

        /// <summary>
        /// Built from Width, which may be a stock length, not from ActualWidth.
        /// </summary>
        public double MaxY
        {
            get { return _minY + _width; }
        }

        public double MinZ
        {
            get
            {
                return _minZ;
            }
            set
            {
                _minZ = value;
            }
        }

        public double MaxZ
        {
            get { return _minZ + _thickness; }
        }

        public int ToolIndex
        {
            get
            {
                return _toolIndex;
            }
            set
            {
                _toolIndex = value;
            }
        }

        public IOutputMemberRecord BaseMemberRecord
        {
            get
            {
                return _baseMemberRecord;
            }
        }

        public bool IsIncluded
        {
            get
            {
                return _isIncluded;
            }
            set
            {
                _isIncluded = value;
            }
        }

        public PolygonN DesignedPolygon
        {
            get
            {
                return _designedPolygon;
            }
            set
            {
                _designedPolygon = value;
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// The conversions are stored back into the properties, so a second call would convert the
        /// already converted values again.
        /// </summary>
        public void Write(CDTWriter writer)
        {
            Length = writer.ConvertValue(Length);
            Width = writer.ConvertValue(Width);
            Thickness = writer.ConvertValue(Thickness);
            MinX = writer.ConvertValue(MinX);
            MinY = writer.ConvertValue(MinY);
            MinZ = writer.ConvertValue(MinZ);

            writer.Write("BOO1:");
            // Each value is right-aligned in eight characters and followed by a colon.
            writer.Write(String.Format("{0,8}:", Length));
            writer.Write(String.Format("{0,8}:", Width));
            writer.Write(String.Format("{0,8}:", Thickness));
            writer.Write(String.Format("{0,8}:", MinX));
            writer.Write(String.Format("{0,8}:", MinY));
            writer.Write(String.Format("{0,8}:", MinZ));
            // The tool index field is written only for version V5.
            if (writer.Version == CDT.Enums.CDTVersion.V5)
            {
                writer.Write(String.Format("{0,8}:", ToolIndex));
            }
            // Spaces are removed, then the name is left-padded or cut to exactly 20 characters;
            // "OSB 7/16" becomes "OSB7/16" behind 13 spaces. Because the result is 20 characters
            // long, the width of 8 that follows has no effect.
            string partName = Name.Replace(" ", "").PadLeft(20).Substring(0,20);
            writer.Write(String.Format("{0,8};", partName));
            writer.WriteLine("");
            // Versions whose numeric value is below 2 also get a separate end line.
            if ((int)writer.Version < 2)
            {
                writer.WriteLine("BE;");
            }
        }

        public void ShiftY(double shiftValue)
        {
            // Only the start moves; MaxY shifts by the same amount because it is derived.
            _minY += shiftValue;
        }

        public void Trim(double trimWidth)
        {
            // MinX is kept, so the trim comes off the MaxX end; Length 96 with a trim of 0.5 gives
            // 95.5.
            _length -= trimWidth;
        }

        public static List<CDTSheathing> GenerateSheathings(IEnumerable<IOutputWallSheetZoneRecord> sheetZoneRecords, IOutputWallPanelRecord panelRecord, double spacing, CDTScheme scheme, bool isLastWall)
        {
            List<CDTSheathing> cdtSheathings = new List<CDTSheathing>();
            // No zones, or zones with no members, give an empty list.
            if (sheetZoneRecords.Any() == false)
            {
                return cdtSheathings;
            }

            var allMembers = sheetZoneRecords.SelectMany(s => s.GetAssemblyAllMemberList());
            if (allMembers.Any() == false)
            {
                return cdtSheathings;
            }
            // The lowest polygon bottom across all zones is passed to every piece's creation, so
            // all pieces share one reference.
            double minY = allMembers.Select(s => s.GetMemberPolygon(true))
                .Min(p => p.Bottom());
            return GenerateSheathings(allMembers, panelRecord, spacing, scheme, minY, isLastWall);
        }

        /// <summary>
        /// Every member produces exactly one sheathing, in input order, whatever the trimming
        /// decision.
        /// </summary>
        private static List<CDTSheathing> GenerateSheathings(IEnumerable<IOutputMemberRecord> sheathingMembers, IOutputWallPanelRecord panelRecord, double spacing, CDTScheme scheme, double minY, bool isLastWall)
        {
            List<CDTSheathing> cdtSheathings = new List<CDTSheathing>();
            foreach (IOutputMemberRecord record in sheathingMembers)
            {
                CDTSheathing sheathing = CDTHelper.CreateSheathing(record, panelRecord, minY, spacing, scheme, isLastWall);
                bool trimSheathing = scheme.IsSheathingTrimmed;
                // Full sheets are trimmed only when both scheme flags are set; other sheets need
                // only IsSheathingTrimmed.
                if (record.IsFullSheet)
                {
                    trimSheathing = scheme.IsSheathingTrimmed && scheme.IsTrimmedFullSize;
                }
                if (trimSheathing)
                {
                    sheathing.Trim(scheme.TrimWidth);
                }
                cdtSheathings.Add(sheathing);
            }
            return cdtSheathings;
        }
        #endregion
    }
}
