using System;
using System.Drawing;
using System.Windows.Forms;
using LormeNix.TalmeRa.WebIntegration;

namespace Daldaren.UI.Controls
{
    /// <summary>
    /// Shown as the program closes while the TalmeRa uploader still has uploads to do: a marquee
    /// bar with the uploads left, closed by itself once none is left (at once when there are none
    /// or there is no service).
    /// </summary>
    public class BCCUploaderClosingProgressForm : Form
    {
        private readonly IBCCIntegrationService _service;
        private readonly Label _label;
        private readonly Timer _timer;

        public BCCUploaderClosingProgressForm(IBCCIntegrationService service)
        {
            _service = service;
            Text = "Uploading";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 80);

            _label = new Label { Location = new Point(12, 10), Size = new Size(336, 20) };
            ProgressBar bar = new ProgressBar { Location = new Point(12, 40), Size = new Size(336, 20), Style = ProgressBarStyle.Marquee };
            Controls.Add(_label);
            Controls.Add(bar);

            _timer = new Timer { Interval = 250 };
            _timer.Tick += (s, e) => CloseWhenDone();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            CloseWhenDone();
            if (!IsDisposed && Visible)
                _timer.Start();
        }

        private void CloseWhenDone()
        {
            int pending = _service == null ? 0 : _service.PendingUploads;
            if (pending == 0)
            {
                _timer.Stop();
                Close();
                return;
            }
            _label.Text = string.Format("Finishing uploads to TalmeRa: {0} left", pending);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
