// The floor truss's members of the contracts its declaration names and no file of the part holds:
// the MXF export (the truss as one linear member, its box), its link heights, hatching line, model
// data row, elevation view, local frame, and the floor data the truss design engine reads. Written
// from the contracts' callers (part 080's MXF export, part 054's hanger search, the search-and-view
// providers of parts 087 and 004, part 087's elevation view) and from the truss's own files.
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using Member.MXFExport;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        // The entities the truss shows in its elevation view beside itself (null while no view is open).
        private SolidElevationEntityContainer trussElevationEntityContainer;

        #region MXF export

        public ExportObjectType ExportType
        {
            get { return ExportObjectType.FloorTruss; }
        }

        string IExportMXFLinearMemberContainer.Name
        {
            get { return EntityName; }
        }

        /// <summary>
        /// The middle of the truss's width at its start, in plan.
        /// </summary>
        public FPoint CenterStartPoint
        {
            get { return CenterSegment.StartPoint; }
        }

        public float LevelHeight
        {
            get { return BottomHeight; }
        }

        public float JobTopHeight
        {
            get { return TopHeight; }
        }

        public float JobBottomHeight
        {
            get { return BottomHeight; }
        }

        /// <summary>
        /// The truss as one member: its box along its centre line, from its bottom up by its depth,
        /// its width shared by its plies.
        /// </summary>
        public IMember Member
        {
            get
            {
                LineSeg center = CenterSegment;
                var start = new Point3D(center.StartPoint, BottomHeight);
                var end = new Point3D(center.EndPoint, BottomHeight);
                int plies = Math.Max(1, Properties.Ply);
                return MemberFactory.NewInstance(start, end, Properties.FloorTrussWidth / plies, Properties.TrussDepth,
                    start, end, new Point3D(start.X, start.Y, start.Z + 1), InPlaneRefAxis.Bottom, OoPlaneRefAxis.Center, plies);
            }
        }

        /// <summary>
        /// A floor truss is exported as one member: itself.
        /// </summary>
        public List<IExportMXFLinearMember> ContainedMembers
        {
            get { return new List<IExportMXFLinearMember> { this }; }
        }

        /// <summary>
        /// A truss is no piece of timber.
        /// </summary>
        public bool CreateTimber
        {
            get { return false; }
        }

        public float Length
        {
            get { return RefSegment.Length(); }
        }

        /// <summary>
        /// The member stands at the container's level (the truss's bottom) and on its centre line.
        /// </summary>
        public float HeightAdjustment
        {
            get { return 0f; }
        }

        public float FaceOffset
        {
            get { return 0f; }
        }

        public LinearMemberExportMaterialInfo MaterialInfo
        {
            get { return new LinearMemberExportMaterialInfo(EntityName, Properties.TrussDepth, Properties.FloorTrussWidth, string.Empty, string.Empty); }
        }

        // The reference segment moved to the middle of the truss's width.
        public LineSeg CenterSegment
        {
            get
            {
                MemberInfo.CreateEdgeLineSegments(Properties.FloorTrussWidth, out LineSeg left, out LineSeg right);
                return new LineSeg(new FPoint((left.StartPoint.X + right.StartPoint.X) / 2, (left.StartPoint.Y + right.StartPoint.Y) / 2),
                    new FPoint((left.EndPoint.X + right.EndPoint.X) / 2, (left.EndPoint.Y + right.EndPoint.Y) / 2));
            }
        }

        #endregion

        /// <summary>
        /// Only a masonry wall's bearing stress is read (part 054's hanger search); a truss has none.
        /// </summary>
        public float BearingStressOfSupportingStructure
        {
            get { return 0f; }
        }

        public LinkingType LinkingType
        {
            get { return LinkingType.FloorTruss; }
        }

        /// <summary>
        /// The heights a wall or post may be linked to the truss at: its top, its bottom and between.
        /// </summary>
        public Dictionary<LinkLocation, float> LinkToEntityHeight
        {
            get
            {
                float top = TopHeight;
                float bottom = BottomHeight;
                return new Dictionary<LinkLocation, float>
                {
                    { LinkLocation.Top, top },
                    { LinkLocation.Bottom, bottom },
                    { LinkLocation.Middle, (top + bottom) / 2 }
                };
            }
        }

        public Mask HatchingMask
        {
            get { return Types.MaskDetail(FamilyType.FloorTruss, FloorTrussLineID.UserFloorTruss); }
        }

        #region Model data

        IEnumerable<ModelDataGroup> IModelDataProvider.GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
        {
            yield return ModelDataGroup.FloorTruss;
        }

        void IModelDataProvider.UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
        {
            if (groupType == ModelDataGroup.FloorTruss)
            {
                ModelDataFloorTruss trussData = data.Cast<ModelDataFloorTruss>().Single();
                trussData.Type = EntityTypeName;
                trussData.Span = Span;
                trussData.Height = Properties.TrussDepth;
                trussData.Ply = Ply;
                trussData.WebMaterial = Properties.WebSelection != null ? Properties.WebSelection.BuildDisplayName() : string.Empty;
            }
        }

        /// <summary>
        /// The truss's row holds its details.
        /// </summary>
        public IEnumerable<IEntity> GetContainedEntities(ModelDataGroup group)
        {
            return group == ModelDataGroup.FloorTruss ? TrussDetails.OfType<IEntity>().ToList() : new List<IEntity>();
        }

        public IEnumerable<Tuple<IEntity, ModelDataMaterial>> GetContainedEntityMap(ModelDataGroup group)
        {
            return GetContainedEntities(group).Select(entity => Tuple.Create(entity, new ModelDataMaterial())).ToList();
        }

        /// <summary>
        /// One row of the floor truss group: the truss's.
        /// </summary>
        public IEnumerable<Guid> GetModelDataIDs(ModelDataGroup group)
        {
            if (group == ModelDataGroup.FloorTruss)
                yield return ID;
        }

        #endregion

        #region Elevation view

        void IElevationViewDisplayer.ElevationViewOpening()
        {
            if (trussElevationEntityContainer == null)
                trussElevationEntityContainer = new SolidElevationEntityContainer();
            RefreshElevationView();
        }

        void IElevationViewDisplayer.ElevationViewClosing()
        {
            if (trussElevationEntityContainer == null)
                return;
            trussElevationEntityContainer.ClearEntities(this);
            trussElevationEntityContainer = null;
        }

        /// <summary>
        /// Lists again the truss's entities that the open elevation view shows.
        /// </summary>
        public void RefreshElevationView()
        {
            if (trussElevationEntityContainer == null)
                return;
            trussElevationEntityContainer.ClearEntities(this);
            trussElevationEntityContainer.AddElevationEntities(this);
        }

        #endregion

        /// <summary>
        /// Puts the member problem's local frame at the truss's start at its bottom, turned to its
        /// direction (the frame its zones and details are converted through).
        /// </summary>
        public void UpdateLocalFrameOfReference()
        {
            float rotationAngle = -1.0f * (float)RefSegment.StartPoint.Angle(RefSegment.EndPoint);
            MemberProblem.SetConversionInfo(new Point3D(RefSegment.StartPoint, BottomHeight), rotationAngle);
        }

        #region Floor data

        /// <summary>
        /// A full-length top chord is laid at the lowest step when the floor's trusses say so.
        /// </summary>
        public bool SnapFullLengthTCtoLowestStep
        {
            get { return ParentFloor.Properties.TrussFramingProps.FloorTrussProps.SnapFullLengthTCtoLowestStep; }
        }

        /// <summary>
        /// The floor's strongback material and the placement of verticals at a strongback.
        /// </summary>
        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial StrongbackMaterialDefault
        {
            get { return ParentFloor.Properties.TrussFramingProps.StrongbackDetailProps.StrongbackMaterialSelection.SelectedInstanceMaterial as LormeNix.MaterialManagement.BusinessInterfaces.IMaterial; }
        }

        public StrongbackVerticalsHorizontalPlacement PlacementOfVerticalsAtStrongbackDetail
        {
            get { return ParentFloor.Properties.TrussFramingProps.StrongbackDetailProps.PlacementOfVerticals; }
        }

        /// <summary>
        /// The floor's other trusses parallel to this one: the nearest on each side.
        /// </summary>
        public IEnumerable<IParallelTrussData> RelatedParallelAdjacentTrusses
        {
            get
            {
                IFloorContainer floor = ParentFloor;
                if (floor == null)
                    return new List<IParallelTrussData>();
                var nearest = new Dictionary<bool, ParallelTrussData>();
                foreach (FloorTruss other in floor.Entities.OfType<FloorTruss>())
                {
                    if (ReferenceEquals(other, this) || !RefSegment.IsParallel(other.RefSegment))
                        continue;
                    var data = new ParallelTrussData(this, other);
                    if (!nearest.TryGetValue(data.IsOnLeftSide, out ParallelTrussData found) || data.ParallelDistance < found.ParallelDistance)
                        nearest[data.IsOnLeftSide] = data;
                }
                return nearest.Values.Cast<IParallelTrussData>().ToList();
            }
        }

        public IFloorLoadingData FloorLoadingData
        {
            get { return new FloorTrussLoading(ParentFloor); }
        }

        public IFloorDesignParameters FloorDesignParameters
        {
            get { return new FloorTrussLoading(ParentFloor); }
        }

        /// <summary>
        /// The ribbons at the truss's top chord steps, in its elevation (x along it from its start,
        /// y up from its bottom): the inner ribbon's width beside the step, over the top chord's depth.
        /// </summary>
        public IEnumerable<LormeNix.Geometry.Polygon2D> GetRibbonPolygons()
        {
            var ribbons = new List<LormeNix.Geometry.Polygon2D>();
            float top = Properties.TrussDepth;
            float bottom = top - Properties.TotalTopChordDepth;
            foreach (FloorTrussDetail detail in TrussDetails.OfType<FloorTrussDetail>())
            {
                if (detail.DetailType != FloorTrussDetail.FloorTrussDetailType.TopChordStepDetail
                    || !(detail.Properties is TopChordStepFloorDetailProperties props) || !props.HasRibbon)
                    continue;
                float x = RefSegment.StartPoint.Distance(detail.Location);
                float from = props.LeftDetail ? x - props.InnerRibbonWidth : x;
                float to = props.LeftDetail ? x : x + props.InnerRibbonWidth;
                ribbons.Add(new LormeNix.Geometry.Polygon2D(new LormeNix.Geometry.Point2D(from, bottom), new LormeNix.Geometry.Point2D(to, bottom),
                    new LormeNix.Geometry.Point2D(to, top), new LormeNix.Geometry.Point2D(from, top)));
            }
            return ribbons;
        }

        #endregion
    }

    /// <summary>
    /// Another truss of the floor parallel to a truss: its side, direction, the offset of its start
    /// along the truss and its distance across.
    /// </summary>
    internal class ParallelTrussData : IParallelTrussData
    {
        private readonly FloorTruss other;

        public ParallelTrussData(FloorTruss truss, FloorTruss other)
        {
            this.other = other;
            LineSeg refSegment = truss.RefSegment;
            float length = refSegment.Length();
            float dx = (refSegment.EndPoint.X - refSegment.StartPoint.X) / length;
            float dy = (refSegment.EndPoint.Y - refSegment.StartPoint.Y) / length;
            float ox = other.RefSegment.StartPoint.X - refSegment.StartPoint.X;
            float oy = other.RefSegment.StartPoint.Y - refSegment.StartPoint.Y;
            // Along the truss, and across it (positive to the left of its direction).
            StartPointOffset = ox * dx + oy * dy;
            float across = dx * oy - dy * ox;
            IsOnLeftSide = across > 0;
            ParallelDistance = Math.Abs(across);
            float otherDx = other.RefSegment.EndPoint.X - other.RefSegment.StartPoint.X;
            float otherDy = other.RefSegment.EndPoint.Y - other.RefSegment.StartPoint.Y;
            SameOrientation = otherDx * dx + otherDy * dy > 0;
        }

        public IModeledTruss Truss
        {
            get { return other.MemberProblem as IModeledTruss; }
        }

        public bool IsOnLeftSide { get; }

        public bool SameOrientation { get; }

        public float StartPointOffset { get; }

        public float ParallelDistance { get; }
    }

    /// <summary>
    /// A floor truss's loads as its floor gives them: the floor's live load on the top chord, its
    /// dead load on the top chord.
    /// </summary>
    internal class FloorTrussLoading : IFloorLoadingData, IFloorDesignParameters
    {
        private readonly IFloorContainer floor;

        public FloorTrussLoading(IFloorContainer floor)
        {
            this.floor = floor;
        }

        public float DistributedLiveLoad
        {
            get { return floor.FloorLiveLoad; }
        }

        public float ConcentratedLiveLoad
        {
            get { return 0f; }
        }

        public LormeNix.Engineering.Loading.LoadingCategoryProperties FloorLiveLoadCategory
        {
            get { return null; }
        }

        public float FloorTCDeadLoad
        {
            get { return floor.FloorDeadLoad; }
        }

        public float FloorBCDeadLoad
        {
            get { return 0f; }
        }

        public float FloorTCLiveLoad
        {
            get { return floor.FloorLiveLoad; }
        }

        public float FloorBCLiveLoad
        {
            get { return 0f; }
        }
    }
}
