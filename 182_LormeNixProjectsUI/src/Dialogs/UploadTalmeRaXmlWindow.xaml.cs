/*
 * Dialog for choosing a location and a project name, either by picking from a list or by typing.
 * The list is filtered as the user types, and picking a list item copies it into the name box.
 * Changing the location replaces the list with names fetched from the service for that location.
 * OK and Cancel only set DialogResult and close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.TalmeRaAPIAccess;
using static LormeNix.Projects.UI.Services.StructureService;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for UploadTalmeRaXmlWindow.xaml
    /// </summary>
    public partial class UploadTalmeRaXmlWindow : Window
    {
        /// <summary>
        /// The current unfiltered list; it is replaced when a new location's projects load, so
        /// Reset restores that list rather than the one passed in.
        /// </summary>
        private List<string> _projectNames;
        private string _defaultName;
        private List<string> _locationsNames;
        private string _talmeRaServiceLocation;

        public UploadTalmeRaXmlWindow(List<string> locations, string defaultLocation, string defaultName, List<string> projects, string serviceLocation)
        {
            InitializeComponent();
            _locationsNames = locations;
            _defaultName = defaultName;
            _projectNames = projects;
            _talmeRaServiceLocation = serviceLocation;
            SetProjectNameAndListToDefault();
            LocationComboBox.ItemsSource = _locationsNames;
            // Set after the defaults, so a selection-changed event raised here can replace the
            // initial project list.
            LocationComboBox.SelectedItem = defaultLocation;

        }

        private void SetProjectNameAndListToDefault()
        {
            projectNameTextBox.Text = _defaultName;
            listOfProjects.ItemsSource = _projectNames;
        }

        private void ProjectNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(projectNameTextBox.Text))
            {
                listOfProjects.ItemsSource = _projectNames;
                return;
            }
            // Case-insensitive substring filter: typing "oak" keeps "Oak Ridge" and "Blue Oak",
            // and an empty box shows the whole list.
            listOfProjects.ItemsSource = _projectNames.Where(p => p.ToLower().Contains(projectNameTextBox.Text.ToLower()));
        }

        private void ListOfProjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listOfProjects.SelectedItem != null)
            {
                // Changing the text also changes the filter, so the list narrows to names
                // containing the chosen one.
                projectNameTextBox.Text = listOfProjects.SelectedItem.ToString();
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            SetProjectNameAndListToDefault();
            projectNameTextBox.Focus();
            // Selects the whole default name so that typing replaces it.
            projectNameTextBox.SelectionStart = 0;
            projectNameTextBox.SelectionLength = projectNameTextBox.Text.Length;
        }

        private void LocationComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var newProjectsList = HelpGetListOfProjects(LocationComboBox.SelectedItem.ToString(), _talmeRaServiceLocation);
            // A null result leaves the current list in place.
            if (newProjectsList != null)
            {
                _projectNames = newProjectsList;
                listOfProjects.ItemsSource = _projectNames;
            }
        }

        private List<string> HelpGetListOfProjects(string locationName, string serviceLocation)
        {
            List<string> projects = null;
            // Looks up the location by exact name, then takes every project for its organization
            // id and drops projects with no name; service output is discarded through
            // TextWriter.Null.
            var locationId = Requester.ListLocations(serviceLocation, System.IO.TextWriter.Null).First(l => l.Name == locationName);
            if (locationId != null)
            {
                projects = Requester.ListAllProjects(locationId.OrganizationId, serviceLocation, true, System.IO.TextWriter.Null)
                    .Where(p => !string.IsNullOrEmpty(p.Name)).Select(p => p.Name).ToList();
            }
            return projects;
        }
    }
}
