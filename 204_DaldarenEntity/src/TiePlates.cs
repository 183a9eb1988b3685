using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using LormeNix.Settings;

namespace Daldaren.Entity
{
    /// <summary>
    /// A tie plate of a level: a plate laid flat over the top plates of walls where they meet,
    /// tying them together. It stands on its reference segment (in plan, at the walls' top), is
    /// made of its member, and depends on the walls of its connections (the wall joints it ties):
    /// the walls find their tie plates by these connections, and a wall's end holdback trims the
    /// plate's nearer end. Written from its callers (the wood wall, part 185's framing model).
    /// </summary>
    [Serializable]
    public partial class TiePlates : EntityParentBase, ITiePlates
    {
        [NonSerialized]
        private EntityCollection internalEntities = new EntityCollection();

        public TiePlates()
        {
            ConnectionObjects = new ConnectionObjectList();
        }

        /// <summary>A tie plate of the member along the segment, tying the joints of the connections.</summary>
        public TiePlates(IMember member, LineSeg3D refSegment, ConnectionObjectList connectionObjects)
        {
            Member = member;
            RefSegment = refSegment;
            ConnectionObjects = connectionObjects ?? new ConnectionObjectList();
        }

        public TiePlates(TiePlates source)
            : base(source)
        {
            Member = source.Member;
            RefSegment = source.RefSegment == null ? null : new LineSeg3D(source.RefSegment);
            ConnectionObjects = new ConnectionObjectList();
            ConnectionObjects.AddRange(source.ConnectionObjects);
            Properties = new TiePlateProperties(source.Properties);
        }

        public override EntityCollection InternalEntities
        {
            get { return internalEntities ?? (internalEntities = new EntityCollection()); }
        }

        /// <summary>The plate is named by its kind, as the material lists name a tie plate.</summary>
        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "TiePlates";

        /// <summary>The plate itself.</summary>
        public IMember Member { get; set; }

        /// <summary>The wall joints the plate ties.</summary>
        public ConnectionObjectList ConnectionObjects { get; set; }

        /// <summary>The line the plate is laid along, at its bottom (the walls' top).</summary>
        public LineSeg3D RefSegment { get; set; }

        /// <summary>
        /// Makes the plate anew along its reference segment, with its member's section (width
        /// across, thickness up) and plies, its bottom on the segment; nothing without a member or
        /// a segment of some length.
        /// </summary>
        public void Fabricate()
        {
            if (Member == null || RefSegment == null)
            {
                return;
            }
            Point3D start = RefSegment.StartPoint;
            Point3D end = RefSegment.EndPoint;
            if (start.Distance(end) <= Daldaren.Shared.Units.ToleranceDistance)
            {
                return;
            }
            int plies = Math.Max(1, Member.GetPly());
            Member = MemberFactory.NewInstance(start, end, Member.GetWidth() / plies, Member.GetHeight(),
                start, end, new Point3D(start.X, start.Y, start.Z + 1), InPlaneRefAxis.Bottom, OoPlaneRefAxis.Center, plies);
        }

        /// <summary>Takes the plate out of its level; false when nothing holds it.</summary>
        public bool Delete()
        {
            IEntityContainer container = Parent as IEntityContainer;
            return container != null && container.RemoveEntity(this);
        }

        /// <summary>A tie plate carries no truss plate markup.</summary>
        public IPlateMarkupDetail GetPlateMarkupDetails()
        {
            return null;
        }

        /// <summary>The plate's outline in plan: its member's footprint.</summary>
        public PolygonN GetPlanPoly()
        {
            if (Member == null)
            {
                return new PolygonN();
            }
            return new PolygonN(Member.GetBoundingPlanPolygon());
        }

        /// <summary>The plate in the material lists: its member's material over its length.</summary>
        public MemberMaterialData GetMaterialData(IPropertiesContainer<ICommonJobSettings> propertiesAccessor)
        {
            if (Member == null)
            {
                return null;
            }
            SingleMemberMaterialData data = new SingleMemberMaterialData();
            data.memberType = MemberType.MetalTiePlate;
            data.memberCategory = MaterialMemberCategory.SolidMaterialSelection;
            data.length = RefSegment == null ? 0f : RefSegment.StartPoint.Distance(RefSegment.EndPoint);
            return data;
        }

        /// <summary>The walls (and other structurals) of the joints the plate ties.</summary>
        public IEntity[] Dependencies
        {
            get
            {
                if (ConnectionObjects == null)
                {
                    return new IEntity[0];
                }
                return ConnectionObjects.SelectMany(c => new IEntity[] { c.Supporter, c.Supported })
                    .Where(e => e != null).Distinct().ToArray();
            }
        }

        /// <summary>Whether one of the walls the plate ties changed: the plate is then made anew.</summary>
        public bool DependenciesChanged(IEntityChangeToken[] changes)
        {
            if (changes == null)
            {
                return false;
            }
            IEntity[] dependencies = Dependencies;
            bool changed = changes.Any(change => change != null && dependencies.Contains(change.EntityChanged));
            if (changed)
            {
                Fabricate();
            }
            return changed;
        }

        /// <summary>
        /// A plate whose walls are not replaced stays as it is; one whose walls are replaced can't
        /// follow them (its joints are those of the old walls) and is made anew from the new walls'.
        /// </summary>
        public DependencyReplacementResult ReplaceDependencies(DependencyMap dependencyMap)
        {
            if (dependencyMap == null || !Dependencies.Any(dependencyMap.Contains))
            {
                return DependencyReplacementResult.Unchanged;
            }
            return DependencyReplacementResult.InvalidDependency;
        }

        /// <summary>A tie plate has no rows of its own in the model data grid (it is listed with its walls).</summary>
        public IEnumerable<ModelDataGroup> GetSupportedGroups(Daldaren.Shared.ViewType viewType, Guid viewedEntityID)
        {
            return Enumerable.Empty<ModelDataGroup>();
        }

        /// <summary>Offering no rows, the plate takes none back.</summary>
        public void UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
        {
        }

        public IEntity CreateCopy()
        {
            return new TiePlates(this);
        }
    }
}
