/*
 * Holds a settable structure model and a ServiceReloaded event, on top of the base project-service
 * contract.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Management.Projects.EntityFramework.Models;
    using System;
    using System.Runtime.CompilerServices;

    public interface ISyncService : IBaseProjectService
    {
        event EventHandler ServiceReloaded;

        StructureModel Structure { get; set; }
    }
}
