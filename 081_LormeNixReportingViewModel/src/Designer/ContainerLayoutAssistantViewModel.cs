/*
 * Backs a layout assistant that edits a design item's four padding values and opens the expression
 * and border editors for it. Each padding property passes constant values through DesignRSize: the
 * getter converts the stored text for the current culture, and the setter converts input to the
 * invariant form before storing it on the item's Style. Non-constant expressions pass through
 * unchanged in both directions. The design item is held by reference, so every setter writes
 * straight into its Style, and Validate checks all four padding expressions, recording a broken
 * rule for each one that fails.
 */
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Handles the padding on the ContainerLayoutAssistant control
    /// </summary>
    public class ContainerLayoutAssistantViewModel: BaseViewModel<ReportDefinition>
    {
        /// <summary>
        /// Set once in the constructor; the padding properties, border editor and validation all
        /// work on its Style.
        /// </summary>
        private LayoutDesignItem _designItem;

        /// <summary>
        /// Gets the Container layout.
        /// </summary>
        /// <value>The Container layout.</value>
        public LayoutDesignItem DesignItem
        {
            get { return _designItem; }
        }

        /// <summary>
        /// Gets or sets the padding left.
        /// </summary>
        /// <value>The padding left.</value>
        public string PaddingLeft
        {
            get
            {
                // Only constant values are converted for display; a non-constant expression is
                // shown exactly as stored.
                if (!_designItem.Style.PaddingLeft.IsConstantExpression())
                {
                    return _designItem.Style.PaddingLeft.Expression;
                }

                return DesignRSize.ConvertSizeToCurrentCulture(_designItem.Style.PaddingLeft.Expression);
            }
            set
            {
                // The input is tested with the static Expression.IsConstantExpression and, if
                // constant, converted before the comparison. Entering the stored value in its
                // current-culture form therefore changes nothing and raises no notification.
                string paddingLeft = Expression.IsConstantExpression(value) ? DesignRSize.ConvertSizeToInvariantCulture(value) : value;
                if (_designItem.Style.PaddingLeft.Expression != paddingLeft)
                {
                    _designItem.Style.PaddingLeft.Expression = paddingLeft;
                    OnPropertyChanged("PaddingLeft");
                }
            }
        }

        /// <summary>
        /// Gets or sets the padding right.
        /// </summary>
        /// <value>The padding right.</value>
        public string PaddingRight
        {
            get
            {
                if (!_designItem.Style.PaddingRight.IsConstantExpression())
                {
                    return _designItem.Style.PaddingRight.Expression;
                }

                return DesignRSize.ConvertSizeToCurrentCulture(_designItem.Style.PaddingRight.Expression);
            }
            set
            {
                // Follows the same convert-then-compare rule as PaddingLeft, so only a real change
                // reaches the shared Style.
                string paddingRight = Expression.IsConstantExpression(value) ? DesignRSize.ConvertSizeToInvariantCulture(value) : value;
                if (_designItem.Style.PaddingRight.Expression != paddingRight)
                {
                    _designItem.Style.PaddingRight.Expression = paddingRight;
                    OnPropertyChanged("PaddingRight");
                }
            }
        }

        /// <summary>
        /// Gets or sets the padding top.
        /// </summary>
        /// <value>The padding top.</value>
        public string PaddingTop
        {
            get
            {
                if (!_designItem.Style.PaddingTop.IsConstantExpression())
                {
                    return _designItem.Style.PaddingTop.Expression;
                }

                return DesignRSize.ConvertSizeToCurrentCulture(_designItem.Style.PaddingTop.Expression);
            }
            set
            {
                string paddingTop = Expression.IsConstantExpression(value) ? DesignRSize.ConvertSizeToInvariantCulture(value) : value;
                if (_designItem.Style.PaddingTop.Expression != paddingTop)
                {
                    _designItem.Style.PaddingTop.Expression = paddingTop;
                    OnPropertyChanged("PaddingTop");
                }
            }
        }

        /// <summary>
        /// Gets or sets the padding bottom.
        /// </summary>
        /// <value>The padding bottom.</value>
        public string PaddingBottom
        {
            get
            {
                if (!_designItem.Style.PaddingBottom.IsConstantExpression())
                {
                    return _designItem.Style.PaddingBottom.Expression;
                }

                return DesignRSize.ConvertSizeToCurrentCulture(_designItem.Style.PaddingBottom.Expression);
            }
            set
            {
                string paddingBottom = Expression.IsConstantExpression(value) ? DesignRSize.ConvertSizeToInvariantCulture(value) : value;
                if (_designItem.Style.PaddingBottom.Expression != paddingBottom)
                {
                    _designItem.Style.PaddingBottom.Expression = paddingBottom;
                    OnPropertyChanged("PaddingBottom");
                }
            }
        }

        /// <summary>
        /// Gets the EditExpressionCommand.
        /// </summary>
        /// <value>The edit expression command.</value>
        public ICommand EditExpressionCommand
        {
            // Assigned once in the constructor; the private setter keeps outside code from
            // replacing it.
            get;
            private set;
        }

        /// <summary>
        /// Gets the EditBorderCommand.
        /// </summary>
        /// <value>The edit border command.</value>
        public ICommand EditBorderCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerLayoutAssistantViewModel"/> class.
        /// </summary>
        /// <param name="designItem">The design item.</param>
        public ContainerLayoutAssistantViewModel(LayoutDesignItem designItem)
            : base(designItem.GetDesignReport().ReportEntity, EditMode.View)
        {

            // The commands are created here once; the base receives the report entity that owns
            // this design item.
            _designItem = designItem;
            EditExpressionCommand = new DelegateCommand(OnEditExpression);
            EditBorderCommand = new DelegateCommand(OnEditBorder);
        }

        private void OnEditExpression(object parameter)
        {
            // The parameter must be a DesignExpression; anything else, including null, opens no
            // dialog.
            DesignExpression expression = parameter as DesignExpression;
            if (expression != null)
            {
                ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel((expression));

                // The dialog's result is not read, so OK and cancel are handled the same way here.
                new ExpressionEditorWindow{ DataContext = viewModel }.ShowDialog();
            }
        }

		private void OnEditBorder(object parameter)
		{
			// Invokes border dialog
		    EditBorderWindow view = new EditBorderWindow();
			// The border editor works on the same Style object as the padding properties; its
			// dialog result is not read either.
			EditBorderViewModel viewModel = new EditBorderViewModel(_designItem.Style);
			view.DataContext = viewModel;
			view.ShowDialog();
		}

        /// <summary>
        /// Adds a broken rule under fieldName only when ValidateExpression returns non-empty text;
        /// a null or empty result counts as a pass.
        /// </summary>
        private void ValidateExpression(DesignExpression expression, string fieldName)
        {
            string validationResult = expression.ValidateExpression();
            if (string.IsNullOrEmpty(validationResult) == false)
            {
                Errors.Add(new BrokenRule(Entity, fieldName, validationResult));
            }
        }

        /// <summary>
        /// Performs view model specific validations
        /// </summary>
        public override void Validate()
        {
            // Cleared first so each call reports only current errors. The four checks run
            // independently, so up to four rules can be added.
            Errors.Clear();
            ValidateExpression(_designItem.Style.PaddingLeft, "PaddingLeft");
            ValidateExpression(_designItem.Style.PaddingRight, "PaddingRight");
            ValidateExpression(_designItem.Style.PaddingTop, "PaddingTop");
            ValidateExpression(_designItem.Style.PaddingBottom, "PaddingBottom");
        }
    }
}
