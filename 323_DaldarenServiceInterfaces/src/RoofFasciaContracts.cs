using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Shared;

// What part 024's roof fascia input and shipping length check call on the entity core (no part
// declares it): written from its callers.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that truss input (or fascia input) can end at.
    /// </summary>
    public interface IAllowTrussInput
    {
        /// <summary>
        /// The lines of the entity that truss input may end at (part 088 trims a gap truss at a
        /// wall's lines).
        /// </summary>
        Mask GetSelectableTrussLines();
    }

    public partial interface IStructural
    {
        /// <summary>
        /// The entity whose lines input running into this structural ends at, or null.
        /// </summary>
        IAllowTrussInput AutoEndTrussInputEntity { get; }
    }

    /// <summary>
    /// A gable laid in on a roof; it touches other framing only where it has contact surfaces.
    /// </summary>
    public interface ILayinGableStructural : IStructural
    {
        bool HasValidContactSurfaces { get; }
    }

    public partial interface IPlane
    {
        /// <summary>
        /// The plane's outline as cut by the planes around it, in plan; null when it is not cut.
        /// </summary>
        PolygonN Get2DCutPlanePoly();
    }

    public partial interface IStructureCheckSettings
    {
        /// <summary>
        /// Whether a member of the material, of the given kind, can be shipped at the length.
        /// </summary>
        bool PassesShippingLength(IMaterial material, MaterialEntityType materialType, float length);
    }

    /// <summary>
    /// A level is an entity of its job (the job's Levels hold it).
    /// </summary>
    public partial class BribeLio : IEntity
    {
        /// <summary>
        /// The job that holds the level.
        /// </summary>
        public IJob ContainingJob { get; set; }

        public IEntityParent Parent
        {
            get { return ContainingJob as IEntityParent; }
            set { ContainingJob = value as IJob; }
        }

        public string EntityTypeName
        {
            get { return "Level"; }
        }

        /// <summary>
        /// A level is edited like any entity.
        /// </summary>
        public bool IsEditable
        {
            get { return true; }
        }

        public BribeLio ContainingLevel
        {
            get { return this; }
        }

        public bool ContainedInJob
        {
            get { return ContainingJob != null; }
        }

        public int HierarchicalLevel
        {
            get { return EntityHierarchy.LevelOf(this); }
        }

        public bool IsDescendantOf(IEntity possibleParent)
        {
            return EntityHierarchy.IsBelow(this, possibleParent);
        }

        public bool RemoveFromParentContainer()
        {
            if (ContainingJob == null || !ContainingJob.Levels.Contains(this))
                return false;
            ContainingJob.Levels.Remove(this);
            return true;
        }
    }

    public partial class ConnectionObject : IConnectionObject
    {
        /// <summary>
        /// Whether the contact points span a volume (do not all lie in one plane).
        /// </summary>
        public bool IsVoluminous()
        {
            if (worldIntersection.Length < 4)
                return false;
            Point3D origin = worldIntersection[0];
            for (int i = 1; i < worldIntersection.Length; i++)
            {
                for (int j = i + 1; j < worldIntersection.Length; j++)
                {
                    float[] normal = Cross(Minus(worldIntersection[i], origin), Minus(worldIntersection[j], origin));
                    float length = (float)Math.Sqrt(normal[0] * normal[0] + normal[1] * normal[1] + normal[2] * normal[2]);
                    if (length <= Units.ToleranceDistance)
                        continue;
                    foreach (Point3D point in worldIntersection)
                    {
                        float[] offset = Minus(point, origin);
                        float distance = Math.Abs(offset[0] * normal[0] + offset[1] * normal[1] + offset[2] * normal[2]) / length;
                        if (distance > Units.ToleranceDistance)
                            return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The mean of the contact points.
        /// </summary>
        public Point3D WorldCentroid()
        {
            float x = 0, y = 0, z = 0;
            foreach (Point3D point in worldIntersection)
            {
                x += point.X;
                y += point.Y;
                z += point.Z;
            }
            int count = Math.Max(1, worldIntersection.Length);
            return new Point3D(x / count, y / count, z / count);
        }

        private static float[] Minus(Point3D a, Point3D b)
        {
            return new[] { a.X - b.X, a.Y - b.Y, a.Z - b.Z };
        }

        private static float[] Cross(float[] a, float[] b)
        {
            return new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        }
    }

    public partial class EntityManagerCollection
    {
        /// <summary>
        /// The managers of the given type (a class or an interface they implement).
        /// </summary>
        public EntityManagers AllManagersOfType(Type type)
        {
            var managers = new EntityManagers(null);
            managers.Registered.AddRange(FindAll(type.IsInstanceOfType));
            return managers;
        }
    }

    public partial class EntityManagers : IEnumerable<IEntityManager>
    {
        /// <summary>
        /// The label manager among the registered ones, or null.
        /// </summary>
        public ILabelManager LabelManager
        {
            get { return FindManager(typeof(ILabelManager)) as ILabelManager; }
        }

        public IEnumerator<IEntityManager> GetEnumerator()
        {
            return Registered.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
