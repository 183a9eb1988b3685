/*
 * Keeps a list of StructureTrussConnection items that supports order-independent comparison,
 * cloning copy and custom serialization. Field values move through SerializationHelper in both the
 * serialization constructor and GetObjectData. The TrussConnections getter creates an empty list
 * whenever the field is null, so callers never receive null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Truss
{
    [Serializable]
    public class StructureTrussConnections : ISerializable
    {
        private List<StructureTrussConnection> trussConnections = new List<StructureTrussConnection>();

        public StructureTrussConnections() { }

        public StructureTrussConnections(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        public List<StructureTrussConnection> TrussConnections
        {
            get
            {
                // Covers a null field left by deserialization or by GetObjectData, and also a null
                // passed to the setter.
                if (trussConnections == null)
                    trussConnections = new List<StructureTrussConnection>();

                return trussConnections;
            }
            set
            {
                trussConnections = value;
            }
        }

        public bool AreSame(StructureTrussConnections checkTrussConnections)
        {
            // A null argument is not handled here. Equal counts are required first, then each
            // element of this list only needs some element of the other list for which AreSame is
            // true.
            if (this.TrussConnections.Count != checkTrussConnections.TrussConnections.Count)
                return false;

            // Order does not matter, but a match is not used up, so [A, A] and [A, B] compare the
            // same when both of this list's A entries match A.
            foreach (StructureTrussConnection thisCon in this.TrussConnections)
            {
                bool connectionFound = false;
                foreach (StructureTrussConnection checkCon in checkTrussConnections.TrussConnections)
                {
                    if(thisCon.AreSame(checkCon))
                    {
                        connectionFound = true;
                        break;
                    }
                }

                if (!connectionFound)
                {
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Copies the attributes of the "from" into "this" instance.
        /// </summary>
        /// <param name="from"></param>
        public void Copy(StructureTrussConnections from)
        {
            // Without the self check, the Clear below would empty the source list itself, and the
            // copy would end up empty.
            if (from == null || object.ReferenceEquals(this, from))
                return;

            TrussConnections.Clear();
            foreach (StructureTrussConnection trussCon in from.TrussConnections)
            {
                // Adds whatever Clone returns for each source connection rather than the source's
                // own object.
                StructureTrussConnection newTrussCon = trussCon.Clone();

                TrussConnections.Add(newTrussCon);
            }            
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // An empty list is written as null; the getter later recreates an empty list on this
            // instance, so callers still see an empty collection.
            if (this.trussConnections != null && this.trussConnections.Count == 0)
            {
                this.trussConnections = null;            
            }
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
