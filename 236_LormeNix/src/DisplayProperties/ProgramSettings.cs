using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LormeNix.DisplayProperties
{
    public static partial class ProgramSettings
    {
        // NOTE TO FUTURE DEVS: This class and the methods that make it up are critical to how the settings save/load/sort logic works.  If you are here, then you have 
        // memorized all the gotchyas and plenty going through your mind right now.  If not, tread carefully!

        /// <summary>
        /// The collection of properties for a program currently running to use.
        /// </summary>
        /// <remarks>
        /// The property grid seems to edit the object in this dictionary directly.
        /// CRITICAL: Although this is not currently enforced via code in most cases, an attempt SHOULD NEVER be made to modify this dictionary without:
        /// a. First copying an existing object in the dictionary over (use PropertiesBase Clone() function to make a deep copy), then
        /// b. Invoking the Set* function that applies the object to the active dictionary.
        /// </remarks>
        static private Dictionary<Type, TypedProperties> _programSettings;

        /// <summary>
        /// The collection of types marked as "save me on close" so that they can be properly persisted.
        /// </summary>
        static private HashSet<Type> _settingsToSave;

        /// <summary>
        /// Both maps start empty; a setting appears only after AddProgramSetting.
        /// </summary>
        static ProgramSettings()
        {
            _programSettings = new Dictionary<Type, TypedProperties>();
            _settingsToSave = new HashSet<Type>();
        }

        /// <summary>
        /// Get a pointer to the program settings for it to use.
        /// </summary>
        /// <param name="type"></param>
        /// <remarks>
        /// If a pointer to this object is kept rather than a copy, adjuststing the object <em>will</em> apply immediately at the moment without
        /// applying extra specialized logic.  If arbitrary changes outside the scope of a single setting type are to be made there is nothing stopping
        /// this material.  It offers no benefit, though and extra baggage--primarily in the form of misconceptions and defunct code--in comparison
        /// to the Clone/Set pattern.
        /// </remarks>
        /// <returns></returns>
        /// <summary>
        /// The program setting of the type (part 313 asks by type argument).
        /// </summary>
        static public T GetProgramSetting<T>() where T : PropertiesBase
        {
            return GetProgramSetting(typeof(T)) as T;
        }

        static public PropertiesBase GetProgramSetting(Type type)
        {
            // A registered setting is returned as the live shared instance, so changes to it apply
            // at once.
            if (_programSettings.ContainsKey(type))
            {
                return _programSettings[type]._properties;
            }
            // An unregistered type gets a new default instance that is not added to the map, so
            // changes to it are lost. The result is null if the type is not a PropertiesBase.
            PropertiesBase properties = Activator.CreateInstance(type) as PropertiesBase;
            if (properties != null)
            {
                properties.InitializeDefaultValues();
            }
            return properties;
        }

        /// <summary>
        /// The view settings: those registered, else the defaults.
        /// </summary>
        static public ViewProperties ViewProperties
        {
            get { return (ViewProperties)GetProgramSetting(typeof(ViewProperties)); }
        }

        /// <summary>
        /// The smart move settings: those registered, else the defaults.
        /// </summary>
        static public SmartMoveProperties SmartMoveProperties
        {
            get { return (SmartMoveProperties)GetProgramSetting(typeof(SmartMoveProperties)); }
        }

        static public PropertiesBase GetProgramSettingByInterface(Type type)
        {
            // SingleOrDefault throws if more than one registered type matches the interface.
            KeyValuePair<Type, TypedProperties> foundValue = _programSettings.SingleOrDefault(pair => type.IsAssignableFrom(pair.Key));
            if (!foundValue.Equals(default(KeyValuePair<Type, TypedProperties>)))
            {
                return GetProgramSetting(foundValue.Key);
            }
            return null;
        }

        static public void AddProgramSetting( Type displayType, PropertiesBase properties, bool saveOnClose = false)
        {
            // The key is the runtime type of properties, not displayType, so later lookups must
            // use the concrete type.
            Type actualType = properties.GetType();
            // Registering a second instance of the same type replaces the first. The save-on-close
            // mark stays.
            _programSettings[actualType] = new TypedProperties(displayType, properties);
            if (saveOnClose)
            {
                MarkSaveOnClose(actualType);
            }
        }

        static private List<TypedProperties> GetProgramSettingsCollection()
        {
            return new List<TypedProperties>(_programSettings.Values);
        }

        static public  IEnumerable<PropertiesBase> GetProperties()
        {
            foreach(TypedProperties typedProperties in _programSettings.Values)
            {
                yield return typedProperties._properties;
            }
        }

        static public void Clear()
        {
            _programSettings.Clear();
            _settingsToSave.Clear();
        }

        /// <summary>
        /// Mark a setting as needing to be saved on close. The only affected setting will be of the type indicated by <b>type</b>.
        /// </summary>
        /// <param name="type">The exact implementation type of the setting.</param>
        static public void MarkSaveOnClose(Type type)
        {
            // check it's one of our settings classes and is indeed in the program settings dictionary
            bool isSetting = (type.IsSubclassOf(typeof(PropertiesBase)) || type == typeof(PropertiesBase));
            // A type that is not registered yet is ignored, so register before marking.
            bool found = _programSettings.ContainsKey(type);
            if (isSetting && found)
            {
                _settingsToSave.Add(type);
            }
        }

        static public IEnumerable<PropertiesBase> GetPropertiesToSave()
        {
            foreach (Type type in _settingsToSave)
            {
                TypedProperties props = null;
                // Types whose setting has since disappeared are skipped silently.
                if (_programSettings.TryGetValue(type, out props))
                {
                    yield return props._properties;
                }
            }
        }

        /// <summary>
        /// Gets the value for a setting with the specified name, or null if that setting doesn't exist
        /// </summary>
        /// <param name="name">The name of the setting, as shown in the setting window</param>
        /// <returns>The value for the requested setting</returns>
        static public object GetValue(Type type, string name)
        {
            PropertiesBase setting = GetProgramSetting(type);
            if (setting == null)
            {
                return null;
            }
            // The search uses property Name, not the display name, and the first match wins.
            foreach (PropertyDescriptor info in TypeDescriptor.GetProperties(setting))
            {
                if (info.Name == name)
                {
                    return info.GetValue(setting);
                }
            }
            return null;
        }

        private class TypedProperties
        {
            #region vars
            /// <summary>
            /// The type of interface object associated with the settings/properties data. This is resolved at runtime.
            /// </summary>
            /// <remarks>
            /// Could be used for unique tracking of property implementation versions (note: not guaranteed unique in some cases)
            /// </remarks>
            public Type _displayType;

            /// <summary>
            /// The settings/properties data.
            /// </summary>
            public PropertiesBase _properties;
            #endregion

            #region constructor
            public TypedProperties(Type displayType, PropertiesBase properties)
            {
                _displayType = displayType;
                _properties = properties;
            }
            #endregion
        }
    }
}
