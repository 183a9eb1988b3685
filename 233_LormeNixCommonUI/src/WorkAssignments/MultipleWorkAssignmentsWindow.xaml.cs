/*
 * Code-behind for the window that lists several work assignments. It attaches a ChangeDetector
 * after loading the XAML, keeps the injected view model in DataContext, and reports its shell
 * identity through IAssociatedShellView.
 */
#region using

using LormeNix.Common.Resources;
using LormeNix.Common.UI.Utility;
using LormeNix.Foundation.UI.Interfaces;

#endregion

namespace LormeNix.Common.UI.WorkAssignments
{
    public partial class MultipleWorkAssignmentsWindow : IAssociatedShellView
    {
        #region constructor

        public MultipleWorkAssignmentsWindow()
        {
            InitializeComponent();
            new ChangeDetector
            {
            }.Initialize(this, false);
        }

        #endregion

        #region properties

        [Unity.Dependency]
        public MultipleWorkAssignmentsViewModel ViewModel
        {
            get
            {
                return (MultipleWorkAssignmentsViewModel)DataContext;
            }

            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion

        #region IAssociatedShellView implementations

        /// <summary>
        /// This reads through ViewModel, so it fails if DataContext is null or is not a
        /// MultipleWorkAssignmentsViewModel. Use it only after injection.
        /// </summary>
        public global::System.Guid ShellId => this.ViewModel.OwnerShellId;

        public string ShellName => ShellNames.WorkAssignmentShell;

        /// <summary>
        /// This starts as Guid.Empty and changes only when an outside caller sets it. The window
        /// itself never assigns it.
        /// </summary>
        private global::System.Guid _associatedShellId = default(global::System.Guid);
        public global::System.Guid AssociatedShellId { get => _associatedShellId; set => _associatedShellId = value; }

        #endregion
    }
}
