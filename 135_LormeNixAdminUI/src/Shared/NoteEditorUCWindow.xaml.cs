/*
 * Hosts the note editor. Unity injects the view model through the ViewModel property, which stores
 * it as the DataContext, and a ChangeDetector is attached to the window once the components are
 * built.
 */
using LormeNix.Common.UI.Utility;
using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Shared
{
    /// <summary>
    /// Interaction logic for NoteEditorUCWindow.xaml
    /// </summary>
    public partial class NoteEditorUCWindow : Window
    {
        public NoteEditorUCWindow()
        {
            InitializeComponent();
            new ChangeDetector().Initialize(this);
        }

        [Dependency]
        public NoteEditorUCViewModel ViewModel
        {
            get
            {
                return (NoteEditorUCViewModel)DataContext;
            }
            set
            {
                // Assigning the same instance again is skipped, so the DataContext is not reset to
                // the same object.
                if (value != DataContext)
                    DataContext = value;
            }
        }
    }
}
