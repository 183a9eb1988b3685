using System;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    /// <summary>
    /// What a user copies along when a job is copied; one bit an item, stored as an integer.
    /// </summary>
    [Flags]
    public enum UserCopyOptions
    {
        UserDefinedFields = 0x1,
        Attachments = 0x2,
        Seals = 0x4,
        LooseItems = 0x8,
        UnlockPrice = 0x10,
        Notes = 0x20,
        ProductionGroups = 0x40,
        DeliveryGroups = 0x80,
        InvoiceGroups = 0x100,
        SupplierGroups = 0x200,
        JobFiles = 0x400,
        CompanyFinancialFields = 0x800,
        CopyAll = 0xFFF,

    }
}
