using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.UI
{
    /// <summary>
    /// The bookmark editor of the 3D views (the view menu's bookmark editor command): it shows the
    /// names of the job's bookmarks of the view's type, renderer and entity in a property grid, and
    /// once the grid closes renames them in order, the ones taken off the end of the list being
    /// deleted (written from the 3D view command handler's calls; no part declares it).
    /// </summary>
    internal static class ProjectionBookmarkEditor
    {
        private static BookmarkCollection editedBookmarks;
        private static BookmarkNamesProperties editedProperties;

        /// <summary>
        /// The job's bookmarks (set before the editor opens).
        /// </summary>
        public static BookmarkCollection Bookmarks { get; set; }

        /// <summary>
        /// The 3D view whose bookmarks are being edited, or null.
        /// </summary>
        public static ProjectionView CurrentProjectionView { get; set; }

        /// <summary>
        /// Gives the step a modal property grid of the names of the bookmarks of the view type,
        /// renderer and viewed entity.
        /// </summary>
        public static void CreatePropertyGridStyle(CommandStep step, ProjectionView view, ViewType viewType, string rendererName, Guid viewedEntityID)
        {
            CurrentProjectionView = view;
            editedBookmarks = Bookmarks == null ? new BookmarkCollection() : Bookmarks.GetAllOfType(viewType, rendererName, viewedEntityID);
            editedProperties = new BookmarkNamesProperties(editedBookmarks.Select(b => b.BookmarkName).ToArray());
            step.ModalGridStyle = new PropertyGridSingleObjectStyle(editedProperties.DisplayPropertyName, editedProperties);
        }

        /// <summary>
        /// Takes the names edited in the grid: bookmark i gets name i; bookmarks past the end of the
        /// edited list are deleted from the job's bookmarks.
        /// </summary>
        public static void SavePropertyGridStyle(CommandStep step)
        {
            if (editedProperties == null || editedBookmarks == null)
                return;
            string[] names = editedProperties.BookmarkNames ?? new string[0];
            for (int i = 0; i < editedBookmarks.Count; i++)
            {
                ViewBookmark bookmark = editedBookmarks[i];
                if (i < names.Length)
                {
                    if (!string.IsNullOrWhiteSpace(names[i]))
                        bookmark.BookmarkName = names[i].Trim();
                }
                else if (Bookmarks != null)
                {
                    Bookmarks.Remove(bookmark);
                }
            }
            editedBookmarks = null;
            editedProperties = null;
        }

        /// <summary>
        /// The bookmark names shown in the editor's grid.
        /// </summary>
        private sealed class BookmarkNamesProperties : DisplayPropertiesBase
        {
            public BookmarkNamesProperties(string[] names)
            {
                BookmarkNames = names;
            }

            public string[] BookmarkNames { get; set; }

            public override string DisplayPropertyName
            {
                get { return "Bookmarks"; }
            }

            public override string DisplayPropertyTypeName
            {
                get { return "Bookmarks"; }
            }
        }
    }
}
