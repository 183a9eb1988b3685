/*
 * Shows a dialog that collects a name and description for a new cost category, with a nested view
 * model as its DataContext. The name is trimmed at the start when set and trimmed again at the end
 * when read through CategoryName. Clicking OK runs validation on the view model; any broken rules
 * are shown and the dialog stays open, otherwise it closes with a true result so the caller can
 * read CategoryName and CategoryDescription. The name-uniqueness rule is answered by asking the
 * parent costing view model whether the name is already used.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Materials.View.Rules;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Interaction logic for NewCostCategoryWindow.xaml
	/// </summary>
	public partial class NewCostCategoryWindow : Window
	{
		#region local Classes
		public class ViewModel : ValidatableViewModel, ILocalValidatable
		{
			#region Private Members

			private CostingViewModel _parentViewModel;
			private String _name;
			private String _description;
			#endregion

			#region Public Properties

			public String Name
			{
				get { return this._name; }
				set
				{
					// Null becomes an empty string and only leading whitespace is removed, so "
					// Steel " is stored as "Steel "; the trailing space is removed later by
					// CategoryName.
					value = (value != null) ? value.TrimStart() : String.Empty;
					if (value == this._name) return;

					this._name = value;
					OnPropertyChanged("Name");
				}
			}

			public String Description
			{
				get { return this._description; }
				set
				{
					if (value == this._description) return;

					this._description = value;
					OnPropertyChanged("Description");
				}
			}
			#endregion

			#region ctor
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="parentViewModel"></param>
			public ViewModel(CostingViewModel parentViewModel)
			{
				_parentViewModel = parentViewModel;

				this._name = String.Empty;
				this._description = String.Empty;
			}

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="parentViewModel"></param>
			/// <param name="name"></param>
			/// <param name="description"></param>
			public ViewModel(CostingViewModel parentViewModel, String name, String description)
			{
				_parentViewModel = parentViewModel;
				// Assigning the fields directly skips the setter, so a name passed here keeps its
				// leading whitespace and may be null.
				this._name = name;
				this._description = description;
			}
			#endregion

			#region ILocalValidatable implementation

			/// <summary>
			/// Only NameUniqueValidationRule is checked here, with the value cast to the candidate
			/// name; any other rule passes.
			/// </summary>
			public bool DoLocalValidate(object value, RuleBase rule)
			{
				if (rule is NameUniqueValidationRule)
				{
					// should not be an existing cost category with the same name
					return ! _parentViewModel.IsNameInUse((String)value);
				}

				return true;
			}
			#endregion
		}
		#endregion

		#region Public Properties
		public String CategoryName
		{
			// Trims both ends, so a stored "Steel " is returned as "Steel".
			get { return ((ViewModel)DataContext).Name.Trim(); }
		}

		public String CategoryDescription
		{
			get { return ((ViewModel)DataContext).Description; }
		}
		#endregion

		#region ctor
		public NewCostCategoryWindow()
		{
			this.InitializeComponent();
			this._nameTextBox.Focus();
		}

		public NewCostCategoryWindow(CostingViewModel parentViewModel)
		{
			this.InitializeComponent();
			this.DataContext = new ViewModel(parentViewModel);
			this._nameTextBox.Focus();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parentViewModel"></param>
		/// <param name="name"></param>
		/// <param name="description"></param>
		public NewCostCategoryWindow(CostingViewModel parentViewModel, String name, String description)
		{
			this.InitializeComponent();
			this.DataContext = new ViewModel(parentViewModel, name, description);
			this._nameTextBox.Focus();
		}
		#endregion

		#region Private Methods

		private void OnOKButtonClick(object sender, RoutedEventArgs e)
		{
			IList<BrokenRule> brokenRules = ((ViewModel)this.DataContext).Validate();
			
			// A null list and an empty list both count as valid.
			if ((brokenRules != null) &&
				(brokenRules.Count > 0))
			{
				MessageBoxEx.ShowErrorMessages(Resource.System_Error_ValidatingData,
					brokenRules);
				return;
			}
			
			// Closing with a true result tells the caller to accept the entered name and
			// description.
			DialogResult = true;
			Close();
		}

		private void OnCancelButtonClick(object sender, RoutedEventArgs e)
		{
			// A false result tells the caller to discard the entered values.
			DialogResult = false;
			Close();
		}
		#endregion
	}
}
