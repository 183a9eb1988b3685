using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
	/// <summary>
	/// UserSelectedNavigationalFilter Entity
	/// </summary>
	public class UserSelectedNavigationalFilter : CacheableEntity, IOrderable
	{
        #region Entity Constants
    	/// <summary>
    	/// Fixed id of a default query.
    	/// </summary>
    	public static readonly Guid MultiFamilyDefaultQueryId = new Guid("4E97FE4F-EF94-478F-A67D-27F90E1B0417");
		#endregion Entity Constants

		#region Constructors

		/// <summary>
		/// The default constructor.
		/// </summary>
		public UserSelectedNavigationalFilter()
        {
        }

		/// <summary>
		/// The id based constructor.
		/// </summary>
		/// <param name="id">The UserSelectedNavigationalFilter id.</param>
		public UserSelectedNavigationalFilter(Guid id) : base(id)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserSelectedNavigationalFilter"/> class.
		/// </summary>
		/// <param name="id">The UserSelectedNavigationalFilter id.</param>
		/// <param name="usersId">The Users' primary key.</param>
		/// <param name="queryModelId">The QueryModels' primary key.</param>
		/// <param name="defaultItem">If the filter is the default.</param>
		/// <param name="itemOrder">The item order.</param>
		/// <param name="timeStamp">The UserSelectedNavigationalFilter time stamp.</param>
		public UserSelectedNavigationalFilter(Guid id, Guid usersId, Guid queryModelId, RefreshRate? refreshRate, bool defaultItem, int itemOrder, System.Data.SqlTypes.SqlBinary timeStamp):this(id)
		{
			_usersId = usersId;
			_queryModelId = queryModelId;
			_refreshRate = refreshRate;
			_defaultItem = defaultItem;
			_itemOrder = itemOrder;
			TimeStamp = timeStamp;
		}

		#endregion Constructors

		#region Fields
		Guid _usersId;
		Guid _queryModelId;
		int _itemOrder;
		bool _defaultItem;
		RefreshRate? _refreshRate;
		#endregion Fields
		
		#region Properties
		
		
		public Guid UsersId
		{
			get
			{
				return _usersId;
			}
			set
			{
				// Assigned directly, so no change notice is raised, unlike the other properties.
				_usersId = value;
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
				this.Set(ref _queryModelId, value, "QueryModelId");
			}
		}
		
		
		public int ItemOrder
		{
			get
			{
				return _itemOrder;
			}
			set
			{
				this.Set(ref _itemOrder, value, "ItemOrder");
			}
		}
		
		
		public bool DefaultItem
		{
			get
			{
				return _defaultItem;
			}
			set
			{
				this.Set(ref _defaultItem, value, "DefaultItem");
			}
		}
		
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
					// Writes the field directly, skipping the QueryModelId notice. Setting the id
					// on its own does not clear a linked query whose id differs.
					_queryModelId = value != null ? value.Id : Guid.Empty;
					OnPropertyChanged( ()=> QueryModel);
				}
			}
		}

        public override string ToString()
        {
            // Falls back to the base text when no query is linked; otherwise the query name is
            // shown, which may be null.
            if (QueryModel == null) return base.ToString();
            return QueryModel.Name;
        }
		#endregion Properties

	}
}
