using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Helpers;
using AlmedexLicensing = LormeNixLicensing.AlmedexLicensing;
using PropertyDisplaySetting = LormeNix.Infrastructure.UI.DisplaySettings.PropertyDisplaySettingBase;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Manages all display options for a specific type of component.
	/// </summary>
	/// <typeparam name="TComponent">A type that manages display options.</typeparam>
	public abstract class DisplaySettingsBase<TComponent> : IDisplaySettings<TComponent>, IDisplaySettings
	{
		/// <summary>
		/// This holds the handlers added through ValueChanged, so settings created later can be
		/// subscribed to them too.
		/// </summary>
		private EventHandler<PropertyChangedEventArgs> _valueChangedCallbacks;

		private readonly Dictionary<string, PropertyDisplaySetting> _properties =
			new Dictionary<string, PropertyDisplaySetting>();
		protected IEnumerable<PropertyDisplaySetting> Properties
		{
			get { return _properties.Values; }
		}

		protected virtual void UpdateProperties(TComponent component)
		{
			foreach (var keyValuePair in _properties)
			{
				var property = keyValuePair.Value;
				((IPropertyDisplaySetting<TComponent>)property).Update(component);
			}
		}

		/// <summary>
		/// A static setting is swapped for its configurable version in place under the same name.
		/// The copied event subscribers move from the old object to the new one, so handlers fire
		/// neither twice nor never. Returns null when the name is absent.
		/// </summary>
		private IConfigurablePropertyDisplaySetting<TComponent> GetConfigurableProperty(string name)
		{
			IConfigurablePropertyDisplaySetting<TComponent> configurableProperty = null;

			PropertyDisplaySetting property;
			if (_properties.TryGetValue(name, out property))
			{
				if (property.DisplaySettingType == PropertyDisplaySettingType.Static)
				{
					// Unhook before replacing, so the static object no longer raises events to our
					// subscribers.
					UnregisterCallbacks(property);
					configurableProperty = ((IStaticPropertyDisplaySetting<TComponent>)property).CreateConfigurableVersion();
					RegisterCallbacks(configurableProperty);
					_properties[name] = (PropertyDisplaySetting)configurableProperty;
				}
				else
				{
					configurableProperty = (IConfigurablePropertyDisplaySetting<TComponent>)property;
				}
			}

			return configurableProperty;
		}

		/// <summary>
		/// This copies every handler currently attached to ValueChanged onto a newly stored
		/// setting. Every path that adds to _properties calls it, which keeps all entries
		/// subscribed to the same handlers.
		/// </summary>
		private void RegisterCallbacks(IPropertyDisplaySetting property)
		{
			// Callbacks must be Event Handlers of type 'void callback(object,
			// PropertyChangedEventArgs)'.
			if (_valueChangedCallbacks != null)
			{
				foreach (Delegate callback in _valueChangedCallbacks.GetInvocationList())
				{
					property.ValueChanged += (EventHandler<PropertyChangedEventArgs>)callback;
				}
			}
		}

		private void UnregisterCallbacks(IPropertyDisplaySetting property)
		{
			// Callbacks must be Event Handlers of type 'void callback(object,
			// PropertyChangedEventArgs)'.
			if (_valueChangedCallbacks != null)
			{
				foreach (Delegate callback in _valueChangedCallbacks.GetInvocationList())
				{
					property.ValueChanged -= (EventHandler<PropertyChangedEventArgs>)callback;
				}
			}
		}

		/// <summary>
		/// This is evaluated once per instance from the attributes on TComponent. RequiresLicense,
		/// RequiresPermission and RequiresProductId can only turn it from true to false, never back
		/// to true.
		/// </summary>
		private bool _componentTypePassesChecks =
			AttributesPassChecks(typeof(TComponent).GetCustomAttributes(true));

		private bool PropertyPassesChecks(IPropertyDisplaySetting property)
		{
			return AttributesPassChecks(property.Attributes);
		}

		/// <summary>
		/// Every licence, permission and product attribute must pass; one failure makes the whole
		/// result false. Attributes of other kinds are ignored, and an empty sequence passes.
		/// </summary>
		private static bool AttributesPassChecks(IEnumerable attributes)
		{
			var passesChecks = true;

			foreach (var attribute in attributes)
			{
				var licenseAttribute = attribute as RequiresAlmedexLicenseAttribute;
				if (licenseAttribute != null)
				{
					// The &= keeps checking the remaining attributes after a failure, so every
					// check still runs.
					passesChecks &= PassesLicensingCheck(licenseAttribute.FeatureId, licenseAttribute.AppName);
					continue;
				}

				var privilegeAttribute = attribute as RequiresSecurityPermissionAttribute;
				if (privilegeAttribute != null)
				{
					passesChecks &= PassesSecurityCheck(privilegeAttribute.Permission);
					continue;
				}

				var productAttribute = attribute as RequiresProductAttribute;
				if (productAttribute != null)
				{
					passesChecks &= PassesProductCheck(productAttribute.ProductId);
				}
			}

			return passesChecks;
		}

		private static bool PassesLicensingCheck(int featureId, string appName)
		{
			int desiredHash = 0;
			// A nonzero result counts as a pass only if it equals the first value of a Random
			// seeded with the hash the check writes back. Any other nonzero result is treated as
			// zero, so the check fails.
			var result = AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(SuiteLicenseHelper.CreateLicenseArgs(featureId),
				appName, ref desiredHash);
			if (result != 0
				&& new Random(desiredHash).Next() != result)
				result = 0;
			return result != 0;
		}

		private static bool PassesSecurityCheck(Enum permission)
		{
			var privileges = SecurityLogicAPI.GetCurrentUserPrivilege(permission);
			// HasFlag passes whenever Privilege.Execute (the grant of a yes/no permission) is among
			// the returned flags, even if other flags are also set.
			return privileges.HasFlag(Privilege.Execute);
		}

		private static bool PassesProductCheck(int productId)
		{
			return true;
		}

		#region Adding/Removing Properties/Attributes

		/// <summary>
		/// Adds all properties of <typeparamref name="TComponent"/> to the collection of properties for
		/// display.
		/// </summary>
		public void AddAllProperties()
		{
			AddAllProperties(null);
		}

		/// <summary>
		/// Adds all properties of <typeparamref name="TComponent"/> to the collection of properties for
		/// display, filtered by an array of attributes, if not null.
		/// </summary>
		/// <param name="attributes">
		/// Only properties with matching attributes will be added to the collection.
		/// </param>
		public void AddAllProperties(Attribute[] attributes)
		{
			if (!_componentTypePassesChecks)
				return;

			// Everything is rebuilt from scratch, so earlier additions, pseudo-properties and
			// configured attributes are discarded. When the type fails its checks, the method
			// returns first and the list stays as it was.
			RemoveAllProperties();

			var properties = ComponentType.GetProperties();
			foreach (var property in properties)
			{
				var indexParameters = property.GetIndexParameters();
				// Indexers are skipped because they cannot be shown as a single value.
				if (indexParameters.Length > 0)
					continue;

				var propertyAttributes = new AttributeCollection(property.GetCustomAttributes(true)
					.Cast<Attribute>().ToArray());
				// A null filter adds every non-indexed public property.
				if (attributes != null && !propertyAttributes.Matches(attributes))
					continue;

				var display = PropertyDisplaySettingFactory<TComponent>.CreateProperty(property.Name);

				RegisterCallbacks(display);

				_properties[property.Name] = display;
			}
		}

		public bool RemoveProperties(Attribute[] attributes)
		{
			var result = false;
			if (attributes != null)
			{
				var removeNames = new List<string>();

				foreach (var keyValuePair in _properties)
				{
					var propertyName = keyValuePair.Key;

					var displaySetting = keyValuePair.Value;
					var propAttributes = displaySetting.Attributes;
					if (propAttributes.Matches(attributes))
					{
						UnregisterCallbacks(displaySetting);
						removeNames.Add(propertyName);
					}
				}

				// The result is true only if something matched and every matched name was actually
				// removed. It is false when nothing matched or when attributes is null.
				result = removeNames.Count > 0;

				// Removal happens in a second pass, because removing entries while enumerating the
				// dictionary would throw.
				foreach (var propertyName in removeNames)
					result &= _properties.Remove(propertyName);
			}

			return result;
		}

		public void RemoveAllProperties()
		{
			foreach (var keyValuePair in _properties)
			{
				UnregisterCallbacks(keyValuePair.Value);
			}
			_properties.Clear();
		}

		/// <summary>
		/// Sets the specified attributes for all properties in the collection of properties for
		/// display.
		/// </summary>
		public void SetAttributes(params Attribute[] attributes)
		{
			if (attributes == null)
				throw new ArgumentNullException("attributes");

			// ToList takes a snapshot because GetConfigurableProperty may replace dictionary
			// entries while the loop runs. Enumerating the live dictionary would then throw.
			foreach (var pair in _properties.ToList())
			{
				var propertyName = pair.Key;
				var property = GetConfigurableProperty(propertyName);

				foreach (var attribute in attributes)
					property.SetAttribute(attribute);
			}
		}

		public void RemoveAttributes(params Type[] attributes)
		{
			if (attributes == null)
				throw new ArgumentNullException("attributes");

			foreach (var pair in _properties.ToList())
			{
				var propertyName = pair.Key;
				var property = GetConfigurableProperty(propertyName);

				foreach (var attribute in attributes)
					property.ClearAttribute(attribute);
			}
		}

		public void RemoveAttributes(params Attribute[] attributes)
		{
			if (attributes == null)
				throw new ArgumentNullException("attributes");

			foreach (var pair in _properties.ToList())
			{
				var propertyName = pair.Key;

				var property = _properties[propertyName];
				var matchingAttributes = new List<Type>();

				// Only attribute types whose current value matches are cleared. A property with no
				// match stays static and is not converted.
				foreach (var attribute in attributes)
					if (attribute.Match(property.GetAttribute(attribute.GetType())))
						matchingAttributes.Add(attribute.GetType());

				if (matchingAttributes.Count > 0)
				{
					var configurable = GetConfigurableProperty(propertyName);
					foreach (var type in matchingAttributes)
						configurable.ClearAttribute(type);
				}
			}
		}

		#endregion

		#region Permissions/Licensing

		public void RequiresLicense(int featureId)
		{
			RequiresLicense(featureId, string.Empty);
		}

		public void RequiresLicense(int featureId, string appName)
		{
			if (_componentTypePassesChecks && !PassesLicensingCheck(featureId, appName))
				_componentTypePassesChecks = false;
		}

		public void RequiresPermission(Enum permission)
		{
			if (_componentTypePassesChecks && !PassesSecurityCheck(permission))
				_componentTypePassesChecks = false;
		}

		public void RequiresProductId(int productId)
		{
			if (_componentTypePassesChecks && !PassesProductCheck(productId))
				_componentTypePassesChecks = false;
		}

		#endregion

		#region Get/Set Property Descriptors by Expression

		/// <summary>
		/// Registers a property with the specified <paramref name="propertyExpression"/>. This allows
		/// for it to be retrieved with the <see cref="Get{TProperty}"/> method.
		/// </summary>
		/// <typeparam name="TProperty">The property type</typeparam>
		/// <param name="propertyExpression">
		/// The expression that represents the property being registered
		/// </param>
		public void Register<TProperty>(Expression<Func<TComponent, TProperty>> propertyExpression)
		{
			// If propertyExpression is null, then we really can't determine the exact property
			// that is being set.
			if (propertyExpression == null)
				throw new ArgumentNullException("propertyExpression");

			// The expression body must be a direct member access such as x => x.Name. Other
			// shapes, including boxing conversions, fail this cast.
			var propertyInfo = ((MemberExpression)propertyExpression.Body).Member;

			// If the property has already been registered, just reset its attributes.
			var propertyName = propertyInfo.Name;
			PropertyDisplaySetting property;
			if (_properties.TryGetValue(propertyName, out property))
			{
				// A name already registered keeps its existing object. Only a configurable one
				// gets its attributes reset, and a static one is left untouched.
				if (property.DisplaySettingType != PropertyDisplaySettingType.Static)
					((IConfigurablePropertyDisplaySetting)property).ResetAttributes();
				return;
			}

			// The property is being registered for the first time, so create
			// it and register any attribute callbacks requested by other
			// components.
			var newProperty = PropertyDisplaySettingFactory<TComponent>.CreateProperty<TProperty>(propertyName);
			RegisterCallbacks(newProperty);
			_properties[propertyName] = newProperty;
		}

		/// <summary>
		/// Gets the property descriptor of a registered property that was registered with the
		/// specified <paramref name="propertyExpression"/>.
		/// </summary>
		/// <typeparam name="TProperty">The property type</typeparam>
		/// <param name="propertyExpression">
		/// The expression used to register the initial property.
		/// <p></p>
		/// If null, then either the calling method has passed in a null expression on
		/// purpose, which is unsupported, or has imperfectly switched the expression
		/// to null, never allowing us to determine the property.
		/// </param>
		public ConfigurablePropertyDisplaySetting<TComponent, TProperty> Get<TProperty>(
			Expression<Func<TComponent, TProperty>> propertyExpression)
		{
			// If propertyExpression is null, then we really can't determine the exact property
			// that is being set.
			if (propertyExpression == null)
				throw new ArgumentNullException("propertyExpression");

			var propertyInfo = ((MemberExpression)propertyExpression.Body).Member;

			// If the requested property already exists, then just return it.
			var propertyName = propertyInfo.Name;
			PropertyDisplaySetting property;
			if (_properties.TryGetValue(propertyName, out property))
			{
				// An existing static entry is replaced by a fresh configurable one. Its callbacks
				// are removed first and re-added to the new object below.
				if (property.DisplaySettingType != PropertyDisplaySettingType.Static)
					return (ConfigurablePropertyDisplaySetting<TComponent, TProperty>)property;

				UnregisterCallbacks(property);
			}

			// The property is being accessed for the first time, so create it and register any
			// attribute callbacks requested by other components.
			var newProperty = PropertyDisplaySettingFactory<TComponent>.CreateConfigurableProperty<TProperty>(propertyName);
			RegisterCallbacks(newProperty);
			_properties[propertyName] = (PropertyDisplaySetting)newProperty;

			return newProperty;
		}

		/// <summary>
		/// Removes the property that was registered with the specified
		/// <paramref name="propertyExpression"/>.
		/// </summary>
		/// <typeparam name="TProperty">The property type</typeparam>
		/// <param name="propertyExpression">
		/// The expression used to register the initial property.
		/// </param>
		public bool Remove<TProperty>(Expression<Func<TComponent, TProperty>> propertyExpression)
		{
			// If propertyExpression is null, then we really can't determine the exact property
			// that is being set.
			if (propertyExpression == null)
				throw new ArgumentNullException("propertyExpression");

			var propertyInfo = ((MemberExpression)propertyExpression.Body).Member;

			var propertyName = propertyInfo.Name;
			PropertyDisplaySetting property;
			if (_properties.TryGetValue(propertyName, out property))
			{
				UnregisterCallbacks(property);
				return _properties.Remove(propertyName);
			}

			return false;
		}

		#endregion

		#region Pseudo-Properties

		public PseudoPropertyDisplaySetting<TComponent, TProperty> RegisterPseudoProperty<TProperty>(
			string propertyName, Func<TComponent, TProperty> getExpression)
		{
			return RegisterPseudoProperty(propertyName, getExpression, null);
		}

		public PseudoPropertyDisplaySetting<TComponent, TProperty> RegisterPseudoProperty<TProperty>(
			string propertyName, Func<TComponent, TProperty> getExpression, Action<TComponent, TProperty> setExpression)
		{
			if (propertyName == null) throw new ArgumentNullException("propertyName");
			if (getExpression == null) throw new ArgumentNullException("getExpression");

			// Assumption: If the pseudo property has already been registered, something fishy is going on.
			PropertyDisplaySetting property;
			// Any existing entry with this name is rejected, whether it is a real property or a
			// pseudo-property.
			if (_properties.TryGetValue(propertyName, out property))
				throw new ArgumentException("A pseudo-property of name '" + propertyName + "' has already been registered.", "propertyName");

			var pseudoProperty = PropertyDisplaySettingFactory<TComponent>.CreatePseudoProperty(propertyName, getExpression, setExpression);

			RegisterCallbacks(pseudoProperty);

			_properties[propertyName] = (PropertyDisplaySetting)pseudoProperty;

			return pseudoProperty;
		}

		public SubpropertyCollection<TComponent, TComponent> RegisterSubpropertyCollection(string propertyName)
		{
			// The identity getter exposes sub-properties that are read from the component itself.
			return RegisterSubpropertyCollection(propertyName, (component) => component);
		}

		public SubpropertyCollection<TComponent, TSubcomponent> RegisterSubpropertyCollection<TSubcomponent>(
			string propertyName, Func<TComponent, TSubcomponent> getComponentExpression)
		{
			if (propertyName == null) throw new ArgumentNullException("propertyName");
			if (getComponentExpression == null) throw new ArgumentNullException("getComponentExpression");

			// Assumption: If the pseudo property has already been registered, something fishy is going on.
			PropertyDisplaySetting property;
			if (_properties.TryGetValue(propertyName, out property))
				throw new ArgumentException("A pseudo-property of name '" + propertyName + "' has already been registered.", propertyName);

			var subpropertyProperty = PropertyDisplaySettingFactory<TComponent>.CreateSubpropertyCollectionProperty(this, propertyName, getComponentExpression);

			RegisterCallbacks(subpropertyProperty);

			_properties[propertyName] = (PropertyDisplaySetting)subpropertyProperty;

			return subpropertyProperty.SubPropertyCollection;
		}

		public PseudoPropertyDisplaySetting<TComponent, TProperty> GetPseudoProperty<TProperty>(string propertyName)
		{
			if (propertyName == null) throw new ArgumentNullException("propertyName");

			PseudoPropertyDisplaySetting<TComponent, TProperty> pseudoProperty = null;

			PropertyDisplaySetting property;
			if (_properties.TryGetValue(propertyName, out property))
			{
				// A name that is not registered returns null. A name that exists but is not a
				// pseudo-property throws instead.
				if (property.DisplaySettingType == PropertyDisplaySettingType.Pseudo)
					pseudoProperty = (PseudoPropertyDisplaySetting<TComponent, TProperty>)property;
				else
					throw new ArgumentException("The property '" + propertyName + "' is not a pseudo-property of type '" + typeof(TProperty).Name + "'.", "propertyName");
			}

			return pseudoProperty;
		}

		public bool RemovePseudoProperty(string propertyName)
		{
			if (propertyName == null) throw new ArgumentNullException("propertyName");

			PropertyDisplaySetting property;
			// Real and subproperty entries with this name are left in place, and the method
			// returns false.
			if (_properties.TryGetValue(propertyName, out property) && property.DisplaySettingType == PropertyDisplaySettingType.Pseudo)
			{
				UnregisterCallbacks(property);
				return _properties.Remove(propertyName);
			}

			return false;
		}

		#endregion

		public bool Contains(PropertyDescriptor pd)
		{
			if (pd == null)
				return false;

			PropertyDisplaySetting property;
			// Reference equality is used: a descriptor with the same name that is a different
			// object does not count as contained.
			return _properties.TryGetValue(pd.Name, out property) && pd == property;
		}

		#region IDisplaySettings<TComponent>

		public Type ComponentType { get { return typeof(TComponent); } }

		public event EventHandler<PropertyChangedEventArgs> ValueChanged
		{
			// New handlers are attached to every existing setting and remembered for settings
			// added later. Removing a handler undoes both.
			add
			{
				_valueChangedCallbacks += value;
				foreach (var kvp in _properties)
					kvp.Value.ValueChanged += value;
			}
			remove
			{
				_valueChangedCallbacks -= value;
				foreach (var kvp in _properties)
					kvp.Value.ValueChanged -= value;
			}
		}

		IEnumerable<PropertyDisplaySetting> IDisplaySettings.GetProperties(object component)
		{
			return ((IDisplaySettings)this).GetProperties(component, null);
		}

		IEnumerable<PropertyDisplaySetting> IDisplaySettings.GetProperties(object component, Attribute[] attributes)
		{
			// Components of another type get an empty list rather than an exception.
			if (component is TComponent)
				return GetProperties((TComponent)component, attributes);

			return new PropertyDisplaySetting[] { };
		}

		public IEnumerable<PropertyDisplaySetting> GetProperties(TComponent component)
		{
			return GetProperties(component, null);
		}

		public IEnumerable<PropertyDisplaySetting> GetProperties(TComponent component, Attribute[] attributes)
		{
			if (!_componentTypePassesChecks)
				return new PropertyDisplaySetting[] { };

			// Every setting is updated with this component before filtering, so the results
			// reflect its current state.
			UpdateProperties(component);

			// This is a lazy query. The licence and permission checks run on each enumeration,
			// against the dictionary as it is at that time.
			IEnumerable<PropertyDisplaySetting> results = _properties.Values.Where(p => PropertyPassesChecks(p));

			if (attributes != null)
				results = results.Where(pd => pd.Attributes.Contains(attributes));

			return results;
		}

		#endregion

		public PropertyDescriptor GetPropertyDescriptor(string propertyName)
		{
			PropertyDisplaySetting result;
			// An unknown name returns null instead of throwing.
			_properties.TryGetValue(propertyName, out result);
			return result;
		}

	}
}
