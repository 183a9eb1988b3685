namespace LormeNix.Common.UI.Events
{
    #region Using Directives

    using System;
    using LormeNix.Common.BusinessEntities.FeatureSuppression;

    #endregion

    /// <summary>
    /// This arguments is raised when the feature suppression settings (from Setup > Preferences > Features) are changed.
    /// </summary>
    /// <remarks>
    /// The following parameters are passed along with the event:
    /// 1.) If the suppression is being activated or deactivated.
    /// 2.) The suppression type.
    /// </remarks>
    public sealed class FeatureSuppressionSettingsChangedEventArgs : System.EventArgs
    {
        #region Constructor

        /// <summary>
        /// A null userId stands for a change that is not tied to one user.
        /// </summary>
        public FeatureSuppressionSettingsChangedEventArgs(object sender, FeatureSuppressionTypes suppressionType, bool isSuppressed, bool isProjectLevelFeature, Guid? userId)
        {
            this._sender = sender;
            this._suppressionType = suppressionType;
            this._isSuppressed = isSuppressed;
            // Subscribers can use this to separate project-level features from others.
            this._isProjectLevelFeature = isProjectLevelFeature;
            this._userId = userId;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the suppression type.
        /// </summary>
        /// <remarks>The suppression type.</remarks>
        public FeatureSuppressionTypes SuppressionType
        {
            get
            {
                return this._suppressionType;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the suppression is being activated or deactivated.
        /// </summary>
        /// <remarks>The suppression is being activated or deactivated.</remarks>
        public bool IsSuppressed
        {
            get
            {
                return this._isSuppressed;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this feature is at the project level.
        /// </summary>
        /// <value>
        /// <c>true</c> if this feature is at the project level; otherwise, <c>false</c>.
        /// </value>
        public bool IsProjectLevelFeature
        {
            get
            {
                return this._isProjectLevelFeature;
            }
        }

        /// <summary>
        /// Gets the user id.
        /// </summary>
        /// <value>
        /// The user id.
        /// </value>
        public Guid? UserId
        {
            get
            {
                return this._userId;
            }
        }

        /// <summary>
        /// Gets the sender.
        /// </summary>
        /// <remarks>The sender of the event.</remarks>
        public object Sender
        {
            get
            {
                return this._sender;
            }
        }

        #endregion Properties

        #region Private Fields

        private readonly bool _isSuppressed;

        private readonly bool _isProjectLevelFeature;

        private readonly Guid? _userId;

        private readonly FeatureSuppressionTypes _suppressionType;

        private readonly object _sender;

        #endregion Private Fields
    }
}
