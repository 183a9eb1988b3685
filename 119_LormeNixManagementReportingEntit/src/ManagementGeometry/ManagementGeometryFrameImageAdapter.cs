/*
 * Turns a sequence of component pieces into the member and plate views that the frame dimension
 * base class reads. The constructor makes one pass over the input. Each member piece produces both
 * a MemberAdapter in Members and an ItemGeometry in MemberGeometry, and each plate piece produces
 * a PlateAdapter. PhysicalBearings is always empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Management.Reporting.Entities.ManagementGeometry
{
    public class ManagementGeometryFrameImageAdapter : BaseFrameDimensionInfo
    {
        #region Fields

        /// <summary>
        /// Filled in the same branch and order as _members, so entry i here and entry i there
        /// describe the same piece.
        /// </summary>
        List<IComponentMember> _memberGeometry;
        private List<IMember> _members;
        private List<IPlate> _plates;
        /// <summary>
        /// Never added to in this class, so PhysicalBearings always yields an empty list.
        /// </summary>
        private List<IPhysicalBearing> _physicalBearings = new List<IPhysicalBearing>();

        #endregion

        public ManagementGeometryFrameImageAdapter(IEnumerable<ComponentPieceData> members)
        {
            _memberGeometry = new List<IComponentMember>();
            _plates = new List<IPlate>();
            _members = new List<IMember>();

            foreach (ComponentPieceData componentPieceData in members)
            {
                // A null entry fails both casts and is skipped, as is any piece that is neither a
                // member nor a plate.
                var m = componentPieceData as MemberPieceData;
                if (m != null)
                {
	                _members.Add(new MemberAdapter(m));
	                // Vertices are narrowed to Single for Point2D, so precision drops: an X of
	                // 1234.56789 is kept as roughly 1234.5679. The end-point count, style, type
	                // and both flags travel with the polygon.
	                _memberGeometry.Add(new ItemGeometry(new Polygon2D(m.Polygon.Select(z => new Point2D((Single)z.X, (Single)z.Y))), m.NumPointsOnFirstEnd, m.PosiStyle, m.ComponentPieceType, m.TurboLeftFlag, m.TurboRightFlag));
                }
                else
                {
                    var plate = componentPieceData as PlatePieceData;
                    if (plate != null)
                    {
                        _plates.Add(new PlateAdapter(plate));
                    }
                }
            }
        }

        public override IEnumerable<IMember> Members
        {
            get { return _members; }
        }

        public override IEnumerable<IPlate> Plates
        {
            get { return _plates; }
        }

        public override IEnumerable<IPhysicalBearing> PhysicalBearings
        {
            get { return _physicalBearings; }
        }

        /// <summary>
        /// Returns the internal list itself rather than a copy, so changes made through it are seen
        /// by every later reader.
        /// </summary>
        public IList<IComponentMember> MemberGeometry
        {
            get
            {
                return _memberGeometry;
            }
        }


        #region Nested type: MemberAdapter

        /// <summary>
        /// Copies the polygon, grade and first-end point count from the piece once, at
        /// construction, and builds the size text there too.
        /// </summary>
        private class MemberAdapter : BaseMember
        {
            #region Fields

            private string _grade;
            private string _size;
            private Vector2Collection _polygon;
            private Int32 _end0Point;

            #endregion

            public MemberAdapter(MemberPieceData member)
            {
                _polygon = member.Polygon;
                _grade = member.PieceGrade;
                _end0Point = member.NumPointsOnFirstEnd;

                // Width comes first for LATERAL pieces and depth first otherwise. For example,
                // width 38 and depth 90 give "38x90" when LATERAL and "90x38" otherwise.
                if (member.Orientation == ComponentPieceOrientationType.LATERAL)
                    _size = String.Format("{0:g}x{1:g}", member.NominalPieceWidth, member.NominalPieceDepth);
                else
                    _size = String.Format("{0:g}x{1:g}", member.NominalPieceDepth, member.NominalPieceWidth);
            }

            public override int End0Points
            {
                get { return _end0Point; }
            }

            public override string InternalLabel
            {
                // A fixed placeholder: no label is read from the piece.
                get { return "Unknown"; }
            }

            public override Vector2Collection Points
            {
                get
                {
                    return _polygon;
                }
            }

            public override string MaterialGrade
            {
                get
                {
                    return _grade;
                }
            }

            public override string Size
            {
                get
                {
                    return _size;
                }
            }
        }

        #endregion

        #region Nested type: PlateAdapter

        /// <summary>
        /// Name comes from the plate's acronym, and Type is always null, so readers of Type must
        /// handle null.
        /// </summary>
        private class PlateAdapter : BasePlate
        {
            #region Fields

            private string _name;
            private Vector2Collection _polygon;

            #endregion

            public PlateAdapter(PlatePieceData plate)
            {
                _polygon = plate.Polygon;
                _name = plate.Acronym;
            }

            public override Vector2Collection Points
            {
                get { return _polygon; }
            }

            public override string Type
            {
                get { return null; }
            }

            public override string Name
            {
                get { return _name; }
            }

        }

        #endregion
    }
}
