/*
 * Edits the properties of the report block open in the designer, read through the main view
 * model's DesignReport. The name is kept in a field until OK. Size and category changes are
 * written to the block while the dialog is open, and a chosen image is set on the block as soon as
 * its picker is accepted. OnOk validates and, with no errors, commits the name, clears the block's
 * undo/redo history and refreshes the main data summary before closing. Validation checks the
 * name's presence and uniqueness through ReportBlockManagerBC, both sizes through DesignRSize, and
 * non-empty categories. Any failure selects tab 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class NewBlockAssistantViewModel : BaseViewModel<ReportBlock>
    {
        private DesignerMainViewModel _designerMainViewModel;
        private DataSummaryUCViewModel _dataSummaryViewModel;
        private string _name,
                        _blockHeight,
                        _blockWidth,
                        _categories;
        private int _selectedTabIndex;

        /// <summary>
        /// Null only without a main view model. The constructor always sets one, and the members
        /// below use Block without a null check.
        /// </summary>
        public DesignReport Block
        {
            get
            {
                if (_designerMainViewModel != null)
                    return _designerMainViewModel.DesignReport;

                return null;
            }
        }

        public DataSummaryUCViewModel DataSummaryViewModel
        {
            get { return _dataSummaryViewModel; }
        }

        /// <summary>
        /// Fixed limits for binding; Validate does not check lengths.
        /// </summary>
        public int NameMaxLength
        {
            get { return 50; }
        }

        public int DescriptionMaxLength
        {
            get { return 200; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Categories
        {
            get { return _categories; }
            set
            {
                if (_categories != value)
                {
                    _categories = value;
                    OnPropertyChanged("Categories");
                }
            }
        }

        /// <summary>
        /// Gets the Block Height.
        /// </summary>
        public string BlockHeight
        {
            get { return _blockHeight; }
            set
            {
                // Ignored while the block has no BlockHeight. Otherwise the value goes straight to
                // DisplayOriginal, before OK and before validation.
                if (Block.BlockHeight != null && _blockHeight != value)
                {
                    _blockHeight = value;
                    Block.BlockHeight.DisplayOriginal = value;
                    OnPropertyChanged("BlockHeight");
                }
            }
        }

        /// <summary>
        /// Gets the Block Width.
        /// </summary>
        public string BlockWidth
        {
            get { return _blockWidth; }
            set
            {
                // Same rule as BlockHeight: nothing happens while the block has no BlockWidth.
                if (Block.BlockWidth != null && _blockWidth != value)
                {
                    _blockWidth = value;
                    Block.BlockWidth.DisplayOriginal = value;
                    OnPropertyChanged("BlockWidth");
                }
            }
        }

        /// <summary>
        /// Builds a new converter on every read and returns its standard values.
        /// </summary>
        public ICollection BlockTypes
        {
            get
            {
                var converter = new BlockLayoutTypeConverter();
                return converter.GetStandardValues();
            }
        }

        public ICollection TargetRegions
        {
            get
            {
                var converter = new TargetRegionConverter();
                return converter.GetStandardValues();
            }
        }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                if (_selectedTabIndex != value)
                {
                    _selectedTabIndex = value;
                    OnPropertyChanged("SelectedTabIndex");
                }
            }
        }
        public ICommand OkCommand { get; private set; }
        public ICommand SelectImageCommand { get; private set; }
        public ICommand SelectCategoryCommand { get; private set; }

        /// <summary>
        /// Snapshots height, width, category text and name from the block. The summary view model
        /// shows this block with its context menus turned off.
        /// </summary>
        public NewBlockAssistantViewModel(DesignerMainViewModel viewModel)
            : base(viewModel.DesignReport.ReportBlockEntity, EditMode.View)
        {
            _designerMainViewModel = viewModel;
            _blockHeight = Block.BlockHeight.DisplayOriginal;
            _blockWidth = Block.BlockWidth.DisplayOriginal;
            _categories = Block.BlockCategories.DisplayText;

            _name = Block.Name;

            _dataSummaryViewModel = new DataSummaryUCViewModel(viewModel);
            _dataSummaryViewModel.DesignReport = Block;
            _dataSummaryViewModel.ShowContextMenus = false;

            OnPropertyChanged("DataSummaryViewModel");

            OkCommand = new DelegateCommand(OnOk);
            SelectImageCommand = new DelegateCommand(OnSelectImage);
            SelectCategoryCommand = new DelegateCommand(OnSelectCategory);
        }

        #region Command handlers

        private void OnOk(object parameter)
        {
            Validate();
            if (this.Errors.Count < 1)
            {
                CommitChanges();
                Close(true);
            }
        }

        /// <summary>
        /// Opens the shared-image picker owned by the active window, preselects the block's current
        /// image, and assigns the new image only on OK.
        /// </summary>
        private void OnSelectImage(object parameter)
        {
            var window = new SelectSharedImageWindow();
            var vm = new SharedImageViewModel();
            window.Owner = WindowHelper.GetActiveWindow();
            window.DataContext = vm;

            vm.SetInitialSelection(Block.Image);
            if (window.ShowDialog() == true)
            {
                Block.Image = vm.CurrentSharedImage;
            }
        }

        /// <summary>
        /// On OK, the block gets a new collection built from the chosen categories. Categories is
        /// refreshed from it, which is the text Validate checks for emptiness.
        /// </summary>
        private void OnSelectCategory(object parameter)
        {
            var window = new ReportCategoriesWindow();
            var vm = new ReportCategoriesViewModel(Block.BlockCategories, Block.ReportBlockEntity.IsUserDefined);
            window.DataContext = vm;
			if (window.ShowDialog() == true)
			{
			    Block.BlockCategories = new ReportBlockCategoryCollection(vm.BlockCategories);
			    Categories = Block.BlockCategories.DisplayText;
            }
        }

        #endregion // Command handlers

        /// <summary>
        /// The name reaches the block only here. Clearing undo/redo stops earlier designer steps
        /// from being undone across the saved properties, and the main data summary is refreshed
        /// afterwards.
        /// </summary>
        private void CommitChanges()
        {
            Block.Name = _name;
            Block.UndoRedo.Clear();

            _designerMainViewModel.DataSummaryUCViewModel.UpdateItems();
        }

        /// <summary>
        /// Adds one rule when the size is invalid, using the key from IsValidSize or
        /// "DesignRSize_InvalidSize" when that key is blank.
        /// </summary>
        private void ValidateSize(string size, string propertyName, List<BrokenRule> errors)
        {
            string key;
            if (!DesignRSize.IsValidSize(size, out key))
            {
                if (string.IsNullOrWhiteSpace(key))
                    key = "DesignRSize_InvalidSize";
                errors.Add(new BrokenRule(Entity, propertyName, key));
            }
        }

        /// <summary>
        /// Passes true whatever closeResult is.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return base.CanClose(true);
        }

        public override void Close(bool closeResult)
        {
            base.Close(closeResult);
        }

        public override void Validate()
        {
            Errors.Clear();
            base.Validate();

            var brokenRules = new List<BrokenRule>();
            #region Name

            if (string.IsNullOrWhiteSpace(_name))
            {
                brokenRules.Add(new BrokenRule(Entity, "Name", "ReportBlock_Name_Empty"));
            }
            else
            {
                //Check to see if the block name is unique.
				var updateEntity = Entity;
				// The candidate name is written onto the entity taken from Entity before
				// IsNameUnique checks it.
				updateEntity.Name = _name;
                var updateBC = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();
                if (!updateBC.IsNameUnique(updateEntity))
                {
                    brokenRules.Add(new BrokenRule(Entity, "Name", "ReportBlock_Name_NotUnique"));
                }
            }
            #endregion
            ValidateSize(_blockWidth, "BlockWidth", brokenRules);
            ValidateSize(_blockHeight, "BlockHeight", brokenRules);

            if (string.IsNullOrWhiteSpace(_categories))
            {
                brokenRules.Add(new BrokenRule(Entity, "Categories", "ReportBlock_Categories_Empty"));
            }

            // All problems are shown on tab 0.
            if (brokenRules.Count > 0)
            {
                SelectedTabIndex = 0;
                Errors.AddRange(brokenRules.ToArray());
            }
        }
    }
}
