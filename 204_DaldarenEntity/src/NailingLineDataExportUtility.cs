using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// One row of a wall's structure fastener (nailing) lines as the exports read it (part 185's
    /// framing model, part 103's machine export): its ends in the wall's elevation (not mirrored for
    /// a wall entered from its right end: the callers mirror), the fastener spacing along it, the
    /// panel's thickness to the face the fasteners are driven from, whether it lies on a sheet seam,
    /// and the fastener material.
    /// </summary>
    public class NailingLineExportData
    {
        public NailingLineExportData(FPoint lineStart, FPoint lineEnd, float spacing, float totalPanelThickness, bool isLineOnSeam, MaterialSelectionBase fastenerType)
        {
            LineStart = lineStart;
            LineEnd = lineEnd;
            Spacing = spacing;
            TotalPanelThickness = totalPanelThickness;
            IsLineOnSeam = isLineOnSeam;
            FastenerType = fastenerType;
        }

        public FPoint LineStart { get; }

        public FPoint LineEnd { get; }

        /// <summary>The spacing of the fasteners along the row (internal units).</summary>
        public float Spacing { get; }

        /// <summary>The wall's thickness plus its primary side's sheathing (internal units).</summary>
        public float TotalPanelThickness { get; }

        /// <summary>A line on a seam between sheets (a staggered seam line or its partner).</summary>
        public bool IsLineOnSeam { get; }

        public MaterialSelectionBase FastenerType { get; }
    }

    /// <summary>
    /// Reads a wall's combined nailing lines for export.
    /// </summary>
    public static class NailingLineDataExportUtility
    {
        /// <summary>
        /// One record per fastener row of each of the wall's combined nailing lines that takes
        /// fasteners (valid for nailing, with a fastener material). False, with no records, for a
        /// provider that is not a wood wall or a wall without such a line.
        /// </summary>
        public static bool TryGetWallNailingLineExportData(IProvideNailingRegionComponents provider, out IEnumerable<NailingLineExportData> exportData)
        {
            var records = new List<NailingLineExportData>();
            exportData = records;
            if (!(provider is WoodWall wall))
            {
                return false;
            }

            float totalPanelThickness = wall.Thickness + wall.TotalSheetZoneThickness;
            NailingLineCollection nailingLines = wall.GetCombinedNailingLines();
            if (nailingLines == null)
            {
                return false;
            }

            foreach (NailingLine line in nailingLines)
            {
                if (!line.ValidForNailing || line.Properties.FastenerMaterialIsNone || line.Properties.FastenerMaterial == null)
                {
                    continue;
                }

                bool onSeam = line.StaggerSeamLine || line.IsPartnerOfStaggeredSeamLine;
                float spacing = line.CalculatedSpacing;
                foreach (LineSeg row in line.NailingLineSegs)
                {
                    records.Add(new NailingLineExportData(row.Start, row.End, spacing, totalPanelThickness, onSeam, line.Properties.FastenerMaterial));
                }
            }

            return records.Count > 0;
        }
    }
}
