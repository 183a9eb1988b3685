using System.Collections;
using System.Collections.Generic;

// The changes a view router hands its view since the view last drew: one change token per entity
// added, changed or deleted (the tokens are IEntityChangeTokenUI, declared with the entities in
// ServiceInterfaces), and the mask whose fill colour is the view's background (written from part
// 020's views and job tree; no part declares it).
namespace Daldaren.Shared.DrawingPrimitives
{
    public class PrimitiveChangeBuffer : IEnumerable
    {
        private readonly List<object> changes = new List<object>();

        /// <summary>
        /// The mask whose fill colour the view takes for its background.
        /// </summary>
        public Mask BackgroundColorHint { get; set; }

        public int Count { get { return changes.Count; } }

        /// <summary>
        /// Adds an entity's change token.
        /// </summary>
        public void Add(object changeToken)
        {
            if (changeToken != null)
                changes.Add(changeToken);
        }

        public void Clear()
        {
            changes.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return changes.GetEnumerator();
        }
    }
}
