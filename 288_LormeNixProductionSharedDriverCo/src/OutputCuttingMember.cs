/*
 * Carries everything about one piece to be cut as a serializable transfer record: its outline
 * points, cut features, assembly and batch placement, cut counts, station routing, and attached
 * order, member and production records. The copy constructor builds an independent copy by
 * rebuilding each collection and cloning each nested record it can. Clone exposes that copy
 * through IOutputCuttingMember, and OutputCuttingMembersGroup relies on it when it copies its
 * members.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputCuttingMember : IOutputCuttingMember
    {
        public long MemberId { get; set; }

        public string Label { get; set; }

        public IEnumerable<Point2> Points { get; set; }

        public string PieceType { get; set; }

        public IEnumerable<IOutputPieceFeature> Features { get; set; }

        public IEnumerable<Point2> RotatedPoints { get; set; }

        public string AssemblyName { get; set; }

        public int BatchGroupId { get; set; }
        public int BatchGroupSequence { get; set; }

        public int PieceSequence { get; set; }
        public string Crown { get; set; }

        public string NextStation { get; set; }

        public string Destination { get; set; }

        public long ParentItemId { get; set; }

        public double AssemblyPositionAngle { get; set; }

        public int MatchingId { get; set; }

        public double CenterLength { get; set; }

        public int NumberToBeCut { get; set; }

        public int NumberToCutTotal { get; set; }

        public int NumberCutSoFar { get; set; }

        public int Bow { get; set; }

        public string PreassemblyName { get; set; }

        public string DrawingFileName { get; set; }

        public int OrientationOption { get; set; }

        public string AssemblyType { get; set; }

        public string Level { get; set; }

        public string Workstation { get; set; }

        public string Subtype { get; set; }

        public int AssemblyRun { get; set; }

        public int AssemblyPosition { get; set; }

        public int AllowedFlip { get; set; }

        public IOutputOrderRecord OrderRecord { get; set; }

        public IOutputMemberRecord MemberRecord { get; set; }

        public string JobDisplayName { get; set; }

        public IEnumerable<IOutputProductionTracking> ProductionList { get; set; }

        public FittingRequirement AssemblyFitting { get; set; }

        public MemberCutRequirement CutRequirement { get; set; }

        public bool HasCuttingOrientationChangedCrowning { get; set; }
        /// <summary>
        /// Only Features gets an empty list here, so code may add features to a new member straight
        /// away. Points, RotatedPoints and ProductionList start as null, and readers must allow for
        /// that.
        /// </summary>
        public OutputCuttingMember()
        {
            Features = new List<IOutputPieceFeature>();
        }

        /// <summary>
        /// The source must not be null. Plain-value and string members are assigned directly. Each
        /// collection is copied into a new List, and each nested record goes through its own Clone,
        /// so the copy can be edited without changing the source's collections.
        /// </summary>
        public OutputCuttingMember(OutputCuttingMember cuttingMember)
        {
            MemberId = cuttingMember.MemberId;
            Label = cuttingMember.Label;
            // ToList enumerates the source sequence once, when the copy is made, so the copy holds
            // a fixed List rather than a lazy query over the source. A null Points stays null
            // because of the null-conditional operator.
            Points = cuttingMember.Points?.Select(point => new Point2(point)).ToList();
            PieceType = cuttingMember.PieceType;
            // Each feature is copied through IOutputPieceFeature.Clone, so a cut feature comes
            // back as a new OutputCutFeature. Every entry must be non-null, because calling Clone
            // on a null entry throws.
            Features = cuttingMember.Features?.Select(feature => feature.Clone()).ToList();
            RotatedPoints = cuttingMember.RotatedPoints?.Select(rotatedPoint => new Point2(rotatedPoint)).ToList();
            AssemblyName = cuttingMember.AssemblyName;
            BatchGroupId = cuttingMember.BatchGroupId;
            BatchGroupSequence = cuttingMember.BatchGroupSequence;
            PieceSequence = cuttingMember.PieceSequence;
            Crown = cuttingMember.Crown;
            NextStation = cuttingMember.NextStation;
            Destination = cuttingMember.Destination;
            ParentItemId = cuttingMember.ParentItemId;
            AssemblyPositionAngle = cuttingMember.AssemblyPositionAngle;
            MatchingId = cuttingMember.MatchingId;
            CenterLength = cuttingMember.CenterLength;
            NumberToBeCut = cuttingMember.NumberToBeCut;
            NumberToCutTotal = cuttingMember.NumberToCutTotal;
            NumberCutSoFar = cuttingMember.NumberCutSoFar;
            Bow = cuttingMember.Bow;
            PreassemblyName = cuttingMember.PreassemblyName;
            DrawingFileName = cuttingMember.DrawingFileName;
            OrientationOption = cuttingMember.OrientationOption;
            AssemblyType = cuttingMember.AssemblyType;
            Level = cuttingMember.Level;
            Workstation = cuttingMember.Workstation;
            Subtype = cuttingMember.Subtype;
            AssemblyRun = cuttingMember.AssemblyRun;
            AssemblyPosition = cuttingMember.AssemblyPosition;
            AllowedFlip = cuttingMember.AllowedFlip;
            // Both records are cloned through their own Clone methods when present, and a null
            // record is copied as null.
            OrderRecord = cuttingMember.OrderRecord?.Clone();
            MemberRecord = cuttingMember.MemberRecord?.Clone();
            JobDisplayName = cuttingMember.JobDisplayName;
            // Same pattern as Features: every production entry must be non-null, and each is
            // replaced by its own Clone result in a new List.
            ProductionList = cuttingMember.ProductionList?.Select(production => production.Clone()).ToList();
            // These two members are assigned as they are, with no Clone call, unlike the nested
            // records above.
            AssemblyFitting = cuttingMember.AssemblyFitting;
            CutRequirement = cuttingMember.CutRequirement;
            HasCuttingOrientationChangedCrowning = cuttingMember.HasCuttingOrientationChangedCrowning;
        }

        public IOutputCuttingMember Clone()
        {
            return new OutputCuttingMember(this);
        }
    }
}
