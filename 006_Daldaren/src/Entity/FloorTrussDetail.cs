using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss.Details;

// The floor truss's details (end, intermediate, step, key, strongback, chase and webbing details),
// which no part declares: written from the floor truss's code (this part) and the roof truss's
// details (part 202), with only the members they call. Their contracts (IFloorTruss,
// IFloorTrussDetail, IKeyDetail) are in part 323, beside ITruss.
namespace Daldaren.Entity
{
    /// <summary>
    /// A detail (end, intermediate, step, key, strongback, chase, webbing) of a floor truss: its
    /// kind, place along the truss, width and height, and its settings.
    /// </summary>
    [Serializable]
    public partial class FloorTrussDetail : EntityBase, IFloorTrussDetail, ITrussDetail
    {
        /// <summary>
        /// The kinds of floor truss detail.
        /// </summary>
        public enum FloorTrussDetailType
        {
            TopChordEndDetail,
            BottomChordEndDetail,
            TopChordIntermediateDetail,
            BottomChordIntermediateDetail,
            CantileverEndDetail,
            StrongbackDetail,
            ChaseDetail,
            FlushEndDetail,
            BlockingFlushEndDetail,
            TopKeyDetail,
            BottomKeyDetail,
            TopChordStepDetail,
            WebbingDetail,
            BlockBearingEndDetail,
            BottomChordBearingEndDetail
        }

        /// <summary>
        /// Orders details along the truss by their distance from a point (the truss's start).
        /// </summary>
        public class FloorTrussDetailSorter : IComparer<IFloorTrussDetail>
        {
            public enum SortType
            {
                ByLocation
            }

            private readonly SortType sortType;
            private readonly FPoint origin;

            public FloorTrussDetailSorter(SortType sortType, FPoint origin)
            {
                this.sortType = sortType;
                this.origin = origin;
            }

            public int Compare(IFloorTrussDetail x, IFloorTrussDetail y)
            {
                return origin.DistanceSq(x.Location).CompareTo(origin.DistanceSq(y.Location));
            }
        }

        /// <summary>
        /// A detail of the kind; <paramref name="isInteriorEndSupport"/> marks a bottom chord end
        /// detail at an interior corner, or a step detail away from the truss ends.
        /// </summary>
        public FloorTrussDetail(FloorTrussDetailType detailType, bool isInteriorEndSupport = false)
        {
            DetailType = detailType;
            IsInteriorDetail = isInteriorEndSupport;
        }

        public override string EntityName
        {
            get { return GetType().Name; }
        }

        public override string EntityTypeName
        {
            get { return GetType().Name; }
        }

        public FloorTrussDetailType DetailType { get; set; }

        public bool IsInteriorDetail { get; }

        public IDetailTrussDetailProperty Properties { get; set; }

        public IStructural ConnectionObject { get; set; }

        public FPoint Location { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        /// <summary>
        /// Whether a webbing detail lies over a continuous support (a wide bearing).
        /// </summary>
        public bool IsContinuallySupported { get; set; }

        public IFloorContainer ParentFloor
        {
            get { return FindParent<IFloorContainer>(); }
        }

        /// <summary>
        /// Whether the detail ends the truss: the end, flush, cantilever, block bearing and key
        /// details, and a step detail at a truss end.
        /// </summary>
        public bool IsEndDetail
        {
            get
            {
                switch (DetailType)
                {
                    case FloorTrussDetailType.TopChordEndDetail:
                    case FloorTrussDetailType.BottomChordEndDetail:
                    case FloorTrussDetailType.CantileverEndDetail:
                    case FloorTrussDetailType.FlushEndDetail:
                    case FloorTrussDetailType.BlockingFlushEndDetail:
                    case FloorTrussDetailType.BlockBearingEndDetail:
                    case FloorTrussDetailType.BottomChordBearingEndDetail:
                    case FloorTrussDetailType.TopKeyDetail:
                    case FloorTrussDetailType.BottomKeyDetail:
                        return true;
                    case FloorTrussDetailType.TopChordStepDetail:
                        return !IsInteriorDetail;
                    default:
                        return false;
                }
            }
        }

        public bool IsStrongbackDetail
        {
            get { return DetailType == FloorTrussDetailType.StrongbackDetail; }
        }

        public bool IsWebDetail
        {
            get { return DetailType == FloorTrussDetailType.WebbingDetail; }
        }

        /// <summary>
        /// A copy of the detail (kind, settings, connection, place, size and support), as a new entity.
        /// </summary>
        public FloorTrussDetail CreateCopy()
        {
            FloorTrussDetail copy = NewDetail();
            copy.Properties = Properties;
            copy.ConnectionObject = ConnectionObject;
            copy.Location = Location;
            copy.Width = Width;
            copy.Height = Height;
            copy.IsContinuallySupported = IsContinuallySupported;
            return copy;
        }

        /// <summary>
        /// An empty detail of this detail's class and kind.
        /// </summary>
        protected virtual FloorTrussDetail NewDetail()
        {
            return new FloorTrussDetail(DetailType, IsInteriorDetail);
        }

        #region ITrussDetail

        /// <summary>
        /// The truss model's kind of the detail.
        /// </summary>
        TrussDetailType ITrussDetail.DetailType
        {
            get
            {
                switch (DetailType)
                {
                    case FloorTrussDetailType.TopChordEndDetail: return TrussDetailType.FloorTopChordEnd;
                    case FloorTrussDetailType.BottomChordEndDetail: return TrussDetailType.FloorBottomChordEnd;
                    case FloorTrussDetailType.TopChordIntermediateDetail: return TrussDetailType.FloorTopChordIntermediate;
                    case FloorTrussDetailType.BottomChordIntermediateDetail: return TrussDetailType.FloorBottomChordIntermediate;
                    case FloorTrussDetailType.CantileverEndDetail: return TrussDetailType.FloorCantileverEnd;
                    case FloorTrussDetailType.StrongbackDetail: return TrussDetailType.FloorStrongback;
                    case FloorTrussDetailType.ChaseDetail: return TrussDetailType.FloorChase;
                    case FloorTrussDetailType.FlushEndDetail:
                    case FloorTrussDetailType.BlockingFlushEndDetail: return TrussDetailType.FloorFlushEnd;
                    case FloorTrussDetailType.TopKeyDetail: return TrussDetailType.FloorTopKey;
                    case FloorTrussDetailType.BottomKeyDetail: return TrussDetailType.FloorBottomKey;
                    case FloorTrussDetailType.TopChordStepDetail: return TrussDetailType.FloorTopChordStep;
                    case FloorTrussDetailType.WebbingDetail: return TrussDetailType.FloorWebbingDetail;
                    case FloorTrussDetailType.BlockBearingEndDetail: return TrussDetailType.FloorBlockBearingEnd;
                    case FloorTrussDetailType.BottomChordBearingEndDetail: return TrussDetailType.FloorBottomChordBearingEnd;
                    default: return TrussDetailType.Undefined;
                }
            }
        }

        /// <summary>
        /// The detail's settings as the data of its kind, made on each read.
        /// </summary>
        ITrussDetailDataProvider ITrussDetail.DetailDataProvider
        {
            get { return new TrussDetailDataProvider(((ITrussDetail)this).DetailType, Properties as ITrussDetailData); }
        }

        /// <summary>
        /// The place in suite units; <see cref="Location"/> stays in internal units.
        /// </summary>
        LormeNix.Geometry.Point2D ITrussDetail.Location
        {
            get { return new LormeNix.Geometry.Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(Location.X), UnitsFactory.DefaultInstance.DistanceToSuite(Location.Y)); }
        }

        float ITrussDetail.DetailWidth
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(Width); }
        }

        Guid ITrussDetail.DetailID
        {
            get { return ID; }
        }

        #endregion
    }

    /// <summary>
    /// One half of a key between two floor trusses (the top or the bottom key detail), with the
    /// key's settings and the other truss's half.
    /// </summary>
    [Serializable]
    public partial class KeyFloorTrussDetail : FloorTrussDetail, IKeyDetail
    {
        public KeyFloorTrussDetail(FloorTrussDetailType detailType)
            : base(detailType)
        {
        }

        public new KeyDetailProperties Properties
        {
            get { return base.Properties as KeyDetailProperties; }
            set { base.Properties = value; }
        }

        public IKeyDetail CorrespondingKeyDetail { get; set; }

        protected override FloorTrussDetail NewDetail()
        {
            return new KeyFloorTrussDetail(DetailType) { CorrespondingKeyDetail = CorrespondingKeyDetail };
        }
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// Trims a truss's end back to a cutting line after its key details change: the structural
    /// whose end is cut, which end, and the cut.
    /// </summary>
    public interface IRecutHelper
    {
        IStructural RelatedStructural { get; }

        int CutThisEnd { get; }

        void RecutEnds(IFloorTruss floorTruss, LineSeg ls);
    }

    /// <summary>
    /// Builds the key details of the trusses a change touches, and hands on the end that a key
    /// leaves to be recut.
    /// </summary>
    internal interface IKeyDetailHelper
    {
        IRecutHelper RecutEndsTo { get; set; }
    }
}
