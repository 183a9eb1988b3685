using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// Provides copy and cut commands that put the selected controls on the clipboard with a mode
    /// marker, and keeps cut controls flagged until the clipboard content is replaced.
    /// </summary>
    public static class CopyCutPasteHelper
    {
        #region Ineropt
        const int WM_DRAWCLIPBOARD = 0x308;
        [DllImport("User32", SetLastError = true, CharSet = CharSet.Auto, ExactSpelling = true)]
        static extern Int32 SetClipboardViewer(IntPtr hWnd);
        const int WM_CHANGECBCHAIN = 0x030D;
        [DllImport("User32", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        private static IntPtr _nextClipboardViewer;
        private static HwndSource _viewerSource;
        #endregion

        
        /// <summary>
        /// Private clipboard format that holds the CopyCutMode, which lets paste tell copied data
        /// from cut data.
        /// </summary>
        private const string CopyCutIndicatorStringFormat = "CopyCutIndicatorStringFormatasdfadfhsj751356";
        private enum CopyCutMode { Copy,Cut};
        private static CopyCutSelectedItemsToClipboardCmd _copySelectedItemsToClipboardCommand=new CopyCutSelectedItemsToClipboardCmd(CopyCutMode.Copy);
        private static CopyCutSelectedItemsToClipboardCmd _cutSelectedItemsToClipboardCommand=new CopyCutSelectedItemsToClipboardCmd(CopyCutMode.Cut);

        /// <summary>
        /// The last data object this helper placed on the clipboard; Clipboard.IsCurrent against it
        /// detects when something else has replaced the contents.
        /// </summary>
        private static DataObject _currentClipboardDataObject;

        #region BeingCut

        public static DependencyProperty BeingCutProperty = DependencyProperty.RegisterAttached("BeingCut", typeof(Boolean), typeof(CopyCutPasteHelper), new PropertyMetadata(false));

        /// <summary>
        /// Determins if the specified dependency object control is actively being cut.
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <returns></returns>
        public static bool GetBeingCut(DependencyObject dependencyObject)
        {            
            return (bool)dependencyObject.GetValue(BeingCutProperty);
        }

        internal static void SetBeingCut(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(BeingCutProperty, value);
        }

        #endregion

        /// <summary>
        /// Determines if the current data object indicates that it was copied
        /// </summary>
        /// <returns></returns>
        public static bool IsCopying()
        { 
            // The stored value is cast directly to CopyCutMode, so data written under this format
            // must be a CopyCutMode.
            return Clipboard.ContainsData(CopyCutIndicatorStringFormat) && (CopyCutMode)Clipboard.GetData(CopyCutIndicatorStringFormat)==CopyCutMode.Copy;
        }

        /// <summary>
        /// Determines if the current data object indicates that it was cut
        /// </summary>
        /// <returns></returns>
        public static bool IsCutting()
        {
            return Clipboard.ContainsData(CopyCutIndicatorStringFormat) && (CopyCutMode)Clipboard.GetData(CopyCutIndicatorStringFormat) == CopyCutMode.Cut;
        }

        private class CopyCutSelectedItemsToClipboardCmd : ICommand
        {
            private CopyCutMode _action;

            internal CopyCutSelectedItemsToClipboardCmd(CopyCutMode action)
            {
                _action = action;
            }

            public virtual void Execute(object parameter)
            {
                // The parameter must be the drag container whose selected controls are being
                // copied or cut; anything else is ignored.
                DependencyObject container = parameter as DependencyObject;
                if (parameter != null && container != null)
                {
                    // clear the any existing data in the clipboard
                    Clipboard.Clear();
                    // Attach clipboard viewer to clipboard change event.
                    CopyCutPasteHelper.AttachViewerClipboard();
                    // Create a data object of the selected controls and store it off
                    // so as to have a reference to check against during a clipboard 
                    // change event indicating the clipboard has changed management.
                    // This is used similarly to the clipboard sequence number
                    _currentClipboardDataObject = MouseHelper.CreateDataObject(container);
                    // Indicate the mode the clipboard data is in
                    _currentClipboardDataObject.SetData(CopyCutIndicatorStringFormat, _action);
                    // Set the current clipboard data
                    Clipboard.SetDataObject(_currentClipboardDataObject);
                    // Mark the selected controls as being cut when cutting
                    CopyCutPasteHelper.IndicateCutting(container);
                }
            }

            bool ICommand.CanExecute(object parameter)
            {
                // CanExecuteChanged is raised on every query, except for queries made while that
                // event is being raised.
                if (CanExecuteChanged != null && !_raisingCanExecuteChanged)
                {
                    _raisingCanExecuteChanged = true;
                    try
                    {
                        CanExecuteChanged(this, new EventArgs());
                    }
                    finally
                    {
                        _raisingCanExecuteChanged = false;
                    }
                }
                DependencyObject container = parameter as DependencyObject;
                return container != null && MouseHelper.GetIsDragContainer(container) && MouseHelper.GetSelectedControls(container) != null && MouseHelper.GetSelectedControls(container).Count > 0;
            }

            public event EventHandler CanExecuteChanged;

            private bool _raisingCanExecuteChanged;
        }

        public static ICommand CopySelectedItemsToClipboardCommand { get { return _copySelectedItemsToClipboardCommand; } }

        public static ICommand CutSelectedItemsToClipboardCommand { get { return _cutSelectedItemsToClipboardCommand; } }                




        #region Copy Cut Paste Clipboard Event Handling and cut indication

        // Called when ever the clipboard contents changes this is needed to see if the clipboard
        // changes and the checking to see if we are in cut mode.
        private static IntPtr MainWindowHookWndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Reacts to the clipboard-viewer draw message, which is sent whenever the clipboard
            // contents change.
            if (msg==WM_DRAWCLIPBOARD)
            {
                 //Clear item cut indications and forget current clipboard object when clipboard changes
                if (_currentClipboardDataObject!=null && !Clipboard.IsCurrent(_currentClipboardDataObject))
                {
                    ClearCuttingIndicators();
                    _currentClipboardDataObject = null;
                }
                if (_nextClipboardViewer != IntPtr.Zero)
                {
                    SendMessage(_nextClipboardViewer, msg, wParam, lParam);
                }
            }
            else if (msg == WM_CHANGECBCHAIN)
            {
                if (wParam == _nextClipboardViewer)
                {
                    _nextClipboardViewer = lParam;
                }
                else if (_nextClipboardViewer != IntPtr.Zero)
                {
                    SendMessage(_nextClipboardViewer, msg, wParam, lParam);
                }
            }
            // Returns zero without setting handled, so the message still reaches the window's
            // normal processing.
            return IntPtr.Zero;
        }

        // attachs to the main window to listen for the clipboard changes
        private static void AttachViewerClipboard()
        {
            if (Application.Current.MainWindow != null)
            {
                // Assumes the main window already has a window handle; before that, source is null
                // and this throws.
                HwndSource source = PresentationSource.FromVisual(Application.Current.MainWindow) as HwndSource;
                if (source != _viewerSource)
                {
                    source.AddHook(MainWindowHookWndProc);
                    _nextClipboardViewer = new IntPtr(SetClipboardViewer(source.Handle));
                    _viewerSource = source;
                }
            }
        }
		
		// remove listening to the main window clipboard
        private static void RemoveViewerClipboard()
        {
            if (Application.Current.MainWindow != null)
            {
                HwndSource source = PresentationSource.FromVisual(Application.Current.MainWindow) as HwndSource;
                source.RemoveHook(MainWindowHookWndProc);
            }
        }

        // Sets the Being Cut property of the controls that were just cut
        private static void IndicateCutting(DependencyObject container)
        {
            if (_currentClipboardDataObject != null && CopyCutPasteHelper.IsCutting())
            {
                // Replaces the list of previously cut controls without clearing their flags, so
                // controls from an earlier cut can stay marked.
                _beingCutControls = new List<FrameworkElement>();
                _beingCutControls.AddRange(MouseHelper.GetSelectedControls(container));
                foreach (FrameworkElement element in _beingCutControls)
                {
                    SetBeingCut(element, true);
                } 
            }
        }

        // specific way the ensure that the originally cut controls aren't indicated as cut after a clipboard or cut paste.
        private static void ClearCuttingIndicators()
        {
             if (_beingCutControls != null)
                {
                    foreach (FrameworkElement fe in _beingCutControls)
                    {
                        SetBeingCut(fe, false);
                    }
                }
        }
        private static List<FrameworkElement> _beingCutControls;

        #endregion
    }
}
