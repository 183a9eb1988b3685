/*
 * A WPF dialog where the user picks contacts and appends their addresses to To and Cc lines held
 * in dependency properties. The constructor stores the contact list and the optional designer,
 * estimator and sales-person contacts, then seeds both lines. AutoAddCommand adds to Cc or To
 * according to _autoAddToCc, which each explicit add overwrites, so automatic adds follow the line
 * last added to. OK sets DialogResult to true and closes, leaving ToLine and CcLine for the
 * caller.
 */
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Input;
using DevExpress.Xpf.Grid;
using LormeNix.Management.Common.UI.DisplayModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Management.Common.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for SearchContactsDialog.xaml
    /// </summary>
    public partial class SearchContactsDialog : Window
    {
        /// <summary>
        /// True sends AutoAddCommand contacts to Cc, false sends them to To.
        /// </summary>
        private bool _autoAddToCc;

        public SearchContactsDialog(IReadOnlyCollection<DisplayEmailContact> emailContacts, string toLine, string ccLine, bool autoAddToCc, DisplayEmailContact designer = null, DisplayEmailContact estimator = null, DisplayEmailContact salesPerson = null)
        {
            this._autoAddToCc = autoAddToCc;
            EmailContacts = emailContacts;
            Designer = designer;
            Estimator = estimator;
            SalesPerson = salesPerson;
            // Null lines become empty so the Trim calls in AddToLine and AddCcLine never see null.
            ToLine = toLine ?? string.Empty;
            CcLine = ccLine ?? string.Empty;
            AddToLineCommand = new DelegateCommand<DisplayEmailContact>(x => AddToLine(x));
            AddCcLineCommand = new DelegateCommand<DisplayEmailContact>(x => AddCcLine(x));
            AutoAddCommand = new DelegateCommand<DisplayEmailContact>(x =>
            {
                if (_autoAddToCc)
                    AddCcLine(x);
                else AddToLine(x);

            });

            // The commands are assigned before InitializeComponent, so the XAML bindings read
            // non-null commands when they are created.
            InitializeComponent();
        }

        #region DPs

        /// <summary>
        /// ToLine
        /// </summary>
        public static readonly DependencyProperty ToLineProperty =
            DependencyProperty.Register("ToLine", typeof(string), typeof(SearchContactsDialog), new PropertyMetadata());


        /// <summary>
        /// ToLine
        /// </summary>
        public string ToLine
        {
            get
            {
                return (string)GetValue(ToLineProperty);
            }
            set
            {
                SetValue(ToLineProperty, value);
            }
        }

        /// <summary>
        /// CcLine
        /// </summary>
        public static readonly DependencyProperty CcLineProperty =
            DependencyProperty.Register("CcLine", typeof(string), typeof(SearchContactsDialog), new PropertyMetadata());


        /// <summary>
        /// CcLine
        /// </summary>
        public string CcLine
        {
            get
            {
                return (string)GetValue(CcLineProperty);
            }
            set
            {
                SetValue(CcLineProperty, value);
            }
        }
        #endregion



        public DisplayEmailContact Designer { get; }
        public DisplayEmailContact Estimator { get; }
        public DisplayEmailContact SalesPerson { get; }

        public IReadOnlyCollection<DisplayEmailContact> EmailContacts { get; }
        public ICommand AddToLineCommand { get; }
        public ICommand AddCcLineCommand { get; }
        public ICommand AutoAddCommand { get; }

        private void AddToLine(DisplayEmailContact emailContact)
        {
            if (!string.IsNullOrEmpty(emailContact?.EmailAddress))
            {
                // Strips whitespace and then trailing ';' or ',' so exactly one "; " separates the
                // new address: "a@x; " becomes "a@x", then "a@x; b@y". Duplicates are not checked.
                var toLine = ToLine.Trim();
                toLine = toLine.TrimEnd(';', ',');
                ToLine = string.IsNullOrEmpty(toLine) ? emailContact.EmailAddress : toLine + "; " + emailContact.EmailAddress;
            }
            // The flag switches to To even when the contact has no address and nothing was added.
            _autoAddToCc = false;
        }

        private void AddCcLine(DisplayEmailContact emailContact)
        {
            if (!string.IsNullOrEmpty(emailContact?.EmailAddress))
            {
                var ccLine = CcLine.Trim();
                ccLine = ccLine.TrimEnd(';', ',');
                CcLine = string.IsNullOrEmpty(ccLine) ? emailContact.EmailAddress : ccLine + "; " + emailContact.EmailAddress;
            }
            // The flag switches to Cc even when nothing was added.
            _autoAddToCc = true;

        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Only this handler sets DialogResult to true.
            DialogResult = true;
            Close();
        }
    }
}
