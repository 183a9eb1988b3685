using System.Linq;
using System.Windows.Input;

using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// This class is the ViewModel for the EditDesignGroup dialog box.
    /// </summary>
    public class EditDesignGroupViewModel : BaseViewModel<ReportDefinition>
    {
        private ICommand _okCommand;
        private string _windowTitle;
        private string _helpContext;
        private bool _isTableGroup;
        private DesignGrouping _grouping;
        private GroupingAssistantViewModel _groupingAssistantViewModel;

        /// <summary>
        /// Gets the title for the dialog box.
        /// </summary>
        public string WindowTitle
        {
            get
            {
                return _windowTitle;
            }
        }

        /// <summary>
        /// Gets the collection of grouping expressions.
        /// </summary>
        public System.Collections.Generic.ICollection<DesignGroupExpression> GroupExpressions
        {
            get
            {
                return _grouping.GroupExpressions;
            }
        }

        /// <summary>
        /// Returns the updated grouping that was created as a result of this dialog.
        /// </summary>
        public DesignGrouping Grouping
        {
            get
            {
                return _grouping;
            }
        }

        /// <summary>
        /// Gets the grouping assistant view model associated with this dialog.
        /// </summary>
        public GroupingAssistantViewModel GroupingAssistantViewModel
        {
            get
            {
                return _groupingAssistantViewModel;
            }
        }

        /// <summary>
        /// Gets the help context associated with this dialog.
        /// </summary>
        public string HelpContext
        {
            get
            {
                return _helpContext;
            }
        }

        /// <summary>
        /// Gets the Ok command associated with this dialog.
        /// </summary>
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

        /// <summary>
        /// This function instantiates a new EditDesignGroup ViewModel.
        /// </summary>
        /// <param name="designGrouping">The source Grouping specification (if Is-Cloned = false) or the Grouping which it clones.</param>
        /// <param name="isTableGroup">True if this grouping is for a table.</param>
        /// <param name="isCloned">True if DesignGrouping is an actual instance already created (avoids cloning); False if DesignGrouping is actually the source for the Clone.</param>
        public EditDesignGroupViewModel(DesignGrouping designGrouping, bool isTableGroup = false, bool isCloned = false)
            : this(designGrouping, isTableGroup, isCloned, true)
        {
        }

        /// <summary>
        /// This function instantiates a new EditDesignGroup ViewModel.
        /// </summary>
        /// <param name="designGrouping">The source Grouping specification (if Is-Cloned = false) or the Grouping which it clones.</param>
        /// <param name="isTableGroup">True if this grouping is for a table.</param>
        /// <param name="isCloned">True if DesignGrouping is an actual instance already created (avoids cloning); False if DesignGrouping is actually the source for the Clone.</param>
        /// <param name="isExpressionRequired">True if an expression is required.</param>
        public EditDesignGroupViewModel(DesignGrouping designGrouping, bool isTableGroup, bool isCloned, bool isExpressionRequired)
            : base(designGrouping.GetDesignReport().ReportEntity, EditMode.Edit)
        {
            // The list-group title and help topic are defaults, used when no data region ancestor
            // is found or the region is of another type.
            _isTableGroup = isTableGroup;
            _helpContext = "EditListGroup";
            string titleResourceName = "WindowTitle_EditListGroup";
            bool showFiltersTab = true;
            bool showSortingTab = true;

            DesignDataRegion dataRegion;
            if (designGrouping.TryFindAncestor(out dataRegion))
            {
                if (dataRegion is DesignTable)
                {
                    // When isCloned is true, the grouping is a fresh instance being created, so
                    // this is titled "Create"; when false, an existing grouping is edited through
                    // a clone.
                    if (isCloned)
                    {
                        titleResourceName = "WindowTitle_CreateTableGroup";
                        _helpContext = "CreateTableGroup";
                    }
                    else
                    {
                        titleResourceName = "WindowTitle_EditTableGroup";
                        _helpContext = "EditTableGroup";
                    }
                }
                else if (dataRegion is DesignList)
                {
                    if (isCloned)
                    {
                        titleResourceName = "WindowTitle_CreateListGroup";
                        _helpContext = "CreateListGroup";
                    }
                    else
                    {
                        titleResourceName = "WindowTitle_EditListGroup";
                        _helpContext = "EditListGroup";
                    }
                }
                else if (dataRegion is DesignMatrix)
                {
                    // Matrix column groups show neither filters nor sorting, while row groups
                    // still allow sorting. Matrix groups use the Edit titles whether the grouping
                    // is new or not.
                    if (designGrouping.DesignParent is DesignDynamicColumns)
                    {
                        titleResourceName = "WindowTitle_EditMatrixColumnGroup";
                        _helpContext = "EditMatrixColumnGroup";
                        showFiltersTab = false;
                        showSortingTab = false;
                    }
                    else
                    {
                        titleResourceName = "WindowTitle_EditMatrixRowGroup";
                        _helpContext = "EditMatrixRowGroup";
                        showFiltersTab = false;
                    }
                }
            }
            _windowTitle = ReportingResourceHelper.GetResourceString(titleResourceName);

            // When not cloned, the dialog edits a copy, so Cancel leaves the original grouping
            // unchanged. Callers read the edited copy back through Grouping.
            if (isCloned)
            {
                _grouping = designGrouping;
            }
            else
            {
                _grouping = designGrouping.Clone() as DesignGrouping;
            }
            // The tab visibility flags must be final before this point, because they are passed
            // into the assistant only once, here.
            _groupingAssistantViewModel = new GroupingAssistantViewModel(_grouping, isExpressionRequired, showFiltersTab, showSortingTab);
        }

        /// <summary>
        /// Perform validation
        /// </summary>
        public override void Validate()
        {
            //
            //Let the GroupingAssistantViewModel validate the group name
            //and filters, and take over its errors.
            //
            Errors.Clear();
            _groupingAssistantViewModel.Validate();
            if (_groupingAssistantViewModel.Errors.Count > 0)
            {
                Errors.AddRange(_groupingAssistantViewModel.Errors.ToArray());
            }
        }

        /// <summary>
        /// Perform the edit operation
        /// </summary>
        private void CommitChanges()
        {
            // Only the name and filters are written back here; other edits made through the
            // assistant must already be applied to _grouping directly.
            _grouping.Name = _groupingAssistantViewModel.GroupName;

            _grouping.UpdateFilters(_groupingAssistantViewModel.FilterExpressions);
        }

        #region Command classes for the UI actions

        /// <summary>
        /// Command for OK button.
        /// </summary>
        internal class OkCmd : BaseCommand<EditDesignGroupViewModel>
        {
            public OkCmd(EditDesignGroupViewModel viewModel)
                : base(viewModel)
            {
            }
            public override void Execute(object parameter)
            {
                //
                //Validate the entered data
                //
                ViewModel.Validate();

                //
                //If there are any validation issues, show near field error info.
                //If there are no validation issues, perform the requested operation
                //and close the dialog.
                //
                if (!ViewModel.HasErrors)
                {
                    ViewModel.CommitChanges();
                    ViewModel.Close(true);
                }
            }
        }
        #endregion    
    }
}
