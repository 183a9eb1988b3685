/*
 * Collects the parts of a truss: pitches, trimmable members, variables, members, plates,
 * fastenings, external connections, splices, repair parts, gussets, front and back sheathing, and
 * hinge details. It has no logic. The full constructor copies each argument into the matching
 * property, and the parameterless one leaves every property null.
 */
#region Using Directives

using System.Collections.Generic;
using System.ComponentModel;


#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Container for TrussParts class
    /// </summary>
    public sealed class TrussParts
    {
        #region Properties

        /// <summary>
        /// Stored independently of Variables: nothing here ties this index to that list, so it may
        /// be null or outside the list's range.
        /// </summary>
        public int? Last_Basics_Variable_Index { get; set; }
        public double? LeftTopPitch { get; set; }
        public double? RightTopPitch { get; set; }
        public double? LeftBottomPitch { get; set; }
        public double? RightBottomPitch { get; set; }
        /// <summary>
        /// Only references are stored. If these members also appear in Members, the same objects
        /// are shared rather than duplicated.
        /// </summary>
        public Member LeftTrimmableMember { get; set; }
        public Member RightTrimmableMember { get; set; }
        public List<Variable> Variables { get; set; }
        public List<Member> Members { get; set; }
        public List<PlatePart> Plates { get; set; }
        public FasteningParts Fastenings { get; set; }
        public HangerPartList ExternalConnections { get; set; }
        public List<SpliceInfo> Splices { get; set; }
        public RepairPartList RepairParts { get; set; }
        public List<GussetPart> Gussets { get; set; }
        /// <summary>
        /// Front and back sheathing share one type but are separate properties, so either side can
        /// be null while the other is set.
        /// </summary>
        public Sheathing FrontSheathing { get; set; }
        public Sheathing BackSheathing { get; set; }
        public HingeDetailInfo HingeDetails { get; set; }

        #endregion Properties

        #region Constructors

        public TrussParts() { }

        /// <summary>
        /// Parameter order matches the property order above. Arguments are stored as given, with no
        /// validation.
        /// </summary>
        public TrussParts(
            int? last_Basics_Variable_Index,
            double? leftTopPitch,
            double? rightTopPitch,
            double? leftBottomPitch,
            double? rightBottomPitch,
            Member leftTrimmableMember,
            Member rightTrimmableMember,
            List<Variable> variables,
            List<Member> members,
            List<PlatePart> plates,
            FasteningParts fastenings,
            HangerPartList externalConnections,
            List<SpliceInfo> splices,
            RepairPartList repairParts,
            List<GussetPart> gussets,
            Sheathing frontSheathing,
            Sheathing backSheathing,
            HingeDetailInfo hingeDetails
            )
        {
            Last_Basics_Variable_Index = last_Basics_Variable_Index;
            LeftTopPitch = leftTopPitch;
            RightTopPitch = rightTopPitch;
            LeftBottomPitch = leftBottomPitch;
            RightBottomPitch = rightBottomPitch;
            LeftTrimmableMember = leftTrimmableMember;
            RightTrimmableMember = rightTrimmableMember;
            Variables = variables;
            Members = members;
            Plates = plates;
            Fastenings = fastenings;
            ExternalConnections = externalConnections;
            Splices = splices;
            RepairParts = repairParts;
            Gussets = gussets;
            FrontSheathing = frontSheathing;
            BackSheathing = backSheathing;
            HingeDetails = hingeDetails;

        }

        #endregion Constructors
    }
}
