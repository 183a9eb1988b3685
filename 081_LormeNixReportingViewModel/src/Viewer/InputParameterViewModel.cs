/*
 * Backs the dialog where a user fills in a report's input parameters before it runs. It flattens
 * the parameter groups into one list grouped by group name. It watches value changes on parameters
 * that take part in the query, and then refreshes the parameters listed after the changed one in
 * the same group. The commands cover opening the multi-value editors, applying checked standard
 * values, resetting a value and picking files. Update validates every group and, only when there
 * are no errors, merges the groups back into the context entity and closes the dialog.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessLogic.OutputContext;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.OutputContext;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using static LormeNix.Reporting.View.MultiValueSelectionListUC;

namespace LormeNix.Reporting.ViewModel.Viewer
{
	public class InputParameterViewModel : BaseViewModel<Context>
	{
		/// <summary>
		/// The list instance passed to the constructor. AllItems, Validate, Save and the change
		/// handler all read these same group objects, so edits made through the view land in the
		/// groups that Save merges.
		/// </summary>
		readonly List<InputParameterGroup> _inputParameterGroups;
	    readonly string _primaryContextLabel;
        readonly string _contextDescription;
		/// <summary>
		/// Built on the first read of AllItems and reused after that; it is null until then.
		/// </summary>
		ListCollectionView _parametersView;
		/// <summary>
		/// Re-entrancy guard. Refreshing dependent parameters can raise further property changes,
		/// and while this is true the handler ignores them.
		/// </summary>
		bool _updatingValues;
		public string Title
		{
			get { return ReportingResourceHelper.GetResourceString("InputParameter_Title"); }
		}

	    public List<InputParameterGroup> InputParameterGroups
        {
            get
            {
                return _inputParameterGroups;
            }
        }

        /// <summary>
        /// Change tracking only starts once this getter has run, because that is where the handlers
        /// are attached. Before the first read, value edits do not trigger dependent refreshes.
        /// </summary>
        public ListCollectionView AllItems
		{
			get
			{
				// The view is cached, so each parameter is stamped and subscribed once; rebuilding
				// it would attach the handler a second time.
				if (_parametersView == null)
				{
					List<InputParameter> allInputParameters = new List<InputParameter>();
					foreach (InputParameterGroup inputParameterGroup in _inputParameterGroups)
					{
						foreach (InputParameter parameter in inputParameterGroup.InputParameters)
						{
							// The group name stamped here does two jobs: grouping in the view, and
							// finding the owning group again in OnParameterPropertyChanged.
							parameter.ParentContainer = inputParameterGroup.Name;
							// Only an exact false excludes a parameter. Excluded parameters still
							// appear in the list but never trigger refreshes.
							if (parameter.IsUsedInQuery != false)
							{
								parameter.PropertyChanged += OnParameterPropertyChanged;
							}
							allInputParameters.Add(parameter);
						}
					}
					_parametersView =
						new ListCollectionView(allInputParameters);
					_parametersView.GroupDescriptions.Add(new PropertyGroupDescription("ParentContainer"));
				}
				return _parametersView;
			}
		}

        public string PrimaryContextLabel
        {
            get 
            {
                return _primaryContextLabel;
            }
        }

        public string ContextDescription
        {
            get
            {
                return _contextDescription;
            }
        }

		/// <summary>
		/// Becomes true on the first value change of a parameter used in the query. Nothing in this
		/// class sets it back to false.
		/// </summary>
		public bool ParametersUsedInQueryChanged
		{
			get
			{
				return _parametersUsedInQueryChanged;
			}
		}
		bool _parametersUsedInQueryChanged;

		public ICommand UpdateCommand
		{
			get;
			private set;
		}

		public ICommand EditMultiValueCommand
		{
			get;
			private set;
		}

		public ICommand SelectStandardValueCommand
		{
			get;
			private set;
		}

		public ICommand MultiValueComboSelectionChangedCommand
		{
			get;
			private set;
		}

		public ICommand ResetParameterCommand
		{
			get;
			private set;
		}

		public ICommand SelectFileCommand
		{
			get;
			private set;
		}

        /// <summary>
        /// A blank or whitespace label replaces both the label and the description with resource
        /// strings, even when a description was supplied.
        /// </summary>
        public InputParameterViewModel(Context context, List<InputParameterGroup> inputParameterGroups, string primaryContextLabel, string contextDescription)
            : base(context, EditMode.Edit )
		{
			_updatingValues = false;
			_inputParameterGroups = inputParameterGroups;
			_parametersUsedInQueryChanged = false;
			UpdateCommand = new DelegateCommand(ProcessUpdate);
			EditMultiValueCommand = new DelegateCommand(EditMultiValueParameterValues);
            SelectStandardValueCommand = new DelegateCommand(ProcessStandardValueSelection);
			MultiValueComboSelectionChangedCommand = new DelegateCommand(MultiValueComboSelectionChanged);
			ResetParameterCommand = new DelegateCommand(ResetParameter, CanExecuteResetParameter);
			SelectFileCommand = new DelegateCommand(SelectFile);
            if (string.IsNullOrWhiteSpace(primaryContextLabel))
            {
                _primaryContextLabel = ReportingResourceHelper.GetResourceString("InputParameter_NoContext_Label");
                _contextDescription = ReportingResourceHelper.GetResourceString("InputParameter_NoContext_Description");
            }
            else
            {
                _primaryContextLabel = primaryContextLabel;
                _contextDescription = contextDescription;
            }
        }

		/// <summary>
		/// Returns false and leaves Entity untouched when any group has broken rules. The merge
		/// happens only after a clean validation.
		/// </summary>
		public override bool Save()
		{
			Validate();
			if (!HasErrors)
			{
				OutputContextHelper.MergeInputParameterGroups(Entity, InputParameterGroups);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the error list from scratch on each call: each group's broken rules are
		/// appended in group order.
		/// </summary>
		public override void Validate()
		{
			// Clear the existing broken rules
			_errors.Clear();
			foreach (InputParameterGroup inputParameterGroup in _inputParameterGroups)
			{
				_errors.AddRange(InputParameterGroupBC.ValidateParameters(inputParameterGroup).ToArray());
			}
		}

		/// <summary>
		/// A cancelling close (false) is always allowed. Only an accepting close goes through the
		/// base checks.
		/// </summary>
		public override bool CanClose(bool closeResult)
		{
			if (!closeResult)
			{
				return true;
			}
			return base.CanClose(closeResult);
		}

		/// <summary>
		/// Reacts only to a "Value" change on a query parameter, outside a refresh already in
		/// progress. The finally block clears the guard even when a refresh throws, so later edits
		/// are still tracked.
		/// </summary>
		private void OnParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!_updatingValues)
			{
				_updatingValues = true;
				try
				{
				InputParameter changedParameter = sender as InputParameter;
				if (changedParameter != null)
				{
					if (changedParameter.IsUsedInQuery != false)
					{
						if (e.PropertyName == "Value")
						{
							_parametersUsedInQueryChanged = true;
							foreach (InputParameterGroup inputParameterGroup in _inputParameterGroups)
							{
								// Matching is by name, and the first group with that name wins. If
								// no group matches, nothing is refreshed.
								if (inputParameterGroup.Name == changedParameter.ParentContainer)
								{
									UpdateGroupValidValues(inputParameterGroup, changedParameter);
									break;
								}
							}
						}
					}
				}
				}
				finally
				{
					_updatingValues = false;
				}
			}
		}

		/// <summary>
		/// Order matters: only parameters after the changed one are touched, and every cached data
		/// set is flushed before any refresh starts. Example: in a group [A, B, C, D] where B
		/// changed, the first pass flushes C and D, then the second pass refreshes valid and
		/// default values for C and then D, while A is left alone. If the changed parameter is not
		/// in the group, neither pass touches anything.
		/// </summary>
		private static void UpdateGroupValidValues(InputParameterGroup parameterGroup, InputParameter lastParameterToIgnore)
		{
			bool bInActiveParameterIgnore = false;
			foreach (InputParameter parameterToIgnore in parameterGroup.InputParameters)
			{
				if(parameterToIgnore == lastParameterToIgnore)
				{
					bInActiveParameterIgnore = true;
					continue;
				}
				if(bInActiveParameterIgnore)
				{
					parameterToIgnore.FlushDependantCachedDataSets();
				}
			}
			// Reset so the second pass starts skipping again until it reaches the changed
			// parameter.
			bInActiveParameterIgnore = false;
			foreach (InputParameter inputParameter in parameterGroup.InputParameters)
			{
				if (inputParameter == lastParameterToIgnore)
				{
					bInActiveParameterIgnore = true;
					continue;
				}
				if(bInActiveParameterIgnore)
				{
					inputParameter.RefreshValidValues();
					inputParameter.RefreshDefaultValues();
				}
			}
		}

		/// <summary>
		/// The cursor is set on whatever window is active at the start. The window is looked up
		/// again afterwards because closing the dialog can change which window is active.
		/// </summary>
		private void ProcessUpdate(object parameter)
		{
			System.Windows.Window currentWindow = WindowHelper.GetActiveWindow();
			if (currentWindow != null)
			{
			    currentWindow.Cursor = Cursors.Wait;
			}
			if (Save())
			{
				Close(true);
			}
			currentWindow = WindowHelper.GetActiveWindow();
			if (currentWindow != null)
			{
			    currentWindow.Cursor = Cursors.Arrow;
			}
		}

		/// <summary>
		/// Legacy-mode parameters use the older list editor and all others use the extended one. In
		/// both cases the value is replaced only when the dialog returns true; false or null leaves
		/// it unchanged.
		/// </summary>
		private void EditMultiValueParameterValues(object parameter)
		{
			InputParameter inputParameter = parameter as InputParameter;
			if (inputParameter != null)
			{
                if (inputParameter.SettingAndParameterMode == SettingAndParameterMode.Legacy)
			    {
                    EditMultiValueListViewModel viewModel = new EditMultiValueListViewModel(inputParameter);
                    EditMultiValueListWindow listWindow = new EditMultiValueListWindow
                    {
                        DataContext = viewModel
                    };
                    if (true == listWindow.ShowDialog())
                    {
                        inputParameter.Value = viewModel.DefinedValues;
                    }
                }
                else
                {
                    EditMultiValueListExViewModel viewModel = new EditMultiValueListExViewModel(inputParameter);
                    EditMultiValueListExWindow listWindow = new EditMultiValueListExWindow
                    {
                        DataContext = viewModel
                    };
                    if (true == listWindow.ShowDialog())
                    {
                        inputParameter.Value = viewModel.DefinedValues;
                    }
                }
			}
		}

		private void ProcessStandardValueSelection(object parameter)
		{
			// The command parameter is expected as a pair: the checklist items, and the
			// InputParameter they belong to. Anything else is ignored.
			Tuple<List<MultiValueSelectItem>, object> results = parameter as Tuple<List<MultiValueSelectItem>, object>;
			if (results != null)
			{
				List<MultiValueSelectItem> selectedItems = results.Item1;
				InputParameter inputParameter = results.Item2 as InputParameter;
				if (inputParameter != null)
				{
					// Items are paired with valid values by position. A flag is copied only where
					// the display texts at the same index match.
					for (int i = 0; i < inputParameter.ValidValues.Count; i++ )
					{
						if(inputParameter.ValidValues[i].DisplayValue.Equals(selectedItems[i].DisplayValue))
						{
							inputParameter.ValidValues[i].IsValueUsed = selectedItems[i].IsSelected;
						}
					}
					// Example: valid values X, Y and Z flagged used, unused and used give a Value
					// of [X.DataValue, Z.DataValue], in the order of ValidValues.
					List<object> outValue = new List<object>();
					foreach(var validParam in inputParameter.ValidValues)
					{
						if(validParam.IsValueUsed)
						{
							outValue.Add(validParam.DataValue);
						}
					}
					try
					{
						inputParameter.Value = outValue;
					}
					catch
					{
						// If the parameter rejects the list, it falls back to an empty selection
						// instead of letting the exception escape.
						inputParameter.Value = new List<object>();
					}
				}
			}
		}

		private void MultiValueComboSelectionChanged(object parameter)
		{
			InputParameter inputParameter = parameter as InputParameter;
			if (inputParameter != null)
			{
				// Force an update of the view
				inputParameter.RaisePropertyChanged("StringDisplayValue");
			}
		}

		/// <summary>
		/// With no InputParameter as argument the command reports itself as executable. Otherwise
		/// it defers to CanReset.
		/// </summary>
		private bool CanExecuteResetParameter(object parameter)
		{
			InputParameter inputParameter = parameter as InputParameter;
			return inputParameter == null || inputParameter.CanReset;
		}

		private void ResetParameter(object parameter)
		{
			InputParameter inputParameter = parameter as InputParameter;
			if (inputParameter != null)
			{
				inputParameter.ResetValue();
				// For multi-value selection lists, listeners of ValidValues are also notified
				// after the reset, so bound checklists re-read the list.
				if(inputParameter.TemplateSelectionDataType == "Selection List" && inputParameter.IsMultiValue)
				{
					inputParameter.RaisePropertyChanged("ValidValues");
				}
			}
		}

		/// <summary>
		/// Multi-select stores the chosen paths as a List&lt;object&gt;. Single select stores one
		/// string. In both cases Value changes only when the helper returns true.
		/// </summary>
		private void SelectFile(object parameter)
		{
			InputParameter inputParameter = parameter as InputParameter;
			if (inputParameter != null)
			{
				if (inputParameter.OpenFileDialogData.AllowMultiSelect)
				{
					List<string> selectedFiles = new List<string>();
					if (PathHelper.SelectFiles(inputParameter.OpenFileDialogData, selectedFiles))
					{
						inputParameter.Value = new List<object>(selectedFiles);
					}
				}
				else
				{
					// The current value seeds the dialog only when it is a string; otherwise null
					// is passed in.
					string selectedFile = inputParameter.Value as string;
					if (PathHelper.SelectFile(inputParameter.OpenFileDialogData, ref selectedFile))
					{
						inputParameter.Value = selectedFile;
					}
				}
			}
		}
	}
}
