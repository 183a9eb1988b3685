// The floor truss as a structural of its floor, which no file of the part holds: written from its
// files' callers (the truss's details read its heights, plan outline and reference edge) and from
// the structurals the suite's first files write (parts 087 and 127).
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using IMaterial = Daldaren.Materials.IMaterial;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// The truss's settings (depth, width, chords, webbing, plies).
        /// </summary>
        public FloorTrussProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        private FloorTrussProperties properties;

        /// <summary>
        /// The truss's settings as the floor truss contract (IFloorTruss) holds them.
        /// </summary>
        public LormeNix.DisplayProperties.PropertiesBase EntityProperties
        {
            get { return properties; }
        }

        /// <summary>
        /// The side of its reference line the truss lies on, as its member info lays it.
        /// </summary>
        public Daldaren.Member.MemberFixedSide HzJustification
        {
            get { return MemberInfo.FixedSide; }
        }

        /// <summary>
        /// The floor that holds the truss, or null.
        /// </summary>
        public IFloorContainerEntity ParentFloor
        {
            get { return FindParent<IFloorContainerEntity>(); }
        }

        /// <summary>
        /// The top of the truss: the top of its floor.
        /// </summary>
        public float TopHeight
        {
            get { return ParentFloor.TopHeight; }
        }

        /// <summary>
        /// The bottom of the truss: its depth below its top.
        /// </summary>
        public float BottomHeight
        {
            get { return TopHeight - Properties.TrussDepth; }
        }

        /// <summary>
        /// The truss's depth at its start: its full depth, less the drop of a step detail at that end.
        /// </summary>
        public float LeftHeelHeight
        {
            get { return HeelHeight(RefSegment.StartPoint); }
        }

        /// <summary>
        /// The truss's depth at its end, as <see cref="LeftHeelHeight"/> at its start.
        /// </summary>
        public float RightHeelHeight
        {
            get { return HeelHeight(RefSegment.EndPoint); }
        }

        private float HeelHeight(FPoint end)
        {
            FPoint other = end == RefSegment.StartPoint ? RefSegment.EndPoint : RefSegment.StartPoint;
            FloorTrussDetail step = TrussDetails.OfType<FloorTrussDetail>()
                .FirstOrDefault(d => d.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail && d.IsEndDetail
                    && d.Location.DistanceSq(end) < d.Location.DistanceSq(other));
            return step == null ? Properties.TrussDepth : Properties.TrussDepth - step.Height;
        }

        public int Ply
        {
            get { return Properties.Ply; }
        }

        public int GetNumberOfPlies()
        {
            return Ply;
        }

        /// <summary>
        /// The truss's outline in plan: its width about its reference segment, as its justification
        /// lays it.
        /// </summary>
        public PolygonN PlanPolygon
        {
            get
            {
                MemberInfo.CreateEdgeLineSegments(Properties.FloorTrussWidth, out LineSeg left, out LineSeg right);
                return new PolygonN(left.StartPoint, left.EndPoint, right.EndPoint, right.StartPoint);
            }
        }

        /// <summary>
        /// The reference segment at the truss's top.
        /// </summary>
        public LineSeg3D ReferenceEdge
        {
            get { return new LineSeg3D(new Point3D(RefSegment.StartPoint, TopHeight), new Point3D(RefSegment.EndPoint, TopHeight)); }
        }

        public StructuralType StructureType
        {
            get { return StructuralType.FloorTruss; }
        }

        public StructuralSubTypeFlag StructureSubTypeFlags
        {
            get { return StructuralSubTypeFlag.None; }
        }

        /// <summary>
        /// An overhang's ceiling may hang from a floor's members.
        /// </summary>
        public bool CanProvideExternalCeilingSupport
        {
            get { return true; }
        }

        /// <summary>
        /// Input that runs into a floor truss does not end at it.
        /// </summary>
        public IAllowTrussInput AutoEndTrussInputEntity
        {
            get { return null; }
        }

        public ContactSurfaceCollection ContactSurfaces
        {
            get { return null; }
        }

        public bool Earthed
        {
            get { return false; }
        }

        public Personality GetMyPersonality
        {
            get { return Personality.Null; }
        }

        public Personality GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
        {
            return GetMyPersonality;
        }

        public bool IsStructural
        {
            get { return true; }
        }

        /// <summary>
        /// The webs' material, or null before one is chosen.
        /// </summary>
        public IMaterial GetMaterial()
        {
            return Properties.WebSelection?.SelectedInstanceMaterial;
        }

        /// <summary>
        /// The material the truss bears on a bearing with: its webs'.
        /// </summary>
        public IMaterial GetMaterial(IBearing bearing)
        {
            return GetMaterial();
        }

        /// <summary>
        /// The truss's materials: its webs', when chosen.
        /// </summary>
        public List<IMaterial> GetMaterials()
        {
            IMaterial material = GetMaterial();
            return material == null ? new List<IMaterial>() : new List<IMaterial> { material };
        }

        public int Weight()
        {
            return 0;
        }

        public string GetLabel()
        {
            return EntityName;
        }

        /// <summary>
        /// Loads sit on the truss's top.
        /// </summary>
        public IEnumerable<ILoadSupport> LoadSupportingObjects
        {
            get { yield return new FloorAreaLoadSupport(this); }
        }
    }
}
