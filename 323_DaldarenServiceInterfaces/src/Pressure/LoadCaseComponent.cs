namespace Daldaren.Engineering
{
    /// <summary>
    /// The load case a pressure or plane load belongs to. The values are those of the truss
    /// model's LormeNix.Loading.LoadCaseComponent, to which part 204 casts them.
    /// </summary>
    public enum LoadCaseComponent
    {
        Dead = 0,
        DeadLoad = Dead,
        RoofSnow = 4,
        LiveSnow = 4,
        SnowBalancedRoof = 4,
        LiveSnowNorth = 5,
        LiveSnowSouth = 6,
        LiveSnowEast = 7,
        LiveSnowWest = 8,
        // The external and internal wind cases of each plan direction (part 198's wind zones).
        Wind_Primary_PlanNorth_Pos = 50,
        Wind_Primary_PlanNorth_Neg = 51,
        Wind_Primary_PlanSouth_Pos = 52,
        Wind_Primary_PlanSouth_Neg = 53,
        Wind_Primary_PlanEast_Pos = 54,
        Wind_Primary_PlanEast_Neg = 55,
        Wind_Primary_PlanWest_Pos = 56,
        Wind_Primary_PlanWest_Neg = 57,
        Wind_Primary_PlanNorthEast_Pos = 58,
        Wind_Primary_PlanNorthEast_Neg = 59,
        Wind_Primary_PlanNorthWest_Pos = 60,
        Wind_Primary_PlanNorthWest_Neg = 61,
        Wind_Primary_PlanSouthEast_Pos = 62,
        Wind_Primary_PlanSouthEast_Neg = 63,
        Wind_Primary_PlanSouthWest_Pos = 64,
        Wind_Primary_PlanSouthWest_Neg = 65,
        Wind_Internal_PlanNorth_Pos = 71,
        Wind_Internal_PlanNorth_Neg = 66,
        Wind_Internal_PlanSouth_Pos = 72,
        Wind_Internal_PlanSouth_Neg = 73,
        Wind_Internal_PlanEast_Pos = 74,
        Wind_Internal_PlanEast_Neg = 75,
        Wind_Internal_PlanWest_Pos = 76,
        Wind_Internal_PlanWest_Neg = 77,
        Wind_Internal_PlanNorthEast_Pos = 78,
        Wind_Internal_PlanNorthEast_Neg = 79,
        Wind_Internal_PlanNorthWest_Pos = 80,
        Wind_Internal_PlanNorthWest_Neg = 81,
        Wind_Internal_PlanSouthEast_Pos = 82,
        Wind_Internal_PlanSouthEast_Neg = 83,
        Wind_Internal_PlanSouthWest_Pos = 84,
        Wind_Internal_PlanSouthWest_Neg = 85,
        // The truss model's SnowOther.
        LOADCASE_COMPONENT_OTHER = 232,
        // The test load that part 134's load transfer check applies and reads back.
        Loading = 233,
    }
}
