/*
 * Holds one report input parameter for an editing UI: its ids, data type and blank/null rules, an
 * optional list of valid values, and its current values kept both as typed objects and as a
 * persisted string in a ParameterValue. The constructor parses the stored string into typed
 * values, optionally through a keyed value provider, then drops values that are not in the valid
 * list and builds the display text. The Value setter is the main write path: it normalises the
 * incoming values for the current mode, writes the string back into the ParameterValue, hands the
 * values to the provider, filters them against the valid list again, rebuilds the display text and
 * raises change notifications. Defaults come from the provider and drive CanReset and ResetValue,
 * and Legacy and non-Legacy modes differ in how values are converted to and from strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using static LormeNix.Reporting.SystemHelper.PathHelper;

namespace LormeNix.Reporting.BusinessEntities.OutputContext
{
	/// <summary>
	/// Change notifications go through OnPropertyChanged, which comes from the base class.
	/// </summary>
	[Serializable]
	public class InputParameter : BaseEntity
	{
		private string _parentContainer;
		private Guid? _reportParameterId;
		private Guid? _reportDefinitionId;
		private Guid? _outputSchemeId;
		private Guid? _outputReportId;
		private string _name;
		private string _prompt;
		/// <summary>
		/// Null means free entry; when set, Value returns lookups into this list and
		/// UpdateValidParameterSelection removes any stored value that has no match in it.
		/// </summary>
		private List<ValidParameterValue> _validValues;
		private ParameterValue _parameterValue;
		/// <summary>
		/// Typed values in stored form; a single-value parameter uses only element 0.
		/// </summary>
		private List<object> _values;
		private TypeCode _dataType;
		private bool _nullable;
		private bool _allowBlank;
		private bool _needsInput;
		private bool _requiresInput;
		private bool _isMultiValue;
		private bool _isMultiLine;
		private bool? _isUsedInQuery;
		/// <summary>
		/// Cached provider defaults, written by IsResetable, CanReset and RefreshDefaultValues.
		/// </summary>
		private object[] _currentDefaults;
		/// <summary>
		/// Tri-state cache for AreDefaultValuesValid; null means recompute, and RefreshValidValues
		/// resets it.
		/// </summary>
		private bool? _currentDefaultsAreValid;
		private bool _isFileNameParameter;
		/// <summary>
		/// Cached display text, rebuilt after each Value set, in the constructor and in
		/// RefreshValidValues.
		/// </summary>
		private string _stringDisplayValue;
		private bool _useFileSelectMode;
		private OpenFileDialogData _openFileDialogData;
		private IValidParameterValueProvider _valueProvider;
		private SettingAndParameterMode _settingAndParameterMode;

		public string ParentContainer
		{
			get { return _parentContainer; }
			set { _parentContainer = value; }
		}

		public string Name
		{
			get { return _name; }
		}
		public string Prompt
		{
			get
			{
				if (string.IsNullOrEmpty(_prompt))
					return _name;
				return _prompt;
			}
		}

		public List<ValidParameterValue> ValidValues
		{
			get { return _validValues; }
		}

		public ParameterValue ParameterValue
		{
			get { return _parameterValue; }
		}

		/// <summary>
		/// With a valid list the getter returns the matching ValidParameterValue objects, which are
		/// null where nothing matches, instead of raw data. A multi-value parameter gets a list and
		/// a single-value one gets element 0. No values gives null.
		/// </summary>
		public object Value
		{
			get
			{
				if (_values != null && _values.Count > 0)
				{
					// sharesetting //outputReport //scheme
					if(_settingAndParameterMode == SettingAndParameterMode.Legacy)
					{
					List<object> result = new List<object>(_values.Count);
					foreach (object nextValue in _values)
					{
						if (_validValues != null)
							result.Add(LookupValidValue(nextValue));
						else
							result.Add(nextValue);
					}
					if (_isMultiValue)
						return result;

					return result[0];
					}
					else
					{
						// Outside Legacy mode each free value is formatted to a string and parsed
						// back into a UI object, so a value stored as the string "5" for an Int32
						// parameter comes back typed.
						List<object> result = new List<object>(_values.Count);
						foreach (object nextValue in _values)
						{
							if (_validValues != null)
								result.Add(LookupValidValue(nextValue));
							else if (nextValue == null)
							{
								result.Add(null);
							}
							else
							{
								string strValue = nextValue as string;
								string v;
								if (strValue != null)
									v = strValue;
								else if (!ValuePersistenceHelper.TryObjectToString(nextValue, _dataType, out v))
									v = nextValue.ToString();

								result.Add(ValuePersistenceHelper.StringToUiObject(v, _dataType));
							}
						}
						if (_isMultiValue)
							return result;

						return result[0];
					}
				}

				return null;
			}
			// Assigning the same reference as _values, for example the list returned by RawValues,
			// does nothing and raises no events.
			set
			{
				if (!ReferenceEquals(_values, value))
				{
					IList<object> dataValues;
					// A multi-value caller must pass an IList<object>, such as the object[] that
					// ResetValue passes; a single value is wrapped in a one-element array.
					if (_isMultiValue)
						dataValues = value as IList<object>;
					else
						dataValues = new object[] { value };

					if(_settingAndParameterMode == SettingAndParameterMode.Legacy)
					{
						_values = new List<object>();
					List<object> keys = new List<object>();
					IKeyedValidParameterValueProvider provider = _valueProvider as IKeyedValidParameterValueProvider;

					foreach (var newValue in dataValues)
					{
						object dataValue;
						string stringValue = newValue as string;
						if (stringValue != null)
						{
							// Legacy: a non-empty string is parsed only for DateTime, using the
							// current culture; any other string is kept as text.
							if (!string.IsNullOrEmpty(stringValue))
							{
								if (_dataType == TypeCode.DateTime)
									dataValue = Convert.ChangeType(stringValue, _dataType,
																	CultureInfo.CurrentCulture);
								else
									dataValue = newValue;
							}
							else
							{
								// An empty string stays "" only for String parameters that allow
								// blanks or are not nullable. A nullable String without AllowBlank
								// stores null instead.
								if (_dataType == TypeCode.String && (_allowBlank || !_nullable))
									dataValue = stringValue;
								else
									dataValue = null;
							}
						}
						else
							dataValue = newValue;

						// An unspecified value is treated as local time, so ToUniversalTime
						// converts it by the zone offset. A local 09:00 is stored as the
						// matching UTC instant.
						if (dataValue is DateTime)
						{
							// ISO 8601 format is UTC so if it is DateTimeKind.Unspecified or DateTimeKind.Local
							// we want to convert it to UTC
							DateTime dateTimeValue = (DateTime)dataValue;
							if (dateTimeValue.Kind == DateTimeKind.Unspecified)
								dateTimeValue = DateTime.SpecifyKind(dateTimeValue, DateTimeKind.Local);
							dataValue = dateTimeValue.ToUniversalTime();
						}

						// A selected ValidParameterValue is unwrapped after the DateTime step, so
						// its DataValue is stored without UTC conversion.
						ValidParameterValue validValue = dataValue as ValidParameterValue;
						if (validValue != null)
							dataValue = validValue.DataValue;

						_values.Add(dataValue);
						// With a keyed provider, each value's key is what gets persisted, falling
						// back to the value itself when the provider has no key for it.
						if (provider != null)
						{
							string key;
							if (provider.TryGetValueKey(dataValue, out key))
								keys.Add(key);
							else
								keys.Add(dataValue);
						}
					}

					string settingValue = null;
					// The persisted string always uses the invariant culture, whatever the UI
					// culture.
					if (provider != null && keys.Count > 0)
						settingValue = ParameterValue.ConvertMultiValueToString(keys, _dataType, CultureInfo.InvariantCulture, _isMultiValue);
					else
						settingValue = ParameterValue.ConvertMultiValueToString(_values, _dataType, CultureInfo.InvariantCulture,_isMultiValue);

					// The ParameterValue is created on demand with a new id, and only when there
					// is at least one value to store.
					if (_parameterValue == null && _values.Count > 0)
						_parameterValue = new ParameterValue(Guid.NewGuid(), _reportParameterId, _reportDefinitionId, _outputSchemeId, _outputReportId, _name, settingValue, null, null);

					if (_parameterValue != null)
					{
						// An empty setting becomes null unless the parameter is single-value
						// String with blanks allowed or not nullable, so that case persists ""
						// rather than no value.
						if (string.IsNullOrEmpty(settingValue))
						{
							if (_isMultiValue || _dataType != TypeCode.String || (!_allowBlank && _nullable))
								settingValue = null;
						}

						_parameterValue.Name = _name;
						_parameterValue.Value = settingValue;
					}
					}
					else
					{
						_values = new List<object>();
						List<object> keys = new List<object>();
						IKeyedValidParameterValueProvider provider = _valueProvider as IKeyedValidParameterValueProvider;

						foreach (var newValue in dataValues)
						{
							object dataValue;
							// Non-Legacy: a selected item whose DataValue is a string is parsed
							// into the data type, and it stays a string if parsing fails.
							ValidParameterValue validValue = newValue as ValidParameterValue;
							if (validValue != null)
							{
								string stringValue = validValue.DataValue as string;
								if(stringValue != null)
								{
									if (!ValuePersistenceHelper.TryStringToObject(stringValue, _dataType, out dataValue))
										dataValue = stringValue;
								}
								else
									dataValue = validValue.DataValue;
							}
							else
							{
								string stringValue = newValue as string;
								if (stringValue != null)
								{
									if (string.IsNullOrEmpty(stringValue))
									{
										if (_dataType == TypeCode.String && (_allowBlank || !_nullable))
											dataValue = "";
										else
											dataValue = null;
									}
									else
									{
										// Typed text is parsed as user input; text that fails to
										// parse is stored as the raw string rather than rejected.
										if (!ValuePersistenceHelper.TryUserStringToObject(stringValue, _dataType, out dataValue))
										{
											dataValue = stringValue;
										}
									}
								}
								else
									dataValue = newValue;
							}
							_values.Add(dataValue);
							if (provider != null)
							{
								string key;
								if (provider.TryGetValueKey(dataValue, out key))
									keys.Add(key);
								else
									keys.Add(dataValue);
							}
						}

						string settingValue = null;
						if (provider != null && keys.Count > 0)
							settingValue = ParameterValue.ConvertMultiValueToString(keys, _dataType, CultureInfo.InvariantCulture, _isMultiValue);
						else
							settingValue = ParameterValue.ConvertMultiValueToString(_values, _dataType, CultureInfo.InvariantCulture, _isMultiValue);

						if (_parameterValue == null && _values.Count > 0)
							_parameterValue = new ParameterValue(Guid.NewGuid(), _reportParameterId, _reportDefinitionId, _outputSchemeId, _outputReportId, _name, settingValue, null, null);

						if (_parameterValue != null)
						{
							if (string.IsNullOrEmpty(settingValue))
							{
								if (_isMultiValue || _dataType != TypeCode.String || (!_allowBlank && _nullable))
									settingValue = null;
							}

							_parameterValue.Name = _name;
							_parameterValue.Value = settingValue;
						}
					}
					// The provider receives the list as built here; UpdateValidParameterSelection
					// then puts a new filtered list in _values, so this instance no longer holds
					// the list the provider was given.
					if (_valueProvider != null)
						_valueProvider.UpdateParameterValue(_values);

					// Filtering runs before the display text is built, so unmatched entries do not
					// appear in the text.
					UpdateValidParameterSelection();

					_stringDisplayValue = GetDisplayValuesToString();
					OnPropertyChanged("Value");
					// CanReset depends on the current values, so it is announced on every change.
					OnPropertyChanged("CanReset");
					OnPropertyChanged("StringDisplayValue");
				}
			}
		}

		public bool HasValue { get { return _values != null && _values.Count > 0; } }

		/// <summary>
		/// First stored value with no valid-value lookup or conversion, unlike Value.
		/// </summary>
		public object RawValue
		{
			get
			{
				if (HasValue)
					return _values[0];
				return null;
			}
		}

		/// <summary>
		/// Returns the internal list itself, not a copy.
		/// </summary>
		public IEnumerable<object> RawValues
		{
			get
			{
				if (HasValue)
					return _values;
				return null;
			}
		}

		public TypeCode DataType
		{
			get { return _dataType; }
		}
		public string TemplateSelectionDataType
		{
			get { return ConvertDataTypeToString(); }
		}
		public bool Nullable
		{
			get { return _nullable; }
		}
		public bool AllowBlank
		{
			get { return _allowBlank; }
		}
		public bool NeedsInput
		{
			get { return _needsInput; }
			set { _needsInput = value; }
		}
		public bool RequiresInput
		{
			get { return _requiresInput; }
			set { _requiresInput = value; }
		}
		public bool IsMultiValue
		{
			get { return _isMultiValue; }
		}

		public bool IsMultiLine
		{
			get { return _isMultiLine; }
		}

		public bool? IsUsedInQuery
		{
			get { return _isUsedInQuery; }
		}

		/// <summary>
		/// Besides answering, this overwrites _currentDefaults with whatever the provider returns,
		/// even when the result is false.
		/// </summary>
		public bool IsResetable
		{
			get
			{
				return _valueProvider != null &&
							_valueProvider.TryGetDefaultValues(out _currentDefaults) &&
							_currentDefaults != null &&
							_currentDefaults.Length > 0;
			}
		}

		/// <summary>
		/// True when the current values differ from usable defaults. Defaults load lazily only when
		/// nothing is cached. The result is false when the defaults are invalid or absent or there
		/// are no values. Differing counts give true; for example values [A,B] against defaults [A]
		/// give true, and [A] against [A] gives false.
		/// </summary>
		public bool CanReset
		{
			get
			{
				if(_currentDefaults == null && _valueProvider != null)
				{
					if (!_valueProvider.TryGetDefaultValues(out _currentDefaults))
						_currentDefaults = null;
				}
				if (!AreDefaultValuesValid())
					return false;  // drop down defaults were not found in dropdown source so blank them out.

				if(_values != null &&  _currentDefaults != null && _currentDefaults.Length >0)
				{
					if (_values != null && _currentDefaults != null && _values.Count == _currentDefaults.Length)
					{
						for (int i = 0; i < _currentDefaults.Length; i++)
						{
							object defaultValueValue;

                            // setting //scheme //outputReport
                            if (_settingAndParameterMode == SettingAndParameterMode.Legacy)
							{
								defaultValueValue = _currentDefaults[i];
							}
							else
							{
								// Non-Legacy defaults are provider keys, so each one is turned
								// back into its data value before it is compared.
								IKeyedValidParameterValueProvider provider = _valueProvider as IKeyedValidParameterValueProvider;
								if (provider != null)
								{
									if (!provider.TryGetValue(_currentDefaults[i].ToString(), out defaultValueValue))
										defaultValueValue = _currentDefaults[i];
								}
								else
									defaultValueValue = _currentDefaults[i];
							}

							// File-name parameters compare text without regard to case.
							if (!AreValuesEqual(_values[i], defaultValueValue, _dataType, _isFileNameParameter))
								return true;
						}
						return false;
					}

					return true;
				}

				return false;
			}
		}

		public string StringDisplayValue
		{
			get
			{
                return _stringDisplayValue;
			}
			// For multi-value input the text is parsed into a list; single-value text goes to
			// Value, which parses it. The Value setter then puts the rebuilt display text in
			// _stringDisplayValue, so afterwards the property holds the normalised text, not
			// always what was typed.
			set
			{
                if (_stringDisplayValue != value)
                {
                    _stringDisplayValue = value;
                    if (_isMultiValue)
                        Value = ParameterValue.ConvertStringToMultiValueType(_stringDisplayValue, _dataType, false);
                    else
                        Value = value;

                    OnPropertyChanged("StringDisplayValue");
                }
			}
		}

		public bool UseFileSelectMode
		{
			get { return _useFileSelectMode; }
		}

		public OpenFileDialogData OpenFileDialogData
		{
			get { return _openFileDialogData; }
		}

		/// <summary>
		/// Only the definition, scheme and output-report ids are checked, and the report parameter
		/// id does not count. The three Is…Parameter flags below can be true together.
		/// </summary>
		public bool IsSharedParameter
		{
			get
			{
				return !_outputSchemeId.HasValue &&
				!_outputReportId.HasValue &&
				!_reportDefinitionId.HasValue;
			}
		}

		public bool IsSchemeParameter
		{
			get { return _outputSchemeId.HasValue; }
		}

		public bool IsOutputReportParameter
		{
			get { return _outputReportId.HasValue; }
		}

		public bool IsReportParameter
		{
			get { return _reportDefinitionId.HasValue; }
		}

		public SettingAndParameterMode SettingAndParameterMode
		{
			get { return _settingAndParameterMode; }
		}

		public InputParameter()
		{
		}

		/// <summary>
		/// displayValues and dataValues are paired by index, so dataValues must be at least as long
		/// as displayValues, and both must be non-null for a valid list to exist.
		/// </summary>
		public InputParameter(Guid? reportParameterId, Guid? reportDefinitionId, Guid? outputSchemeId,
                                Guid? outputReportId, string name, string prompt, TypeCode dataType, bool nullable,
                                bool allowBlank, string[] displayValues, object[] dataValues, ParameterValue parameterValue, bool needsInput,
                                bool requiresInput, bool isMultiValue, bool? isUsedInQuery, IValidParameterValueProvider valueProvider,
                                bool isMultiLine, bool isFileNameParameter, bool useFileSelectMode, OpenFileDialogData openFileDialogData, SettingAndParameterMode settingAndParameterMode)
		{
			_reportParameterId = reportParameterId;
			_reportDefinitionId = reportDefinitionId;
			_outputSchemeId = outputSchemeId;
			_outputReportId = outputReportId;
			_name = name;
			_prompt = prompt;
			_dataType = dataType;
			_nullable = nullable;
			_allowBlank = allowBlank;
			_isMultiValue = isMultiValue;
			_isMultiLine = isMultiLine;
			_isUsedInQuery = isUsedInQuery;
			_isFileNameParameter = isFileNameParameter;

            _settingAndParameterMode = settingAndParameterMode;

            if (displayValues != null && dataValues != null)
				_validValues = CreateValidValues(displayValues, dataValues);

			_parameterValue = parameterValue;

			_values = new List<object>();

			IKeyedValidParameterValueProvider provider = valueProvider as IKeyedValidParameterValueProvider;

            // setting //outputReport //scheme
            if (_parameterValue != null)
			{
				// Multi-value with a keyed provider: the stored string is split on ';', each key
				// is looked up, and keys the provider does not know are converted directly. For
				// example "a;b" gives two entries. An empty stored value leaves _values empty.
				if (_isMultiValue)
				{
					if (provider != null)
					{
						if (!string.IsNullOrEmpty(parameterValue.Value))
						{
							string[] keys = parameterValue.Value.Split(new char[] { ';' });

							List<object> dataValue = new List<object>();
							foreach (string key in keys)
							{
								object val;
								if (provider.TryGetValue(key, out val))
									dataValue.Add(val);
								else
									dataValue.Add(ParameterValue.ConvertStringToValueType(key, _dataType, true));
							}
							_values = dataValue;
						}
					}
					else
						_values = ParameterValue.ConvertStringToMultiValueType(_parameterValue.Value, _dataType, true);
				}
				else
				{
					object val;

					// Single-value: the provider lookup comes first, and when there is no provider
					// or no match the stored string is converted to the data type.
					if (provider != null && provider.TryGetValue(_parameterValue.Value, out val))
					{
						_values.Add(val);
					}
					else
						_values.Add(ParameterValue.ConvertStringToValueType(_parameterValue.Value, _dataType, true));
				}

			}
			UpdateValidParameterSelection();

			// The display text is built after unmatched values are filtered out, so it shows only
			// the values that remain.
			_stringDisplayValue = GetDisplayValuesToString();

			// NeedsInput is forced true when no value survives filtering, whatever the argument
			// says.
			_needsInput = needsInput || _values == null || _values.Count == 0;
			_requiresInput = requiresInput;

			// The provider is set only after filtering, so it receives the filtered list here,
			// unlike in the Value setter.
			_valueProvider = valueProvider;
			if (_valueProvider != null && _values != null)
				_valueProvider.UpdateParameterValue(_values);
			_useFileSelectMode = useFileSelectMode;
			_openFileDialogData = openFileDialogData;
		}

		/// <summary>
		/// Returns an ordering against the given value. A single-value parameter compares its first
		/// value, or null when empty.
		/// </summary>
		public int CompareValue(object valueForDataType)
		{
			object itemValue = null;
			if (_isMultiValue)
				return CompareMultivalue(valueForDataType);

			if (_values != null && _values.Count > 0)
				itemValue = _values[0];
			return CompareObjects(itemValue, valueForDataType);
		}

		/// <summary>
		/// Null sorts first, and an argument that is not an enumerable counts as smaller. Equal
		/// counts are compared item by item and the first difference decides, so [1,2] against
		/// [1,3] gives a negative result; otherwise the longer list is greater.
		/// </summary>
		private int CompareMultivalue(object valueForDataType)
		{
			if (_values == null || valueForDataType == null)
			{
				if (_values == null && valueForDataType == null)
					return 0;
				if (_values == null)
					return -1;

				return 1;
			}
			IEnumerable<object> rightValue = valueForDataType as IEnumerable<object>;
			if (rightValue == null)
				return 1;

			List<object> allRight = new List<object>(rightValue);

			if (_values.Count == allRight.Count)
			{
				for (int i = 0; i < _values.Count; i++)
				{
					int testResult = CompareObjects(_values[i], allRight[i]);
					if (testResult != 0)
						return testResult;
				}
				return 0;
			}
			if (_values.Count > allRight.Count)
				return 1;
			return -1;
		}

		/// <summary>
		/// Null is less than any value. The first object's IComparable is used when it has one;
		/// otherwise their ToString results are compared ordinally.
		/// </summary>
		private static int CompareObjects(object firstObject, object secondObject)
		{
			if (firstObject == null || secondObject == null)
			{
				if (firstObject == null && secondObject == null)
					return 0;
				if (firstObject == null)
					return -1;

				return 1;
			}

			IComparable myIComparable = firstObject as IComparable;
			if (myIComparable != null)
				return myIComparable.CompareTo(secondObject);
			return string.CompareOrdinal(firstObject.ToString(), secondObject.ToString());
		}

		/// <summary>
		/// Reloading the list can drop stored selections that no longer match, and this raises no
		/// Value change. It also clears the defaults-valid cache because the list changed.
		/// </summary>
		public void RefreshValidValues()
		{
			IEnumerable<ValidParameterValue> validValues;
			if (_valueProvider != null && _valueProvider.TryGetValidValues(out validValues))
			{
				_validValues = new List<ValidParameterValue>(validValues);
				UpdateValidParameterSelection();
				OnPropertyChanged("ValidValues");
				_stringDisplayValue = GetDisplayValuesToString();
				OnPropertyChanged("StringDisplayValue");
				_currentDefaultsAreValid = null;
			}
		}

		/// <summary>
		/// A failed provider call clears the cached defaults, so CanReset will then ask the
		/// provider again.
		/// </summary>
		public void RefreshDefaultValues()
		{
			object[] defaultValues;
			if (_valueProvider != null)
			{
				if (_valueProvider.TryGetDefaultValues(out defaultValues))
					_currentDefaults = defaultValues;
				else
					_currentDefaults = null;
				OnPropertyChanged("CanReset");
			}
		}

		public void FlushDependantCachedDataSets()
		{
			if (_valueProvider != null)
				_valueProvider.FlushCachedValues();
		}

		/// <summary>
		/// Only Extended mode turns keyed defaults into typed data values before assigning them.
		/// Everything goes through the Value setter, so persistence and notifications happen as for
		/// user input. Without provider defaults the value is cleared.
		/// </summary>
		public void ResetValue()
		{
			object[] defaultValues;
			if (_valueProvider != null && _valueProvider.TryGetDefaultValues(out defaultValues))
			{
				if (_settingAndParameterMode == SettingAndParameterMode.Extended)
				{
					if (defaultValues.Length > 0)
					{
						IKeyedValidParameterValueProvider provider = _valueProvider as IKeyedValidParameterValueProvider;
						if (provider != null)
						{
							object[] processedDefaults = new object[defaultValues.Length];
							for (int i = 0; i < defaultValues.Length; i++)
							{
								object keyValue;
								if (provider.TryGetValue(defaultValues[i].ToString(), out keyValue))
								{
									object dataValue;
									if (ValuePersistenceHelper.TryObjectToExpectedType(keyValue, _dataType, out dataValue))
										processedDefaults[i] = dataValue;
									else
										processedDefaults[i] = keyValue;
								}
								else
									processedDefaults[i] = defaultValues[i];
							}
							defaultValues = processedDefaults;
						}
					}
				}

				if (_isMultiValue)
					Value = defaultValues;
				else
				{
					if (defaultValues == null || defaultValues.Length == 0)
						Value = null;
					else
						Value = defaultValues[0];
				}
			}
			else
			{
				if (_isMultiValue)
					Value = new object[0];
				else
					Value = null;
			}
		}

		/// <summary>
		/// CallerMemberName supplies the calling member's name when no name is passed.
		/// </summary>
		public void RaisePropertyChanged([CallerMemberName] string propertyName = "")
		{
			OnPropertyChanged(propertyName);
		}

		/// <summary>
		/// Legacy joins values with ';'. It uses the valid-value display text, or an empty string
		/// for a value with no match, and formats free values with the current culture. Other modes
		/// use the user-string helpers.
		/// </summary>
		private string GetDisplayValuesToString()
		{
			if (_values == null || _values.Count == 0)
				return string.Empty;

            if (_settingAndParameterMode == SettingAndParameterMode.Legacy)
			{
				StringBuilder sb = new StringBuilder();
				bool first = true;
				foreach (object value in _values)
				{
					if (!first)
						sb.Append(";");
					else
						first = false;

					string displayValue;
					if (_validValues != null && _validValues.Count > 0)
					{
						ValidParameterValue validValue = LookupValidValue(value);
						if (validValue == null)
							displayValue = string.Empty;
						else
							displayValue = validValue.DisplayValue;
					}
					else if (_dataType == TypeCode.DateTime && value is DateTime)
					{
						DateTime myValue = (DateTime)value;
						// Shared dates are turned back to local time for display, which undoes the
						// UTC conversion done when the value was set, and are formatted with the
						// invariant culture rather than the current one.
						displayValue = ParameterValue.ConvertValueToString(myValue.ToLocalTime(), _dataType,
						                                                   CultureInfo.InvariantCulture);
					}
					else
						displayValue = ParameterValue.ConvertValueToString(value, _dataType, CultureInfo.CurrentCulture);

					// Items are quoted only for multi-value String or Char parameters.
					if (_dataType == TypeCode.String || _dataType == TypeCode.Char)
					{
						if (_isMultiValue)
							displayValue = ParameterValue.MakeQuotedString(displayValue);
					}
					sb.Append(displayValue);
				}
				return sb.ToString();
			}
			else
			{
				// A valid-value display text wins; otherwise the value is formatted as a user
				// string, and null shows as empty.
				if (_isMultiValue)
				{
					List<string> result = new List<string>(_values.Count);
					foreach (object nextValue in _values)
					{
						string strValue = null;
						if ((_validValues?.Count ?? 0) > 0)
						{
							ValidParameterValue validValue = LookupValidValue(nextValue);
							if (validValue != null)
								strValue = validValue.DisplayValue;
						}

						if (strValue == null)
							strValue = nextValue == null ? string.Empty : ValuePersistenceHelper.ObjectToUserString(nextValue, _dataType);
						result.Add(strValue);
					}

					return ValuePersistenceHelper.MakeMultiValueUserDisplayString(result);
				}
				else
				{
					object value;
					// A single value stored as a string is parsed into the data type first, so it
					// is formatted the same way as a typed value.
					string strValue = _values[0] as string;
					if (strValue != null)
						value = ValuePersistenceHelper.StringToObject(strValue, _dataType);
					else
						value = _values[0];

					if (value == null)
						strValue = string.Empty;
					else
						strValue = ValuePersistenceHelper.ObjectToUserString(value, _dataType);

					return strValue;
				}
			}
		}

		/// <summary>
		/// A valid list takes precedence over file mode, then the data type decides. For example
		/// Int64 gives "Integer", and Char or String gives "Text".
		/// </summary>
		private string ConvertDataTypeToString()
		{
			if (_validValues != null)
				return "Selection List";

			if (UseFileSelectMode)
				return "File Window";

			switch (_dataType)
			{
				case TypeCode.Boolean:
					return "Boolean";
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
					return "Integer";
				case TypeCode.DateTime:
					return "Date-Time";
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return "Decimal";
				default:
					return "Text";
			}
		}

		/// <summary>
		/// Checks Equals first, then compares invariant strings: String compares with case unless
		/// it is a file name, and other types match case-insensitively and then by converting both
		/// sides to the type. For example 1.50m against "1.5" for Decimal has different text, but
		/// both convert to equal decimals, so the result is true. A conversion failure gives false.
		/// </summary>
		private static bool AreValuesEqual(object lhs, object rhs, TypeCode expectedType, bool isFileName)
		{
			if (Equals(lhs, rhs))
				return true;

			if (lhs != null && rhs != null)
			{
				string lhsString = string.Format(CultureInfo.InvariantCulture, "{0}", lhs);
				string rhsString = string.Format(CultureInfo.InvariantCulture, "{0}", rhs);
				if (expectedType == TypeCode.String)
					return string.Compare(lhsString, rhsString, isFileName) == 0;

				if (string.Compare(lhsString, rhsString, true) == 0)
					return true;

				try
				{
					object transformedLhs = Convert.ChangeType(lhs, expectedType, CultureInfo.InvariantCulture);
					object transformedRhs = Convert.ChangeType(rhs, expectedType, CultureInfo.InvariantCulture);

					return Equals(transformedLhs, transformedRhs);
				}
				catch (Exception)
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Throws if dataValues is shorter than displayValues.
		/// </summary>
		private static List<ValidParameterValue> CreateValidValues(string[] displayValues, object[] dataValues)
		{
			List<ValidParameterValue> results = new List<ValidParameterValue>();

			for (int i = 0; i < displayValues.Length; i++)
			{
				results.Add(new ValidParameterValue(displayValues[i], dataValues[i]));
			}
			return results;
		}

		/// <summary>
		/// Returns the first entry that matches by Equals or by its string form; comparing strings
		/// ignores case only for file names and Boolean. Legacy formats with the current culture.
		/// </summary>
		private ValidParameterValue LookupValidValue(object value)
		{
            // setting //outputReport //scheme
			if (_settingAndParameterMode == SettingAndParameterMode.Legacy)
			{
				string stringValue = ParameterValue.ConvertValueToString(value, _dataType, CultureInfo.CurrentCulture);
				foreach (ValidParameterValue validValue in _validValues)
				{
					if (Equals(value, validValue.DataValue))
						return validValue;

					string nextStringValue = ParameterValue.ConvertValueToString(validValue.DataValue, _dataType, CultureInfo.CurrentCulture);
					if (string.Compare(nextStringValue, stringValue, IgnoreValueCase()) == 0)
						return validValue;
				}
			}
			else
			{
				// Non-Legacy: a non-string DataValue is first coerced to the data type, so that
				// both sides are formatted the same way.
				string stringValue;
				if (!ValuePersistenceHelper.TryObjectToString(value, _dataType, out stringValue))
					stringValue = value.ToString();

				foreach (ValidParameterValue validValue in _validValues)
				{
					if (Equals(value, validValue.DataValue))
						return validValue;

					string nextStringValue;
					string check = validValue.DataValue as string;
					if (check != null)
						nextStringValue = check;
					else
					{
						object typedValue;
						if (ValuePersistenceHelper.TryObjectToExpectedType(validValue.DataValue, _dataType, out typedValue))
						{
							if (!ValuePersistenceHelper.TryObjectToString(typedValue, _dataType, out nextStringValue))
								nextStringValue = validValue.DataValue?.ToString();
						}
						else
							nextStringValue = validValue.DataValue?.ToString();
					}

					if (string.Compare(nextStringValue, stringValue, IgnoreValueCase()) == 0)
						return validValue;
				}
			}
			return null;
		}

		/// <summary>
		/// For example "True" matches "true" for a Boolean parameter.
		/// </summary>
		private bool IgnoreValueCase()
		{
			return _isFileNameParameter || _dataType == TypeCode.Boolean;
		}

		/// <summary>
		/// With a valid list, marks IsValueUsed on each entry and rebuilds _values from the
		/// matching entries. The result follows the valid-list order, not the order of entry, and
		/// each entry adds at most one value. Values that match nothing are dropped. Without a
		/// list, _values is left as it is.
		/// </summary>
		private void UpdateValidParameterSelection()
		{
			if (_validValues != null)
			{
				List<object> stillUsedValues = new List<object>();
				if(_settingAndParameterMode == SettingAndParameterMode.Legacy)
				{
					foreach (ValidParameterValue validValue in _validValues)
					{
						validValue.IsValueUsed = false;
						object nextValue = validValue.DataValue;

						// If the conversion fails, the empty catch leaves the value unconverted.
						if (_dataType == TypeCode.DateTime || _dataType == TypeCode.Double || _dataType == TypeCode.Decimal)
						{
							// because a drop down is always fed in "Invariant" mode, the drop down value should be converted back to an equalivant value
							// to do our expected value comparison - so we will first convert the query value into its real typed value
							// before continuing
							if (nextValue != null)
							{
								try
								{
									nextValue = Convert.ChangeType(nextValue, _dataType, CultureInfo.InvariantCulture);
								}
								catch { }
							}
						}

						string nextStringValue = ParameterValue.ConvertValueToString(nextValue, _dataType, CultureInfo.CurrentCulture);

						if (_values != null)
						{
							foreach (object myValue in _values)
							{
								// A match by Equals keeps the user's value, while a match by text
								// keeps the converted valid value.
								if (Equals(myValue, nextValue))
								{
									validValue.IsValueUsed = true;
									stillUsedValues.Add(myValue);
									break;
								}
								string stringValue = ParameterValue.ConvertValueToString(myValue, _dataType, CultureInfo.CurrentCulture);
								if (string.Compare(stringValue, nextStringValue, IgnoreValueCase()) == 0)
								{
									validValue.IsValueUsed = true;
									stillUsedValues.Add(nextValue);
									break;
								}
							}
						}
					}
				}
				else
				{
					// Non-Legacy compares string forms: the stored values are turned into strings
					// once, and each matched entry is parsed back into the data type.
					List<string> cache = new List<string>();
					if (_values != null)
					{
						foreach (object value in _values)
						{
							string strValue = value as string;
							if (strValue != null)
								cache.Add(strValue);
							else if (value == null)
								cache.Add(null);
							else if (ValuePersistenceHelper.TryObjectToString(value, _dataType, out strValue))
								cache.Add(strValue);
							else
								cache.Add(value.ToString());
						}
					}

					foreach (ValidParameterValue validValue in _validValues)
					{
						object rawValue = validValue.DataValue;
						string strValue = rawValue as string;
						if (strValue == null)
						{
							if (rawValue == null)
								strValue = null;
							else if (!ValuePersistenceHelper.TryObjectToString(rawValue, _dataType, out strValue))
								strValue = rawValue.ToString();
						}
						validValue.IsValueUsed = cache.Contains(strValue);

						if (validValue.IsValueUsed)
						{
							if (strValue == null)
								stillUsedValues.Add(strValue);
							else
								stillUsedValues.Add(ValuePersistenceHelper.StringToObject(strValue, _dataType));
						}
					}
				}
				_values = stillUsedValues;
			}
		}
		/// <summary>
		/// The result is cached. It is true if any default matches any valid entry, and also true
		/// when there are no defaults or no valid list. Non-Legacy compares against provider keys,
		/// because defaults are keys there.
		/// </summary>
		private bool AreDefaultValuesValid()
		{
			if (!_currentDefaultsAreValid.HasValue)
			{
				if (_currentDefaults != null && _validValues != null)
				{
					foreach (object nextDefaultValue in _currentDefaults)
					{
						foreach (ValidParameterValue validValue in _validValues)
						{
							object dataValue;

							if (_settingAndParameterMode == SettingAndParameterMode.Legacy)
							{
								dataValue = validValue.DataValue;
							}
							else
							{
								IKeyedValidParameterValueProvider provider = _valueProvider as IKeyedValidParameterValueProvider;
								if (provider != null)
								{
									string key;
									if (provider.TryGetValueKey(validValue.DataValue, out key))
										dataValue = key;
									else
										dataValue = validValue.DataValue;
								}
								else
									dataValue = validValue.DataValue;
							}

							if (AreValuesEqual(nextDefaultValue, dataValue, _dataType, _isFileNameParameter))
							{
								_currentDefaultsAreValid = true;
								return true;
							}
						}
					}
					_currentDefaultsAreValid = false;
					return false;
				}
				else
				{
					_currentDefaultsAreValid = true;
					return true;
				}
			}

			return _currentDefaultsAreValid.Value;
		}
	}
}
