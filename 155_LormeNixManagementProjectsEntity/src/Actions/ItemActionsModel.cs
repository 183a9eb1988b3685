namespace LormeNix.Management.Projects.EntityFramework.Models.Actions
{
    /// <summary>
    /// Used to store XML BLOB data for Item from Actions (TST & ECS) with a direct reference
    /// and a registered type with with automapper. (Not to be used outside of this case)
    /// </summary>
    public sealed class ItemActionsModel
    {
        /// <summary>
        /// Database ID for Item
        /// </summary>
        public long Items_Id { get; set; }

        /// <summary>
        /// Structure in which the Item belongs
        /// </summary>
        public long Structures_Id { get; set; }

        /// <summary>
        /// Navigation to the structure given by Structures_Id for this item.
        /// </summary>
        public StructureActionsModel Structure { get; set; }
    }
}
