using System;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Represents the collection of 'static' configuration for properties that 
	/// make up the 'Model' of any given object
	/// </summary>
	public static class DefaultDisplaySettings
	{
		/// <summary>
		/// Creates default API settings for the given model for a type.
		/// </summary>
		/// <typeparam name="TComponent">The type of the component.</typeparam>
		/// <returns></returns>
		public static IConfigurableDisplaySettings<TComponent> Create<TComponent>()
		{
			// This cast succeeds because Create(Type) builds DefaultDisplaySettings<TComponent>,
			// which implements the generic interface.
			return (IConfigurableDisplaySettings<TComponent>)Create(typeof(TComponent), true);
		}

		/// <summary>
		/// Creates default API settings for the given model for a type.
		/// </summary>
		/// <typeparam name="TComponent">The type of the component.</typeparam>
		/// <param name="registerAllProperties">if set to <c>true</c> [register all properties].</param>
		/// <returns></returns>
		public static IConfigurableDisplaySettings<TComponent> Create<TComponent>(bool registerAllProperties)
		{
			return (IConfigurableDisplaySettings<TComponent>)Create(typeof(TComponent), registerAllProperties);
		}


		/// <summary>
		/// Creates default API settings for the given model for a type.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <returns></returns>
		public static IConfigurableDisplaySettings Create(object component)
		{
			return Create(component, true);
		}

		/// <summary>
		/// Creates default API settings for the given model for a type.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <param name="registerAllProperties">if set to <c>true</c> [register all properties].</param>
		/// <returns></returns>
		public static IConfigurableDisplaySettings Create(object component, bool registerAllProperties)
		{
			// A null component throws NullReferenceException. The runtime type is used, not the
			// static type, so a derived instance gets settings for the derived type.
			return Create(component.GetType(), registerAllProperties);
		}

		#region ComponentType

		/// <summary>
		/// Creates default API settings for the given model for a type.
		/// </summary>
		/// <param name="componentType">Type of the component.</param>
		/// <returns></returns>
		public static IConfigurableDisplaySettings Create(Type componentType)
		{
			return Create(componentType, true);
		}

		/// <summary>
		/// Creates default API settings for the given model for a type.
		/// </summary>
		/// <param name="componentType">Type of the component.</param>
		/// <param name="registerAllProperties">if set to <c>true</c> [register all properties].</param>
		/// <returns></returns>
		public static IConfigurableDisplaySettings Create(Type componentType, bool registerAllProperties)
		{
			// MakeGenericType throws rather than returning null, so the null branch below never
			// returns. A type unsuitable as a generic argument, such as a pointer or by-ref type,
			// throws here.
			Type settingType = typeof(DefaultDisplaySettings<>).MakeGenericType(new[] { componentType });

			// The argument array picks the public constructor that takes a bool, so
			// registerAllProperties reaches AddAllProperties (a bare bool would pick
			// CreateInstance(Type, bool nonPublic) and the parameterless constructor).
			return settingType != null ?
				(IConfigurableDisplaySettings)Activator.CreateInstance(settingType,
				new object[] { registerAllProperties })
				: null;
		}
		#endregion
	}

	/// <summary>
	/// Serves as the base class for all shared display settings.
	/// </summary>
	/// <typeparam name="TComponent">The type of the component.</typeparam>
	public class DefaultDisplaySettings<TComponent> : DisplaySettingsBase<TComponent>,
		IConfigurableDisplaySettings<TComponent>
	{
		#region CTor
		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultDisplaySettings{TComponent}"/> class.
		/// </summary>
		public DefaultDisplaySettings()
			: this(true)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultDisplaySettings{TComponent}"/> class.
		/// </summary>
		/// <param name="registerAllProperties">if set to <c>true</c> [register all properties].</param>
		public DefaultDisplaySettings(bool registerAllProperties)
		{
			// When this is false, no properties are registered, and the caller must add each one.
			if (registerAllProperties)
			{
				AddAllProperties();
			}
		}
		#endregion

		#region Public Events
		/// <summary>
		/// The event occurs prior to the settings updating it'self with the properties.  Allowing users the ability to provide custom code to handle / execute 
		/// custom behavior and finalization use of this mechanism before the updating so that configuration changes do not adversely trigger another
		/// set of configuration updates.
		/// </summary>
		public event EventHandler<DisplaySettingsUpdatingPropertiesEventArgs> UpdatingProperties;
		#endregion

		#region Protected
		/// <summary>
		/// Updates the properties.
		/// </summary>
		/// <param name="component">The component.</param>
		protected override void UpdateProperties(TComponent component)
		{
			// Send this event before updating anything
			// this gives the user a chance to change the 
			// categorize or do any other kind of configuration work.
			OnUpdatingProperties(new DisplaySettingsUpdatingPropertiesEventArgs(this, component));

			// Handlers run first, so configuration changed in the event is applied in this same
			// update and does not start another.
			base.UpdateProperties(component);
		}

		/// <summary>
		/// Raises the <see cref="UpdatingProperties"/> event.
		/// </summary>
		/// <param name="args">The event arguments.</param>
		protected virtual void OnUpdatingProperties(DisplaySettingsUpdatingPropertiesEventArgs args)
		{
			// The null check guards the no-subscriber case. Handlers added or removed on another
			// thread between the check and the call are not accounted for.
			if (UpdatingProperties != null)
			{
				UpdatingProperties(this, args);
			}
		}

		#endregion
	}
}
