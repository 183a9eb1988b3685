namespace LormeNix.Serialization.Truss
{
    public enum MechZoneACLoadType
    {
        /// <summary>
        /// No AC structural load.
        /// </summary>
        None,

        /// <summary>
        /// AC structual load of 120 lb/ft.
        /// </summary>
        AC120,

        /// <summary>
        /// AC structual load of 150 lb/ft.
        /// </summary>
        AC150,

        /// <summary>
        /// AC structual load of 200 lb/ft.
        /// </summary>
        AC200,

        /// <summary>
        /// AC structual load of User Defined in building code settings.
        /// </summary>
        UserDefined,
    }
}
