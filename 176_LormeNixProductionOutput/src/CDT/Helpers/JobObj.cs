/*
 * Plain serializable data classes describing a production job. A job holds a flat list of panels
 * and a list of bundles. Each bundle belongs to a level and is split into numbered layers, and
 * each layer holds its own panels. The same PanelObj type is used in the job's flat list and
 * inside layers, so per-label details such as hold-backs and length can be looked up in the flat
 * list by PanelLabel. BundleObj and LayerObj start with empty lists, while JobObj leaves both of
 * its lists null until they are assigned.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Production.Output.CDT.Helpers
{
    [Serializable]
    public class JobObj
    {
        public List<PanelObj> Panels { get; set; }
        public List<BundleObj> Bundles { get; set; }
    }

    [Serializable]
    public class LevelObj
    {
        public string LevelID { get; set; }
        public int LevelNo { get; set; }
        public string Description { get; set; }
    }

    [Serializable]
    public class BundleObj
    {
        public string BundleID { get; set; }
        public string BundleName { get; set; }
        public LevelObj Level { get; set; }
        public List<LayerObj> Layers { get; set; }

        public BundleObj()
        {
            Layers = new List<LayerObj>();
        }
    }

    [Serializable]
    public class LayerObj
    {
        public string LayerID { get; set; }
        public int LayerNumber { get; set; }
        public List<PanelObj> Panels { get; set; }

        public LayerObj()
        {
            Panels = new List<PanelObj>();
        }
    }

    /// <summary>
    /// Coordinates are stored as floats, while lengths and hold-backs are doubles.
    /// </summary>
    [Serializable]
    public class PanelObj
    {
        public double BotEdgeHoldBack { get; set; }
        public float CoordXStart { get; set; }
        public float CoordXStop { get; set; }
        public float CoordYStart { get; set; }
        public float CoordYStop { get; set; }
        public string PanelLabel { get; set; }
        public double PanelLength { get; set; }
        public int BundleRow { get; set; }
        public string BundleName { get; set; }
        public double LeftEdgeHoldBack { get; set; }
        public string LevelID { get; set; }
        public string PanelID { get; set; }
        public double RightEdgeHoldBack { get; set; }
        public double TopEdgeHoldBack { get; set; }
        public float ManufacturedHeight { get; set; }

        /// <summary>
        /// Only this constructor sets BundleName to an empty string; the other two leave it null.
        /// </summary>
        public PanelObj()
        {
            BundleName = string.Empty;
            BundleRow = 0;
        }
        /// <summary>
        /// Sets only the label and height; every other member keeps its type default.
        /// </summary>
        public PanelObj(string label, float manufacturedHeight)
        {
            PanelLabel = label;
            ManufacturedHeight = manufacturedHeight;
        }
        public PanelObj(string label, double leftEdgeHoldBack, double panelLength)
        {
            PanelLabel = label;
            LeftEdgeHoldBack = leftEdgeHoldBack;
            PanelLength = panelLength;
        }
    }
}
