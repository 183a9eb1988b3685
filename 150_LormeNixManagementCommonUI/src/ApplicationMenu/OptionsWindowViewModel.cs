/*
 * Drives the options window: a list of category entries feeds a selector, and choosing a category
 * looks up the IOptionsUC view model registered for it, initializes it with the shell view and
 * exposes it as the displayed control. OptionCategoryWrapper gives each entry a display name, or
 * marks it as a separator with no category. On OK only the currently displayed control's
 * SaveChanges runs before the window is asked to close.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.GridTools;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Common.UI.ModuleView;
using Prism.Commands;

namespace LormeNix.Management.Common.UI.ApplicationMenu
{
    /// <summary>
    /// A wrapper built with no argument is a separator whose Category and Name stay null.
    /// </summary>
    public class OptionCategoryWrapper
    {
        private readonly OptionCategory? _category;
        private readonly string _name;
        private readonly bool _isSeperator;

        public OptionCategoryWrapper()
        {
            _isSeperator = true;
        }

        public OptionCategoryWrapper(OptionCategory optionCategory)
        {
            _category = optionCategory;
            // The display name is read from the Category property, so _category must be assigned
            // first; the enum value is converted through EnumToDisplayConverter for the current
            // culture.
            _name = new EnumToDisplayConverter().Convert(this.Category, typeof(string), typeof(OptionCategory), CultureInfo.CurrentCulture) as string;
            _isSeperator = false;
        }

        public OptionCategory? Category 
        {  
            get { return _category; } 
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsSeparator
        {
            get { return _isSeperator; }
        }
    }

    public class OptionsWindowViewModel : EmptyViewModel
    {
        private IShellView _shellView;
        private OptionCategoryWrapper _selectedOptionCategory;
        private readonly Dictionary<OptionCategory, IOptionsUC> _optionCategoryToViewModelMap; 
        private List<OptionCategoryWrapper> _optionCategories;
        private IOptionsUC _selectedOptionsUserControl;

        public OptionCategoryWrapper SelectedOptionCategory
        {
            get { return _selectedOptionCategory; }
            set
            {
                if(_selectedOptionCategory != value)
                {
                    _selectedOptionCategory = value;
                    OnPropertyChanged("SelectedOptionCategory");
                }
            }
        }

        public IEnumerable<OptionCategoryWrapper> OptionCategories
        {
            get { return _optionCategories; }
        }

        public IOptionsUC SelectedOptionsUserControl
        {
            get { return _selectedOptionsUserControl; }
            private set
            {
                if(_selectedOptionsUserControl != value)
                {
                    _selectedOptionsUserControl = value;
                    OnPropertyChanged("SelectedOptionsUserControl");
                }
            }
        }

        public ICommand OptionCategoryChangedCommand { get; private set; }

        public ICommand OkCommand { get; private set; }

        public OptionsWindowViewModel(GeneralOptionsUCViewModel generalOptionsUCViewModel)
        {
            _optionCategories = new List<OptionCategoryWrapper>();
            _optionCategories.Add(new OptionCategoryWrapper(OptionCategory.General));
            // The separator entry has no category and no registered view model.
            _optionCategories.Add(new OptionCategoryWrapper());

            _optionCategoryToViewModelMap = new Dictionary<OptionCategory, IOptionsUC>();
            _optionCategoryToViewModelMap.Add(OptionCategory.General, generalOptionsUCViewModel);

            OptionCategoryChangedCommand = new DelegateCommand<object>(OnOptionCategoryChanged);
            OkCommand = new DelegateCommand<object>(OnOk);
        }

        public void Initialize(IShellView shellView)
        {
            _shellView = shellView;

            if (OptionCategories.Any())
            {
                // The predicate reads Category.Value, which throws for the separator's null
                // category; this works only because General precedes the separator and
                // FirstOrDefault stops at the first match.
                SelectedOptionCategory = OptionCategories.FirstOrDefault(oc => oc.Category.Value == OptionCategory.General);
                OnOptionCategoryChanged(null);
            }
        }

        private void OnOptionCategoryChanged(object obj)
        {
            // Selecting the separator, or nothing, returns early and leaves the previously shown
            // control in place.
            if (SelectedOptionCategory == null || !SelectedOptionCategory.Category.HasValue)
                return;

            IOptionsUC optionsUC;
            if (_optionCategoryToViewModelMap.TryGetValue(SelectedOptionCategory.Category.Value, out optionsUC))
            {
                SelectedOptionsUserControl = optionsUC;
                // Initialize runs every time the category is chosen, handing the same shell view
                // to the control again.
                SelectedOptionsUserControl.Initialize(_shellView);
            }
            else
            {
                // A category with no registered view model shows no control.
                SelectedOptionsUserControl = null;
            }
        }

        private void OnOk(object obj)
        {
            // Edits made in categories other than the one shown are not saved here.
            if (SelectedOptionsUserControl != null)
                SelectedOptionsUserControl.SaveChanges();

            OnRequestClose();
        }
    }
}
