/*
 * Numbers load subsets in two separate ranges. The first runs from TD at 0 to MAXLOADSUBSET at 34.
 * The second restarts at BASEOPTILOADSUBSET, 1000, and holds the Opti members: snow and general
 * ones at 1001 to 1023, and wind ones at 1036 to 1097 after an explicit jump. Each unassigned
 * value is the previous one plus one, so inserting, removing or moving a member renumbers every
 * member after it up to the next explicit value.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LoadSubSetEnum
    {
        /// <summary>
        /// Taking -1 here makes TD 0, so default(LoadSubSetEnum) is TD, not LSS_UNDEFINED.
        /// </summary>
        LSS_UNDEFINED = -1,

        TD,
        BD,
        FD,
        WT,
        BI1,
        BI2,
        FI,
        SU,
        SL,
        SR,
        R,
        MB,
        MT,
        EP1,
        EP2,
        EP3,
        EP4,
        IP,

        CL,
        Eq,
        Lu,
        Lr,
        DW,
        WL,
        /// <summary>
        /// Deflection Limit applies only to Deflection. FvFl limit applies to stresses at shear and moment locations.
        /// </summary>
        Ds,//zero LL Limit
        /// <summary>
        /// EP5 and EP6 follow Ds, so they are 25 and 26, not 17 and 18 after EP4.
        /// </summary>
        EP5,
        EP6,
        IBCOH,
        Ew,
        EP7,
        EP8,
        NBCL,
        DeadSoil,
        SheathingDeadLoad,//shear and t/p tension are not affected
        /// <summary>
        /// Equals 34, the number of members from TD through SheathingDeadLoad.
        /// </summary>
        MAXLOADSUBSET
        ,
        /// <summary>
        /// The explicit 1000 keeps the Opti range apart from 0 to 34, and OptiDead becomes 1001.
        /// </summary>
        BASEOPTILOADSUBSET = 1000,


        OptiDead,
        OptiFloorLive,
        OptiMemberWeight,
        OptiRoofConstruction,
        OptiRoofLive,
        OptiRoofSpaceLive,
        OptiSeismic,
        OptiSnow_Balanced,
        OptiSnow_Overhang,
        OptiSnow_Unbalanced_PlanEast,
        OptiSnow_Unbalanced_PlanNorth,
        OptiSnow_Unbalanced_PlanSouth, 
        OptiSnow_Unbalanced_PlanWest, 
        OptiSnow_UserDefined_1,       
        OptiSnow_UserDefined_2,
        OptiSnow_UserDefined_3,
        OptiSnow_UserDefined_4,
        OptiSnow_UserDefined_5,
        OptiSnow_UserDefined_6,
        OptiSnow_UserDefined_7,
        OptiSnow_UserDefined_8,
        OptiSnow_UserDefined_9,
        /// <summary>
        /// Value 1023: OptiDead at 1001 plus the twenty-two members that follow it.
        /// </summary>
        OptiTJSnowGround,

        /// <summary>
        /// Thirteen past 1023 gives 1036, so 1024 to 1035 have no member; a different offset would
        /// shift every wind value below.
        /// </summary>
        OptiWind_Internal_Pressure = OptiTJSnowGround + 13, //Prim D/W/R Bal/Unbal

        OptiWind_Primary_PlanEast_Neg,
        OptiWind_Primary_PlanEast_Pos,
        OptiWind_Primary_PlanNorth_Neg,
        OptiWind_Primary_PlanNorth_Pos,
        OptiWind_Primary_PlanNorthEast_Neg,
        OptiWind_Primary_PlanNorthEast_Pos,
        OptiWind_Primary_PlanNorthWest_Neg,
        OptiWind_Primary_PlanNorthWest_Pos,
        OptiWind_Primary_PlanSouth_Neg,
        OptiWind_Primary_PlanSouth_Pos,
        OptiWind_Primary_PlanSouthEast_Neg,
        OptiWind_Primary_PlanSouthEast_Pos,
        OptiWind_Primary_PlanSouthWest_Neg,
        OptiWind_Primary_PlanSouthWest_Pos,
        OptiWind_Primary_PlanWest_Neg,
        OptiWind_Primary_PlanWest_Pos,

        OptiWind_Secondary_Envelope_Neg, //Sec (RHT, TJWindward)
        OptiWind_Secondary_Envelope_Pos, //Sec (LHT, TJLeeward)

        OptiWind_Secondary_LT_Envelope_Neg,//Sec Overhang
        OptiWind_Secondary_LT_Envelope_Pos,//Sec Roof Slope

        OptiWind_UserDefined_1,
        OptiWind_UserDefined_2,
        OptiWind_UserDefined_3,
        OptiWind_UserDefined_4,
        OptiWind_UserDefined_5,
        OptiWind_UserDefined_6,
        OptiWind_UserDefined_7,
        OptiWind_UserDefined_8,
        OptiWind_UserDefined_9,

        OptiWind_Internal_PlanEast_Neg,//Primary Int Up/Down: Int Walls
        OptiWind_Internal_PlanEast_Pos,

        OptiWind_Internal_PlanNorth_Neg,
        OptiWind_Internal_PlanNorth_Pos,

        OptiWind_Internal_PlanNorthEast_Neg,
        OptiWind_Internal_PlanNorthEast_Pos,

        OptiWind_Internal_PlanNorthWest_Neg,
        OptiWind_Internal_PlanNorthWest_Pos,

        OptiWind_Internal_PlanSouth_Neg,
        OptiWind_Internal_PlanSouth_Pos,

        OptiWind_Internal_PlanSouthEast_Neg,
        OptiWind_Internal_PlanSouthEast_Pos,

        OptiWind_Internal_PlanSouthWest_Neg,
        OptiWind_Internal_PlanSouthWest_Pos,

        OptiWind_Internal_PlanWest_Neg,
        OptiWind_Internal_PlanWest_Pos,

        OptiWind_Alternative_Primary_PlanEast_Neg,//Alternative Design Pressures
        OptiWind_Alternative_Primary_PlanEast_Pos,
        OptiWind_Alternative_Primary_PlanNorth_Neg,
        OptiWind_Alternative_Primary_PlanNorth_Pos,
        OptiWind_Alternative_Primary_PlanNorthEast_Neg,
        OptiWind_Alternative_Primary_PlanNorthEast_Pos,
        OptiWind_Alternative_Primary_PlanNorthWest_Neg,
        OptiWind_Alternative_Primary_PlanNorthWest_Pos,
        OptiWind_Alternative_Primary_PlanSouth_Neg,
        OptiWind_Alternative_Primary_PlanSouth_Pos,
        OptiWind_Alternative_Primary_PlanSouthEast_Neg,
        OptiWind_Alternative_Primary_PlanSouthEast_Pos,
        OptiWind_Alternative_Primary_PlanSouthWest_Neg,
        OptiWind_Alternative_Primary_PlanSouthWest_Pos,
        OptiWind_Alternative_Primary_PlanWest_Neg,
        OptiWind_Alternative_Primary_PlanWest_Pos,
        /// <summary>
        /// Sixteen primary, four secondary, nine user-defined, sixteen internal and sixteen
        /// alternative wind members fill 1037 to 1097, which puts this at 1098.
        /// </summary>
        MAXDALDARENLOADSUBSET,//1098;
    }
}
