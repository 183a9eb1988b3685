/*
 * Bit flags for the Add New Job window fields that can be made mandatory. Each flag carries a
 * Description naming its owning entity: Structure, OrderTransaction or Project. The ulong base
 * type leaves room for the project fields above bit 31. A configuration ORs the chosen fields
 * together, for example StructureName | OrderTransactionCity = 0x2 | 0x100000 = 0x100002.
 */
using System;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// Collection of all fields that can be optionally made mandatory on the Add New Job window
    /// Naming must be entity name + its prop name without any underscores
    /// </summary>
    [Flags]
    public enum OptionallyMandatoryFieldsEnum : ulong
    {
        // Structure related fields
        [Description("Structure")]
        StructureCategory = 0x1,
        [Description("Structure")]
        StructureName = 0x2,
        [Description("Structure")]
        StructureImportPattern = 0x4,
        [Description("Structure")]
        StructureElevation = 0x8,

        // Order transaction related fields
        [Description("OrderTransaction")]
        OrderTransactionName = 0x800,
        /// <summary>
        /// OrderTransactionName above starts at 0x800, so bits 0x10 through 0x400 are unused
        /// between the structure and order transaction ranges.
        /// </summary>
        [Description("OrderTransaction")]
        OrderTransactionContact = 0x1000,
        [Description("OrderTransaction")]
        OrderTransactionCategory = 0x2000,
        [Description("OrderTransaction")]
        OrderTransactionPlanName = 0x4000,
        [Description("OrderTransaction")]
        OrderTransactionOrientation = 0x8000,
        [Description("OrderTransaction")]
        OrderTransactionSiteName = 0x10000,
        [Description("OrderTransaction")]
        OrderTransactionLotNumber = 0x20000,
        [Description("OrderTransaction")]
        OrderTransactionAddress1 = 0x40000,
        [Description("OrderTransaction")]
        OrderTransactionAddress2 = 0x80000,
        [Description("OrderTransaction")]
        OrderTransactionCity = 0x100000,
        [Description("OrderTransaction")]
        OrderTransactionState = 0x200000,
        [Description("OrderTransaction")]
        OrderTransactionPostalCode = 0x400000,

        // Project level fields
        [Description("Project")]
        ProjectName = 0x80000000,
        /// <summary>
        /// ProjectName above is 0x80000000, which is bit 31. From here on the values need more than
        /// 32 bits, which is why the base type is ulong.
        /// </summary>
        [Description("Project")]
        ProjectSiteName = 0x100000000,
        [Description("Project")]
        ProjectSubdivision = 0x200000000,
        [Description("Project")]
        ProjectAddress1 = 0x400000000,
        [Description("Project")]
        ProjectAddress2 = 0x800000000,
        [Description("Project")]
        ProjectCity = 0x1000000000,
        [Description("Project")]
        ProjectState = 0x2000000000,
        [Description("Project")]
        ProjectPostalCode = 0x4000000000,
        [Description("Project")]
        ProjectCategory = 0x8000000000,
        /// <summary>
        /// None is 0x10000000000, bit 40, the next bit above ProjectCategory, and it is not zero. A
        /// mask with no fields set therefore equals 0, not None.
        /// </summary>
        None = 1099511627776
    }
}
