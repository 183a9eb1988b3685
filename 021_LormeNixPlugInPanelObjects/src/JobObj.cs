/*
 * Holds one job's descriptive text fields and the collections that make up the job: its levels,
 * panels, floor panels, bundles, materials and plate copies. Every collection starts empty, so a
 * new job can be filled by adding to them without null checks.
 */
using System.Collections.Generic;

namespace LormeNix.PlugIn.PanelObjects
{
    public class JobObj
    {
        public string BuildingName { get; set; }
        public string Customer { get; set; }
        public string DesignerPerson { get; set; }
        public string DesignSoftware { get; set; }
        /// <summary>
        /// Dates are kept as strings; nothing here parses them or checks their format.
        /// </summary>
        public string FileDate { get; set; }
        public string JobID { get; set; }
        public string LotName { get; set; }
        public string Model { get; set; }
        public string Phase { get; set; }
        public string Project { get; set; }
        public string ScheduleDate { get; set; }
        public string StructureType { get; set; }
        public string UnitName { get; set; }
        public string WorkStation { get; set; }
        public List<LevelObj> Levels { get; set; }
        public List<PanelObj> Panels { get; set; }
        public List<FloorPanelObj> FloorPanels { get; set; }
        public List<BundleObj> Bundles { get; set; }
        public List<MaterialObj> Materials { get; set; }
        /// <summary>
        /// Set by an inline initialiser rather than in the constructor, but it is still an empty
        /// list for every new job.
        /// </summary>
        public List<BoardObj> PlateCopies { get; set; } = new List<BoardObj>();

        public JobObj()
        {
            Levels = new List<LevelObj>();
            Panels = new List<PanelObj>();
            FloorPanels = new List<FloorPanelObj>();
            Bundles = new List<BundleObj>();
            Materials = new List<MaterialObj>();
        }
    }
}
