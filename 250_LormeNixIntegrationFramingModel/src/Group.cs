/*
 * A node in the framing model's tree. Each group holds child groups and entity items, and exposes
 * each collection twice: as a read-only enumeration for the interface, and as a mutable list for
 * code that builds the tree.
 */
using System;
using System.Collections.Generic;

using LormeNix.FabricatedItems;

using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    #region IGroup

    [Serializable()]
    public class Group : IGroup
    {
        /// <summary>
        /// Subgroups and SubgroupList both return this same list, so anything added through the
        /// list shows up in any later enumeration of Subgroups.
        /// </summary>
        private List<IGroup> subgroups = new List<IGroup>();
        private List<IEntityItem> items = new List<IEntityItem>();

        #region IGroup Members

        public Guid Id
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// An optional labels to classify groups
        /// </summary>
        public Guid? ApplicationSelectionID
        {
            get;
            set;
        }
        public Guid? CuttingSchemeID { get; set; }
        public IEnumerable<IGroup> Subgroups
        {
            get { return this.subgroups; }
        }

        public IEnumerable<IEntityItem> EntityItems
        {
            get { return this.items; }
        }

        #endregion

        #region IStructrualGroup

        /// <summary>
        /// Returns the backing list itself, not a copy. Changing it while Subgroups is being
        /// enumerated throws, as with any List.
        /// </summary>
        public IList<IGroup> SubgroupList
        {
            get
            {
                return this.subgroups;
            }
        }

        public IList<IEntityItem> ItemList
        {
            get
            {
                return this.items;
            }
        }

        #endregion
    }

    #endregion
}
