using System.Collections.Generic;

// The history of a view's zooms (bookmarks), walked back and forward like a browser's (written
// from the views' and the zoom handler's calls; no part declares it).
namespace Daldaren.UI
{
    /// <summary>
    /// A bounded history: Add puts an entry after the current one (dropping those ahead of it),
    /// GoBack and GoForward move through it and return the entry moved to (null at either end).
    /// The oldest entries go when the capacity is passed.
    /// </summary>
    public class ForwardBackCollection
    {
        private readonly List<object> items = new List<object>();
        private readonly int capacity;
        private int current = -1;

        public ForwardBackCollection(int capacity)
        {
            this.capacity = capacity < 1 ? 1 : capacity;
        }

        public int Count { get { return items.Count; } }

        public bool IsEmpty()
        {
            return items.Count == 0;
        }

        public void Add(object item)
        {
            if (current < items.Count - 1)
                items.RemoveRange(current + 1, items.Count - current - 1);
            items.Add(item);
            while (items.Count > capacity)
                items.RemoveAt(0);
            current = items.Count - 1;
        }

        public object GoBack()
        {
            if (current <= 0)
                return null;
            current--;
            return items[current];
        }

        public object GoForward()
        {
            if (current >= items.Count - 1)
                return null;
            current++;
            return items[current];
        }

        public object PeekBack()
        {
            return current > 0 ? items[current - 1] : null;
        }

        public object PeekForward()
        {
            return current >= 0 && current < items.Count - 1 ? items[current + 1] : null;
        }

        public object PeekCurrent()
        {
            return current >= 0 && current < items.Count ? items[current] : null;
        }

        public void Clear()
        {
            items.Clear();
            current = -1;
        }
    }
}
