/*
 * Adds LormeNix level nodes to a DevExpress GridLevelNodeCollection by unwrapping each one and
 * passing the whole batch in a single AddRange call.
 */
using DevExpress.XtraGrid;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridLevelNodeCollection
    {
        private GridLevelNodeCollection _gridLevelNodeCollection;

        public LormeNixDevExGridLevelNodeCollection(GridLevelNodeCollection collection)
        {
            _gridLevelNodeCollection = collection;
        }

        /// <summary>
        /// The whole array is unwrapped first, so a null element throws before any node reaches the
        /// collection.
        /// </summary>
        public void AddRange(LormeNixDevExGridLevelNode[] nodes)
        {
            List<GridLevelNode> list = new List<GridLevelNode>();
            for (int i = 0; i < nodes.Count(); ++i)
            {
                list.Add(nodes[i].WrappedLevelNode);
            }
            _gridLevelNodeCollection.AddRange(list.ToArray());
        }
    }
}
