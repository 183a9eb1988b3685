/*
 * Records one user's placement of a QueryModel as a gadget, with per-user values for refresh rate,
 * refresh on focus, filter content, name, data source id and scroll position. The query link is
 * held as both an id and a reference, kept in step in the same way as Query's metadata link.
 * FilterContent and BusinessObjectMetadataId read as null whenever a loaded QueryModel's metadata
 * id differs from the stored one. This means saved filter content is ignored once the query's data
 * source has changed.
 */
using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Entity representing a gadget a members choice
    /// </summary>
    public class UserSelectedGadget : CacheableEntity
    {
        #region Fields
        /// <summary>
        /// The type is nullable, so "not set" is kept apart from every RefreshRate value.
        /// </summary>
        private RefreshRate? _refreshRate;
	    private Guid _usersId;
	    private Guid _queryModelId;
        private string _name;
        private string _filterContent;
        private Guid? _businessObjectMetadataId;
        private int _scrollPosition;
        /// <summary>
        /// The type is nullable, so "not set" is kept apart from both true and false.
        /// </summary>
        private bool? _refreshOnFocus;

		#endregion Fields

        #region Constructors

		/// <summary>
		/// The default constructor.
		/// </summary>
		public UserSelectedGadget()
        {
        }

		/// <summary>
		/// The id based constructor.
		/// </summary>
		/// <param name="id">The UserSelectedGadgets id.</param>
		public UserSelectedGadget(Guid id) : base(id)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserSelectedGadget"/> class.
		/// </summary>
		/// <param name="id">The UserSelectedGadgets id.</param>
		/// <param name="usersId">The Users' primary key.</param>
		/// <param name="queryModelId">The QueryModels' primary key.</param>
        /// <param name="refreshRate">refresh Rate.</param>
		/// <param name="timeStamp">The UserSelectedGadgets time stamp.</param>
        public UserSelectedGadget(Guid id, Guid usersId, Guid queryModelId, RefreshRate? refreshRate, string filterContent, string name, Guid? businessObjectMetadataId, bool? refreshOnFocus, System.Data.SqlTypes.SqlBinary timeStamp) : this(id)
		{
					_usersId = usersId;
					_queryModelId = queryModelId;
                    _refreshRate = refreshRate;
                    _filterContent = filterContent;
                    _name = name;
                    _businessObjectMetadataId = businessObjectMetadataId;
                    _refreshOnFocus = refreshOnFocus;
					// TimeStamp is the base entity's property and is set last, after all the
					// fields.
					TimeStamp = timeStamp;
		}

		#endregion Constructors

        #region Properties
		public RefreshRate? RefreshRate
		{
			get
			{
				return _refreshRate;
			}
			set
			{
				this.Set(ref _refreshRate, value, "RefreshRate");
			}
		}
				
		public Guid UsersId
		{
			get
			{
				return _usersId;
			}
			set
			{
				this.Set(ref _usersId, value, "UsersId");
			}
		}

		public Guid QueryModelId
		{
			get
			{
				return _queryModelId;
			}
			set
			{
                // The reference is dropped only when Set reports a change and the loaded model's
                // Id differs from the new id. Unlike Query's id setter, no QueryModel notification
                // is raised here.
                if (this.Set(ref _queryModelId, value, "QueryModelId") && _queryModel != null && _queryModelId != _queryModel.Id)
                {
                    _queryModel = null;
                }
			}
		}
		
		/// <summary>
		/// The id above is the stored link, and this reference is tied to _queryModelId through the
		/// Associate attribute.
		/// </summary>
		[Associate("_queryModelId", true)]
		private QueryModel _queryModel;

		public QueryModel QueryModel
		{
			get
			{
				return _queryModel;
			}
			set
			{
                if (!ReferenceEquals(_queryModel, value))
                {
                    _queryModel = value;
                    // The reference must be stored before QueryModelId is set, so the id setter
                    // sees a matching Id and keeps it. A null value sets the id to Guid.Empty.
                    QueryModelId = value != null ? value.Id : Guid.Empty;
                    OnPropertyChanged(() => QueryModel);
                }
			}
		}
        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { this.Set(ref _name, value, "Name"); }
        }

        /// <summary>
        /// Gets or sets the filter content.
        /// </summary>
        public string FilterContent
        {
            get
            {
                // For example, if the loaded model's metadata id is A and the stored id is B, the
                // getter returns null. With no model loaded, the stored content is returned.
                if(!DataSourceMatchesModel)
                {
                    return null;
                }
                return _filterContent;
            }
            // The setter stores the value even during a mismatch, so content written then reads
            // back as null until the ids match again.
            set { this.Set(ref _filterContent, value, "FilterContent"); }
        }

        private bool DataSourceMatchesModel
        {
            get
            {
                // Comparing a Guid with a Guid? is lifted, so a null stored id never matches a
                // loaded model and both getters return null. With no model loaded, the result is
                // always true.
                return (_queryModel == null) || (_queryModel.BusinessObjectMetadataId == _businessObjectMetadataId);
            }
        }

        /// <summary>
        /// BusnessObjectMetadataId
        /// </summary>
        public Guid? BusinessObjectMetadataId
        {
            get
            {
                if (!DataSourceMatchesModel)
                {
                    return null;
                }
                return _businessObjectMetadataId;
            }
            // As with FilterContent, the raw value is stored, but the getter hides it while the
            // loaded model points at different metadata.
            set { this.Set(ref _businessObjectMetadataId, value, "BusinessObjectMetadataId"); }
        }

        /// <summary>
        /// scroll position
        /// </summary>
        public int ScrollPosition
        {
            get 
            {
                return _scrollPosition;
            }
            set
            {
                this.Set(ref _scrollPosition, value, "ScrollPosition");
            }
        }

        /// <summary>
        /// Refresh when the host re-gains focus
        /// </summary>
        public bool? RefreshOnFocus
        {
            get
            {
                return _refreshOnFocus;
            }
            set
            {
                this.Set(ref _refreshOnFocus, value, "RefreshOnFocus");
            }
        }
        #endregion Properties
    }
}
