using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Common.UI.ViewModel
{
    /// <summary>
    /// Provies a representation of a context menu item that can be databound to a collection.  Each ContextMenuItemViewModel
    /// also affords itself the capability to be checked, and to keep a submenu of type ContextMenuItemViewModel.
    /// </summary>
    public class ContextMenuViewModel : CommandViewModel, IDisposable
    {
        #region Fields

        private bool _isChecked;
        private bool _isCheckable;
        /// <summary>
        /// Submenu items are owned by this item, and Dispose disposes each of them.
        /// </summary>
        private readonly ObservableCollection<ContextMenuViewModel> _submenuItems = new ObservableCollection<ContextMenuViewModel>();
        private bool _isDisposed;
        private bool _isVisible = true;
        private bool _isEnabled = true;

        #endregion

        #region Constructor

        public ContextMenuViewModel(Enum value, ICommand command, object commandParameter = null, bool isCheckable = false)
            : base(value, command, commandParameter)
        {
            _isCheckable = isCheckable;
        }

        public ContextMenuViewModel(string displayName, ICommand command, object commandParameter = null, bool isCheckable = false)
            : base(displayName, command, commandParameter)
        {
            _isCheckable = isCheckable;
        }

        /// <summary>
        /// This overload has no command and defaults to checkable, while the other constructors
        /// default to not checkable.
        /// </summary>
        public ContextMenuViewModel(string displayName, bool isCheckable = true)
            : base(displayName)
        {
            _isCheckable = isCheckable;
        }

        public ContextMenuViewModel(ICommand command, object commandParameter = null, bool isCheckable = false)
            : base(command, commandParameter)
        {
            _isCheckable = isCheckable;
        }

        #endregion

        #region Properties

        public bool IsChecked
        {
            get { return _isChecked; }
            set { Set(ref _isChecked, value); }
        }

        public bool IsCheckable
        {
            get { return _isCheckable; }
            set { Set(ref _isCheckable, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { Set(ref _isVisible, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { Set(ref _isEnabled, value); }
        }

        public virtual ObservableCollection<ContextMenuViewModel> SubmenuItems
        {
            get { return _submenuItems; }
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Once a disposing call has completed, later calls do nothing. Disposing this item also
        /// disposes every submenu item.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;

            if (disposing)
            {
                foreach (ContextMenuViewModel menuItem in SubmenuItems)
                    menuItem.Dispose();

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Populates the context menu with DataGridContextMenuItem instances that represent
        /// the specified enum type.
        /// </summary>
        /// <typeparam name="TEnum">The type of enum for which to create menu items.</typeparam>
        /// <param name="initialSelection">The optional initial selection.</param>
        /// <param name="command">The command to attach to each menu item.</param>
        public void FillSubmenuItemsWithEnumSelectionList<TEnum>(Enum initialSelection = null, ICommand command = null)
            where TEnum : struct, IConvertible
        {
            // Items are appended, so calling this twice lists every enum value twice.
            IEnumerable<ContextMenuViewModel> viewModels = CreateEnumSelectionList<TEnum>(initialSelection, command);

            foreach (ContextMenuViewModel menuItem in viewModels)
                SubmenuItems.Add(menuItem);
        }

        /// <summary>
        /// Creates a collection of ContextMenuItemViewModel instances that represent the specified enum type.
        /// </summary>
        /// <typeparam name="TEnum">The type of enum to process.</typeparam>
        /// <param name="initialSelection">The optional initial selection.  This value should correspond to one of the same enum type specified by TEnum.</param>
        /// <param name="command">The command to attach to each menu item.</param>
        public IEnumerable<ContextMenuViewModel> CreateEnumSelectionList<TEnum>(Enum initialSelection = null, ICommand command = null)
             where TEnum : struct, IConvertible
        {
            // The generic constraint cannot require an enum, so a non-enum struct is caught here
            // at run time and throws ArgumentException.
            Type enumType = typeof(TEnum);

            if (!enumType.IsEnum)
                throw new ArgumentException("TEnum must be an enumeration.");

            var enumViewModels = new List<ContextMenuViewModel>();

            // Every generated item shares one command. It checks the chosen item, unchecks the
            // rest, and only then forwards the value to the caller's command.
            var delegateCommand = new DelegateCommand<Enum>(selectedValue =>
            {
                 UpdateIsChecked(enumViewModels, selectedValue, command);
            },CanExecute);

            foreach (Enum value in Enum.GetValues(enumType))
            {
                var viewModel = new ContextMenuViewModel(value, delegateCommand, value);
                // A null initial selection leaves every item unchecked.
                viewModel.IsChecked = (initialSelection != null) && value.Equals(initialSelection);
                enumViewModels.Add(viewModel);
            }

            return enumViewModels;
        }
      
        /// <summary>
        /// The enum argument is ignored. All generated items are enabled or disabled together by
        /// this owning item's IsEnabled.
        /// </summary>
        private bool CanExecute(Enum e)
        {
            return _isEnabled;
        }

        private void UpdateIsChecked(IEnumerable<ContextMenuViewModel> enumViewModels, Enum selectedValue, ICommand command)
        {
            // A null selection leaves the check marks as they are and does not run the caller's
            // command.
            if (selectedValue == null)
                return;

            bool selectionChanged = false;

            // Update 'IsChecked' for each ContextMenuItemViewModel as a result of the selection change.
            foreach (ContextMenuViewModel viewModel in enumViewModels)
            {
                bool wasChecked = viewModel.IsChecked;
                // Items are matched on CommandParameter, which CreateEnumSelectionList sets to
                // each item's own enum value.
                viewModel.IsChecked = selectedValue.Equals(viewModel.CommandParameter);

                if (wasChecked != viewModel.IsChecked)
                    selectionChanged = true;
            }

            // The caller's command runs only when some check state changed, so choosing the item
            // that is already checked does nothing.
            if (selectionChanged && command != null)
                command.Execute(selectedValue);
        }
        #endregion
    }
}
