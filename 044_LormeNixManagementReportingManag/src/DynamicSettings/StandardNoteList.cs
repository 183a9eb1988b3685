/*
 * Loads every standard note, groups the notes under template categories sorted by value, and
 * arranges them as a two-level tree whose category nodes have a three-state check. The constructor
 * marks the notes whose ids appear in a semicolon-separated string and then derives each
 * category's check from its children. GetSettings writes the selection back in that same id
 * format. GetSettingsDisplayRepresentation summarises the selection, and GetValue joins the text
 * of the selected notes. Each note object sits both in the flat list and in its category's
 * Children, so a change made through either one is seen by both, and UpdateNoteCategoryState must
 * run after any change to the notes' selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class StandardNoteList : ObservableObject
    {
        /// <summary>
        /// Returns the live list of category nodes, so the tree view binds straight to it.
        /// </summary>
        public IList<DisplayStandardNote> NoteCategories
        {
            get { return _noteCategories; }
        }

        private readonly List<DisplayStandardNote> _noteCategories = new List<DisplayStandardNote>();
        /// <summary>
        /// Holds the same note instances as the categories' Children, in category-then-title order,
        /// for id lookup and serialisation.
        /// </summary>
        private readonly List<DisplayStandardNote> _standardNotes = new List<DisplayStandardNote>();

        /// <summary>
        /// A piece that does not parse as a Guid, or an id that matches no loaded note, is skipped,
        /// and a repeated id just sets true again; a null or whitespace string leaves every note
        /// unselected.
        /// </summary>
        public StandardNoteList(string initialSelection)
        {
            BuildStandardNoteList();

            if (!string.IsNullOrWhiteSpace(initialSelection))
            {
                var idStrings = initialSelection.Split(';');
                if (idStrings.Length > 0)
                {
                    foreach (var idString in idStrings)
                    {
                        Guid noteId;
                        if (Guid.TryParse(idString, out noteId))
                        {
                            var standardNote = _standardNotes.FirstOrDefault(sn => sn.Id == noteId);
                            if (standardNote != null)
                            {
                                standardNote.IsSelected = true;
                            }
                        }
                    }
                }
            }

            // Runs after the notes are marked so that each category's check reflects the restored
            // selection.
            UpdateNoteCategoryState();
        }

        private void BuildStandardNoteList()
        {
            // Fetches every note once and filters them by category in memory; a note whose
            // CategoryId matches none of the listed categories is never added, so it can't be
            // selected or serialised.
            var notes = new List<StandardNote>(ManagerBCMapper.Instance.GetManagerBC<StandardNoteManagerBC, StandardNote>().GetAllItems(null, Guid.Empty, null) as IEnumerable<StandardNote>);

            foreach (var category in ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
                ApplicationSelectionListCategoryType.TemplateCategory, false).OrderBy(cat => cat.Value))
            {
                var categoryNode = new DisplayStandardNote(category.Id, category.Value, string.Empty, string.Empty, true);
                
                foreach (var note in notes.Where(sn => sn.CategoryId == category.Id).OrderBy(n => n.Title))
                {
                    // Note content is converted by ParsePlainTextFromRichText before it is stored,
                    // and that converted text is what GetValue later returns.
                    var childNote = new DisplayStandardNote(note.Id, note.Title, category.Value,
                                                            FlowDocumentXmlHandler.ParsePlainTextFromRichText(
                                                                note.Content), false);
                    
                    _standardNotes.Add(childNote);
                    categoryNode.Children.Add(childNote);
                }

                _noteCategories.Add(categoryNode);
            }
        }

        /// <summary>
        /// All children selected gives true, none gives false, and a mix gives null; for example, 2
        /// of 3 selected gives null, and a child whose own value is null also leads to null. A
        /// category with no notes gets false.
        /// </summary>
        public void UpdateNoteCategoryState()
        {
            foreach (var category in _noteCategories)
            {
                if (category.Children.Any())
                {
                    if (category.Children.All(c => c.IsSelected == true))
                    {
                        category.IsSelected = true;
                    }
                    else if (category.Children.All(c => c.IsSelected == false))
                    {
                        category.IsSelected = false;
                    }
                    else
                    {
                        category.IsSelected = null;
                    }
                }
                else
                {
                    category.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Output follows the flat list's category-then-title order rather than the input order, so
        /// duplicate input ids come out once; with nothing selected it returns an empty string,
        /// which loads back as no selection.
        /// </summary>
        public string GetSettings()
        {
            var builder = new StringBuilder();

            for (int i = 0; i < _standardNotes.Count; i++)
            {
                if (_standardNotes[i].IsSelected == true)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(";");
                    }
                    builder.Append(_standardNotes[i].Id.ToString());
                }
            }


            return builder.ToString();
        }

        /// <summary>
        /// For example, two selected notes in category A and one in C produce a count of 3 and the
        /// names "A,C" as format arguments {0} and {1}; categories with no selected note are left
        /// out.
        /// </summary>
        public string GetSettingsDisplayRepresentation()
        {
            int numberSelected = 0;
            var builder = new StringBuilder();
            for (int i = 0; i < _noteCategories.Count; i++)
            {
                var childrenSelected = _noteCategories[i].Children.Count(n => n.IsSelected == true);
                if (childrenSelected > 0)
                {
                    numberSelected += childrenSelected;
                    if (builder.Length > 0)
                    {
                        builder.Append(",");
                    }
                    builder.Append(_noteCategories[i].Name);
                }
            }


            return string.Format(ResourceHelper.GetResourceString("DynamicSettings_StandardNoteListDisplayFormat"), numberSelected, builder.ToString());
        }

        /// <summary>
        /// valueKey is not used; each selected note's content is followed by a newline, with an
        /// extra empty line between notes, so notes "x" and "y" give "x", newline, empty line, "y",
        /// newline.
        /// </summary>
        public object GetValue(object valueKey)
        {
            var builder = new StringBuilder();

            bool firstNote = true;
            for (int i = 0; i < _noteCategories.Count; i++)
            {
                for (int j = 0; j < _noteCategories[i].Children.Count; j++)
                {
                    var note = _noteCategories[i].Children[j];

                    if (note.IsSelected == true)
                    {
                        if (!firstNote)
                        {
                            builder.AppendLine("");
                        }

                        builder.AppendLine(note.Content);
                        firstNote = false;
                    }
                }
            }
            return builder.ToString();
        }
    }
}
