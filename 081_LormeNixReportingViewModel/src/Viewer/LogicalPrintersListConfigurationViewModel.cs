/*
 * Backs the logical-printer list window. The constructor loads every printer into a view sorted by
 * name. Lazily created nested commands open the configuration dialog modally for adding or
 * editing. After a successful dialog or delete they reload the list, and OK and Cancel both just
 * close the window. Edit and delete are enabled only while a printer is selected.
 */
using System.Windows.Data;
using System.Windows.Input;

using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.Helper;
using System.ComponentModel;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.ViewModel.Viewer
{
	public class LogicalPrintersListConfigurationViewModel : BaseListViewModel<OutputLogicalPrinter>
	{
		#region Fields

		/// <summary>
		/// Held apart from the view's current item, and raises a change notification only when a
		/// different object is assigned.
		/// </summary>
		private OutputLogicalPrinter _selectedOutputLogicalPrinter;
		private ICommand _addPrinterCommand;
		private ICommand _editPrinterCommand;
		private ICommand _deletePrinterCommand;
		private ICommand _okCommand;
		private ICommand _cancelCommand;

		#endregion

		#region Constructor

		public LogicalPrintersListConfigurationViewModel()
		{
			RefreshPrinterList();
		}

		#endregion

		/// <summary>
		/// Gets and set the currently selected printer details
		/// </summary>
		public OutputLogicalPrinter SelectedOutputLogicalPrinter
		{
			get
			{
				return _selectedOutputLogicalPrinter;
			}
			set
			{
				if (_selectedOutputLogicalPrinter != value)
				{
					_selectedOutputLogicalPrinter = value;
					OnPropertyChanged("SelectedOutputLogicalPrinter");
				}
			}
		}

		#region Public methods

		/// <summary>
		/// Each command is created on first access and then reused, so every binding sees the same
		/// instance.
		/// </summary>
		public ICommand AddPrinterCommand
		{
			get
			{
				if (_addPrinterCommand == null)
				{
					_addPrinterCommand = new AddPrinterCmd(this);
				}
				return _addPrinterCommand;
			}
		}

		public ICommand EditPrinterCommand
		{
			get
			{
				if (_editPrinterCommand == null)
				{
					_editPrinterCommand = new EditPrinterCmd(this);
				}
				return _editPrinterCommand;
			}
		}

		public ICommand DeletePrinterCommand
		{
			get
			{
				if (_deletePrinterCommand == null)
				{
					_deletePrinterCommand = new DeletePrinterCmd(this);
				}
				return _deletePrinterCommand;
			}
		}

		public ICommand OKCommand
		{
			get
			{
				if (_okCommand == null)
				{
					_okCommand = new OKCmd(this);
				}
				return _okCommand;
			}
		}
		public ICommand CancelCommand
		{
			get
			{
				if (_cancelCommand == null)
				{
					_cancelCommand = new CancelCmd(this);
				}
				return _cancelCommand;
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Closing is never blocked, whatever the close result.
		/// </summary>
		public override bool CanClose(bool closeResult)
		{
			return true;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Refresh the printer list.
		/// </summary>
		public void RefreshPrinterList()
		{
			// Each call replaces the whole view, so the sort is added to the fresh instance. The
			// EntityListView notification lets bindings switch to the new view; the previous
			// view's current position is not carried over.
			_entityListView = new ListCollectionView(ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>().GetAllItems());
			_entityListView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
			OnNonEntityPropertyChanged("EntityListView");
		}
		#endregion

		#region ICommand Nested Classes

		internal class AddPrinterCmd : ViewModel.Commands.BaseCommand<LogicalPrintersListConfigurationViewModel>
		{
			public AddPrinterCmd(LogicalPrintersListConfigurationViewModel viewModel) : base(viewModel) { }

			public override void Execute(object parameter)
			{
				LogicalPrinterConfigurationWindow lpcWindow = new LogicalPrinterConfigurationWindow();
				// The dialog gets a new empty printer in AddNew mode, so its Validate runs the
				// insert checks.
				LogicalPrinterConfigurationViewModel logicalPrinterConfigurationViewModel = new LogicalPrinterConfigurationViewModel(new OutputLogicalPrinter(), EditMode.AddNew);
				lpcWindow.Owner = WindowHelper.GetActiveWindow();
				lpcWindow.DataContext = logicalPrinterConfigurationViewModel;
				if (lpcWindow.ShowDialog() == true)
				{
					// After the reload, the new printer is found by name and made current. If
					// several printers share that name, the first one in sorted order is chosen.
					ViewModel.RefreshPrinterList();
					foreach (OutputLogicalPrinter printer in ViewModel.EntityListView)
					{
						if (printer.Name == logicalPrinterConfigurationViewModel.Entity.Name)
						{
							ViewModel.EntityListView.MoveCurrentTo(printer);
							break;
						}
					}
				}
			}

		}

		internal class EditPrinterCmd : ViewModel.Commands.BaseCommand<LogicalPrintersListConfigurationViewModel>
		{
			public EditPrinterCmd(LogicalPrintersListConfigurationViewModel viewModel) : base(viewModel) { }
			public override bool CanExecute(object parameter)
			{
				return ViewModel.SelectedOutputLogicalPrinter != null;
			}
			public override void Execute(object parameter)
			{
				// Guards direct Execute calls that bypass CanExecute.
				if (ViewModel.SelectedOutputLogicalPrinter == null)
				{
					return;
				}
				LogicalPrinterConfigurationWindow lpcWindow = new LogicalPrinterConfigurationWindow();
				// The dialog receives the result of Clone() rather than the listed object itself.
				// The list is reloaded only when the dialog returns true.
				LogicalPrinterConfigurationViewModel logicalPrinterConfigurationViewModel = new LogicalPrinterConfigurationViewModel(
					ViewModel.SelectedOutputLogicalPrinter.Clone() as OutputLogicalPrinter,
					EditMode.Edit);
				lpcWindow.Owner = WindowHelper.GetActiveWindow();
				lpcWindow.DataContext = logicalPrinterConfigurationViewModel;
				if (lpcWindow.ShowDialog() == true)
				{
					ViewModel.RefreshPrinterList();
				}
			}
		}

		internal class DeletePrinterCmd : ViewModel.Commands.BaseCommand<LogicalPrintersListConfigurationViewModel>
		{
			public DeletePrinterCmd(LogicalPrintersListConfigurationViewModel viewModel) : base(viewModel) { }
			public override bool CanExecute(object parameter)
			{
				return ViewModel.SelectedOutputLogicalPrinter != null;
			}

			public override void Execute(object parameter)
			{
				// The list is reloaded only when the helper reports that the delete went through.
				if(DeleteHelper.TryDeleteLogicalPrinter(ViewModel.SelectedOutputLogicalPrinter))
				{
					ViewModel.RefreshPrinterList();
				}
			}
		}

		internal class OKCmd : ViewModel.Commands.BaseCommand<LogicalPrintersListConfigurationViewModel>
		{
			public OKCmd(LogicalPrintersListConfigurationViewModel viewModel) : base(viewModel) { }

			public override void Execute(object parameter)
			{
				// OK and Cancel behave the same here: both only close, because add, edit and
				// delete already act when their own dialogs finish.
				ViewModel.Close();
			}
		}

		internal class CancelCmd : ViewModel.Commands.BaseCommand<LogicalPrintersListConfigurationViewModel>
		{
			public CancelCmd(LogicalPrintersListConfigurationViewModel viewModel) : base(viewModel) { }

			public override void Execute(object parameter)
			{
				ViewModel.Close();
			}
		}
		#endregion
	}
}
