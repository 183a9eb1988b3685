/*
 * Shows the scheme editor in a modal window that takes its view model through a Unity dependency
 * property, uses it as DataContext and closes with the result the view model requests. The view
 * model adds OK to the shared editor logic, closing with true only after validation passes and
 * otherwise showing the messages, and Cancel, closing with false.
 */
using DevExpress.Mvvm;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.TransferCenter.SharedTypes;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.TransferCenter.Logic.UI
{
    /// <summary>
    /// Dialog for editing a given scheme.
    /// </summary>
    /// <remarks>
    /// This is the code-behind for the edit scheme window.
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public partial class EditSchemeWindow : Window
    {
        /// <summary>
        /// Unity sets this property when the window is built through the container; the view model
        /// lives only as the DataContext, not in a field.
        /// </summary>
        [Unity.Dependency]
        internal EditSchemeWindowViewModel ViewModel
        {
            get
            {
                return DataContext as EditSchemeWindowViewModel;
            }

            set
            {
                // The previous view model is unhooked first so it can no longer close this window.
                EditSchemeWindowViewModel viewModel = ViewModel;

                if (viewModel != null)
                {
                    viewModel.RequestClose -= OnRequestClose;
                }

                DataContext = value;

                if (value != null)
                {
                    value.RequestClose += OnRequestClose;
                }
            }
        }

        public EditSchemeWindow()
        {
            InitializeComponent();
        }

        private void OnRequestClose(object sender, RequestCloseEventArgs args)
        {
            // Closes with the result the view model asked for: true from OK, false from Cancel.
            DialogResult = args.DialogResult;
            Close();
        }
    }

    /// <summary>
    /// This is the view model for the <see cref="EditSchemeWindow"/>
    /// and works in conjunction with the base class to manage the logic
    /// for editing a scheme.
    /// </summary>
    internal sealed class EditSchemeWindowViewModel : EditSchemeControlViewModel
    {
        private readonly Window _view;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;

        public EditSchemeWindowViewModel(Window view, IUIService uiService, Scheme scheme, SchemeFactors schemeFactors, SchemeEditMode editMode)
            : base(uiService)
        {
            // Scheme and factors are both required; EditMode is set before SetSchemeAndFactors
            // runs.
            if (scheme == null)
            {
                throw new ArgumentNullException(nameof(scheme));
            }

            if (schemeFactors == null)
            {
                throw new ArgumentNullException(nameof(schemeFactors));
            }

            _view = view;

            _okCommand = new DelegateCommand(OnOK);
            _cancelCommand = new DelegateCommand(OnCancel);

            EditMode = editMode;
            SetSchemeAndFactors(scheme, schemeFactors);
        }

        public ICommand OKCommand
        {
            get
            {
                return _okCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        private void OnOK()
        {
            List<string> messages;

            // Validation runs with an extra true flag; on failure the window stays open and the
            // joined messages appear in an error box owned by this view.
            if (Validate(out messages, true))
            {
                OnRequestClose(true);
            }
            else
            {
                string alertMessage = string.Join("\n", messages);
                UIService.ShowError(_view, alertMessage, null, OwnerWindowHandle);
            }
        }

        private void OnCancel()
        {
            OnRequestClose(false);
        }
    }
}
