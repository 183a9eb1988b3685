using System;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    /// <summary>
    /// Provides an implementation of the <see cref="IGridSubFilter"/> interface.
    /// </summary>
    [Serializable]
    public class GridSubFilter : Observable, IGridSubFilter, ICloneable
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="GridSubFilter"/>.
        /// </summary>
        /// <param name="id">The id number of this sub filter relative to other sub filters.</param>
        public GridSubFilter(int id)
        {
            _id = id;
        }
        #endregion

        #region ICloneable

        object ICloneable.Clone()
        {
            // The runtime type is used so subclasses clone as themselves. Every subclass therefore
            // needs a public constructor taking a single int id.
            var clone = (GridSubFilter)Activator.CreateInstance(GetType(), _id);
            clone.CopyFrom(this);
            return clone;
        }

        /// <summary>
        /// Override to copy extra state, calling base. IsModified is copied after IsActive because
        /// setting IsActive can force IsModified to true.
        /// </summary>
        protected virtual void CopyFrom(GridSubFilter sf)
        {
            IsActive = sf.IsActive;
            IsModified = sf.IsModified;

            Name = sf.Name;
            Description = sf.Description;
        }

        #endregion

        #region IGridSubFilter

        /// <summary>
        /// Gets the id of this sub filter.
        /// </summary>
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets or sets whether this sub filter is active.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // IsModified is set only when the value actually changes, and it is never cleared
                // here.
                if (Set(ref _isActive, value, "IsActive"))
                {
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the boolean indication of whether this sub filter's 
        /// inner filter parameters have changed.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
            set { Set(ref _isModified, value, "IsModified"); }
        }

        /// <summary>
        /// Gets or sets the display name of this sub filter.
        /// </summary>
        public string Name
        {
            get { return _name; }
            // Null is stored as an empty string, so Name and Description are never null.
            set { Set(ref _name, value ?? string.Empty, "Name"); }
        }

        /// <summary>
        /// Gets or sets a description of what this sub filter does.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { Set(ref _description, value ?? string.Empty, "Description"); }
        }

        #endregion

        protected override void Init()
        {
            base.Init();
            // These go through the setters so the fields start as empty strings rather than null.
            Name = null;
            Description = null;
        }

        /// <summary>
        /// Holds the value for <see cref="Id"/>.
        /// </summary>
        private readonly int _id;

        /// <summary>
        /// Holds the value for <see cref="IsActive"/>.
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// Holds the value for <see cref="IsModified"/>.
        /// </summary>
        private bool _isModified;

        /// <summary>
        /// Holds the value for <see cref="Name"/>.
        /// </summary>
        private string _name;

        /// <summary>
        /// Holds the value for <see cref="Description"/>.
        /// </summary>
        private string _description;
    }
}
