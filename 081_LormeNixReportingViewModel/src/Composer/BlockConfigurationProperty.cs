/*
 * Presents one block parameter value through the composer's property interface, so a property
 * editor can show and edit it as a boolean or as a string. All reads and writes go directly to the
 * wrapped BlockParameterValue, which stores text. RawValue parses that text to a bool for Boolean
 * definitions and writes values back as strings through ToString. Value forwards to RawValue,
 * while the remaining members return fixed answers: editable, no converter and no editor command.
 */
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.Resources;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Composer
{
    internal class BlockConfigurationProperty : IComposerProperty, INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned once in the constructor; every property reads it on each access.
        /// </summary>
        private BlockParameterValue _parameterValue;

        public BlockConfigurationProperty(BlockParameterValue parameterValue)
        {
            _parameterValue = parameterValue;
        }

        /// <summary>
        /// Raises PropertyChanged for the given name only when a handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ComposerItem Source
        {
            get
            {
                return _parameterValue;
            }
        }

        public string Name
        {
            get
            {
                return _parameterValue.Name;
            }
        }

        public Type PropertyType
        {
            get
            {
                // Only a Boolean definition maps to bool; every other TypeCode, including numbers
                // and dates, is edited as a string.
                if (_parameterValue.Definition.DataType == TypeCode.Boolean)
                {
                    return typeof(bool);
                }
                else
                {
                    return typeof(string);
                }
            }
        }

        public object RawValue
        {
            get
            {
                if (_parameterValue.Definition.DataType == TypeCode.Boolean)
                {
                    bool boolValue;
                    // bool.TryParse accepts "true" or "false" in any case, with surrounding
                    // whitespace allowed; any other text, including null or empty, reads as false.
                    if (bool.TryParse(_parameterValue.Value, out boolValue))
                    {
                        return boolValue;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (!string.IsNullOrEmpty(_parameterValue.Value))
                {
                    return _parameterValue.Value;
                }
                else
                {
                    return string.Empty;
                }
            }

            set
            {
                if (value == null)
                {
                    _parameterValue.Value = string.Empty;
                }
                else
                {
                    // A bool true is stored as "True", which the Boolean branch of the getter
                    // parses back.
                    _parameterValue.Value = value.ToString();
                }
            }
        }

        public object Value
        {
            get
            {
                return RawValue;
            }

            set
            {
                RawValue = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return _parameterValue.GetSafeDisplayName();
            }
        }

        public string DisplayDescription
        {
            get
            {
                // DisplayName fills the {0} slot of the localized description format.
                return string.Format(ReportingResourceHelper.GetResourceString("ComposerPropertyDesc_BlockConfigSetting_Format"), DisplayName);
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public TypeConverter Converter
        {
            get
            {
                return null;
            }
        }

        public void DisconnectFromProperty()
        {
        }

        public ICommand EditorCommand
        {
            get
            {
                return null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
