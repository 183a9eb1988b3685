/*
 * Holds a keyed set of property values and moves them between live and stored form. AddEntry
 * creates one live entry per key. CreatePropertyValuesBlockToStore builds a stored copy that wraps
 * GridLength and DataGridLength values and puts the given state into the window-state entry.
 * UpdateFromSavedData copies saved values back key by key and leaves window-state keys to
 * UpdateWindowStateFromSavedData.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.Controls.WindowStates
{
    public class PropertyValuesBlock
    {
        /// <summary>
        /// A key ending in this suffix marks a window-state entry; for window "Main" the key is
        /// "Main_WindowState".
        /// </summary>
        private const string _windowStateSuffix = "_WindowState";

        private SerializablePropertyValueDictionary _propertyValues;
        public SerializablePropertyValueDictionary PropertyValues
        {
            get { return _propertyValues; }
            set { _propertyValues = value; }
        }

        public PropertyValuesBlock()
            : this(new SerializablePropertyValueDictionary())
        {
        }

        public PropertyValuesBlock(SerializablePropertyValueDictionary propertyValues)
        {
            _propertyValues = propertyValues;
        }

        /// <summary>
        /// A duplicate key keeps the first entry. The value and filterWindow of the later call are
        /// ignored, and the existing entry is returned.
        /// </summary>
        public PropertyValue AddEntry(string key, object value, Window filterWindow)
        {
            if (!_propertyValues.ContainsKey(key))
            {
                PropertyValues.Add(key, new PropertyValue(key, value, filterWindow));
            }
            return PropertyValues[key];
        }

        /// <summary>
        /// Only keys already in this block are restored, and saved keys with no live entry are
        /// ignored. A saved value whose type implements ISerializableSettingValue is restored
        /// through its OriginalValue.
        /// </summary>
        public void UpdateFromSavedData(PropertyValuesBlock savedPropertyValuesBlock)
        {
            foreach (var pv in PropertyValues.Keys)
            {
                if (savedPropertyValuesBlock.PropertyValues.ContainsKey(pv))
                {
                    if (typeof(ISerializableSettingValue).IsAssignableFrom(savedPropertyValuesBlock.PropertyValues[pv].ValueType))
                    {
                        PropertyValues[pv].Value = (savedPropertyValuesBlock.PropertyValues[pv].Value as ISerializableSettingValue).OriginalValue;
                    }
                    else if (!pv.EndsWith(_windowStateSuffix))       // Window state should not be updated for restoring.
                    {
                        PropertyValues[pv].Value = savedPropertyValuesBlock.PropertyValues[pv].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the value only when both blocks hold the key; otherwise nothing changes.
        /// </summary>
        public void UpdateWindowStateFromSavedData(string windowsStateKey, PropertyValuesBlock savedPropertyValuesBlock)
        {
            if (PropertyValues.ContainsKey(windowsStateKey) && savedPropertyValuesBlock.PropertyValues.ContainsKey(windowsStateKey))
            {
                PropertyValues[windowsStateKey].Value = savedPropertyValuesBlock.PropertyValues[windowsStateKey].Value;
            }
        }

        /// <summary>
        /// The entry keyed windowName plus the suffix is stored with persistState, whatever its
        /// live value. GridLength and DataGridLength values are wrapped, and every other entry is
        /// added as it stands. The new block does not change this one.
        /// </summary>
        public PropertyValuesBlock CreatePropertyValuesBlockToStore(string windowName, WindowState persistState)
        {
            string windowStateKey = windowName + _windowStateSuffix;

            SerializablePropertyValueDictionary propertyValuesToStore = new SerializablePropertyValueDictionary();

            foreach (var pv in _propertyValues.Keys)
            {
                if (pv == windowStateKey)
                {
                    propertyValuesToStore.Add(pv, new PropertyValue(pv, persistState, null));
                }
                else
                {
                    if (_propertyValues[pv].ValueType == typeof(GridLength))
                    {
                        propertyValuesToStore.Add(pv, new PropertyValue(pv, new GridLengthWrapper((GridLength)_propertyValues[pv].Value), null));
                    }
                    else if (_propertyValues[pv].ValueType == typeof(DataGridLength))
                    {
                        propertyValuesToStore.Add(pv, new PropertyValue(pv, new DataGridLengthWrapper((DataGridLength)_propertyValues[pv].Value), null));
                    }
                    else
                    {
                        propertyValuesToStore.Add(pv, _propertyValues[pv]);
                    }
                }
            }

            return new PropertyValuesBlock(propertyValuesToStore);
        }


        /// <summary>
        /// Returns the first matching key in the dictionary's enumeration order, or null when no
        /// key ends with the suffix.
        /// </summary>
        public string FindWindowStateKey()
        {
            foreach (var key in _propertyValues.Keys)
            {
                if (key.EndsWith(_windowStateSuffix))
                {
                    return key;
                }
            }
            return null;
        }

    }


}
