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
        // The truss model's SnowOther.
        LOADCASE_COMPONENT_OTHER = 232,
        // The test load that part 134's load transfer check applies and reads back.
        Loading = 233,
    }
}
