// The number of fasteners a floor panel takes (part 170's floor CDT output asks it when it dumps
// its data): the nails of the nail lines FloorFastenerHelper works out for the panel, as the floor
// panel exports (parts 015, 058, 170, 171, 185) write them.
using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    public partial class FloorPanelEntity
    {
        /// <summary>
        /// The nails that fasten the panel's decking to its members: on each nail line (each
        /// decking row over each member under it, in the frame of the panel's output origin), one
        /// at its start and one each spacing along it. None when the floor's fastener calculation
        /// is off or the panel has no outline. With the decking taken over the panel's extent
        /// (NailPlacementMethod), the decking is one piece.
        /// </summary>
        public int GetFastenerCount()
        {
            if (!EnableFastenerCalculation)
            {
                return 0;
            }
            PlanViewTransformer transformer = FloorFastenerHelper.CalculateFloorTransformationByOutputOrigin(this);
            if (transformer == null)
            {
                return 0;
            }

            // The work is done in inches, as the exports do it; counting nails needs no other unit.
            Units units = UnitsFactory.DefaultInstance;
            const Units.LengthUnits unit = Units.LengthUnits.Inches;
            Func<float, float> toOutput = distance => units.InternalToDistance(distance, unit);
            var spacingAndOffsets = new SpacingAndOffsets(toOutput(FieldSpacing), toOutput(EdgeSpacing), toOutput(DistanceFromTGEdge),
                toOutput(DistanceFromSquareEdge), toOutput(DistanceFromMemberEnd), ProvideNailingForBlocking, NailPlacementMethod,
                toOutput(DistanceFromMemberEndInEndZone), toOutput(EndZoneFastenerSpacing));

            var members = new List<FloorMemberObj>();
            foreach (IEntity entity in AssociatedEntities)
            {
                if (!FloorFastenerHelper.FilterEntities(entity))
                {
                    members.AddRange(FloorFastenerHelper.GetFloorMembersData(entity, BottomHeight, transformer, GapPolygon, spacingAndOffsets, unit));
                }
            }
            List<FloorMemberObj> decking = FloorFastenerHelper.GetDeckingMembersData(SheathingRegions, BottomHeight, transformer, unit);
            if (NailPlacementMethod == NailPlacementMethod.MemberGeneralPanelExtent && decking.Count > 0)
            {
                decking = new List<FloorMemberObj> { FloorFastenerHelper.GetPanelDeckingExtent(decking) };
            }

            int count = 0;
            foreach (FloorMemberObj deck in decking)
            {
                deck.NailingLines.Clear();
                foreach (FloorMemberObj member in members)
                {
                    FloorFastenerHelper.CalculateMemberNailLine(member, deck, spacingAndOffsets, false);
                }
                foreach (NailingLineObj line in deck.NailingLines)
                {
                    count += NailsOnLine(line);
                }
            }
            return count;
        }

        /// <summary>The nails of a nail line: one at its start, then one each spacing up to its end (one at each end when no spacing is set).</summary>
        private static int NailsOnLine(NailingLineObj line)
        {
            float dx = line.NailLineEndX - line.NailLineStartX;
            float dy = line.NailLineEndY - line.NailLineStartY;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            if (line.NailSpacing <= 0f)
            {
                return length > 0.001f ? 2 : 1;
            }
            return (int)Math.Floor(length / line.NailSpacing + 0.0001f) + 1;
        }
    }
}
