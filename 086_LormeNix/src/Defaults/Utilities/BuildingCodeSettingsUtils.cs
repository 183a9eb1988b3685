using System;
using LormeNix.BuildingCode.NorthAmerica;

namespace LormeNix.Defaults.Utilities
{
    /// <summary>
    /// The stored building code ids (part 276's BUILDING_CODE_ID) that the loading choices read; the
    /// other helpers they call under this name are part 226's BuildingCodeSettingsUtilsNA.
    /// </summary>
    public static class BuildingCodeSettingsUtils
    {
        /// <summary>
        /// The Canadian set of the stored code ids (BCODE_CAN_…, from 500) are the NBCC codes designed by
        /// Part 4 (limit states); the United States set below BCODE_MAX_USA is not.
        /// </summary>
        public static bool IsNBCCPart4Code(BUILDING_CODE_ID buildingCodeID)
        {
            return buildingCodeID >= BUILDING_CODE_ID.BCODE_CAN_NBCC1995 && buildingCodeID < BUILDING_CODE_ID.BCODE_MAX;
        }

        /// <summary>
        /// Splits a stored code id (BCODE_&lt;building code&gt;_&lt;design code&gt;) into its building code
        /// and design code. The older ids that name a code's publisher point at that code; a Canadian id
        /// takes the first design code its building code allows. An id with no building code gives
        /// UNIDENTIFIED and the design code's default.
        /// </summary>
        public static void ConvertToBuildingAndDesignCode(BUILDING_CODE_ID buildingCodeID, out BuildingCode buildingCode, out DesignCode designCode)
        {
            buildingCode = BuildingCode.UNIDENTIFIED;
            designCode = default(DesignCode);

            string name = buildingCodeID.ToString();
            if (!name.StartsWith("BCODE_"))
            {
                return;
            }
            name = name.Substring("BCODE_".Length);

            if (name.StartsWith("CAN_"))
            {
                if (Enum.TryParse(name.Substring("CAN_".Length), out buildingCode))
                {
                    DesignCode[] designCodes = BuildingCodeSettingsUtilsNA.GetAvailableDesignCodes(buildingCode);
                    if (designCodes.Length > 0)
                    {
                        designCode = designCodes[0];
                    }
                }
                return;
            }

            int split = name.LastIndexOf('_');
            if (split < 0)
            {
                return;
            }
            Enum.TryParse(name.Substring(split + 1), out designCode);
            name = name.Substring(0, split);

            switch (name)
            {
                case "NBC_BOCA": name = "BOCA"; break;
                case "SBC_SBCCI": name = "SBC"; break;
                case "UBC_ICBO": name = "UBC"; break;
                case "UBC_FRESNO": name = "FRESNO"; break;
                case "OHIOBC03": name = "OBC_IBC03"; break;
                case "OHIORC03": name = "ORC_IRC03"; break;
            }
            if (!Enum.TryParse(name, out buildingCode))
            {
                buildingCode = BuildingCode.UNIDENTIFIED;
            }
        }
    }
}
