using System;
using System.Drawing;
using System.Windows.Forms;

namespace Shared.UI.PropertyGrid.OptionManager.PlanDefinition
{
    /// <summary>
    /// Displayed at the bottom of the control.  Message can be the hover text or default set on initialization.
    /// </summary>
    public class MessageBoxControl : UserControl
    {
        #region Constructor
        /// <summary>
        /// Specify the parent so it can resize itself upon a resize event.
        /// </summary>
        public MessageBoxControl(Control parent)
        {
            Initialize();
            Resize += HandleResize;

            // Parent is set before adding to the parent's controls so HandleResize can read
            // Parent.Width when the size is first computed.
            Parent = parent;
            parent.Controls.Add(this);

            // Sizing is run once at once so the panel has its fixed height before any user resize.
            OnResize(EventArgs.Empty);
        }
        #endregion // Constructor

        #region Public Methods

        public void SetPersistentMessage(string header, string message)
        {
            _persistentHeader = header;
            _persistentMessage = message;

            UpdateDisplay();
        }

        public void SetHoverMessage(string header, string message)
        {
            _hoverHeader = header;
            _hoverMessage = message;
            // Hover text takes precedence over the persistent message until ClearHoverMessage is
            // called.
            _displayHoverText = true;

            UpdateDisplay();
        }

        public void ClearHoverMessage()
        {
            _hoverHeader = string.Empty;
            _hoverMessage = string.Empty;
            _displayHoverText = false;

            UpdateDisplay();
        }

        #endregion

        #region Private Methods

        private void UpdateDisplay()
        {
            if (_displayHoverText)
            {
                _headerLabel.Text = _hoverHeader;
                _messageLabel.Text = _hoverMessage;
            }
            else
            {
                _headerLabel.Text = _persistentHeader;
                _messageLabel.Text = _persistentMessage;
            }
        }

        //
        // Note:  This usercontrol should always live at the bottom of the parent and not grow.
        //        Therefore we need to manually resize the elements on a resize event.  Any of the
        //        autosizing settings do not produce the desired results and actually may duplicate
        //        the effort.
        //
        void Initialize()
        {
            SuspendLayout();

            // Message Label
            _messageLabel.Name = "_messageLabel";
            _messageLabel.Dock = DockStyle.Top;
            _messageLabel.AutoEllipsis = true;
            _messageLabel.AutoSize = false;
            _messageLabel.Font = new Font(_messageLabel.Font.FontFamily, _messageLabel.Font.Size * _fontSizeFactor, FontStyle.Regular);
            _messageLabel.Padding = new Padding(_autoSizePadding, 0, 0, 0);
            _messageLabel.Margin = new Padding(0, 0, 0, _autoSizePadding);
            // Both labels dock to the top and the later one is placed above, so the header is
            // added after the message to appear first.
            Controls.Add(_messageLabel);

            // Header Label
            _headerLabel.Name = "_headerLabel";
            _headerLabel.Dock = DockStyle.Top;
            _headerLabel.AutoEllipsis = true;
            _headerLabel.AutoSize = false;
            _headerLabel.Font = new Font(_headerLabel.Font.FontFamily, _headerLabel.Font.Size * _fontSizeFactor, FontStyle.Bold);
            _headerLabel.Padding = new Padding(_autoSizePadding, _autoSizePadding, 0, 0);
            Controls.Add(_headerLabel);

            // MessageBoxControl
            Name = "MessageBoxControl";
            Dock = DockStyle.Bottom;

            BackColor = Color.FromKnownColor(KnownColor.Control);
            AutoScroll = false;

            ResumeLayout(false);
        }

        private void HandleResize(object sender, EventArgs e)
        {
            SuspendLayout();

            // Set the dimensions, with the specified number of display rows.
            int margin = Font.Height + 6;
            int height = _displayedLines * margin;

            // Resize the parent control.
            Size = new Size(Parent.Width, margin + height);

            // Resize the header.
            _headerLabel.Size = new Size(Width, margin);
            _headerLabel.Location = new Point(0, 0);

            // Resize the message.
            _messageLabel.Size = new Size(Width, height);
            _messageLabel.Location = new Point(0, margin);

            ResumeLayout(false);
        }
        #endregion // Private Methods

        #region Private Members

        #region Control Constants
        const int _autoSizePadding = 3;
        const int _displayedLines = 4;
        const float _fontSizeFactor = 1.2f;
        #endregion

        readonly Label _headerLabel = new Label();
        readonly Label _messageLabel = new Label();

        string _persistentHeader = string.Empty;
        string _persistentMessage = string.Empty;

        string _hoverHeader = string.Empty;
        string _hoverMessage = string.Empty;

        bool _displayHoverText = false;

        #endregion
    }
}
