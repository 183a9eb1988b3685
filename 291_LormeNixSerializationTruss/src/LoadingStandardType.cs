namespace LormeNix.Serialization.Truss
{
    public enum LoadingStandardType
    {
        /// <summary>
        /// The snow standard is dependent on the date, user is working on something committed to the files produced before January 1, 2009.
        /// </summary>
        SNOW_OLD_STANDARDS

        , SNOW_ASCE_98

        , SNOW_ASCE_02
        , SNOW_ASCE_05
        , SNOW_ASCE_10
        , SNOW_ASCE_16
        , SNOW_ASCE_22
    }
}
