/*
 * View model contract for a formula lookup. It exposes commands to open the formula picker or
 * builder, to clear the formula, and to handle popup opening. It also exposes the formulas shown,
 * the categories keyed by Guid, and flags for builder button visibility and focusability.
 * Initialize has a second overload that takes a Predicate<Formula>.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.Interfaces;
using System.Windows.Input;

namespace LormeNix.Common.UI.UserControls.Formulas
{
    public interface IFormulaLookUpViewModel : IViewModel
    {
        ICommand OpenFormulaPickerCommand { get; }
        ICommand ClearFormulaCommand { get; }
        ICommand PopupOpeningCommand { get; }
        ICommand OpenFormulaBuilderCommand { get; }
        IEnumerable<DisplayFormula> Formulas { get; }
        IDictionary<Guid, ApplicationSelectionListItem> AllCategories { get; }
        bool IsBuilderButtonVisible { get; set; }
        bool AreControlsFocusable { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize(Predicate<Formula> formulaFilter);
    }
}
