using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.UI
{
    /// <summary>
    /// Mainly replicates aspects of Elevview that aren't yet fully componentized for reuse
    /// in another context - this should be setup similar to utilizing the CommandWindow
    /// where we can init a window specific to a component and be fully prepared to handle that
    /// component's views without special checks everywhere.
    /// </summary>
    [Serializable]
    public class SimulatorView : Elevview
    {
        public SimulatorView(MainFrame parent, IViewRouter viewRouter) :
            base(parent, viewRouter, ViewType.SimulatorView)
        {
            InitializeComponent();

            this.OverrideDefaultListBehavior = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            // Hide standard elevview, that we are effectively subclassing,
            // background color.  Matches Background color of thumbnail for now.
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "SimulatorEditorView";
        }

        #region protected members

        protected override void DisplayTitlebar()
        {
            // This is an LCC control so override the default elevation view and use the entityname
            if (this.ViewRouter.CurrentContainer != null && this.ViewRouter.CurrentContainer is IDisplayInSimulator)
            {
                // Only containers implementing IDisplayInSimulator supply a title; for any other
                // container the tab text is left unchanged. ViewTitle is used as a format string
                // with the entity name as argument {0}.
                this.Text = string.Format((this.ViewRouter.CurrentContainer as IDisplayInSimulator).ViewTitle, this.ViewRouter.EntityName);
            }
        }

        protected override bool UpdateBuffer()
        {
            return base.UpdateBuffer();
        }

        /// <summary>
        /// Override draw buffer.
        /// </summary>
        protected override void DrawBuffer(Graphics grfx)
        {
            base.DrawBuffer(grfx);
        }

        #endregion protected members

        #region event handlers

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetStatusBar();
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            SetStatusBar();
        }

        #endregion event handlers

        #region private members

        /// <summary>
        /// Sets the statusbar text
        /// </summary>
        private void SetStatusBar()
        {
            // Status text is refreshed only while the current container implements
            // IDisplayInSimulator; otherwise the status bar keeps whatever it last showed.
            if (this.viewRouter.CurrentContainer != null && this.viewRouter.CurrentContainer is IDisplayInSimulator)
            {
                EntityInfo entityInfo = (this.viewRouter.CurrentContainer as IDisplayInSimulator).GetHighlightInfo();
                if (entityInfo != null)
                {
                    this.mainFrame.CommandUI.StatusBar.SetEntityInfoStrings(entityInfo.Name, string.Empty, string.Empty);
                }
                else
                {
                    this.mainFrame.CommandUI.StatusBar.SetEntityInfoStrings(string.Empty, string.Empty, string.Empty);
                }
            }
        }

        /// <summary>
        /// Not a job-file view, so code keyed on job-file views treats this one differently.
        /// </summary>
        public override bool IsJobFileView => false;

        protected override void OnClosing(CancelEventArgs e)
        {
            if (ViewRouter.JobAllowedToClose())
            {
                base.OnClosing(e);
            }
            else
            {
                e.Cancel = true;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                SetControlVisibility(false);
            }
        }


        #endregion private members
    }
}
