/*
 * Lists every solid member of the current job in a details list view, one row per member and one
 * column per design result, and filters the rows by design status with three toggle buttons.
 * JobChanged runs UpdateBuffer, which rebuilds MemberItem snapshots from the job, counts them by
 * status for the button captions, and calls RefreshListView to turn the rows that pass the status
 * filter into ListViewItems, each tagged with its MemberItem. Clicks and Select All in the list
 * are sent to the job tree as a selection of entity IDs. The _doNotUpdate flag then makes the next
 * UpdateBuffer skip one rebuild. Saved column widths and display order are applied in the
 * constructor, and UpdateUISettings writes them back.
 */
using LormeNix.Foundation;
using LormeNix.Foundation.Utilities.Comparers;
using Daldaren.LocalizedStrings;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.Shared;
using LormeNix.Shared.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Reporting.BusinessEntities;
using Daldaren.Reporting.UI;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.UI
{
    public partial class ExplorerControl : UserControl, IView
    {
        /// <summary>
        /// Bit flags so the three button states can be OR-ed into one filter mask in
        /// RefreshListView; a MemberItem only ever holds NotDesigned, Failed or Passed, never a
        /// combination.
        /// </summary>
        [Flags]
        private enum InternalDesignStatus
        {
            /// <summary>
            /// What an inactive ButtonState reports, so an inactive button adds no bit to the
            /// filter mask.
            /// </summary>
            None = 0,
            NotDesigned = 1,
            Failed = 2,
            Passed = 4
        }

        //
        //
        //
        private class ButtonState
        {
            private InternalDesignStatus _status;
            private Button _button;
            private bool _active;

            /// <summary>
            /// Reports its status only while active. With Failed and Passed active and NotDesigned
            /// inactive, the three values OR to Failed | Passed = 6.
            /// </summary>
            public InternalDesignStatus Status { get { return _active ? _status : InternalDesignStatus.None; } }

            /// <summary>
            /// Stores itself in the button's Tag and paints the starting color, so the button
            /// matches its initial state before any click.
            /// </summary>
            public ButtonState(InternalDesignStatus status, Button button, bool active)
            {
                _status = status;
                _button = button;
                _button.Tag = this;
                _active = active;

                SetColor();
            }

            /// <summary>
            /// Only flips the flag and repaints. The caller must call RefreshListView afterwards
            /// for the list to follow the new filter.
            /// </summary>
            public void Toggle()
            {
                _active = !_active;

                SetColor();
            }

            private void SetColor()
            {
                // AliceBlue marks an active filter; Color.Empty returns the button to its default
                // background.
                _button.BackColor = _active ? Color.AliceBlue : Color.Empty;
            }
        }

        //
        //
        //
        private class MemberItem
        {
            /// <summary>
            /// Set true in the constructor; RefreshListView skips any item for which it is false.
            /// </summary>
            private bool _visible;
            private IEntity _entity;
            private InternalDesignStatus _status;
            private string _label;
            private string _designTag;
            private string _memberType;
            private string _level;
            private string _material;
            private string _ply;
            private DesignSummaryProperties.DesignSummaryItem _posMoment;
            private DesignSummaryProperties.DesignSummaryItem _negMoment;
            private DesignSummaryProperties.DesignSummaryItem _shear;
            private DesignSummaryProperties.DesignSummaryItem _llDeflection;
            private DesignSummaryProperties.DesignSummaryItem _tlDeflection;
            private DesignSummaryProperties.DesignSummaryItem _posCriticalReact;
            private DesignSummaryProperties.DesignSummaryItem _negCriticalReact;
            private DesignSummaryProperties.DesignSummaryItem _brgCriticalReact;
            private DesignSummaryProperties.DesignSummaryItem _cvc;
            private DesignSummaryProperties.DesignSummaryItem _holeShear;
            private DesignSummaryProperties.DesignSummaryItem _holeGeo;
            private Lormenix.Design.Note[] _notes;
            private float _topUnbracedLength;
            private float _bottomUnbracedLength;
            /// <summary>
            /// Whether the member was in the job's selection when this snapshot was built;
            /// RefreshListView copies it into ListViewItem.Selected.
            /// </summary>
            private bool _isSelected;

            public bool Visible
            {
                get { return _visible; }
            }

            public IEntity Entity
            {
                get { return _entity; }
            }

            public InternalDesignStatus Status
            {
                get { return _status; }
            }

            public string Label
            {
                get { return _label; }
            }

            public string DesignTag
            {
                get { return _designTag; }
            }

            public string MemberType
            {
                get { return _memberType; }
            }

            public string Level
            {
                get { return _level; }
            }

            public string Material
            {
                get { return _material; }
            }

            public string Ply
            {
                get { return _ply; }
            }

            public DesignSummaryProperties.DesignSummaryItem PosMoment
            {
                get { return _posMoment; }
            }

            public DesignSummaryProperties.DesignSummaryItem NegMoment
            {
                get { return _negMoment; }
            }

            public DesignSummaryProperties.DesignSummaryItem Shear
            {
                get { return _shear; }
            }

            public DesignSummaryProperties.DesignSummaryItem LLDeflection
            {
                get { return _llDeflection; }
            }

            public DesignSummaryProperties.DesignSummaryItem TLDeflection
            {
                get { return _tlDeflection; }
            }

            public DesignSummaryProperties.DesignSummaryItem PosCriticalReact
            {
                get { return _posCriticalReact; }
            }

            public DesignSummaryProperties.DesignSummaryItem NegCriticalReact
            {
                get { return _negCriticalReact; }
            }

            public DesignSummaryProperties.DesignSummaryItem BrgCriticalReact
            {
                get { return _brgCriticalReact; }
            }

            public DesignSummaryProperties.DesignSummaryItem CVC
            {
                get { return _cvc; }
            }

            public DesignSummaryProperties.DesignSummaryItem HoleShear
            {
                get { return _holeShear; }
            }

            public DesignSummaryProperties.DesignSummaryItem HoleGeo
            {
                get { return _holeGeo; }
            }

            public Lormenix.Design.Note[] Notes
            {
                get { return _notes; }
            }

            public float TopUnbracedLength
            {
                get { return _topUnbracedLength; }
            }

            public float BottomUnbracedLength
            {
                get { return _bottomUnbracedLength; }
            }

            public bool IsSelected
            {
                get { return _isSelected; }
            }

            /// <summary>
            /// Takes a one-time snapshot of a member's display strings and design results. Nothing
            /// updates it later, so UpdateBuffer builds new items on every job change.
            /// </summary>
            public MemberItem(IExposesMemberProblemSolid entity, bool isSelected)
            {
                _visible = true;
                _entity = entity;

                var mp = entity.MemberProblem;
                var mps = entity.MemberProblem as IMemberProblemSolid;

                _label = entity.MemberProblemLabel;
                _designTag = mp.DesignTag;
                // A null or empty design tag falls back to the label, so the Design Tag column
                // repeats the label instead of staying blank.
                if (string.IsNullOrEmpty(_designTag))
                    _designTag = _label;

                // The material column is empty when the member has no design material or that
                // material has no selected inventory material.
                _material = entity.SolidDesignMaterial != null && entity.SolidDesignMaterial.SelectedInventoryMaterial != null ? entity.SolidDesignMaterial.SelectedInventoryMaterial.Name : string.Empty;
                _memberType = _entity.EntityTypeName;
                _level = mp.CurrentLevelName;
                _ply = mp.Ply.ToString();

                // These defaults last only when the member problem is not an IMemberProblemSolid.
                // Once GetDesignItems is called, its out arguments overwrite all of these fields,
                // even when it returns false.
                _posMoment = null;
                _negMoment = null;
                _shear = null;
                _llDeflection = null;
                _tlDeflection = null;
                _posCriticalReact = null;
                _negCriticalReact = null;
                _brgCriticalReact = null;
                _cvc = null;
                _holeShear = null;
                _holeGeo = null;
                // An empty array, not null, so RefreshListView and the click handler can read
                // Notes.Length for members that were never designed.
                _notes = new Lormenix.Design.Note[0];
                // Stays NotDesigned unless GetDesignItems runs and returns true.
                _status = InternalDesignStatus.NotDesigned;
                _topUnbracedLength = 0.0f;
                _bottomUnbracedLength = 0.0f;

                bool passed;

                // The && short-circuits, so GetDesignItems is called only when the member problem
                // also implements IMemberProblemSolid.
                if (mps != null
                    && mps.GetDesignItems
                    (
                        out passed,
                        out _posMoment,
                        out _negMoment,
                        out _shear,
                        out _llDeflection,
                        out _tlDeflection,
                        out _posCriticalReact,
                        out _negCriticalReact,
                        out _brgCriticalReact,
                        out _cvc,
                        out _holeShear,
                        out _holeGeo,
                        out _notes,
                        out _topUnbracedLength,
                        out _bottomUnbracedLength
                    )
                )
                {
                    // The passed out value alone decides between Passed and Failed once design
                    // items exist.
                    _status = passed ? InternalDesignStatus.Passed : InternalDesignStatus.Failed;
                }

                _isSelected = isSelected;
            }
        }

        //
        //
        //
        private class MemberItemCollection : IEnumerable<MemberItem>
        {
            /// <summary>
            /// Items are kept in the order the job enumerates them; the order on screen comes from
            /// ListSort.
            /// </summary>
            private List<MemberItem> _items;

            public MemberItemCollection()
            {
                _items = new List<MemberItem>();
            }

            public void Clear()
            {
                _items.Clear();
            }

            public void Add(MemberItem item)
            {
                _items.Add(item);
            }

            /// <summary>
            /// Yields items one at a time rather than exposing the list, so callers can enumerate
            /// but cannot add or remove items.
            /// </summary>
            public IEnumerator<MemberItem> GetEnumerator()
            {
                foreach (MemberItem item in _items)
                    yield return item;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        //
        //
        //
        private class ListSort : IComparer
        {
            /// <summary>
            /// The column index from ColumnClick. It matches the SubItems index because
            /// RefreshListView adds one subitem per column in column order, with the label at
            /// SubItems[0]. Row items and the designer both have 18 columns: label, 5 text columns,
            /// 11 design results and notes.
            /// </summary>
            public int SubItemIndex;
            public bool Descending;

            public ListSort()
            {
                SubItemIndex = 0;
                Descending = false;
            }

            /// <summary>
            /// Compares the text of the same subitem in both rows with IntelligentStringComparer,
            /// ignoring case in the current culture. Descending negates the result, so a comparison
            /// of 1 becomes -1 and the order flips.
            /// </summary>
            public int Compare(object x, object y)
            {
                var xSubItem = ((ListViewItem)x).SubItems[SubItemIndex];
                var ySubItem = ((ListViewItem)y).SubItems[SubItemIndex];

                int retval = IntelligentStringComparer.Compare(xSubItem.Text, ySubItem.Text, StringComparison.CurrentCultureIgnoreCase);

                return Descending ? -retval : retval;
            }
        }

        //
        //
        //
        private partial class ExplorerListView : ListView
        {
            /// <summary>
            /// Assigned by the ExplorerControl constructor and needed by every click, Select All
            /// and zoom path below.
            /// </summary>
            public MainFrame _mainFrame;
            /// <summary>
            /// Set true after a selection is pushed to the job tree. The next UpdateBuffer clears
            /// it and returns without rebuilding, so the job change caused by that selection does
            /// not reload the list.
            /// </summary>
            public bool _doNotUpdate;

            /// <summary>
            /// The last single-clicked row that carried a MemberItem. ZoomToActiveItem does nothing
            /// until a click sets it.
            /// </summary>
            private ListViewItem _activeItem;

            public ExplorerListView()
            {
                // Double buffering limits flicker when RefreshListView clears and refills every
                // row.
                DoubleBuffered = true;
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);

                // Only clicks counted as single clicks run the selection logic; double clicks go
                // through OnMouseDoubleClick.
                if (e.Clicks == 1)
                    OnMouseSingleClick(e);
            }

            protected override void OnMouseDoubleClick(MouseEventArgs e)
            {
                base.OnMouseDoubleClick(e);

                // Runs after base handling and zooms only when an earlier single click has set an
                // active row.
                ZoomToActiveItem();
            }

            /// <summary>
            /// Checks only that an active row with a MemberItem exists. The command carries no
            /// item, so the zoom target depends on how the main frame handles ZoomToSelection.
            /// </summary>
            public void ZoomToActiveItem()
            {
                if (_activeItem != null)
                {
                    var item = _activeItem.Tag as MemberItem;
                    if (item != null)
                    {
                        _mainFrame.DoCommand((int)LocalCommands.ZoomToSelection);
                    }
                }
            }

            private void OnMouseSingleClick(MouseEventArgs e)
            {
                // Hit-tests at x = 5 instead of e.X, so a click in any column finds its row
                // through the row's y position alone.
                var listViewItem = GetItemAt(5, e.Y);

                if (listViewItem == null)
                    return;

                // Rows without a MemberItem tag are ignored and the active row does not change.
                var itemTag = listViewItem.Tag as MemberItem;

                if (itemTag == null)
                    return;

                _activeItem = listViewItem;

                // Gets a UserInput from the main frame using a zero-position left-button event and
                // three false flags. It then marks that input as a double click on several
                // entities from the model tree solids view.
                var userInput = _mainFrame.CompleteMouseDetails(new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0), false, false, false);

                userInput.Details |= UserInput.InputDetails.SelectedMultipleEntities;
                userInput.ViewType = ViewType.ModelTreeSolidsView;
                userInput.EventDetails = UserInput.InputEvent.DoubleClick;

                // Collects the IDs of all selected rows that carry a MemberItem, in list order, so
                // a multiple selection reaches the job tree as one set.
                userInput.SelectedEntityIDs = new List<Guid>();

                foreach (var item in Items)
                {
                    var selectableItem = item as ListViewItem;

                    if (selectableItem != null && selectableItem.Selected == true)
                    {
                        var selectionTag = selectableItem.Tag as MemberItem;

                        if (selectionTag != null)
                        {
                            userInput.SelectedEntityIDs.Add(selectionTag.Entity.ID);
                        }
                    }
                }

                // Set before MouseButton so the next UpdateBuffer, which this selection can bring
                // about, skips its rebuild and keeps the list's own selection and scroll position.
                _doNotUpdate = true;

                _mainFrame.JobTree.MouseButton(userInput);

                //
                // Clicks in the notes column show notes.
                //
                if (itemTag.Notes.Length > 0)
                {
                    // Only the notes subitem has a Note[] Tag, so a click in any other cell stops
                    // here after the selection has been sent.
                    var subItem = listViewItem.GetSubItemAt(e.X, e.Y);

                    if (subItem != null)
                    {
                        var notes = subItem.Tag as Lormenix.Design.Note[];

                        if (notes != null)
                        {
                            FormDesignNotes form = new FormDesignNotes(itemTag.Label, notes);

                            // Determine location to put this form.  Do our best to make sure
                            // the form doesn't display off the screen.  We can always show
                            // with scroll bars if we can't make it fit.

                            Point pt = this.PointToScreen(new Point(e.X, e.Y));
                            int x = pt.X;
                            int y = pt.Y;

                            // The form's right and bottom edges if its top-left corner were placed
                            // at the click point.
                            int frmX = x + form.Width;
                            int frmY = y + form.Height;

                            // Get the working area of the screen on which the point is displayed.

                            Screen screen = Screen.FromPoint(pt);

                            // Flips the form to the other side of the cursor on any axis where it
                            // would pass the working area. With the right edge at 1920, a click at
                            // x 1800 and a form 300 wide, 2100 > 1920, so the form opens at x
                            // 1500.
                            if (screen != null)
                            {
                                Rectangle workingArea = screen.WorkingArea;

                                int screenX = workingArea.X + workingArea.Width;
                                int screenY = workingArea.Y + workingArea.Height;

                                if (frmX > screenX)
                                {
                                    x -= form.Width;
                                }

                                if (frmY > screenY)
                                {
                                    y -= form.Height;
                                }
                            }

                            // Move this form to the desired location and show.

                            form.Location = new Point(x, y);
                            // Modal, and disposed right after, because closing a form shown with
                            // ShowDialog hides it without releasing it.
                            form.ShowDialog(this);
                            form.Dispose();
                        }
                    }
                }
            }

            /// <summary>
            /// Selects every row, then sends the same job tree input as a single click, so the
            /// job's selection takes in every listed member.
            /// </summary>
            public void SelectAll()
            {
                // Suspends layout while each row's Selected flag is set one at a time.
                SuspendLayout();

                foreach (ListViewItem item in Items)
                {
                    item.Selected = true;
                }

                ResumeLayout();

                var userInput = _mainFrame.CompleteMouseDetails(new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0), false, false, false);

                userInput.Details |= UserInput.InputDetails.SelectedMultipleEntities;
                userInput.ViewType = ViewType.ModelTreeSolidsView;
                userInput.EventDetails = UserInput.InputEvent.DoubleClick;

                userInput.SelectedEntityIDs = new List<Guid>();

                foreach (var item in Items)
                {
                    var selectableItem = item as ListViewItem;

                    if (selectableItem != null && selectableItem.Selected == true)
                    {
                        var selectionTag = selectableItem.Tag as MemberItem;

                        if (selectionTag != null)
                        {
                            userInput.SelectedEntityIDs.Add(selectionTag.Entity.ID);
                        }
                    }
                }

                // Same one-shot skip as a single click, so the job change from this selection does
                // not rebuild the list.
                _doNotUpdate = true;

                _mainFrame.JobTree.MouseButton(userInput);
            }

            /// <summary>
            /// Returns null for an index outside the columns, so menu handlers can pass an int Tag
            /// without checking its range first.
            /// </summary>
            public ColumnHeader GetColumnHeader(int columnIndex)
            {
                if (columnIndex < 0 || columnIndex >= Columns.Count)
                    return null;

                return Columns[columnIndex];
            }
        }

        /// <summary>
        /// Rebuilt by UpdateBuffer from the whole job; filter toggles only redraw it and do not
        /// reload it.
        /// </summary>
        private MemberItemCollection _memberItems;
        /// <summary>
        /// The three button states whose Status values RefreshListView ORs into its filter mask.
        /// </summary>
        private ButtonState _showFailed;
        private ButtonState _showPassed;
        private ButtonState _showNotDesigned;
        /// <summary>
        /// Null until SetJob receives a job; the menu handlers test it before use.
        /// </summary>
        private IJobPortalEx _jobPortal;
        private MainFrame _mainFrame;
        /// <summary>
        /// The same instance is the list view's ListViewItemSorter, so OnColumnClick changes its
        /// fields and then calls Sort.
        /// </summary>
        private ListSort _listSort;
        /// <summary>
        /// Created by SetJob for each job and dropped, after unsubscribing, when the job is cleared
        /// or replaced.
        /// </summary>
        private IViewRouterEx _viewRouter;

        /// <summary>
        /// InitializeComponent must run first to create the controls. Saved widths and display
        /// order are then applied between layout suspend and resume, and the filter buttons are
        /// built last.
        /// </summary>
        public ExplorerControl(MainFrame mainFrame)
        {
            _mainFrame = mainFrame;

            InitializeComponent();

            _listView.SuspendLayout();

            _listView._mainFrame = mainFrame;

            _listSort = new ListSort();
            _listView.ListViewItemSorter = _listSort;

            var columnsToSort = new List<Tuple<int, int>>();

            if (ApplicationFrame.UISettings.ExplorerControlSettings != null)
            {
                // Uses only as many columns as both the list and the saved settings have. Extra
                // saved entries are ignored, and extra columns keep their designer widths.
                int length = Math.Min(_listView.Columns.Count, ApplicationFrame.UISettings.ExplorerControlSettings.Columns.Length);

                for (int i = 0; i < length; ++i)
                {
                    var columnSetting = ApplicationFrame.UISettings.ExplorerControlSettings.Columns[i];

                    // Each pair is (saved display index, column index), so sorting orders the
                    // pairs by display position.
                    columnsToSort.Add(new Tuple<int, int>(columnSetting.DisplayIndex, i));

                    _listView.Columns[i].Width = columnSetting.Width;
                }
            }

            // Sorting and then reversing sets the highest display index first. Saved indices 2, 0,
            // 1 for columns 0, 1, 2 give (0,1),(1,2),(2,0) after sorting and (2,0),(1,2),(0,1)
            // after reversing, so column 0 gets 2, column 2 gets 1 and column 1 gets 0.
            columnsToSort.Sort();
            columnsToSort.Reverse();

            foreach (var indexPair in columnsToSort)
            {
                _listView.Columns[indexPair.Item2].DisplayIndex = indexPair.Item1;
            }

            _listView.ResumeLayout(false);

            // The control's Text and the support reaction header come from localized strings and
            // replace the designer text.
            Text = Strings.Text(Strings.ID.ID_55659);
            _columnHeaderBrgCriticalReact.Text = Strings.Text(Strings.ID.ID_66424);

            _memberItems = new MemberItemCollection();

            // Failed and passed members are listed at first and not-designed members are hidden,
            // until the user toggles the buttons.
            _showFailed = new ButtonState(InternalDesignStatus.Failed, _buttonFailed, true);
            _showPassed = new ButtonState(InternalDesignStatus.Passed, _buttonPassed, true);
            _showNotDesigned = new ButtonState(InternalDesignStatus.NotDesigned, _buttonNotDesigned, false);

            // The checkbox is set before its handler is attached, so the initial value is not
            // saved or redrawn as if the user had changed it.
            _checkBoxDisplayStatusIcons.Checked = _mainFrame.ViewProperties.DrawAnalysisIssueIcon;
            _checkBoxDisplayStatusIcons.CheckedChanged += new EventHandler(OnDisplayStatusIconsChanged);
        }

        /// <summary>
        /// Stores one entry per column at the column's own index, which is the index the
        /// constructor reads back. A column hidden by OnHide is saved with width 0 and stays hidden
        /// in the next session.
        /// </summary>
        public void UpdateUISettings()
        {
            int columnCount = _listView.Columns.Count;

            ExplorerControlSettings.Column[] columns = new ExplorerControlSettings.Column[columnCount];

            for (int i = 0; i < columnCount; ++i)
            {
                var columnHeader = _listView.Columns[i];

                columns[i] = new ExplorerControlSettings.Column(columnHeader.DisplayIndex, columnHeader.Width);
            }

            ApplicationFrame.UISettings.ExplorerControlSettings = new ExplorerControlSettings(columns);
        }

        /// <summary>
        /// Resets the button captions to their base text without the counts that UpdateBuffer
        /// appends.
        /// </summary>
        public void Clear()
        {
            _memberItems.Clear();
            _listView.Items.Clear();

            _buttonFailed.Text = Strings.Text(Strings.ID.ID_49427);
            _buttonPassed.Text = Strings.Text(Strings.ID.ID_49429);
            _buttonNotDesigned.Text = Strings.Text(Strings.ID.ID_49426);
        }

        /// <summary>
        /// Recursive. A selected container adds itself when it exposes a solid member problem, plus
        /// every such descendant. A null entity adds nothing because both casts give null.
        /// </summary>
        private void BuildSelectionList(IEntity entity, List<IExposesMemberProblemSolid> selectedMembers)
        {
            var exposesMemberProblemSolid = entity as IExposesMemberProblemSolid;

            if (exposesMemberProblemSolid != null)
            {
                selectedMembers.Add(exposesMemberProblemSolid);
            }

            var entityContainer = entity as IEntityContainer;

            if (entityContainer != null)
            {
                foreach (var child in entityContainer.Entities)
                {
                    BuildSelectionList(child, selectedMembers);
                }
            }
        }

        private void UpdateBuffer()
        {
            //
            // Determine if the job's view properties display status
            // icon setting has been changed.  If so, update the check
            // box accordingly.  Perform this check here because the
            // explorer could change this setting.
            //
            if (_mainFrame.ViewProperties.DrawAnalysisIssueIcon != _checkBoxDisplayStatusIcons.Checked)
            {
                _checkBoxDisplayStatusIcons.CheckedChanged -= new EventHandler(OnDisplayStatusIconsChanged);
                _checkBoxDisplayStatusIcons.Checked = _mainFrame.ViewProperties.DrawAnalysisIssueIcon;
                _checkBoxDisplayStatusIcons.CheckedChanged += new EventHandler(OnDisplayStatusIconsChanged);
            }

            // The checkbox sync above still runs on a skipped update. The flag allows exactly one
            // skip and is then cleared.
            if (_listView._doNotUpdate == true)
            {
                _listView._doNotUpdate = false;
                return;
            }

            var selectedMembers = new List<IExposesMemberProblemSolid>();

            // A selected entity that is also inside a selected container can be added twice;
            // Contains below gives the same result either way.
            foreach (HitTestDetail detail in _jobPortal.Job.SelectedItems)
            {
                BuildSelectionList(detail.Entity as IEntity, selectedMembers);
            }

            int failedCount = 0;
            int passedCount = 0;
            int notDesignedCount = 0;

            _memberItems.Clear();

            // Every solid member of the job becomes a MemberItem, whatever the filter; filtering
            // happens later in RefreshListView.
            foreach (IExposesMemberProblemSolid exposesMemberProblemSolid in EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent)_jobPortal.Job, typeof(IExposesMemberProblemSolid), true))
            {
                var memberItem = new MemberItem(exposesMemberProblemSolid, selectedMembers.Contains(exposesMemberProblemSolid));

                switch (memberItem.Status)
                {
                    case InternalDesignStatus.Failed:
                        ++failedCount;
                        break;

                    case InternalDesignStatus.Passed:
                        ++passedCount;
                        break;

                    // Covers NotDesigned, the only other status MemberItem assigns.
                    default:
                        ++notDesignedCount;
                        break;
                }

                _memberItems.Add(memberItem);
            }

            // Each caption is its base text followed by the count in parentheses, for example the
            // failed text and " (3)" when three members failed. The counts include members hidden
            // by the filter.
            _buttonFailed.Text = string.Format("{0} ({1})", Strings.Text(Strings.ID.ID_49427), failedCount);
            _buttonPassed.Text = string.Format("{0} ({1})", Strings.Text(Strings.ID.ID_49429), passedCount);
            _buttonNotDesigned.Text = string.Format("{0} ({1})", Strings.Text(Strings.ID.ID_49426), notDesignedCount);

            RefreshListView();
        }

        private void RefreshListView()
        {
            // The OR of the three buttons' active statuses, for example 6 when only Failed and
            // Passed are active.
            var designStatusFilter = _showFailed.Status | _showPassed.Status | _showNotDesigned.Status;

            _listView.BeginUpdate();
            // Clears the list, so selection is restored from each MemberItem.IsSelected. That
            // reflects the job's selection at the last rebuild, not clicks made since.
            _listView.SelectedItems.Clear();
            _listView.Items.Clear();

            foreach (var memberItem in _memberItems)
            {
                // A row is kept only when its status bit is in the mask. With mask 6, NotDesigned
                // (1) gives 6 & 1 = 0, which is not 1, so the row is skipped.
                if (memberItem.Visible == false || (designStatusFilter & memberItem.Status) != memberItem.Status)
                    continue;

                var iconColor = Color.Empty;
                int iconIndex;

                // Failed uses image 2 in red and Passed uses image 3 with the default color; these
                // are the failed and passed overlay keys set in InitializeComponent. Not-designed
                // rows get no icon unless the member problem has messages: errors give image 1 in
                // red and take precedence over warnings, which give image 0 in dark goldenrod.
                switch (memberItem.Status)
                {
                    case InternalDesignStatus.Failed:
                        iconColor = Color.Red;
                        iconIndex = 2;
                        break;

                    case InternalDesignStatus.Passed:
                        iconIndex = 3;
                        break;

                    default:
                        iconIndex = -1;      // No icon for not designed members

                        var exposesMemberProblem = memberItem.Entity as IExposesMemberProblem;

                        if (exposesMemberProblem != null)
                        {
                            if (AnalysisIssueIcon.HasMessages(exposesMemberProblem.MemberProblem, Severity.Error) == true)
                            {
                                iconColor = Color.Red;
                                iconIndex = 1;
                            }
                            else if (AnalysisIssueIcon.HasMessages(exposesMemberProblem.MemberProblem, Severity.Warning) == true)
                            {
                                iconColor = Color.DarkGoldenrod;
                                iconIndex = 0;
                            }
                        }
                        break;
                }

                ListViewItem item;

                // The two branches differ only in passing an image index and applying the icon
                // color to the row. The subitems must be added in column order in both branches so
                // ListSort and the notes lookup line up.
                if (iconIndex < 0)
                {
                    item = new ListViewItem(memberItem.Label);

                    item.Selected = memberItem.IsSelected;
                    item.Tag = memberItem;
                    // Turned off so each subitem keeps its own ForeColor, such as per-result
                    // colors and the blue notes count.
                    item.UseItemStyleForSubItems = false;

                    AddSubItem(item,
                        memberItem.DesignTag,
                        memberItem.MemberType,
                        memberItem.Level,
                        memberItem.Material,
                        memberItem.Ply
                    );

                    AddSubItem(item,
                        memberItem.PosMoment,
                        memberItem.NegMoment,
                        memberItem.Shear,
                        memberItem.LLDeflection,
                        memberItem.TLDeflection,
                        memberItem.PosCriticalReact,
                        memberItem.NegCriticalReact,
                        memberItem.BrgCriticalReact,
                        memberItem.CVC,
                        memberItem.HoleShear,
                        memberItem.HoleGeo
                    );
                }
                else
                {
                    item = new ListViewItem(memberItem.Label, iconIndex);

                    item.Selected = memberItem.IsSelected;
                    item.Tag = memberItem;
                    item.UseItemStyleForSubItems = false;

                    if (iconColor != Color.Empty)
                        item.ForeColor = iconColor;

                    AddSubItem(item,
                        memberItem.DesignTag,
                        memberItem.MemberType,
                        memberItem.Level,
                        memberItem.Material,
                        memberItem.Ply
                    );

                    AddSubItem(item,
                        memberItem.PosMoment,
                        memberItem.NegMoment,
                        memberItem.Shear,
                        memberItem.LLDeflection,
                        memberItem.TLDeflection,
                        memberItem.PosCriticalReact,
                        memberItem.NegCriticalReact,
                        memberItem.BrgCriticalReact,
                        memberItem.CVC,
                        memberItem.HoleShear,
                        memberItem.HoleGeo
                    );
                }

                ListViewItem.ListViewSubItem notesSubItem;

                if (memberItem.Notes.Length > 0)
                {
                    // Shows the note count in blue, e.g. "(2)", so the notes cell stands out as
                    // clickable.
                    notesSubItem = item.SubItems.Add("(" + memberItem.Notes.Length.ToString() + ")");
                    notesSubItem.ForeColor = Color.Blue;
                }
                else
                {
                    notesSubItem = item.SubItems.Add(string.Empty);
                }

                // The Tag is set even when the array is empty, but the click handler opens the
                // notes form only when Notes.Length > 0.
                notesSubItem.Tag = memberItem.Notes;

                // SubItems[1] is the Design Tag column, colored like the label so the row's status
                // color covers both identifying cells.
                if (iconColor != Color.Empty)
                    item.SubItems[1].ForeColor = iconColor;

                _listView.Items.Add(item);
            }

            // Scrolls the first selected row to the top so a selection made elsewhere is visible
            // after a rebuild.
            var items = _listView.SelectedItems;

            if (items.Count > 0)
                _listView.TopItem = items[0];

            _listView.EndUpdate();

            // After EndUpdate, Refresh forces an immediate repaint instead of waiting for the next
            // paint message.
            _listView.Refresh();
        }

        /// <summary>
        /// Adds one text subitem per argument in argument order, so the call order decides which
        /// column each value lands in.
        /// </summary>
        private void AddSubItem(ListViewItem listViewItem, params string[] stringItems)
        {
            foreach (string str in stringItems)
                listViewItem.SubItems.Add(str);
        }

        /// <summary>
        /// A null design item shows "N/A" in the default color; otherwise the item's result text is
        /// shown in its result color.
        /// </summary>
        private void AddSubItem(ListViewItem listViewItem, params DesignSummaryProperties.DesignSummaryItem[] designSummaryItems)
        {
            foreach (var designSummaryItem in designSummaryItems)
            {
                if (designSummaryItem != null)
                    listViewItem.SubItems.Add(designSummaryItem.Result).ForeColor = designSummaryItem.ResultColor;
                else
                    listViewItem.SubItems.Add("N/A");
            }
        }

        /// <summary>
        /// Toggling a filter redraws from the current snapshots without rebuilding, so the caption
        /// counts stay the same.
        /// </summary>
        private void OnFailedClicked(object sender, EventArgs e)
        {
            _showFailed.Toggle();

            RefreshListView();
        }

        private void OnPassedClicked(object sender, EventArgs e)
        {
            _showPassed.Toggle();

            RefreshListView();
        }

        private void OnNotDesignedClicked(object sender, EventArgs e)
        {
            _showNotDesigned.Toggle();

            RefreshListView();
        }

        /// <summary>
        /// Writes the user's choice into the view properties, saves them as a program setting and
        /// redraws all jobs; UpdateBuffer later syncs the checkbox if the setting changes
        /// elsewhere.
        /// </summary>
        private void OnDisplayStatusIconsChanged(object sender, EventArgs e)
        {
            _mainFrame.ViewProperties.DrawAnalysisIssueIcon = _checkBoxDisplayStatusIcons.Checked;

            Program.Services.SetProgramSetting(_mainFrame.ViewProperties);
            Program.Services.RedrawJobs();
        }

        /// <summary>
        /// Clicking the sorted column again flips the direction; clicking another column sorts it
        /// ascending. Clicking Shear twice sorts it ascending and then descending.
        /// </summary>
        private void OnColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (_listSort.SubItemIndex == e.Column)
            {
                _listSort.Descending = !_listSort.Descending;
            }
            else
            {
                _listSort.SubItemIndex = e.Column;
                _listSort.Descending = false;
            }

            _listView.Sort();
        }

        private void OnSelectAll(object sender, EventArgs e)
        {
            _listView.SelectAll();
        }

        /// <summary>
        /// Acts only when the job has at least one selected item and then zooms through the list's
        /// active row.
        /// </summary>
        private void OnZoomTo(object sender, EventArgs e)
        {
            if (_jobPortal == null || _jobPortal.SelectedItemCount == 0)
                return;

            _listView.ZoomToActiveItem();
        }

        /// <summary>
        /// Needs at least one selected item and refreshes the material lists before the member
        /// report opens, so the report reads current lists.
        /// </summary>
        private void OnDordatixReports(object sender, EventArgs e)
        {
            if (_jobPortal == null || _jobPortal.SelectedItemCount == 0)
                return;

            _jobPortal.Managers.ManagerMaterialList.RefreshMaterialLists();
            _jobPortal.ShowMemberReportDordatix();
        }

        private void OnSapphireReports(object sender, EventArgs e)
        {
            if (_jobPortal == null || _jobPortal.SelectedItemCount == 0)
                return;

            _jobPortal.Managers.ManagerMaterialList.RefreshMaterialLists();
            _jobPortal.ShowMemberReportSapphire();
        }

        /// <summary>
        /// The design summary needs exactly one selected item.
        /// </summary>
        private void OnDesignSummary(object sender, EventArgs e)
        {
            if (_jobPortal == null || _jobPortal.SelectedItemCount != 1)
                return;

            _listView.ShowDesignSummary();
        }

        /// <summary>
        /// Needs exactly one selected item; any null along the manager and command chain ends the
        /// handler quietly before the command ID is routed.
        /// </summary>
        private void OnDesignAlternateMembers(object sender, EventArgs e)
        {
            if (_jobPortal == null || _jobPortal.SelectedItemCount != 1)
                return;

            var managerEngineeringProcess = _jobPortal.Managers.ManagerEngineeringProcess;

            if (managerEngineeringProcess == null)
                return;

            var alternateMembersCommand = managerEngineeringProcess.DesignAlternateMembersCommand();

            if (alternateMembersCommand == null)
                return;

            _jobPortal.RouteExternalCommand(alternateMembersCommand.CommandID);
        }

        /// <summary>
        /// The Tag holds the column index set when the menu opened on the header band; width 0
        /// hides the column until Restore All Columns runs.
        /// </summary>
        private void OnHide(object sender, EventArgs e)
        {
            if (!(_hideToolStripMenuItem.Tag is int))
                return;

            int columnIndex = (int)_hideToolStripMenuItem.Tag;

            var columnHeader = _listView.GetColumnHeader(columnIndex);

            if (columnHeader == null)
                return;

            columnHeader.Width = 0;
        }

        private void OnFilter(object sender, EventArgs e)
        {
            if (!(_filterToolStripMenuItem.Tag is int))
                return;

            int columnIndex = (int)_filterToolStripMenuItem.Tag;

            _listView.GetColumnHeader(columnIndex);
        }

        private void OnContextMenuStripOpening(object sender, CancelEventArgs e)
        {
            // Three cases: a click on a cell in the header band shows only Hide; a click on a row
            // shows the row actions, enabled by the job's selection count; a click on empty space
            // shows only Select All, or no menu when the list is empty.
            var pt = _listView.PointToClient(Cursor.Position);

            var hitTestInfo = _listView.HitTest(pt);

            if (hitTestInfo.SubItem != null)
            {
                // Header HitTest appears to be broken in .Net 4.0 so we will
                // have to use the n flaky y position in a subitem to determine
                // where we hit.
                if (pt.Y < _listView.Font.Height * 2)
                {
                    // Reached when the cursor is within two font heights of the top, e.g. y below
                    // 26 for a 13-pixel font. The hit subitem's position in SubItems, found by
                    // reference, is used as the column index.
                    int headerIndex = -1;

                    var item = hitTestInfo.Item;

                    for (int i = 0; i < item.SubItems.Count; ++i)
                    {
                        if (item.SubItems[i] == hitTestInfo.SubItem)
                        {
                            headerIndex = i;
                            break;
                        }
                    }

                    if (headerIndex > -1)
                    {
                        _filterToolStripMenuItem.Visible = false;
                        _filterToolStripMenuItem.Tag = headerIndex;
                        _hideToolStripMenuItem.Visible = true;
                        _hideToolStripMenuItem.Tag = headerIndex;

                        _selectALLToolStripMenuItem.Visible = false;
                        _zoomToToolStripMenuItem.Visible = false;
                        _dordatixReportsToolStripMenuItem.Visible = false;
                        _sapphireReportsToolStripMenuItem.Visible = false;
                        _designAlternateMembersToolStripMenuItem.Visible = false;
                        _designSummaryToolStripMenuItem.Visible = false;
                    }
                }
                else
                {
                    _filterToolStripMenuItem.Visible = false;
                    _filterToolStripMenuItem.Tag = 0;
                    _hideToolStripMenuItem.Visible = false;
                    _hideToolStripMenuItem.Tag = 0;

                    _selectALLToolStripMenuItem.Visible = true;
                    _zoomToToolStripMenuItem.Visible = true;
                    _dordatixReportsToolStripMenuItem.Visible = true;
                    _sapphireReportsToolStripMenuItem.Visible = true;
                    _designAlternateMembersToolStripMenuItem.Visible = true;
                    _designSummaryToolStripMenuItem.Visible = true;

                    // Zoom, both reports and alternate members need at least one selected item,
                    // and Design Summary needs exactly one; these rules match the checks in the
                    // handlers.
                    bool oneMemberSelected = _jobPortal != null && _jobPortal.SelectedItemCount == 1;
                    bool atLeastOneMemberSelected = _jobPortal != null && _jobPortal.SelectedItemCount > 0;

                    _zoomToToolStripMenuItem.Enabled = atLeastOneMemberSelected;
                    _dordatixReportsToolStripMenuItem.Enabled = atLeastOneMemberSelected;
                    _sapphireReportsToolStripMenuItem.Enabled = atLeastOneMemberSelected;
                    _designAlternateMembersToolStripMenuItem.Enabled = atLeastOneMemberSelected;
                    _designSummaryToolStripMenuItem.Enabled = oneMemberSelected;
                }
            }
            else
            {
                // With no rows, e.Cancel stops the menu from opening at all.
                if (_listView.Items.Count > 0)
                {
                    _selectALLToolStripMenuItem.Visible = true;
                    _filterToolStripMenuItem.Visible = false;
                    _filterToolStripMenuItem.Tag = pt.X;
                    _hideToolStripMenuItem.Visible = false;
                    _zoomToToolStripMenuItem.Visible = false;
                    _dordatixReportsToolStripMenuItem.Visible = false;
                    _sapphireReportsToolStripMenuItem.Visible = false;
                    _designAlternateMembersToolStripMenuItem.Visible = false;
                    _designSummaryToolStripMenuItem.Visible = false;
                }
                else e.Cancel = true;
            }
        }

        #region IView Members

        //
        // Return true if the view has hooked up the job.
        //
        public bool SetJob(IJobPortalEx jobPortal, bool changeNameOnly)
        {
            // A null job unsubscribes from and drops the old router and clears the list, then
            // returns false so the caller knows no job is attached.
            _jobPortal = jobPortal;

            if (_jobPortal == null)
            {
                if (_viewRouter != null)
                {
                    _viewRouter.Unsubscribe(this);
                    _viewRouter = null;
                }

                Clear();

                return false;
            }

            // The first job creates a router. A later job first unsubscribes from the old router
            // and clears _doNotUpdate, so a skip left over from the previous job cannot swallow
            // the new job's first update.
            if (_viewRouter == null)
            {
                _viewRouter = _jobPortal.NewViewRouter() as IViewRouterEx;
            }
            else
            {
                _viewRouter.Unsubscribe(this);

                _viewRouter = _jobPortal.NewViewRouter() as IViewRouterEx;

                _listView._doNotUpdate = false;
            }

            // Subscribes under the model tree solids view type, the same type the click and Select
            // All inputs report.
            _viewRouter.Subscribe(this, Shared.ViewType.ModelTreeSolidsView);

            return true;
        }

        public bool AbortModelessDialog()
        {
            // Returns true without doing anything.
            return true;
        }

        public void ForceNextCommandStep()
        {
        }

        public IViewInputTransformer InputTransformer
        {
            get { return null; }
        }

        /// <summary>
        /// Every job change goes through UpdateBuffer, which may skip one rebuild after a selection
        /// made in this list.
        /// </summary>
        public void JobChanged()
        {
            UpdateBuffer();
        }

        public void JobNameChanged()
        {
        }

        public void ViewedObjectChanged()
        {
        }

        public void InvalidateView()
        {
        }

        public void MarkAsStale()
        {        
        }

        public void OnInputModeChanged(InputMode oldMode)
        {
        }

        public bool ReadyForInput
        {
            // Always false, so this control never reports itself ready for input.
            get { return false; }
        }

        public bool DisplayingToolWindow
        {
            get { return false; }
        }

        public void ShowUserMessage(CommandStep step)
        {
        }

        /// <summary>
        /// The explorer lists the members of the whole job.
        /// </summary>
        public ViewType ViewType
        {
            get { return ViewType.ModelTreeSolidsView; }
        }

        public object ViewedEntity
        {
            // Null until SetJob has created a router.
            get { return _viewRouter != null ? _viewRouter.ViewedEntity : null; }
        }

        public Guid ViewedEntityID
        {
            get
            {
                IEntity entity = ViewedEntity as IEntity;
                return entity != null ? entity.ID : Guid.Empty;
            }
        }

        public string EntityName
        {
            get
            {
                IEntity entity = ViewedEntity as IEntity;
                // Falls back to the control's Name when no entity is viewed.
                return entity != null ? entity.EntityName : Name;
            }
        }

        /// <summary>
        /// The job the list shows.
        /// </summary>
        public IEntityParent CurrentContainer
        {
            get { return _jobPortal != null ? _jobPortal.Job as IEntityParent : null; }
        }

        public Mask VisibiltyMask
        {
            // Mask.Zero when no router is attached.
            get { return _viewRouter != null ? _viewRouter.VisibiltyMask : Mask.Zero; }
        }

        /// <summary>
        /// A list, not a drawing surface.
        /// </summary>
        public IGraphicalView View
        {
            get { return null; }
        }

        /// <summary>
        /// Hands the command to the job (false without a job).
        /// </summary>
        public bool RouteCommand(Command command, ViewType viewType)
        {
            if (_jobPortal == null || command == null)
                return false;
            _jobPortal.RouteExternalCommand(command.CommandID);
            return true;
        }

        public RuntimeDrawingData[] GetLookupData(VisibilitySwitchesCollection switches, ViewType viewType)
        {
            // Null when no router is attached.
            return _viewRouter != null ? _viewRouter.GetLookupData(switches, viewType) : null;
        }

        #endregion IView Members

        /// <summary>
        /// Every column whose width is 0, such as one hidden by OnHide, is set to 68 pixels, not to
        /// its own designer width; Material, for example, starts at 120.
        /// </summary>
        private void restoreAllColumnsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var col in _listView.Columns)
            {
                ColumnHeader column = col as ColumnHeader;

                if (column?.Width == 0)
                    column.Width = 68;
            }
        }
    }
}
