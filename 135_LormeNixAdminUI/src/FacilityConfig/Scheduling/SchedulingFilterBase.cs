using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Xml;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// Used for scheduling filters
    /// </summary>
    [System.Serializable()]
    public class SchedulingFilterBase : BaseEntity
    {
        #region Fields
        private BusinessPropertyMetadata _property;
        private string _alias;
        #endregion

        #region Properties

        /// <summary>
        /// Alias starts as an empty string rather than null; Property stays null until assigned.
        /// </summary>
        public SchedulingFilterBase()
        {
            _alias = string.Empty;
        }

        /// <summary>
        /// Initialize the filter class
        /// </summary>
        /// <param name="property">The property to use in the query</param>
        /// <param name="alias">What will be displayed for that filter</param>
        public SchedulingFilterBase(BusinessPropertyMetadata property, string alias)
        {
            // These are assigned straight to the fields, so no change notification is raised
            // during construction.
            _property = property;
            _alias = alias;
        }

        /// <summary>
        /// Gets or sets the property.
        /// </summary>
        /// <value>The property.</value>
        public BusinessPropertyMetadata Property
        {
            get { return _property; }
            // Set raises the change notification for Property only when the value actually
            // changes.
            set { Set(ref _property, value, () => Property); }
        }

        /// <summary>
        /// Gets or sets the display alias that appears in the UI.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            get { return _alias; }
            set { Set(ref _alias, value, () => Alias); }
        }
        #endregion
    }
}
