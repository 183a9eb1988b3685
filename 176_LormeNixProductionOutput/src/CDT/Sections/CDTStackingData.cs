/*
 * Builds a single STK stacking line for one wall-panel bundle record. The constructor walks every
 * layer of every bundle in the job, looking for the panel whose label equals the record's
 * NameExternal. From that panel it fills MinX, Length, layer Number and end-of-bundle Code.
 * Hold-backs and lengths are looked up by label in the job's flat panel list. Write then converts
 * the lengths through the writer and prints the colon-separated fields.
 */
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Sections
{
    public class CDTStackingData
    {
        private const string MARKER = "STK";

        private double _minX;
        private double _length;
        private int _number;
        private int _code;

        public CDTStackingData()
        {
        }

        /// <summary>
        /// If no panel matches, every field stays zero. If several panels match, the last one found
        /// overwrites the earlier results.
        /// </summary>
        public CDTStackingData(IOutputWallPanelBundleDataRecord bundleRecord, JobObj jobObj)
        {
            foreach (BundleObj bundle in jobObj.Bundles)
            {
                int layerCount = bundle.Layers.Count;
                // The offset is taken over all layers of the bundle, so MinX is measured from the
                // leftmost plate of the whole bundle, not just this layer.
                double offsetFromFurthestLeftLayerPanel = GetOffsetFromFurthestLeftLayerPanel(jobObj, bundle.Layers);
                foreach (LayerObj layer in bundle.Layers)
                {
                    int layerNumber = layer.LayerNumber;
                    foreach (PanelObj panel in layer.Panels)
                    {
                        if (panel.PanelLabel.Equals(bundleRecord.NameExternal))
                        {
                            // Left-edge hold back
                            double offsetPlateInternalExternal = GetLeftOverHangingOffset(jobObj, panel.PanelLabel);

                            // Min X
                            MinX = panel.CoordXStart + offsetPlateInternalExternal - offsetFromFurthestLeftLayerPanel;

                            // Length
                            Length = GetLayerLength(layer, jobObj);

                            // Number is the layer's own LayerNumber, not its position in the list.
                            Number = layerNumber;

                            // the last panel (end of bundle) is the one in the last layer that no other panel of the layer extends beyond.
                            if (IsLastPanelInLayer(layerNumber, layerCount, layer, panel))
                            {
                                // Code 1 requires the layer's LayerNumber to equal the bundle's
                                // layer count. For example, in a 3-layer bundle, a layer-3 panel
                                // ending at 120 while every other panel in that layer ends at or
                                // before 120 gets 1.
                                Code = 1;
                            }
                            else
                            {
                                Code = 0;
                            }
                        }
                    }
                }
            }
        }

        public double MinX
        {
            get { return _minX; }
            set { _minX = value; }
        }

        public double Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public int Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public void Write(CDTWriter writer)
        {
            // The converted values replace the stored ones, so after Write the properties hold
            // values in writer units.
            MinX = writer.ConvertValue(MinX);
            Length = writer.ConvertValue(Length);

            writer.Write(CDTStackingData.MARKER + ":");
            // Each field is right-aligned to width 8. For example, 120.5 becomes "   120.5:", and
            // the last field ends with ";" instead of ":".
            writer.Write(string.Format("{0,8}:", this.MinX));
            writer.Write(string.Format("{0,8}:", this.Length));
            writer.Write(string.Format("{0,8}:", this.Number));
            writer.Write(string.Format("{0,8};", this.Code));
            writer.WriteLine("");
        }

        /// <summary>
        /// Returns the smallest value, over all layers, of the leftmost panel's CoordXStart plus
        /// its positive left hold-back. When no layer has panels, it returns double.MaxValue.
        /// </summary>
        private double GetOffsetFromFurthestLeftLayerPanel(JobObj job, List<LayerObj> layers)
        {
            PanelObj layerFirstPanel = new PanelObj();
            double firstPanelOffset;
            double minFistPanelOffset = double.MaxValue;
            foreach (LayerObj layer in layers)
            {
                if (layer.Panels.Any())
                {
                    layerFirstPanel = layer.Panels.OrderBy(p => p.CoordXStart).FirstOrDefault();
                    firstPanelOffset = layerFirstPanel.CoordXStart + GetLeftOverHangingOffset(job, layerFirstPanel.PanelLabel);
                    // A candidate replaces the current minimum only if it is smaller by more than
                    // Tolerance.Distance.
                    if (NumericComparisonHelper.IsLessThan(firstPanelOffset, minFistPanelOffset, LormeNix.ProductionShared.Geometry.Tolerance.Distance))
                    {
                        minFistPanelOffset = firstPanelOffset;
                    }
                }
            }

            return minFistPanelOffset;
        }

        /// <summary>
        /// Uses the first job panel with a matching label and returns 0 when none matches. For
        /// example, a hold-back of -15 gives 0 and a hold-back of 20 gives 20.
        /// </summary>
        private double GetLeftOverHangingOffset(JobObj job, string panelLabel)
        {
            double offset = 0;
            foreach (PanelObj panel in job.Panels)
            {
                if (panel.PanelLabel.Equals(panelLabel))
                {
                    // left hangover value is negative, so we ensure only positive values beyond the normal coordinates are added here
                    offset = Math.Max(panel.LeftEdgeHoldBack, 0.0);
                    break;
                }
            }

            return offset;
        }

        /// <summary>
        /// Measures from the first panel's left plate to the end of the last panel, including any
        /// positive hold-back at either end.
        /// </summary>
        private double GetLayerLength(LayerObj layer, JobObj job)
        {
            // An empty layer makes First throw.
            List<PanelObj> panelsInLayer = layer.Panels.OrderBy(pnl => pnl.CoordXStart).ToList();
            PanelObj firstPanelInLayer = panelsInLayer.First();
            PanelObj lastPanelInLayer = panelsInLayer.Last();

            // Determine panel start and stop points
            foreach (PanelObj panel in job.Panels)
            {
                if (panel.PanelLabel.Equals(firstPanelInLayer.PanelLabel))
                {
                    // The job's values are written into the layer's own PanelObj instances,
                    // changing them for later readers.
                    firstPanelInLayer.LeftEdgeHoldBack = panel.LeftEdgeHoldBack;
                }

                if (panel.PanelLabel.Equals(lastPanelInLayer.PanelLabel))
                {
                    lastPanelInLayer.PanelLength = panel.PanelLength;
                    lastPanelInLayer.LeftEdgeHoldBack = panel.LeftEdgeHoldBack;
                }
            }

            // For example, a last panel starting at 3000 with length 2400 and hold-back 50 gives
            // 5450. A first panel at 0 with hold-back -10 gives 0, so the length is 5450.
            double panelLength = lastPanelInLayer.CoordXStart + lastPanelInLayer.PanelLength + Math.Max(lastPanelInLayer.LeftEdgeHoldBack, 0.0);
            double firstPlatePos = firstPanelInLayer.CoordXStart + Math.Max(firstPanelInLayer.LeftEdgeHoldBack, 0.0);

            return panelLength - firstPlatePos;
        }

        private bool IsLastPanelInLayer(int layerNumber, int numberOfLayers, LayerObj layer, PanelObj panelObj) => layerNumber == numberOfLayers && !layer.Panels.Any(p => p.CoordXStop > panelObj.CoordXStop);

    }
}
