using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.EngineeringApp;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.EngineeringApp.Interfaces;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// The minimums.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [Serializable]
    [PersistentlySerializable]
    sealed public class Minimums<T> : XmlSerializableBase, IMinimums
    where T : struct
    {
        /// <summary>
        /// An empty set (for the serializer).
        /// </summary>
        public Minimums()
        {
        }

        /// <summary>
        /// A set holding the given values (part 086's plate defaults copy them so).
        /// </summary>
        public Minimums(T[] values)
        {
            Values = values;
        }

        /// <summary>
        /// The data for this entity type.
        /// </summary>
        T[] _values = new T[0];

        /// <summary>
        /// Gets or sets the values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        public T[] Values
        {
            get
            {
                return _values;
            }

            set
            {
                // Null becomes an empty array, so Count reports 0 rather than throwing.
                _values = value ?? new T[0];
            }
        }

        /// <summary>
        /// The entity type id.
        /// </summary>
        Guid _entityTypeId = Guid.Empty;

        /// <summary>
        /// Gets or sets the entity type id.
        /// </summary>
        /// <value>
        /// The entity type id.
        /// </value>
        public Guid EntityTypeId
        {
            get
            {
                return _entityTypeId;
            }
            set
            {
                _entityTypeId = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="T"/> at the specified index.
        /// </summary>
        /// <value>
        /// The value for the specified index.
        /// </value>
        /// <param name="i">The i.</param>
        public T this[int i]
        {
            get
            {
                // Out-of-range indexes throw IndexOutOfRangeException; there is no bounds check
                // beyond the array's own.
                return _values[i];
            }
            set
            {
                _values[i] = value;
            }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        public int Count
        {
            get
            {
                return _values.Length;
            }
        }

        /// <summary>
        /// Gets the value at a specified index
        /// </summary>
        /// <param name="i">The index</param>
        object IMinimums.this[int i]
        {
            get
            {
                // The value type is boxed here for the non-generic interface, so writes to the
                // result never reach the stored array.
                return _values[i];
            }
        }

        /// <summary>
        /// Called when the object is deserialized.
        /// </summary>
        /// <param name="context">The context.</param>
        [System.Runtime.Serialization.OnDeserialized]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            if (_values == null)
            {
                // Binary deserialization skips field initializers; a missing array is reset to
                // empty so Count and indexing stay usable.
                Values = null;
            }
        }
    }
}
