/*
 * Defines a fixed set of static read-only Guid identifiers, one per application category, so code
 * can refer to a category by name instead of repeating its literal value.
 */
using System;

namespace LormeNix.Materials.Common
{
    /// <summary>
    /// All members are static readonly fields, so each value is set once when the type is
    /// initialized and can't be reassigned afterwards.
    /// </summary>
    public static class ApplicationCategoryIds
    {
        /// <summary>
        /// None of these values is Guid.Empty, so an ApplicationMaterialKey built with any of them
        /// passes the category half of its IsValid check.
        /// </summary>
        public static readonly Guid Connectors = new Guid("7223BEE1-9694-0F4D-B556-FEDBE0AE12A4");
        public static readonly Guid Fastener = new Guid("D4E39694-4195-421D-A943-C5997DB8BE83");
        public static readonly Guid HangerAssembly = new Guid("164D3207-3BD2-4FF1-95D3-F405D18C40B7");
        public static readonly Guid MetalWeb = new Guid("D6A1E3F0-FD7B-CC25-9393-FFCD749644E3");
        /// <summary>
        /// Repairs and the three Repairs-prefixed fields are separate Guids, and nothing in this
        /// type links them as parent and child.
        /// </summary>
        public static readonly Guid Repairs = new Guid("4598B782-125F-4D31-9E85-252F5BC6A0B8");
        public static readonly Guid RepairsFasteners = new Guid("CF126EDC-A1D5-4D13-A0BF-C1DF0B7515D0");
        public static readonly Guid RepairsSheathing = new Guid("EDB6C32D-1D0B-418F-8B67-868A8910403F");
        public static readonly Guid RepairsTrussMembers = new Guid("2BA4029A-B0C5-4E7F-BA46-056389418A48");
        public static readonly Guid ShearPanel = new Guid("A2A7A5DB-170C-176E-ADAA-2E731B60E4E1");
        public static readonly Guid Sheathing = new Guid("BFA929A3-9D33-78DD-0355-6609DA236354");
        public static readonly Guid Tiedowns = new Guid("58278F9F-A332-42B6-AA46-8CE0CEA83F05");
        public static readonly Guid TrussBracing = new Guid("5142A478-3018-823E-E446-AB69B419C5DB");
        public static readonly Guid TrussMembers = new Guid("FD641BF8-16CA-4B32-AB71-B14A9A906792");
        public static readonly Guid TrussPlates = new Guid("12B21C18-1348-4B07-BB7F-856B05D667A4");
        public static readonly Guid WallMembers = new Guid("F5B9C6CB-D345-E533-787C-E8EA71CEE1F5");
    }
}
