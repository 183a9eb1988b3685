using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Panels;
using LormeNix.Production.Output.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.Production.Output.CDT
{
    public partial class OutputGenerator
    {
        /// <summary>
        /// The wall panels to write: multi-wall groups when the scheme asks for multi-wall files,
        /// else one panel a wall. The multi-wall panels among them are handed out for the pick list.
        /// </summary>
        public List<CDTWallPanel> GetWallPanels(IEnumerable<IOutputWallPanelRecord> wallPanelRecords, string designSoftware, CDTValidator validator, CDTScheme scheme, out List<CDTWallPanel> multiWallPanelList)
        {
            List<CDTWallPanel> wallPanels = scheme.MultiWallFile
                ? GetMultiWallPanels(wallPanelRecords, designSoftware, validator, scheme)
                : GetSingleWallPanels(wallPanelRecords, designSoftware, validator, scheme);
            multiWallPanelList = wallPanels.OfType<CDTMultiWallPanel>().Cast<CDTWallPanel>().ToList();
            return wallPanels;
        }
    }
}
