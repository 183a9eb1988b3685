using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Use this enum to instruct the system's host UI as to the type of business object
    /// the converted report should open to. Some report items are available from several
    /// different business objects and the proper one needs to be identified.
    /// </summary>
    [PersistentlySerializable]
    public enum OpenToBusinessObjectType
    {
        /// <summary>
        /// Explicit values do not match CommonBusinessObjectType; map between them by name, not
        /// number.
        /// </summary>
        None = 0,
        Project = 1,
        OrderTransaction = 2,
        Structure = 3,
        Item = 4,
        DeliveryGroup = 5,
        ProductionGroup = 6,
        InvoiceGroup = 7,
        SupplierGroup = 8
    }
}
