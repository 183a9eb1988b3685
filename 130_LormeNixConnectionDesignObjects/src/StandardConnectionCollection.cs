using System;
using LormeNix.ConnectionDesign.Interfaces;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Defines a standard connection collection
    /// </summary>
    [Serializable]
    public class StandardConnectionCollection : List<StandardConnection>, IStandardConnectionCollection
    {
        #region Constructors

        /// <summary>
        /// StandardConnectionCollection constructor
        /// </summary>
        public StandardConnectionCollection()
            : base()
        {
        }

        /// <summary>
        /// Overloaded StandardConnectionCollection constructor, copies the StandardConnectionCollection passed in
        /// </summary>
        /// <param name="standardConnectionCollection">The StandardConnectionCollection to copy</param>
        public StandardConnectionCollection(StandardConnectionCollection standardConnectionCollection)
            : base()
        {
            // Shares the connection objects with the source; it does not copy them.
            AddRange(standardConnectionCollection);
        }
        #endregion

        #region IStandardConnectionCollection Members

        /// <summary>
        /// Associate a specific IStandardConnection at the specified index.
        /// </summary>
        IStandardConnection IStandardConnectionCollection.this[int index]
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
        IEnumerator<IStandardConnection> IEnumerable<IStandardConnection>.GetEnumerator()
        {
            for (int index = 0; index < this.Count; index++)
            {
                yield return this[index];
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the requested StandardConnection
        /// </summary>
        /// <param name="index">Designates the specific member of the list to return</param>
        public virtual StandardConnection this[int index]
        {
            get
            {
                // Out-of-range reads give null.
                if (0 <= index && index < this.Count)
                    return (base[index]);

                return (null);
            }
            set
            {
                if (0 <= index && index < this.Count)
                    base[index] = value;
                else
                    throw (new IndexOutOfRangeException("StandardConnectionCollection index is out of range."));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the standard connections with a given loading condition guid
        /// </summary>
        /// <param name="loadingConditionGuid">loading condition guid</param>
        public StandardConnectionCollection GetStandardConnectionsUsingLoadingCondition(Guid loadingConditionGuid)
        {
            StandardConnectionCollection standardConnections = new StandardConnectionCollection();
            foreach (StandardConnection curStandardConnection in this)
            {
                if (curStandardConnection.LoadingConditionID == loadingConditionGuid)
                {
                    standardConnections.Add(curStandardConnection);
                }
            }
            return standardConnections;
        }

        /// <summary>
        /// Gets all the standard connections that include the specified construct
        /// </summary>
        /// <param name="constructGuid">construct guid</param>
        public StandardConnectionCollection GetStandardConnectionsUsingConstruct(Guid constructGuid)
        {
            StandardConnectionCollection standardConnections = new StandardConnectionCollection();
            foreach (StandardConnection curStandardConnection in this)
            {
                // A connection matches if the construct is on either side, supporting or
                // supported.
                if ((curStandardConnection.SupportingConstructID == constructGuid) ||
                    (curStandardConnection.SupportedConstructID == constructGuid))
                {
                    standardConnections.Add(curStandardConnection);
                }
            }
            return standardConnections;
        }

        /// <summary>
        /// Indicates whether this standard connection collection contains the specified standard connection
        /// </summary>
        /// <param name="standardConnectionGuid">the ID of the standard connection to look for</param>
        /// <returns>a boolean</returns>
        public bool Contains(Guid standardConnectionGuid)
        {
            // Find uses the shown ID; items that are null would throw here.
            return Find(x => x.ID == standardConnectionGuid) != null;
        }

        /// <summary>
        /// Copies a StandardConnectionCollection to another
        /// </summary>
        /// <param name="from">the StandardConnectionCollection to copy</param>
        public virtual void Copy(StandardConnectionCollection from)
        {
            if (from == null || this == from)
                return;

            this.Clear();

            int size = from.Count;
            for (int i = 0; i < size; i++)
            {
                // Each entry is copied into a fresh object with its own connector list.
                StandardConnection fieldVerificationAttributes = new StandardConnection();
                fieldVerificationAttributes.Copy(from[i]);
                this.Add(fieldVerificationAttributes);
            }
        }

        /// <summary>
        /// Create a new instance of this object with different memory references
        /// </summary>
        /// <returns>a StandardConnectionCollection copy of this object</returns>
        public virtual object Clone()
        {
            StandardConnectionCollection connectionTypes = (StandardConnectionCollection)this.MemberwiseClone();
            // A new backing array, so the loop below does not write into this list's array.
            connectionTypes.Capacity++;
            connectionTypes.Capacity--;
            for (int i = 0; i < connectionTypes.Count; i++)
            {
                // Each clone still shares its PreferredConnectors list with the source.
                connectionTypes[i] = (StandardConnection)this[i].Clone();
            }
            return connectionTypes;
        }

        #endregion
    }
}
