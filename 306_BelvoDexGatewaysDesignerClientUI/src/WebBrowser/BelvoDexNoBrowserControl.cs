/*
 * Fallback control used when the Chromium browser subprocess cannot be found or fails to load. It
 * shows the given message in a label and ignores all navigation, scripting and history calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.UI.WebBrowser
{
    public sealed class BelvoDexNoBrowserControl : BelvoDexBrowserControl
    {
        private readonly string _browserNotInstalledMessage;

        public BelvoDexNoBrowserControl(IBelvoDexWebEventHandler browserEventHandler, string browserNotInstalledMessage)
            : base(browserEventHandler)
        {
            _browserNotInstalledMessage = browserNotInstalledMessage;
        }

        public override void InitializeComponent()
        {
            var installPamirChromiumBrowserLabel = new Label();
            SuspendLayout();

            installPamirChromiumBrowserLabel.Dock = DockStyle.Fill;
            installPamirChromiumBrowserLabel.AutoSize = true;
            installPamirChromiumBrowserLabel.Location = new Point(3, 0);
            installPamirChromiumBrowserLabel.Name = "installPamirChromiumBrowserLabel";
            installPamirChromiumBrowserLabel.Size = new Size(35, 13);
            installPamirChromiumBrowserLabel.TabIndex = 0;
            installPamirChromiumBrowserLabel.Text = _browserNotInstalledMessage;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(installPamirChromiumBrowserLabel);
            Size = new Size(361, 226);
            ResumeLayout(false);
            PerformLayout();
        }

        public override void Navigate(Uri uri){ }
        public override void InvokeScript(string methodName, params string[] args) { }
        /// <summary>
        /// Reports a fixed address to the event handler so the host still gets a content-loaded
        /// notification. Because Navigate does nothing here, this runs only when called directly.
        /// </summary>
        public override void InitialiseWebView() => _browserEventHandler.DomContentLoaded(new Uri("https://LormenixPamirNoBrowser.example"));
        public override bool CanGoBack => false;
        public override void GoBack() { }
        public override bool CanGoForward => false;
        public override void GoForward() { }
        public override void RefreshPageWhenLanguageChanged() { }
        public override void RefreshPage() { }
        public override void GoHome() { }
        public override void ShowDevTools() { }
        public override void SignOut() { }
    }
}
