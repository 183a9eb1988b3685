/*
 * Shows a tool window that hosts the WPF double progress bar and runs an AsyncStep's function on a
 * background task while the window is open. The constructor creates the cancellation source,
 * OnLoad builds the hosted control, and OnShown starts the work with a progress reporter and the
 * token, then stores the returned value in the step's Result and closes the form. Progress reports
 * reach the control through UpdateProgress, and the cancel button cancels the token and sets the
 * step's Cancelled flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms.Integration;
using Daldaren.Shared;

namespace Daldaren.UI.Controls
{
    /// <summary>
    /// DoubleProgressBarForm class implements a Windows
    /// Form with a cancel button that can be used to
    /// display progress to the user while performing
    /// a time-consuming operation.
    /// </summary>
    public class DoubleProgressBarForm : System.Windows.Forms.Form
    {
        System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _wpfControlPanel;
        private ElementHost _ctrlHost;
        private DoubleProgressBarControl _progressBarControl;

        private readonly AsyncStep _asyncStep;
        private System.Threading.CancellationTokenSource _tokenSource;

        //////////////////////////////////////////////////////////////////////
        public DoubleProgressBarForm(AsyncStep step)
        {
            _asyncStep = step;
            _tokenSource = new CancellationTokenSource();

            InitializeComponent();

            Text = _asyncStep.CommandTitle;
        }

		//////////////////////////////////////////////////////////////////////
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SuspendLayout();

            _ctrlHost = new ElementHost();
            _ctrlHost.Dock = System.Windows.Forms.DockStyle.Fill;
            _progressBarControl = new DoubleProgressBarControl();
            _progressBarControl.InitializeComponent();
            // When the step disables cancelling, the button is both disabled and collapsed, so it
            // takes no space in the layout.
            _progressBarControl.CancelButton.IsEnabled = !_asyncStep.DisableCancelButton;
            _progressBarControl.CancelButton.Visibility = _progressBarControl.CancelButton.IsEnabled ? Visibility.Visible : Visibility.Collapsed;
            _progressBarControl.CancelButton.Click += CancelButton_Click;
            _ctrlHost.Child = _progressBarControl;
            _wpfControlPanel.Controls.Add(_ctrlHost);
            _ctrlHost.Refresh();

            ResumeLayout(true);
        }

        //////////////////////////////////////////////////////////////////////
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The guard makes a repeated click harmless: the token is cancelled and Cancelled is
            // set only once, while the button is disabled and the aborting text is shown on every
            // click.
            if (!_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
                _asyncStep.Cancelled = true;
            }

            _progressBarControl.CancelButton.IsEnabled = false;
            _progressBarControl.Cancel();
        }

		//////////////////////////////////////////////////////////////////////
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Progress<T> is created on the UI thread inside OnShown, so it captures that thread's
            // context, and UpdateProgress runs there even though the function reports from a pool
            // thread.
            var progress = new Progress<ProgressChangedArgs>(UpdateProgress);
            var args = new AsyncStepArgs
            {
                Progress = progress,
                Token = _tokenSource.Token
            };
            var func = Task.Run(() => _asyncStep.Function(args));
            _asyncStep.Result = await func;

            // The 250 ms wait runs on a pool thread, so the UI thread is not blocked before the
            // form closes.
            await Task.Run(() => { Thread.Sleep(250); });
            Close();
        }

		//////////////////////////////////////////////////////////////////////
        private void UpdateProgress(ProgressChangedArgs progress)
        {
            // Reports that arrive after cancellation are dropped, so they do not overwrite the
            // aborting text set by the control's Cancel.
            if (!_asyncStep.Cancelled)
            {
                _progressBarControl.UpdateProgress(progress.MajorText, progress.MinorText, progress.MajorProgress, progress.MinorProgress);
            }
        }

		//////////////////////////////////////////////////////////////////////
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Windows Designer method.
        /// </summary>
        private void InitializeComponent()
        {
            this._wpfControlPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // wpfControlPanel
            // 
            this._wpfControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._wpfControlPanel.Location = new System.Drawing.Point(0, 0);
            this._wpfControlPanel.Name = "wpfControlPanel";
            this._wpfControlPanel.Size = new System.Drawing.Size(610, 174);
            this._wpfControlPanel.TabIndex = 0;
            // 
            // DoubleProgressBarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(616, 203);
            this.ControlBox = false;
            this.Controls.Add(this._wpfControlPanel);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(616, 203);
            this.Name = "DoubleProgressBarForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "<TITLE>";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
