namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    using System;
    using System.Linq;
    using LormeNix.Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Common.BusinessEntities.SystemConfiguration;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

    /// <summary>
    /// The structure's summary and delivery notes as text (the notes a dashboard grid edits for
    /// the structures of its rows, part 144).
    /// </summary>
    public partial class Structure
    {
        /// <summary>
        /// The text of the structure's summary note; setting it changes that note, or gives the
        /// structure a summary note where it has none.
        /// </summary>
        public string Note
        {
            get { return FindNote(ApplicationSelectionListItemType.StructureNoteTypeSummary, SystemSelectionListItemIds.StructureNoteTypeSummary)?.Note; }
            set { SetNote(ApplicationSelectionListItemType.StructureNoteTypeSummary, SystemSelectionListItemIds.StructureNoteTypeSummary, value); }
        }

        /// <summary>
        /// The text of the structure's delivery note; setting it changes that note, or gives the
        /// structure a delivery note where it has none.
        /// </summary>
        public string DeliveryNote
        {
            get { return FindNote(ApplicationSelectionListItemType.StructureNoteTypeDelivery, SystemSelectionListItemIds.StructureNoteTypeDelivery)?.Note; }
            set { SetNote(ApplicationSelectionListItemType.StructureNoteTypeDelivery, SystemSelectionListItemIds.StructureNoteTypeDelivery, value); }
        }

        private ProjectNote FindNote(ApplicationSelectionListItemType noteType, Guid noteTypeId)
        {
            return GetProjectNotes().FirstOrDefault(pn => pn.NoteTypeId == noteTypeId ||
                                                          (pn.NoteType != null && pn.NoteType.ApplicationSelectionListItemType == noteType));
        }

        private void SetNote(ApplicationSelectionListItemType noteType, Guid noteTypeId, string note)
        {
            ProjectNote projectNote = FindNote(noteType, noteTypeId);
            if (projectNote != null)
            {
                projectNote.Note = note;
            }
            else
            {
                GetProjectNotes().Add(new ProjectNote(Id, DatabaseId ?? 0, CommonBusinessObjectType.Structure, note, noteTypeId));
            }
        }
    }
}
