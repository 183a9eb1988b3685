using LormeNix.Foundation.Units;
using System;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Provides a means by which to specify multiple display settings for a component/property combination. This allows
	/// a single instance of the UserControl, Control or Window to be used for multiple components, requiring a single
	/// DataTemplate, saving maintenance, compilation and memory effort.
	/// </summary>
	public interface IConfigurablePropertyDisplaySetting : IPropertyDisplaySetting
	{
		#region Methods

		/// <summary>
		/// Adds the specified attribute to the property's DisplaySetting/attributes collection.
		/// </summary>
		/// <param name="attribute"></param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting SetAttribute(Attribute attribute);

		/// <summary>
		/// Removes all attributes of the specified type from the property's DisplaySetting/attributes collection.
		/// </summary>
		bool ClearAttribute(Type attributeType);

		/// <summary>
		/// Removes all attributes of the specified type from the property's DisplaySetting/attributes collection.
		/// </summary>
		bool ClearAttribute<TAttribute>() where TAttribute : Attribute;

		/// <summary>
		/// Removes all attributes from the property's DisplaySetting/attributes collection.
		/// </summary>
		void ClearAttributes();

		/// <summary>
		/// Adds back all static attribute values from the actual component property.
		/// </summary>
		void ResetAttributes();

		/// <summary>
		/// Adds a licenseable feature ID attribute to the display setting for this property.
		/// </summary>
		/// <param name="featureId"></param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting RequiresLicense(int featureId);

		/// <summary>
		/// Adds a licenseable feature ID attribute to the display setting for this property.
		/// </summary>
		/// <param name="featureId"></param>
		/// <param name="appName"></param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting RequiresLicense(int featureId, string appName);

		/// <summary>
		/// Adds a permission attribute to the display setting for this property.
		/// </summary>
		/// <param name="permission"></param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting RequiresPermission(Enum permission);

		/// <summary>
		/// Adds a product id attribute to the display setting for this property.
		/// </summary>
		/// <param name="productId"></param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting RequiresProductId(int productId);

		/// <summary>
		/// Adds a "units of measurement" attribute and sets that for display settings for this property.
		/// </summary>
		/// <param name="measurementType">The type of the measurement.</param>
		/// <param name="externalUnitId"></param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting Units(MeasurementType measurementType, string externalUnitId);

		/// <summary>
		/// Adds the designated filter setting.
		/// </summary>
		/// <typeparam name="TEnum"></typeparam>
		/// <param name="filterType"></param>
		/// <param name="filterValues"></param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting Filter<TEnum>(EnumToDisplayFilterType filterType, IEnumerable<TEnum> filterValues) where TEnum : struct, IComparable, IFormattable, IConvertible;

		/// <summary>
		/// Defines a setting as browsable. A browsable property will cause the display engine to add a UI element (cell, column, control, etc.) to the display.
		/// <see cref="IPropertyDisplaySetting.IsBrowsable"/>
		/// </summary>
		/// <param name="isBrowsable">if set to <c>true</c> [is browsable].</param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting Browsable(bool isBrowsable);

		/// <summary>
		/// Defines a setting as read-only.
		/// </summary>
		/// <param name="isReadOnly">if set to <c>true</c> [is read-only].</param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting ReadOnly(bool isReadOnly);

		/// <summary>
		/// Specifies the category of the display setting.
		/// <see cref="IPropertyDisplaySetting.Category"/>
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting SetCategory(string name);

		/// <summary>
		/// Specifies the category of the display setting and its relative position.
		/// <see cref="IPropertyDisplaySetting.Category"/>
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting SetCategory(string name, short sortHint);

		/// <summary>
		/// Specifies the description of the display setting.
		/// <see cref="IPropertyDisplaySetting.Description"/>
		/// </summary>
		/// <param name="description">The name.</param>
		IConfigurablePropertyDisplaySetting SetDescription(string description);

		/// <summary>
		/// Specifies the displayName of the display setting.
		/// <see cref="IPropertyDisplaySetting.DisplayName"/>
		/// </summary>
		/// <param name="displayName">The name.</param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting SetDisplayName(string displayName);

		/// <summary>
		/// Specifies a property's type converter.
		/// </summary>
		/// <param name="converterType"></param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting TypeConverter(Type converterType);

		/// <summary>
		/// Specifies a property's editor.
		/// </summary>
		/// <param name="editorType"></param>
		/// <param name="baseType"></param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting Editor(Type editorType, Type baseType);

		/// <summary>
		/// Specifies the relative sort order of this display setting.
		/// </summary>
		/// <param name="sortOrder"></param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting SetSortOrder(int sortOrder);

		#endregion
	}

	/// <summary>
	/// Adds conditions evaluated against component data, on top of the fixed Browsable and ReadOnly
	/// settings.
	/// </summary>
	public interface IConfigurablePropertyDisplaySetting<TComponent> : IConfigurablePropertyDisplaySetting, IPropertyDisplaySetting
	{
		/// <summary>
		/// Determines whether this property is visible/browsable based upon the state of the component data.
		/// </summary>
		/// <param name="conditionalExpression">The conditional expression.</param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting<TComponent> BrowsableIf(Func<TComponent, bool> conditionalExpression);

		/// <summary>
		/// Determines whether this property is read-only (editable/un-editable) based upon the state of the component data.
		/// </summary>
		/// <param name="conditionalExpression">The conditional expression.</param>
		/// <returns></returns>
		IConfigurablePropertyDisplaySetting<TComponent> ReadOnlyIf(Func<TComponent, bool> conditionalExpression);
	}
}
