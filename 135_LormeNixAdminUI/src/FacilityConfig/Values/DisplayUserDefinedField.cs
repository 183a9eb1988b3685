/*
 * Pairs a required user-defined field, fixed at construction, with an optional facility
 * configuration that can be replaced later. Replacing the configuration goes through
 * ObservableObject.SetObject. SetDataType switches the field's data type and clears the values
 * tied to the old type, including the facility defaults when a configuration exists.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Foundation.Utilities;
using System;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    public class DisplayUserDefinedField : ObservableObject
    {
        private readonly UserDefinedField _userDefinedField;
        private ConfigureUserDefinedField _configUdf;

        public DisplayUserDefinedField(UserDefinedField userDefinedField, ConfigureUserDefinedField configUdf = null)
        {
            if (userDefinedField == null)
            {
                // ToString, HasDataType, SetDataType and DisplayUDFSorter all read
                // UserDefinedField without a null check.
                throw new ArgumentNullException("userDefinedField");
            }

            _userDefinedField = userDefinedField;
            _configUdf = configUdf;
        }

        public UserDefinedField UserDefinedField { get { return _userDefinedField; } }

        public ConfigureUserDefinedField ConfigUDF
        {
            get
            {
                return _configUdf;
            }
            set
            {
                SetObject(ref _configUdf, value, "ConfigUDF");
            }
        }

        internal bool HasDataType(DataType dataType)
        {
            return UserDefinedField.DataType == dataType;
        }

        internal void SetDataType(DataType dataType)
        {
            // Setting the current type again is a no-op, so existing ranges and defaults survive.
            if (UserDefinedField.DataType != dataType)
            {
                UserDefinedField.DataType = dataType;
                UserDefinedField.MinRange = null;
                UserDefinedField.MaxRange = null;
                UserDefinedField.SystemDefaultValue = null;
                // DecimalPlaces is reset to 2 rather than null, so the field keeps a usable
                // precision after the type changes.
                UserDefinedField.DecimalPlaces = 2;
                UserDefinedField.SystemDefaultId = null;

                // The configuration is optional, so facility defaults are cleared only when one is
                // attached.
                if (ConfigUDF != null)
                {
                    ConfigUDF.FacilityDefaultValue = null;
                    ConfigUDF.FacilityDefaultId = null;
                }
            }
        }

        public override string ToString()
        {
            // Returns the field name, which can be null or empty.
            return UserDefinedField.FieldName;
        }
    }
}
