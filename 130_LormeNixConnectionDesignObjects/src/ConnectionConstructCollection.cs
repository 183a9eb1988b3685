using System;
using LormeNix.ConnectionDesign.Interfaces;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// A collection of ConnectionConstruct objects.
    /// </summary>
    [Serializable]
    public class ConnectionConstructCollection : List<ConnectionConstruct>, IConnectionConstructCollection
    {
        #region Constructors

        /// <summary>
        /// ConnectionConstructCollection constructor
        /// </summary>
        public ConnectionConstructCollection()
            : base()
        {
        }

        /// <summary>
        /// Overloaded ConnectionConstructCollection constructor, which copies the collection passed in.
        /// </summary>
        /// <param name="connectionConstructCollection">The ConnectionConstructCollection to base this ConnectionConstructCollection from.</param>
        public ConnectionConstructCollection(ConnectionConstructCollection connectionConstructCollection)
            : base()
        {
            // Only the references are added, so both collections hold the same construct objects.
            AddRange(connectionConstructCollection);
        }

        #endregion

        #region IConnectionConstructCollection Members

        /// <summary>
        /// Associate a specific ConnectionConstructCollection at the specified index.
        /// </summary>
        IConnectionConstruct IConnectionConstructCollection.this[int index]
        {
            get
            {
                return (base[index]);
            }
        }

        /// <summary>
        /// Returns the enumerator (IEnumerable interface).
        /// </summary>
        /// <returns>The enumerator for this object.</returns>
        IEnumerator<IConnectionConstruct> IEnumerable<IConnectionConstruct>.GetEnumerator()
        {
            for (int index = 0; index < this.Count; index++)
            {
                yield return this[index];
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the requested Construct
        /// </summary>
        /// <param name="index">Designates the specific member of the list to return</param>
        public ConnectionConstruct this[int index]
        {
            get
            {
                // Out-of-range reads give null rather than throwing.
                if (0 <= index && index < this.Count)
                    return (base[index]);

                return (null);
            }
            set
            {
                if (0 <= index && index < this.Count)
                    base[index] = value;
                else
                    throw (new IndexOutOfRangeException("ConstructCollection index is out of range."));
            }
        }

        /// <summary>
        /// Gets or sets the requested Construct
        /// </summary>
        /// <param name="guid">ID of the construct</param>
        public ConnectionConstruct this[Guid guid]
        {
            get
            {
                // An unknown ID gives -1, so the result is null.
                return (this[GetIndex(guid)]);
            }
            set
            {
                int index = GetIndex(guid);
                // Setting by an unknown ID is silently ignored, unlike the int setter, which
                // throws.
                if (0 <= index && index < this.Count)
                    base[index] = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the construct details for a given support type ( Wall, Truss,..)
        /// </summary>
        /// <param name="supportType">the construct support type to find</param>
        /// <returns>a connectionConstructCollection</returns>
        public ConnectionConstructCollection GetConstructsOfSupportType(ConstructSupportType supportType)
        {
            ConnectionConstructCollection connectionConstructCollection = new ConnectionConstructCollection();
            foreach (ConnectionConstruct curConstruct in this)
            {
                if (curConstruct.SupportType == supportType)
                {
                    // The result holds the same construct objects, not copies.
                    connectionConstructCollection.Add(curConstruct);
                }
            }
            return connectionConstructCollection;
        }

        /// <summary>
        /// Gets the specific Connection Construct
        /// </summary>
        /// <param name="guid">the Construct ID</param>
        /// <returns>The location of Construct whith the same ID as the one that was passed in. -1 if no such Construct exists.</returns>
        private int GetIndex(Guid guid)
        {
            int index = -1;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ID == guid)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Copies a ConnectionConstructCollection to another
        /// </summary>
        /// <param name="from">the ConnectionConstructCollection to copy</param>
        public virtual void Copy(ConnectionConstructCollection from)
        {
            if (from == null || this == from)
                return;

            this.Clear();

            int size = from.Count;
            for (int i = 0; i < size; i++)
            {
                // Each construct is copied into a fresh object, so its entity type map is
                // separate; the image is still shared.
                ConnectionConstruct fieldVerificationAttributes = new ConnectionConstruct();
                fieldVerificationAttributes.Copy(from[i]);
                this.Add(fieldVerificationAttributes);
            }
        }

        /// <summary>
        /// Create a new instance of this object with different memory references
        /// </summary>
        /// <returns>a ConnectionConstructCollection copy of this object</returns>
        public virtual object Clone()
        {
            ConnectionConstructCollection constructs = (ConnectionConstructCollection)this.MemberwiseClone();
            // A new backing array, so the loop below does not write into this list's array.
            constructs.Capacity++;
            constructs.Capacity--;
            for (int i = 0; i < constructs.Count; i++)
            {
                // Each item is cloned shallowly, so the entity type maps and images stay shared
                // with the source.
                constructs[i] = (ConnectionConstruct)this[i].Clone();
            }
            return constructs;
        }

        #endregion
    }
}
