/*
 * Gives a WPF user control three dependency properties so a parent view can bind personnel
 * details, a refresh command and scheduling units into it. The constructor only loads the markup.
 * All values arrive through bindings or setters, and the property wrappers just forward to
 * GetValue and SetValue.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Fusion.Model;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Projects.UI.Shared.PersonnelDetails;

namespace LormeNix.Management.Projects.UI.Shell
{
    /// <summary>
    /// Interaction logic for SchedulingDetailsControl.xaml
    /// </summary>
    public partial class SchedulingDetailsControl : UserControl
    {
        public SchedulingDetailsControl()
        {
            InitializeComponent();
        }
        
        public IEnumerable<PersonnelDetailWrapper> PersonnelDetails
        {
            get => (IEnumerable<PersonnelDetailWrapper>)GetValue(PersonnelDetailsProperty);
            set => SetValue(PersonnelDetailsProperty, value);
        }

        /// <summary>
        /// Registered without metadata, so the value stays null until something sets or binds it.
        /// </summary>
        public static readonly DependencyProperty PersonnelDetailsProperty =
            DependencyProperty.Register(nameof(PersonnelDetails), typeof(IEnumerable<PersonnelDetailWrapper>), typeof(SchedulingDetailsControl));

        public static readonly DependencyProperty RefreshCommandProperty =
            DependencyProperty.Register(nameof(RefreshCommand), typeof(ICommand), typeof(SchedulingDetailsControl));

        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }

        /// <summary>
        /// The default collection is created once at registration, so every control that never sets
        /// this property reads that same instance.
        /// </summary>
        public static readonly DependencyProperty SchedulingUnitsProperty =
            DependencyProperty.Register(nameof(SchedulingUnits), typeof(ObservableCollection<SchedulingUnitModel>),
                typeof(SchedulingDetailsControl),
                new PropertyMetadata(new ObservableCollection<SchedulingUnitModel>()));

        public ObservableCollection<SchedulingUnitModel> SchedulingUnits
        {
            get => (ObservableCollection<SchedulingUnitModel>)GetValue(SchedulingUnitsProperty);
            set => SetValue(SchedulingUnitsProperty, value);
        }

        /// <summary>
        /// A plain getter rather than a dependency property, so it raises no change notification
        /// when ApplicationModel's value changes.
        /// </summary>
        public bool DisplayPersonnelDetails => ApplicationModel.DisplayPersonnelDetails;
    }
}
