namespace LormeNix.Reporting.View.Viewer {
    using LormeNix.Reporting.Helper;

    public partial class PageRenderingErrorWindow : BaseWindow {

        internal PageRenderingErrorWindow _pageRenderingErrorWindow;

        internal System.Windows.Controls.TextBox ErrorEdit;

        internal System.Windows.Controls.Button OkButton;

        public PageRenderingErrorWindow() {
            this.InitializeComponent();

            //  Make window into a modal dialog
            WindowHelper.MakeDialogWindow(this);

            //  Fix up maximum size (MakeDialogWindow doesn't work totally since this is a child window)
            if (this.Owner != null) {
                this.MaxHeight = this.Owner.ActualHeight;
            }
        }
    }
}
