using System;
using System.ComponentModel;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities.MaterialList
{
    /// <summary>
    /// Represents a Read Only Application category returned with a material list.
    /// </summary>
    [Serializable]
    public class ReadOnlyApplicationCategory : ReadOnlyCategory, IApplicationCategory
    {
        #region Fields
        /// <summary>
        /// Guid.Empty means the category has no parent. SetParent refuses to assign one in that
        /// case.
        /// </summary>
        private readonly Guid _parentId;
        /// <summary>
        /// This stays null until SetParent links it. Parent and ParentApplicationCategory return
        /// null before then.
        /// </summary>
        private ReadOnlyApplicationCategory _parent;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyApplicationCategory"/> class.
        /// </summary>
        /// <param name="id">The Id.</param>
        /// <param name="name">The name.</param>
        /// <param name="isUserDefined">Whether this application category is user defined.</param>
        /// <param name="parentId">The parent Id.</param>
        public ReadOnlyApplicationCategory(Guid id, string name, bool isUserDefined, Guid parentId)
            : base(id, name, isUserDefined)
        {
            _parentId = parentId;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the parent id.
        /// </summary>
        /// <value>The parent id.</value>
        public Guid ParentId
        {
            get { return _parentId; }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public ReadOnlyApplicationCategory Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets the full name (Root + Parent + Name)
        /// </summary>
        /// <value>The full name.</value>
        public override string FullName
        {
            get
            {
                // The full name is built from the parent chain, so it is complete only after
                // SetParent has been called on every ancestor.
                return ApplicationCategory.GetFullName(this);
            }
        }

        /// <summary>
        /// Gets the parent application category.
        /// </summary>
        /// <value>The parent application category.</value>
        IApplicationCategory IApplicationCategory.ParentApplicationCategory
        {
            get
            {
                return _parent;
            }
        }
        #endregion

        #region Internals
        /// <summary>
        /// Sets the parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetParent(ReadOnlyApplicationCategory parent)
        {
            // A root category, with ParentId equal to Guid.Empty, must never be given a parent.
            if (_parentId == Guid.Empty)
            {
                throw new InvalidOperationException("Parent should not be assigned to a Category with no parent id.");
            }

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            // The parent passed in must be the object whose Id equals the stored ParentId.
            if (_parentId != parent.Id)
            {
                throw new ArgumentException("Id does not match Parent", "value");
            }

            // The parent can be set only once. A second call throws even when it passes the same
            // parent.
            if (_parent != null)
            {
                throw new InvalidOperationException("Parent has already been set.");
            }

            _parent = parent;
        }
        #endregion
    }
}
