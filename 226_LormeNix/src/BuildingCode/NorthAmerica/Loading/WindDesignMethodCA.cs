using System;

namespace LormeNix.BuildingCode.NorthAmerica.Loading
{
    /// <summary>
    /// The 2015 and 2020 members come after UserDefined (6), so value order is not code-year order.
    /// </summary>
    [Serializable]
    public enum WindDesignMethodCA
    {
        NBCC2010MWFRS = 0,
        NBCC2010CC = 1,
        NBCC2005MWFRS = 2,
        NBCC2005CC = 3,
        NBCC95MWFRS = 4,
        NBCC95CC = 5,
        UserDefined = 6,
        NBCC2015MWFRS = 7,
        NBCC2015CC = 8,
        NBCC2020MWFRS = 9,
        NBCC2020CC = 10,
        // Read by the North American building codes (part 226) under these names.
        NBCC2025MWFRS,
        NBCC2025CC,
        NBCC2025Hybrid,
        // Read by the truss defaults (part 276) under these names.
        Interior,
        Exterior,
        Passive,
        ElementDesign,
        ElementDesignAlt,
        Directional,
        Enhanced,
        EnhancedAlt,
        FarmInterior,
        FarmExterior,
        Wind0,
    }
}
