using System;
using LormeNix.Defaults;
using LormeNix.Geometry.Utilities;

namespace LormeNix.Loading
{
    /// <summary>
    /// Represents all of the loads on a truss.
    /// </summary>
    [Serializable]
    public class LoadGroupCollection : ExtendedList<LoadGroup>, ICloneable
    {
        #region Attributes
        private GirderLoad _girderInfo;
        #endregion

        #region Properties

        public GirderLoad GirderInfo
        {
            get { return _girderInfo; }
            set { _girderInfo = value; }
        }

        #endregion

        #region Construction
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LoadGroupCollection()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// This function is used for initializing all required variables for this class.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.GirderInfo = null;
        }

        /// <summary>
        /// This function will copy a load group list into this class.
        /// </summary>
        /// <param name="from">Load group list to be copied from.</param>
        public override void Copy(ExtendedList<LoadGroup> from)
        {
            if ((from == null) || (ReferenceEquals(this, from))) 
            {
                return;
            }

            base.Copy(from);
            LoadGroupCollection loadGroup = from as LoadGroupCollection;
            if (loadGroup != null)
            {
                // Builds a new GirderLoad rather than sharing the source's, and keeps GirderInfo
                // null when the source has none. A source that is a plain ExtendedList leaves
                // GirderInfo unchanged.
                this.GirderInfo = (loadGroup.GirderInfo == null) ? null : new GirderLoad();
                if (this.GirderInfo != null)
                {
                    this.GirderInfo.Copy(loadGroup.GirderInfo);
                }
            }
        }

        /// <summary>
        /// This function clones this object.
        /// </summary>
        /// <returns>A clone of this object.</returns>
        public override object Clone()
        {
            // Builds a new list of cloned groups so no LoadGroup is shared with the original.
            LoadGroupCollection loadGroup = new LoadGroupCollection();
            for (int i = 0; i < this.Count; i++)
            {
                loadGroup.Add((LoadGroup)this[i].Clone());
            }
            loadGroup.GirderInfo = (this.GirderInfo == null) ? null : (GirderLoad)this.GirderInfo.Clone();
            return loadGroup;
        }

        #endregion
    }
}
