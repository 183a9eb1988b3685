namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Extra field for tracking points that records which parts of the entry are displayed and how
    /// the field is grouped.
    /// </summary>
    public class TrackingPointDynamicData : DynamicData
    {
        #region Fields

        private bool _isDateShown;
        private bool _isTimeShown;
        private bool _isUserAliasShown;
        private bool _isTextEntryShown;
        private bool _isSelectionListShown;
        private bool _isCompletedShown;
        private bool _isReadOnly;
        private bool _isWeeklyCommencing;
        private string _groupName;
        private string _subGroupName;
        #endregion

        #region Constructor
        /// <summary>
        /// Initialises a new instance of the <see cref="TrackingPointDynamicData"/> class
        /// </summary>
        public TrackingPointDynamicData(CommonBusinessObjectType dynamicDataForObjectType,
            CommonBusinessObjectType dynamicDataBusinessObjectType, string dynamicId, string name,
            bool isDateShown, bool isTimeShown, bool isUserAliasShown, bool isTextEntryShown,
            bool isSelectionListShown, string groupName, string subGroupName, bool isCompletedShown, bool isReadOnly, bool isWeeklyCommencing)
            : base(dynamicDataForObjectType, dynamicDataBusinessObjectType, dynamicId, name)
        {
            _isDateShown = isDateShown;
            _isTimeShown = isTimeShown;
            _isUserAliasShown = isUserAliasShown;
            _isTextEntryShown = isTextEntryShown;
            _isSelectionListShown = isSelectionListShown;
            _groupName = groupName;
            _subGroupName = subGroupName;
            _isCompletedShown = isCompletedShown;
            _isReadOnly = isReadOnly;
            // IsCompletedShown, IsReadOnly and IsWeeklyCommencing have no setters, so they can
            // only be set here.
            _isWeeklyCommencing = isWeeklyCommencing;
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether IsTimeShown
        /// </summary>
        public bool IsTimeShown
        {
            get {return _isTimeShown;}
            set { _isTimeShown = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsDateShown
        /// </summary>
        public bool IsDateShown
        {
            get { return _isDateShown; }
            set { _isDateShown = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Is UserAliasShown
        /// </summary>
        public bool IsUserAliasShown
        {
            get { return _isUserAliasShown; }
            set { _isUserAliasShown = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsTextEntry Shown
        /// </summary>
        public bool IsTextEntryShown
        {
            get { return _isTextEntryShown; }
            set { _isTextEntryShown = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsSelectionList Shown
        /// </summary>
        public bool IsSelectionListShown
        {
            get { return _isSelectionListShown; }
            set { _isSelectionListShown = value; }
        }

        /// <summary>
        /// Gets or sets the group name
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        /// <summary>
        /// Gets or sets the sub group name
        /// </summary>
        public string SubGroupName
        {
            get { return _subGroupName; }
            set { _subGroupName = value; }
        }

        /// <summary>
        /// Gets a value indicating whether Is IsCompletedShown
        /// </summary>
        public bool IsCompletedShown
        {
            get { return _isCompletedShown; }
        }

        /// <summary>
        /// Gets a value indicating whether Is IsReadOnly
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        /// <summary>
        /// Gets a value indicating whether Is IsWeeklyCommencing
        /// </summary>
        public bool IsWeeklyCommencing
        {
            get { return _isWeeklyCommencing; }
        }
        #endregion Properties
    }
}
