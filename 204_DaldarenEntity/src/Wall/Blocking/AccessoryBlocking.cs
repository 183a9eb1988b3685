using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity.Wall.Blocking
{
    /// <summary>
    /// A row of blocking that the user places in a wall along a reference segment (elevation
    /// coordinates, X along the wall). The row keeps its own settings and fills the wall regions it
    /// crosses with blocks when fabricated; AutomaticBlocking is the row the wall maintains itself.
    /// Written from its callers (the blocking row factory, the automatic row, the wall's merge,
    /// fabrication, nailing and interference code).
    /// </summary>
    [Serializable]
    public class AccessoryBlocking : WoodWallComponentEntity, IBlockingRow
    {
        private IBlockingProperties properties;

        private LineSeg referenceSegment;

        private ProductSpecificationCollection perBlockSupportedUDM;

        private bool blockHeightsAlternate;

        /// <summary>
        /// The wall works the offsets out again each time it lays out its rows.
        /// </summary>
        [NonSerialized]
        private float indicatorOffset;

        public AccessoryBlocking()
        {
        }

        public AccessoryBlocking(LineSeg seg, IBlockingProperties props)
        {
            referenceSegment = seg == null ? null : new LineSeg(seg);
            properties = props;
        }

        protected AccessoryBlocking(AccessoryBlocking blockingToCopy)
            : base(blockingToCopy)
        {
            properties = blockingToCopy.properties;
            referenceSegment = blockingToCopy.referenceSegment == null ? null : new LineSeg(blockingToCopy.referenceSegment);
            perBlockSupportedUDM = blockingToCopy.perBlockSupportedUDM == null ? null : ProductSpecificationCollection.New(blockingToCopy.perBlockSupportedUDM);
            blockHeightsAlternate = blockingToCopy.blockHeightsAlternate;
            indicatorOffset = blockingToCopy.indicatorOffset;
        }

        protected AccessoryBlocking(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #region IBlockingRow

        public new IBlockingProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// A row the user placed; the automatic row overrides it.
        /// </summary>
        public virtual bool SystemGenerated
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the blocks step up and down along the row.
        /// </summary>
        public virtual bool BlockHeightsAlternate
        {
            get { return blockHeightsAlternate; }
            set { blockHeightsAlternate = value; }
        }

        public LineSeg ReferenceSegment
        {
            get { return referenceSegment; }
            set { referenceSegment = value; }
        }

        /// <summary>
        /// Where the row starts along the wall (its leftmost X).
        /// </summary>
        public float Start
        {
            get { return Math.Min(referenceSegment[0].X, referenceSegment[1].X); }
        }

        /// <summary>
        /// Where the row ends along the wall (its rightmost X).
        /// </summary>
        public float End
        {
            get { return Math.Max(referenceSegment[0].X, referenceSegment[1].X); }
        }

        public ProductSpecificationCollection PerBlockSupportedUDM
        {
            get { return perBlockSupportedUDM; }
            set { perBlockSupportedUDM = value; }
        }

        /// <summary>
        /// Whether the row begins at the wall's start.
        /// </summary>
        public bool FromWallStart
        {
            get { return Start <= Units.ToleranceDistance; }
        }

        /// <summary>
        /// Whether the row runs to the wall's end.
        /// </summary>
        public bool FromWallEnd
        {
            get { return parentWall != null && End >= parentWall.RefSegment.Length() - Units.ToleranceDistance; }
        }

        public float IndicatorOffset
        {
            get { return indicatorOffset; }
            set { indicatorOffset = value; }
        }

        /// <summary>
        /// Takes one block out of the row; the row then counts as edited by the user, so the wall
        /// does not lay its blocks out again.
        /// </summary>
        public bool DeleteBlock(IWoodWallMember block)
        {
            IEntity entity = block as IEntity;
            if (entity == null || !InternalEntities.Contains(entity))
            {
                return false;
            }
            RemoveEntity(entity);
            UserModified = true;
            return true;
        }

        /// <summary>
        /// The top and bottom of the row where it crosses the offset along the wall: the reference
        /// line is the row's bottom, centre or top, as its settings say.
        /// </summary>
        public bool GetHeightsAtOffset(float offset, out float top, out float bottom)
        {
            top = 0f;
            bottom = 0f;
            if (referenceSegment == null || offset < Start - Units.ToleranceDistance || offset > End + Units.ToleranceDistance)
            {
                return false;
            }

            float y;
            if (Math.Abs(referenceSegment[1].X - referenceSegment[0].X) < Units.ToleranceDistance)
            {
                y = Math.Max(referenceSegment[0].Y, referenceSegment[1].Y);
            }
            else
            {
                float t = (offset - referenceSegment[0].X) / (referenceSegment[1].X - referenceSegment[0].X);
                y = referenceSegment[0].Y + t * (referenceSegment[1].Y - referenceSegment[0].Y);
            }

            float width = properties.BlockingMaterialSelector.SelectedInstanceMaterial.ActualWidth;
            switch (properties.ReferenceSide)
            {
                case BlockingJustification.Bottom:
                    bottom = y;
                    break;
                case BlockingJustification.Middle:
                    bottom = y - width / 2f;
                    break;
                default:
                    bottom = y - width;
                    break;
            }
            top = bottom + width;
            return true;
        }

        /// <summary>
        /// Takes in a row of the same kind and settings on the same line that overlaps or touches
        /// this one: this row then runs over both. False (and nothing changes) otherwise.
        /// </summary>
        public bool MergedWith(AccessoryBlocking other)
        {
            if (other == null || other == this || other.GetType() != GetType() || referenceSegment == null || other.referenceSegment == null)
            {
                return false;
            }
            if (properties.FaceIsPrimary != other.properties.FaceIsPrimary
                || Math.Abs(properties.Height - other.properties.Height) > Units.ToleranceDistance
                || !Equals(properties.BlockingMaterialSelector.SelectedInstanceMaterial, other.properties.BlockingMaterialSelector.SelectedInstanceMaterial))
            {
                return false;
            }

            LineEq line = new LineEq(referenceSegment);
            if (!line.IsPointOn(other.referenceSegment[0], Units.ToleranceDistance) || !line.IsPointOn(other.referenceSegment[1], Units.ToleranceDistance))
            {
                return false;
            }
            if (other.Start > End + Units.ToleranceDistance || other.End < Start - Units.ToleranceDistance)
            {
                return false;
            }

            FPoint left = LeftPoint(referenceSegment).X <= LeftPoint(other.referenceSegment).X ? LeftPoint(referenceSegment) : LeftPoint(other.referenceSegment);
            FPoint right = RightPoint(referenceSegment).X >= RightPoint(other.referenceSegment).X ? RightPoint(referenceSegment) : RightPoint(other.referenceSegment);
            referenceSegment = new LineSeg(new FPoint(left), new FPoint(right));
            return true;
        }

        #endregion

        #region WoodWallComponentEntity

        public override string EntityName
        {
            get { return EntityTypeName; }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.ManualBlocking_TypeName); }
        }

        public override WoodWallComponent ComponentTypeName
        {
            get { return WoodWallComponent.AccessoryBlocking; }
        }

        /// <summary>
        /// Blocking must come before any intersecting wall.
        /// </summary>
        public override int SortValue
        {
            get { return 2200; }
        }

        public override bool CanBeBroken
        {
            get { return true; }
        }

        public override bool CanBeAutoBroken
        {
            get { return true; }
        }

        public override bool BuildOnPrimary
        {
            get { return properties.FaceIsPrimary; }
            // The face is decided by the settings alone.
            set
            {
            }
        }

        public override DisplayPropertiesBase ComponentDisplayProperties
        {
            get { return properties.CreateDisplayProps(parentWall.Thickness) as DisplayPropertiesBase; }
            set
            {
                if (value is IDisplayBlockingProperties)
                {
                    properties = (value as IDisplayBlockingProperties).Properties;
                }
            }
        }

        /// <summary>
        /// Lays the row's blocks out again across the regions it may use.
        /// </summary>
        public override void Fabricate()
        {
            ClearMembers(true);
            if (referenceSegment != null && properties != null)
            {
                BlockFabricator.CreateBlocks(AvailableRegions, this, referenceSegment, properties, BlockHeightsAlternate);
            }
        }

        /// <summary>
        /// The row's own material is replaced for the blocking member types.
        /// </summary>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
            if (properties != null &&
                (memberType == MemberType.Blocking ||
                 memberType == MemberType.BlockingExtra ||
                 memberType == MemberType.SecondaryBlocking ||
                 memberType == MemberType.StickFramingBlocking))
            {
                properties = new AccessoryBlockingProperties(properties,
                    NonDesignMaterialSelection.NewInstance(properties.BlockingMaterialSelector, replacementMaterial.SelectedInstanceMaterial));
            }
        }

        protected override Daldaren.Shared.Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
        {
            return properties.BlockingMaterialSelector.SelectedMaterialIsFlat ? DrawingMaskCache.FlatAccessoryBlocking(loadBearing, fieldFramed) : DrawingMaskCache.EdgeAccessoryBlocking(loadBearing, fieldFramed);
        }

        public override IEntity CreateCopy()
        {
            return new AccessoryBlocking(this);
        }

        public override IModify Copy()
        {
            return CreateCopy() as IModify;
        }

        public override bool Cut()
        {
            return RemoveFromParentContainer();
        }

        /// <summary>
        /// Moves the row's line; the wall lays its blocks out again.
        /// </summary>
        public override bool GeometricTransform(ITransform transform)
        {
            if (referenceSegment == null)
            {
                return false;
            }
            referenceSegment = new LineSeg(transform.TransformPoint(referenceSegment[0]), transform.TransformPoint(referenceSegment[1]));
            return true;
        }

        /// <summary>
        /// Moves the row's line with its blocks into another wall's coordinates (mirrored first
        /// when the wall is reversed).
        /// </summary>
        public override void TranslatePositionIntoNewWall(float distance, bool reversed)
        {
            base.TranslatePositionIntoNewWall(distance, reversed);
            if (referenceSegment != null)
            {
                referenceSegment = new LineSeg(
                    new FPoint((reversed ? -referenceSegment[0].X : referenceSegment[0].X) + distance, referenceSegment[0].Y),
                    new FPoint((reversed ? -referenceSegment[1].X : referenceSegment[1].X) + distance, referenceSegment[1].Y));
            }
        }

        #endregion

        #region IDistributableOnWoodWallBreak

        /// <summary>
        /// A row past the break goes to the new wall; a row across it is cut there, and its part
        /// past the break becomes a row of the new wall.
        /// </summary>
        public virtual bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            float breakX = -breakData.offsetAdjustment;
            if (referenceSegment == null || End <= breakX + Units.ToleranceDistance)
            {
                return true;
            }
            if (Start >= breakX - Units.ToleranceDistance)
            {
                breakData.EntitiesToMove.Add(this);
                TranslatePositionIntoNewWall(breakData.offsetAdjustment, false);
                return true;
            }

            FPoint left = LeftPoint(referenceSegment);
            FPoint right = RightPoint(referenceSegment);
            LineEq line = new LineEq(referenceSegment);
            FPoint cut = line.Intersect(new LineEq(new FPoint(breakX, 0f), new FPoint(breakX, 1f)));

            AccessoryBlocking newRow = CreateCopy() as AccessoryBlocking;
            newRow.ClearMembers(true);
            newRow.referenceSegment = Shifted(new LineSeg(new FPoint(cut), new FPoint(right)), -breakX);
            referenceSegment = new LineSeg(new FPoint(left), new FPoint(cut));
            destination.AddEntity(newRow);
            return true;
        }

        #endregion

        #region ILinearModify

        LineSeg ILinearModify.LinearSegment
        {
            get { return referenceSegment; }
        }

        /// <summary>
        /// The lines of the row's top and bottom.
        /// </summary>
        bool ILinearModify.GetSideLines(out LineEq side1, out LineEq side2)
        {
            side1 = new LineEq();
            side2 = new LineEq();
            float top, bottom;
            if (referenceSegment == null || !GetHeightsAtOffset(Start, out top, out bottom))
            {
                return false;
            }
            LineEq line = new LineEq(LeftPoint(referenceSegment), RightPoint(referenceSegment));
            float y = line.Intersect(new LineEq(new FPoint(Start, 0f), new FPoint(Start, 1f))).Y;
            side1 = line.ParallelDis(top - y);
            side2 = line.ParallelDis(bottom - y);
            return true;
        }

        /// <summary>
        /// Lengthens (or, for a negative distance, shortens) the row at the picked end.
        /// </summary>
        bool ILinearModify.ExtendByLength(HitTestDetail detail, float distance)
        {
            if (referenceSegment == null)
            {
                return false;
            }
            int end = NearerEnd(detail.ClosestSelectedPoint);
            FPoint other = referenceSegment[1 - end];
            float length = referenceSegment.Length();
            if (length + distance <= Units.ToleranceDistance)
            {
                return false;
            }
            FPoint moved = new FPoint(other.X + (referenceSegment[end].X - other.X) * (length + distance) / length,
                other.Y + (referenceSegment[end].Y - other.Y) * (length + distance) / length);
            SetEnd(end, moved);
            return true;
        }

        /// <summary>
        /// Runs the picked end to the picked line.
        /// </summary>
        bool ILinearModify.ExtendToLine(HitTestDetail detail, HitTestDetail detailToExtendTo)
        {
            if (referenceSegment == null || detailToExtendTo.ClosestSelectedSegment == null)
            {
                return false;
            }
            FPoint point;
            if (!new LineEq(referenceSegment).Intersect(new LineEq(detailToExtendTo.ClosestSelectedSegment), out point))
            {
                return false;
            }
            int end = NearerEnd(detail.ClosestSelectedPoint);
            if (point.Distance(referenceSegment[1 - end]) <= Units.ToleranceDistance)
            {
                return false;
            }
            SetEnd(end, point);
            return true;
        }

        /// <summary>
        /// Runs each end to the nearer of the two picked lines.
        /// </summary>
        bool ILinearModify.ExtendToTwoLines(HitTestDetail detail, HitTestDetail detailToExtendTo1, HitTestDetail detailToExtendTo2)
        {
            if (referenceSegment == null || detailToExtendTo1.ClosestSelectedSegment == null || detailToExtendTo2.ClosestSelectedSegment == null)
            {
                return false;
            }
            LineEq line = new LineEq(referenceSegment);
            FPoint point1, point2;
            if (!line.Intersect(new LineEq(detailToExtendTo1.ClosestSelectedSegment), out point1) ||
                !line.Intersect(new LineEq(detailToExtendTo2.ClosestSelectedSegment), out point2) ||
                point1.Distance(point2) <= Units.ToleranceDistance)
            {
                return false;
            }
            bool firstToStart = point1.Distance(referenceSegment[0]) <= point2.Distance(referenceSegment[0]);
            referenceSegment = firstToStart ? new LineSeg(point1, point2) : new LineSeg(point2, point1);
            return true;
        }

        /// <summary>
        /// Moves the picked end.
        /// </summary>
        bool ILinearModify.MovePoint(HitTestDetail detail, ITransform transform)
        {
            if (referenceSegment == null)
            {
                return false;
            }
            int end = NearerEnd(detail.ClosestSelectedPoint);
            FPoint moved = transform.TransformPoint(referenceSegment[end]);
            if (moved.Distance(referenceSegment[1 - end]) <= Units.ToleranceDistance)
            {
                return false;
            }
            SetEnd(end, moved);
            return true;
        }

        /// <summary>
        /// Cuts the row in two at the distance from the picked end; the second part becomes a new
        /// row of the wall.
        /// </summary>
        bool ILinearModify.Split(HitTestDetail detail, float distance)
        {
            if (referenceSegment == null || parentWall == null)
            {
                return false;
            }
            float length = referenceSegment.Length();
            if (distance <= Units.ToleranceDistance || distance >= length - Units.ToleranceDistance)
            {
                return false;
            }
            int end = NearerEnd(detail.ClosestSelectedPoint);
            FPoint from = referenceSegment[end];
            FPoint to = referenceSegment[1 - end];
            FPoint cut = new FPoint(from.X + (to.X - from.X) * distance / length, from.Y + (to.Y - from.Y) * distance / length);
            return SplitAt(new[] { cut });
        }

        /// <summary>
        /// Cuts the row into the number of equal rows.
        /// </summary>
        bool ILinearModify.SplitEqually(int numSegs)
        {
            if (referenceSegment == null || parentWall == null || numSegs < 2)
            {
                return false;
            }
            FPoint from = referenceSegment[0];
            FPoint to = referenceSegment[1];
            FPoint[] cuts = new FPoint[numSegs - 1];
            for (int i = 1; i < numSegs; i++)
            {
                cuts[i - 1] = new FPoint(from.X + (to.X - from.X) * i / numSegs, from.Y + (to.Y - from.Y) * i / numSegs);
            }
            return SplitAt(cuts);
        }

        /// <summary>
        /// A row has one line and no edges to switch.
        /// </summary>
        bool ILinearModify.SwitchEdges()
        {
            return false;
        }

        bool ILinearModify.FlipSecondaryEdge()
        {
            return false;
        }

        #endregion

        #region ISelectableEnd

        FPoint ISelectableEnd.EndPoint(HitTestDetail detail)
        {
            return referenceSegment == null ? null : referenceSegment[NearerEnd(detail.ClosestSelectedPoint)];
        }

        #endregion

        #region Helpers

        private int NearerEnd(FPoint point)
        {
            if (point == null)
            {
                return 1;
            }
            return point.Distance(referenceSegment[0]) < point.Distance(referenceSegment[1]) ? 0 : 1;
        }

        private void SetEnd(int end, FPoint point)
        {
            referenceSegment = end == 0 ? new LineSeg(new FPoint(point), new FPoint(referenceSegment[1])) : new LineSeg(new FPoint(referenceSegment[0]), new FPoint(point));
        }

        /// <summary>
        /// This row keeps the part up to the first cut; each further part becomes a new row of the
        /// wall, with its own copy of the settings.
        /// </summary>
        private bool SplitAt(FPoint[] cuts)
        {
            FPoint start = referenceSegment[0];
            FPoint last = referenceSegment[1];
            FPoint previous = cuts[0];
            referenceSegment = new LineSeg(new FPoint(start), new FPoint(previous));
            for (int i = 1; i <= cuts.Length; i++)
            {
                FPoint next = i < cuts.Length ? cuts[i] : last;
                AccessoryBlocking part = CreateCopy() as AccessoryBlocking;
                part.ClearMembers(true);
                part.referenceSegment = new LineSeg(new FPoint(previous), new FPoint(next));
                parentWall.AddEntity(part);
                previous = next;
            }
            return true;
        }

        private static FPoint LeftPoint(LineSeg seg)
        {
            return seg[0].X <= seg[1].X ? seg[0] : seg[1];
        }

        private static FPoint RightPoint(LineSeg seg)
        {
            return seg[0].X <= seg[1].X ? seg[1] : seg[0];
        }

        private static LineSeg Shifted(LineSeg seg, float dx)
        {
            return new LineSeg(new FPoint(seg[0].X + dx, seg[0].Y), new FPoint(seg[1].X + dx, seg[1].Y));
        }

        #endregion
    }
}
