/*
 * Wraps a PrecalculatedValuesViewModel for an edit dialog whose base entity is the report entity
 * reached through the values' design parent. Validate merges the child's errors into this view
 * model's Errors. OkCommand commits the child's changes and closes only when the merged list is
 * empty.
 */
using LormeNix.Foundation.UI.ResourceLibrary;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class EditPrecalcValuesViewModel : BaseViewModel<ReportDefinition>
    {
        #region Fields
        private PrecalculatedValuesViewModel _precalcValuesViewModel;
        #endregion

        #region Properties
        public PrecalculatedValuesViewModel PrecalcValuesViewModel
        {
            get { return _precalcValuesViewModel; }
        }
        #endregion

        #region Commands
        public ICommand OkCommand { get; private set; }
        #endregion

        #region Constructor
        public EditPrecalcValuesViewModel(DesignPrecalculatedValues values)
                            : base (values.DesignParent.GetDesignReport().ReportEntity, EditMode.Edit)
        {
            // The child view model owns the editing of the values; this class only validates and
            // commits it.
            _precalcValuesViewModel = new PrecalculatedValuesViewModel(values, true);
            OkCommand = new DelegateCommand(CommitChanges);
        }
        #endregion

        #region Methods
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        public override void Validate()
        {
            Errors.Clear();
            base.Validate();

            // The child is validated after base.Validate, and its errors are copied in, so
            // HasErrors covers both sets of rules.
            _precalcValuesViewModel.Validate();
            if (_precalcValuesViewModel.HasErrors)
            {
                Errors.AddRange(_precalcValuesViewModel.Errors.ToArray());
            }
        }

        /// <summary>
        /// Validate runs again on each OK, so errors fixed since the last attempt no longer block
        /// the commit.
        /// </summary>
        private void CommitChanges(object parameter)
        {
            Validate();
            if (!HasErrors)
            {
                _precalcValuesViewModel.CommitChanges();
                Close(true);
            }
        }
        #endregion

    }
}
