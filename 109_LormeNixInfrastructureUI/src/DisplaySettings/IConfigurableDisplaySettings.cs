using System;
using System.Windows.Threading;
using LormeNix.Foundation.Validation;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// This encapsulates the display settings and behaviors for a designated "proxy" type, a type to which all views are data-bound.
	/// </summary>
	public interface IConfigurableDisplaySettings : IDisplaySettings
	{
		#region Methods

		/// <summary>
		/// Adds display settings and behaviors for all properties of the proxy type that have one or more
		/// attributes defined or extended. 
		/// 
		/// If called after the view is initialized, the UI must be explicitly notified 
		/// of the change.
		/// </summary>
		void AddAllProperties();

		/// <summary>
		/// Adds display settings and behaviors for all properties of the proxy type that have one or more
		/// attributes matching the provided attributes defined or extended. 
		/// If called after the view is initialized, the UI must be explicitly notified 
		/// of the change.
		/// </summary>
		void AddAllProperties(Attribute[] attributes);

		/// <summary>
		/// Removes the specified properties from the unmanaged property settings collection. Useful for scripting UIs.
		/// </summary>
		bool RemoveProperties(Attribute[] attributes);

		/// <summary>
		/// Removes all references to the properties (static and configurable) on the 
		/// generic DisplaySetting family. Removes the local setting references for the configurable setting.
		/// </summary>
		void RemoveAllProperties();

		/// <summary>
		/// Applies the provided attributes to all properties for which they are defined.
		/// </summary>
		/// <param name="attributes">A collection of attributes to apply to all properties</param>
		void SetAttributes(params Attribute[] attributes);

		/// <summary>
		/// Removes all defined attributes on any configurable property that is the same <see ref="Type"/> as  one of more of the provided attributes.
		/// </summary>
		/// <param name="attributes">A collection of <see ref="Type"/>s whose attributes to clear</param>
		void RemoveAttributes(params Type[] attributes);

		/// <summary>
		/// Removes all defined attributes on any configurable property  that is the same type as  one of more of the provided attributes.
		/// </summary>
		/// <param name="attributes">A collection of attributes whose attributes to clear</param>
		void RemoveAttributes(params Attribute[] attributes);

		/// <summary>
		/// Specifies the licenseable features for (to)extend all properties.<br/>
		/// Useful for scripting UIs.
		/// </summary>
		/// <param name="featureId">The licenseable feature identifier</param>
		void RequiresLicense(int featureId);

		/// <summary>
		/// Specifies the licenseable feature ID and application for (to)extend all properties.
		/// Useful for scripting UIs.
		/// </summary>
		/// <param name="featureId">The licenseable feature identifier</param>
		/// <param name="appName">The appname.</param>
		void RequiresLicense(int featureId, string appName);

		/// <summary>
		/// Specifies the permission required to permit all properties to be visible.<br/>
		/// </summary>
		/// <param name="permission">The object permission needed.</param>
		void RequiresPermission(Enum permission);

		/// <summary>
		/// Specifies the product id required to permit all properties to be visible.<br/>
		/// </summary>
		/// <param name="productId">The product id needed.</param>
		void RequiresProductId(int productId);

		#endregion

		#region Events

		/// <summary>
		/// Allows the UI to be informed when a specific property is to be valued or accessed. This event is triggered regardless of whether a configurable or static property is being accessed. This essentially allows a single event handler to 
		/// dynamically set the values of properties without having to create an instance of the component. 
		/// </summary>
		event EventHandler<DisplaySettingsUpdatingPropertiesEventArgs> UpdatingProperties;

		#endregion
	}
}
