/*
 * Code-behind for the model import dialog. Unity injects an ImportModelWindowViewModel through the
 * ViewModel property, which serves as the window's data context. The getter uses a direct cast, so
 * it throws if DataContext holds a non-null value of another type.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.ManagementApp.Interfaces;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using Unity;
using LormeNix.Materials.Repositories.ViewModel.ModelWindow;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Materials.Repositories.ViewModel.ModelWIndow;
using LormeNix.Materials.Repositories;
using LormeNix.Common.ManagerBC;
using LormeNix.Materials.Repositories.UI;
using LormeNix.MaterialManagement;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportModelWindow.xaml
    /// </summary>
    public partial class ImportModelWindow : Window
    {
        public ImportModelWindow()
        {
            InitializeComponent();

        }

        [Dependency]
        public ImportModelWindowViewModel ViewModel
        {
            get { return (ImportModelWindowViewModel)DataContext; }
            // The equality check makes assigning the instance already in place a no-op.
            set { if (DataContext != value) DataContext = value; }
        }
    }
}
