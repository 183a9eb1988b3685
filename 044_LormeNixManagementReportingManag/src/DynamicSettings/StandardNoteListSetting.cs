/*
 * Report setting that stores a standard-note selection as a semicolon-separated string of ids.
 * Each operation builds a fresh StandardNoteList from the stored value, so the note catalogue is
 * read again on every call. Editing opens a modal dialog on that list and returns the new string
 * only when the dialog is confirmed.
 */
using System;
using System.Windows;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class StandardNoteListSetting : IDataProviderReportSetting
    {
        /// <summary>
        /// Fixed identity for this setting type, the same for every instance.
        /// </summary>
        private static readonly Guid _id = new Guid("E26FB0E5-C16D-483B-B683-624F2BBA9514");

        public StandardNoteListSetting()
        {
        }
        
        public Guid Id
        {
            get { return _id; }
        }

        public string DisplayName
        {
            get { return ResourceHelper.GetResourceString("DynamicSettings_StandardNoteListSetting"); }
        }

        public string EditSetting(Window ownerWindow, string value)
        {
            var noteList = new StandardNoteList(value);
            var viewModel = new StandardNoteListViewModel(noteList);
            var editWindow = new StandardNoteListWindow
                                {
                                    Owner = ownerWindow,
                                    DataContext = viewModel
                                };
            
            // The dialog changes noteList through the view model, so GetSettings reads the edited
            // selection; a false or null result counts as cancel and returns the original value
            // unchanged.
            var result = editWindow.ShowDialog();
            if (result.GetValueOrDefault(false))
            {
                return noteList.GetSettings();
            }
            else
            {
                return value;
            }
        }

        public string GetDisplayRepresentation(string value)
        {
            var noteList = new StandardNoteList(value);
            return noteList.GetSettingsDisplayRepresentation();
        }

        public object LookUp(string value, object key)
        {
            var noteList = new StandardNoteList(value);
            // The key is passed through, but GetValue ignores it and returns the selected notes'
            // text.
            return noteList.GetValue(key);
        }
    }
}
