/*
 * Provides the management notes for the current business object and its project, split into
 * order-transaction notes and structure notes, with a HasChanged event and property-change
 * notification.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Infrastructure.AuditTracking;
    using LormeNix.Management.Projects.EntityFramework.Models;
    using LormeNix.Management.Projects.EntityFramework.Models.Notes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    public interface INotesService : IBaseProjectService, INotifyPropertyChanged
    {
        event EventHandler HasChanged;

        IBusinessObjectModel CurrentModel { get; }

        IBusinessObjectModel CurrentProjectModel { get; }

        IEnumerable<ManagementNoteModel> OrderTransactionManagementNoteModels { get; }

        IEnumerable<ManagementNoteModel> StructureManagementNoteModels { get; }

        /// <summary>
        /// Settable, so callers can hand in the audit manager from outside.
        /// </summary>
        AuditManager AuditManager { get; set; }
    }
}
