namespace LormeNix.Administration.BusinessEntities
{
    using System.Xml.Serialization;

    /// <summary>
    /// The activeStatus.
    /// </summary>
    public enum ActiveStatus : byte
    {
        /// <summary>
        /// The AutomaticallyInActive
        /// </summary>
        [XmlEnum("0")]
        AutomaticallyInActive,

        /// <summary>
        /// The Active.
        /// </summary>
        [XmlEnum("1")]
        Active,

        /// <summary>
        /// The ManuallyInActive.
        /// </summary>
        [XmlEnum("2")]
        ManuallyInActive,
        // The name the admin screens (part 135) read for a manual deactivation.
        Inactive = ManuallyInActive,
        // The admin screens' other names (part 135): a facility switched on, a new one left off until set up.
        True = Active,
        ActiveString = Active,
        False = ManuallyInActive
    }
}
