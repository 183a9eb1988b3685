using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The common wall's shear components: the portals and shear panels each kind of wall builds
    /// and gives the settings forms for, and the outline in the wall's elevation they are placed in.
    /// </summary>
    public abstract partial class CommonWall
    {
        /// <summary>Builds a portal of these settings into the wall; null, with the reason in
        /// message, when it can't be.</summary>
        public abstract IPortalComponent CreatePortalComponent(PortalProperties props, ref string message);

        /// <summary>The settings form of a shear panel in this wall.</summary>
        public abstract DisplayShearPanelPropertiesBase CreateShearPanelDispProperties(ShearPanelProperties props, bool inputProps,
            LormeNix.Utilities.IFacilityAccessor facilityAccessor);

        /// <summary>The settings form of a portal in this wall.</summary>
        public abstract DisplayPortalProperties CreatePortalDispProperties(PortalProperties props,
            Lormenix.Design.IDesignStatusResults headerResults, bool inputProps);

        /// <summary>Whether a portal of these settings may be built into the wall: its opening
        /// must lie within the wall's length and its header below the wall's top.</summary>
        protected virtual bool CanCreatePortalComponent(PortalProperties props, ref string message)
        {
            if (props == null || props.OpeningWidth <= 0f)
                return false;
            float start = props.ReferenceLocation;
            switch (props.Justification)
            {
                case ComponentJustification.Center:
                    start -= props.OpeningWidth / 2f;
                    break;
                case ComponentJustification.Outer:
                    start -= props.OpeningWidth;
                    break;
            }
            return CheckOpeningPlacement(start, start + props.OpeningWidth)
                && BottomHeightLocal(start) + props.HeaderHeight < TopHeightLocal(start);
        }

        /// <summary>
        /// The wall's outline in its own elevation frame (x along the wall from its start, y the
        /// height): along its bottom rake from start to end, then back along its top rake, each
        /// flat at the wall's bottom or top height where it has no rake. The extension moves its
        /// ends out (in when negative).
        /// </summary>
        public PolygonN GetWallFabricationPolygon(float extension)
        {
            float start = -extension;
            float end = Length + extension;
            List<FPoint> points = new List<FPoint>();
            points.AddRange(RakePoints(BottomRakeSegments, start, end, BottomHeightLocal()));
            List<FPoint> top = RakePoints(TopRakeSegments, start, end, TopHeightLocal());
            top.Reverse();
            points.AddRange(top);
            return new PolygonN(points.Count, points.ToArray());
        }

        /// <summary>The points of a rake from start to end: its ends moved to start and end, and
        /// its inner corners.</summary>
        private static List<FPoint> RakePoints(System.Collections.ArrayList rake, float start, float end, float flatHeight)
        {
            List<FPoint> points = new List<FPoint>();
            if (rake == null || rake.Count == 0)
            {
                points.Add(new FPoint(start, flatHeight));
                points.Add(new FPoint(end, flatHeight));
                return points;
            }
            points.Add(new FPoint(start, ((LineSeg)rake[0]).StartPoint.Y));
            for (int i = 0; i < rake.Count - 1; i++)
                points.Add(((LineSeg)rake[i]).EndPoint);
            points.Add(new FPoint(end, ((LineSeg)rake[rake.Count - 1]).EndPoint.Y));
            return points;
        }
    }
}
