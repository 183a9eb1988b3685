using System;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Abstract base class for action configurations. Action configurations are modeled in the
    /// management application. Action configuration objects are stored in the business organization
    /// configuration database.
    /// </summary>
    public abstract class ActionConfiguration : ObservableObject, ICloneable
    {
        /// <summary>
        /// Back with field for trigger configuration database id.
        /// </summary>
        private long _triggerConfigurationDatabaseId;

        /// <summary>
        ///  Public parameterless constructor.
        /// </summary>
        public ActionConfiguration()
        {
        }

        /// <summary>
        /// Constructor used by derived classes
        /// </summary>
        /// <param name="triggerConfigurationDatabaseId">The database ID of the owning trigger configuration.</param>
        public ActionConfiguration(long triggerConfigurationDatabaseId)
        {
            // Stored without notification, because no listener can be attached yet.
            _triggerConfigurationDatabaseId = triggerConfigurationDatabaseId;
        }

        #region Public Methods

        /// <summary>
        /// Make a copy of the configuration
        /// </summary>
        /// <returns>The copy of the action configuration</returns>
        public abstract ActionConfiguration Copy();
        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Gets or sets the <see cref="TriggerConfiguration.DatabaseId">database id</see> of the owning trigger configuration.
        /// </summary>
        public long TriggerConfigurationDatabaseId
        {
            get { return _triggerConfigurationDatabaseId; }
            set { Set(ref _triggerConfigurationDatabaseId, value, "TriggerConfigurationDatabaseId"); }
        }
        #endregion Public Properties

        public object Clone()
        {
            // MemberwiseClone gives a shallow copy, so reference-type fields in derived classes
            // are shared with the original.
            return MemberwiseClone();
        }
    }
}
