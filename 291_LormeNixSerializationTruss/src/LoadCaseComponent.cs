namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Codes are explicit and have gaps (10-11, 15-21, 24, 26, 30-49, 86-121); they are stored, so
    /// never renumber an entry.
    /// </summary>
    public enum LoadCaseComponent
    {
        Dead = 0,
        RoofConstruction = 1,
        FloorLive = 2,
        RoofLive = 3,
        Snow_Balanced = 4,
        Snow_Unbalanced_PlanNorth = 5,
        Snow_Unbalanced_PlanSouth = 6,
        Snow_Unbalanced_PlanEast = 7,
        Snow_Unbalanced_PlanWest = 8,
        Snow_Overhang = 9,
        Snow_Balanced_Obstructed = 12,
        Snow_Obstructed = 13,
        Snow_Drift=14,
        Seismic=22,
        MemberWeight = 23,
        RoofSpaceLive = 25,
        LiveContributedArea = 27,
        HoistLive = 28,
        DeadFutureAllowance =29,
        /// <summary>
        /// Primary wind runs 50 to 65 in Pos/Neg pairs, so a Pos value is even and its Neg is the
        /// next odd number.
        /// </summary>
        Wind_Primary_PlanNorth_Pos=50,
        Wind_Primary_PlanNorth_Neg=51,
        Wind_Primary_PlanSouth_Pos=52,
        Wind_Primary_PlanSouth_Neg=53,
        Wind_Primary_PlanEast_Pos=54,
        Wind_Primary_PlanEast_Neg=55,
        Wind_Primary_PlanWest_Pos=56,
        Wind_Primary_PlanWest_Neg=57,
        Wind_Primary_PlanNorthEast_Pos=58,
        Wind_Primary_PlanNorthEast_Neg=59,
        Wind_Primary_PlanNorthWest_Pos=60,
        Wind_Primary_PlanNorthWest_Neg=61,
        Wind_Primary_PlanSouthEast_Pos=62,
        Wind_Primary_PlanSouthEast_Neg=63,
        Wind_Primary_PlanSouthWest_Pos=64,
        Wind_Primary_PlanSouthWest_Neg=65,
        /// <summary>
        /// Internal wind is not in pair order: North_Neg is 66, the secondary envelopes take 67 to
        /// 70, and North_Pos is 71. From 72 on, Pos is even again.
        /// </summary>
        Wind_Internal_PlanNorth_Neg=66, //Wind Internal North_Neg Cpi = 0.18
        Wind_Secondary_Envelope_Pos = 67,
        Wind_Secondary_Envelope_Neg = 68,
        Wind_Secondary_LT_Envelope_Pos = 69,
        Wind_Secondary_LT_Envelope_Neg = 70,
        Wind_Internal_PlanNorth_Pos=71, //Wind Internal North_Pos Cpi = -0.30
        Wind_Internal_PlanSouth_Pos=72, //Wind Internal South_Pos Cpi = 0.18
        Wind_Internal_PlanSouth_Neg=73, //Wind Internal South_Neg Cpi = -0.30
        Wind_Internal_PlanEast_Pos=74, //Wind Internal East_Pos Cpi = 0.18
        Wind_Internal_PlanEast_Neg=75, //Wind Internal East_Neg Cpi = -0.30
        Wind_Internal_PlanWest_Pos=76, //Wind Internal West_Pos Cpi = 0.18
        Wind_Internal_PlanWest_Neg=77, //Wind Internal West_NegCpi = -0.3
        Wind_Internal_PlanNorthEast_Pos=78, //Wind Internal NorthEast_Pos Cpi = 0.18
        Wind_Internal_PlanNorthEast_Neg=79, //Wind Internal NorthEast_Neg CPi = -0.30
        Wind_Internal_PlanNorthWest_Pos=80, //Wind Internal  NorthWest_Pos Cpi = 0.18
        Wind_Internal_PlanNorthWest_Neg=81, //Wind Internal NorthWest_Neg Cpi = -0.30
        Wind_Internal_PlanSouthEast_Pos=82, //Wind Internal SouthEast_Pos Cpi= 0.18
        Wind_Internal_PlanSouthEast_Neg=83, //Wind Internal SouthEast_Neg Cpi = -0.30
        Wind_Internal_PlanSouthWest_Pos=84, //Wind Internal SouthWest_Pos Cpi = 0.18
        Wind_Internal_PlanSouthWest_Neg=85, //Wind Internal SouthWest_Neg Cpi = -0.30
        /// <summary>
        /// Generic and Additional share one line but take separate codes, 122 and 123.
        /// </summary>
        Generic=122, Additional = 123,
        OfficeSafeLiveLoad = 124,
        IBCLoad = 125,
        ExternalWind = 126,
        InternalWind =127,
        DragLoad = 128,
        RoofMovingLiveLoad = 129,
        ExternalTornado = 130,
        InternalTornado = 131,
        /// <summary>
        /// Tornado primary runs 132 to 147 with the same even Pos, odd Neg pairing as wind.
        /// </summary>
        Tornado_Primary_PlanNorth_Pos = 132,
        Tornado_Primary_PlanNorth_Neg = 133,
        Tornado_Primary_PlanSouth_Pos = 134,
        Tornado_Primary_PlanSouth_Neg = 135,
        Tornado_Primary_PlanEast_Pos = 136,
        Tornado_Primary_PlanEast_Neg = 137,
        Tornado_Primary_PlanWest_Pos = 138,
        Tornado_Primary_PlanWest_Neg = 139,
        Tornado_Primary_PlanNorthEast_Pos = 140,
        Tornado_Primary_PlanNorthEast_Neg = 141,
        Tornado_Primary_PlanNorthWest_Pos = 142,
        Tornado_Primary_PlanNorthWest_Neg = 143,
        Tornado_Primary_PlanSouthEast_Pos = 144,
        Tornado_Primary_PlanSouthEast_Neg = 145,
        Tornado_Primary_PlanSouthWest_Pos = 146,
        Tornado_Primary_PlanSouthWest_Neg = 147,
        /// <summary>
        /// North_Neg 148 comes before North_Pos 149; from 150 on, Pos is even.
        /// </summary>
        Tornado_Internal_PlanNorth_Neg = 148,       //Tornado Internal North_Neg Cpi = 0.18
        Tornado_Internal_PlanNorth_Pos = 149,       //Tornado Internal North_Pos Cpi = -0.18
        Tornado_Internal_PlanSouth_Pos = 150,       //Tornado Internal South_Pos Cpi = 0.18
        Tornado_Internal_PlanSouth_Neg = 151,       //Tornado Internal South_Neg Cpi = -0.18
        Tornado_Internal_PlanEast_Pos = 152,       //Tornado Internal East_Pos Cpi = 0.18
        Tornado_Internal_PlanEast_Neg = 153,       //Tornado Internal East_Neg Cpi = -0.18
        Tornado_Internal_PlanWest_Pos = 154,       //Tornado Internal West_Pos Cpi = 0.18
        Tornado_Internal_PlanWest_Neg = 155,       //Tornado Internal West_NegCpi = -0.18
        Tornado_Internal_PlanNorthEast_Pos = 156,       //Tornado Internal NorthEast_Pos Cpi = 0.18
        Tornado_Internal_PlanNorthEast_Neg = 157,       //Tornado Internal NorthEast_Neg CPi = -0.18
        Tornado_Internal_PlanNorthWest_Pos = 158,       //Tornado Internal  NorthWest_Pos Cpi = 0.18
        Tornado_Internal_PlanNorthWest_Neg = 159,       //Tornado Internal NorthWest_Neg Cpi = -0.18
        Tornado_Internal_PlanSouthEast_Pos = 160,       //Tornado Internal SouthEast_Pos Cpi= 0.18
        Tornado_Internal_PlanSouthEast_Neg = 161,       //Tornado Internal SouthEast_Neg Cpi = -0.18
        Tornado_Internal_PlanSouthWest_Pos = 162,       //Tornado Internal SouthWest_Pos Cpi = 0.18
        Tornado_Internal_PlanSouthWest_Neg = 163,       //Tornado Internal SouthWest_Neg Cpi = -0.18
        Tornado_Secondary_Envelope_Pos = 164,
        Tornado_Secondary_Envelope_Neg = 165,
        Tornado_Secondary_LT_Envelope_Pos = 166,
        Tornado_Secondary_LT_Envelope_Neg = 167,
    }
}
