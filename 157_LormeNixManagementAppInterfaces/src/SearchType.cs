using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces
{
    /// <summary>
    /// Flags enum: values combine, e.g. Search | Sortable = 2 + 256 = 258.
    /// </summary>
    [Flags]
    [DataContract]
    public enum SearchType
    {
        /// <summary>
        /// None is zero, so it is the result when no flag is set.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        Gadget = (1 << 0),
        [EnumMember]
        Search = (1 << 1),
        [EnumMember]
        Reporting = (1 << 2),
        [EnumMember]
        Navigational = (1 << 3),
        [EnumMember]
        Mobile = (1 << 4),
        [EnumMember]
        Interactive = (1 << 5),
        [EnumMember]
        SingleInstance = (1 << 6),
        [EnumMember]
        MultiInstance = (1 << 7),
        /// <summary>
        /// New members must take the next unused bit to stay combinable.
        /// </summary>
        [EnumMember]
        Sortable = (1 << 8),
        // The search kinds the mobile app asks for (part 128); appended.
        [EnumMember]
        Leaf = (1 << 9),
        [EnumMember]
        Shared = (1 << 10),
        [EnumMember]
        Layout = (1 << 11),
        [EnumMember]
        Saved = (1 << 12),
        [EnumMember]
        Custom = (1 << 13),
        [EnumMember]
        Prism = (1 << 14),
        [EnumMember]
        Portal = (1 << 15),
        // The search kinds the management metadata API (part 153) reports for function, designer
        // file and attachment file queries and for distributed execution on the management or the
        // mobile portal; appended.
        [EnumMember]
        Function = (1 << 16),
        [EnumMember]
        DesignerFile = (1 << 17),
        [EnumMember]
        AttachmentFile = (1 << 18),
        [EnumMember]
        DistributedExecution = (1 << 19),
        [EnumMember]
        MobileDistributedExecution = (1 << 20),
    }
}
