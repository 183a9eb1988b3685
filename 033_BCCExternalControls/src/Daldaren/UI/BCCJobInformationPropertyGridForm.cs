/*
 * Hosts a supplied property grid control inside a form and sets both up from a grid style.
 * Initialize first anchors the grid and applies the style to it, then takes the form caption from
 * the style and sizes the form to the grid.
 */
using System.Windows.Forms;

using Daldaren.LocalizedStrings;
using LormeNix.UI.Grids;
using LormeNix.Settings;
using LormeNix.DisplayProperties;

namespace Daldaren.UI
{
    internal class BCCJobInformationPropertyGridForm : Form
    {
        private PropertyGridControl _gridControl;

        public PropertyGridControl GridControl
        {
            get
            {
                return _gridControl;
            }
        }

        public BCCJobInformationPropertyGridForm()
        {
        }

        public BCCJobInformationPropertyGridForm(PropertyGridControl gridControl)
        {
            if (_gridControl == null)
            {
                _gridControl = gridControl;
                this.Controls.Add(_gridControl);
            }
        }

        /// <summary>
        /// Returns false, leaving caption and size untouched, when no grid control was supplied, as
        /// with the parameterless constructor.
        /// </summary>
        public bool Initialize(PropertyGridStyleBase gridStyle)
        {
            if (InitializeGrid(gridStyle))
            {
                InitializeForm(gridStyle);
                return true;
            }
            return false;
        }

        private bool InitializeGrid(PropertyGridStyleBase gridStyle)
        {
            if (GridControl != null)
            {
                // Anchoring all four edges makes the grid stretch with the form when it is
                // resized.
                GridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
                GridControl.InitializeForPropertyGridStyleBase(gridStyle);
            }
            return (GridControl != null);
        }

        private void InitializeForm(PropertyGridStyleBase gridStyle)
        {
            this.SuspendLayout();
            
            this.Text = gridStyle.CaptionText;
            // Runs after the style has been applied, so the form fits the grid's resulting size.
            this.ClientSize = new System.Drawing.Size(this.GridControl.Width, this.GridControl.Height);

            this.ResumeLayout(false);
        }
    }
}
