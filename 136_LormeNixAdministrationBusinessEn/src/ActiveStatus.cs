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
    }
}
