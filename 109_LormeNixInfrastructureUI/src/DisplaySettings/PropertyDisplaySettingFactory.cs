using System;
using System.Linq.Expressions;
using System.Reflection;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    /// Generic factory to create Property display setting classes.
    /// </summary>
    /// <typeparam name="TComponent">Type of the display settings.</typeparam>
    internal static class PropertyDisplaySettingFactory<TComponent>
    {
        /// <summary>
        /// Creates the display settings for a non-configurable static property.
        /// </summary>
        /// <param name="name">Name of the property. Eg: MyClass.MyProperty</param>
        /// <returns></returns>
        public static PropertyDisplaySettingBase CreateProperty(string name)
        {
            // The property type is only known at run time, so the closed generic type is built by
            // reflection and its internal constructor is called.
            PropertyInfo propertyInfo = typeof(TComponent).GetProperty(name);
            // An unknown name makes GetProperty return null and fails here with a
            // NullReferenceException.
            return
                (PropertyDisplaySettingBase)
                typeof(PropertyDisplaySetting<,>).MakeGenericType(typeof(TComponent), propertyInfo.PropertyType)
                    .GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                                    new[] { typeof(PropertyInfo) }, null)
                    .Invoke(new object[] { propertyInfo });
        }

        /// <summary>
        /// Creates the display settings for a non-configurable static property.
        /// </summary>
        /// <typeparam name="TProperty">Type of the property.</typeparam>
        /// <param name="propertyExpression">Expression for the property. Eg: myClassObject => myClassObject.MyProperty</param>
        public static PropertyDisplaySetting<TComponent, TProperty> CreateProperty<TProperty>
            (Expression<Func<TComponent, TProperty>> propertyExpression)
        {
            // Only a direct member access such as x => x.Prop works; any other body fails this
            // cast.
            var expression = (MemberExpression) propertyExpression.Body;
            return CreateProperty<TProperty>(expression.Member.Name);
        }

        /// <summary>
        /// Creates the display settings for a non-configurable static property.
        /// </summary>
        /// <typeparam name="TProperty">Type of the property.</typeparam>
        /// <param name="name">Name of the property. Eg: myClassObject.MyProperty</param>
        public static PropertyDisplaySetting<TComponent, TProperty> CreateProperty<TProperty>(string name)
        {
            // An unknown name passes null, and the constructor then throws ArgumentNullException.
            return new PropertyDisplaySetting<TComponent, TProperty>(typeof(TComponent).GetProperty(name));
        }

        /// <summary>
        /// Creates the display settings for a configurable (dynamic) property.
        /// </summary>
        /// <param name="name">Name of the property. Eg: myClassObject.MyProperty</param>
        public static IConfigurablePropertyDisplaySetting<TComponent> CreateConfigurableProperty(string name)
        {
            // Same reflective construction as CreateProperty, but it builds the configurable type.
            PropertyInfo propertyInfo = typeof(TComponent).GetProperty(name);
            return
                (IConfigurablePropertyDisplaySetting<TComponent>)
                typeof(ConfigurablePropertyDisplaySetting<,>).MakeGenericType(typeof(TComponent),
                                                                                  propertyInfo.PropertyType)
                    .GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                                    new[] { typeof(PropertyInfo) }, null)
                    .Invoke(new object[] { propertyInfo });
        }

        /// <summary>
        /// Creates the configurable property.
        /// </summary>
        /// <typeparam name="TProperty">Type of the property.</typeparam>
        /// <param name="propertyExpression">Expression for the property. Eg: myClassObject => myClassObject.MyProperty</param>
        public static ConfigurablePropertyDisplaySetting<TComponent, TProperty> CreateConfigurableProperty<TProperty>
            (Expression<Func<TComponent, TProperty>> propertyExpression)
        {
            var expression = (MemberExpression)propertyExpression.Body;
            return CreateConfigurableProperty<TProperty>(expression.Member.Name);
        }

        /// <summary>
        /// Creates the configurable property.
        /// </summary>
        /// <typeparam name="TProperty">Type of the property.</typeparam>
        /// <param name="name">Name of the property. Eg: myClassObject.MyProperty</param>
        public static ConfigurablePropertyDisplaySetting<TComponent, TProperty> CreateConfigurableProperty<TProperty>
            (string name)
        {
            return new ConfigurablePropertyDisplaySetting<TComponent, TProperty>(typeof(TComponent).GetProperty(name));
        }

        /// <summary>
        /// Creates the pseudo property.
        /// </summary>
        /// <typeparam name="TProperty">Type of the property.</typeparam>
        /// <param name="name">Name of the property. Eg: myClassObject.MyProperty</param>
        /// <param name="getExpression">Get expression for the property.. Eg: myPropertyInstance => myClassInstance.MyProperty</param>
        /// <param name="setExpression">Set expression for the property.. Eg: (myPropertyInstance, newValue) => myClassInstance.MyProperty = newValue</param>
        /// <returns></returns>
        public static PseudoPropertyDisplaySetting<TComponent, TProperty> CreatePseudoProperty<TProperty>(
            string name, Func<TComponent, TProperty> getExpression, Action<TComponent, TProperty> setExpression)
        {
            // Pseudo names must not clash with real properties, so that the descriptor name and
            // resource key are not shared with a real one.
            if (typeof(TComponent).GetProperty(name) != null)
            {
                throw new ArgumentException("A pseudo-property cannot be given a name of a property that already exists.", nameof(name));
            }
            return new PseudoPropertyDisplaySetting<TComponent, TProperty>(name, getExpression, setExpression);
        }

        /// <summary>
        /// Creates the Component collection property.
        /// </summary>
        /// <typeparam name="TSubComponent"></typeparam>
        /// <param name="parent">The parent owner object reference</param>
        /// <param name="name">Name of the property. Eg: myClassObject.MyProperty</param>
        /// <param name="getActualComponentExpression">Expression to fetch the collection data.</param>
        /// <returns></returns>
        public static SubpropertyCollectionPropertyDisplaySettings<TComponent, TSubComponent> CreateSubpropertyCollectionProperty<TSubComponent>(
            IDisplaySettings<TComponent> parent, string name, Func<TComponent, TSubComponent> getActualComponentExpression)
        {
            // Collection settings are also pseudo-properties and follow the same no-clash rule.
            if (typeof(TComponent).GetProperty(name) != null)
            {
                throw new ArgumentException("A pseudo-property cannot be given a name of a property that already exists.", nameof(name));
            }
            return new SubpropertyCollectionPropertyDisplaySettings<TComponent, TSubComponent>(parent, name,
                                                                                               getActualComponentExpression);
        }
    }
}
