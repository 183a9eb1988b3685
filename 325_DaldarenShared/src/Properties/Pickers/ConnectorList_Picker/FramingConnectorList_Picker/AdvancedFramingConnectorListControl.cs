/*
 * A WinForms user control for picking one connector material. A list view fills the top panel, and
 * a bottom panel holds Ok, Cancel and a "Show Out of Stock" check box. The constructor first
 * builds the designer controls, then parents the list view into the top panel and wires the Ok
 * button's custom painting, and then applies the stock filter. Ok and Cancel only set
 * ResultAccepted on the list view; the list view's ResultComplete event is what closes the hosting
 * form. The Ok button's fill colour is kept in _currentOkButtonColor, which the mouse handlers
 * change and the paint handler reads.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Materials;
using Daldaren.Shared.UI;
using Daldaren.SuiteHelpers;

namespace Daldaren.Shared.Properties.Pickers.ConnectorList_Picker.FramingConnectorList_Picker
{
    /// <summary>
    /// The editor fills the list view by assigning MultiContentListViewControl.MultiContentProvider
    /// after this control is constructed.
    /// </summary>
    public class AdvancedFramingConnectorListControl : UserControl
    {
        private MultiContentListViewControl _multiContentListViewControl = new MultiContentListViewControl();
        
        // Button color scheme
        private Color _okButtonNormalColor = Color.FromArgb(0, 120, 215);     // Blue
        private Color _okButtonHoverColor = Color.FromArgb(0, 103, 192);      // Dark Blue
        private Color _okButtonPressedColor = Color.FromArgb(0, 84, 153);     // Darker Blue
        /// <summary>
        /// Color.Empty means no mouse event has set a colour yet, and the paint handler then falls
        /// back to the normal colour.
        /// </summary>
        private Color _currentOkButtonColor = Color.Empty;
        /// <summary>
        /// This flag lets MouseUp return to the hover colour while the pointer is still over the
        /// button, instead of always going back to the normal colour.
        /// </summary>
        private bool _isOkButtonHovered = false;
        
        private System.ComponentModel.IContainer? components;
        private System.Windows.Forms.Button? _okButton;
        private System.Windows.Forms.Button? _cancelButton;
        private System.Windows.Forms.CheckBox? _showOutOfStockCheckBox;
        private System.Windows.Forms.Panel? _multiContentControlPanel;
        private System.Windows.Forms.Panel? _controlsPanel;

        public AdvancedFramingConnectorListControl()
        {
            // This call must come first. The next two calls use _multiContentControlPanel,
            // _okButton and _showOutOfStockCheckBox, and those are only created here; without it
            // they would still be null.
            InitializeComponent();
            InitializeMultiContentListViewControl();
            InitializeFilterCheckBoxes();

            // The result of the MultiContentControl will be handled using the ResultComplete event.
            _okButton.Click += OnOkButtonClicked;
            _cancelButton.Click += OnCancelButtonClicked;
        }
        
        private void InitializeMultiContentListViewControl()
        {
            // Create the list view that displays the connector materials. The OK and Cancel buttons of this control are used
            // instead of the list view's own buttons, and user sorting lets the list be sorted by the selected column header.
            this._multiContentListViewControl = new MultiContentListViewControl();
            this._multiContentListViewControl.ShowOkCancelButtons = false;
            this._multiContentListViewControl.EnableUserSorting = true;
            
            // Anchor the MultiContentListViewControl on all sides so that it expands with the parent.
            this._multiContentListViewControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            
            // Set the parent of the _multiContentControl.
            this._multiContentListViewControl.Parent = _multiContentControlPanel;
            // Setting Dock to Fill replaces the anchor set just above, so the list view follows
            // the panel's size when the form is resized.
            this._multiContentListViewControl.Dock = DockStyle.Fill;
            
            // Set the size of the MultiContentListViewControl. Note that this method sets the Size of the _multiContentControl and the size of the horizontal section render area
            // that shows the secondary content.
            this._multiContentListViewControl.SetMultiViewSize(this._multiContentControlPanel.Size, 0.7f);

            // Subscribe to the ResultComplete event, which closes the parent form once a result is available.
            this._multiContentListViewControl.ResultComplete += this.OnResultComplete;
            
            // Custom OK button painting with rounded corners and a border
            _okButton.Paint += OnOkButtonPaint;
            _okButton.MouseEnter += OnOkButtonMouseEnter;
            _okButton.MouseLeave += OnOkButtonMouseLeave;
            _okButton.MouseDown += OnOkButtonMouseDown;
            _okButton.MouseUp += OnOkButtonMouseUp;
        }
        
        private void OnOkButtonPaint(object? sender, PaintEventArgs e)
        {
            if (!(sender is Button button)) return;
            
            // Until a mouse event fires, the field is still Color.Empty, so the first paint uses
            // the normal blue.
            Color currentColor = _currentOkButtonColor == Color.Empty ? _okButtonNormalColor : _currentOkButtonColor;
            
            using (GraphicsPath path = new GraphicsPath())
            {
                int radius = 4; // Rounded corner radius
                // The rectangle is inset by one pixel so the one-pixel border stays inside the
                // button. For the 75x25 Ok button, the path runs from x 1 to 74 and from y 1 to
                // 24.
                Rectangle rect = new Rectangle(1, 1, button.Width - 2, button.Height - 2);
                
                // Create rounded rectangle
                path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
                // Each arc is drawn inside a radius-by-radius box, so every corner curves over 4
                // pixels. The start angles 180, 270, 0 and 90 trace the top-left, top-right,
                // bottom-right and bottom-left corners in clockwise order.
                path.AddArc(rect.Right - radius, rect.Y, radius, radius, 270, 90);
                path.AddArc(rect.Right - radius, rect.Bottom - radius, radius, radius, 0, 90);
                path.AddArc(rect.X, rect.Bottom - radius, radius, radius, 90, 90);
                path.CloseFigure();
                
                // Clear the button background
                e.Graphics.Clear(button.Parent.BackColor);
                
                // Fill the rounded background
                using (SolidBrush brush = new SolidBrush(currentColor))
                {
                    // Anti-aliasing is turned on before the fill, and it stays on for the border
                    // drawn next.
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.FillPath(brush, path);
                }
                
                // Draw border
                using (Pen pen = new Pen(Color.FromArgb(0, 84, 153), 1))
                {
                    e.Graphics.DrawPath(pen, path);
                }
                
                // Draw text
                Rectangle textRect = new Rectangle(0, 0, button.Width, button.Height);
                // The text is centred on the full button rectangle rather than the inset path. It
                // uses the ForeColor, which InitializeComponent sets to white.
                TextRenderer.DrawText(e.Graphics, button.Text, button.Font, textRect, 
                    button.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
        
        private void OnOkButtonMouseEnter(object? sender, EventArgs e)
        {
            _isOkButtonHovered = true;
            _currentOkButtonColor = _okButtonHoverColor;
            // Invalidate queues a repaint, so OnOkButtonPaint picks up the new colour.
            _okButton.Invalidate();
        }

        private void OnOkButtonMouseLeave(object? sender, EventArgs e)
        {
            _isOkButtonHovered = false;
            _currentOkButtonColor = _okButtonNormalColor;
            _okButton.Invalidate();
        }

        private void OnOkButtonMouseDown(object sender, MouseEventArgs e)
        {
            _currentOkButtonColor = _okButtonPressedColor;
            _okButton.Invalidate();
        }

        private void OnOkButtonMouseUp(object sender, MouseEventArgs e)
        {
            // For example, pressing and releasing with the pointer still inside gives the hover
            // colour. If MouseLeave fired during the press, the flag is false and the button
            // returns to the normal colour.
            _currentOkButtonColor = _isOkButtonHovered ? _okButtonHoverColor : _okButtonNormalColor;
            _okButton.Invalidate();
        }
        
        private void InitializeFilterCheckBoxes()
        {
            // Out of stock materials are shown by default
            this._showOutOfStockCheckBox.Checked = true;
            // The handler is attached after Checked is set, so setting the default does not by
            // itself start a filter pass.
            this._showOutOfStockCheckBox.CheckedChanged += this.OnFilterCheckBoxChecked;

            // Filter material items on first load using the default states of state selection filter checkboxes (when applicable).
            this.FilterMultiContentItemSolutions();
        }

        private void OnFilterCheckBoxChecked(object? sender, EventArgs e)
        {
            this.FilterMultiContentItemSolutions();
        }

                /// <summary>
        /// Will set the "IsHidden" to false of all MultiContentItems, then will use the user's filter selections to mark items as "IsHidden."
        /// </summary>
        private void FilterMultiContentItemSolutions()
        {
            // Start by assuming that all items will be shown in the MultiContentControl.
            foreach (MultiContentItem item in this._multiContentListViewControl.MultiContentItems.OfType<MultiContentItem>())
            {
                // Every item is made visible before the filter runs, so each pass starts fresh.
                // Unchecking and then rechecking the box therefore brings hidden items back. Items
                // that are not MultiContentItem are left as they are.
                item.IsHidden = false;
            }

                      
            // Hide items in the MultiContentItems list based on the filter configuration.
            if (!this._showOutOfStockCheckBox.Checked)
            {
                // Out of stock is the only filter, so while the box is checked every item stays
                // visible.
                this.HideOutOfStockMaterials();
            }

            // Refreshing shows the changed IsHidden flags, and focus returns to the list view
            // after the user clicks the check box.
            this._multiContentListViewControl.RefreshMultiContentDisplay();
            this._multiContentListViewControl.Focus();
        }

        private void HideOutOfStockMaterials()
        {
            foreach (MultiContentItem item in this._multiContentListViewControl.MultiContentItems.OfType<MultiContentItem>())
            {
                // Items that are already hidden are skipped, which avoids a stock lookup for them.
                if (item.IsHidden)
                    continue;

                // An item whose Tag is not an IInventoryMaterial is never hidden by this filter.
                if (item.Tag is IInventoryMaterial material && !this.IsMaterialInStock(material))
                {
                    item.IsHidden = true;
                    // A hidden item is also deselected, so the selection never stays on an item
                    // the user cannot see.
                    item.IsSelected = false;
                }
            }
        }

        private bool IsMaterialInStock(IInventoryMaterial material)
        {
            // A new accessor is built for each item checked, and the stock test itself is handed
            // to Costing.IsMaterialInStock.
            FacilityAccessor facilityAccessor = new FacilityAccessor(Guid.Empty);
            // Check if material is in stock using the Costing class
            return Costing.IsMaterialInStock(material, facilityAccessor, 0.0f);
        }
        #region Properties

        /// <summary>
        /// Gets the <c>MultiContentListViewControl</c> used to display the connector materials.
        /// </summary>
        public MultiContentListViewControl MultiContentListViewControl
        {
            get
            {
                return _multiContentListViewControl;
            }
        }
        #endregion

        #region Methods

        private void OnOkButtonClicked(object? sender, EventArgs e)
        {
            // Only the flag is set here; closing the form happens in OnResultComplete.
            this._multiContentListViewControl.ResultAccepted = true;
        }

        private void OnCancelButtonClicked(object? sender, EventArgs e)
        {
            this._multiContentListViewControl.ResultAccepted = false;
        }

        private void OnResultComplete(object? sender, MultiContentControlResultCompleteArgs args)
        {
            args.IsHandled = true;

            // When the control has no hosting form, there is nothing to close.
            if (this.ParentForm != null)
            {
                IInventoryMaterial? selectedMaterial = this.GetMaterialFromMultiContentItem(args.Item);
                
                // Cancel always closes the form. Any other result closes it only when the item
                // resolves to a material, so Ok with no material item leaves the dialog open.
                if (args.Result == DialogResult.Cancel || selectedMaterial != null)
                {
                    this.ParentForm.DialogResult = args.Result;
                    this.ParentForm.Close();
                }
            }
        }

        private IInventoryMaterial? GetMaterialFromMultiContentItem(IMultiContentItem item)
        {
            IInventoryMaterial? material = null;

            // Only a MultiContentItem carries a Tag here. Any other IMultiContentItem, or null,
            // gives null.
            if (item is MultiContentItem multiContentItem)
            {
                material = multiContentItem.Tag as IInventoryMaterial;                           
            }

            return material;
        }

        #endregion


        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose also disposes the child controls, including the list view parented into
            // the top panel.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._showOutOfStockCheckBox = new System.Windows.Forms.CheckBox();
            this._multiContentControlPanel = new System.Windows.Forms.Panel();
            this._controlsPanel = new System.Windows.Forms.Panel();
            this._controlsPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // _cancelButton
            //
            this._cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this._cancelButton.Location = new System.Drawing.Point(545, 12);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 26);
            this._cancelButton.TabIndex = 1;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            //
            // _okButton
            //
            this._okButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this._okButton.Location = new System.Drawing.Point(635, 12);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 25);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "Ok";
            this._okButton.ForeColor = System.Drawing.Color.White;
            //
            // _showOutOfStockCheckBox
            //
            this._showOutOfStockCheckBox.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._showOutOfStockCheckBox.Location = new System.Drawing.Point(10, 15);
            this._showOutOfStockCheckBox.Name = "_showOutOfStockCheckBox";
            this._showOutOfStockCheckBox.Size = new System.Drawing.Size(165, 20);
            this._showOutOfStockCheckBox.TabIndex = 3;
            this._showOutOfStockCheckBox.Text = "Show Out of Stock";
            this._showOutOfStockCheckBox.UseVisualStyleBackColor = true;
            //
            // _multiContentControlPanel
            //
            this._multiContentControlPanel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this._multiContentControlPanel.BackColor = System.Drawing.SystemColors.Control;
            this._multiContentControlPanel.Location = new System.Drawing.Point(0, 0);
            this._multiContentControlPanel.Name = "_multiContentControlPanel";
            this._multiContentControlPanel.Size = new System.Drawing.Size(720, 360);
            this._multiContentControlPanel.TabIndex = 4;
            //
            // _controlsPanel
            //
            this._controlsPanel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this._controlsPanel.BackColor = System.Drawing.SystemColors.Control;
            this._controlsPanel.Controls.Add(this._okButton);
            this._controlsPanel.Controls.Add(this._cancelButton);
            this._controlsPanel.Controls.Add(this._showOutOfStockCheckBox);
            this._controlsPanel.Location = new System.Drawing.Point(0, 360);
            this._controlsPanel.Name = "_controlsPanel";
            this._controlsPanel.Size = new System.Drawing.Size(720, 50);
            this._controlsPanel.TabIndex = 5;
            //
            // AdvancedFramingConnectorListControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._multiContentControlPanel);
            this.Controls.Add(this._controlsPanel);
            this.MinimumSize = new System.Drawing.Size(192, 192);
            this.Name = "AdvancedFramingConnectorListControl";
            this.Size = new System.Drawing.Size(720, 410);
            this._controlsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion        
    }
}
