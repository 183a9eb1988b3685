using System.Windows;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Asks for the backup file (and, for a copy or restore, the new database) of a backup, lite
    /// backup, restore or copy.
    /// </summary>
    public partial class FilePathWindow : Window
    {
        public FilePathWindow()
        {
            InitializeComponent();
        }

        public FilePathViewModel ViewModel
        {
            get => DataContext as FilePathViewModel;
            set => DataContext = value;
        }
    }
}
