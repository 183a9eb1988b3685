using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
	/// Handles editing of the embedded value lists declared on a report.
	/// </summary>
	internal class EditEmbeddedValueListsViewModel : BaseViewModel<ReportDefinition>
	{
		/// <summary>
		/// Maintains information about an embedded value list.
		/// </summary>
		public class EmbeddedValueListDescriptor : BaseObservable
		{
			/// <summary>
			/// Null for lists added in this dialog; ProcessOk uses its presence to tell an edited
			/// list from a new one and to carry bindings over.
			/// </summary>
			private DesignEmbeddedValueList _originalList;
			private string _name;
			private ConfigurationDataType _dataType;
			private ObservableCollection<NamedSelectFromValue> _values;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="valueList">Embedded value list</param>
			public EmbeddedValueListDescriptor(DesignEmbeddedValueList valueList)
			{
				_originalList = valueList;
				_name = valueList.Name;
				_dataType = valueList.DataType;
				_values = new ObservableCollection<NamedSelectFromValue>();
				object uiValue;
				TypeCode code;
				// Stored values are strings; each is turned into a UI object by the list's data
				// type, or by the nearest value type when that data type has no TypeCode.
				foreach (DesignParameterValue value in valueList.Values)
				{
					if (ValuePersistenceHelper.TryConvertConfigurationDataTypeToTypeCode(_dataType, out code))
						uiValue = ValuePersistenceHelper.StringToUiObject(value.Value.Expression, code);
					else
						uiValue = ValuePersistenceHelper.StringToUiObject(value.Value.Expression, ValuePersistenceHelper.ConfigurationDataTypeToNearestValueType(_dataType));
					_values.Add(new NamedSelectFromValue(value.Label.Expression, uiValue));
				}
			}

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="name">Name of value list</param>
			public EmbeddedValueListDescriptor(string name)
			{
				// New lists start as character strings with no values and no original list.
				_name = name;
				_dataType = ConfigurationDataType.String;
				_values = new ObservableCollection<NamedSelectFromValue>();
			}

			/// <summary>
			/// Name of value list.
			/// </summary>
			public string Name
			{
				get
				{
					return _name;
				}
				set
				{
					UpdateProperty("Name", ref _name, value);
				}
			}

			/// <summary>
			/// Data type of value list.
			/// </summary>
			public ConfigurationDataType DataType
			{
				get
				{
					return _dataType;
				}
				set
				{
					UpdateProperty("DataType", ref _dataType, value);
				}
			}

			/// <summary>
			/// Values in list.
			/// </summary>
			public ObservableCollection<NamedSelectFromValue> Values
			{
				get
				{
					return _values;
				}
			}

			/// <summary>
			/// Original embedded value list that this descriptor was created from, if available.
			/// </summary>
			public DesignEmbeddedValueList OriginalList
			{
				get
				{
					return _originalList;
				}
			}
		}

		private readonly DesignReport _report;
		private readonly Dictionary<ConfigurationDataType, string> _dataTypeMap;
		private readonly ObservableCollection<EmbeddedValueListDescriptor> _valueLists;
		private EmbeddedValueListDescriptor _selectedValueList;
		private EmbeddedValueListDescriptor _currentValueList;
		/// <summary>
		/// Filled only by ProcessOk, so it is empty until the dialog is confirmed.
		/// </summary>
		private Dictionary<String, DesignEmbeddedValueList> _originalNameToListMap;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="report">Wrapped report</param>
		public EditEmbeddedValueListsViewModel(DesignReport report)
			: this(report, null)
		{ }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="report">Wrapped report</param>
		/// <param name="selectedListName">Name of embedded value list to show values for</param>
		public EditEmbeddedValueListsViewModel(DesignReport report, string selectedListName)
			: base(report.ReportEntity, EditMode.Edit)
		{
			_report = report;
			_dataTypeMap = EnumHelper<ConfigurationDataType>.ValueTextMapping;

			_valueLists = new ObservableCollection<EmbeddedValueListDescriptor>();
			foreach (DesignEmbeddedValueList list in _report.EmbeddedValueLists)
			{
				_valueLists.Add(new EmbeddedValueListDescriptor(list));
			}

			// With no lists, current and selected stay null and the delete and move commands are
			// disabled.
			if (_valueLists.Count > 0)
			{
				EmbeddedValueListDescriptor selectedList = null;
				if (!String.IsNullOrWhiteSpace(selectedListName))
				{
					foreach (EmbeddedValueListDescriptor descriptor in _valueLists)
					{
						// Ordinal, case-sensitive match; an unknown or blank name falls back to
						// the first list.
						if (String.CompareOrdinal(selectedListName, descriptor.Name) == 0)
						{
							selectedList = descriptor;
							break;
						}
					}
				}
				if (null == selectedList)
					selectedList = _valueLists[0];
				CurrentValueList = selectedList;
				// The field is set directly so both references match and SelectedValueListChanged
				// sees them as in sync.
				_selectedValueList = CurrentValueList;
			}
			_originalNameToListMap = new Dictionary<string, DesignEmbeddedValueList>();

			AddValueListCommand = new DelegateCommand(AddValueList);
			DeleteValueListCommand = new DelegateCommand(DeleteValueList, CanDeleteValueList);
			MoveValueListUpCommand = new DelegateCommand(MoveValueListUp, CanMoveValueListUp);
			MoveValueListDownCommand = new DelegateCommand(MoveValueListDown, CanMoveValueListDown);
			SelectedValueListChangedCommand = new DelegateCommand(SelectedValueListChanged);
			OkCommand = new DelegateCommand(ProcessOk);
		}

		/// <summary>
		/// The wrapped report.
		/// </summary>
		public DesignReport Report
		{
			get
			{
				return _report;
			}
		}

		/// <summary>
		/// Collection of supported embedded value list data types.
		/// </summary>
		public ICollection<KeyValuePair<ConfigurationDataType, String>> DataTypes
		{
			get
			{
				return _dataTypeMap;
			}
		}

		/// <summary>
		/// Existing embedded value lists.
		/// </summary>
		public ObservableCollection<EmbeddedValueListDescriptor> ValueLists
		{
			get
			{
				return _valueLists;
			}
		}

		/// <summary>
		/// Embedded value list currently being edited.
		/// </summary>
		public EmbeddedValueListDescriptor CurrentValueList
		{
			get
			{
				return _currentValueList;
			}
			set
			{
				UpdateNonEntityProperty("CurrentValueList", ref _currentValueList, value);
			}
		}

		/// <summary>
		/// Selected item in list of embedded value lists.
		/// </summary>
		public EmbeddedValueListDescriptor SelectedValueList
		{
			get
			{
				return _selectedValueList;
			}
			set
			{
				UpdateNonEntityProperty("SelectedValueList", ref _selectedValueList, value);
			}
		}

		/// <summary>
		/// Dictionary mapping lists that had their names change, as found in the original declaration,
		/// to the embedded value list used to replace them in the declaration. This should be valid after
		/// a close as confirmed.
		/// </summary>
		public Dictionary<string, DesignEmbeddedValueList> OriginalNameToListMap
		{
			get
			{
				return _originalNameToListMap;
			}
		}

		#region Commands

		/// <summary>
		/// Command to add a new value list.
		/// </summary>
		public ICommand AddValueListCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command to delete the current value list.
		/// </summary>
		public ICommand DeleteValueListCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command to move the current value list above the previous one.
		/// </summary>
		public ICommand MoveValueListUpCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command to move the current value list below the next one.
		/// </summary>
		public ICommand MoveValueListDownCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command to allow auto-saving of validly configured lists when changing the selected item.
		/// </summary>
		public ICommand SelectedValueListChangedCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Command to handle accepting changes.
		/// </summary>
		public ICommand OkCommand
		{
			get;
			private set;
		}

		#endregion

		/// <summary>
		/// Will perform the base validation and check to make sure list names are not duplicated.
		/// </summary>
		public override void Validate()
		{
			Errors.Clear();
			HashSet<String> seenNames = new HashSet<String>();
			string error;

			foreach (EmbeddedValueListDescriptor descriptor in _valueLists)
			{
				// A blank name and a duplicate name are exclusive; duplicates are compared
				// case-sensitively here, unlike the naming loop in AddValueList.
				if (String.IsNullOrWhiteSpace(descriptor.Name))
					Errors.Add(new LormeNix.Foundation.Validation.BrokenRule(this.Entity, "ValueListName", "EditEmbeddedValueListsViewModel_NoListNameError"));
				else if (!seenNames.Add(descriptor.Name))
				{
					error = String.Format(ReportingResourceHelper.GetResourceString("EditEmbeddedValueListsViewModel_DuplicateListNameErrorFormat"), descriptor.Name);
					Errors.Add(new LormeNix.Foundation.Validation.BrokenRule(this.Entity, "ValueListName", error));
				}
				// Note the lack of else -- these errors are not mutually exclusive.
				if (descriptor.Values.Count == 0 || (descriptor.Values.Count == 1 && IsPlaceholderValue(descriptor.Values[0])))
					this.Errors.Add(new LormeNix.Foundation.Validation.BrokenRule(this.Entity, "EditEmbeddedValueListsViewModel_NoValuesDefinedError"));
			}
		}

		/// <summary>
		/// Perform change evaluation before allowing close.
		/// </summary>
		/// <param name="closeResult">true if closing due to an action like selecting OK that would close with true</param>
		/// <returns>true if it is okay to close</returns>
		public override bool CanClose(bool closeResult)
		{
			// Cancelling always closes; only a confirming close goes through base checks.
			if (!closeResult)
				return true;

			return base.CanClose(closeResult);
		}

		/// <summary>
		/// Determines whether a value is the placeholder that is provided when initializing an editor.
		/// This value can go unmodified if no values are necessary.
		/// </summary>
		/// <param name="internalValue">value to test</param>
		/// <returns>true if it is the placeholder</returns>
		private static bool IsPlaceholderValue(NamedSelectFromValue internalValue)
		{
			return String.IsNullOrEmpty(internalValue.Name) && null == internalValue.Value;
		}

		/// <summary>
		/// Performs validation and, if valid, replaces the embedded value lists owned by the specified report with the
		/// set that were just defined. Will close the view with true, and error on close with false.
		/// </summary>
		/// <param name="parameter">command parameter, allowed to be ignored</param>
		private void ProcessOk(object parameter)
		{
			Validate();
			if (Errors == null || Errors.Count < 1)
			{
				// First, clear out lists necessitating removal of all bindings and layouts using them
				bool wasUsed;
				// Original lists no longer backed by any descriptor are deleted, so their bindings
				// and layouts are removed before the collection is cleared.
				foreach (DesignEmbeddedValueList list in _report.EmbeddedValueLists)
				{
					wasUsed = false;
					foreach (EmbeddedValueListDescriptor descriptor in _valueLists)
					{
						if (Object.ReferenceEquals(list, descriptor.OriginalList))
						{
							wasUsed = true;
							break;
						}
					}
					if (!wasUsed)
						_report.ProcessEmbeddedValueListChange(list, null);
				}
				_report.EmbeddedValueLists.Clear();

				// Now add the new lists, hooking up the bindings of each list that replaces an original one.
				int valueIndex;
				DesignEmbeddedValueList destination;
				NamedSelectFromValue nameSelectValue;
				String storedValue;
				foreach (EmbeddedValueListDescriptor descriptor in _valueLists)
				{
					destination = _report.CreateEmbeddedValueList(descriptor.Name);
					destination.DataType = descriptor.DataType;
					for (valueIndex = 0; valueIndex < descriptor.Values.Count; valueIndex++)
					{
						nameSelectValue = descriptor.Values[valueIndex];
						// Check for the placeholder, which may still be in the collection, and should be ignored
						if (valueIndex != descriptor.Values.Count - 1 || !IsPlaceholderValue(nameSelectValue))
						{
							// A DateTime list stores DateTime.MinValue for an empty value rather
							// than null.
							if (destination.DataType == ConfigurationDataType.DateTime && null == nameSelectValue.Value)
								nameSelectValue.Value = DateTime.MinValue;
							if (ValuePersistenceHelper.TryConvertConfigurationDataTypeToTypeCode(descriptor.DataType, out TypeCode typeCode))
							{
								object unanalyzedValue = nameSelectValue.Value;
								// Text typed by the user is parsed into the target type before
								// formatting, so it is stored in the persisted form rather than as
								// raw text.
								if (typeCode != TypeCode.String && nameSelectValue.Value is string stringValue)
									unanalyzedValue = ValuePersistenceHelper.UserStringToObject(stringValue, typeCode);
								storedValue = ValuePersistenceHelper.ObjectToString(unanalyzedValue, typeCode);
							}
							else
							{
								SettingValueType settingType = ValuePersistenceHelper.ConfigurationDataTypeToNearestValueType(descriptor.DataType);
								object unanalyzedValue = nameSelectValue.Value;
								if (settingType != SettingValueType.String && nameSelectValue.Value is string stringValue)
									unanalyzedValue = ValuePersistenceHelper.UserStringToObject(stringValue, settingType);
								storedValue = ValuePersistenceHelper.ObjectToString(unanalyzedValue, settingType);
							}
							DesignParameterValue value = destination.CreateValue(nameSelectValue.Name, storedValue);
							destination.Values.Add(value);
						}
					}
					// Handle restoring layout at the end if this is an edit
					if (null != descriptor.OriginalList)
					{
						// Rebinding must happen before the new list is added, moving each layout
						// from the original list to its replacement.
						_report.ProcessEmbeddedValueListChange(descriptor.OriginalList, destination);
						// Add throws if two descriptors shared an original name; this cannot
						// happen because every original list has exactly one descriptor.
						_originalNameToListMap.Add(descriptor.OriginalList.Name, destination);
					}
					_report.EmbeddedValueLists.Add(destination);
					// Force rebinding for the options tab
					_report.OnPropertyChanged("EmbeddedValueLists");
				}

				Close(true);
			}
		}

		/// <summary>
		/// Adds a new value list, first validating the current list if there is currently one.
		/// </summary>
		/// <param name="parameter">command parameter, allowed to be ignored</param>
		private void AddValueList(object parameter)
		{
			Validate();
			// Adding is refused while any list is invalid, or unless the command parameter is
			// boxed true.
			if (CollectionHelper.IsNullOrEmpty(Errors) && parameter is bool && (bool)parameter)
			{
				string value = ReportingResourceHelper.GetResourceString("DesignerModel_NewEmbeddedValueListName");
				string newName = null;
				int number = 1;
				while (null == newName)
				{
					// Tries suffixes 1, 2, 3 … until none matches case-insensitively; for example,
					// with lists named with suffixes 1 and 2, the new name takes suffix 3.
					newName = String.Format("{0}{1}", value, number++);
					foreach (EmbeddedValueListDescriptor descriptor in _valueLists)
					{
						if (String.Compare(descriptor.Name, newName, true) == 0)
						{
							newName = null;
							break;
						}
					}
				}
				EmbeddedValueListDescriptor addedDescriptor = new EmbeddedValueListDescriptor(newName);
				_valueLists.Add(addedDescriptor);
				CurrentValueList = addedDescriptor;
				SelectedValueList = CurrentValueList;
			}
		}

		/// <summary>
		/// Determines whether the current embedded value list can be deleted.
		/// </summary>
		/// <param name="parameter">command parameter, allowed to be ignored</param>
		/// <returns>true if it can be deleted</returns>
		private bool CanDeleteValueList(object parameter)
		{
			return null != _currentValueList && null != _valueLists && _valueLists.Count > 0;
		}

		/// <summary>
		/// Deletes the current embedded value list. A new current value list will be chosen; it will be the next
		/// one in the list, and if none, the previous one, before finally falling back to none if this is the only one.
		/// </summary>
		/// <param name="parameter">command parameter, allowed to be ignored</param>
		private void DeleteValueList(object parameter)
		{
			if (null != _currentValueList)
			{
				int index = _valueLists.IndexOf(_currentValueList);
				// Picks the next list, or else the previous one, before removal so the current
				// list never points at a removed item.
				if (index < _valueLists.Count - 1)
				{
					CurrentValueList = _valueLists[index + 1];
					_valueLists.RemoveAt(index);
				}
				else if (_valueLists.Count > 1)
				{
					CurrentValueList = _valueLists[index - 1];
					_valueLists.RemoveAt(index);
				}
				else
				{
					// Only reached when this is the single list, so clearing empties the
					// collection.
					CurrentValueList = null;
					_valueLists.Clear();
				}
				SelectedValueList = CurrentValueList;
			}
		}

		/// <summary>
		/// Determines whether the current embedded value list can be moved up one position in the embedded value lists.
		/// </summary>
		/// <param name="parameter">command parameter, allowed to be ignored</param>
		/// <returns>true if it can be moved up</returns>
		private bool CanMoveValueListUp(object parameter)
		{
			return null != _currentValueList && _valueLists.IndexOf(_currentValueList) > 0;
		}

		/// <summary>
		/// Moves the current embedded value list up one position in the embedded value lists.
		/// </summary>
		/// <param name="parameter">command parameter, allowed to be ignored</param>
		private void MoveValueListUp(object parameter)
		{
			if (null != _currentValueList)
			{
				int index = _valueLists.IndexOf(_currentValueList);
				if (index > 0)
				{
					_valueLists.Move(index, index - 1);
				}
			}
		}

		/// <summary>
		/// Determines whether the current embedded value list can be moved down one position in the embedded value lists.
		/// </summary>
		/// <param name="parameter">command parameter, allowed to be ignored</param>
		/// <returns>true if it can be moved down</returns>
		private bool CanMoveValueListDown(object parameter)
		{
			return null != _currentValueList && _valueLists.IndexOf(_currentValueList) < _valueLists.Count - 1;
		}

		/// <summary>
		/// Moves the current embedded value list down one position in the embedded value lists.
		/// </summary>
		/// <param name="parameter">command parameter, allowed to be ignored</param>
		private void MoveValueListDown(object parameter)
		{
			if (null != _currentValueList)
			{
				int index = _valueLists.IndexOf(_currentValueList);
				if (index >= 0 && index < _valueLists.Count - 1)
				{
					_valueLists.Move(index, index + 1);
				}
			}
		}

		/// <summary>
		/// Handles setting either the current value list or the selected value list to ensure that they match, still
		/// validating if needed to prevent losing a value list with poor data definition.
		/// </summary>
		/// <param name="parameter">command parameter, allowed to be ignored</param>
		private void SelectedValueListChanged(object parameter)
		{
			// Do nothing if they are already in sync; proceed to setting either current or selected based on result of checks if they are not in sync
			if (!Object.ReferenceEquals(_selectedValueList, _currentValueList))
			{
				Validate();
				if (CollectionHelper.IsNullOrEmpty(Errors) && parameter is bool && (bool)parameter)
				{
					CurrentValueList = SelectedValueList;
				}
				else
					SelectedValueList = CurrentValueList;
			}
		}
	}
}
