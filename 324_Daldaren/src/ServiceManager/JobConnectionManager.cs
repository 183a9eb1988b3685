using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The job's connection manager (IJob.ConnectionManager), made with the job and saved with it:
    /// the contacts between the job's structurals, worked out from their solids (each structural's
    /// plan outline from its bottom to its top height). One structural bears on another where its
    /// bottom lies on the other's top over an area their plans share: the lower one is the
    /// supporter, the contact a surface on its top face, and a bearing (ContactBearing).
    /// </summary>
    [Serializable]
    public class JobConnectionManager : IConnectionManager
    {
        private readonly List<IConnection> connections = new List<IConnection>();

        /// <summary>
        /// The connection of the two, made again from their geometry (in place of the one kept);
        /// null, and none kept, when they do not touch.
        /// </summary>
        public ConnectionObject LocallyUpdateConnectionObject(IStructural s1, IStructural s2)
        {
            connections.RemoveAll(c => (c.Supported == s1 && c.Supporter == s2) || (c.Supported == s2 && c.Supporter == s1));
            ConnectionObject connection = Bearing(s1, s2) ?? Bearing(s2, s1);
            if (connection != null)
                connections.Add(connection);
            return connection;
        }

        /// <summary>
        /// Every connection of the job's structurals worked out again: those of structurals no
        /// longer in the job go.
        /// </summary>
        public void RecalculateAllConnections(IJobPortalEx jobPortal)
        {
            connections.Clear();
            List<IStructural> structurals = jobPortal.Job.Entities.GetAllEntitiesOfType(typeof(IStructural), true).OfType<IStructural>().Distinct().ToList();
            for (int i = 0; i < structurals.Count; i++)
                for (int j = i + 1; j < structurals.Count; j++)
                    LocallyUpdateConnectionObject(structurals[i], structurals[j]);
        }

        public IConnectionList GetAllConnections()
        {
            IConnectionList list = ConnectionListFactory.CreateList();
            foreach (IConnection connection in connections)
                list.Add(connection);
            return list;
        }

        public IConnectionList GetAllConnectionInvolvingIStructural(IStructural structural)
        {
            return GetAllConnections().Filter(structural);
        }

        public IEnumerable<IConnection> GetAllConnectionInvolvingSupported(IStructural supported)
        {
            return connections.Where(c => c.Supported == supported).ToList();
        }

        /// <summary>The bearings among the job's connections.</summary>
        public BearingsCollection GetAllBearings(IJob job)
        {
            var bearings = new BearingsCollection();
            bearings.AddRange(connections.OfType<IBearing>());
            return bearings;
        }

        /// <summary>
        /// The points where the plane cuts the edges of the structural's solid; false when it
        /// misses it.
        /// </summary>
        public bool FindIntersectionBetweenAPlaneAndAnIStructural(Plane3D plane, IStructural structural, ref Point3DArray intersection)
        {
            PolygonN plan = structural.PlanPolygon;
            var faces = new ContactSurfaceCollection();
            if (plan != null && plan.NumPoints > 2)
            {
                faces.Add(new ContactSurface(plan, structural.BottomHeight, ContactFaceType.Bottom));
                faces.Add(new ContactSurface(plan, structural.TopHeight, ContactFaceType.Top));
                for (int i = 0; i < plan.NumPoints; i++)
                {
                    FPoint a = plan.Points[i], b = plan.Points[(i + 1) % plan.NumPoints];
                    faces.Add(new ContactSurface(ContactFaceType.Side, new Point3D(a, structural.BottomHeight), new Point3D(b, structural.BottomHeight),
                        new Point3D(b, structural.TopHeight), new Point3D(a, structural.TopHeight)));
                }
            }
            bool cut = FindIntersectionBetweenAPlaneAndAnIStructural(plane, structural, faces, out Point3DArray points);
            if (cut)
                intersection = points;
            return cut;
        }

        /// <summary>
        /// The points where the plane cuts the edges of the given faces (each once); false when it
        /// cuts none.
        /// </summary>
        public bool FindIntersectionBetweenAPlaneAndAnIStructural(Plane3D plane, IStructural structural, ContactSurfaceCollection surfaces, out Point3DArray intersection)
        {
            intersection = new Point3DArray();
            foreach (ContactSurface face in surfaces ?? new ContactSurfaceCollection())
            {
                for (int i = 0; i < face.Length; i++)
                {
                    Point3D point = plane.Intersect(new LineSeg3D(face[i], face[(i + 1) % face.Length]), out bool cuts);
                    if (cuts && point != null && !intersection.Any(held => held.Equal(point, Tolerances.Tol3D)))
                        intersection.Add(point);
                }
            }
            return intersection.Count > 0;
        }

        // The supported structural resting on the supporter: its bottom at the supporter's top, over
        // an area of their plans (the supporter's outline taken as convex).
        private static ConnectionObject Bearing(IStructural supported, IStructural supporter)
        {
            // A structural whose plan has no area (a non-modelled one, one without its material) has
            // no solid to bear or be borne, and its heights are not read.
            if (supported == supporter || supported.PlanPolygon == null || supporter.PlanPolygon == null
                || supported.PlanPolygon.NumPoints < 3 || supporter.PlanPolygon.NumPoints < 3
                || Math.Abs(supported.BottomHeight - supporter.TopHeight) > Units.ToleranceDistance)
                return null;
            PolygonN shared = supported.PlanPolygon.ClipConvexToConvex(supporter.PlanPolygon);
            if (shared == null || shared.NumPoints < 3 || shared.Area() <= Units.ToleranceDistance)
                return null;
            Point3D[] contact = shared.Points.Select(p => new Point3D(p, supporter.TopHeight)).ToArray();
            return new ContactBearing(supported, supporter, contact,
                new ContactSurface(shared, supporter.TopHeight, ContactFaceType.Top), new ContactSurface(shared, supported.BottomHeight, ContactFaceType.Bottom));
        }
    }
}
