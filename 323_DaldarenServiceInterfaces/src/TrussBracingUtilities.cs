using Daldaren.LocalizedStrings;
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Utility class for handling truss bracing operations with predefined mappings for various bracing configurations.
    /// </summary>
    public static class TrussBracingUtilities
    {
        /// <summary>
        /// Dictionary that maps bracing codes to their corresponding descriptions.
        /// </summary>
        private static Dictionary<string, string> _bracingDescriptionMap;

        /// <summary>
        /// Gets the dictionary that maps bracing codes to their corresponding descriptions.
        /// </summary>
        private static Dictionary<string, string> BracingDescriptionMap
        {
            get
            {
                // The map is built on first use, so the localized text comes from whatever culture
                // is active at that first call and is never rebuilt afterwards. This lazy check is
                // not locked, so two threads arriving together may each build a map.
                if (_bracingDescriptionMap == null)
                {
                    InitializeBracingDescriptionMap();
                }
                return _bracingDescriptionMap;
            }
        }

        /// <summary>
        /// Initializes the dictionary that maps bracing codes to their corresponding descriptions if it is not already initialized.
        /// </summary>
        private static void InitializeBracingDescriptionMap()
        {
            var map = new Dictionary<string, string>();
            // Keys must match the codes produced by GetBracingCode. "TS" and "IS" differ only by
            // prefix and share one localized word.
            map.Add("TS", "T-" + Strings.Text(Strings.ID.Strings_17387));
            map.Add("IS", "I-" + Strings.Text(Strings.ID.Strings_17387));
            // Only member counts 1 and 2 have an eliminator entry, and counts 1 to 3 have a
            // lateral entry. Any other count yields a code with no description.
            map.Add("E1", Strings.Text(Strings.ID.Strings_17242) + " " + Strings.Text(Strings.ID.Strings_17385));
            map.Add("E2", Strings.Text(Strings.ID.Strings_17243) + " " + Strings.Text(Strings.ID.Strings_17385));
            map.Add("L1", Strings.Text(Strings.ID.Strings_17242) + " " + Strings.Text(Strings.ID.Strings_17386));
            map.Add("L2", Strings.Text(Strings.ID.Strings_17243) + " " + Strings.Text(Strings.ID.Strings_17386));
            map.Add("L3", Strings.Text(Strings.ID.Strings_17244) + " " + Strings.Text(Strings.ID.Strings_17386));
            System.Threading.Volatile.Write(ref _bracingDescriptionMap, map);
        }

        /// <summary>
        /// Generates the bracing code for a given truss bracing type and number of members.
        /// </summary>
        /// <param name="bracingType">The type of truss bracing.</param>
        /// <param name="numberOfMembers">The number of members involved in bracing.</param>
        /// <returns>The bracing code for the specified type and number of members.</returns>
        public static string GetBracingCode(TrussBracingType bracingType, int numberOfMembers)
        {
            // Codes are the type letter followed by the member count, for example Eliminator with
            // 2 members gives "E2". Unknown types get a "U" prefix, which the map never contains.
            switch (bracingType)
            {
                case TrussBracingType.Eliminator:
                    return string.Format("E{0}", numberOfMembers);
                case TrussBracingType.T_I_Brace:
                    // Any count other than 1, including 0 or a negative number, is treated as
                    // "IS".
                    return numberOfMembers == 1 ? "TS" : "IS";
                case TrussBracingType.LateralBrace:
                    return string.Format("L{0}", numberOfMembers);
                default:
                    return string.Format("U{0}", numberOfMembers);
            }
        }

        /// <summary>
        /// Gets the description of the bracing corresponding to the given bracing type and number of members.
        /// </summary>
        /// <param name="bracingType">The type of truss bracing.</param>
        /// <param name="numberOfMembers">The number of members involved in bracing.</param>
        /// <returns>The description of the bracing corresponding to the specified bracing type and number of members.</returns>
        public static string GetBracingDescription(TrussBracingType bracingType, int numberOfMembers)
        {
            return GetBracingDescription(GetBracingCode(bracingType, numberOfMembers));
        }

        /// <summary>
        /// Gets the description of the bracing corresponding to the given bracing code.
        /// </summary>
        /// <param name="bracingCode">The bracing code.</param>
        /// <returns>The description of the bracing corresponding to the specified bracing code.</returns>
        public static string GetBracingDescription(string bracingCode)
        {
            string description;
            // A null code makes TryGetValue throw, because Dictionary does not accept null keys.
            if (BracingDescriptionMap.TryGetValue(bracingCode, out description))
            {
                return description;
            }
            // Callers cannot tell an unknown code from a blank description, since both come back
            // as an empty string.
            return string.Empty; // Return an empty string if the bracing code is not found in the map
        }
    }
}
