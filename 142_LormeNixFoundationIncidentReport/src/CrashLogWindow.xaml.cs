/*
 * Code-behind for the crash report dialog, bound to a CrashLogWindowViewModel through DataContext.
 * On Send it saves the subscriber setting and then validates the steps-to-reproduce text, the
 * contact email and any CC list. If any check fails, every problem is shown together in one
 * message box and the dialog stays open. Otherwise the CC addresses are appended to the model and
 * DialogResult is set to true, which PromptUser reads to decide whether to send.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Navigation;
using LormeNix.Foundation.IncidentReportClient.Models;
using LormeNix.Foundation.IncidentReportClient.Properties;
using LormeNix.Foundation.Utilities.Email;

namespace LormeNix.Foundation.IncidentReportClient
{
    internal sealed partial class CrashLogWindow : Window
    {
        internal CrashLogWindowViewModel ViewModel
        {
            get
            {
                return (CrashLogWindowViewModel)DataContext;
            }
            set
            {
                DataContext = value;
            }
        }

        internal CrashLogWindow(IntPtr ownerWindowHandle, CrashLogWindowViewModel viewModel)
        {
            // The view model is assigned before InitializeComponent, so the bindings it creates
            // have their source from the start.
            ViewModel = viewModel;
            InitializeComponent();

            // put dialog window into main window's process
            if (ownerWindowHandle != IntPtr.Zero)
            {
                // Setting Owner through the interop helper parents this WPF dialog to a native
                // window handle, and the helper is not used after that; with IntPtr.Zero, no owner
                // is set.
                var windowInteropHelper = new WindowInteropHelper(this)
                {
                    Owner = ownerWindowHandle
                };
            }
        }

        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            var errorMessages = new List<string>();
            var reportData = ViewModel.Model;

            // Persisting happens before validation, so the subscriber choice is saved even when
            // errors keep the dialog open.
            ViewModel.PersistConfiguration();

            // Steps to reproduce are required only when NotifyTechSupport is set.
            if (reportData.NotifyTechSupport && string.IsNullOrWhiteSpace(reportData.StepsToReproduce))
            {
                errorMessages.Add(Properties.Resources.StepsToReproduce_Required);
            }

            // validate the required element
            if (string.IsNullOrEmpty(reportData.ContactEmail))
            {
                errorMessages.Add(Properties.Resources.ContactEmailMissing);
            }
            else if (!EmailHelper.IsValidEmailAddress(reportData.ContactEmail, false))
            {
                errorMessages.Add(string.Format(Properties.Resources.InvalidEmail, reportData.ContactEmail));
            }

            // validate optional element - cc addresses
            string[] validCCEmails;
            if (_notifyOtherContactsCheckbox.IsChecked == true)
            {
                validCCEmails = ViewModel.CCdContacts.Split(new char[] { ';', ',' })
                    .Select(s => s.Trim()).Where(s => !string.IsNullOrEmpty(s)).ToArray();
                errorMessages.AddRange(validCCEmails.Where(s => !EmailHelper.IsValidEmailAddress(s, false)).Select(s => string.Format(Properties.Resources.InvalidEmail, s)));
            }
            else
            {
                validCCEmails = new string[] { };
            }

            if (errorMessages.Any())
            {
                MessageBox.Show(string.Join(Environment.NewLine, errorMessages));
                return;
            }

            // Only addresses that passed validation reach the model, and only once every check has
            // succeeded.
            reportData.CCAddresses.AddRange(validCCEmails);

            // Setting DialogResult on a modal window closes it.
            DialogResult = true;
        }

        private void FilePath_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
