using System;

using LormeNix.Foundation.Units.Common;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// A special kind of configurable display proprty that allows the user to define
    /// a "getter" and a "setter" without having to deal with the underlying value "known" to
    /// the configurable property.
    /// </summary>
    internal class TransientDisplayProperty<TComponent, TProperty> : ConfigurablePropertyDisplaySetting<TComponent, TProperty>
    {
        /// <summary>
        /// A null getter makes the property unreadable, and a null setter makes it unwritable.
        /// </summary>
        protected Func<TComponent, TProperty> _getExpression;
        protected Action<TComponent, TProperty> _setExpression;

        internal TransientDisplayProperty( string name,
            Func<TComponent, TProperty> getExpression,
            Action<TComponent, TProperty> setExpression ) : base ( name )
        {
            _getExpression = getExpression;
            _setExpression = setExpression;
        }

        protected override bool CanRead()
        {
            return this._getExpression != null;
        }

        protected override bool CanWrite()
        {
            return this._setExpression != null;
        }

        protected override object DoGetValue(object component)
        {
            // The component must be a TComponent, or the cast throws.
            return this._getExpression( (TComponent)component );
        }

        protected override void DoSetValue(object component, object value)
        {
            // A write while the property is read-only is dropped silently rather than raising an
            // error.
            if ( this.IsReadOnly == false )
            {
                this._setExpression((TComponent)component, (TProperty)value);
            }
        }
    }
}
