/*
 * Treats two entity collections as equal when both are null, or when they have the same count and
 * every entity of the first finds an Equals match somewhere in the second. The constructor is
 * private, so callers use the shared Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public class GroupLabelEntityCollectionComparer : IEqualityComparer<EntityCollection>
    {
        private GroupLabelEntityCollectionComparer()
        { }

        #region IEqualityComparer<EntityCollection> Members

        public bool Equals(EntityCollection x, EntityCollection y)
        {
            //Check null items
            if ((object)x == null && (object)y == null)
                return true;

            if ((object)x == null || (object)y == null)
                return false;

            //Check count
            if (x.Count != y.Count)
                return false;

            //Check each item
            foreach (IEntity entity1 in x)
            {
                bool contains = false;
                foreach (IEntity entity2 in y)
                {
                    if (((object)entity1).Equals(entity2))
                    {
                        contains = true;
                        break;
                    }
                }
                if (!contains)
                    return contains;
            }

            //Nothing failed, return success
            return true;
        }

        public int GetHashCode(EntityCollection obj)
        {
            // A constant hash puts every collection in one bucket, so hash-based lookups fall back
            // to Equals for each candidate.
            return 0;
        }
        #endregion

        public static readonly GroupLabelEntityCollectionComparer Instance = new GroupLabelEntityCollectionComparer();
    }
}
