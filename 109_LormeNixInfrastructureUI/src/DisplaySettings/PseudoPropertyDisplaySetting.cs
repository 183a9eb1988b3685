using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// The pseudo-display settings can only be configured on the owner object.
    /// Unlike the other types of property displays, this is explicitly set by using methods.
    /// The purpose is to allow a pseudo-display to override the actual property (i.e. use get and set expressions instead).
    /// </summary>
    /// <typeparam name="TComponent">The type of the component constrols.</typeparam>
    /// <typeparam name="TProperty">The type of the property displayed.</typeparam>
    public class PseudoPropertyDisplaySetting<TComponent, TProperty>
        : ConfigurablePropertyDisplaySetting<TComponent, TProperty>
    {
        /// <summary>
        /// Either delegate may be null, which makes the property unreadable or unwritable.
        /// </summary>
        protected Func<TComponent, TProperty> _getExpression;
        protected Action<TComponent, TProperty> _setExpression;

        /// <summary>
        /// Initializes a new instance of the <see cref="PseudoPropertyDisplaySetting{TComponent, TProperty}"/> class.
        /// </summary>
        /// <param name="name">The name of the pseudo-display.</param>
        /// <param name="getExpression">The expression used for getting the value.</param>
        /// <param name="setExpression">The expression used for setting the value.</param>
        internal PseudoPropertyDisplaySetting(string name, Func<TComponent, TProperty> getExpression,
                                              Action<TComponent, TProperty> setExpression)
            : base(name)
        {
            _getExpression = getExpression;
            _setExpression = setExpression;
        }

        public override PropertyDisplaySettingType DisplaySettingType => PropertyDisplaySettingType.Pseudo;

        protected override bool CanRead()
        {
            return _getExpression != null;
        }

        protected override bool CanWrite()
        {
            return _setExpression != null;
        }

        protected override object DoGetValue(object component)
        {
            // The component has already been resolved through GetPropertyOwner and must be a
            // TComponent.
            return _getExpression((TComponent)component);
        }

        protected override void DoSetValue(object component, object value)
        {
            // Skipped while read-only, including when the user lacks the permission or ReadOnlyIf
            // holds, so values cannot be set around the grid's lock.
            if (!IsReadOnly)
            {
                _setExpression((TComponent)component, (TProperty)value);
            }
        }
    }
}
