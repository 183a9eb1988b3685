using System.Collections.Generic;

namespace Daldaren.Member
{
    /// <summary>
    /// Sorts the wall member types and names them. Written from its callers (part 194's
    /// CommonWallUtilities, part 204's estimation): the members of an opening's subassembly, the
    /// wall's standard members and the special ones the framer adds.
    /// </summary>
    public static class WallMemberTypeUtilities
    {
        // The members an opening's subassembly frames around the opening.
        private static readonly HashSet<MemberType> SubassemblyTypes = new HashSet<MemberType>
        {
            MemberType.King, MemberType.King_Flattened, MemberType.Trim, MemberType.VJack, MemberType.HJack,
            MemberType.BJack, MemberType.Header, MemberType.Header_Built_Up, MemberType.Header_Sloped,
            MemberType.Sill, MemberType.LBrace
        };

        // A built-up header is input as one member and framed as its plies.
        private static readonly HashSet<MemberType> SubassemblyGroupTypes = new HashSet<MemberType>
        {
            MemberType.Header_Built_Up
        };

        // The wall's own members, outside any subassembly.
        private static readonly HashSet<MemberType> WallTypes = new HashSet<MemberType>
        {
            MemberType.TopPlate, MemberType.VTplate, MemberType.BottomPlate, MemberType.VBplate,
            MemberType.Stud, MemberType.Nog
        };

        // Members the framer adds in special cases (fillers, flattened blocks).
        private static readonly HashSet<MemberType> SpecialTypes = new HashSet<MemberType>
        {
            MemberType.Filler_Bottom_Nailer, MemberType.Block_Flattened
        };

        private static readonly Dictionary<MemberType, string> DisplayNames = new Dictionary<MemberType, string>();

        /// <summary>
        /// A subassembly member; on input a group type (a built-up header) counts as one member,
        /// after framing only its plies do.
        /// </summary>
        public static bool IsSubassemblyMemberType(MemberType t, bool onInput)
        {
            return SubassemblyTypes.Contains(t) && (onInput || !SubassemblyGroupTypes.Contains(t));
        }

        public static bool IsSubassemblyMemberGroupType(MemberType t)
        {
            return SubassemblyGroupTypes.Contains(t);
        }

        /// <summary>
        /// A member every wood wall can hold: the wall's own members and its subassemblies'.
        /// </summary>
        public static bool IsStandardWoodWallMemberType(MemberType t, bool onInput)
        {
            return WallTypes.Contains(t) || IsSubassemblyMemberType(t, onInput);
        }

        public static bool IsSpecialWoodWallMemberType(MemberType t)
        {
            return SpecialTypes.Contains(t);
        }

        public static bool IsWoodWallMemberType(MemberType t)
        {
            return IsStandardWoodWallMemberType(t, true) || IsSpecialWoodWallMemberType(t);
        }

        /// <summary>
        /// The type's name as shown: its words apart ("Header Built Up"). Names are cached.
        /// </summary>
        public static string MemberTypeDisplayName(MemberType memberType)
        {
            lock (DisplayNames)
            {
                if (!DisplayNames.TryGetValue(memberType, out string name))
                {
                    name = memberType.ToString().Replace('_', ' ');
                    DisplayNames[memberType] = name;
                }

                return name;
            }
        }

        /// <summary>
        /// A name no other type shows: the display names are built from the type names, which
        /// differ.
        /// </summary>
        public static string MemberTypeDisplayNameUnique(MemberType memberType)
        {
            return MemberTypeDisplayName(memberType);
        }

        public static void ResetMemberTypeDisplayNameCache()
        {
            lock (DisplayNames)
            {
                DisplayNames.Clear();
            }
        }
    }
}
