/*
 * Settable facility identity and attachment folder settings for projects, structures and
 * transactions, implemented by FacilityModel.
 */
using System;

namespace LormeNix.Management.Projects.EntityFramework.Models.Navigation
{
    public interface IFacilityNavigationNode
    {
        Guid Id { get; set; }
        bool GenerateFoldersById { get; set; }
        string ProjectAttachmentFolder { get; set; }
        string StructureAttachmentFolder { get; set; }
        string TransactionAttachmentFolder { get; set; }
    }
}
