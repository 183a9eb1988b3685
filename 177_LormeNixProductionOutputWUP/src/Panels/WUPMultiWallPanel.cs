/*
 * Combines the wall panels of a multi-wall group into one output panel, laid out side by side
 * along X. Each record in the group becomes its own WUPWallPanel. That panel is shifted by a
 * running offset built from false-panel gaps, the scheme's multi-wall spacing and each panel's
 * length. The shifted framing layers are then merged into one framing layer, and sheet layers with
 * the same layer index are merged into one layer each. Bundle data and level come from the first
 * record, and the element measurement is computed last, once the merged layers exist.
 */
using System.Collections.Generic;
using System.Linq;

using LormeNix.Production.Output.WUP.Layers;
using LormeNix.Production.Output.WUP.ReportEntities;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.Production.Output.WUP.Panels
{
    public class WUPMultiWallPanel : WUPWallPanel
    {
        private List<WUPWallPanel> _wallPanels = new List<WUPWallPanel>();

        public WUPMultiWallPanel(WUPMultiWallGroup multiWallGroup, string designSoftware, string designFile, WUPScheme scheme, WUPValidator validator)
        {
            var panels = multiWallGroup.WallPanels;
            var firstPanel = panels.First();

            _bundleData = new WUPBundleData(firstPanel);
            _level = firstPanel.Level;

            // Running X offset for the next panel. With no false-panel gap, the first panel gets 0
            // and TranslateX leaves it where it is.
            var previousRelativeX = 0.0;
            var previousBundlePosition = 0;

            for (var i = 0; i < panels.Count; i++)
            {
                var panelRecord = panels[i];
                var wallPanel = new WUPWallPanel(panelRecord, designSoftware, designFile, scheme, validator);
                // The false-panel gap is added before the shift, so it opens space in front of
                // this panel rather than after it.
                previousRelativeX += GetFalsePanelSpacing(scheme, panelRecord.BundlePosition, previousBundlePosition, panelRecord.BundleRow);
                wallPanel.TranslateX(previousRelativeX);
                _wallPanels.Add(wallPanel);
                previousRelativeX += scheme.MultiWallSpacing + wallPanel.Length;

                // Only the first panel's left overhang is taken off the offset. For example,
                // spacing 10, first length 100 and overhang 5 give 10 + 100 - 5 = 105 for the
                // second panel, and TranslateX then adds that panel's own overhang.
                if (i == 0)
                {
                    previousRelativeX -= wallPanel.LeftOverhang;
                }

                previousBundlePosition = panelRecord.BundlePosition;
            }

            Header = new WUPHeader(panels, scheme, designSoftware, designFile);

            FramingLayer = new WUPFramingLayer(_wallPanels.Select(p => p.FramingLayer).ToList(), scheme);

            // Sheet layers from all child panels that share a LayerIndex are merged into one
            // WUPSheetLayer.
            var sheetLayerGroups =
                from sheetLayer in _wallPanels.SelectMany(p => p.SheetLayers)
                group sheetLayer by sheetLayer.LayerIndex;

            foreach (var layerGroup in sheetLayerGroups)
            {
                SheetLayers.Add(new WUPSheetLayer(layerGroup.ToList()));
            }

            CalculateELM();
        }

        /// <summary>
        /// The child panel ids in layout order, joined with underscores, for example "A_B".
        /// </summary>
        public override string PanelId => string.Join("_", _wallPanels.Select(p => p.PanelId));

        public List<WUPWallPanel> Panels => _wallPanels;

        /// <summary>
        /// Sums the widths of false panels in the same bundle row whose position lies strictly
        /// between the current and previous positions. It returns 0 when the scheme lists none or
        /// when previous minus current is exactly 1. For example, previous 5, current 2 and
        /// row-matching false panels at 3 and 4 with widths 20 and 30 give 50.
        /// </summary>
        private double GetFalsePanelSpacing(WUPScheme scheme, int currentPosition, int previousPosition, int row)
        {
            if (scheme.FalsePanelList.Count > 0
                && previousPosition - currentPosition != 1)
            {
                var falsePanels = scheme.FalsePanelList
                    .Where(p => p.BundleRow == row && p.BundlePosition < previousPosition && p.BundlePosition > currentPosition)
                    .ToList();
                var totalSpacing = 0.0;

                foreach (var falsePanel in falsePanels)
                {
                    totalSpacing += falsePanel.Width;
                }

                return totalSpacing;
            }

            return 0;
        }
    }
}
