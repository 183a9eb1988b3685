using System;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Administration.BusinessManagers.Auditing
{
    // The audit business objects of the projects' business entities and of the wrappers the
    // projects screens (part 182) audit them through, as the audit history tree reads them: each
    // beside the id of the Entity Framework model that stands for the same kind (parts 155, 228).
    // Where metadata holds the kind's business object, the map is that one.

    /// <summary>The audit business object of a project.</summary>
    public static class ProjectBusinessObjectMap
    {
        public static readonly Guid ProjectBusinessObjectId = Metadata.BusinessObjectProject;
    }

    /// <summary>The audit business object of an order transaction.</summary>
    public static class OrderTransactionBusinessObjectMap
    {
        public static readonly Guid OrderTransactionBusinessObjectId = Metadata.BusinessObjectOrderTransaction;
    }

    /// <summary>The audit business object of a structure.</summary>
    public static class StructureBusinessObjectMap
    {
        public static readonly Guid StructureBusinessObjectId = Metadata.BusinessObjectStructure;
    }

    /// <summary>
    /// The audit business object of a set (through its wrapper). Metadata holds none for sets, so
    /// the id is the set's own, kept here (stored with the audit records: never to change).
    /// </summary>
    public static class SetWrapperBusinessObjectMap
    {
        public static readonly Guid SetWrapperBusinessObjectId = new Guid("3B0E6A52-7C1D-4F4E-9A57-2D5F0C8E6B91");
    }

    /// <summary>The audit business object of an item.</summary>
    public static class ItemBusinessObjectMap
    {
        public static readonly Guid ItemBusinessObjectId = Metadata.BusinessObjectItem;
    }

    /// <summary>The audit business object of an item, through its wrapper.</summary>
    public static class ItemWrapperBusinessObjectMap
    {
        public static readonly Guid ItemWrapperBusinessObjectId = Metadata.BusinessObjectItem;
    }

    /// <summary>The audit business object of a production group, through its wrapper.</summary>
    public static class ProductionGroupWrapperBusinessObjectMap
    {
        public static readonly Guid ProductionGroupWrapperBusinessObjectId = Metadata.BusinessObjectProductionGroup;
    }

    /// <summary>The audit business object of a delivery group, through its wrapper.</summary>
    public static class DeliveryGroupWrapperBusinessObjectMap
    {
        public static readonly Guid DeliveryGroupWrapperBusinessObjectId = Metadata.BusinessObjectDeliveryGroup;
    }

    /// <summary>The audit business object of an invoice group.</summary>
    public static class InvoiceGroupBusinessObjectMap
    {
        public static readonly Guid InvoiceGroupBusinessObjectId = Metadata.BusinessObjectInvoiceGroup;
    }

    /// <summary>The audit business object of an invoice group, through its wrapper.</summary>
    public static class InvoiceGroupWrapperBusinessObjectMap
    {
        public static readonly Guid InvoiceGroupWrapperBusinessObjectId = Metadata.BusinessObjectInvoiceGroup;
    }

    /// <summary>The audit business object of a supplier group.</summary>
    public static class SupplierGroupBusinessObjectMap
    {
        public static readonly Guid SupplierGroupBusinessObjectId = Metadata.BusinessObjectSupplierGroup;
    }

    /// <summary>The audit business object of a supplier group, through its wrapper.</summary>
    public static class SupplierGroupWrapperBusinessObjectMap
    {
        public static readonly Guid SupplierGroupWrapperBusinessObjectId = Metadata.BusinessObjectSupplierGroup;
    }
}
