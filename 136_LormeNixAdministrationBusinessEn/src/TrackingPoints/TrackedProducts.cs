namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
    using System;

    /// <summary>
    /// Enumerator for tracked product types
    /// </summary>
    [Flags]
    public enum TrackedProducts
    {
        /// <summary>
        /// Roof structures tracked 
        /// </summary>
        Roofs = 1,

        /// <summary>
        /// Floor structures tracked 
        /// </summary>
        Floors = 2,

        /// <summary>
        /// Wall structures tracked 
        /// </summary>         
        Walls = 4,

        /// <summary>
        /// Manufactured items tracked 
        /// </summary>
        ManufacturedItems = 8,

        /// <summary>
        /// Non manufactured items (i.e. trusses, panels) tracked 
        /// </summary>
        NonManufacturedItems = 16
    }
}
