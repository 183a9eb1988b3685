using System;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// Custom class to support the <see cref="BindingErrorProvider"/>
    /// </summary>
    [Serializable]
    public class BindingErrorBrokenRule : BrokenRule
    {
        #region Constructor

        /// <summary>
        /// This constructor expects that the value of the property code( to 
        /// determine the localized message) is same as the property name.
        /// </summary>
        /// <param name="entity">The business entity</param>
        /// <param name="propertyNameInClass">The property to which this rule applies</param>
        public BindingErrorBrokenRule(BaseEntity entity, string propertyNameInClass, string messageOrMessageID = null)
            : base(entity, propertyNameInClass, messageOrMessageID)
        {
        }

        #endregion
    }
}
