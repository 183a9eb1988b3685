// The floor truss's detail orchestration that its files call and no file holds: the details made
// from its connections (CreateTrussConnectionDetail for each support or carried structural, a key
// against another floor truss, a step floor's two step details), their validation (the part's
// strongback, flush end and end detail rules, a cantilever end where nothing ends the truss, its
// webs between them), a detail's place, width and height from a connection's extent, the
// alternate detail of a top chord or block bearing end, and the key details' changes. Written from
// the callers in FloorTruss.cs, .2.cs to .4.cs and KeyDetailHelper.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;

namespace Daldaren.Entity
{
    /// <summary>
    /// Makes the key detail helper of one update of the trusses' details.
    /// </summary>
    internal static class KeyDetailHelperFactory
    {
        public static KeyDetailHelper NewInstance(IChangedEntitiesArray changedEntities, HitTestDetailCollection selectedItems)
        {
            return new KeyDetailHelper(changedEntities, selectedItems);
        }
    }

    /// <summary>
    /// How a truss end meets its floor's edge.
    /// </summary>
    internal enum EdgeFramingType
    {
        ParallelEdge,
        NonParallelEdge
    }

    public partial class FloorTrussDetail
    {
        /// <summary>
        /// The detail that may be picked in place of this one (a block bearing end for a top chord
        /// end, or the other way round), or null.
        /// </summary>
        public IFloorTrussDetail AlternateDetail { get; set; }
    }

    internal partial class FloorTruss : ITrussProfile
    {
        /// <summary>
        /// How the truss's ends meet its floor's edge: not parallel when the truss is not square to
        /// an end's cut.
        /// </summary>
        private EdgeFramingType edgeFraming
        {
            get
            {
                LineEq square = MemberInfo.RefLine.Perpendicular(RefSegment.StartPoint);
                bool allSquare = MemberInfo.StartCutLines.Cast<LineEq>().Concat(MemberInfo.EndCutLines.Cast<LineEq>()).All(cut => cut.IsParallel(square));
                return allSquare ? EdgeFramingType.ParallelEdge : EdgeFramingType.NonParallelEdge;
            }
        }

        /// <summary>
        /// Whether the truss's details hold a top chord end detail kept over the block bearing end
        /// offered in its place.
        /// </summary>
        private bool HasUserSelectedTopChordEndDetail
        {
            get
            {
                return TrussDetails.OfType<FloorTrussDetail>().Any(d => d.DetailType == FloorTrussDetail.FloorTrussDetailType.TopChordEndDetail
                    && d.AlternateDetail != null);
            }
        }

        /// <summary>
        /// Places a detail on the stretch of the truss its connection covers: its width the
        /// stretch's length, its place the stretch's middle, its height that of the connection above
        /// the truss's bottom.
        /// </summary>
        internal void CompleteDetailSetup(FloorTrussDetail detail, IStructural connectedObject, float minDistFromStart, float maxDistFromStart, float height)
        {
            detail.ConnectionObject = connectedObject;
            detail.Width = Math.Max(0f, maxDistFromStart - minDistFromStart);
            detail.Location = RefSegment.FindPointDistFromEnd((minDistFromStart + maxDistFromStart) * 0.5f, 0);
            detail.Height = Math.Max(0f, height - BottomHeight);
        }

        /// <summary>
        /// Links a detail and the one that may be picked in its place; a block bearing end's
        /// settings say it has an alternate.
        /// </summary>
        private static void SetUserSelectedDetailTypeAndAlternateDetailFlag(IFloorTrussDetail detail, IFloorTrussDetail alternateDetail)
        {
            foreach (var pair in new[] { new { Detail = detail, Other = alternateDetail }, new { Detail = alternateDetail, Other = detail } })
            {
                if (pair.Detail is FloorTrussDetail floorDetail)
                {
                    floorDetail.AlternateDetail = pair.Other;
                }
                if (pair.Detail.Properties is BlockBearingEndDetailProperties p && !p.HasAlternateDetail)
                {
                    pair.Detail.Properties = BlockBearingEndDetailProperties.New_BlockBearingEndDetailProperties(p.ChordEndGap, p.EndVerticals,
                        p.NumberOfBlocks, p.BlockHeight, p.DepthAtTopOfBlock, p.BlockLength, p.ChordHoldBack, p.TopChordExtension,
                        p.IsBottomChordExtensionNeeded, p.BottomChordExtension, true, p.AvailableDetailsList, p.DetailName);
                }
            }
        }

        /// <summary>
        /// Finishes an alternate detail as its primary was: a top chord end at a wall with a sill
        /// plate takes the wider bearing gap, and it stands no lower than the primary.
        /// </summary>
        private void CompleteAlternateDetailSetup(FloorTrussDetail alternateDetail, FloorTrussDetail primaryDetail, IStructural connectedObject,
            IConnectionObject connection, float maxHeight, float minDistFromStart, float maxDistFromStart)
        {
            if (alternateDetail.Properties is TopChordEndDetailProperties props
                && CalculateEdgeDistanceBetweenConnectionIslands(props, connection, out float distance))
            {
                alternateDetail.Properties = TopChordEndDetailProperties.New_BearingGap(props, distance);
            }
            alternateDetail.Height = Math.Max(alternateDetail.Height, primaryDetail.Height);
        }

        /// <summary>
        /// The only materials a detail's settings hold are a strongback's: its accessory's
        /// strongback material.
        /// </summary>
        private static void PopulateDetailMaterials(IFloorTrussDetail detail)
        {
            if (detail.Properties is StrongbackDetailProperties props
                && detail.ConnectionObject?.FindParent<IFloorTrussAccessory>() is IFloorTrussAccessory accessory
                && accessory.AccessoryProperties.StrongbackSelection != null)
            {
                detail.Properties = StrongbackDetailProperties.New_StrongbackMaterialSelection(props, accessory.AccessoryProperties.StrongbackSelection);
            }
        }

        /// <summary>
        /// Two top chord end details at one end become the first: it covers the stretch of both and
        /// stands as high as the higher.
        /// </summary>
        private void MergeTCBearingEndDetails(FloorTrussDetail keptDetail, FloorTrussDetail mergedDetail)
        {
            FPoint start = RefSegment.StartPoint;
            float keptCentre = start.Distance(keptDetail.Location), mergedCentre = start.Distance(mergedDetail.Location);
            float from = Math.Min(keptCentre - keptDetail.Width * 0.5f, mergedCentre - mergedDetail.Width * 0.5f);
            float to = Math.Max(keptCentre + keptDetail.Width * 0.5f, mergedCentre + mergedDetail.Width * 0.5f);
            keptDetail.Width = to - from;
            keptDetail.Location = RefSegment.FindPointDistFromEnd((from + to) * 0.5f, 0);
            keptDetail.Height = Math.Max(keptDetail.Height, mergedDetail.Height);
        }

        /// <summary>
        /// The details the truss's connections give: a key detail against another floor truss, the
        /// two step details of a step floor, and a detail for each other structural it bears on or
        /// carries, with the alternate detail its end may have.
        /// </summary>
        private List<IFloorTrussDetail> CreateTrussConnectionDetails(IJobPortalEx jobPortal, List<IConnection> connections, KeyDetailHelper keyDetailHelper)
        {
            var details = new List<IFloorTrussDetail>();
            foreach (IConnection connection in connections)
            {
                bool supported = connection.Supported == this;
                IStructural other = supported ? connection.Supporter as IStructural : connection.Supported;
                if (other == null)
                {
                    continue;
                }
                if (other is FloorTruss otherTruss)
                {
                    var existing = FindTrussDetail(otherTruss) as KeyFloorTrussDetail;
                    IKeyDetail keyDetail = keyDetailHelper.CreateTrussKeyDetail(this, existing?.Properties ?? KeyDetailProperties.New(), connection);
                    if (keyDetail != null)
                    {
                        details.Add(keyDetail);
                    }
                    continue;
                }
                if (other is IStepFloor)
                {
                    IFloorTrussDetail left, right;
                    if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific))
                        CreateStepDetailAP(connection, out left, out right);
                    else
                        CreateStepDetail(connection, out left, out right);
                    details.AddRange(new[] { left, right }.Where(d => d != null));
                    continue;
                }
                if (CreateTrussConnectionDetail(connection, other, supported, out FloorTrussDetail detail))
                {
                    PopulateDetailMaterials(detail);
                    details.Add(detail);
                    if (detail.AlternateDetail is FloorTrussDetail alternate)
                    {
                        PopulateDetailMaterials(alternate);
                    }
                }
            }
            return details;
        }

        /// <summary>
        /// The part's rules on the new details: one strongback detail a strongback, flush ends
        /// against other end details, one end detail an end (a wide end bearing split); an end with
        /// no detail is a cantilever end; then the webs between the details, in order along the
        /// truss.
        /// </summary>
        private List<IFloorTrussDetail> ValidateTrussDetails(List<IFloorTrussDetail> trussDetails, List<IConnection> connections,
            out List<IEntity> entitiesToRemove, out List<LormeNix.Geometry.Polygon2D> newInfillPolygons, IEnumerable<IBearing> associatedBearings)
        {
            LineSeg refSeg = RefSegment;
            var details = trussDetails.OfType<FloorTrussDetail>().Where(d => !d.IsWebDetail).Cast<IFloorTrussDetail>().ToList();
            ValidateStrongbackDetails(details);
            ValidateFlushEndDetails(details, refSeg);
            ValidateEndDetails(details, refSeg, out FloorTrussDetail startEndDetail, out FloorTrussDetail endEndDetail);
            if (startEndDetail == null)
            {
                details.Add(CreateCantileverDetail(refSeg.StartPoint));
            }
            if (endEndDetail == null)
            {
                details.Add(CreateCantileverDetail(refSeg.EndPoint));
            }
            var sorter = new FloorTrussDetail.FloorTrussDetailSorter(FloorTrussDetail.FloorTrussDetailSorter.SortType.ByLocation, refSeg.StartPoint);
            details.Sort(sorter);

            var webbingMethod = Properties.WebbingMethod == FloorTrussProperties.FloorTrussType.MasterUnit ? WebbingMethodEnum.MasterUnit : WebbingMethodEnum.C0;
            var webProps = WebbingDetailProperties.New_WebbingMethod(WebbingDetailProperties.New(), webbingMethod);
            details.AddRange(CreateWebDetails(details, new List<IFloorTrussDetail>(), refSeg, webProps, Properties.TrussDepth, connections, associatedBearings));
            details.Sort(sorter);

            // No rule of the part lays an infill over a floor truss's details: an infill the truss
            // holds that no new outline matches is removed.
            newInfillPolygons = new List<LormeNix.Geometry.Polygon2D>();
            var outlines = newInfillPolygons;
            entitiesToRemove = InternalEntities.OfType<IInfill>()
                .Where(infill => !outlines.Any(outline => InfillsOverlapSameArea(outline, infill.Boundary)))
                .OfType<IEntity>().ToList();
            return details;
        }

        /// <summary>
        /// Whether the key details changed: a key detail made or lost, or one whose other half
        /// changed. A new key detail's halves are linked and their settings completed.
        /// </summary>
        private bool UpdateForKeyDetailChanges(List<IFloorTrussDetail> newTrussDetails, List<IFloorTrussDetail> oldTrussDetails, KeyDetailHelper keyDetailHelper)
        {
            var newKeys = newTrussDetails.OfType<KeyFloorTrussDetail>().ToList();
            var oldKeys = oldTrussDetails.OfType<KeyFloorTrussDetail>().ToList();
            bool changed = newKeys.Count != oldKeys.Count;
            foreach (KeyFloorTrussDetail key in newKeys)
            {
                if (!oldKeys.Contains(key))
                {
                    changed = true;
                }
                if (key.CorrespondingKeyDetail is KeyFloorTrussDetail other && other.CorrespondingKeyDetail != key)
                {
                    other.CorrespondingKeyDetail = key;
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Whether two infill outlines are the same: as many points, each near one of the other's.
        /// </summary>
        private static bool InfillsOverlapSameArea(LormeNix.Geometry.Polygon2D first, LormeNix.Geometry.Polygon2D second)
        {
            if (first == null || second == null || first.Count != second.Count)
            {
                return false;
            }
            return first.All(p => second.Any(q => Math.Abs(p.X - q.X) < Units.ToleranceDistance && Math.Abs(p.Y - q.Y) < Units.ToleranceDistance));
        }

        /// <summary>
        /// Adds an infill over an outline of the truss.
        /// </summary>
        private void AddInfillArea(LormeNix.Geometry.Polygon2D boundary)
        {
            AddEntity(new FloorTrussInfill(boundary));
        }

        #region ITrussProfile: a floor truss's profile starts at its origin and has no cap

        public FPoint MessyOffset
        {
            get { return new FPoint(0, 0); }
        }

        public FPoint CapOriginOffset
        {
            get { return new FPoint(0, 0); }
        }

        public FRect ProfileExtents
        {
            get { return new FRect(0, 0, RefSegment.Length(), Properties.TrussDepth); }
        }

        #endregion
    }
}
