/*
 * Groups panel layers under one bundle with its level; Layers starts as an empty list, so layers
 * can be added right away.
 */
using System.Collections.Generic;

namespace LormeNix.PlugIn.PanelObjects
{
    public class BundleObj
    {
        public string BundleID { get; set; }
        public string BundleName { get; set; }
        public string Description { get; set; }
        public LevelObj Level { get; set; }
        public List<LayerObj> Layers { get; set; }

        public BundleObj()
        {
            Layers = new List<LayerObj>();
        }
    }
}
