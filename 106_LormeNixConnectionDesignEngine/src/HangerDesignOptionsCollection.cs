/*
 * A list of hanger design options that can be looked up by position or by connection type. Reads
 * through either indexer return null when nothing matches, while writes throw
 * IndexOutOfRangeException, so callers can probe without catching but must add an entry before
 * assigning to it.
 */
using LormeNix.ConnectionDesign.Objects;
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Engine
{
    public class HangerDesignOptionsCollection : List<HangerDesignOptions>
    {
        #region Constructors
        public HangerDesignOptionsCollection() : base()
        {
        }

        /// <summary>
        /// A null argument gives an empty collection rather than one holding a null entry.
        /// </summary>
        public HangerDesignOptionsCollection(HangerDesignOptions designOptions) : base()
        {
            if (designOptions != null)
            {
                this.Add(designOptions);
            }
        }
        #endregion Constructors

        #region Methods
        #region Accessors (2)
        
        /// <summary>
        /// Hides the List indexer: an out-of-range read returns null instead of throwing, and an
        /// out-of-range write still throws, so assignment can never append.
        /// </summary>
        public new HangerDesignOptions this[int index]
        {
            get
            {
                if (0 <= index && index < this.Count)
                    return base[index];

                return null;
            }

            set
            {
                if (0 <= index && index < this.Count)
                    base[index] = value;
                else
                    throw new IndexOutOfRangeException(@"HangerDesignOptionsCollection index is out of range.");
            }
        }

        /// <summary>
        /// Goes through GetIndex, so with duplicate connection types only the first entry is read
        /// or replaced; a missing type reads as null through the index -1 path above.
        /// </summary>
        public HangerDesignOptions this[ConnectionType connectionType]
        {
            get
            {
                return this[GetIndex(connectionType)];
            }
            set
            {
                int index = GetIndex(connectionType);
                if (0 <= index && index < this.Count)
                    base[index] = value;
                else
                    throw new IndexOutOfRangeException(@"HangerDesignOptionsCollection does not contain Options with ConnectionType: " + connectionType.ToString());
            }
        }

        #endregion Accessors 

        #region Helpers (1)
        
        /// <summary>
        /// Linear scan that stops at the first match and returns -1 when no entry has the type.
        /// </summary>
        private int GetIndex(ConnectionType connectionType)
        {
            int myIndex = -1;
            for (int i = 0; i < this.Count && myIndex == -1; ++i)
            {
                if (this[i].ConnectionType == connectionType)
                    myIndex = i;
            }
            return myIndex;
        }
        #endregion Helpers 
        #endregion Methods
    }
}
