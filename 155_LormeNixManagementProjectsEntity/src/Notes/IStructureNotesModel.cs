/*
 * Declares paired delivery and summary notes, each as text, a CommonNoteModel and an id, on top of
 * the business-object and cache contracts.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using System;

namespace LormeNix.Management.Projects.EntityFramework.Models.Notes
{
    public interface IStructureNotesModel : IBusinessObjectModel, IManagementBusinessObject, ICacheable
    {
        string DeliveryNote { get; set; }
        string SummaryNote { get; set; }
        CommonNoteModel DeliveryNoteModel { get; set; }
        CommonNoteModel SummaryNoteModel { get; set; }
        /// <summary>
        /// Nullable, so either note id may be absent.
        /// </summary>
        Guid? DeliveryNotesId { get; set; }
        Guid? SummaryNotesId { get; set; }
    }
}
