namespace Daldaren.Entity
{
    /// <summary>What the wood wall's components and the walls next to it read of a wood wall
    /// (part 204's WoodWall holds each under the same name).</summary>
    public partial interface IWoodWall
    {
        /// <summary>Whether sheathing runs on across the breaks between panels (collinear walls).</summary>
        bool IgnorePanelBreaks { get; }

        /// <summary>How far the wall's pads stop short of the wall's end.</summary>
        float PadOffsetAtEnd(WallInputEnd wallEnd);

        /// <summary>Places a component's label along the given face of the wall, at the point.</summary>
        Daldaren.ServiceInterfaces.LocationLabel SetLabelParallelPositionProperties(Daldaren.Shared.DisplayProperties.CommonWallProperties.WallSide side, System.Drawing.PointF loc, ILabel labelArg);

        // The wall's components, adding and removing one: one list, as both the wall and the
        // container give it.
        new Daldaren.ServiceInterfaces.EntityCollection InternalEntities { get; }

        new bool AddEntity(Daldaren.ServiceInterfaces.IEntity entity);

        new bool RemoveEntity(Daldaren.ServiceInterfaces.IEntity entity);

        /// <summary>The wall's outline in plan: one outline, as both the wall and the structural entity give it.</summary>
        new Daldaren.Geometry.PolygonN PlanPolygon { get; }
    }
}
