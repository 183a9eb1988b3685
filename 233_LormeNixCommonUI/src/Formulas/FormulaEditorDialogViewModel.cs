/*
 * Edits a clone of the given formula through the formula editor view model, so the original is
 * changed only when OK succeeds. On OK the clone is validated, and only a rule-free clone is
 * deep-copied back onto the original before the dialog asks to close. Cancelling or closing any
 * other way leaves the original as it was. SaveCommand and StatusBarMessage always return null,
 * and HasChanges delegates to the editor view model.
 */
namespace LormeNix.Common.UI.Formulas
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Input;
	using LormeNix.Common.BusinessEntities.Formulas;
	using LormeNix.Common.UI.UserControls.Formulas;
	using LormeNix.Foundation.UI.Controls;
	using LormeNix.Foundation.UI.Interfaces;
	using LormeNix.Foundation.UI.ViewModel;
	using LormeNix.Infrastructure.Entity;
	using LormeNix.Infrastructure.ManagerBC;
	using Prism.Commands;
	using Resources = LormeNix.Infrastructure.Resources.Resource;

	public class FormulaEditorDialogViewModel : EmptyViewModel, IChangeable, ICleanupable
	{
		#region Data Members

		private readonly FormulaEditorViewModel _userControlViewModel;

		private readonly DelegateCommand<object> _okCommand;
		private Formula _originalFormula;
		private Formula _editFormula;

		#endregion Data Members

		#region Constructor

		public FormulaEditorDialogViewModel(FormulaEditorViewModel userControlViewModel, Formula formula)
		{
			if (userControlViewModel is null)
			{
				throw new ArgumentNullException("userControlViewModel");
			}

			if (formula is null)
			{
				throw new ArgumentNullException("formula");
			}

			_userControlViewModel = userControlViewModel;
			_okCommand = new DelegateCommand<object>(OnClose);
			_originalFormula = formula;
			// The editor works only on this clone. Edits reach _originalFormula solely through the
			// deep copy in OnClose.
			_editFormula = (Formula)formula.Clone();
			FormulaBuilderViewModel.Initialize(_editFormula);
		}

		#endregion Constructor

		#region Public Properties

		public FormulaEditorViewModel FormulaBuilderViewModel
		{
			get { return _userControlViewModel; }
		}

		public Boolean HasChanges
		{
			get
			{
				return FormulaBuilderViewModel.HasChanges;
			}
			set
			{
				FormulaBuilderViewModel.HasChanges = value;
			}
		}

		#endregion Public Properties

		#region ICommands

		public ICommand SaveAndCloseCommand
		{
			get { return _okCommand; }
		}

		public ICommand SaveCommand
		{
			get { return null; }
		}

		public string StatusBarMessage
		{
			get { return null; }
		}
		#endregion ICommands

		#region Public Functions

		public void Cleanup()
		{
			FormulaBuilderViewModel.Cleanup();
		}

		#endregion Public Functions

		#region Private Methods

		private void OnClose(Object param)
		{
			IList<Foundation.Validation.BrokenRule> brokenRules = FormulaBuilderViewModel.Validate();

			// Any broken rule shows the error list and returns, so nothing is copied and the
			// dialog stays open.
			if (brokenRules.Count > 0)
			{
				MessageBoxEx.ShowErrorMessages(Resources.System_Error_ValidatingData, brokenRules);
				return;
			}

			// Writes the edited clone's values onto the original, using the Formula entity cache.
			ManagerBCHelper.DeepCopy(_editFormula, _originalFormula, EntityCacheFactory.Instance.GetCache<Formula>());

			// Reached only after validation passed and the copy was made.
			this.OnRequestClose(true);
		}
		#endregion Private Methods
	}
}
