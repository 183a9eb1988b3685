/*
 * Hooks a WPF window into the Win32 clipboard viewer chain and raises ClipboardChanged whenever
 * the chain reports a clipboard change. Callers construct it with a window, call SetWindowViewer
 * once that window has an HwndSource, and later call RemoveWindowViewer or Dispose to unhook. The
 * window handle and the next viewer's handle are shared by registration, the message hook and
 * removal. The hook passes both clipboard messages along to the next viewer so the rest of the
 * chain keeps working.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace LormeNix.Reporting.Helper
{
    /// <summary>
    /// Screens windows messages for changes in the Windows clipboard.
    /// </summary>
    public class ClipboardViewer: IDisposable
    {
        /// <summary>
        /// Intializes a new instance of the <see cref="ClipboardViewer"/> class.
        /// </summary>
        /// <param name="windowViewer">The window associated with the clipboard operations.</param>        
        public ClipboardViewer(Window windowViewer)
        {
            _isDisposed = false;
            _windowViewer = windowViewer;
        }

        /// <summary>
        /// Sets up the window to listen for clipboard changes.
        /// </summary>
        public void SetWindowViewer()
        {
            if (_windowViewer != null)
            {
                // If the window has no HwndSource yet, nothing is registered and _windowIntoChain
                // stays false, so Dispose will not try to unhook.
                var source = PresentationSource.FromVisual(_windowViewer) as HwndSource;
                if (source != null)
                {
                    _designerWindowHandle = source.Handle;                            // Pick up handle to designer window.
                    // SetClipboardViewer returns the viewer that was previously at the top of the
                    // chain; it is kept so that later messages can be forwarded to it.
                    _nextViewerHandle = NativeMethods.SetClipboardViewer(_designerWindowHandle);   // Insert designer window at top of clipboard message chain.
                    source.AddHook(ManageWindowMessages);                                     // Register for notification about windows messages.
                    _windowIntoChain = true;
                }
            }
        }

        /// <summary>
        /// Removes the window from the clipboard viewer chain.
        /// </summary>
        public void RemoveWindowViewer()
        {
            // Passing the saved next handle lets the chain link around this window, so later
            // viewers stay reachable after it leaves.
            NativeMethods.ChangeClipboardChain(_designerWindowHandle, _nextViewerHandle);
            var source = HwndSource.FromHwnd(_designerWindowHandle);
            source?.RemoveHook(ManageWindowMessages);                                     // Stop notification about windows messages.
            _windowIntoChain = false;
        }

        public event EventHandler ClipboardChanged;

        #region  Windows messages

        private IntPtr ManageWindowMessages(IntPtr windowHandle, int message,
                                        IntPtr firstParameter, IntPtr secondParameter, ref bool messageHandled)
        {
            uint actualMessage = (uint) message;
            switch (actualMessage)
            {
                case NativeMethods.WmDrawClipBoard:
                    OnWindowsMessageClipboardChanged();

                    // A zero next handle means this window is last in the chain, so there is no
                    // one to forward to.
                    if (_nextViewerHandle != IntPtr.Zero)
                    {
                        NativeMethods.SendMessage(_nextViewerHandle, actualMessage, firstParameter, secondParameter);
                    }
                    break;

                case NativeMethods.WmChangeCBChain:

                    if (_nextViewerHandle != IntPtr.Zero)
                    {
                        IntPtr windowRemoved = firstParameter;
                        IntPtr newNextWindow = secondParameter;
                        // When the removed window is this one's successor, its own successor is
                        // adopted instead of forwarding; otherwise the message travels on until
                        // the window just before the removed one receives it.
                        if (windowRemoved == _nextViewerHandle)
                            _nextViewerHandle = newNextWindow;
                        else
                            NativeMethods.SendMessage(_nextViewerHandle, actualMessage, firstParameter, secondParameter);
                    }
                    break;
            }

            // messageHandled is left false, so WPF still processes these messages after this hook.
            return IntPtr.Zero;
        }

        private void OnWindowsMessageClipboardChanged()
        {
            ClipboardChanged?.Invoke(this, new EventArgs());
        }
        #endregion
    
        #region IDisposable Members

        private bool _isDisposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
            // A second Dispose call does nothing, because _isDisposed is already true.
            if (isDisposing && !_isDisposed)
            {
                // RemoveWindowViewer is called only if SetWindowViewer actually joined the chain.
                if (_windowIntoChain)
                    RemoveWindowViewer();
                _nextViewerHandle = IntPtr.Zero;
                _designerWindowHandle = IntPtr.Zero;
                _isDisposed = true;
            }
        }
        #endregion

        private bool _windowIntoChain;
        private Window _windowViewer;
        private IntPtr _nextViewerHandle = IntPtr.Zero;
        private IntPtr _designerWindowHandle = IntPtr.Zero;
    }
}
