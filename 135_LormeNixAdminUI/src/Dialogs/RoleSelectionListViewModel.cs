/*
 * Role picker dialog state. The constructor loads every role in the system into RolesView. The
 * select-all and deselect-all commands edit SelectedItems, and the select and cancel commands
 * request the dialog to close with true or false, leaving SelectedItems for the caller to read.
 */
namespace LormeNix.Admin.UI.Dialogs
{
	using System.Collections.ObjectModel;
	using LormeNix.Foundation.UI.ViewModel;
	using LormeNix.Infrastructure.ManagerBC;
	using LormeNix.Infrastructure.SecurityFramework.Entity;
	using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
	using Prism.Commands;
	
	public sealed class RoleSelectionListViewModel : EmptyViewModel
	{
		#region Private Members
		private readonly ObservableCollection<Role> _rolesView;
		/// <summary>
		/// Created once and never replaced, so bindings to SelectedItems stay attached while its
		/// contents change.
		/// </summary>
		private readonly ObservableCollection<Role> _selectedItems = new ObservableCollection<Role>();

		private DelegateCommand _selectCommand;
		private DelegateCommand _cancelCommand;
		private readonly System.Windows.Input.ICommand _selectAllCommand;
		private readonly System.Windows.Input.ICommand _deselectAllCommand;
		#endregion

		#region Properties
		public ObservableCollection<Role> RolesView
		{
			get { return this._rolesView; }
		}

		public ObservableCollection<Role> SelectedItems
		{
			get { return this._selectedItems; }
		}

		public System.Windows.Input.ICommand SelectCommand
		{
			get { return this._selectCommand; }
		}

		public System.Windows.Input.ICommand CancelCommand
		{
			get { return this._cancelCommand; }
		}

		public System.Windows.Input.ICommand SelectAllCommand
		{
			get { return this._selectAllCommand; }
		}

		public System.Windows.Input.ICommand DeselectAllCommand
		{
			get { return this._deselectAllCommand; }
		}
		#endregion Properties
		
		#region Constructor

		public RoleSelectionListViewModel()
		{
			this._selectCommand		= new DelegateCommand(this.SelectRole);
			this._cancelCommand		= new DelegateCommand(this.Cancel);
			// Roles are fetched once at construction; roles added later do not appear until a new
			// instance is created.
			this._rolesView			= new ObservableCollection<Role>(ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Role>().GetAllRolesInSystem());
			//Add select all, deselect all to Role selection list
			this._selectAllCommand	= new DelegateCommand(this.SelectAll);
			this._deselectAllCommand = new DelegateCommand(this.DeselectAll);
		}
		#endregion

		#region Private Methods

		private void SelectRole()
		{
			// Closing with true marks the dialog as accepted; SelectedItems holds the chosen
			// roles.
			this.OnRequestClose(true);
		}

		private void Cancel()
		{
			this.OnRequestClose(false);
		}
		//Add select all, deselect all to Role selection list
		private void SelectAll()
		{
			// Adds only the roles not already selected, so earlier picks keep their order and no
			// role is added twice. For example, with A and C selected from A, B and C, only B is
			// appended.
			foreach (Role role in this._rolesView)
			{
				if (!this.SelectedItems.Contains(role))
				{
					this.SelectedItems.Add(role);
				}
			}
		}

		private void DeselectAll()
		{
			// Clears the collection in place, so the same instance stays bound.
			this.SelectedItems.Clear();
		}
		#endregion
	}
}
