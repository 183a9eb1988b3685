using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces
{
    /// <summary>
    /// This enum defines what format of data a columns value in a specific
    /// search is in.  This allows the client and server to format the data
    /// to be displayed in the grid cell.
    /// </summary>
    [DataContract]
    public enum SearchDataFieldDisplayType
    {
        /// <summary>
        /// Represents a string format for the column display
        /// </summary>
        [EnumMember]
        Text,
        /// <summary>
        /// Represents a UniqueIdentifier format for the column display
        /// </summary>
        [EnumMember]
        UniqueIdentifier,
        /// <summary>
        /// Represents a ForiegnKey format for the column display
        /// </summary>
        [EnumMember]
        ForiegnKey,
        /// <summary>
        /// Represents a Currency format for the column display
        /// </summary>
        [EnumMember]
        Currency,
        /// <summary>
        /// Represents a Distance format for the column display
        /// </summary>
        [EnumMember]
        Distance,
        /// <summary>
        /// Represents a Length format for the column display
        /// </summary>
        [EnumMember]
        Length,
        /// <summary>
        /// Represents a Volume format for the column display
        /// </summary>
        [EnumMember]
        Volume,
        /// <summary>
        /// Represents a SpecialVolume format for the column display
        /// </summary>
        [EnumMember]
        SpecialVolume,
        /// <summary>
        /// Represents a Area format for the column display
        /// </summary>
        [EnumMember]
        Area,
        /// <summary>
        /// Represents a Timestamp format for the column display
        /// </summary>
        [EnumMember]
        Timestamp,
        /// <summary>
        /// Represents a DateTime format for the column display
        /// </summary>
        [EnumMember]
        DateTime,
        /// <summary>
        /// Represents a Date format for the column display
        /// </summary>
        [EnumMember]
        Date,
        /// <summary>
        /// Represents a Time format for the column display
        /// </summary>
        [EnumMember]
        Time,
        /// <summary>
        /// Represents a Bool format for the column display
        /// </summary>
        [EnumMember]
        Bool,
        /// <summary>
        /// Represents a Force format for the column display
        /// </summary>
        [EnumMember]
        Force,
        /// <summary>
        /// Represents a Percentage format for the column display
        /// </summary>
        [EnumMember]
        Percentage,
        /// <summary>
        /// Represents a Numeric format for the column display
        /// </summary>
        [EnumMember]
        Numeric,
        /// <summary>
        /// Represents a Formula format for the column display
        /// </summary>
        [EnumMember]
        Formula,
        /// <summary>
        /// Represents a Address format for the column display
        /// </summary>
        [EnumMember]
        Address,
        /// <summary>
        /// Represents a DayOfWeek format for the column display
        /// </summary>
        [EnumMember]
        DayOfWeek,
    }
}
