/*
 * Implements drag and drop between WPF controls through attached properties, with all drag state
 * held in static fields, so only one drag is tracked at a time. Setting IsDragSource or
 * IsDropTarget subscribes the element's preview mouse or drag events. A left press records a
 * DragInfo, and a large enough move with the button held starts a blocking DoDragDrop. While the
 * drag runs, the drop-target handlers and the handlers temporarily attached to the top window move
 * a floating adorner, pick the drag effect and auto-scroll the target. A per-control
 * DropTargetValidator decides acceptance and performs the drop. Releasing the button without
 * dragging applies deferred DataGrid selection instead.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using LormeNix.Foundation.Utilities.UI;
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace LormeNix.Common.UI.DragAndDrop
{
    /// <summary>
    /// Stateless apart from its static fields, so every source and target in the application shares
    /// one current drag, one drag adorner, one target adorner and one scroll timer.
    /// </summary>
    public class DragDropHelper
    {
        /// <summary>
        /// Floating visual of the dragged item; always replaced through the DragAdorner property so
        /// the previous one is detached.
        /// </summary>
        private static DraggedAdorner _dragAdorner;
        /// <summary>
        /// Insertion or highlight marker on the current target item; always replaced through
        /// TargetAdorner so the old one is detached.
        /// </summary>
        private static DropTargetAdorner _targetAdorner;
        /// <summary>
        /// Pointer position relative to the top window at button press, used both for the drag
        /// threshold and as the origin of the adorner offset.
        /// </summary>
        private static Point _initialPosition;
        /// <summary>
        /// Non-null exactly while a press or drag is in progress; cleared on button up, on drop and
        /// after DoDragDrop returns.
        /// </summary>
        private static DragInfo _dragInfo;
        /// <summary>
        /// Custom clipboard format name under which internal drags store their payload; DragEnter
        /// checks for it to tell drags started here from outside drags.
        /// </summary>
        private static string _format = DataFormats.GetDataFormat("DragDropItemsControl").Name;
        /// <summary>
        /// Each tick scrolls one line, so a held edge position scrolls about thirteen lines per
        /// second (1000 / 75).
        /// </summary>
        private static DispatcherTimer _verticalScrollTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(75) };

        /// <summary>
        /// Scroll viewer of the current drop target, set on drag enter only when auto-scrolling is
        /// enabled; null means no auto-scroll is active.
        /// </summary>
        private static ScrollViewer _scrollViewer;
        /// <summary>
        /// Direction of the running auto-scroll: true scrolls up, false scrolls down.
        /// </summary>
        private static bool _isScrollUp;

        private static bool Dragging => _dragInfo != null;
        public static Point InitialPosition => _initialPosition;

        /// <summary>
        /// Payload of the current drag, or null when no DragInfo exists, so callers can test for
        /// data without checking _dragInfo first.
        /// </summary>
        private static object DraggedData
        {
            get
            {
                if (!Dragging)
                {
                    return null;
                }
                else
                {
                    return _dragInfo.Data;
                }
            }
        }
        /// <summary>
        /// Turning this on subscribes press, release and move handlers; turning it off removes the
        /// same three.
        /// </summary>
        public static readonly DependencyProperty IsDragSourceProperty =
            DependencyProperty.RegisterAttached(
            "IsDragSource",
            typeof(bool),
            typeof(DragDropHelper),
            new UIPropertyMetadata(false, IsDragSourceChanged));

        /// <summary>
        /// Turning this on also sets AllowDrop, which WPF requires before the element raises any
        /// drag event.
        /// </summary>
        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached(
            "IsDropTarget",
            typeof(bool),
            typeof(DragDropHelper),
            new UIPropertyMetadata(false, IsDropTargetChanged));

        /// <summary>
        /// Template used by DraggedAdorner to render the payload, read from the source control.
        /// </summary>
        public static readonly DependencyProperty DragDropTemplateProperty =
            DependencyProperty.RegisterAttached("DragDropTemplate", typeof(DataTemplate), typeof(DragDropHelper), new UIPropertyMetadata(null));
        /// <summary>
        /// Per-control hook that may alter the outgoing data object, reject drops, and carry out
        /// the drop on both target and source.
        /// </summary>
        public static readonly DependencyProperty DropTargetValidationProperty =
            DependencyProperty.RegisterAttached("DropTargetValidation", typeof(DropTargetValidator), typeof(DragDropHelper), new UIPropertyMetadata(null));
        /// <summary>
        /// Chooses which marker CreateTargetAdorner draws over the target item; the default None
        /// draws none.
        /// </summary>
        public static readonly DependencyProperty TargetAdornerProperty =
            DependencyProperty.RegisterAttached("TargetAdorner", typeof(DropTargetAdornerType), typeof(DragDropHelper), new UIPropertyMetadata(DropTargetAdornerType.None));
        /// <summary>
        /// When set on the source control, the drag adorner goes into this element's adorner layer
        /// instead of the source's own.
        /// </summary>
        public static readonly DependencyProperty ElementToAdornProperty =
            DependencyProperty.RegisterAttached("ElementToAdorn", typeof(Visual), typeof(DragDropHelper), new UIPropertyMetadata(null));

        /// <summary>
        /// Registered as "AutoScrollingEnabled", matching the Get/Set accessor names XAML resolves,
        /// although the field name carries an "Is" prefix.
        /// </summary>
        public static readonly DependencyProperty IsAutoScrollingEnabledProperty =
            DependencyProperty.RegisterAttached(
            "AutoScrollingEnabled",
            typeof(bool),
            typeof(DragDropHelper),
            new UIPropertyMetadata(false)
            );

        /// <summary>
        /// Runs only when the value actually changes, so a true value subscribes once; the removal
        /// branch detaches the same handlers added here.
        /// </summary>
        private static void IsDragSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Objects that DragDropUtilities cannot resolve to a FrameworkElement are ignored
            // silently.
            FrameworkElement dragSource = DragDropUtilities.GetFrameworkElement(obj);
            if (dragSource != null)
            {
                if (Equals(e.NewValue, true))
                {
                    dragSource.PreviewMouseLeftButtonDown += DragSource_PreviewMouseLeftButtonDown;
                    dragSource.PreviewMouseLeftButtonUp += DragSource_PreviewMouseLeftButtonUp;
                    dragSource.PreviewMouseMove += DragSource_PreviewMouseMove;
                }
                else
                {
                    dragSource.PreviewMouseLeftButtonDown -= DragSource_PreviewMouseLeftButtonDown;
                    dragSource.PreviewMouseLeftButtonUp -= DragSource_PreviewMouseLeftButtonUp;
                    dragSource.PreviewMouseMove -= DragSource_PreviewMouseMove;
                }
            }
        }

        /// <summary>
        /// Mirrors IsDragSourceChanged for the four preview drag events, so enabling and disabling
        /// stay symmetric.
        /// </summary>
        private static void IsDropTargetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement dropTarget = DragDropUtilities.GetFrameworkElement(obj);
            if (dropTarget != null)
            {
                if (Equals(e.NewValue, true))
                {
                    dropTarget.AllowDrop = true;
                    dropTarget.PreviewDrop += DropTarget_PreviewDrop;
                    dropTarget.PreviewDragEnter += DropTarget_PreviewDragEnter;
                    dropTarget.PreviewDragOver += DropTarget_PreviewDragOver;
                    dropTarget.PreviewDragLeave += DropTarget_PreviewDragLeave;
                }
                else
                {
                    dropTarget.AllowDrop = false;
                    dropTarget.PreviewDrop -= DropTarget_PreviewDrop;
                    dropTarget.PreviewDragEnter -= DropTarget_PreviewDragEnter;
                    dropTarget.PreviewDragOver -= DropTarget_PreviewDragOver;
                    dropTarget.PreviewDragLeave -= DropTarget_PreviewDragLeave;
                }
            }
        }

        public static bool GetIsDragSource(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDragSourceProperty);
        }

        public static void SetIsDragSource(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragSourceProperty, value);
        }

        public static bool GetAutoScrollingEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAutoScrollingEnabledProperty);
        }
        public static void SetAutoScrollingEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsAutoScrollingEnabledProperty, value);
        }

        public static bool GetIsDropTarget(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDropTargetProperty, value);
        }

        public static void SetDragDropTemplate(DependencyObject obj, DataTemplate value)
        {
            obj.SetValue(DragDropTemplateProperty, value);
        }

        public static DataTemplate GetDragDropTemplate(DependencyObject obj)
        {
            return (DataTemplate)obj.GetValue(DragDropTemplateProperty);
        }

        public static void SetDropTargetValidation(DependencyObject obj, DropTargetValidator value)
        {
            obj.SetValue(DropTargetValidationProperty, value);
        }

        public static DropTargetValidator GetDropTargetValidation(DependencyObject obj)
        {
            return obj.GetValue(DropTargetValidationProperty) as DropTargetValidator;
        }

        public static void SetTargetAdorner(DependencyObject obj, DropTargetAdornerType value)
        {
            obj.SetValue(TargetAdornerProperty, value);
        }
        public static DropTargetAdornerType GetTargetAdorner(DependencyObject obj)
        {
            return (DropTargetAdornerType)obj.GetValue(TargetAdornerProperty);
        }

        public static void SetElementToAdorn(DependencyObject obj, Visual value)
        {
            obj.SetValue(ElementToAdornProperty, value);
        }
        public static Visual GetElementToAdorn(DependencyObject obj)
        {
            return obj.GetValue(ElementToAdornProperty) as Visual;
        }

        /// <summary>
        /// Every press on a drag source starts a candidate drag; no drag begins until
        /// PreviewMouseMove sees enough movement.
        /// </summary>
        private static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Window window = DetermineTopWindow(e);

            _initialPosition = e.GetPosition(window);
            // DragInfo extracts the source control, item container and data from the press; a
            // later move needs its Data to be non-null.
            _dragInfo = new DragInfo(sender, e);
        }

        /// <summary>
        /// Starts the drag only when there is data, the left button is still down, a top window
        /// exists, the press was not on a scroll bar, and the movement passes the utility's
        /// threshold.
        /// </summary>
        private static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Window window = DetermineTopWindow(e);

            if (DraggedData != null && e.LeftButton == MouseButtonState.Pressed
                                    && window != null && IsValidDragSourceControl(e) && DragDropUtilities.IsMovementBigEnough(InitialPosition, e.GetPosition(window)))
            {
                // Wrapping the payload under the custom format lets DragEnter in this application
                // recognise it as an internal drag.
                DataObject data = new(_format, DraggedData);
                if (_dragInfo.SourceControl != null)
                {
                    DropTargetValidator sourceConstraint = GetDropTargetValidation(_dragInfo.SourceControl);
                    // Lets the source control's validator add formats or change the data object
                    // before it is handed to WPF.
                    sourceConstraint?.ProcessDataObject(data);
                }

                // The window must accept drops for its DragEnter and DragOver handlers to run; the
                // old setting is restored once the drag ends.
                bool tmpAllowDrop = window.AllowDrop;
                window.AllowDrop = true;

                // These window handlers cover areas that are not drop targets, keeping the adorner
                // moving and showing a no-drop cursor there.
                window.DragEnter += TopWindow_DragEnter;
                window.DragOver += TopWindow_DragOver;
                window.DragLeave += TopWindow_DragLeave;

                // DoDragDrop blocks until the drop completes or is cancelled, so every statement
                // after it is cleanup for the finished drag.
                DragDrop.DoDragDrop(sender as DependencyObject, data, DragDropEffects.Copy | DragDropEffects.Move);

                // Setting null detaches the floating adorner whether or not a drop happened.
                DragAdorner = null;

                window.AllowDrop = tmpAllowDrop;

                window.DragEnter -= TopWindow_DragEnter;
                window.DragOver -= TopWindow_DragOver;
                window.DragLeave -= TopWindow_DragLeave;

                // Clearing the drag info ends the drag, so the button-up that follows sees no
                // DragInfo and skips the selection handling.
                _dragInfo = null;
            }
        }

        /// <summary>
        /// TreeListView hit-test visitor that records the element under the point; a plain row is
        /// recorded and testing continues, while a group row is recorded and testing stops.
        /// </summary>
        internal class FindRowElementTreeListViewHitTestVisitor : TreeListViewHitTestVisitorBase
        {
            public FrameworkElement StoredHitElement { get; protected set; }

            void StoreHitElement() => StoredHitElement = HitElement as FrameworkElement;

            public override void VisitRow(int rowHandle) => StoredHitElement = HitElement as FrameworkElement;

            public override void VisitGroupRow(int rowHandle)
            {
                StoreHitElement();
                StopHitTesting();
            }
        }

        /// <summary>
        /// TableView counterpart of the tree-list visitor, with the same rule: rows are recorded
        /// without stopping, and group rows are recorded and stop the test.
        /// </summary>
        internal class FindRowElementTableViewHitTestVisitor : TableViewHitTestVisitorBase
        {
            public FrameworkElement StoredHitElement { get; protected set; }

            void StoreHitElement() => StoredHitElement = HitElement as FrameworkElement;

            public override void VisitRow(int rowHandle) => StoredHitElement = HitElement as FrameworkElement;

            public override void VisitGroupRow(int rowHandle)
            {
                StoreHitElement();
                StopHitTesting();
            }
        }

        /// <summary>
        /// Handles a click that never became a drag; the selection change DragInfo reported as
        /// pending on press is applied here, on release.
        /// </summary>
        private static void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_dragInfo != null && _dragInfo.NeedToHandleSelection)
            {
                Window window = DetermineTopWindow(e);

                _initialPosition = e.GetPosition(window);
                // A fresh DragInfo is built from the release so the row under the pointer now is
                // the one that changes selection.
                DragInfo dragInfo = new(sender, e);

                if (_dragInfo.SourceControl is DataGrid dataGrid && dragInfo.SourceItemContainer != null)
                {
                    // With no Ctrl or Shift held, the clicked row becomes the only selection; with
                    // Ctrl, that row is removed from the selection; Shift alone leaves the
                    // selection as it is.
                    if (!Keyboard.IsKeyDown(Key.LeftCtrl) &&
                        !Keyboard.IsKeyDown(Key.RightCtrl) &&
                        !Keyboard.IsKeyDown(Key.LeftShift) &&
                        !Keyboard.IsKeyDown(Key.RightShift))
                    {
                        dataGrid.UnselectAll();
                        dataGrid.SelectedItem = dragInfo.SourceItemContainer.DataContext;
                    }
                    else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        dataGrid.SelectedItems.Remove(dragInfo.SourceItemContainer.DataContext);
                    }
                }
            }

            // Always cleared, so a press followed by a release never leaves a pending drag for a
            // later mouse move.
            _dragInfo = null;
        }

        /// <summary>
        /// Walks up from the element that raised the event; returns null when it is not inside a
        /// Window, and callers skip adorner work then.
        /// </summary>
        private static Window DetermineTopWindow(RoutedEventArgs e)
        {
            Visual originalSource = e.OriginalSource as Visual;
            return DragDropUtilities.FindAncestor(typeof(Window), originalSource) as Window;
        }

        /// <summary>
        /// A press that starts on a scroll bar, such as dragging its thumb, must scroll rather than
        /// start a drag.
        /// </summary>
        private static bool IsValidDragSourceControl(MouseEventArgs e)
        {
            bool result = true;

            Visual originalSource = e.OriginalSource as Visual;
            if (DragDropUtilities.FindAncestor(typeof(ScrollBar), originalSource) is ScrollBar)
            {
                result = false;
            }

            return result;
        }

        private static void DropTarget_PreviewDragEnter(object sender, DragEventArgs e)
        {
            Window window = DetermineTopWindow(e);

            // Without our format, or with it but no drag begun here (another running instance),
            // the drag came from outside this helper, so drag info is built from the drag event.
            // A file or mail drop then has DraggedData and can still be processed.
            if (!e.Data.GetDataPresent(_format) || _dragInfo == null)
            {
                // Without this, an outside drag would leave _dragInfo null and every later handler
                // would see no DraggedData.
                _dragInfo = new DragInfo(sender, e);
            }

            DropInfo dropInfo = new(sender, e, _dragInfo);
            DropTargetValidator dropTargetValidation = GetDropTargetValidation(dropInfo.TargetControl);
            // A validator that declines the drop leaves the event unhandled, so no adorner, effect
            // or auto-scroll is set up for this target.
            if (dropTargetValidation != null && !dropTargetValidation.IsNeedToHandle(dropInfo))
            {
                return;
            }

            if (GetAutoScrollingEnabled(dropInfo.TargetControl))
            {
                // Uses the first ScrollViewer inside the target; if there is none and the target
                // scrolls its content itself, the nearest ancestor ScrollViewer is used.
                _scrollViewer = dropInfo.TargetControl.GetVisualChildOfType<ScrollViewer>() ?? null;
                if (_scrollViewer == null && dropInfo.TargetControl.GetValue(ScrollViewer.CanContentScrollProperty) is true)
                {
                    _scrollViewer = UIHelper.FindVisualParent<ScrollViewer>(dropInfo.TargetControl);
                }
                // Removing before adding keeps exactly one tick subscription when DragEnter fires
                // repeatedly during one drag.
                _verticalScrollTimer.Tick -= OnVerticalScrollTimerTick;
                _verticalScrollTimer.Tick += OnVerticalScrollTimerTick;
            }

            if (window != null)
            {
                ShowDraggedAdorner(e.GetPosition(window));
            }

            // The target adorner is created only when the payload is accepted; ProcessDropTarget
            // has already cleared it otherwise.
            if (ProcessDropTarget(sender, e))
            {
                CreateTargetAdorner(sender, e, dropInfo); //-V3066
            }

            // Marking the preview handled also stops the paired bubbling DragEnter, so the window
            // handler does not reset the effect to None here.
            e.Handled = true;
        }

        private static void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
        {
            // DragOver repeats the validator gate on every move, so a target can accept or decline
            // per pointer position.
            DropInfo dropInfo = new(sender, e, _dragInfo);
            DropTargetValidator dropTargetValidation = GetDropTargetValidation(dropInfo.TargetControl);
            if (dropTargetValidation != null && !dropTargetValidation.IsNeedToHandle(dropInfo))
            {
                return;
            }

            Window dragOverWindow = DetermineTopWindow(e);

            if (_scrollViewer != null)
            {
                var scrollViewerMousePosition = e.GetPosition(_scrollViewer);
                var fullAcceptableScrollAreaHeight = _scrollViewer.ActualHeight;

                // For a DevExpress GridControl the zones are measured against the named row
                // presenter grid, keeping column headers out of the scroll area when that grid is
                // found.
                if (dropInfo.TargetControl is GridControl)
                {
                    var rowPresenterGrid = _scrollViewer.GetVisualChildOfType<Grid>(FrameworkElement.NameProperty, "rowPresenterGrid");
                    if (rowPresenterGrid is not null)
                    {
                        scrollViewerMousePosition = e.GetPosition(rowPresenterGrid);
                        fullAcceptableScrollAreaHeight = rowPresenterGrid.ActualHeight;
                    }
                }

                // Zones use the area height: with 500 px, Y below 100 scrolls up and Y above 400
                // scrolls down. Outside 0..500 the timer stops. In the middle band nothing
                // changes, so a started scroll keeps running.
                if (scrollViewerMousePosition.Y < 0 || scrollViewerMousePosition.Y > fullAcceptableScrollAreaHeight)
                {
                    _verticalScrollTimer.Stop();
                }
                else if ((fullAcceptableScrollAreaHeight * 0.20) > scrollViewerMousePosition.Y)
                {
                    StartScroll(true);
                }
                else if ((fullAcceptableScrollAreaHeight * 0.80) < scrollViewerMousePosition.Y)
                {
                    StartScroll(false);
                }
            }
            if (dragOverWindow != null)
            {
                ShowDraggedAdorner(e.GetPosition(dragOverWindow));
            }
            // Effect and acceptance are re-evaluated on every move, because the Ctrl key and the
            // item under the pointer can change.
            if (ProcessDropTarget(sender, e))
            {
                // Only updates an adorner made on enter; if none was created then, nothing is
                // drawn while over this target.
                UpdateTargetAdorner(sender, e, dropInfo); //-V3066
            }

            e.Handled = true;
        }

        /// <summary>
        /// Performs the drop through the target's validator and then tears down adorners, drag info
        /// and auto-scroll.
        /// </summary>
        private static void DropTarget_PreviewDrop(object sender, DragEventArgs e)
        {
            DropInfo dropInfo = new(sender, e, _dragInfo);
            if (DraggedData != null)
            {
                if ((e.Effects & DragDropEffects.None) == 0)
                {
                    DropTargetValidator dropTargetValidation = GetDropTargetValidation(dropInfo.TargetControl);
                    if (dropTargetValidation != null)
                    {
                        if (!dropTargetValidation.IsNeedToHandle(dropInfo))
                        {
                            return;
                        }
                        // The target processes the dropped object before the source is told, so
                        // the source can react, for example by removing moved items, after the
                        // target has them.
                        dropTargetValidation.ProcessDroppedObject(dropInfo);
                        dropTargetValidation.ProcessSourceObject(dropInfo);
                    }
                }

                // Both adorners and the drag info are cleared only when there was data;
                // auto-scroll is reset in every case.
                DragAdorner = null;
                TargetAdorner = null;
                _dragInfo = null;
            }
            StopAndResetAutoScroller();
            e.Handled = true;
        }

        /// <summary>
        /// Leaving a target removes its marker and stops auto-scroll, but keeps the floating
        /// adorner, which the window handlers go on moving.
        /// </summary>
        private static void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
        {
            DropInfo dropInfo = new(sender, e, _dragInfo);
            DropTargetValidator dropTargetValidation = GetDropTargetValidation(dropInfo.TargetControl);
            if (dropTargetValidation != null && !dropTargetValidation.IsNeedToHandle(dropInfo))
            {
                return;
            }
            StopAndResetAutoScroller();
            TargetAdorner = null;
            e.Handled = true;
        }

        /// <summary>
        /// Assumes _scrollViewer is set; the tick handler is attached only after a scroll viewer
        /// lookup and removed when it is reset.
        /// </summary>
        private static void OnVerticalScrollTimerTick(object sender, EventArgs e)
        {
            if (_isScrollUp)
            {
                _scrollViewer.LineUp();
            }
            else
            {
                _scrollViewer.LineDown();
            }
        }

        /// <summary>
        /// Restarting on a direction change resets the timer interval, so the first tick in the new
        /// direction comes one full interval later.
        /// </summary>
        private static void StartScroll(bool scrollUp)
        {
            if (scrollUp == _isScrollUp && _verticalScrollTimer.IsEnabled)
            {
                return;
            }
            _verticalScrollTimer.Stop();
            _isScrollUp = scrollUp;
            _verticalScrollTimer.Start();
        }
        /// <summary>
        /// Does nothing when no scroll viewer was chosen, so calling it after a drag without
        /// auto-scroll is harmless.
        /// </summary>
        private static void StopAndResetAutoScroller()
        {
            if (_scrollViewer is not null)
            {
                _verticalScrollTimer.Stop();
                _scrollViewer = null;
                _verticalScrollTimer.Tick -= OnVerticalScrollTimerTick;
            }
        }

        /// <summary>
        /// Returns true when the current payload is accepted and sets the matching effect;
        /// otherwise sets None and removes any target marker.
        /// </summary>
        private static bool ProcessDropTarget(object sender, DragEventArgs e) // -V3109
        {
            DropInfo dropInfo = new(sender, e, _dragInfo);
            if (DraggedData != null)
            {
                DropTargetValidator dropTargetValidation = GetDropTargetValidation(dropInfo.TargetControl);
                // A target without a validator accepts any payload.
                if (dropTargetValidation == null || dropTargetValidation.CanAcceptPayload(dropInfo))
                {
                    // Ctrl held during the drag copies; the special data object type checked next
                    // gets the Scroll effect; every other accepted drag moves.
                    if ((e.KeyStates & DragDropKeyStates.ControlKey) != 0)
                    {
                        e.Effects = dropInfo.Effects = DragDropEffects.Copy;
                    }
                    else if (_dragInfo is not null && _dragInfo.Data is OutlookDataObject)
                    {
                        e.Effects = dropInfo.Effects = DragDropEffects.Scroll;
                    }
                    else
                    {
                        e.Effects = dropInfo.Effects = DragDropEffects.Move;
                    }

                    return true;
                }
            }

            // Disable adorner if there is no draggable data.
            e.Effects = dropInfo.Effects = DragDropEffects.None;
            TargetAdorner = null;
            return false;
        }

        /// <summary>
        /// Runs only where no drop target handled the event, keeping the drag visual under the
        /// pointer and forcing a no-drop effect there.
        /// </summary>
        private static void TopWindow_DragEnter(object sender, DragEventArgs e)
        {
            DropInfo dropInfo = new(sender, e, _dragInfo);

            Window window = DetermineTopWindow(e);
            if (window != null)
            {
                ShowDraggedAdorner(e.GetPosition(window));
            }

            if (dropInfo != null)
            {
                dropInfo.Effects = e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same as TopWindow_DragEnter for each move over areas that no registered drop target
        /// handles.
        /// </summary>
        private static void TopWindow_DragOver(object sender, DragEventArgs e)
        {
            DropInfo dropInfo = new(sender, e, _dragInfo);

            Window window = DetermineTopWindow(e);
            if (window != null)
            {
                ShowDraggedAdorner(e.GetPosition(window));
            }

            if (dropInfo != null)
            {
                dropInfo.Effects = e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Leaving the window removes the floating adorner; ShowDraggedAdorner builds a new one if
        /// the pointer comes back.
        /// </summary>
        private static void TopWindow_DragLeave(object sender, DragEventArgs e)
        {
            DragAdorner = null;
            e.Handled = true;
        }

        /// <summary>
        /// The setter detaches the old adorner before storing the new value, so setting null is how
        /// callers remove it.
        /// </summary>
        private static DraggedAdorner DragAdorner
        {
            get
            {
                return _dragAdorner;
            }

            set
            {
                if (_dragAdorner != null)
                {
                    _dragAdorner.Detach();
                }
                _dragAdorner = value;
            }
        }

        /// <summary>
        /// Creates the floating adorner lazily on first use, then moves it by the pointer's offset
        /// from the press point: a press at (100, 50) and pointer at (130, 80) gives an offset of
        /// (30, 30).
        /// </summary>
        private static void ShowDraggedAdorner(Point currentPosition)
        {
            if (_dragInfo.SourceControl != null)
            {
                if (DragAdorner == null)
                {
                    AdornerLayer adornerLayer;
                    Visual toAdorn = GetElementToAdorn(_dragInfo.SourceControl);
                    if (toAdorn != null)
                    {
                        adornerLayer = AdornerLayer.GetAdornerLayer(toAdorn);
                    }
                    else
                    {
                        adornerLayer = AdornerLayer.GetAdornerLayer(_dragInfo.SourceControl);
                    }

                    DragAdorner = new DraggedAdorner(DraggedData,
                                                     GetDragDropTemplate(_dragInfo.SourceControl),
                                                     _dragInfo.SourceItemContainer,
                                                     adornerLayer);
                    // Passes the press point inside the source item so the adorner keeps the grab
                    // offset instead of snapping its corner to the pointer.
                    DragAdorner.SetOriginalMousePosition(_dragInfo.InitialSourcePosition);
                }

                DragAdorner.SetPosition(currentPosition.X - InitialPosition.X, currentPosition.Y - InitialPosition.Y);
            }
        }

        /// <summary>
        /// Like DragAdorner, the setter detaches the previous marker, so assigning null removes it.
        /// </summary>
        private static DropTargetAdorner TargetAdorner
        {
            get
            {
                return _targetAdorner;
            }

            set
            {
                if (_targetAdorner != null)
                {
                    _targetAdorner.Detach();
                }
                _targetAdorner = value;
            }
        }

        /// <summary>
        /// Draws nothing when no item container is under the pointer or the type is None, and in
        /// those cases leaves any existing marker in place.
        /// </summary>
        private static void CreateTargetAdorner(object sender, DragEventArgs e, DropInfo dropInfo)
        {
            if (dropInfo.TargetItemContainer != null)
            {
                switch (GetTargetAdorner(dropInfo.TargetControl))
                {
                    case DropTargetAdornerType.None:
                        break;
                    case DropTargetAdornerType.Insert:
                        // The insertion line goes before or after the item depending on the list
                        // orientation and which half of the item the pointer is over.
                        TargetAdorner = new InsertionAdorner(dropInfo.TargetItemContainer,
                                                             dropInfo.HasVerticalOrientation,
                                                             dropInfo.IsInFirstHalf);
                        break;
                    case DropTargetAdornerType.Highlight:
                        TargetAdorner = new DropTargetHighlightAdorner(dropInfo.TargetItemContainer);
                        break;
                }
            }
        }

        /// <summary>
        /// Only an insertion marker changes state here, flipping sides as the pointer crosses an
        /// item's midpoint; any marker is redrawn.
        /// </summary>
        private static void UpdateTargetAdorner(object sender, DragEventArgs e, DropInfo dropInfo)
        {
            if (TargetAdorner != null)
            {
                if (TargetAdorner is InsertionAdorner)
                {
                    (TargetAdorner as InsertionAdorner).IsInFirstHalf = dropInfo.IsInFirstHalf;
                }
                TargetAdorner.InvalidateVisual();
            }
        }
    }
}
