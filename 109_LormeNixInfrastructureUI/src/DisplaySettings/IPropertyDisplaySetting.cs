using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	public interface IPropertyDisplaySetting
	{
		#region Events

		/// <summary>
		/// Occurs when the property value changes.
		/// </summary>
		event EventHandler<PropertyChangedEventArgs> ValueChanged;

		#endregion

		#region Properties

		/// <summary>
		/// Whether the setting comes from static attributes, configuration or a pseudo property.
		/// </summary>
		PropertyDisplaySettingType DisplaySettingType { get; }

		/// <summary>
		/// Gets the attributes.
		/// </summary>
		/// <value>
		/// The attributes.
		/// </value>
		AttributeCollection Attributes { get; }

		/// <summary>
		/// Gets the property category.
		/// </summary>
		/// <value>
		/// The property category.
		/// </value>
		string Category { get; }

		/// <summary>
		/// The type that owns the property. It may be a base type or an interface of the bound
		/// model.
		/// </summary>
		Type ComponentType { get; }

		/// <summary>
		/// Gets the type converter.
		/// </summary>
		/// <value>
		/// The converter.
		/// </value>
		TypeConverter Converter { get; }

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		string Description { get; }

		/// <summary>
		/// Gets the name that can be displayed in a window, such as a Properties window.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		string DisplayName { get; }

		/// <summary>
		/// The editor and its base type are held as type names rather than Type instances.
		/// </summary>
		string EditorTypeName { get; }

		string EditorBaseTypeName { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="IPropertyDisplaySetting" /> is browsable.
		/// </summary>
		/// <value>
		///   <c>true</c> if browsable; otherwise, <c>false</c>.
		/// </value>
		bool IsBrowsable { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="IPropertyDisplaySetting" /> is localizable.
		/// </summary>
		/// <value>
		///   <c>true</c> if localizable; otherwise, <c>false</c>.
		/// </value>
		bool IsLocalizable { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="IPropertyDisplaySetting"/> is read only.
		/// </summary>
		bool IsReadOnly { get; }

		/// <summary>
		/// Gets a value indicating the name of the member.
		/// </summary>
		/// <value>
		/// The name of the member.
		/// </value>
		string Name { get; }

		/// <summary>
		/// Gets a value indicating type of the property.
		/// </summary>
		/// <value>
		/// The type of the property.
		/// </value>
		Type PropertyType { get; }

		/// <summary>
		/// Orders categories relative to each other, as set through SetCategory(name, sortHint).
		/// </summary>
		short CategorySortHint { get; }

		/// <summary>
		/// Relative order of this property among the displayed properties, as set through
		/// SetSortOrder.
		/// </summary>
		int SortOrder { get; }

		#endregion

		#region Methods

		/// <summary>Retrieves an attribute's value from the collection, if the attribute exists.</summary>
		/// <param name="attributeType"></param>
		/// <returns>The attribute instance.</returns>
		Attribute GetAttribute(Type attributeType);

		/// <summary>Retrieves an attribute's value from the collection, if the attribute exists.</summary>
		/// <returns>The attribute instance.</returns>
		TAttribute GetAttribute<TAttribute>() where TAttribute : Attribute;

		/// <summary>
		/// Gets the value of the specified property descriptor.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <returns></returns>
		object GetValue(object component);

		/// <summary>
		/// Sets the value of the specified property.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <param name="value">The value.</param>
		void SetValue(object component, object value);

		#endregion
	}

	/// <summary>
	/// Internal: lets the engine refresh per-instance values such as conditional browsable or
	/// read-only state.
	/// </summary>
	internal interface IPropertyDisplaySetting<TComponent> : IPropertyDisplaySetting
	{
		#region Methods

		/// <summary>
		/// Allow for instance-specific and dynamic value updating.
		/// </summary>
		void Update(TComponent component);

		#endregion
	}

	internal interface IStaticPropertyDisplaySetting<TComponent> : IPropertyDisplaySetting<TComponent>, IPropertyDisplaySetting
	{
		#region Methods

		/// <summary>
		/// Produces a configurable setting that starts from this static setting, so its attributes
		/// can be changed.
		/// </summary>
		IConfigurablePropertyDisplaySetting<TComponent> CreateConfigurableVersion();

		#endregion
	}
}
