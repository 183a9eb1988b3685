/*
 * Backs a simple text-entry dialog. The window title and field label are fixed at construction,
 * and InputText starts with the given text. OkCommand closes the dialog with true and
 * CancelCommand with false, so the caller can tell whether to use InputText.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
namespace LormeNix.Reporting.Panel.OfsDataProvide.ViewModel
{
    internal class TextInputViewModel : BaseViewModel
    {
        private ICommand okCmd = null;
        private ICommand cancelCmd = null;

        #region Classes

        internal class OkCmd : BaseCommand<TextInputViewModel>
        {
            #region Constructors
            public OkCmd(TextInputViewModel viewModel) : base(viewModel) { }
            #endregion
            #region Methods
            public override void Execute(object parameter)
            {
                ViewModel.Close(true);
            }
            #endregion
        }
        internal class CancelCmd : BaseCommand<TextInputViewModel>
        {
            #region Constructors
            public CancelCmd(TextInputViewModel viewModel) : base(viewModel) { }
            #endregion
            #region Methods
            public override void Execute(object parameter)
            {
                ViewModel.Close(false);
            }
            #endregion
        }
        #endregion

        #region Properties
        public string InputText { get; set; }
        public string ToolTipInfo { get; }

        readonly string textLabel = string.Empty;
        public string TextLabel
        {
            get
            {
                // A null or empty label reaches the view as an empty string.
                if (string.IsNullOrEmpty(this.textLabel))
                    return String.Empty;
                return this.textLabel;
            }
        }

        readonly string windowLabel = string.Empty;
        public string WindowTitle => this.windowLabel;

        /// <summary>
        /// Created on first read and then reused, so bindings always receive the same command
        /// instance.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (this.okCmd == null)
                {
                    this.okCmd = new TextInputViewModel.OkCmd(this);
                }
                return this.okCmd;
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                if (this.cancelCmd == null)
                {
                    this.cancelCmd = new TextInputViewModel.CancelCmd(this);
                }
                return this.cancelCmd;
            }
        }
        #endregion

        // -------------------------------------------------------------
        public TextInputViewModel(string windowLabel, string textLabel, string initialText)
        {
            this.windowLabel = windowLabel;
            this.textLabel = textLabel;
            // InputText is the only property here with a public setter, so it is the one value the
            // dialog can change.
            this.InputText = initialText;
        }
    }
}
