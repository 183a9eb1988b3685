// Stand-in for more of ActiproSoftware.Docking.Wpf, as the dashboard's gadget dock site (part 028)
// uses it: the active window and the window that loses activation, moving to the next or previous
// document, the tabbed MDI containers documents stand in, and tiling or cascading the documents'
// standard MDI bounds over the dock site.
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Docking
{
    public partial class DockingWindow
    {
        /// <summary>The dock site whose ToolWindows or DocumentWindows hold the window.</summary>
        public DockSite DockSite { get; internal set; }

        /// <summary>The dock host the window stands in: its dock site's primary one.</summary>
        public DockHost DockHost => DockSite?.PrimaryDockHost;

        public bool IsActive => DockSite != null && DockSite.ActiveWindow == this;

        /// <summary>Makes the window its dock site's active window and focuses it.</summary>
        public void Activate()
        {
            DockSite?.SetActiveWindow(this);
            Focus();
        }
    }

    public partial class DocumentWindow
    {
        /// <summary>The tabbed container that holds the window, if any.</summary>
        public TabbedMdiContainer ParentContainer { get; private set; }

        /// <summary>Moves the window into the container, out of the one that held it.</summary>
        public void Attach(TabbedMdiContainer container)
        {
            if (ParentContainer == container) return;
            ParentContainer?.Items.Remove(this);
            ParentContainer = container;
            container?.Items.Add(this);
        }
    }

    /// <summary>The tabbed container of documents; its selected tab is the document shown.</summary>
    public class TabbedMdiContainer : AdvancedTabControl
    {
        public DocumentWindow SelectedWindow => SelectedItem as DocumentWindow;
    }

    public partial class DockSite
    {
        public static readonly RoutedEvent WindowDeactivatedEvent =
            EventManager.RegisterRoutedEvent("WindowDeactivated", RoutingStrategy.Bubble, typeof(DockingWindowEventHandler), typeof(DockSite));

        public event DockingWindowEventHandler WindowDeactivated
        {
            add { AddHandler(WindowDeactivatedEvent, value); }
            remove { RemoveHandler(WindowDeactivatedEvent, value); }
        }

        /// <summary>The docking window that was activated last.</summary>
        public DockingWindow ActiveWindow => _activeWindow;

        /// <summary>The dock host of the dock site itself (not of a floating window).</summary>
        public DockHost PrimaryDockHost => DockHost;

        public void ActivateNextDocument() => ActivateDocument(1);

        public void ActivatePreviousDocument() => ActivateDocument(-1);

        private void ActivateDocument(int step)
        {
            int count = DocumentWindows.Count;
            if (count == 0) return;
            int index = DocumentWindows.IndexOf(_activeWindow as DocumentWindow);
            index = index < 0 ? 0 : (index + step + count) % count;
            DocumentWindows[index].Activate();
        }

        /// <summary>Documents one above the other, each the full width of the site.</summary>
        public void TileDocumentsHorizontally()
        {
            int count = DocumentWindows.Count;
            for (int i = 0; i < count; i++)
            {
                double height = ActualHeight / count;
                DocumentWindows[i].StandardMdiBounds = new Rect(0, i * height, ActualWidth, height);
            }
        }

        /// <summary>Documents side by side, each the full height of the site.</summary>
        public void TileDocumentsVertically()
        {
            int count = DocumentWindows.Count;
            for (int i = 0; i < count; i++)
            {
                double width = ActualWidth / count;
                DocumentWindows[i].StandardMdiBounds = new Rect(i * width, 0, width, ActualHeight);
            }
        }

        /// <summary>Documents two thirds of the site each, every one offset from the one before.</summary>
        public void CascadeDocuments()
        {
            const double offset = 24;
            for (int i = 0; i < DocumentWindows.Count; i++)
            {
                DocumentWindows[i].StandardMdiBounds = new Rect(i * offset, i * offset, ActualWidth * 2 / 3, ActualHeight * 2 / 3);
            }
        }

        private void OnDocumentWindowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null) foreach (DocumentWindow window in e.NewItems) window.DockSite = this;
            if (e.OldItems != null) foreach (DocumentWindow window in e.OldItems.OfType<DocumentWindow>().Where(w => w.DockSite == this)) window.DockSite = null;
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Docking.Primitives
{
    /// <summary>The frame of one document shown as a standard MDI window.</summary>
    public class StandardMdiWindowControl : ContentControl
    {
    }
}
