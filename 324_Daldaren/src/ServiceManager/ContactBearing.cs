using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// A bearing of the job (IBearing, which no part implements): the stacked contact the job's
    /// connection manager makes where one structural's bottom lies on another's top, the lower one
    /// the supporter. It keeps the loads the analysis passes through it to the supporter, and is
    /// saved with the job's connections. It bears on top of its supporter: no hanger, no connector.
    /// </summary>
    [Serializable]
    public class ContactBearing : ConnectionObject, IBearing
    {
        private readonly List<IBearingLoad> bearingLoads = new List<IBearingLoad>();

        public ContactBearing(IStructural supported, IStructural supporter, Point3D[] contact, ContactSurface supporterSurface, ContactSurface supportedSurface)
            : base(supported, supporter, contact, ConnectionStatus.New, true, supporterSurface, supportedSurface, ContactGeometry.Surface)
        {
        }

        private ContactBearing(ContactBearing toCopy)
            : base(toCopy)
        {
        }

        /// <summary>A copy of the bearing (its loads stay with this one).</summary>
        public override IConnectionObject ReplaceFrom(IConnectionObject connectionObject)
        {
            return new ContactBearing((ContactBearing)connectionObject);
        }

        public IStructural ISupporter => Supporter;

        public IStructural ISupported => Supported;

        public IConnection Connection => this;

        /// <summary>The connections the bearing stands for: its own contact alone.</summary>
        public IList<IConnection> CombinedConnections => new List<IConnection> { this };

        /// <summary>The loads the supported member passes to its supporter here.</summary>
        public IEnumerable<IBearingLoad> GetBearingLoads()
        {
            return bearingLoads.ToList();
        }

        public void ClearBearingLoads()
        {
            bearingLoads.Clear();
        }

        /// <summary>The contact in plan.</summary>
        public PolygonN ContactPlanPolygon => new PolygonN(WorldIntersectionObject());

        /// <summary>Where the bearing is in plan: the middle of its contact.</summary>
        public FPoint Location => ContactPlanPolygon.Centre();

        Point3D IBearing.WorldCentroid => WorldCentroid();

        public Point3DArray IntersectionPolygon => WorldIntersectionObject();

        /// <summary>The bottom elevation of the supporter's level, where the bearing stands.</summary>
        public float EntityBottomElevation => Supporter.EntityBottomElevation;

        public string SupporterName => Supporter.GetLabel();

        /// <summary>
        /// Whether the supported member runs along its supporter: the longest sides of their plan
        /// outlines point the same way (or opposite ways).
        /// </summary>
        public bool Parallel
        {
            get
            {
                FPoint along = LongestSide(Supported.PlanPolygon), under = LongestSide(Supporter.PlanPolygon);
                return along != null && under != null && Math.Abs(along.X * under.Y - along.Y * under.X) <= Units.ToleranceAngleOnehundreth;
            }
        }

        // The unit direction of the outline's longest side; null when it has none.
        private static FPoint LongestSide(PolygonN outline)
        {
            if (outline == null || outline.NumPoints < 2)
                return null;
            FPoint[] points = outline.Points;
            FPoint best = null;
            double bestLength = 0;
            for (int i = 0; i < points.Length; i++)
            {
                FPoint a = points[i], b = points[(i + 1) % points.Length];
                double length = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                if (length > bestLength)
                {
                    bestLength = length;
                    best = new FPoint((float)((b.X - a.X) / length), (float)((b.Y - a.Y) / length));
                }
            }
            return best;
        }

        /// <summary>The bearing connects its members while it is in the job's connections.</summary>
        public BearingStatus Status => BearingStatus.Connected;

        public IBearingContact Contact => new Points(WorldIntersectionObject());

        // A stacked contact bears on top of its supporter: it hangs on no connector, and has no
        // catalogue of its own loads.
        public IBearingConnector Connector => null;

        public IBearingCatalogue Catalogue => null;

        public bool HangerCondition => false;

        // Both members lie flat, one on the other.
        public float SupporterSlope => 0f;

        public float SupportedSlope => 0f;

        public string SupportedSlopeDir => string.Empty;

        public float SkewAngle => 0f;

        public string SkewAngleDir => string.Empty;

        public int SupporterPlyCount => 1;

        public int SupportedPlyCount => 1;

        /// <summary>A bearing with no hanger has no connector load combinations.</summary>
        public float[] CalcHSELoadCombination(ILoadingStandard loadingStandard, ConnectorDesignMethod designMethod, int direction, bool ignoreReactions)
        {
            return new float[0];
        }

        public string SupporterTrussMemberType => string.Empty;

        public string SupportedTrussMemberType => string.Empty;

        public bool IsTrussSupportedThroughAttachedWalingPlate() => false;

        public bool IsTrussSupporterProjectedThroughWalingPlate() => false;

        // The points where the bearing's members touch.
        [Serializable]
        private sealed class Points : IBearingContact
        {
            private readonly Point3DArray points;

            public Points(Point3DArray points)
            {
                this.points = points;
            }

            public int Count => points.Count;

            public Point3D Centroid => new Point3D(points.Average(p => p.X), points.Average(p => p.Y), points.Average(p => p.Z));

            public IEnumerator<Point3D> GetEnumerator() => ((IEnumerable<Point3D>)points).GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
