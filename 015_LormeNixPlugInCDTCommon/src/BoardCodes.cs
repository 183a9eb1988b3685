using Daldaren.Family;
using LormeNix.PlugIn.PanelUtils;

// The codes the CDT writers compare a board's fields with under the names of the old OCM panel
// parser, which no part holds. Where a name stands for a code the build already gives, it is
// joined to it; the others are documented where they stand.
namespace LormeNix.PlugIn.CDTCommon
{
    /// <summary>Whether a board stands upright in the panel (a board's PartIsVertical: 1 when it does).</summary>
    public enum EnumBoardIsVertical
    {
        eBoardIsVertical_Yes = 1
    }

    /// <summary>How a board lies (a board's PartOrientation): flat-wise is PanelUtils' Orientation.OnFlat.</summary>
    public enum EnumBoardOrientation
    {
        eBoardOrientation_FlatWise = (int)Orientation.OnFlat
    }

    /// <summary>
    /// The family kinds the writers pick boards and subassemblies by: a header board (a board's
    /// FamilyMember, the universal family code BoardObj.GetFamilyMember gives) and a beam pocket
    /// (a subassembly's FamilyMember, the member kind SubAssemblyObj compares it with).
    /// </summary>
    public enum FamilyMemberType
    {
        Header = (int)universalFamilyMember.HeaderBoard,
        Beampocket = (int)Daldaren.Member.MemberType.BeamPocket
    }

    /// <summary>The old OCM panel parser's component families, as the plate nailing reads them.</summary>
    public static class PanelParser
    {
        /// <summary>
        /// The centre members of a subassembly over an opening: with a cripple on their left, on
        /// their right, or with a cripple in their centre. Compared with a board's OCM family
        /// member; no file gives the codes: they are numbered from 1100 on, clear of the member
        /// kinds (Daldaren.Member.MemberType) and of the FamilyMember codes (from 1000). To check.
        /// </summary>
        public enum OCMComponentFamily
        {
            ekOCMCompFamilyCentreMemberCrippleLeft = 1100,
            ekOCMCompFamilyCentreMemberCrippleRight,
            ekOCMCompFamilyCentreMemberWithCrippleCenter
        }
    }
}
