/*
 * Code-behind for the handle-based substitution dialog. The parameterized constructor creates a
 * ManualSubstituteViewModel as the DataContext, and each click handler records a
 * SubstitutionResultsEnum before closing the window. The result is held in the window rather than
 * the view model and defaults to SubstitutionCancelled, so a window closed any other way reports
 * cancellation.
 */
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.API;

namespace LormeNix.Materials.Substitution
{
    /// <summary>
    /// Interaction logic for ManualSubstituteWindow.xaml
    /// </summary>
    public partial class ManualSubstituteWindow : Window
    {
        public SubstitutionResultsEnum Result
        {
            get { return _subsitutionResults; }
        }

        private SubstitutionResultsEnum _subsitutionResults;

        /// <summary>
        /// Returns null when the DataContext is not a ManualSubstituteViewModel, as with the
        /// parameterless constructor.
        /// </summary>
        public ManualSubstituteViewModel ViewModel
        {
            get { return this.DataContext as ManualSubstituteViewModel; }
        }

        /// <summary>
        /// Sets no DataContext, so ViewModel is null for windows created this way.
        /// </summary>
        public ManualSubstituteWindow()
        {
            InitializeComponent();
            _subsitutionResults = SubstitutionResultsEnum.SubstitutionCancelled;
        }

        public ManualSubstituteWindow(ConsiderMaterialHandle givenConsiderMaterial, ConsiderMaterialCollection givenConsiderList,
            string applicationCategoryName, IEnumerable<ConsiderMaterialCollection> considerLists, bool showSkipAndCancelButtons,
            string nullMaterialName, string nullMaterialListName)
        {
            InitializeComponent();
            _subsitutionResults = SubstitutionResultsEnum.SubstitutionCancelled;

            this.DataContext = new ManualSubstituteViewModel(this, givenConsiderMaterial, givenConsiderList, applicationCategoryName, considerLists, showSkipAndCancelButtons, nullMaterialName, nullMaterialListName);
        }
        /// <summary>
        /// Each handler stores the result before Close, so ManualSubstitutePrompt finds it once
        /// ShowDialog returns.
        /// </summary>
        private void OnSkip(object sender, RoutedEventArgs e)
        {
            _subsitutionResults = SubstitutionResultsEnum.SubstitutionSkipped;
            this.Close();
        }

        private void OnSkipAll(object sender, RoutedEventArgs e)
        {
            _subsitutionResults = SubstitutionResultsEnum.SubstitutionSkippedForAll;
            this.Close();
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            _subsitutionResults = SubstitutionResultsEnum.Replace;
            this.Close();
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            _subsitutionResults = SubstitutionResultsEnum.SubstitutionCancelled;
            this.Close();
        }
    }
}
