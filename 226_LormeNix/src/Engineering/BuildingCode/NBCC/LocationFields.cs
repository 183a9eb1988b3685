namespace LormeNix.Engineering.BuildingCode.NBCC
{
    /// <summary>
    /// The columns of a row of the location tables (LocationDataProvider.LocationDataArray): province,
    /// city name, city key, ground snow load, rain load, 1/50 wind pressure and whether the city is
    /// defined.
    /// </summary>
    internal enum LocationFields
    {
        Province = 0,
        Location = 1,
        LocationID = 2,
        GroundSnowLoad = 3,
        RainOnSnowSurcharge = 4,
        WindVelocityPressure = 5,
        IsLocationDefined = 6
    }
}
