namespace LormeNix.Management.Projects.EntityFramework.Models.Actions
{
    /// <summary>
    /// Used to store XML BLOB data for Structure Group Item from Actions (TST & ECS) with a direct reference
    /// and a registered type with with automapper. (Not to be used outside of this case)
    /// </summary>
    public sealed class StructureGroupActionsModel
    {
        /// <summary>
        /// Database ID for Structure Group
        /// </summary>
        public long StructureGroups_Id { get; set; }

        /// <summary>
        /// Structure in which the Structure Group belongs
        /// </summary>
        public long Structures_Id { get; set; }

        /// <summary>
        /// Navigation to the structure given by Structures_Id for this structure group.
        /// </summary>
        public StructureActionsModel Structure { get; set; }
    }
}
