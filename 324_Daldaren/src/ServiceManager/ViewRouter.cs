extern alias assistant;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Settings;
using assistant::Daldaren.EntityManager.Assistant.InteractiveSelection;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// One view on a job (a job portal's): the entity it shows and its view type, the window that
    /// subscribed to it, the changes of the job's entities it has yet to draw, and which entities
    /// it hides. Members that a caller only hands in and reads back are held as given.
    /// </summary>
    public partial class ViewRouter : IViewRouterEx, IJobInformationProvider
    {
        private readonly JobPortal jobPortal;

        private readonly List<IEntityChangeToken> changes = new List<IEntityChangeToken>();

        private readonly HashSet<Guid> hiddenEntities = new HashSet<Guid>();

        private bool drawnOnce;

        public ViewRouter(JobPortal jobPortal, object viewedEntity)
        {
            this.jobPortal = jobPortal;
            ViewedEntity = viewedEntity;
        }

        public IJobPortalEx JobPortal => jobPortal;

        public object ViewedEntity { get; private set; }

        public Guid ViewedEntityID => (ViewedEntity as IEntity)?.ID ?? Guid.Empty;

        public string EntityName => (ViewedEntity as IEntity)?.EntityName;

        public ViewType ViewType { get; set; } = ViewType.Plan;

        public Mask VisibiltyMask { get; set; }

        public ViewOptions RequestedViewAttributes { get; set; }

        /// <summary>The window that subscribed to the router (null: none, or a run without windows).</summary>
        public object View { get; private set; }

        IGraphicalView IView.View => View as IGraphicalView;

        public bool IsSubscribed { get; private set; }

        /// <summary>What the subscribed view shows and hides (null: no view, or one that draws nothing).</summary>
        public VisibilityChecker ViewVisibilityChecker => (View as IGraphicalView)?.ViewVisibilityChecker;

        /// <summary>The entity that holds what the view shows: the viewed entity where it holds entities, else the current level.</summary>
        public IEntityParent CurrentContainer => ViewedEntity as IEntityParent ?? jobPortal.Job?.CurrentLevel;

        object IViewRouter.CurrentContainer => CurrentContainer;

        public IViewRouter CurrentView => jobPortal.CurrentView as IViewRouter;

        IView IJobInformationProvider.CurrentView => jobPortal.CurrentView;

        /// <summary>What the view shows: its type, the job and the entity viewed (the job itself where it is viewed).</summary>
        public ViewDetails CreateViewDetails()
        {
            IJob job = jobPortal.Job;
            return new ViewDetails
            {
                ViewType = ViewType,
                ObjectID = (ViewedEntity as IEntity)?.ID ?? Guid.Empty,
                ObjectTypeName = ViewedEntity?.GetType().Name,
                ObjectName = (ViewedEntity as IEntity)?.EntityName,
                IsJob = job != null && ReferenceEquals(ViewedEntity, job),
                JobID = job?.ID ?? Guid.Empty,
                ModelStyle = ModelStyle
            };
        }

        /// <summary>The resources the job's managers register for their commands, together.</summary>
        public RuntimeResourceBuffer GetAllRuntimeResources() => jobPortal.GetAllRuntimeResources();

        /// <summary>What the program shows about the job's entity.</summary>
        public EntityInfo GetEntityInfo(Guid entityID) => jobPortal.GetEntityInfo(entityID);

        /// <summary>
        /// What is under the cursor (the view's hover info): the info of the entity the view shows
        /// nearest the input's point within its tolerance, as the job's portal gives it; else none.
        /// </summary>
        public EntityInfo GetEntityInfo(UserInput input)
        {
            IEntity closest = HitTestShown(input)?.Entity as IEntity;
            return closest == null ? EntityInfo.Empty : jobPortal.GetEntityInfo(closest.ID);
        }

        /// <summary>
        /// A left click with no command running: the entity the hover finds under it becomes the
        /// job's selection in place of what was selected; a click on empty ground clears it.
        /// </summary>
        internal void SelectAt(UserInput input)
        {
            IJob job = jobPortal.Job;
            if (job == null)
                return;
            HitTestDetail hit = HitTestShown(input);
            job.SelectedItems.ClearWithEntityDeselected(jobPortal);
            if (hit == null)
                return;
            job.SelectedItems.Add(hit);
            job.EntitySelected((IEntity)hit.Entity);
        }

        private IInteractiveSelectionManager pressSelection;

        /// <summary>
        /// A press that names entities (a job tree's node, a 3D view's pick) with no command running:
        /// what it names becomes the job's selection in place of what was selected, as the interactive
        /// selection manager selects the entities a press names; a press that names none clears it.
        /// </summary>
        internal void SelectNamed(UserInput input)
        {
            jobPortal.Job.SelectedItems.ClearWithEntityDeselected(jobPortal);
            pressSelection = pressSelection ?? InteractiveSelectionFactory.NewInstance(jobPortal);
            pressSelection.StartInteractiveSelection(new SelectionArgs(SelectionStyle.Mod_MouseButtonAddsUserInfoSelectedEntityIDs, null, Mask.All));
            pressSelection.MouseButton(input);
        }

        /// <summary>
        /// The hit test of the entity the view shows nearest the input's point within its
        /// tolerance (its segment, as a selection holds it); null where none is.
        /// </summary>
        private HitTestDetail HitTestShown(UserInput input)
        {
            HitTestDetail closest = null;
            float closestDistance = input.Tolerance;
            foreach (IEntity entity in CurrentContainer?.Entities ?? Enumerable.Empty<IEntity>())
            {
                if (!(entity is ISelectable selectable) || !(entity is IDraw drawn) || (drawn.ViewsNotValidForDrawing & input.ViewType) != ViewType.None || !GetEntityVisibility(entity.ID))
                    continue;
                var detail = new HitTestDetail(input.ViewType, input.Point, new[] { Mask.All });
                float distance = selectable.HitTest(ref detail);
                if (distance <= closestDistance)
                {
                    detail.ClosestEntitySegment = detail.ClosestEntitySegment ?? new EntitySegment(selectable, Types.LocalMask(detail.ClosestTypeMask));
                    closest = detail;
                    closestDistance = distance;
                }
            }
            return closest;
        }

        public InputMode CurrentInputMode => jobPortal.CurrentInputMode;

        public bool InDraftMode => jobPortal.Job?.InDraftMode ?? false;

        public Units Units => jobPortal.Units;

        public int SelectedItemCount => jobPortal.SelectedItemCount;

        public string FullName => jobPortal.FullName;

        public string Name => jobPortal.Name;

        public Guid JobId => jobPortal.JobId;

        private IViewPresenter viewPresenter;

        /// <summary>The presenter of the view routed (null for a drawing view); setting it gives the presenter this router.</summary>
        public IViewPresenter ViewPresenter
        {
            get { return viewPresenter; }
            set
            {
                viewPresenter = value;
                if (value != null)
                    value.ViewRouter = this;
            }
        }

        /// <summary>
        /// The job's name, its facility's name (none when the job has no facility; the facility is
        /// read from the suite's database) and its protection status, as the windows' titles show them.
        /// </summary>
        public JobInfo JobInfo
        {
            get
            {
                IJob job = jobPortal.Job;
                string facility = job == null || job.FacilityID == Guid.Empty ? null : job.FacilityAccessor.FacilityName;
                return new JobInfo(jobPortal.Name, facility, job?.ProtectionStatus);
            }
        }

        public void UpdateViewedEntity(object entity)
        {
            ViewedEntity = entity;
            drawnOnce = false;
        }

        /// <summary>
        /// The window subscribes: it shows the router's view type, and the job's portal counts the router among its views.
        /// </summary>
        public void Subscribe(object subscriber, ViewType viewType)
        {
            View = subscriber;
            ViewType = viewType;
            IsSubscribed = true;
            jobPortal.Subscribe(this);
            // A view that draws the model draws the job as it first paints; another (the job tree)
            // takes it at its next update.
            if (!(subscriber is IGraphicalView))
                JobChanged();
        }

        public void Unsubscribe(object subscriber)
        {
            View = null;
            IsSubscribed = false;
            jobPortal.Unsubscribe(this);
        }

        /// <summary>The view becomes the job's current one.</summary>
        public void Activate()
        {
            jobPortal.ActivateView(this);
            Daldaren.ServicesFactory.Current?.UIServices?.AppPortal?.ProcessNewViewEnd(this);
        }

        public void Deactivate()
        {
        }

        public void ForceNextCommandStep()
        {
            Daldaren.ServicesFactory.Current?.UIServices?.AppPortal?.ForceNextCommandStep(this);
        }

        /// <summary>
        /// Starts the command in this view through the program's command routing; false when no
        /// handler takes it.
        /// </summary>
        public bool RouteCommand(Command command, ViewType viewType)
        {
            IAppPortal appPortal = Daldaren.ServicesFactory.Current?.UIServices?.AppPortal;
            if (appPortal == null || command == null)
                return false;
            appPortal.DoCommand(command, this);
            return true;
        }

        public bool CommandCanBeAborted()
        {
            return jobPortal.CurrentEntityManager is LocalCommandHandlerBase handler && handler.CommandCanBeAborted(handler.GetCurrentCommandID());
        }

        public bool JobAllowedToClose()
        {
            return jobPortal.JobAllowedToClose();
        }

        public bool HasSameUnderlyingJob(IViewRouter other)
        {
            return (other as IViewRouterEx)?.JobPortal?.Job == jobPortal.Job;
        }

        public bool IsRelatedViewRouter(IViewRouter other)
        {
            return HasSameUnderlyingJob(other);
        }

        public bool HasSameJobStyle(IViewRouter other)
        {
            return (other as IViewRouterEx)?.JobPortal?.Job?.JobStyle == jobPortal.Job?.JobStyle;
        }

        public bool IsEntitySelected(Guid entityID)
        {
            return jobPortal.Job?.SelectedItems.Any(detail => (detail.Entity as IEntity)?.ID == entityID) ?? false;
        }

        /// <summary>The bounds of the job's selected entities in the view type (empty with none selected).</summary>
        public CubeF GetSelectedEntityBounds(ViewType viewType) => jobPortal.GetSelectedEntityBounds(viewType);

        /// <summary>Whether the job's mode is among those asked: every job here is an ordinary one (Standard).</summary>
        public bool DoesJobSupportJobMode(JobModeFlags jobModes) => (jobModes & JobModeFlags.Standard) != JobModeFlags.None;

        #region Drawing

        internal void AddChange(IEntityChangeToken change)
        {
            changes.Add(change);
            // The view takes the change at its next update.
            JobChanged();
        }

        /// <summary>
        /// The job changed: the router's view takes it anew.
        /// </summary>
        public void JobChanged() => (View as IView)?.JobChanged();

        /// <summary>
        /// The changes to draw since the last pull, each drawn for the view's type: on the first
        /// pull, a plan view's origin point, the job tree's level (it lists the entities under it)
        /// and each entity the view shows, as added; after it, the changes of the job's entities.
        /// </summary>
        public IEnumerable<IEntityChangeToken> PullEntityChanges(bool all)
        {
            List<IEntityChangeToken> pulled;
            if (all || !drawnOnce)
            {
                pulled = (CurrentContainer?.Entities ?? Enumerable.Empty<IEntity>())
                    .Where(entity => GetEntityVisibility(entity.ID))
                    .Select(entity => Drawn(entity, EntityAction.Added, EntityChangeType.Properties))
                    .ToList();
                if ((ViewType & ViewType.PlanView) != ViewType.None)
                    pulled.Insert(0, OriginPoint());
                if (ViewType == ViewType.PANORAMA_TREE && ViewedEntity is BribeLio level)
                    pulled.Insert(0, Listed(level));
                drawnOnce = true;
            }
            else
            {
                pulled = changes.Cast<EntityChangeNode>().Select(change => Drawn(change.EntityChanged, change.ActionChanged, change.ChangeType)).ToList();
            }
            changes.Clear();
            return pulled;
        }

        /// <summary>
        /// The change as the view draws it: the entity's group in the view's type (none where the
        /// entity draws nothing there), as the job draws it, selected where the job's selection
        /// holds the entity, under its parent's id.
        /// </summary>
        private IEntityChangeToken Drawn(IEntity entity, EntityAction action, EntityChangeType changeType)
        {
            var change = new EntityChangeNode(entity, action, changeType) { ViewType = ViewType, ParentID = (entity?.Parent as IEntity)?.ID ?? Guid.Empty };
            if (entity is IDraw drawn && (drawn.ViewsNotValidForDrawing & ViewType) == ViewType.None)
                change.PrimitiveBuffer = drawn.GetDrawingBuffer(ViewType, DrawingBufferArgs.Default).OfType<GroupPrimitive>().FirstOrDefault(group => group.ID == entity.ID);
            if (change.PrimitiveBuffer != null)
                change.PrimitiveBuffer.Selected = IsEntitySelected(entity.ID);
            return change;
        }

        /// <summary>
        /// The origin point marker, of no entity: a circle of radius OriginPointSize about the
        /// origin, crossed by the axes, which alone bounds an empty plan view (as the plan view's
        /// bounds expect).
        /// </summary>
        private static IEntityChangeToken OriginPoint()
        {
            float size = DefaultConstants.Infrastructure.OriginPointSize;
            var marker = new GroupPrimitive("Origin", Guid.Empty, Primitive.VisibilityCheckType.SimpleTest);
            marker.Primitives.Add(new Circle(Mask.MinusOne, PointF.Empty, size));
            marker.Primitives.Add(new Line(Mask.MinusOne, new PointF(-size, 0), new PointF(size, 0)));
            marker.Primitives.Add(new Line(Mask.MinusOne, new PointF(0, -size), new PointF(0, size)));
            return new EntityChangeNode(null, EntityAction.Added, EntityChangeType.Properties) { PrimitiveBuffer = marker };
        }

        /// <summary>
        /// The level as the job tree lists it: a level's group named after it, at the top.
        /// </summary>
        private static IEntityChangeToken Listed(BribeLio level)
        {
            var group = new GroupPrimitive(level.EntityName, level.ID);
            group.MarkAsLevelPrimitive();
            return new EntityChangeNode(level, EntityAction.Added, EntityChangeType.Properties) { ViewType = ViewType.PANORAMA_TREE, PrimitiveBuffer = group };
        }

        /// <summary>
        /// The changes since the last pull that draw something in the view (its views read each
        /// change's primitives).
        /// </summary>
        public PrimitiveChangeBuffer GetDrawingBuffer()
        {
            var buffer = new PrimitiveChangeBuffer();
            foreach (EntityChangeNode change in PullEntityChanges(false))
            {
                if (change.PrimitiveBuffer != null)
                    buffer.Add(change);
            }
            return buffer;
        }

        /// <summary>
        /// The job's layout sheets as they are printed, each drawn for the layout sheet view (none
        /// when the job holds no sheet).
        /// </summary>
        public Daldaren.Shared.Printing.LayoutSheetPrimitiveCollection GetPrintingBuffer()
        {
            var sheets = new Daldaren.Shared.Printing.LayoutSheetPrimitiveCollection();
            foreach (Daldaren.Entity.Layout.ILayoutSheet sheet in jobPortal.Job?.GetAllEntitiesOfType(typeof(Daldaren.Entity.Layout.ILayoutSheet), true) ?? new EntityCollection())
                sheets.Add(new Daldaren.Shared.Printing.LayoutSheetPrimitive(sheet.Properties, (sheet as IDraw)?.GetDrawingBuffer(ViewType.LayoutSheetView, DrawingBufferArgs.Default)) { EntityID = ((IEntity)sheet).ID, JobName = jobPortal.Name });
            return sheets;
        }

        public void ClearLastDrawnPrimitives()
        {
            drawnOnce = false;
            changes.Clear();
        }

        public bool GetEntityVisibility(Guid entityID)
        {
            return !hiddenEntities.Contains(entityID);
        }

        public void SetEntityVisibility(Guid entityID, bool visible)
        {
            if (visible)
                hiddenEntities.Remove(entityID);
            else
                hiddenEntities.Add(entityID);
        }

        public void SetEntityVisibility(IEntityID entity, bool visible)
        {
            SetEntityVisibility(entity.ID, visible);
        }

        #endregion

        /// <summary>
        /// The view's own copies of the switches of its kind of view.
        /// </summary>
        public RuntimeDrawingData[] GetLookupData(VisibilitySwitchesCollection switches, ViewType viewType)
        {
            return switches.Lookup(viewType).Select(data => new RuntimeDrawingData(data)).ToArray();
        }

        #region Held as given
        public Guid[] AlternateEntityIDs { get; set; }
        public ModelingStyle ModelStyle { get; set; }
        public string EntityExtraName { get; set; }
        public float GridSnapSize { get; set; }
        public bool IsSubViewRouter { get; set; }
        public string SelectedHelpTopicName { get; set; }
        public bool RespectCollaborationRules(ViewType viewType) => default;
        public int CompareLevelIDs(Guid levelID1, Guid levelID2) => default;
        public void RestoreVisibilitySwitches(bool savedOnly) { }
        public void RemoveCustomLevelVisibility() { }
        public void UpdateEntityVisibility(Guid viewportID, SwitchInfoCollection switches, EntityVisibilitySwitches entityVisibility) { }
        public IList<Daldaren.Shared.DesignedDialogs.BaseEditorForm> UIEditorForms(ViewType viewType) => default;
        public void HandleInputEventForViewedEntity(UserInput input) { }
        public void CopyVisibilityFrom(IViewRouter other) { }
        public void CreateAllSchemedCommands() { }
        public ViewTypeEntity GetViewTypeEntity(object entity) => default;

        #endregion
    }
}
