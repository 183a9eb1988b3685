using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    public partial class HitTestDetail
    {
        /// <summary>
        /// Makes the side of the entity's outline closest to the pick the selected segment (part
        /// 195's concrete): its line is the one of the mask, its AdditionalDetail the index of the
        /// side's first point.
        /// </summary>
        public void SetUpClosestSegment(ISelectable entity, Mask mask, PolygonN outline)
        {
            int closestSide = -1;
            float closest = float.MaxValue;
            int count = outline.NumPoints;
            for (int i = 0; i < count; i++)
            {
                float distance = new LineSeg(outline[i], outline[(i + 1) % count]).Distance(RequestedSelectionPoint);
                if (distance < closest)
                {
                    closest = distance;
                    closestSide = i;
                }
            }
            ClosestEntitySegment = new EntitySegment(entity, mask, closestSide, ViewType)
            {
                SelectedEntityDetail = Types.LineIDOf(mask),
                AdditionalDetail = closestSide
            };
        }
    }

    public partial class EntitySegment
    {
        /// <summary>
        /// What the segment is of its line beyond the line itself (for an outline, its side's index).
        /// </summary>
        public int AdditionalDetail { get; set; }
    }

    public static partial class Types
    {
        /// <summary>
        /// The first registered line (in the order the families registered their lines) whose mask
        /// is the given one, or null.
        /// </summary>
        public static Enum LineIDOf(Mask mask)
        {
            lock (entityEnums)
            {
                foreach (List<Type> lineEnums in entityEnums.Values)
                {
                    foreach (Type lineEnum in lineEnums)
                    {
                        foreach (Enum lineID in Enum.GetValues(lineEnum))
                        {
                            if (MaskDetail(lineID, lineID).Equals(mask))
                                return lineID;
                        }
                    }
                }
            }
            return null;
        }
    }
}
