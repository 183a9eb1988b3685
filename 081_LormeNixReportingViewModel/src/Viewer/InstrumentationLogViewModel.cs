using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.Helpers;
using System.Globalization;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// View model class for the instrumentation log dialog.
    /// </summary>
    public class InstrumentationLogViewModel : BaseViewModel
    {
        /// <summary>
        /// Constructor, initializes commands.
        /// </summary>
        public InstrumentationLogViewModel()
        {
            // Descriptors must exist before the commands are built, since HasLogEntries reads
            // their count.
            GenerateDescriptors();

            CopyToClipboardCommand = new DelegateCommand(
                CopyToClipboard,
                HasLogEntries);

            SaveToFileCommand = new DelegateCommand(
                SaveToFile,
                HasLogEntries);

            ClearLogCommand = new DelegateCommand(
                ClearLogEntries);

            FilterOrSortChangedCommand = new DelegateCommand(
                FilterOrSortChanged);
        }

        // Holds all informantion about log entries.
        private List<LogEntryDescriptor> _logEntriesDescriptors;

        // Property accesor.
        public List<LogEntryDescriptor> InstrumentationLogData
        {
            get { return _logEntriesDescriptors; }
        }

        // Contains indexes of log entries from _logEntriesDescriptors to include in copy and save actions.
        private List<int> _includeEntries = null;

        /// <summary>
        /// Generates informaion about log entries from InstrumentationManager.
        /// </summary>
        private void GenerateDescriptors()
        {
            _logEntriesDescriptors = new List<LogEntryDescriptor>();
            int i = 0;
            foreach (InstrumentationManager.LogEntry logEntry in InstrumentationManager.Instance.MessageLog)
            {
                // The running counter records each entry's position in MessageLog, which is how
                // filtered rows map back to the log.
                _logEntriesDescriptors.Add(new LogEntryDescriptor(logEntry, i++));
            }
        }

        /// <summary>
        /// CanExecute method of CopyToClipboard and SaveToFile commands.
        /// </summary>
        /// <param name="parameter">Additional parameter, not used</param>
        /// <returns>true if there are any items to copy or save</returns>
        private bool HasLogEntries(object parameter)
        {
            // Both copy and save are disabled when the log is empty.
            return _logEntriesDescriptors.Count > 0;
        }

        /// <summary>
        /// Execution method of CopyToClipboard command.
        /// </summary>
        /// <param name="parameter">Additional parameter, not used</param>
        private void CopyToClipboard(object parameter)
        {
            DataObject dataObj = new DataObject();
            // Both CSV and Unicode text are placed on the clipboard so the target picks its
            // format; the second argument keeps the data after the application exits.
            dataObj.SetText(InstrumentationManager.Instance.CreateText(_includeEntries, InstrumentationManager.OutputFormat.CSV), TextDataFormat.CommaSeparatedValue);
            dataObj.SetText(InstrumentationManager.Instance.CreateText(_includeEntries, InstrumentationManager.OutputFormat.Text), TextDataFormat.UnicodeText);
            Clipboard.SetDataObject(dataObj, true);
        }

        /// <summary>
        /// Execution method of SaveToFile command.
        /// </summary>
        /// <param name="parameter">Additional parameter, not used</param>
        private void SaveToFile(object parameter)
        {
            InstrumentationManager.Instance.SaveToFile(_includeEntries);
        }

        /// <summary>
        /// Execute method of FilterOrSortChanged command, updates _includeEntries.
        /// </summary>
        /// <param name="parameter">Filtered and sorted items of InstrumentationLog.</param>
        private void FilterOrSortChanged(object parameter)
        {
            // A null parameter resets to the whole log; any other value is expected to be an array
            // of LogEntryDescriptor, otherwise the cast yields null and the loop throws.
            if (parameter != null)
            {
                object[] items = parameter as object[];
                _includeEntries = new List<int>(items.Length);

                foreach (object o in items)
                {
                    LogEntryDescriptor descr = o as LogEntryDescriptor;
                    // Indices follow the view's filtered, sorted order, so copy and save keep that
                    // order.
                    _includeEntries.Add(descr.EntryIndex);
                }
            }
            else
            {
                _includeEntries = null;
            }
        }

        /// <summary>
        /// Execution method of ClearLogEntries command.
        /// </summary>
        /// <param name="parameter">Additional parameter, not used</param>
        private void ClearLogEntries(object parameter)
        {
            InstrumentationManager.Instance.ClearLog();
            // Descriptors are rebuilt from the now empty log and the view notified, so the grid
            // empties and copy and save become disabled.
            GenerateDescriptors();
            OnPropertyChanged("InstrumentationLogData");
        }


        // Properties

        /// <summary>
        /// Command for clearing log.
        /// </summary>
        public ICommand ClearLogCommand { get; private set; }

        /// <summary>
        /// Command for copying filtered and sorted log entries to clipboard.
        /// </summary>
        public ICommand CopyToClipboardCommand { get; private set; }

        /// <summary>
        /// Command for saving filtered and sorted log entries to file.
        /// </summary>
        public ICommand SaveToFileCommand { get; private set; }

        /// <summary>
        /// Command raised when filter or sort changes.
        /// </summary>
        public ICommand FilterOrSortChangedCommand { get; private set; }

        /// <summary>
        /// Holds informaion about one log entry.
        /// </summary>
        public class LogEntryDescriptor
        {
            private string _timeLogged;
            private string _category;
            private string _message;
            private int _processingTime;
            private int _entryIndex;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="logEntry">InstrumentationManager.LogEntry object</param>
            /// <param name="entryIndex">Index of this log entry in InstrumentationManager.MessageLog.</param>
            public LogEntryDescriptor(InstrumentationManager.LogEntry logEntry, int entryIndex)
            {
                // Formatted once to hours, minutes, seconds and hundredths; the date part is
                // dropped.
                _timeLogged = logEntry.TimeLogged.ToString("HH:mm:ss.ff", CultureInfo.CurrentCulture);
                _category = logEntry.Category.ToString();
                _message = logEntry.Message;
                // The processing time is cast to int, so any fractional part is truncated.
                _processingTime = (int)logEntry.ProcessingTime;
                _entryIndex = entryIndex;
            }

            //Properties

            /// <summary>
            /// Gets string representation of timestamp when this log entry is created
            /// </summary>
            public string TimeLogged
            {
                get { return _timeLogged; }
            }

            /// <summary>
            /// Gets string representation of category of this log entry.
            /// </summary>
            public string Category
            {
                get { return _category; }
            }

            /// <summary>
            /// Gets message contained in this log entry.
            /// </summary>
            public string Message
            {
                get { return _message; }
            }

            /// <summary>
            /// Gets the processing time of this log entry.
            /// </summary>
            public int ProcessingTime
            {
                get { return _processingTime; }
            }

            /// <summary>
            /// Gets the index of this log entry in InstrumentationManager.MessageLog.
            /// </summary>
            public int EntryIndex
            {
                get { return _entryIndex; }
            }
        }
    }
}
