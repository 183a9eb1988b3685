namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// Use this to describe how a ReferenceNumber query should be performed
    /// </summary>
    public enum ReferenceNumberSearchLevelType
    {
        /// <summary>
        /// The Project is initial key structure and preferred res search level, but with databases 
        /// scoped for a single job (typical use case) retention and performance is maintained with 
        /// Project scope.
        /// </summary>
        ProjectLevel,
        /// <summary>
        /// A database scope option, OrderTransactions, may represent more than 1 projects in the 
        /// database, reference numbers should be gettable individually
        /// </summary>
        OrderTransactionLevel,
        /// <summary>
        /// A database scope option, Structure, may represent more than 1 project in the database 
        /// but more typically more than 1 order transaction if a revision has been needed, 
        /// reference numbers should be gettable individually
        /// </summary>
        StructureLevel,
        /// <summary>
        /// A database scope option, StructureDeliveryGroups, may represent more than 1 project in 
        /// the database but more typically more than 1 order transaction if a revision has been 
        /// needed, reference numbers should be gettable individually
        /// </summary>
        StructureDeliveryGroupLevel,
        /// <summary>
        /// A database scope option, StructureProductionGroups, may represent more than 1 project 
        /// in the database but more typically more than 1 order transaction and potentially
        /// more than 1 structure if a revision has been needed
        /// </summary>
        StructureProductionGroupLevel,
        /// <summary>
        /// A database scope option, ProjectDeliveryGroups, is inclusive of StructureDeliveryGroups and 
        /// may represent more than 1 project in the database.  
        /// </summary>
        ProjectDeliveryGroupLevel,
        /// <summary>
        /// A database scope option, ProjectProductionGroups, is inclusive of StructureProductionGroups and 
        /// may represent more than 1 project in the database.  
        /// </summary>
        ProjectProductionGroupLevel,
        /// <summary>
        /// A database scope option, InvoiceGroup, is inclusive of 
        /// may represent more than 1 project in the database. 
        /// Invoice Groups can span Projects
        /// </summary>
        InvoiceGroupLevel
    }
}
