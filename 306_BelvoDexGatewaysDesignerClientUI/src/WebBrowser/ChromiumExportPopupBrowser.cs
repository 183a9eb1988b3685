/*
 * Builds a browser for a popup window requested by a page. ExportOnBeforePopupData supplies the
 * opener, target address and window geometry. Create makes a hidden owned form with a container
 * control, then points the popup's window info at that container so CEF embeds the popup there.
 */
using CefSharp;
using CefSharp.WinForms;
using BelvoDex.Gateways.Designer.Client.UI.Handlers.Download;
using System;
using System.Windows.Forms;

namespace BelvoDex.Gateways.Designer.Client.UI.WebBrowser
{
    internal class ChromiumExportPopupBrowser
    {
        private readonly ExportOnBeforePopupData _lifeSpanOnBeforePopData;

        public ChromiumExportPopupBrowser(ExportOnBeforePopupData lifeSpanOnBeforePopData)
        {
            _lifeSpanOnBeforePopData = lifeSpanOnBeforePopData;
        }

        public ChromiumWebBrowser Create(bool showPopup = false)
        {
            var browserControl = _lifeSpanOnBeforePopData.BrowserControl;
            var targetUrl = _lifeSpanOnBeforePopData.TargetUrl;
            var targetFrameName = _lifeSpanOnBeforePopData.TargetFrameName;
            var windowInfo = _lifeSpanOnBeforePopData.WindowInfo;

            var chromiumWebBrowser = (ChromiumWebBrowser)browserControl;
            var windowX = windowInfo.X;
            var windowY = windowInfo.Y;
            // int.MinValue means no size was given, so a request with width and height unset gets
            // a 600 by 800 window.
            var windowWidth = windowInfo.Width == int.MinValue ? 600 : windowInfo.Width;
            var windowHeight = windowInfo.Height == int.MinValue ? 800 : windowInfo.Height;

            // Invoke runs the block on the opener's UI thread and waits for it, so the reassigned
            // browser variable is the one returned.
            chromiumWebBrowser.Invoke(new Action(() =>
            {
                var form = chromiumWebBrowser.FindForm();
              

                chromiumWebBrowser = new ChromiumWebBrowser(targetUrl)
                {
                    LifeSpanHandler = _lifeSpanOnBeforePopData.LifeSpanHandler
                };
                // Downloads from the popup go to a fixed default folder, not the main browser's
                // paths.
                var downloadHandler =
                    new DownloadHandler(DownloadFilePath.Default("C:\\Downloads\\"));
                chromiumWebBrowser.DownloadHandler = downloadHandler;

                var popupForm = new Form
                {
                    Left = windowX,
                    Top = windowY,
                    Width = windowWidth,
                    Height = windowHeight,
                    Text = targetFrameName,
                    Visible = false
                };

                popupForm.CreateControl();
                // Owning the form ties it to the main window's lifetime and stacking order.
                form.AddOwnedForm(popupForm);

                var popupContainerControl = new Control();
                popupContainerControl.Dock = DockStyle.Fill;
                //Creating the handle is the only way Cef can embed into it
                popupContainerControl.CreateControl();
                popupForm.Controls.Add(popupContainerControl);

                if (showPopup == true)
                {
                    popupForm.Show();
                }

                var bounds = popupContainerControl.ClientRectangle;
                // Right and Bottom are passed as the last two values, covering the container's
                // client area.
                windowInfo.SetAsChild(popupContainerControl.Handle, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
            }));
            return chromiumWebBrowser;
        }
    }
}
