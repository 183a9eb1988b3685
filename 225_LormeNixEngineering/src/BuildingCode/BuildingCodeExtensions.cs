/*
 * Maps a building code type to the code family it belongs to, and supplies a display name for a
 * type. Family is a plain switch. Every IBC and IRC edition, their state and regional variants,
 * and both HUD entries map to IBC. The NBCC editions map to NBCC, and the BCA and New Zealand
 * codes map to AP. Name delegates to EnumDataExtractor.
 */
using System;
using LormeNix.Utilities;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// Used to hold extensions to <see cref="BuildingCodeType"/>.
    /// </summary>
    public static class BuildingCodeExtensions
    {
        /// <summary>
        /// The code family for this building code type.
        /// </summary>
        internal static BuildingCodeFamily Family(this BuildingCodeType buildingCodeType)
        {
            // Each type must be listed explicitly, because there is no default branch that picks a
            // family.
            switch (buildingCodeType)
            {
                case BuildingCodeType.IBC2000:
                case BuildingCodeType.IBC2003:
                case BuildingCodeType.IBC2006:
                case BuildingCodeType.IBC2009:
                case BuildingCodeType.IBC2012:
                case BuildingCodeType.IRC2009:
                case BuildingCodeType.IRC2012:
                case BuildingCodeType.IBC2006_WISC:
                case BuildingCodeType.IBC2009_FBC2010:
                case BuildingCodeType.IBC2009_OBC2011:
                case BuildingCodeType.IBC2009_OBC2013:
                case BuildingCodeType.IBC2009_WISC:
                case BuildingCodeType.IRC2003_MNSRC:
                case BuildingCodeType.IRC2006:
                case BuildingCodeType.IRC2006_WISC:
                case BuildingCodeType.IRC2009_FRC2010:
                case BuildingCodeType.IRC2009_ORC2011:
                case BuildingCodeType.IRC2009_ORC2013:
                case BuildingCodeType.IRC2012_MNSRC:
                case BuildingCodeType.IBC2012_FBC2013:
                case BuildingCodeType.IRC2012_FRC2013:
                case BuildingCodeType.IBC2015:
                case BuildingCodeType.IRC2015:
                case BuildingCodeType.IBC2012_FBC2017:
                case BuildingCodeType.IRC2012_FRC2017:
                case BuildingCodeType.IBC2018:
                case BuildingCodeType.IRC2018:
                case BuildingCodeType.IBC2015_WISC:
                case BuildingCodeType.HUD:
                case BuildingCodeType.IBC2018_FBC2020:
                case BuildingCodeType.IRC2018_FRC2020:
                case BuildingCodeType.IBC2021:
                case BuildingCodeType.IRC2021:
                case BuildingCodeType.IBC2021_FBC2023:
                case BuildingCodeType.IRC2021_FRC2023:
                case BuildingCodeType.IBC2024:
                case BuildingCodeType.IRC2024:
                case BuildingCodeType.HUD2024:
                    // HUD and HUD2024 are grouped here with the IBC and IRC editions, so any
                    // family-based logic treats them as IBC.
                    return BuildingCodeFamily.IBC;
                case BuildingCodeType.NBCC1995:
                case BuildingCodeType.NBCC2005:
                case BuildingCodeType.NBCC2010:
                case BuildingCodeType.NBCC2015:
                case BuildingCodeType.NBCC2020:
                    return BuildingCodeFamily.NBCC;
                case BuildingCodeType.BCA2011:
                case BuildingCodeType.NewZealand2021:
                case BuildingCodeType.BCA2016:
                case BuildingCodeType.NewZealand2022:
                    // The Australian (BCA) and New Zealand codes share the AP family.
                    return BuildingCodeFamily.AP;
            }

            // Any value without a case above ends up here, including an enum member that has no
            // family assigned yet or an out-of-range cast. The exception carries no parameter name
            // or message.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Gets a display name for this <see cref="BuildingCodeType"/>.
        /// </summary>
        internal static string Name(this BuildingCodeType type)
        {
            // CheckLegacyCodeCleanup in BuildingCodeJobSettings matches stored legacy code names
            // against this text. Changing a display name would stop old job data from resolving to
            // that type.
            return EnumDataExtractor.ExtractDisplayName(type);
        }
    }
}
