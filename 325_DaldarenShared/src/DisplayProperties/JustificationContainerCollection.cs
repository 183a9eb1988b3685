using System;
using System.Collections;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Container class to hold framing justification Types and possibly the Offsets.
    /// </summary>
    [Serializable]
    public class JustificationContainerCollection : CollectionBase
    {
        /// <summary>
        /// Add a new justification container
        /// </summary>
        /// <param name="jc">New container to be added</param>
        /// <returns>Pos in collection where the new container has been added</returns>
        public int Add(JustificationContainer jc)
        {
            // Going through List runs CollectionBase validation, which rejects a null container;
            // the return value is the new entry's index.
            return List.Add(jc);
        }

        /// <summary>
        /// Insert a new justification container
        /// </summary>
        /// <param name="index">Where to insert the new container</param>
        /// <param name="jc">New container to be added</param>
        public void Insert(int index, JustificationContainer jc)
        {
            // An index equal to Count appends; a negative index or one past Count throws
            // ArgumentOutOfRangeException.
            List.Insert(index, jc);
        }

        /// <summary>
        /// Read-only; entries are replaced only by Insert.
        /// </summary>
        public JustificationContainer this[int index]
        {
            get
            {
                return GetItem(index);
            }
        }

        /// <summary>
        /// Gets the Justification container at the index
        /// </summary>
        /// <param name="index">Index of the container</param>
        public JustificationContainer GetItem(int index)
        {
            return (JustificationContainer)List[index];
        }

        /// <summary>
        /// Find the container by the Justification Type
        /// </summary>
        /// <param name="enumValue">Justification Type to find</param>
        /// <returns>The container</returns>
        public JustificationContainer Find(int enumValue)
        {
            // The first entry with a matching EnumValue wins, so a later duplicate is never
            // returned; null means no match.
            foreach (JustificationContainer jc in this)
            {
                if (jc.EnumValue == enumValue)
                    return jc;
            }

            return null;
        }

        /// <summary>
        /// Find the container by the Justification Type
        /// </summary>
        /// <param name="name">Justification Type Name to find</param>
        /// <returns>The container</returns>
        public JustificationContainer Find(string name)
        {
            foreach (JustificationContainer jc in this)
            {
                // As with the type lookup, the first equal name wins.
                if (jc.Name == name)
                    return jc;
            }

            return null;
        }
    }
}
