/*
 * Lets the user tick which data context types apply. The constructor builds one row per supported
 * type except Context, using the localized entry from ContextTypeConverter. Each row is ticked
 * from the parent or the own selection and made available from the selectable list.
 * UpdateSelection toggles available rows, Clear unticks every row, and OK copies the ticked rows
 * into SelectedContextTypes before closing with true. The commands are nested classes created
 * lazily on first get, and they call back into the private methods.
 */
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class EditMultiContextViewModel : BaseViewModel
	{
		/// <summary>
		/// One row of the dialog: ContextType and IsAvailable are fixed at construction, and only
		/// IsContextSelected changes and notifies.
		/// </summary>
		public class DataContextTypeDescriptor : INotifyPropertyChanged
		{
			private NamedSelectFromValue _contextType;
			private bool _isSelected;
			private bool _isAvailable;

			public NamedSelectFromValue ContextType
			{
				get { return _contextType; }
			}

			public bool IsContextSelected
			{
				get { return _isSelected; }
				set
				{
					if (_isSelected != value)
					{
						_isSelected = value;
						OnPropertyChanged("IsContextSelected");
					}
				}
			}

			public bool IsAvailable
			{
				get { return _isAvailable; }
			}

			public DataContextTypeDescriptor(NamedSelectFromValue contextType, bool isSelected, bool isAvailable)
			{
				_contextType = contextType;
				_isSelected = isSelected;
				_isAvailable = isAvailable;
			}

			/// <summary>
			/// The attribute targets the event's backing field, so handlers are left out if a
			/// descriptor is serialized.
			/// </summary>
			[field: NonSerialized]
			public event PropertyChangedEventHandler PropertyChanged;
			private void OnPropertyChanged(string propertyName)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}
			}
		}

		private ICommand _okCommand;
		private ICommand _clearCommand;
		private ICommand _updateSelectionCommand;
		private List<DataContextTypeDescriptor> _availableContextTypes;
		private List<DataContextType> _selectedContextTypes;

		/// <summary>
		/// With a null descriptor both lists stay empty and no rows are built; useParentSelection
		/// picks which list seeds the ticks.
		/// </summary>
		public EditMultiContextViewModel(ContextTypesDescriptor contextTypeDescriptor, bool useParentSelection)
		{
			_availableContextTypes = new List<DataContextTypeDescriptor>();
			_selectedContextTypes = new List<DataContextType>();

			List<DataContextType> supportedContextTypes = new List<DataContextType>();
			IList<DataContextType> selectableContextTypes = null;
			if (contextTypeDescriptor != null)
			{
				if (useParentSelection)
				{
					// This holds the descriptor's own list until CommitChanges swaps in a new
					// list, so committing does not modify the descriptor's lists.
					_selectedContextTypes = contextTypeDescriptor.ParentSelectedContextTypes;
				}
				else
				{
					_selectedContextTypes = contextTypeDescriptor.SelectedContextTypes;
				}
				supportedContextTypes = contextTypeDescriptor.SupportedContextTypes;
				selectableContextTypes = contextTypeDescriptor.SelectableContextTypes;
			}
			// Declared outside the loop and reassigned only when a selectable list exists, so with
			// a null or empty selectable list every row is available.
			bool isAvailable = true;
			bool hasSelectable = selectableContextTypes != null && selectableContextTypes.Count > 0;
			foreach (DataContextType contextType in supportedContextTypes)
			{
				if (contextType == DataContextType.Context)//Not Supported
				{
					continue;
				}

				// The first localized entry whose Value matches supplies the row. A supported type
				// with no matching entry gets no row.
				foreach (NamedSelectFromValue idControl in ContextTypeConverter.LocalizedValues)
				{
					DataContextType itemContextType = (DataContextType)idControl.Value;
					if (itemContextType == contextType)
					{
						bool isSelected = _selectedContextTypes.Contains(itemContextType);
						if (hasSelectable)
						{
							isAvailable = selectableContextTypes.Contains(itemContextType);
						}
						_availableContextTypes.Add(new DataContextTypeDescriptor(idControl, isSelected, isAvailable));

						break;
					}
				}
			}
		}

		public ReadOnlyCollection<DataContextTypeDescriptor> AvailableContextTypes
		{
			// Each get wraps the current list; after CommitChanges, SelectedContextTypes reflects
			// the new list.
			get { return _availableContextTypes.AsReadOnly(); }
		}

		public ReadOnlyCollection<DataContextType> SelectedContextTypes
		{
			get { return _selectedContextTypes.AsReadOnly(); }
		}

		public ICommand OkCommand
		{
			get
			{
				if (_okCommand == null)
				{
					_okCommand = new OkCmd(this);
				}

				return _okCommand;
			}
		}

		public ICommand ClearCommand
		{
			get
			{
				if (_clearCommand == null)
				{
					_clearCommand = new ClearCmd(this);
				}

				return _clearCommand;
			}
		}

		public ICommand UpdateSelectionCommand
		{
			get
			{
				if (_updateSelectionCommand == null)
				{
					_updateSelectionCommand = new UpdateSelectionCmd(this);
				}

				return _updateSelectionCommand;
			}
		}

		/// <summary>
		/// Rebuilds the selection in row order from the ticks. Unavailable rows keep their initial
		/// tick, because UpdateSelection won't toggle them.
		/// </summary>
		private void CommitChanges()
		{
			_selectedContextTypes = new List<DataContextType>();
			foreach (DataContextTypeDescriptor contextType in _availableContextTypes)
			{
				if (contextType.IsContextSelected)
				{
					DataContextType dataContextType = (DataContextType)contextType.ContextType.Value;
					_selectedContextTypes.Add(dataContextType);
				}
			}
		}

		/// <summary>
		/// Unlike UpdateSelection, this unticks unavailable rows too.
		/// </summary>
		private void ClearSelection()
		{
			foreach (DataContextTypeDescriptor contextType in _availableContextTypes)
			{
				contextType.IsContextSelected = false;
			}
		}

		#region Commands

		/// <summary>
		/// Commits before closing so that SelectedContextTypes already holds the ticks when the
		/// dialog closes.
		/// </summary>
		internal class OkCmd : BaseCommand<EditMultiContextViewModel>
		{
			public OkCmd(EditMultiContextViewModel viewModel) : base(viewModel)
			{ }
			public override void Execute(object parameter)
			{
				ViewModel.CommitChanges();
				ViewModel.Close(true);
			}
		}

		internal class ClearCmd : BaseCommand<EditMultiContextViewModel>
		{
			public ClearCmd(EditMultiContextViewModel viewModel) : base(viewModel)
			{ }
			public override void Execute(object parameter)
			{
				ViewModel.ClearSelection();
			}
		}

		internal class UpdateSelectionCmd : BaseCommand<EditMultiContextViewModel>
		{
			public UpdateSelectionCmd(EditMultiContextViewModel viewModel) : base(viewModel)
			{ }
			/// <summary>
			/// Toggles only descriptor parameters whose IsAvailable is true; anything else does
			/// nothing.
			/// </summary>
			public override void Execute(object parameter)
			{
				DataContextTypeDescriptor descriptor = parameter as DataContextTypeDescriptor;
				if (descriptor != null && descriptor.IsAvailable)
				{
					descriptor.IsContextSelected = !descriptor.IsContextSelected;
				}
			}
		}

		#endregion
	}
}
