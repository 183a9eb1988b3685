namespace LormeNix.Loading
{
    using LormeNix.DisplayProperties;
    using LormeNix.BuildingCode.NorthAmerica.Resources;

    /// <summary>
    /// Load category of a panel.
    /// </summary>
    public enum PrefPanelLoadCategory
    {
        /// <summary>
        /// Load type light.
        /// </summary>
        Light,
        /// <summary>
        /// Load type medium.
        /// </summary>
        Medium,
        /// <summary>
        /// Load type heavy.
        /// </summary>
        Heavy,
    };
}
