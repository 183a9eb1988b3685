/*
 * Holds the state of the bundle filter dialog: a filter text and a match mode, packed into one
 * string as the mode, then '¶', then the text. The constructor splits an incoming packed string
 * into these two parts. OkCommand joins them back into Value before closing the dialog with true.
 * CancelCommand closes without joining, so Value keeps only the bare text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using LormeNix.Reporting.ViewModel.Commands;
using Microsoft.Win32;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Reporting.Panel.OfsDataProvide.View;

namespace LormeNix.Reporting.Panel.OfsDataProvide.ViewModel
{
    public class ConfigureBundleViewModel : BaseViewModel
    {
        public ConfigureBundleViewModel(string initialValue)
        {
            System.Collections.ArrayList tempList = new System.Collections.ArrayList();
            // Example: "M¶abc" splits into two parts, giving text "abc" and mode "M". A string
            // with no '¶' gives one part, which becomes the text while the mode keeps its Contains
            // default. With several '¶' the first part is the mode and the last is the text, and
            // the parts in between are dropped.
            tempList.AddRange(initialValue.Split('¶'));
            _value = tempList[tempList.Count - 1].ToString();
            if (tempList.Count > 1)
                StartsContainsEquals = tempList[0].ToString();
        }

        private ICommand _okCmd = null;
        private ICommand _cancelCmd = null;

        #region Classes

        internal class OkCmd : BaseCommand<ConfigureBundleViewModel>
        {
            #region Constructors
            public OkCmd(ConfigureBundleViewModel viewModel) : base(viewModel) { }
            #endregion
            #region Methods
            public override void Execute(object parameter)
            {
                // An empty filter text keeps the dialog open, so OK has no effect until some text
                // is entered.
                if (ViewModel.Value != string.Empty)
                {
                    // Value now holds the packed form, for example "M¶abc". This is the same shape
                    // the constructor parses when the dialog is opened again.
                    ViewModel.Value = ViewModel.StartsContainsEquals + "¶" + ViewModel.Value;
                    ViewModel.Close(true);
                }
            }
            #endregion
        }        
        internal class CancelCmd : BaseCommand<ConfigureBundleViewModel>
        {
            #region Constructors
            public CancelCmd(ConfigureBundleViewModel viewModel) : base(viewModel) { }
            #endregion
            #region Methods
            public override void Execute(object parameter)
            {
                ViewModel.Close();
            }
            #endregion
        }

        #endregion

        #region Properties
        string _value;
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                }
            }
        }

        /// <summary>
        /// Defaults to the localized Contains text, which stays in place when the initial string
        /// carries no mode part.
        /// </summary>
        string _startsContainsEquals = ReportStrings.Text(ReportStrings.ID.Reports_BundleFilter_Command_Contains);
        public string StartsContainsEquals
        {
            get
            {
                return _startsContainsEquals;
            }
            set
            {
                if (_startsContainsEquals != value)
                {
                    _startsContainsEquals = value;
                }
            }
        }

        public ICommand OkCommand
        {
            get
            {
                if (_okCmd == null)
                {
                    _okCmd =  new ConfigureBundleViewModel.OkCmd(this);
                }
                return _okCmd;
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCmd == null)
                {
                    _cancelCmd = new ConfigureBundleViewModel.CancelCmd(this);
                }
                return _cancelCmd;
            }
        }
        #endregion
    }
}
