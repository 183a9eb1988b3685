/*
 * A Freezable implementing IBehaviorParameter that carries one arbitrary Tag value as a dependency
 * property, with RegisterDataProperty letting derived types register further data properties the
 * same way.
 */
using System;
using System.Windows;

namespace LormeNix.Reporting.Controls.Behaviors
{
    public class FreezableParameter : Freezable, IBehaviorParameter
    {
        public static readonly DependencyProperty TagProperty;

        static FreezableParameter()
        {
            TagProperty = RegisterDataProperty(nameof(Tag), typeof(object), typeof(FreezableParameter), null);
        }

        protected static DependencyProperty RegisterDataProperty(string name, Type propertyType, Type ownerType, object defaultValue)
        {
            DependencyProperty dp = DependencyProperty.Register(name, propertyType, ownerType,
                                          new PropertyMetadata(defaultValue));

            return dp;
        }
        #region Properties

        public object Tag
        {
            get { return GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }

        #endregion

        protected override Freezable CreateInstanceCore()
        {
            Type type = GetType();
            // Builds a new instance of the runtime type rather than FreezableParameter, so cloning
            // a subclass yields that subclass; Activator.CreateInstance needs a public
            // parameterless constructor on it.
            return Activator.CreateInstance(type) as Freezable;
        }
    }
}
