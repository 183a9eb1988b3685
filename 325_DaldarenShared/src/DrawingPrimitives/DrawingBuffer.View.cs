using System;
using System.Drawing;

// What part 020's drawing views do with their drawing: it is made for a context, cleared, has
// entity groups added, replaced and removed as the job changes, is told when a batch of changes
// is done, reckons the bounds of what is shown, and carries the page unit and the background
// color the job hints at (written from part 020's callers; no part declares them).
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class PrimitiveBuffer
    {
        /// <summary>
        /// What a buffer of primitives is made for.
        /// </summary>
        public enum ContextType
        {
            None,
            View
        }

        /// <summary>
        /// Raised when a batch of changes to the buffer is done.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler CollectionModified;

        /// <summary>
        /// Whether any primitive of the buffer is a group.
        /// </summary>
        public bool ContainsGroupPrimitives
        {
            get
            {
                foreach (Primitive primitive in _items)
                {
                    if (primitive is GroupPrimitive)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Takes the primitive out; false when the buffer does not hold it.
        /// </summary>
        public bool Remove(Primitive primitive)
        {
            return _items.Remove(primitive);
        }

        /// <summary>
        /// Puts the new primitive in the old one's place (at the end when the old one is not held).
        /// </summary>
        public void Replace(Primitive oldPrimitive, Primitive newPrimitive)
        {
            int index = _items.IndexOf(oldPrimitive);
            if (index < 0)
                _items.Add(newPrimitive);
            else
                _items[index] = newPrimitive;
        }

        /// <summary>
        /// Tells the buffer a batch of changes is done: bounds kept from before are dropped and
        /// CollectionModified is raised.
        /// </summary>
        public void OnCollectionModified()
        {
            InvalidateCachedWorldBounds(false);
            CollectionModified?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class DrawingBuffer
    {
        /// <summary>
        /// A drawing made for the context (a view's drawing).
        /// </summary>
        public DrawingBuffer(PrimitiveBuffer.ContextType context) : this()
        {
            BufferContext = context;
        }

        public PrimitiveBuffer.ContextType BufferContext { get; }

        /// <summary>
        /// The page unit the drawing's coordinates are drawn in.
        /// </summary>
        public GraphicsUnit ModelUnits { get; set; } = GraphicsUnit.Pixel;

        /// <summary>
        /// The color mask whose fill the job gives as the view's background.
        /// </summary>
        public Mask BackgroundColorHint { get; set; }

        /// <summary>
        /// Takes every primitive out.
        /// </summary>
        public void Clear()
        {
            _primitives.Clear();
        }

        public void OnCollectionModified()
        {
            _primitives.OnCollectionModified();
        }

        /// <summary>
        /// Widens the bounds by those of the primitives the checker shows (of all with none; the
        /// members of groups when recursive).
        /// </summary>
        public void CalculateWorldBounds(VisibilityChecker visibilityChecker, DrawingInfo.VisibilityModifiers modifiers, bool recursive, ref RectangleF bounds)
        {
            CalculateWorldBounds(_primitives, visibilityChecker, modifiers, recursive, ref bounds);
        }

        internal static void CalculateWorldBounds(PrimitiveBuffer primitives, VisibilityChecker visibilityChecker, DrawingInfo.VisibilityModifiers modifiers, bool recursive, ref RectangleF bounds)
        {
            foreach (Primitive primitive in primitives)
            {
                if (!primitive.HasBounds || (visibilityChecker != null && !visibilityChecker.IsVisible(primitive, modifiers)))
                    continue;
                GroupPrimitive group = primitive as GroupPrimitive;
                if (recursive && group != null && !(group is TransformedGroupPrimitive))
                {
                    CalculateWorldBounds(group.Primitives, visibilityChecker, modifiers, true, ref bounds);
                    continue;
                }
                RectangleF r = primitive.WorldBounds();
                if (r.IsEmpty)
                    continue;
                bounds = bounds.IsEmpty ? r : RectangleF.Union(bounds, r);
            }
        }
    }
}
