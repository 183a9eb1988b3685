using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using LormeNix.PlugIn.PanelObjects;

namespace LormeNix.PlugIn.PanelExportShared
{
    /// <summary>
    /// The nail lines of a floor panel's decking for the panel writers (part 058's PNL writer,
    /// FileAssembler for part 171's WUP writers): each decking row nailed to the panel's beams,
    /// accessories, trusses and joists under it, as part 015's CDT writer does it. The geometry is
    /// Daldaren.Entity.FloorFastenerHelper's (CalculateMemberNailLine); the lines are in the panel
    /// object's frame and unit.
    /// </summary>
    public class FloorPanelNailLineHelper
    {
        /// <summary>
        /// The nail lines fastening the panel's decking to its members, decking row by decking
        /// row. combineDecking: the decking is taken as one piece over the panel's whole decking
        /// extent (FloorFastenerHelper.GetPanelDeckingExtent), so each member gets one line along
        /// it across the sheet joints; else each sheet is nailed on its own and a member under a
        /// sheet's edge is nailed at the edge spacing. Each of the panel's decking rows is left
        /// holding its own lines (earlier ones are replaced), so the call can be repeated. None
        /// for a panel with no decking or no spacing.
        /// </summary>
        public List<NailingLineObj> GetMemberNailingForDecking(FloorPanelObj floorPanel, bool combineDecking)
        {
            var nailLines = new List<NailingLineObj>();
            if (floorPanel == null || floorPanel.SpacingAndOffsets == null || floorPanel.Decking == null || !floorPanel.Decking.Any())
            {
                return nailLines;
            }

            List<FloorMemberObj> decking;
            if (combineDecking)
            {
                decking = new List<FloorMemberObj> { FloorFastenerHelper.GetPanelDeckingExtent(floorPanel.Decking) };
            }
            else
            {
                decking = floorPanel.Decking;
            }

            foreach (FloorMemberObj deck in decking)
            {
                deck.NailingLines.Clear();
                CalculateMemberNailLines(floorPanel.Beams, deck, floorPanel.SpacingAndOffsets);
                CalculateMemberNailLines(floorPanel.Accessories, deck, floorPanel.SpacingAndOffsets);
                CalculateMemberNailLines(floorPanel.Trusses, deck, floorPanel.SpacingAndOffsets);
                CalculateMemberNailLines(floorPanel.Joists, deck, floorPanel.SpacingAndOffsets);
                nailLines.AddRange(deck.NailingLines);
            }
            return nailLines;
        }

        private static void CalculateMemberNailLines(IEnumerable<FloorMemberObj> members, FloorMemberObj decking, SpacingAndOffsets spacingAndOffsets)
        {
            foreach (FloorMemberObj member in members ?? Enumerable.Empty<FloorMemberObj>())
            {
                // Outside an end zone, as the CDT writer (part 015) and part 185 nail floor members.
                FloorFastenerHelper.CalculateMemberNailLine(member, decking, spacingAndOffsets, false);
            }
        }
    }
}
