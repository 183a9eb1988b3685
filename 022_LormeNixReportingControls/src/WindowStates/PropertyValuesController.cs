/*
 * Saves and restores chosen dependency-property values of a window or page between sessions. One
 * controller is created per window or page and stored in its Resources under a fixed key. Its
 * constructor hooks lifecycle events: Initialized reloads the stored block and merges it into
 * PropertyValues, and Closing or Unloaded writes the current values back. CreatePropertyBinding
 * finds the nearest controller through resources and binds a property TwoWay to a PropertyValue
 * entry. AddWatchedProperty records a property to read at save time and returns any stored value
 * for the caller to apply. For windows, the last non-minimized WindowState is saved with the
 * block.
 */
namespace LormeNix.Reporting.Controls.WindowStates
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using LormeNix.Reporting.Helper;

	public class PropertyValuesController
	{
		/// <summary>
		/// Resource key that holds each window's or page's controller; FindController and
		/// FindSettingValues look the controller up by this key.
		/// </summary>
		private const string SETTING_KEY = "Application_Setting_Key_Must_Not_Duplicate";

		private readonly PersistentWindowPropertySettings _windowApplicationSettings;
		private PropertyValuesBlock _propertyValues;
		private readonly Window _window;
		private readonly Page _page;
		private WindowState _persistState;
		/// <summary>
		/// Properties registered through AddWatchedProperty, as storage key, owner and property;
		/// their current values are read on each save.
		/// </summary>
		private List<Tuple<string, DependencyObject, DependencyProperty>> _watchedItems;
		/// <summary>
		/// Optional converters by storage key, applied to a watched value just before it is stored.
		/// </summary>
		private Dictionary<string, IValueConverter> _watchedItemSavingConverters;
		private string _windowsStateKey;

		public PropertyValuesBlock PropertyValues
		{
			get
			{
				return _propertyValues;
			}
			set
			{
				_propertyValues = value;
			}
		}

		internal static void CreateAndAttachControler(Window window, string namePrefix)
		{
			PropertyValuesController controller = new PropertyValuesController(window, namePrefix);
			// Resources.Add throws if the key is already present, so each window can be attached
			// only once.
			window.Resources.Add(SETTING_KEY, controller);
		}

		internal static void CreateAndAttachControler(Page page, string namePrefix)
		{
			PropertyValuesController controller = new PropertyValuesController(page, namePrefix);
			page.Resources.Add(SETTING_KEY, controller);
		}

		private PropertyValuesController(Window window, string namePrefix)
		{
			_window = window;
			// The settings key is the prefix plus the window's type name, e.g. prefix Report and
			// type MainWindow give ReportMainWindow, so all instances of one window type share
			// their stored values.
			_windowApplicationSettings = new PersistentWindowPropertySettings(MakeName(namePrefix, window.GetType().Name));
			_propertyValues = new PropertyValuesBlock();

			AttachWindowEvents();
		}

		private PropertyValuesController(Page page, string namePrefix)
		{
			_page = page;
			_windowApplicationSettings = new PersistentWindowPropertySettings(MakeName(namePrefix, page.GetType().Name));
			_propertyValues = new PropertyValuesBlock();

			AttachPageEvents();
		}

		internal static PropertyValuesController FindController(FrameworkElement element)
		{
			return element.Resources[SETTING_KEY] as PropertyValuesController;
		}

		/// <summary>
		/// Saves at once by the same path as closing or unloading; does nothing when neither a
		/// window nor a page is set.
		/// </summary>
		internal void ForceSave()
		{
			if (_window != null)
			{
				SaveSettings(_window.Name);
			}
			else if (_page != null)
			{
				SaveSettings(_page.Name);
			}
		}

		internal object AddWatchedProperty(DependencyObject dependencyObject, string elementName, string propertyName)
		{
			return AddWatchedProperty(dependencyObject, elementName, propertyName, null);
		}

		internal object AddWatchedProperty(DependencyObject dependencyObject, string elementName, string propertyName, IValueConverter converter)
		{
			// Finds the static field named after the property plus Property, e.g. Width gives
			// WidthProperty; FlattenHierarchy also finds fields declared on base classes.
			FieldInfo field = dependencyObject.GetType().GetField(propertyName + "Property",
				BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);

			if (field == null)
			{
				// invalid property.
				return null;
			}
			DependencyProperty dependencyProperty = (DependencyProperty)field.GetValue(null);

			PropertyValuesBlock propertyValues = PropertyValues;
			if (propertyValues == null)
			{
				return null;
			}
			// The key joins element and property names, e.g. grid and SelectedIndex give
			// grid_SelectedIndex; saving and lookup use the same form.
			string key = elementName + "_" + propertyName;

			if (_watchedItems == null)
			{
				_watchedItems = new List<Tuple<string, DependencyObject, DependencyProperty>>();
			}
			// add item to list of items to watch so that its value can be saved when the window closes.
			_watchedItems.Add(new Tuple<string, DependencyObject, DependencyProperty>(key, dependencyObject, dependencyProperty));

			if (converter != null)
			{
				if (_watchedItemSavingConverters == null)
				{
					_watchedItemSavingConverters = new Dictionary<string, IValueConverter>();
				}
				_watchedItemSavingConverters[key] = converter;
			}

			// Returns a stored value only when a saved block exists and holds this key. Wrapper
			// values such as GridLengthWrapper are unwrapped to the struct they carry. A null
			// result means nothing was stored or the property was not found, and the caller
			// applies any value itself.
			if (_windowApplicationSettings.UISetting != null && _windowApplicationSettings.UISetting.PropertyValues != null &&
				_windowApplicationSettings.UISetting.PropertyValues.ContainsKey(key))
			{
				var item = _windowApplicationSettings.UISetting.PropertyValues[key];
				if (typeof(ISerializableSettingValue).IsAssignableFrom(item.ValueType))
					return (item.Value as ISerializableSettingValue).OriginalValue;
				else
					return item.Value;
			}

			return null;
		}

		private string MakeName(string namePrefix, string typeName)
		{
			if (!string.IsNullOrEmpty(namePrefix))
			{
				return namePrefix + typeName;
			}
			return typeName;
		}

		private void AttachWindowEvents()
		{
			_window.Initialized += Window_Initialized;
			_window.Closing += Window_Closing;
			_window.StateChanged += new EventHandler(Window_StateChanged);
		}

		private void AttachPageEvents()
		{
			_page.Initialized += Page_Initialized;
			_page.Unloaded += Page_Unloaded;
		}

		private void Window_Initialized(object sender, EventArgs e)
		{
			// Reload refreshes from the provider before the saved block is merged into
			// PropertyValues; the saved window state, if any, is applied later in Loaded.
			_windowApplicationSettings.Reload();
			if (_windowApplicationSettings.UISetting != null)
			{
				PropertyValues.UpdateFromSavedData(_windowApplicationSettings.UISetting);
				_windowsStateKey = PropertyValues.FindWindowStateKey();
				if (_windowsStateKey != null)
				{
					//Can't set the STATE property until window is loaded so handle loaded event for initial window set up, 
					_window.Loaded += Window_Loaded;
				}
			}

			if (_window != null)
			{
				// Seeds the remembered state with the starting WindowState, so a window that never
				// changes state still saves one.
				_persistState = _window.WindowState;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			if (_windowsStateKey != null) //appplication setting was found
			{
				if (_windowApplicationSettings.UISetting != null)
				{
					// Hosted top-level windows keep their current state; only other windows get
					// the saved state restored.
					if (!WindowHelper.IsHostedTopLevelWindow(_window))
					{
						PropertyValues.UpdateWindowStateFromSavedData(_windowsStateKey, _windowApplicationSettings.UISetting);
					}
				}
			}
			// Unsubscribes so that the restore runs on the first load only.
			_window.Loaded -= Window_Loaded;
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			SaveSettings(_window.Name);
		}

		private void Window_StateChanged(object sender, EventArgs e)
		{
			if (_window != null)
			{
				// Minimized is never remembered, so a window that goes Maximized then Minimized
				// and is then closed saves Maximized.
				if (_window.WindowState != WindowState.Minimized)
				{
					_persistState = _window.WindowState;
				}
			}
		}

		private void Page_Initialized(object sender, EventArgs e)
		{
			_windowApplicationSettings.Reload();
			if (_windowApplicationSettings.UISetting != null)
			{
				PropertyValues.UpdateFromSavedData(_windowApplicationSettings.UISetting);
			}
		}

		private void Page_Unloaded(object sender, RoutedEventArgs e)
		{
			SaveSettings(_page.Name);
		}

		private void SaveSettings(string elementName)
		{
			// Watched values are copied into the block first, so the stored snapshot holds their
			// values at save time.
			if (_watchedItems != null)
			{
				AddWatchedValues();
			}
			// The stored block is rebuilt from the live values, the element name and the
			// remembered state; for pages _persistState is never set and stays at the enum
			// default, Normal.
			_windowApplicationSettings.UISetting = _propertyValues.CreatePropertyValuesBlockToStore(elementName, _persistState);
			_windowApplicationSettings.Save();
		}

		private void AddWatchedValues()
		{
			foreach (var item in _watchedItems)
			{
				string key = item.Item1;
				DependencyObject dependencyObject = item.Item2;
				DependencyProperty property = item.Item3;

				object value = dependencyObject.GetValue(property);

				IValueConverter converter;
				if (_watchedItemSavingConverters != null &&
					_watchedItemSavingConverters.TryGetValue(key, out converter))
				{
					// Called with no target type or parameter and with invariant culture; a null
					// result, like a null property value, adds no entry below.
					value = converter.Convert(value, null, null, System.Globalization.CultureInfo.InvariantCulture);
				}

				if (value != null)
				{
					_propertyValues.AddEntry(key, value, null);
				}
			}
		}

		/// <summary>
		/// Binds a dependency property TwoWay to a stored PropertyValue found through the nearest
		/// controller. The entry is created with a default built from the property type, or from
		/// the text after '='. The method returns without binding when the definition, property,
		/// controller or a usable default is missing.
		/// </summary>
		internal static void CreatePropertyBinding(DependencyObject dependencyObject, string elementName, string propertyDefinition)
		{
			string propertyName;
			string defaultValue;

			// propertyDefinition is a string in form "PROPERTY_NAME" or "PROPERTY_NAME=DEFAULT_VALUE" 
			if (!TryParsePropertyDefinition(propertyDefinition, out propertyName, out defaultValue))
			{
				return;
			}

			FieldInfo field = dependencyObject.GetType().GetField(propertyName + "Property", 
				BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);

			if (field == null)
			{
				// invalid property.
				return;
			}
			DependencyProperty dependencyProperty = (DependencyProperty)field.GetValue(null);

			PropertyValuesBlock propertyValues = FindSettingValues(dependencyObject);
			if (propertyValues == null)
			{
				return;
			}

			// Create default value
			object value = null;
			try
			{
				// Value types get their zero value, e.g. 0.0 for double; a type with no public
				// parameterless constructor throws a MemberAccessException subtype, which is
				// swallowed and leaves null.
				value = Activator.CreateInstance(dependencyProperty.PropertyType);
			}
			catch (MemberAccessException)
			{
			}

			// nullable types return null from Activator.CreateInstance() so we need to create the underlying type instead
			if (value == null && dependencyProperty.PropertyType.IsGenericType && dependencyProperty.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				value = Activator.CreateInstance(Nullable.GetUnderlyingType(dependencyProperty.PropertyType));
			}

			// override default value with given value
			if (!string.IsNullOrEmpty(defaultValue))
			{
				try
				{
					Guid oguid;
					// special conversion rule for object type properties when the default value is a valid guid
					if (dependencyProperty.PropertyType == typeof(object) && Guid.TryParse(defaultValue, out oguid))
					{
						value = oguid;
					}
					else
					{
						// use type converter to change from string
						TypeConverter typeConverter = TypeDescriptor.GetConverter(dependencyProperty.PropertyType);
						if (typeConverter != null)
						{
							value = typeConverter.ConvertFromString(defaultValue);
						}
						else if (dependencyProperty.PropertyType.IsEnum)
						{
							value = Enum.Parse(dependencyProperty.PropertyType, defaultValue, true);
						}
						else
						{
							value = Convert.ChangeType(defaultValue, dependencyProperty.PropertyType, 
								System.Globalization.CultureInfo.InvariantCulture);
						}
					}
				}
				catch
				{
				}
			}

			if (value == null)
			{
				// invalid arguments since we do not know what type of value the given property should be.
				return;
			}

			// create a filter window only if we are binding to a window property
			Window filterWindow = null;
			// Only these four window properties get the filter, so size and position are stored
			// only while the window is in normal state.
			if (propertyName == "Top" || propertyName == "Left" || propertyName == "Width" || propertyName == "Height")
			{
				filterWindow = dependencyObject as Window;
			}

			string key = elementName + "_" + propertyName;
			// The PropertyValue returned by AddEntry becomes the binding source, and its Value is
			// what gets saved.
			PropertyValue propertyValue = propertyValues.AddEntry(key, value, filterWindow);

			Binding binding = new Binding("Value");
			binding.Source = propertyValue;
			// With PropertyChanged trigger and TwoWay mode, each change of the property reaches
			// PropertyValue.Value at once, and a PropertyChanged raised by the PropertyValue
			// updates the property.
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.TwoWay;

			BindingOperations.SetBinding(dependencyObject, dependencyProperty, binding);
		}

		private static bool TryParsePropertyDefinition(string propertyDefinition, out string propertyName, out string defaultValue)
		{
			// For example, Width=800 gives Width and 800, Width alone gives Width and null, and
			// a=b=c fails; an empty text after '=' later counts as no default.
			string[] splits = propertyDefinition.Split(new char[] { '=' });
			if (splits.Length == 1)
			{
				// only one element so no defualt value was given
				propertyName = splits[0];
				defaultValue = null;
				return true;
			}
			else if (splits.Length == 2)
			{
				// two elements so both the property name and default value was given.
				propertyName = splits[0];
				defaultValue = splits[1];
				return true;
			}
			else
			{
				// we have more than two elements so we do not know what the intent was
				propertyName = null;
				defaultValue = null;
				return false;
			}
		}

		private static PropertyValuesBlock FindSettingValues(DependencyObject dependencyObject)
		{
			PropertyValuesController controller = null;
			// some element have two different types of controls support
			if (typeof(FrameworkContentElement).IsAssignableFrom(dependencyObject.GetType()))
			{
				controller = (PropertyValuesController)(dependencyObject as FrameworkContentElement).TryFindResource(SETTING_KEY);
			}
			else if (typeof(FrameworkElement).IsAssignableFrom(dependencyObject.GetType()))
			{
				controller = (PropertyValuesController)(dependencyObject as FrameworkElement).TryFindResource(SETTING_KEY);
			}
			// if neither is the case, try again with the logical parent.
			else if (dependencyObject != null)
			{
				// Other objects climb the logical tree to the first framework or content element
				// and search again from there; with none found, null is returned.
				DependencyObject parent = LogicalTreeHelper.GetParent(dependencyObject);
				while (parent != null && !HasResosurce(parent))
				{
					parent = LogicalTreeHelper.GetParent(parent);
				}
				if (parent != null)
				{
					// if any parent has the SETTING_KEY key, return value.
					return FindSettingValues(parent);
				}
			}

			// now get the save setting values
			return controller != null ? controller.PropertyValues : null;
		}

		/// <summary>
		/// True for any object that can hold resources, whether or not the key is actually present.
		/// </summary>
		private static bool HasResosurce(DependencyObject dependencyObject)
		{
			return typeof(FrameworkElement).IsAssignableFrom(dependencyObject.GetType()) ||
				typeof(FrameworkContentElement).IsAssignableFrom(dependencyObject.GetType());
		}
	}
}
