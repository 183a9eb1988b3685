using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;

namespace Daldaren.UI
{
    /// <summary>
    /// Subassembly version of ElevationView
    /// </summary>
    [Serializable]
    public class SubassemblyEditorView : Elevview
    {
        /// <summary>
        /// Default view constructor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="viewRouter"></param>
        public SubassemblyEditorView(MainFrame parent, IViewRouter viewRouter) : 
            base(parent, viewRouter, ViewType.ModelEditor)
        {
            // The constructor initializes components before turning on
            // OverrideDefaultListBehavior.
            InitializeComponent();
            this.OverrideDefaultListBehavior = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // Hide standard elevview, that we are effectively subclassing,
            // background color.  Matches Background color of thumbnail for now.
            this.BackColor = SystemColors.Window;
            this.Name = "SubassemblyEditorView";
            // Initialize the scrollbars.
            this.InitializeScrollBars();
        }

        #endregion Component Designer generated code
        #region protected members
        protected override void DisplayTitlebar()
        {
            // The localized tab text is a format string that takes the entity name as {0}.
            this.Text = string.Format(Strings.Text(Strings.ID.DISPLAYPROPERTIES_SUBASSEMBLYVIEW_TABTEXT), ViewRouter.EntityName);
        }

        /// <summary>
        /// Updates buffer with new information.
        /// </summary>
        /// <returns></returns>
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
        #region properities

        /// <summary>
        /// Reports false, so this view is not treated as the job's file view.
        /// </summary>
        public override bool IsJobFileView => false;

        #endregion

        #region private members
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.ViewRouter.JobAllowedToClose())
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
                SetControlVisibility(true);
            }
        }
        #endregion private members
    }
}
