namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    using System;

    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// Query helper entity.
    /// </summary>
    [Serializable]
    public class QueryHelper : Notifiable
    {
        /// <summary>
        /// A value which represents the id
        /// </summary>
        private Guid _id;

        /// <summary>
        /// A value which represents the name
        /// </summary>
        private string _name;

        /// <summary>
        /// Gets or sets id
        /// </summary>
        public Guid Id
        {
            get
            {
                return this._id;
            }

            set
            {
                // The change notification fires only when the value really changes.
                if (this._id != value)
                {
                    this._id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Gets or sets name
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                if (this._name != value)
                {
                    this._name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the QueryHelper class.
        /// </summary>
        /// <param name="id">The ID of the query.</param>
        /// <param name="name">The name of the query.</param>
        public QueryHelper(Guid id, string name)
        {
            this._id = id;
            this._name = name;
        }

        #endregion Constructor
    }
}
