/*
 * A user control that lists orientation definitions, headed by one blank entry, and exposes the
 * chosen definition's database id through a dependency property. The configuration button opens a
 * modal dialog that is seeded with the definition matching the current id. After the dialog
 * closes, the list is reloaded and the id is set from the dialog's selection on accept, or from
 * the definition it started with otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// Interaction logic for OrientationUC.xaml
    /// </summary>
    public partial class OrientationUC : UserControl
    {
        /// <summary>
        /// Registered under the property name SelectedOrientationDefinitionDbId with a null
        /// default, so XAML binds to that name and not to the field's name.
        /// </summary>
        public static readonly DependencyProperty OrientationDbIdProperty =
            DependencyProperty.Register(nameof(SelectedOrientationDefinitionDbId), typeof(long?),
                typeof(OrientationUC), new PropertyMetadata(null));

        private readonly ObservableCollection<OrientationDefinition> _orientationDefinitions = new ObservableCollection<OrientationDefinition>();
        /// <summary>
        /// Starts as a blank definition, not null, and is unrelated to the id held in the
        /// dependency property.
        /// </summary>
        private OrientationDefinition _selectedOrientationDefinition = new OrientationDefinition();

        public OrientationUC()
        {
            // Filled before InitializeComponent, so the collection already holds items when the
            // XAML it builds binds to it.
            RefreshOrientationDefinitions();
            InitializeComponent();
        }

        public long? SelectedOrientationDefinitionDbId
        {
            get => (long?)GetValue(OrientationDbIdProperty);
            set => SetValue(OrientationDbIdProperty, value);
        }

        public OrientationDefinition SelectedOrientationDefinition
        {
            get => _selectedOrientationDefinition;
            set => _selectedOrientationDefinition = value;
        }

        public ObservableCollection<OrientationDefinition> OrientationDefinitions => _orientationDefinitions;

        private void RefreshOrientationDefinitions()
        {
            // The same collection instance is cleared and refilled rather than replaced, which
            // keeps existing bindings to OrientationDefinitions attached.
            _orientationDefinitions.Clear();
            // The blank definition gives an empty choice at the top of the list.
            _orientationDefinitions.Add(new OrientationDefinition());
            // OfType drops any returned item that is not an OrientationDefinition.
            _orientationDefinitions.AddRange(
                ManagerBCMapper.Instance.GetManagerBC<OrientationManagerBC, OrientationDefinition>()
                               .GetAllItems(null, Guid.Empty, null)
                               .OfType<OrientationDefinition>());
        }

        private void ConfigureOrientations(object sender, RoutedEventArgs e)
        {
            var mView = new ConfigureOrientationsView
            {
                ViewModel = new ConfigureOrientationsViewModel
                {
                    OriginalSelectedOrientationDefinition = SelectedOrientationDefinitionDbId != null
                        ? _orientationDefinitions.FirstOrDefault(x =>
                            x.DatabaseId == SelectedOrientationDefinitionDbId.Value)
                        : null
                }
            };
            // The working selection starts equal to the original, so accepting without changes
            // keeps the same id.
            mView.ViewModel.SelectedOrientationDefinition = mView.ViewModel.OriginalSelectedOrientationDefinition;
            mView.Owner = UIHelper.FindVisualParent<Window>(this);
            bool? result = mView.ShowDialog();

            // Reloads regardless of the dialog result.
            RefreshOrientationDefinitions();
            if (result == true)
            {
                SelectedOrientationDefinitionDbId = mView.ViewModel.SelectedOrientationDefinition?.DatabaseId;
            }
            else
            {
                // If the starting id matched no definition, the original is null, so cancelling
                // sets the id to null; for example, id 7 with no definition 7 in the list becomes
                // null.
                SelectedOrientationDefinitionDbId = mView.ViewModel.OriginalSelectedOrientationDefinition?.DatabaseId;
            }
        }
    }
}
