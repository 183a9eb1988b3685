/*
 * Extends Query with dashboard settings: a description, the refresh rate and refresh on focus,
 * history inclusion, a secure flag, a portal type, a results-count selection list id, permission
 * for per-user refresh rates, and a GadgetModel. Turning IsPublic off through this class also
 * turns IsSecure off. Clone and CreateCopy both copy the inherited state first and then give the
 * result its own GadgetModel clone, so display options are never edited through a copy.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Windows.Threading;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
	/// <summary>
	/// QueryModel Entity
	/// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class QueryModel : Query, ICloneable
	{
		#region Constructors

		/// <summary>
		/// The default constructor.
		/// </summary>
		public QueryModel()
        {
        }

		/// <summary>
		/// The id based constructor.
		/// </summary>
        public QueryModel(System.Guid guid)
            : base(guid)
        {
        }

		/// <summary>
		/// This is the new-record path. No id is assigned, and every setting keeps its field
		/// default, including a fresh GadgetModel, the MaxNumberOfResults100 list item and refresh
		/// on focus set to true.
		/// </summary>
		public QueryModel(System.Guid userId, FilterType filterType, System.Guid businessObjectId)
            : base(userId, filterType, businessObjectId)
		{
		}

        /// <summary>
        /// IsSecure is not a parameter, so it stays false, and GadgetModel stays the default new
        /// instance.
        /// </summary>
        public QueryModel(System.Guid queryId, string description, string name, System.Guid? userId, System.Guid businessObjectMetadataId, string content, bool isPublic, FilterType filterType, RefreshRate refreshRate, bool includeHistory, SqlBinary timeStamp, PortalType portalType, System.Guid? numberOfResultsSelectionListId, bool refreshOnFocus, bool allowPerUserRefreshRates)
            : base(queryId, name, userId, businessObjectMetadataId, content, isPublic, timeStamp, filterType)
        {
            // The values go straight to fields, so no change notifications are raised while the
            // object is being built.
            _description = description;
            _refreshRate = refreshRate;
            _includeHistory = includeHistory;
            _portalType = portalType;
            _numberOfResultsSelectionListId = numberOfResultsSelectionListId;
            _refreshOnFocus = refreshOnFocus;
            _allowPerUserRefreshRates = allowPerUserRefreshRates;
        }
        
		#endregion Constructors

        #region Fields

        private bool _includeHistory;
        private RefreshRate _refreshRate;
        private string _description;
        private bool _isSecure;
        private PortalType _portalType;
        /// <summary>
        /// A parameterless GadgetModel starts with its row dropdown and sortable flags set to true
        /// and its other flags at their defaults.
        /// </summary>
        private GadgetModel _gadgetModel = new GadgetModel();
        /// <summary>
        /// The list id is nullable, so the property can later be set to null.
        /// </summary>
        private Guid? _numberOfResultsSelectionListId = SystemSelectionListItemIds.MaxNumberOfResults100;
        private bool _refreshOnFocus = true;
        private bool _allowPerUserRefreshRates;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets whether historical data should be included in the results.
        /// </summary>
        /// <value>IncludeHistory - bool.</value>
        public bool IncludeHistory
        {
            get
            {
                return _includeHistory;
            }
            set
            {
                this.Set(ref _includeHistory, value, "IncludeHistory");
            }
        }

        /// <summary>
        /// Gets or sets the frequency that the query results should be refreshed.
        /// </summary>
        /// <value>RefreshRate - Enums.RefreshRate.</value>
        public RefreshRate RefreshRate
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

        /// <summary>
        /// Gets or sets a brief description of the quer.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                this.Set(ref _description, value, "Description");
            }
        }

        /// <summary>
        /// Gets or sets whether the query should apply a security filter.
        /// </summary>
        public bool IsSecure
        {
            get
            {
                return _isSecure;
            }
            set
            {
                this.Set(ref _isSecure, value, "IsSecure");
            }
        }

        /// <summary>
        /// determines if the filter is public
        /// </summary>
        public override bool IsPublic
        {
            get
            {
                return base.IsPublic;
            }
            set
            {
                // The base value is written first and then read back. IsSecure is cleared through
                // its own property, which raises its notification, only when the stored value is
                // false. Setting the value to true leaves IsSecure untouched.
                base.IsPublic = value;
                if(!base.IsPublic)
                {
                    IsSecure = false;
                }
            }
        }

        public GadgetModel GadgetModel
        {
            get
            {
                return _gadgetModel;
            }
            set
            {
                // The given instance is stored without cloning, so assigning one GadgetModel to
                // two queries makes them share it.
                this.Set(ref _gadgetModel, value, "GadgetModel");
            }
        }

        public PortalType PortalType
        {
            get
            {
                return _portalType;
            }
            set
            {
                this.Set(ref _portalType, value, "PortalType");
            }
        }

        public Guid? NumberOfResultsSelectionListId
        {
            get
            {
                return _numberOfResultsSelectionListId;
            }
            set
            {
                this.Set(ref _numberOfResultsSelectionListId, value, "NumberOfResultsSelectionListId");
            }
        }

        public bool RefreshOnFocus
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

        /// <summary>
        /// Gets or sets whether users may use their own refresh rates for this query
        /// </summary>
        public bool AllowPerUserRefreshRates
        {
            get
            {
                return _allowPerUserRefreshRates;
            }
            set
            {
                this.Set(ref _allowPerUserRefreshRates, value, "AllowPerUserRefreshRates");
            }
        }

        #endregion Properties

        #region Methods

        public override object Clone()
        {
            QueryModel model = (QueryModel)base.Clone();
            
            // Query.Clone has already handled the calculated values. Here the copy gets its own
            // GadgetModel.Clone, so changing the copy's gadget options does not touch this
            // query's.
            model._gadgetModel = (GadgetModel)_gadgetModel.Clone();

            return model;
        }

        /// <summary>
        /// A new query with this one's content and display options, saved as a record of its own.
        /// </summary>
        public QueryModel CreateCopy()
        {
            // GetCopy comes from the base entity. The gadget options are then separated in the
            // same way as in Clone.
            QueryModel copy = (QueryModel)GetCopy();

            copy._gadgetModel = (GadgetModel)_gadgetModel.Clone();

            return copy;
        }
        #endregion Methods
    }
}
