using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;

// A job's saved 3D views (bookmarks), looked up by kind of view, renderer and viewed entity
// (written from part 020's 3D view commands; no part declares it).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Bookmarks in the order they were added. A bookmark's renderer is the first line of its
    /// ViewInfo (the renderer's type name).
    /// </summary>
    [Serializable]
    public class BookmarkCollection : List<ViewBookmark>
    {
        public BookmarkCollection()
        {
        }

        public BookmarkCollection(IEnumerable<ViewBookmark> bookmarks)
            : base(bookmarks)
        {
        }

        /// <summary>
        /// The bookmarks of the kind of view and renderer (any renderer for null).
        /// </summary>
        public BookmarkCollection GetAllOfType(ViewType viewType, string rendererName)
        {
            return new BookmarkCollection(this.Where(b => b != null && b.ViewType == viewType && IsOfRenderer(b, rendererName)));
        }

        /// <summary>
        /// The bookmarks of the kind of view and renderer that show the entity (all entities for an
        /// empty ID).
        /// </summary>
        public BookmarkCollection GetAllOfType(ViewType viewType, string rendererName, Guid viewedEntityID)
        {
            BookmarkCollection ofType = GetAllOfType(viewType, rendererName);
            if (viewedEntityID == Guid.Empty)
                return ofType;
            return new BookmarkCollection(ofType.Where(b => b.ViewedEntityID == viewedEntityID));
        }

        public IEnumerable<string> GetAllBookmarkNames()
        {
            return this.Where(b => b != null).Select(b => b.BookmarkName).ToList();
        }

        private static bool IsOfRenderer(ViewBookmark bookmark, string rendererName)
        {
            if (string.IsNullOrEmpty(rendererName))
                return true;
            string info = bookmark.ViewInfo ?? string.Empty;
            int end = info.IndexOf('\n');
            string bookmarkRenderer = end < 0 ? info : info.Substring(0, end);
            return string.Equals(bookmarkRenderer, rendererName, StringComparison.Ordinal);
        }
    }
}
