using System;

namespace LormeNix.Management.Projects.EntityFramework.Models.Actions
{
    /// <summary>
    /// Used to store XML BLOB data for Structure from Actions (TST & ECS) with a direct reference
    /// and a registered type with with automapper. (Not to be used outside of this case)
    /// </summary>
    public sealed class StructureActionsModel
    {
        /// <summary>
        /// The Guid of the structure created by the program that altered this data
        /// </summary>
        public Guid StructuresId { get; set; }

        /// <summary>
        /// The Database ID for Structure
        /// </summary>
        public long Structures_Id { get; set; }

        /// <summary>
        /// Structure Reference
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Transaction this Structure belongs to
        /// </summary>
        public long Transactions_Id { get; set; }
    }
}
