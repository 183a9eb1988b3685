using System;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using IMaterial = Daldaren.Materials.IMaterial;

// The roof truss as a straight structural (the truss contract is a structural, and a roof truss may back
// an outlooker span as the infill's start or end support, part 088): written from its callers and from
// the structurals the suite's first files write (parts 006, 127, 204), with the truss's own geometry.
namespace Daldaren.Entity
{
    public partial class RoofTrussEntity : ILinearStructural
    {
        /// <summary>
        /// The truss's sides in plan: its first plan line is its left side and its second its right (as
        /// the truss reads a supporting truss's sides, <c>FindSideSegments</c>).
        /// </summary>
        public LineSeg LeftSide
        {
            get { return tLineA; }
        }

        public LineSeg RightSide
        {
            get { return tLineB; }
        }

        /// <summary>
        /// The width the truss gives what bears on it: the distance between its two plan lines.
        /// </summary>
        public float SupportingWidth
        {
            get
            {
                if (tLineA == null || tLineB == null)
                {
                    return 0f;
                }
                return (float)Math.Sqrt(tLineA.DistanceSq(tLineB.StartPoint));
            }
        }

        /// <summary>
        /// The top of the truss: the highest point of its top chord (its bottom height with none).
        /// </summary>
        public float TopHeight
        {
            get
            {
                Point3DArray points = TCPoints;
                if (points == null || points.Count == 0)
                {
                    return BottomHeight;
                }
                float top = points[0].Z;
                for (int i = 1; i < points.Count; i++)
                {
                    top = Math.Max(top, points[i].Z);
                }
                return top;
            }
        }

        /// <summary>
        /// The points of largest deflection the design found.
        /// </summary>
        public Point3D MaxTotalLoadDeflection { get; set; }

        public Point3D MaxNodalDeflection { get; set; }

        public StructuralType StructureType
        {
            get { return StructuralType.RoofTruss; }
        }

        public StructuralSubTypeFlag StructureSubTypeFlags
        {
            get { return StructuralSubTypeFlag.None; }
        }

        /// <summary>
        /// The faces where the truss touches others, as cut from its member problem.
        /// </summary>
        public ContactSurfaceCollection ContactSurfaces
        {
            get { return contactFaces; }
        }

        /// <summary>
        /// A structural truss carries an overhang's ceiling.
        /// </summary>
        public bool CanProvideExternalCeilingSupport
        {
            get { return IsStructural; }
        }

        /// <summary>
        /// Input that runs into a truss does not end at it.
        /// </summary>
        public IAllowTrussInput AutoEndTrussInputEntity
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

        /// <summary>
        /// Whether the truss carries loads, as its settings say.
        /// </summary>
        public bool IsStructural
        {
            get { return Properties != null && Properties.IsStructural; }
        }

        /// <summary>
        /// The truss's material: its top chord's, or null before one is chosen.
        /// </summary>
        public IMaterial GetMaterial()
        {
            return Properties?.TopChordMaterial?.SelectedInstanceMaterial;
        }

        public int Weight()
        {
            return 0;
        }

        /// <summary>
        /// The truss's label text, or its name when it has no label.
        /// </summary>
        public string GetLabel()
        {
            return Label != null ? Label.Text : EntityName;
        }
    }
}
