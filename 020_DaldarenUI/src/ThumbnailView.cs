/*
 * Shows a thumbnail tab that follows the active job, keeping one ThumbnailViewPresenter per
 * JobComparisonData so that returning to a job reuses its presenter. SetJob replaces the view
 * router when the job changes, and Initialize then attaches the job's cached or new presenter to
 * both the router and the ThumbnailViewControl. Clear unsubscribes from the router, forgets the
 * current job and detaches the control; it drops the cached presenters only when the view itself
 * is cleared. OnJobClosed discards just the presenter of the closed job. ViewType reports the
 * active tab's type, so input sent from here behaves as though it came from that tab.
 */
using DevComponents.DotNetBar;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ThumbnailView;
using LormeNix.Settings;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Daldaren.UI
{
    public class ThumbnailView : BaseView, ISecondaryView
    {
        #region Private Members
        private ThumbnailViewControl _tvControl;

        /// <summary>
        /// Presenter cache keyed by job; entries are removed in OnJobClosed and all of them in
        /// Clear(true).
        /// </summary>
        private Dictionary<JobComparisonData, ThumbnailViewPresenter> _presenters;
        private JobComparisonData _currentJobData;
        #endregion

        #region Constructors
        public ThumbnailView(MainFrame parent)
            : base(parent, ViewType.Thumbnail, -1, false)
        {
            _presenters = new Dictionary<JobComparisonData, ThumbnailViewPresenter>();

            _tvControl = new ThumbnailViewControl(this);
            _tvControl.Dock = DockStyle.Fill;

            this.Controls.Add(_tvControl);

            DisplayTitlebar();
        }
        #endregion

        #region Overrides
        /// <inheritdoc />
        public override void OnBeforeSaveWindowState()
        {
            base.OnBeforeSaveWindowState(); 
        }

        /// <inheritdoc />
        public override ViewType ViewType
        {
            get
            {
                var activeView = mainFrame.ActiveView;
                // Reports its own type only when no other view is active; otherwise it takes on
                // the active view's type.
                if ((activeView == null) || (this == activeView))
                {
                    return base.ViewType;
                }
                else
                {
                    return activeView.ViewType;
                }
            }
        }

        /// <inheritdoc />
        public override void OnAppIdleBufferUpdate()
        {
            _tvControl.UpdateData();
        }

        /// <inheritdoc />
        public override bool SetJob(IViewRouterFactory factory, JobComparisonData newJobData)
        {
            // A null factory means there is no job: the current job is reset and the router is
            // released, while cached presenters are kept.
            if (factory == null)
            {
                _currentJobData = JobComparisonData.Empty;
                Clear(false);
            }
            else if (newJobData != _currentJobData)
            {
                // The old router is released before it is replaced, so this view stops receiving
                // its view and job notifications.
                if (viewRouter != null)
                {
                    viewRouter.Unsubscribe(this);
                    Clear(false);
                }

                viewRouter = factory.NewViewRouter();
                SubscribeToViewRouter(viewRouter);
                _currentJobData = newJobData;

                // Must follow the assignment of _currentJobData, because Initialize looks up the
                // presenter by that value.
                Initialize();

                return true;
            }

            // False when the same job is set again, because nothing was rebuilt.
            return false;
        }

        public override bool SupportsJobStyle(JobApplicationStyle style)
        {
            // Any style that carries the Input flag is refused, even when it is combined with
            // other flags.
            return !style.HasFlag(JobApplicationStyle.Input);
        }

        /// <inheritdoc />
        public override void OnCurrentViewedEntityChanged(ViewChangedEventArgs args)
        {
            base.OnCurrentViewedEntityChanged(args);

            // Only a real change of entity that is not caused by closing triggers a visibility
            // resync.
            if (args.IsDifferent && !args.IsClosing)
            {
                _tvControl.SyncVisibilityData();
            }
        }

        public override void OnJobClosed(JobComparisonData closedJobData)
        {
            base.OnJobClosed(closedJobData);
            if (_presenters.ContainsKey(closedJobData))
            {
                _presenters.Remove(closedJobData);                
            }

            // Clears the router only when the closed job is the one being shown, and keeps the
            // presenters of other jobs.
            if (_currentJobData.Equals(closedJobData))
            {
                Clear(false);
            }
        }

        public override void OnClear()
        {
            // A full clear also empties the presenter cache, unlike the clears that happen on job
            // changes.
            Clear(true);
        }

        /// <summary>
        /// Call controls invalidate
        /// </summary>
        public override void InvalidateView()
        {
            _tvControl.InvalidateView();
        }

        /// <summary>
        /// Sets the name and text of the thumbnail tab
        /// </summary>
        protected override void DisplayTitlebar()
        {
            Name = Text = Strings.Text(Strings.ID.VIEW_THUMBNAILTAB_NAME);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Becoming visible reattaches the job's presenter and refreshes the data shown.
            if (Visible && (ViewRouter != null))
            {
                Initialize();
                _tvControl.UpdateData();
            }
        }
        #endregion

        private void Initialize()
        {
            ThumbnailViewPresenter presenter;
            // Reuses the presenter stored for this job, so its state survives when jobs are
            // switched back and forth.
            bool create = !_presenters.TryGetValue(_currentJobData, out presenter);

            if (create)
            {
                presenter = new ThumbnailViewPresenter();
                _presenters.Add(_currentJobData, presenter);
            }

            viewRouter.ViewPresenter = presenter;
            _tvControl.AttachPresenter(presenter);
        }

        private void Clear(bool clearPresenters)
        {
            // Does nothing when no router is attached, so _currentJobData is not reset on that
            // path.
            if (viewRouter != null)
            {
                // unsubscribes from view and job changes
                viewRouter.Unsubscribe(this);

                viewRouter = null;
                _currentJobData = JobComparisonData.Empty;

                _tvControl.DeattachPresenter();

                if (clearPresenters)
                {
                    _presenters.Clear();
                }
            }
        }

        internal void SelectEntity(Guid entityID)
        {
            // Builds a synthetic shift left-click that toggles highlighting of the one entity,
            // then passes it through the normal mouse handling with this view's router.
            UserInput user = new UserInput();
            user.LeftButtonDown = true;
            user.ViewType = ViewType;
            user.EventDetails = UserInput.InputEvent.ShiftPressed | UserInput.InputEvent.ButtonDown;
            user.SelectedEntityIDs = Enumerable.Repeat(entityID, 1).ToList();
            user.Details = UserInput.InputDetails.ToggleHighlighting | UserInput.InputDetails.ShiftIsDown;

            AppPortal.ProcessMouseButton(ref user, viewRouter); 
        }

        // ISecondary View associated Interfaces:
        IViewRouter ISecondaryView.ActiveTabViewRouter => MainFrm.ActiveView?.ViewRouter;

        ViewType ISecondaryView.ActiveTabViewType
        {
            get
            {
                var vr = ((ISecondaryView)this).ActiveTabViewRouter;
                // Falls back to this view's ViewType, which itself mirrors the active view.
                return vr?.ViewType ?? ViewType;
            }
        }

        /// <summary>
        /// Always Thumbnail, unlike ViewType, which can report the active tab's type.
        /// </summary>
        ViewType ISecondaryView.ActualViewType => ViewType.Thumbnail;
    }
}
