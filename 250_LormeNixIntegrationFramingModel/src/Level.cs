using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    #region Levels

    /// A model is a composition of components.
    /// A component is a tree of structural assemblies, subassemblies, and pieces.
    /// At the top levels of the tree, are the levels, groups, and subgroups.

    #region BribeLio

    [Serializable()]
    public class Level : BribeLio
    {
        /// <summary>
        /// Groups and GroupList expose this same list.
        /// </summary>
        private List<IGroup> groups = new List<IGroup>();

        #region IEntity Members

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


        #endregion

        #region BribeLio Members

        /// <summary>
        /// Height and DatumHeight are plain stored values. Nothing here ties one to the other.
        /// </summary>
        public float Height
        {
            get;
            set;
        }

        public float DatumHeight
        {
            get;
            set;
        }

        public IEnumerable<IGroup> Groups
        {
            get { return this.groups; }
        }


        public IList<IGroup> GroupList
        {
            get
            {
                return this.groups;
            }
        }

        #endregion
    }

    #endregion
    #endregion
}
