/*
 * Code-behind for the new standard note window. The container injects a NewStandardNoteViewModel
 * that becomes its DataContext.
 */
using System.Windows;
namespace LormeNix.Common.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for NewStandardNote.xaml
    /// </summary>
    public partial class NewStandardNote : Window
    {
        public NewStandardNote()
        {
            InitializeComponent();
        }

        #region Public Properties

        [Unity.Dependency]
        public NewStandardNoteViewModel ViewModel
        {
            // This is a hard cast, so the getter throws if DataContext holds some other type and
            // returns null when it is unset.
            get => (NewStandardNoteViewModel)DataContext;
            set
            {
                if (!ReferenceEquals(value, DataContext))
                {
                    DataContext = value;
                }
            }
        }

        #endregion
    }
}
