using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Defaults;
using LormeNix.EntityTypes;
using LormeNix.ModeledWall;
using Lormenix.Design;

namespace Daldaren.Engineering
{
    /// <summary>
    /// Members of a wall that are designed together as one unit (the wall's design problem hands
    /// its groupings out), with the solution their design came to. The wall draws each grouping's
    /// member outlines in its elevation, in the line of the grouping's design status.
    /// </summary>
    public class WallDesignGrouping : IWallDesignGroupingWithSolution
    {
        private readonly List<IModeledWallMember> members;

        public WallDesignGrouping(DesignGroupingType groupingType, IEnumerable<IModeledWallMember> members)
        {
            GroupingType = groupingType;
            this.members = new List<IModeledWallMember>(members ?? Enumerable.Empty<IModeledWallMember>());
            ID = Guid.NewGuid();
            DesignConsiderListDictionary = new Dictionary<EntityTypeMember, IEnumerable<IProduct>>();
        }

        public IEnumerable<IModeledWallMember> Members
        {
            get { return members; }
        }

        public DesignGroupingType GroupingType { get; }

        public Guid ID { get; }

        public Dictionary<EntityTypeMember, IEnumerable<IProduct>> DesignConsiderListDictionary { get; }

        /// <summary>The solution the grouping's design came to (null until it is designed).</summary>
        public IWallDesignGroupingSolution DesignGroupingSolution { get; set; }

        /// <summary>Whether the grouping was designed and its results are kept.</summary>
        public bool DoDesignResultsExist()
        {
            return DesignGroupingSolution != null;
        }

        /// <summary>
        /// Adds the outlines of the grouping's members to the group: in the passed line when the
        /// status is designed (with or without warnings), the failed line when it failed, else the
        /// grouping's plain line.
        /// </summary>
        public void AddWallDesignGroupingDrawingPrimitives(GroupPrimitive gp, List<PolygonN> memberPolygons, DesignStatus status)
        {
            WallDesignGroupingLineID lineID = WallDesignGroupingLineID.WallDesignGroupingLineID;
            if ((status & DesignStatus.Failed) != 0)
                lineID = WallDesignGroupingLineID.WallDesignGroupingLineID_Failed;
            else if ((status & DesignStatus.Designed) != 0)
                lineID = WallDesignGroupingLineID.WallDesignGroupingLineID_Passed;
            Mask mask = Types.MaskDetail(FamilyType.Wall, lineID);
            foreach (PolygonN polygon in memberPolygons)
            {
                if (polygon != null)
                    gp.Primitives.Add(new PolyLine(mask, polygon));
            }
        }
    }
}
