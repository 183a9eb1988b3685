using System.Windows;
using System.Windows.Input;

namespace LormeNix.Common.UI.Dialogs
{
    public partial class TaskProgressDialogWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        #region constructors

        public TaskProgressDialogWindow()
        {
            this.InitializeComponent();
        }

        #endregion constructors

        #region protected methods

        /// <summary>
        /// Closing while the task still runs blocks the UI thread until it ends, with a wait cursor
        /// shown. Initialize must have run first or Task is null. A faulted or canceled task's
        /// exception from Wait is caught, so closing goes on, and the finally clears the cursor.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (this.ViewModel.Task.Status == System.Threading.Tasks.TaskStatus.Running)
            {
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    this.ViewModel.Task.Wait();
                }
                catch (System.AggregateException)
                {
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// DataContext must hold this view model type or the getter throws.
        /// </summary>
        public TaskProgressDialogWindowViewModel ViewModel
        {
            get { return (TaskProgressDialogWindowViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }

        #endregion protected methods
    }
}
