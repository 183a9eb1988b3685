/*
 * Previews a file by choosing one of three child viewers from its extension: an XML viewer, a text
 * box for Excel descriptions and plain text, or a frame hosting an HTML page. Setting FilePath
 * drives everything through OnPropertyChanged and LoadFile. For HTML, the frame's first
 * ContentRendered locates the hosted WebBrowser and its ancestors. Later scroll, zoom and hide
 * changes reuse these to clip the native browser window and to apply a CSS zoom. Zoom changes are
 * debounced by a thread-pool timer and marshalled back to the dispatcher, and Unloaded drops the
 * stored references so those callbacks stop acting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ActiproSoftware.Windows.Media;
using System.Windows.Media;
using System.IO;
using System.Windows.Controls.Primitives;
using LormeNix.Reporting.ReportEngine.Core;
using System.Runtime.InteropServices;
using System.Threading;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.Controls
{
    public partial class FileViewerControl : UserControl
    {
        #region Constants
        /// <summary>
        /// Folder name under the user's temp path that the static Cleanup deletes recursively.
        /// </summary>
        private const string TempFolder = "LormeNixFileViewerControlTemp";
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Registered without a default value, so ZoomRate starts at the default of double; its
        /// callback only restarts the zoom timer once a browser has been found.
        /// </summary>
        private static readonly DependencyProperty ZoomRateProperty =
            DependencyProperty.Register("ZoomRate", typeof(double), typeof(FileViewerControl), new PropertyMetadata(OnZoomRateChanged));

        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(FileViewerControl));

        private static readonly DependencyProperty HideHtmlPreviewProperty = DependencyProperty.Register("HideHtmlPreview", typeof(bool),
            typeof(FileViewerControl), new PropertyMetadata(false, OnHideHtmlPreviewChanged));
        #endregion
        #region Fields
        private WebBrowser _browser;
        private ScrollViewer _parentScrollViewer;
        private Grid _parentGrid;
        private Window _parentWindow;

        /// <summary>
        /// Created lazily by RefreshZoomTimer and then reused; it never repeats on its own, and
        /// each Change call arms a single shot.
        /// </summary>
        Timer _updateZoomTimer;
        #endregion


        #region Constructor, Destructor, & Cleanup

        public FileViewerControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the path of the file to preview.
        /// </summary>
        public string FilePath
        {
            get
            {
                return (string)GetValue(FilePathProperty);
            }
            set
            {
                SetValue(FilePathProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the zoom rate for the HTML preview.
        /// </summary>
        public double ZoomRate
        {
            get
            {
                return (double)GetValue(ZoomRateProperty);
            }
            set
            {
                SetValue(ZoomRateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the HTML preview is hidden.
        /// </summary>
        public bool HideHtmlPreview
        {
            get
            {
                return (bool)GetValue(HideHtmlPreviewProperty);
            }
            set
            {
                SetValue(HideHtmlPreviewProperty, value);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads a file into the control.
        /// </summary>
        private void LoadFile(string fileName)
        {
            // A null path returns before any viewer is touched. Extensions are upper-cased, so
            // .xml and .Xml both take the XML branch; anything that is not XML, HTML/HTM or XLSX,
            // including a file with no extension, falls through to the plain text branch.
            if (fileName == null)
                return;

            //Get the extension of the file
            string extension = Path.GetExtension(fileName).ToUpperInvariant();

            //Check whether the extension is .Xml or not 
            if (extension.Equals(".XML"))
            {
                _xmlViewer.XmlFilePath = fileName;
                _xmlViewer.Visibility = Visibility.Visible;

                _csvTextBox.Visibility = Visibility.Hidden;
                _previewFrameBorder.Visibility = Visibility.Hidden;
            }
            //Check whether the extension is .html or not
            else if (extension.Equals(".HTML") || extension.Equals(".HTM"))
            {
                // The whole page is read into memory so its metadata can be stripped before
                // display.
                string content = File.ReadAllText(fileName);

                string cleanedString = StringMultivalueHelper.StripMetadata(content, out List<string> values);

                //Cleanup generated html file
                if (values.Count > 0)
                {
                    // values[0] is removed outright. Each later entry has the form "new|old", and
                    // every occurrence of old in the page is replaced by new.
                    cleanedString = cleanedString.Replace(values[0], string.Empty);

                    for (int i = 1; i < values.Count; i++)
                    {
                        var splitValues = values[i].Split('|');
                        cleanedString = cleanedString.Replace(splitValues[1], splitValues[0]);
                    }

                    // The cleaned page is written to a new file beside the original, named by a
                    // braced GUID, and fileName is rebound so the frame loads that copy; a page
                    // without metadata is shown directly from its own file.
                    var parent = Path.GetDirectoryName(fileName);
                    fileName = parent != null
                        ? Path.Combine(parent, Guid.NewGuid().ToString("B") + ".html")
                        : Guid.NewGuid().ToString("B") + ".html";
                    File.WriteAllText(fileName, cleanedString);
                }

                _previewFrame.Source = new Uri(fileName);
                // The handler detaches itself after its first run, so it fires once per HTML load.
                _previewFrame.ContentRendered += InitialiseHTMLPreviewData;
                _xmlViewer.Visibility = Visibility.Hidden;
                _csvTextBox.Visibility = Visibility.Hidden;
                _previewFrameBorder.Visibility = Visibility.Visible;
            }
            else if (extension.Equals(".XLSX"))
            {
                // Excel files are not rendered; only the text returned by
                // ExcelValet.GetDescription is shown.
                this._csvTextBox.Clear();

                this._csvTextBox.AppendText(ExcelValet.GetDescription(fileName));

                _xmlViewer.Visibility = Visibility.Hidden;
                _csvTextBox.Visibility = Visibility.Visible;
                _previewFrameBorder.Visibility = Visibility.Hidden;
            }
            else //Load CSV/TXT Contents to the TextBox
            {
                // Each line is appended followed by "\n", so the original line endings come out as
                // single newlines in the box.
                string[] lines = System.IO.File.ReadAllLines(fileName);
                this._csvTextBox.Clear();

                //If the file is not empty, then read that file else show the file is empty in Csv.
                if (lines != null)
                {
                    foreach (string line in lines)
                    {
                        this._csvTextBox.AppendText(line + "\n");
                    }
                    // Font name and size are read from the shared ReportViewerSettings instance on
                    // every text load.
                    _csvTextBox.FontFamily = new FontFamily(ReportViewerSettings.Instance.TextFilePreviewFontName);
                    _csvTextBox.FontSize = ReportViewerSettings.Instance.TextFilePreviewFontSize;
                }

                //Files which are not ".Xml" are shown in CSV format
                _xmlViewer.Visibility = Visibility.Hidden;
                _csvTextBox.Visibility = Visibility.Visible;
                _previewFrameBorder.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// Deletes the temp folder and everything in it, and does nothing if the folder does not
        /// exist; being static, it needs no control instance.
        /// </summary>
        public static void Cleanup()
        {
            string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), TempFolder);
            if (System.IO.Directory.Exists(tempPath) == true)
            {
                System.IO.Directory.Delete(tempPath, true);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only FilePath changes reload the preview; ZoomRate and HideHtmlPreview have their
            // own callbacks. Assigning the same path again raises no change, so it does not
            // reload.
            if (e.Property.Equals(FilePathProperty) == true)
            {
                LoadFile(FilePath);
            }
        }
        #endregion

        #region HTML Browser Specific

        /// <summary>
        /// The WebBrowser is a hosted native window that paints over WPF content, so its window
        /// region is cut down to the part lying inside the parent scroll viewer's viewport. Both
        /// rectangles are taken to window coordinates, intersected and mapped back into browser
        /// coordinates. Example: a viewport at window y 100 with height 300 and a browser at y 50
        /// with height 500 intersect from y 100 to 400. In browser space that is y 50 to 350, which
        /// hides the 50 pixels scrolled above the viewport.
        /// </summary>
        private void RefreshBrowserClipRegion()
        {
            //Check Browser is descendant to parentwindow
            if (_parentWindow != null && _browser.IsDescendantOf(_parentWindow))
            {
                // Determine the rectangle containing everything around the browser, usually the preview area
                Rect areaRect = new Rect(0, 0, _parentScrollViewer.ViewportWidth, _parentScrollViewer.ViewportHeight);

                // Convert the coordinates relative to the parent window
                GeneralTransform transformLayout = _parentScrollViewer.TransformToAncestor(_parentWindow);
                areaRect = transformLayout.TransformBounds(areaRect);


                // Determine the rectangle containing the browser
                Rect browserRect = new Rect(0, 0, _browser.RenderSize.Width, _browser.RenderSize.Height);
                transformLayout = _browser.TransformToAncestor(_parentWindow);
                browserRect = transformLayout.TransformBounds(browserRect);

                // Find the visible rectangle, which is the intersection of the area rect (where space is visible) and the browser rect
                Rect intersectRect = Rect.Intersect(areaRect, browserRect);
                // An empty intersection, or HideHtmlPreview being true, yields a zero-size region,
                // which hides the browser window entirely while its page stays loaded.
                if (intersectRect == Rect.Empty || this.HideHtmlPreview == true)
                {
                    // There is no intersection, so clip everything
                    intersectRect = new Rect(0, 0, 0, 0);
                }
                else
                {
                    // transformLayout now holds the browser-to-window transform, so its inverse
                    // brings the visible rectangle back into the browser's own coordinates.
                    intersectRect = transformLayout.Inverse.TransformBounds(intersectRect);
                    if (_parentGrid != null && _parentGrid.LayoutTransform != null)
                    {
                        // The parent grid's layout transform is applied on top of the
                        // browser-space rectangle before it becomes a native region.
                        intersectRect = _parentGrid.LayoutTransform.TransformBounds(intersectRect);
                    }
                }

                // Determine all native coordinates
                IntPtr previousWindowRegion = NativeMethods.CreateRectRgn(0, 0, 0, 0);
                // GetWindowRgn returns 0 when the window had no region; the handle created above
                // is deleted either way.
                int result = NativeMethods.GetWindowRgn(_browser.Handle, previousWindowRegion);
                // Edges are rounded to whole pixels by Convert.ToInt32. After a successful
                // SetWindowRgn the system owns the new region, which is why only the previous one
                // is deleted below.
                IntPtr newWindowRegion = NativeMethods.CreateRectRgn(Convert.ToInt32(intersectRect.Left), Convert.ToInt32(intersectRect.Top),
                    Convert.ToInt32(intersectRect.Right), Convert.ToInt32(intersectRect.Bottom));

                // Set the clip region
                NativeMethods.SetWindowRgn(_browser.Handle, newWindowRegion, true);

                NativeMethods.DeleteObject(previousWindowRegion);
            }
        }

        /// <summary>
        /// Each call pushes the single-shot timer 200 ms into the future, so a burst of zoom
        /// changes results in one UpdateZoom after the last of them.
        /// </summary>
        private void RefreshZoomTimer()
        {
            if (_updateZoomTimer == null)
            {
                _updateZoomTimer = new Timer(new TimerCallback(UpdateZoomAsync), null, Timeout.Infinite, Timeout.Infinite);
            }
            _updateZoomTimer.Change(200, Timeout.Infinite);
        }

        /// <summary>
        /// Does nothing before the browser is found, after Unloaded has cleared it, or while its
        /// document is not an MSHTML document.
        /// </summary>
        private void UpdateZoom()
        {
            if (_browser != null)
            {
                var documentEle = _browser.Document as mshtml.HTMLDocument;

                if (documentEle != null)
                {
                    // The CSS zoom on the body scales the page without reloading it; the value
                    // is formatted with the invariant culture.
                    documentEle.body.style.setAttribute("zoom", this.ZoomRate.ToString(System.Globalization.CultureInfo.InvariantCulture), 1);
                }
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when the content of the preview frame has been rendered.
        /// </summary>
        private void InitialiseHTMLPreviewData(object sender, EventArgs e)
        {
            // Runs on the first render after LoadFile. If the control or the frame is not visible
            // then, nothing is wired, yet the handler is still removed, so clipping and zoom stay
            // inactive until the next load.
            if (IsVisible && _previewFrame.IsVisible)
            {
                _browser = _previewFrame.GetFirstDescendant(typeof(WebBrowser)) as WebBrowser;
                _parentGrid = this.GetAncestor<Grid>();
                _parentScrollViewer = _previewFrame.GetAncestor<ScrollViewer>();
                _parentWindow = _previewFrame.GetAncestor<Window>();

                // Browser, grid and scroll viewer are all required here; the window may still be
                // null, in which case RefreshBrowserClipRegion returns without clipping.
                if (_browser != null && _parentGrid != null && _parentScrollViewer != null)
                {
                    RefreshBrowserClipRegion();
                    RefreshZoomTimer();

                    // Removing before adding keeps a single handler of each kind, even when
                    // several HTML files are loaded in turn.
                    _parentScrollViewer.ScrollChanged -= this.OnParentScrollViewerScrollChanged;
                    _parentScrollViewer.ScrollChanged += this.OnParentScrollViewerScrollChanged;
                    Unloaded -= this.OnUnloaded;
                    Unloaded += this.OnUnloaded;
                }
            }
            _previewFrame.ContentRendered -= InitialiseHTMLPreviewData;
        }

        /// <summary>
        /// Clearing _browser turns the zoom and hide callbacks into no-ops, and detaching the
        /// scroll handler stops the viewer from re-clipping through this control.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_parentScrollViewer != null)
            {
                _parentScrollViewer.ScrollChanged -= this.OnParentScrollViewerScrollChanged;
                _parentScrollViewer = null;
            }

            this._parentGrid = null;
            this._browser = null;
            Unloaded -= this.OnUnloaded;
        }

        private void OnParentScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            RefreshBrowserClipRegion();
        }

        /// <summary>
        /// Timer callbacks run on a thread-pool thread, while the browser document may only be
        /// touched on the UI thread, so the update is queued on the dispatcher.
        /// </summary>
        private void UpdateZoomAsync(object state)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => this.UpdateZoom()));
        }

        /// <summary>
        /// Changes made before the browser exists are not lost: InitialiseHTMLPreviewData starts
        /// the timer itself, and UpdateZoom reads the current ZoomRate when it fires.
        /// </summary>
        private static void OnZoomRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FileViewerControl owner = d as FileViewerControl;
            if (owner != null && owner._browser != null)
            {
                owner.RefreshZoomTimer();
            }
        }

        /// <summary>
        /// Toggling re-runs the clip, which uses an empty region while HideHtmlPreview is true and
        /// the visible viewport area otherwise; before the browser is found it does nothing.
        /// </summary>
        private static void OnHideHtmlPreviewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FileViewerControl owner = d as FileViewerControl;
            if (owner != null && owner._browser != null)
            {
                owner.RefreshBrowserClipRegion();
            }
        }
        #endregion
    }
}
