using LormeNix.Foundation.Units;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Describes how the properties of ComponentType are presented. GetProperties mixes static,
	/// configurable and pseudo settings.
	/// </summary>
	public interface IDisplaySettings
	{
		#region Properties

		/// <summary>
		/// The most base type for which the models will be bound. This can be an interface, abstract class or concrete type.
		/// </summary>
		Type ComponentType { get; }

		#endregion

		/// <summary>
		/// Occurs when a value of the settings changes.
		/// </summary>
		/// <remarks>
		/// NOTE: This event is raised by properties of the settings, NOT properties of the component. Components can be notified via INotifyPropertyChanged when a property changes.
		/// </remarks>
		event EventHandler<PropertyChangedEventArgs> ValueChanged;

		#region Methods

		/// <summary>
		/// Determines whether the specified property descriptor contains setting for the property of the owner component type.
		/// </summary>
		/// <param name="pd"></param>
		/// <returns>True if this settings object contains the specified property, </returns>
		bool Contains(PropertyDescriptor pd);

		/// <summary>
		/// Gets a collection of all properties on the underlying component, denoting those that are configurable and those that are "static" in nature.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		IEnumerable<PropertyDisplaySettingBase> GetProperties(object component);

		/// <summary>
		/// Gets the properties on the model type that have had their attributes dynamically or traditionally set via attribute.
		/// </summary>
		/// <param name="component">An instance of the <see cref="ComponentType"/>.</param>
		/// <param name="attributes">The attributes.</param>
		/// <returns>The matching <see cref="PropertyDisplaySettingBase"/> instances.</returns>
		IEnumerable<PropertyDisplaySettingBase> GetProperties(object component, Attribute[] attributes);

		/// <summary>
		/// Gets the <see cref="PropertyDescriptor"/> for a property defined on the <see cref="ComponentType"/> itself.
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		PropertyDescriptor GetPropertyDescriptor(string propertyName);

		#endregion
	}

	/// <summary>
	/// Typed overloads hide the object-typed GetProperties so callers pass a T directly.
	/// </summary>
	public interface IDisplaySettings<T> : IDisplaySettings
	{
		#region Methods

		/// <summary>
		/// Gets a collection of all properties on the underlying component, denoting those that are configurable and those that are "static" in nature.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		new IEnumerable<PropertyDisplaySettingBase> GetProperties(T component);

		/// <summary>
		/// Gets the properties on the model type that have had their attributes dynamically or traditionally set via attribute.
		/// </summary>
		/// <param name="component">An instance of the <see cref="ComponentType"/>.</param>
		/// <param name="attributes">The attributes.</param>
		/// <returns>The matching <see cref="PropertyDisplaySettingBase"/> instances.</returns>
		new IEnumerable<PropertyDisplaySettingBase> GetProperties(T component, Attribute[] attributes);

		#endregion
	}
}
