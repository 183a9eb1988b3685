namespace LormeNix.Administration.BusinessEntities
{
    /// <summary>
    /// Represents an value which tells how an job number should be created.
    /// </summary>
    public enum JobNumberType
    {
        /// <summary>
        /// Represents an job number type of Structure Reference.
        /// </summary>
        StructureReference = 1,

        /// <summary>
        /// Represents an job number type of OT Reference.
        /// </summary>
        OTReference = 2,

        /// <summary>
        /// Represents an job number type of OT &amp; Structure number.
        /// </summary>
        OTAndStructureReference = 3,
        // A structure's default job number type (part 179), on the value left free.
        Automatic = 0,
        // The job number type that the structure DAC (part 117) stores when none is chosen; appended.
        PurchaseOrder = 4,
        SalesOrderNumber = 5,
        // No job number type: the dashboard's notifications (part 028) open no job for it; appended.
        None = 6
    }
}
