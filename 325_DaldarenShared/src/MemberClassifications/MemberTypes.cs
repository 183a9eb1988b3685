using System.Collections.Generic;
using Daldaren.Interfaces.BillOfMaterials;
using Daldaren.Utilities;

// The member type enumerations that the bill of materials lists (CreateAssemblyInfo.cs's
// MemberTypeHelper) beside those the entities classify their members by (MemberClassifications.cs):
// their members named after the material application categories and type categories of the tree.
namespace Daldaren.Shared.MemberClassifications
{
    /// <summary>The member kinds of the ceiling family.</summary>
    public enum CeilingMemberTypes
    {
        Joists,
        Sheathing,
        Insulation
    }

    /// <summary>The member kinds of the ledger family.</summary>
    public enum LedgerMemberTypes
    {
        Ledgers
    }

    /// <summary>The member kinds of the wall family (the wall type categories).</summary>
    public enum WallMemberTypes
    {
        Studs,
        Plates,
        Sills,
        Headers,
        Fillers,
        Blocks
    }

    /// <summary>
    /// The user's own application categories, read at run time (328's
    /// Materials.GetUserDefinedApplicationCategories gives their members).
    /// </summary>
    [System.Serializable]
    public sealed class UserDefinedAppCatTypes : HierarchicalBitfieldEnum<UserDefinedAppCatTypes>
    {
        public UserDefinedAppCatTypes(IEnumerable<BitFieldEnumMember> values)
            : base(values)
        {
        }
    }
}
