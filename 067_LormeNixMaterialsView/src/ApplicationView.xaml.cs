using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

using DevExpress.Xpf.Grid;

using LormeNix.Foundation.UI.Attributes;
using LormeNix.Materials.ModelAccess;

using Unity;

namespace LormeNix.Materials.View
{
	[FusionInjection("Application Categories", 0)]
	public partial class ApplicationView : TabItem
	{
		#region Properties
		[Dependency]
		public ApplicationViewModel ViewModel
		{
			get { return (ApplicationViewModel)DataContext; }
			set { if (value != DataContext) DataContext = value; }
		}

		public IList<GridColumn> GridColumns => _gridControl.Columns;
		#endregion Properties

		#region Constructors
		public ApplicationView()
		{
			InitializeComponent();
			Loaded += OnViewLoaded;
			// The handler is attached here so the tree's first selection reaches the view model.
			TurnOnSelectedApplicationCategoryChangedEvent();
		}
		#endregion Constructors

		#region Methods
		void OnViewLoaded(object sender, RoutedEventArgs e)
		{
			ViewModel.InitModel(this);
		}

		/// <summary>
		/// Sets focus on the name field.
		/// </summary>
		public void SetFocusOnNameField()
		{
			_applicationCategoryNameTextBox.SelectAll();
			Keyboard.Focus(_applicationCategoryNameTextBox);
		}

		public void TurnOffSelectedApplicationCategoryChangedEvent()
		{
			_applicationCategoryTreeView.SelectedItemChanged -= OnSelectedApplicationCategoryChanged;
		}

		public void TurnOnSelectedApplicationCategoryChangedEvent()
		{
			_applicationCategoryTreeView.SelectedItemChanged += OnSelectedApplicationCategoryChanged;
		}
		/// <summary>
		/// Selection changes are refused while the current category has validation errors, and the
		/// old node is reselected.
		/// </summary>
		private void OnSelectedApplicationCategoryChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			var appCat = e.NewValue as ApplicationCategoryNode;
			// Reselecting the current category does nothing, which stops the deferred reselection
			// below from re-entering.
			if (appCat != null && appCat != ViewModel.SelectedApplicationCategory)
			{
				// Turn off the event and make sure to reenable it at the end of this method.
				_applicationCategoryTreeView.SelectedItemChanged -= OnSelectedApplicationCategoryChanged;
				try
				{
					// Prevent selection change if there is a validation error
					if(ViewModel.SelectedApplicationCategory != null && MaterialManagementUIHelpers.HasExitingTimeErrors(ViewModel))
					{
						// We can't select the tree view item because were listener to it while changing it.  Wait until
						// the selection process is complete and then change it back.
						Dispatcher.BeginInvoke(new Action(() => { ViewModel.SelectedApplicationCategory.IsSelected = true;  }), DispatcherPriority.ContextIdle, null);
					}
					else
					{
						ViewModel.OnSelectedAppCatChanged(appCat);
					}
				}
				finally
				{
					_applicationCategoryTreeView.SelectedItemChanged += OnSelectedApplicationCategoryChanged;
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// Grid filter changed event - called by framework when user changes the filter.
		/// </summary>
		private void GridControlMaterial_FilterChanged(object sender, RoutedEventArgs e)
		{
			// We don't want to mark model dirty when framework sets up initial filer
			if (ViewModel != null && ViewModel.GridFilterChangedCommand != null)
			{
				ViewModel.GridFilterChangedCommand.Execute();
			}
		}

		public IList<ApplicationHandle> GetVisibleMaterials()
		{
			IList<ApplicationHandle> materials = new List<ApplicationHandle>();

			for (int i = 0; i < _gridControl.VisibleRowCount; ++i)
			{
				int rowHandle = _gridControl.GetRowHandleByVisibleIndex(i);
				materials.Add((ApplicationHandle)_gridControl.GetRow(rowHandle));
			}
			return materials;
		}

		/// <summary>
		/// Same tri-state as the aggregate view: null for mixed, otherwise true only if every
		/// visible row is in the application; an empty grid gives false.
		/// </summary>
		public bool? GetAllSelectedState()
		{
			bool atLeastOneYes = false;
			bool atLeastOneNo = false;

			for (int i = 0; i < _gridControl.VisibleRowCount; ++i)
			{
				int rowHandle = _gridControl.GetRowHandleByVisibleIndex(i);
				var ahandle = (ApplicationHandle)_gridControl.GetRow(rowHandle);
				if (ahandle.InApplication)
				{
					atLeastOneYes = true;
				}
				else
				{
					atLeastOneNo = true;
				}
				if (atLeastOneYes && atLeastOneNo)
				{
					return null;
				}
			}
			return atLeastOneYes;
		}
		#endregion Methods
	}
}
