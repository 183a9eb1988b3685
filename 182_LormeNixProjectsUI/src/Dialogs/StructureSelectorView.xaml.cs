using System.Windows;
using Unity;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for StructureSelectorView.xaml
    /// </summary>
    public partial class StructureSelectorView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructureSelectorView"/> class.
        /// </summary>
        public StructureSelectorView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Gets or sets the ViewModel.
        /// </summary>
        [Dependency]
        public StructureSelectorViewModel ViewModel
        {
            // Returns null until a view model is set; throws if DataContext holds another type.
            get { return (StructureSelectorViewModel)this.DataContext; }
            set
            {
                // Unity injects this after construction; Structures and the commands bind through
                // DataContext.
                if (value != this.DataContext)
                    this.DataContext = value;
            }
        }
    }
}
