using System;

namespace LormeNix.Management.Projects.EntityFramework.Models.Actions
{
    /// <summary>
    /// Used to store XML BLOB data for Project from Actions (TST & ECS) with a direct reference
    /// and a registered type with with automapper. (Not to be used outside of this case)
    /// </summary>
    public sealed class ProjectActionsModel
    {
        /// <summary>
        /// The Guid of the project created by the program that altered this data
        /// </summary>
        public Guid ProjectsId { get; set; }

        /// <summary>
        /// The Id of this project
        /// </summary>
        public long Projects_Id { get; set; }

        /// <summary>
        /// Project Reference
        /// </summary>
        public string Reference { get; set; }
    }
}
