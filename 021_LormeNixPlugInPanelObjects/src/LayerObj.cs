/*
 * Represents one numbered layer of a bundle, with its description, its type and the panels in it;
 * Panels starts as an empty list.
 */
using System.Collections.Generic;

namespace LormeNix.PlugIn.PanelObjects
{
    public class LayerObj
    {
        public string LayerID { get; set; }
        public int LayerNumber { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public List<PanelObj> Panels { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public LayerObj()
        {
            Panels = new List<PanelObj>();
        }
    }
}
