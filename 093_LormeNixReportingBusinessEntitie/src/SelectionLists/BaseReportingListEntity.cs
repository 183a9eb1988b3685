using System;
using System.Data.SqlTypes;
using LormeNix.Reporting.ReportEngine.BaseEntity;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessEntities.SelectionLists
{
    /// <summary>
    /// Represents a selectable list entity. This inherits from the cacheable data mover entity.
    /// </summary>
    [Serializable]
    public abstract class BaseReportingListEntity : CacheableDataMoverEntity
    {
        #region Member Variables

        private string _displayName;
        private string _displayNameKey;
        private string _description;
        private string _descriptionKey;

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseReportingListEntity"/> class.
        /// </summary>
        protected BaseReportingListEntity()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseReportingListEntity"/> class.
        /// </summary>
        /// <param name="id">Entity Id.</param>
        /// <param name="displayNameKey">Resource key for Entity Display Name.</param>
        /// <param name="descriptionKey">Resource key for Entity Description.</param>
        /// <param name="timestamp">Entity time stamp.</param>
        protected BaseReportingListEntity(Guid id, string displayNameKey, string descriptionKey, SqlBinary timestamp) : base(id)
        {
            // The key fields must be set before SetDisplayName and SetDescription are called.
            // Those methods check their argument for null but look up the fields.
            _displayNameKey = displayNameKey;
            _descriptionKey = descriptionKey;
            this.TimeStamp = timestamp;

            // Update Display name and description.
            this.SetDisplayName(_displayNameKey);
            this.SetDescription(_descriptionKey);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets display name for this selection item. This value will be localised externally.
        /// </summary>
        /// <value>Display name.</value>
        public virtual string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Gets or sets display name key for this selection item. The key is resolved to a string which will be used for localisation.
        /// </summary>
        /// <value>Display name key.</value>
        public string DisplayNameKey
        {
            get
            {
                return _displayNameKey;
            }

            set
            {
                if (_displayNameKey != value)
                {
                    // The field is assigned first because SetDisplayName reads _displayNameKey,
                    // not its argument.
                    _displayNameKey = value;

                    // Update the evaluated on change.
                    this.SetDisplayName(_displayNameKey);

                    OnPropertyChanged(nameof(DisplayNameKey));
                    // DisplayName has no setter, so its change is announced here together with the
                    // key.
                    OnPropertyChanged(nameof(this.DisplayName));
                }
            }
        }

        /// <summary>
        /// Gets description for this selection item. This value will be localised externally.
        /// </summary>
        /// <value>Description.</value>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets or sets description key for this selection item. The key is resolved to a string which will be used for localisation.
        /// </summary>
        /// <value>Description key.</value>
        public string DescriptionKey
        {
            get
            {
                return _descriptionKey;
            }

            set
            {
                if (_descriptionKey != value)
                {
                    // The field is assigned first because SetDescription reads _descriptionKey,
                    // not its argument.
                    _descriptionKey = value;

                    // Update the evaluated on change.
                    this.SetDescription(_descriptionKey);

                    OnPropertyChanged(nameof(DescriptionKey));
                    OnPropertyChanged(nameof(Description));
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Function to retrieve localised string for displayname.
        /// </summary>
        /// <param name="key">Resource key.</param>
        private void SetDisplayName(string key)
        {
            // A null key clears the display name and skips the resource lookup.
            if (key == null)
            {
                _displayName = null;
                return;
            }

            // Retrieve resource bundle for the translation of displayName.
            _displayName = ReportingResourceHelper.GetResourceString(_displayNameKey);

            // Compensate for variants of resource keys.
            if (_displayName == _displayNameKey)
            {
                // If the lookup returns the key itself, it is treated as untranslated, and every
                // "SelectionLists_" in it is removed. For example, "SelectionLists_Metric" becomes
                // "Metric".
                _displayName = _displayNameKey.Replace("SelectionLists_", string.Empty);
            }
        }

        /// <summary>
        /// Function to retrieve localised string for description.
        /// </summary>
        /// <param name="key">Resource key.</param>
        private void SetDescription(string key)
        {
            if (key == null)
            {
                _description = null;
                return;
            }

            // Retrieve resource bundle for the translation of description.
            _description = ReportingResourceHelper.GetResourceString(_descriptionKey);

            // Compensate for variants of resource keys.
            if (_description == _descriptionKey)
            {
                // If the lookup returns the key itself, it is treated as untranslated, and every
                // "SelectionListsDescription_" in it is removed. For example,
                // "SelectionListsDescription_Metric" becomes "Metric".
                _description = _descriptionKey.Replace("SelectionListsDescription_", string.Empty);
            }
        }

        #endregion

        public override string EntityDisplayName
        {
            // Reading gives the resolved name, but writing sets the key. A value read back after a
            // write can therefore differ from what was written.
            get => DisplayName;
            set => DisplayNameKey = value;
        }
    }
}
