// The floor truss's option state, drawing block and entity type, which no file of the part holds:
// written from the contracts its class names (parts 323 and 273) and as part 202's roof truss
// writes its own.
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DWG;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Units = Daldaren.Shared.Units;

namespace Daldaren.Entity
{
    /// <summary>
    /// The state of a floor truss that an option replace saves and restores.
    /// </summary>
    [Serializable]
    internal class FloorTrussOptionReplaceState : OptionReplaceState
    {
        /// <summary>
        /// The ids of the values the state holds.
        /// </summary>
        public enum Index
        {
            MemberInfo,
            Properties,
            TrussDetails
        }

        public FloorTrussOptionReplaceState(IOptionReplace truss)
            : base(truss)
        {
        }
    }

    internal partial class FloorTruss
    {
        private bool wasRelabeled;

        public string ChangedInOption { get; set; }

        public OptionChangeType ChangeTypeInOption { get; set; }

        /// <summary>
        /// The truss's reference segment and cuts, its settings and its details, copied so that
        /// later edits leave the saved state as it was.
        /// </summary>
        public IOptionReplaceState GetEntityState()
        {
            var state = new FloorTrussOptionReplaceState(this);
            state.Add(new OptionReplaceData<OrientedMemberInfo>((int)FloorTrussOptionReplaceState.Index.MemberInfo, new OrientedMemberInfo(MemberInfo), false));
            state.Add(new OptionReplaceData<FloorTrussProperties>((int)FloorTrussOptionReplaceState.Index.Properties, new FloorTrussProperties(Properties), false));
            state.Add(new OptionReplaceData<List<IFloorTrussDetail>>((int)FloorTrussOptionReplaceState.Index.TrussDetails,
                TrussDetails.OfType<FloorTrussDetail>().Select(d => (IFloorTrussDetail)d.CreateCopy()).ToList(), false));
            return state;
        }

        /// <summary>
        /// Puts back what the state holds; a value it lacks stays as it is.
        /// </summary>
        public void RestoreState(IOptionReplaceState previousState)
        {
            IOptionReplaceData memberInfo = previousState[(int)FloorTrussOptionReplaceState.Index.MemberInfo];
            if (memberInfo != null)
            {
                MemberInfo = new OrientedMemberInfo((OrientedMemberInfo)memberInfo.GetValue());
            }

            IOptionReplaceData properties = previousState[(int)FloorTrussOptionReplaceState.Index.Properties];
            if (properties != null)
            {
                Properties = new FloorTrussProperties((FloorTrussProperties)properties.GetValue());
            }

            IOptionReplaceData details = previousState[(int)FloorTrussOptionReplaceState.Index.TrussDetails];
            if (details != null)
            {
                TrussDetails = ((List<IFloorTrussDetail>)details.GetValue()).OfType<FloorTrussDetail>().Select(d => (IFloorTrussDetail)d.CreateCopy()).ToList();
            }

            Parent?.EntityChanged(this, Daldaren.Shared.EntityChangeType.NeedsRegenerated);
        }

        public bool WasRelabeled
        {
            get { return wasRelabeled; }
            set { wasRelabeled = value; }
        }

        /// <summary>
        /// A relabel never replaces the truss's label.
        /// </summary>
        public bool KeepLabelOnRelabel
        {
            get { return true; }
        }

        /// <summary>
        /// The truss's block sits at its start, at its top, turned by its reference segment's angle,
        /// so equivalent trusses at other places and angles share one block.
        /// </summary>
        public BlockTransform Transform
        {
            get
            {
                return new BlockTransform
                {
                    TransformOffset = new Point3D(RefSegment.StartPoint, TopHeight),
                    Rotation = RefSegment.FindAngleToHorizontal()
                };
            }
        }

        /// <summary>
        /// Another floor truss of the same span, depth and plies, with details of the same kinds at
        /// the same distances from its start, is drawn by the same block.
        /// </summary>
        public bool IsEquivalent(IDWGBlockConsolidatable otherEntity)
        {
            var other = otherEntity as FloorTruss;
            if (other == null || !Span.IsEqual(other.Span, Units.ToleranceDistance)
                || !Properties.TrussDepth.IsEqual(other.Properties.TrussDepth, Units.ToleranceDistance) || Ply != other.Ply)
            {
                return false;
            }

            List<FloorTrussDetail> mine = DetailsAlong(this), theirs = DetailsAlong(other);
            return mine.Count == theirs.Count
                && mine.Zip(theirs, (a, b) => a.DetailType == b.DetailType
                    && RefSegment.StartPoint.Distance(a.Location).IsEqual(other.RefSegment.StartPoint.Distance(b.Location), Units.ToleranceDistance)).All(same => same);
        }

        private static List<FloorTrussDetail> DetailsAlong(FloorTruss truss)
        {
            FPoint start = truss.RefSegment.StartPoint;
            return truss.TrussDetails.OfType<FloorTrussDetail>().OrderBy(d => start.DistanceSq(d.Location)).ToList();
        }

        /// <summary>
        /// The elevation view shows the floor truss among the trusses.
        /// </summary>
        public ElevationViewAssociatedTypeFlags GetElevationViewTypeFlags()
        {
            return ElevationViewAssociatedTypeFlags.Truss;
        }

        /// <summary>
        /// The truss type the truss is of.
        /// </summary>
        public Guid EntityTypeID
        {
            get { return Properties.EntityTypeID; }
        }

        /// <summary>
        /// A floor truss is used in the floors.
        /// </summary>
        public LormeNix.EntityTypes.EntityTypeUsageCategory ApplicationUsageCategory
        {
            get { return LormeNix.EntityTypes.EntityTypeUsageCategory.Floor; }
        }

        public LormeNix.EntityTypes.EntityTypeResults EntityTypeEvaluationResults
        {
            get { return Properties.TypeDescription.EntityTypeEvaluationResults; }
        }

        public bool IsEntityTypeUserModified
        {
            get { return Properties.IsTrussTypeUserModified; }
            set { Properties.IsTrussTypeUserModified = value; }
        }

        /// <summary>
        /// The truss takes the type evaluated for it (its id and name) and keeps the results it came from.
        /// </summary>
        public void UpdateEntityType(Guid newTypeID, LormeNix.EntityTypes.EntityTypeResults results)
        {
            Properties.EntityTypeID = newTypeID;
            Properties.TypeDescription.EntityTypeID = newTypeID;
            Properties.TypeDescription.SavedEntityTypeName = Daldaren.Shared.EntityTypingUtility.GetEntityTypeName(newTypeID);
            Properties.TypeDescription.EntityTypeEvaluationResults = results;
        }

        /// <summary>
        /// The model data of a floor truss is listed under its type's name.
        /// </summary>
        public string ModelDataEntityTypeName
        {
            get { return EntityTypeName; }
        }
    }
}
