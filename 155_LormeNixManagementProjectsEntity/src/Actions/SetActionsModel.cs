namespace LormeNix.Management.Projects.EntityFramework.Models.Actions
{
    /// <summary>
    /// Used to store XML BLOB data for Set Item from Actions (TST & ECS) with a direct reference
    /// and a registered type with with automapper. (Not to be used outside of this case)
    /// </summary>
    public sealed class SetActionsModel
    {
        /// <summary>
        /// Database ID for Set
        /// </summary>
        public long Sets_Id { get; set; }

        /// <summary>
        /// Structure in which the Set belongs
        /// </summary>
        public long Structures_Id { get; set; }

        /// <summary>
        /// Navigation to the structure given by Structures_Id.
        /// </summary>
        public StructureActionsModel Structure { get; set; }
    }
}
