// Stand-in for DevExpress.Utils.ToolTipController (DevExpress.Utils.v22.1): the tooltips of controls, shown through a Windows Forms tooltip; a control names its text, or a handler gives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public class ToolTipController : Component
    {
        private readonly ToolTip _toolTip = new ToolTip();
        private Control _shownOn;

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container?.Add(this);
        }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        public event EventHandler<ToolTipControllerShowEventArgs> BeforeShow;

        internal void OnBeforeShow(ToolTipControllerShowEventArgs e) => BeforeShow?.Invoke(this, e);

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public bool Active
        {
            get => _toolTip.Active;
            set => _toolTip.Active = value;
        }

        public int AutoPopDelay
        {
            get => _toolTip.AutoPopDelay;
            set => _toolTip.AutoPopDelay = value;
        }

        public DefaultBoolean CloseOnClick { get; set; }

        public bool Rounded
        {
            get => _toolTip.IsBalloon;
            set => _toolTip.IsBalloon = value;
        }

        public ToolTipType ToolTipType { get; set; }

        /// <summary>Shows text (under its title) as the tip of control.</summary>
        public void SetToolTip(Control control, string title, string text)
        {
            _toolTip.ToolTipTitle = title ?? string.Empty;
            _toolTip.SetToolTip(control, text);
        }

        /// <summary>Asks the handlers for the tooltip of a control at a point; null when none gives one.</summary>
        public ToolTipControlInfo GetInfo(Control control, Point controlMousePosition)
        {
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, null, null, controlMousePosition);
            GetActiveObjectInfo?.Invoke(this, args);
            return args.Info;
        }

        public void ShowHint(string toolTip, ToolTipLocation toolTipLocation, Point cursorPosition)
        {
            Form form = Form.ActiveForm;
            if (form == null)
                return;
            _shownOn = form;
            Point client = form.PointToClient(cursorPosition);
            _toolTip.Show(toolTip, form, client);
        }

        public void ShowHint(string toolTip, string title, ToolTipLocation toolTipLocation, Point cursorPosition)
        {
            _toolTip.ToolTipTitle = title ?? string.Empty;
            ShowHint(toolTip, toolTipLocation, cursorPosition);
        }

        public void HideHint()
        {
            if (_shownOn != null)
                _toolTip.Hide(_shownOn);
            _shownOn = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
