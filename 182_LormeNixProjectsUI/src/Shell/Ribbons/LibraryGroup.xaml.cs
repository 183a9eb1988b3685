/*
 * Code-behind for a ribbon group whose Unity-injected view model becomes its DataContext; the
 * getter uses a safe cast, returning null when the DataContext is another type.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Unity;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    using System.Windows.Controls;

    public partial class LibraryGroup : Group
    {
        public LibraryGroup()
        {
            InitializeComponent();
        }

        [Dependency]
        public LibraryGroupViewModel ViewModel
        {
            get => DataContext as LibraryGroupViewModel;
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
