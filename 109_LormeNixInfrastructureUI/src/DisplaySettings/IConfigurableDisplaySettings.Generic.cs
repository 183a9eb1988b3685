using System;
using System.Linq.Expressions;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Allows the caller to define and/or retrieve dynamic display settings and behaviors that are useful for scripted UIs and for that of the user-controlled form designer.
	/// </summary>
	public interface IConfigurableDisplaySettings<TComponent> : IConfigurableDisplaySettings, IDisplaySettings
	{
		#region Methods

		/// <summary>
		/// Allows one to create display settings for a configurable property that does not exist in the model's class.
		/// </summary>
		void Register<TProperty>(Expression<Func<TComponent, TProperty>> property);

		/// <summary>
		/// Creates or retrieves the existing setting for the designated property.
		/// </summary>
		/// <typeparam name="TProperty">The type of the property value.</typeparam>
		/// <param name="property">The expression that defines the property.</param>
		/// <returns>A display setting instance that can be used to set up initial and/or ongoing behaviors.</returns>
		ConfigurablePropertyDisplaySetting<TComponent, TProperty> Get<TProperty>(Expression<Func<TComponent, TProperty>> property);

		/// <summary>
		/// Removes the configurable property from the configurable property list (currently returned via GetProperties).
		/// </summary>
		bool Remove<TProperty>(Expression<Func<TComponent, TProperty>> property);

		/// <summary>
		/// Registers a "virtual" property for the display settings, allowing the UI to treat it as if
		/// it were an actual property of the component. 
		/// 
		/// This type of property exists if your display setting needs to convert a data value, not apply an attribute.
		/// </summary>
		/// <typeparam name="TProperty">The type of the virtual property.</typeparam>
		/// <param name="propertyName">The name of the virtual property.</param>
		/// <param name="getExpression">The get method.</param>
		/// <param name="setExpression">The set method.</param>
		/// <returns>The display setting of the virtual property.</returns>
		PseudoPropertyDisplaySetting<TComponent, TProperty> RegisterPseudoProperty<TProperty>(string propertyName, Func<TComponent, TProperty> getExpression, Action<TComponent, TProperty> setExpression);

		/// <summary>
		/// Allows one to create a display setting factory for the properties of a subcomponent. Using the PropertyGrid as an example, this setting will create a subproperty of the proxy component on the primary instance of the PropertyGrid.
		/// </summary>
		SubpropertyCollection<TComponent, TSubcomponent> RegisterSubpropertyCollection<TSubcomponent>(string propertyName, Func<TComponent, TSubcomponent> getComponentExpression);

		/// <summary>
		/// Allows one to create a display setting factory for the properties of the component itself. Using the PropertyGrid as an example, this setting will create a subproperty of the proxy component on the root instance of the PropertyGrid. <br/>
		/// </summary>
		SubpropertyCollection<TComponent, TComponent> RegisterSubpropertyCollection(string propertyName);

		/// <summary>
		/// Gets the settings for a virtual property by its name.
		/// </summary>
		/// <typeparam name="TProperty">the expected value of the virtual property.</typeparam>
		/// <returns></returns>
		PseudoPropertyDisplaySetting<TComponent, TProperty> GetPseudoProperty<TProperty>(string propertyName);

		/// <summary>
		/// Removes a previously created pseudo property.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns><see langword="true"/> if there exists a pseudo property with the specified name and
		/// the operation succeeds; <see langword="false"/> otherwise.</returns>
		bool RemovePseudoProperty(string propertyName);

		#endregion
	}
}
