/*
 * Manages concrete pads by tying one input command, schemes, labels and entity edits to the host
 * program. Command and user-input calls go to whichever command the ManagerCommands collection
 * marks active. Edit calls go to the entity itself, and on success most of them report a
 * Properties or AreaChanged change to the entity's parent. Display-property notifications queue
 * the schemed parent command for regeneration, and the queue is only drained when
 * ChangesNotificationsComplete arrives. Scheme properties for the job's facility supply both the
 * list of possible schemes and the values applied when the user picks another scheme.
 * AddSubEntityManagers must run before CleanUp, which AbortCommand calls, because CleanUp uses the
 * three sub-managers it creates.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LormeNix.AddIn.Resources;
using LormeNix.DisplayProperties;
using Daldaren.EntityManager;
using Daldaren.EntityManager.Assistant;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.EntityManager.Concrete;
using Daldaren.EntityManager.Concrete.Commands;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.ServiceManager.SchemesTemplates;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

#endregion

namespace EntityManagers
{
    /// <summary>Manager, which is the interface for creating and manipulating concrete pads.</summary>
    [Entity("Concrete", typeof(ConcreteEntity), 700, 1)]
    public class ConcreteManager : EntityManagerBase, IEntityManager, ICommandHandler, IUserInput, IReflectionIdentity, IManagePropertiesUpdate, IManageStructural, IManageDragDropMove, IManageDragDropMovePoint, IManageDragDropMoveSegment, IManageSimpleModify, ICanOverrideCommandState, IManageModify, IManageAreaModify, IManageSelectionFilters, IManagePropertiesChanged, IManageLabels, IManageSchemedInputCommands
    {
        #region Nested Types

        private enum ConcreteCommand
        {
            NoCommand = 0,
            InputConcrete = 1,                 
        }

        #endregion

        #region Private Attributes

        /// <summary>
        /// Backing field for ManagerCommands; stays null until that property is first read.
        /// </summary>
        private ExecutableCommandCollection managerCommands;
        /// <summary>
        /// Creates the collection on first access in PerCommand mode and registers this manager's
        /// command types through AddAssemblyTypes. Every routing and input method reads through
        /// this property, so the collection exists before any command is looked up.
        /// </summary>
        private ExecutableCommandCollection ManagerCommands
        {
            get
            {
                if (managerCommands == null)
                {
                    managerCommands = new ExecutableCommandCollection(ExecutableCommandCollectionMode.PerCommand);
                    managerCommands.AddAssemblyTypes(this);
                }
                return managerCommands;
            }
        }

        private BaseCommand _currentCommand;
        /// <summary>
        /// The getter never returns null. If the field is null it creates a NoCommand with ID -1
        /// bound to the job portal and keeps it. RouteCommand sets this property to the command
        /// being routed.
        /// </summary>
        private BaseCommand CurrentCommand
        {
            get
            {
                if (_currentCommand == null)
                {
                    _currentCommand = new NoCommand(-1, this.JobPortal);
                }
                return _currentCommand;
            }
            set
            {
                _currentCommand = value;
            }
        }

        private IUDLRManager udlrManager;

        /// <summary>
        /// Exposes the UDLR sub-manager that AddSubEntityManagers creates; it is null until that
        /// method has run.
        /// </summary>
        internal IUDLRManager UDLRManager
        {
            get 
            { 
                return udlrManager; 
            }
            set 
            { 
                udlrManager = value; 
            }
        }

        /// <summary>
        /// Set only in AddSubEntityManagers. CleanUp removes its highlights and aborts its command.
        /// </summary>
        private IInteractiveSelectionManager interactiveSelectionManager;

        internal IInteractiveSelectionManager InteractiveSelectionManager
        {
            get
            {
                return interactiveSelectionManager;
            }
        }

        /// <summary>
        /// Set only in AddSubEntityManagers. CleanUp aborts and then closes it.
        /// </summary>
        private IAssistantManager assistantManager;

        internal IAssistantManager AssistantManager
        {
            get
            {
                return assistantManager;
            }
        }

        #endregion

        #region Constructors
        /// <summary>Constructor.</summary>
        public ConcreteManager(IJobPortalEx jobPortal)
            :
            base(jobPortal)
        {
        }
        #endregion

        #region Schemes

        /// <summary>
        /// This text is parsed into a Guid wherever it is used. The same value goes to
        /// SchemedCommandInformation and to the regeneration queue, so a regeneration always
        /// targets the command described there.
        /// </summary>
        private const string schemedParentConcreteCommandID = "B4E3C5A2-1D7F-4E89-B3C6-9A2D8F1E4B07";
        /// <summary>
        /// Filled by AddCommands and returned by IManageSchemedInputCommands.ParentCommand.
        /// </summary>
        private Command schemedParentCommand;

        /// <summary>
        /// Regenerates each queued command once and then sets the queue back to null, so the next
        /// batch of notifications starts empty. If no display properties changed since the last
        /// completion, the list is null and nothing is regenerated.
        /// </summary>
        void IManagePropertiesChanged.ChangesNotificationsComplete()
        {
            if (commandsToRegenerate != null)
            {
                foreach (Guid commandID in commandsToRegenerate)
                {
                    ManageSchemedInputCommandsHelper.RegenerateSchemedCommand(this, commandID);
                }
                commandsToRegenerate = null;
            }
        }

        /// <summary>
        /// A null list means nothing is queued. DisplayPropertiesChanged creates the list when the
        /// first change arrives.
        /// </summary>
        private List<System.Guid> commandsToRegenerate;

        /// <summary>
        /// Every display-property change queues the same parent command, whatever updatedProperties
        /// holds. The Contains check keeps duplicates out, so many notifications in one batch still
        /// lead to a single regeneration.
        /// </summary>
        void IManagePropertiesChanged.DisplayPropertiesChanged(IDisplayProperties updatedProperties)
        {
            if (commandsToRegenerate == null)
            {
                commandsToRegenerate = new List<Guid>();
            }
            //  regenerate concrete upper command
            if (!commandsToRegenerate.Contains(new Guid(schemedParentConcreteCommandID)))
            {
                commandsToRegenerate.Add(new Guid(schemedParentConcreteCommandID));
            }
        }

        /// <summary>
        /// Uses the same queuing path as a change notification, so the regeneration still waits for
        /// ChangesNotificationsComplete.
        /// </summary>
        void IManagePropertiesUpdate.DisplayPropertiesUpdated(IDisplayProperties updatedProperties)
        {
            (this as IManagePropertiesChanged).DisplayPropertiesChanged(updatedProperties);
        }

        /// <summary>
        /// Accepts concrete properties given directly or held inside a DisplayScheme. Anything
        /// else, including a scheme whose properties are of another type, returns false.
        /// </summary>
        bool IManagePropertiesUpdate.IsMyDisplayProperties(IDisplayProperties properties)
        {
            // Check if this is concrete properties or scheme with concrete properties
            if (properties is Daldaren.Shared.DisplayProperties.DisplayConcreteProperties)
            {
                return true;
            }

            Daldaren.EntityManager.DisplayScheme displayScheme = properties as Daldaren.EntityManager.DisplayScheme;
            if (displayScheme != null && displayScheme.SchemeDisplayProperties is Daldaren.Shared.DisplayProperties.DisplayConcreteProperties)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region IManagerStructural

        /// <summary>
        /// Structural connection updates are accepted and ignored.
        /// </summary>
        void IManageStructural.UpdatedConnections(IConnectionList connectionList)
        {
        }
        #endregion

        #region Commands

        /// <summary>Add the commands supported by the entity.</summary>
        public override void AddCommands()
        {
            // Defines one top-level command from InputConcreteCommand with a fixed Guid, a
            // localized name and an icon. It is offered in the 3D elevation view, under the
            // Concrete menu category, on all bars.
            Command parentCommand = new Command(
                ManagerCommands.CreateCommandDefinition(typeof(InputConcreteCommand), new Guid("F7EB7EFF-40A9-455B-B237-8116C06B977A"), ConcreteStrings.InputConcreteCommand_Name, "concrete.inputConcrete.ico"),
                ViewType.Elevation3D,
                MenuCategories.Concrete,
                BarCategories.All,
                0,
                1
                );
            AllValidCommands.Add(parentCommand);
            // Kept so the schemed-command helper can get it through ParentCommand; until
            // AddCommands runs, that property returns null.
            schemedParentCommand = parentCommand;

            // Runs after the definition is created, so the collection instantiates commands that
            // include InputConcreteCommand.
            ManagerCommands.InstantiateAllCommands(JobPortal, this);
        }
        #endregion

        #region Sub-Managers
        /// <summary>Add sub-managers.</summary>
        public override void AddSubEntityManagers()
        {
            // Each sub-manager is stored in a field and also added to AssistantManagers. CleanUp
            // reads these fields directly, so they must be set before any abort.
            udlrManager = UDLRManagerFactory.NewInstance(JobPortal);
            this.AssistantManagers.Add(udlrManager);

            interactiveSelectionManager = InteractiveSelectionFactory.NewInstance(JobPortal);
            this.AssistantManagers.Add(interactiveSelectionManager);

            assistantManager = AssistantManagerFactory.NewInstance(JobPortal);
            AssistantManagers.Add(assistantManager);
        }
        #endregion

        #region ICommandHandler Members

        /// <summary>Route the command to the appropriate sub command.</summary>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            // IDs that are not in the collection return false, and the active command stays as it
            // was.
            if (!ManagerCommands.ContainsID(command.CommandID))
            {
                return false;
            }

            // The collection's active command and CurrentCommand are set to the same entry before
            // routing. The result returned is the command's own routing result.
            ManagerCommands.SetActiveCommand(command.CommandID);
            this.CurrentCommand = ManagerCommands[command.CommandID];

            return ManagerCommands[command.CommandID].RouteCommand(command, viewType);
        }

        /// <summary>Check if there is a current command active.</summary>
        public override bool HasActiveCommand()
        {
            // True only when a command is active, it is not the NoCommand placeholder, and it has
            // not reported completion.
            return ManagerCommands.ActiveCommand != null && !(ManagerCommands.ActiveCommand is NoCommand) && !ManagerCommands.ActiveCommand.CommandComplete;
        }

        /// <summary>Get the command id of the current command.</summary>
        public override int GetCurrentCommandID()
        {
            // Returns whatever ID the collection holds as active; HasActiveCommand is not checked
            // first.
            return ManagerCommands.ActiveCommandID;
        }

        /// <summary>Check if this is my command.</summary>
        public override bool IsMyCommand(int commandID)
        {
            return ManagerCommands.ContainsID(commandID);
        }
        #endregion

        #region IUserInput Members
        /// <summary>Get the next command step.</summary>
        public override CommandStep GetNextCommandStep()
        {
            // Returns an empty CommandStep when nothing is active, otherwise asks the active
            // command for its next step. The input handlers below follow the same pattern: without
            // an active command they return false, otherwise they pass the call on.
            if (!ManagerCommands.HasActiveCommand)
                return new CommandStep();

            return ManagerCommands.ActiveCommand.GetNextCommandStep();
        }

        /// <summary>Handle the input from the user as specified in the command step.</summary>
        public override bool CommandStepUserResults(CommandStep step)
        {
            if (!ManagerCommands.HasActiveCommand)
                return false;

            return ManagerCommands.ActiveCommand.CommandStepUserResults(step);
        }

        /// <summary>Handle the mouse button event.</summary>
        public override bool MouseButton(UserInput input)
        {
            if (!ManagerCommands.HasActiveCommand)
                return false;

            return ManagerCommands.ActiveCommand.MouseButton(input);
        }

        /// <summary>Handle the mouse move event.</summary>
        public override bool MouseMove(UserInput info)
        {
            if (!ManagerCommands.HasActiveCommand)
                return false;

            return ManagerCommands.ActiveCommand.MouseMove(info);
        }

        /// <summary>Handle the input event.</summary>
        public override bool InputEvent(UserInput info)
        {
            if (!ManagerCommands.HasActiveCommand)
                return false;

            return ManagerCommands.ActiveCommand.InputEvent(info);
        }

        /// <summary>Aborts the current command.</summary>
        public override bool AbortCommand()
        {
            // Stays false when no command is active or the active command's Abort refuses.
            bool aborted = false;

            if (ManagerCommands.HasActiveCommand)
            {
                aborted = ManagerCommands.ActiveCommand.Abort();
            }

            // The collection is cleared and CleanUp runs even when nothing was active, so
            // sub-manager highlights and handlers are reset on every abort.
            ManagerCommands.ClearActiveCommand();
            CleanUp();

            return aborted;
        }
        #endregion



        /// <summary>Is this my entity.</summary>
        public override bool IsMyEntity(IEntity entity)
        {
            // Ownership is decided by runtime type alone.
            return entity is ConcreteEntity;
        }

        /// <summary>Get the DisplayProperties for the entity.</summary>
        public override DisplayPropertiesBase GetDisplayProperties(IEntity entity)
        {
            // Stays null for entities that are not ConcreteEntity.
            DisplayPropertiesBase def = null;

            ConcreteEntity myEntity = entity as ConcreteEntity;
            if (myEntity != null)
            {
                // Wraps a new ConcreteProperties built from the entity's properties and lists the
                // available scheme names. Each call queries the scheme template manager again
                // through GetSchemedConcreteProperties.
                def = new DisplayConcreteProperties(new ConcreteProperties(myEntity.Properties))
                {
                    PossibleSchemes = GetSchemedConcreteProperties().Select(a => { return a.Item1; }).ToList()
                };                
            }

            return def;
        }

        /// <summary>Set the DisplayProperties for the specified entity.</summary>
        public override bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
        {
            bool output = false;

            ConcreteEntity myEntity = entity as ConcreteEntity;
            if (myEntity != null)
            {
                // Takes the concrete properties out of whatever display properties object was
                // passed in.
                ConcreteProperties updatedConcreteProperties = displayProperties.FindProperties<DisplayConcreteProperties>().ContainedProperties;

                // When the user picked another scheme name and a scheme with that name exists, the
                // scheme's stored values replace all edited values. If no such scheme is found,
                // the edited values are kept together with the new name.
                if (updatedConcreteProperties.SelectedSchemeName != myEntity.Properties.SelectedSchemeName)
                {
                    ConcreteProperties foundSchemedProperties = FindSchemedProperties(updatedConcreteProperties.SelectedSchemeName);
                    if (foundSchemedProperties != null)
                    {
                        updatedConcreteProperties = foundSchemedProperties;
                    }
                }

                bool from3DComponentRegeneration = false;

                // A change of depth or elevation is reported as AreaChanged, anything else as
                // Properties. For example, depth 4 to 6 gives AreaChanged, while only a new colour
                // with the same depth and elevation gives Properties.
                if (myEntity.Properties.Depth != updatedConcreteProperties.Depth || myEntity.Properties.Elevation != updatedConcreteProperties.Elevation)
                {
                    from3DComponentRegeneration = true;
                }

                // The entity gets a new ConcreteProperties built from the chosen values instead of
                // the object taken from the display properties.
                myEntity.Properties = new ConcreteProperties(updatedConcreteProperties);
                this.JobPortal.Job.EntityChanged(myEntity, from3DComponentRegeneration ? EntityChangeType.AreaChanged : EntityChangeType.Properties);
            }

            return output;
        }

        #region IManageDragDropMove Members
        /// <summary>Get the Drag Drop information to use in moving the entity.</summary>
        public DragDropMoveEntityArgs GetDragDropInformation(IDragDropMove entity, UserInput info)
        {
            // Uses the buffer last drawn for this view type. When that is null, a buffer is built
            // with default drawing arguments.
            PrimitiveBuffer displayEntity = (entity as EntityBase).LastDrawnPrimitives.GetBuffer(info.ViewType);
            if (displayEntity == null)
            {
                //  this happens when the object is unselected
                displayEntity = (entity as IDraw).GetDrawingBuffer(info.ViewType, DrawingBufferArgs.Default);
            }
            // The drag runs with no cursor constraint.
            DragDropMoveEntityArgs output = new DragDropMoveEntityArgs(
                displayEntity,
                InteractiveCursorPrimitive.ConstraintType.None,
                null,
                true);
            return output;
        }

        /// <summary>Transforms the entity to the new location specified by the transformation.</summary>
        public bool DragDropMoveTransform(IDragDropMove entity, ITransform transform)
        {
            // The parent is told of a Properties change only when the entity accepts the
            // transform.
            bool output = entity.DragDropMoveTransform(transform);
            if (output)
            {
                entity.Parent.EntityChanged(entity, EntityChangeType.Properties);
            }
            return output;
        }
        #endregion

        #region IManageDragDropMovePoint Members
        /// <summary>Get the Drag Drop point information to use in moving the entity's point.</summary>
        public DragDropMovePointArgs GetDragDropPointInformation(IDragDropMovePoint entity, UserInput info)
        {
            DragDropMovePointArgs output = null;
            // Point dragging is offered only in plan view; every other view gets null.
            if (info.ViewType == ViewType.Plan)
            {
                ConcreteEntity concrete = entity as ConcreteEntity;

                PolygonN poly = new Daldaren.Geometry.PolygonN(concrete.PlanPolygon);

                // Both arrays refer to the same array object, so filling displayPts fills
                // highlightPts as well.
                PointF[] displayPts = new PointF[concrete.PlanPolygon.NumPoints];
                PointF[] highlightPts = displayPts;



                // Copies each plan vertex as a PointF; a four-vertex pad gives four drag handles
                // in vertex order.
                for (int i = 0; i < concrete.PlanPolygon.NumPoints; i++)
                {
                    displayPts[i] = (PointF)concrete.PlanPolygon[i];
                }
                highlightPts = displayPts; //  must be the same



                // Points are dragged as type Z with no cursor constraint.
                output = new DragDropMovePointArgs(displayPts, highlightPts, DragDropMovePointArgs.DragPointType.Z, InteractiveCursorPrimitive.ConstraintType.None, null, true);
            }

            return output;
        }

        /// <summary>Transforms the entity to the new location specified by the transformation.</summary>
        public bool DragDropMovePointTransform(IDragDropMovePoint entity, int pointIndex, ITransform transform)
        {
            ConcreteEntity myEntity = entity as ConcreteEntity;
            // The point index is passed to the entity as given; a successful move is reported as a
            // Properties change.
            bool output = myEntity.DragDropMovePointTransform(pointIndex, transform);
            
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.Properties);
            }
            return output;
        }
        #endregion

        #region IManageDragDropMoveSegment Members
        /// <summary>Get the Drag Drop line information to use in moving the entity.</summary>
        public DragDropMoveSegmentArgs GetDragDropSegmentInformation(IDragDropMoveSegment entity, UserInput info)
        {
            ConcreteEntity concrete = entity as ConcreteEntity;
            // The polygon is closed, so there is one segment per vertex.
            int concreteSegCount = concrete.PlanPolygon.NumPoints;
            LineSeg[] lines = new LineSeg[concreteSegCount];
            for (int i = 0; i < concreteSegCount; i++)
            {
                // Wraps the last vertex back to the first. With four points, i = 3 gives pt2 = 0,
                // so segment index i always starts at vertex i.
                int pt2 = i + 1 < concreteSegCount ? i + 1 : 0;
                lines[i] = new LineSeg(concrete.PlanPolygon[i], concrete.PlanPolygon[pt2]);
            }
            // Segments are offered with no cursor constraint.
            DragDropMoveSegmentArgs output = new DragDropMoveSegmentArgs(lines, InteractiveCursorPrimitive.ConstraintType.None, true, true);
            return output;
        }

        /// <summary>Transforms the entity to the new location specified by the transformation.</summary>
        public bool DragDropMoveSegmentTransform(IDragDropMoveSegment entity, int segIndex, ITransform transform, TransformSegmentArgs args)
        {
            ConcreteEntity myEntity = entity as ConcreteEntity;
            // A successful segment move is reported as a Properties change, not AreaChanged.
            bool output = myEntity.DragDropMoveSegmentTransform(segIndex, transform, args);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.Properties);
            }
            return output;
        }

        /// <summary>Gets the constraint segment for drag drop of the specified segment.</summary>
        public LineSeg GetConstraintSegment(IDragDropMoveSegment entity, int segIndex)
        {
            // No constraint segment is supplied for any segment.
            return null;
        }
        #endregion

        #region IManageSimpleModify Members
        /// <summary>Are overrides enabled for the specified command.</summary>
        public override bool OverridesEnabled(GeometricEditCommand cmdID)
        {
            // The listed move, rotate, mirror, scale, offset, elevation, paste, dolly and stretch
            // commands are enabled here; any other command falls back to the base class.
            switch (cmdID)
            {
                case GeometricEditCommand.Move:
                case GeometricEditCommand.RotateCounterClockwise:
                case GeometricEditCommand.RotateClockwise:
                case GeometricEditCommand.Mirror:
                case GeometricEditCommand.Scale:
                case GeometricEditCommand.Offset:
                case GeometricEditCommand.ElevationOffset:
                case GeometricEditCommand.PasteSpecial:
                case GeometricEditCommand.Dolly:
                case GeometricEditCommand.Stretch:
                    {
                        return true;
                    }
            }

            return base.OverridesEnabled(cmdID);
        }

        /// <summary>Delete the entity.</summary>
        public bool Delete(ISimpleModify myEntity)
        {
            // Delete, Copy, Cut and AssignToLevel pass straight to the entity and report no change
            // to the parent.
            return myEntity.Delete();
        }

        /// <summary>Transform the entity.</summary>
        public bool GeometricTransform(IModify myEntity, ITransform transform)
        {
            bool output = myEntity.GeometricTransform(transform);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.Properties);
            }
            return output;
        }

        /// <summary>Copy the entity.</summary>
        public IModify Copy(IModify myEntity)
        {
            return myEntity.Copy();
        }

        /// <summary>Cut the entity.</summary>
        public bool Cut(IModify myEntity)
        {
            return myEntity.Cut();
        }

        /// <summary>Paste the entity.</summary>
        public bool Paste(IModify myEntity, ITransform transform)
        {
            // Paste applies the transform the same way GeometricTransform does, and reports a
            // Properties change on success.
            bool output = myEntity.GeometricTransform(transform);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.Properties);
            }
            return output;
        }

        /// <summary>Change the entity to the specified level.</summary>
        public bool AssignToLevel(IModify myEntity, BribeLio level)
        {
            return myEntity.AssignToLevel(level);
        }

        /// <summary>Elevate the entity by the specified distance.</summary>
        public bool Elevate(IModify myEntity, float distance)
        {
            // A successful elevation change is reported as Properties, even though it moves the
            // pad vertically.
            bool output = myEntity.Elevate(distance);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.Properties);
            }
            return output;
        }
        #endregion

        #region IManageAreaModify Members
        /// <summary>Offset the specific entities line by the specified transform.</summary>
        public bool OffsetLine(IAreaModify myEntity, HitTestDetail detail, ITransform transform)
        {
            // Each area edit below calls the entity's own method and reports AreaChanged only when
            // that call returns true. A failed edit sends no notification.
            bool output = myEntity.OffsetLine(detail, transform);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.AreaChanged);
            }
            return output;
        }

        /// <summary>Move the entity point by the specified transform.</summary>
        public bool MovePoint(IAreaModify myEntity, HitTestDetail detail, ITransform transform)
        {
            bool output = myEntity.MovePoint(detail, transform);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.AreaChanged);
            }
            return output;
        }

        /// <summary>Move the entity line by the specified transform.</summary>
        public bool MoveLine(IAreaModify myEntity, HitTestDetail detail, ITransform transform)
        {
            bool output = myEntity.MoveLine(detail, transform);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.AreaChanged);
            }
            return output;
        }

        /// <summary>Split the entity line into equal pieces.</summary>
        public bool SplitEqually(IAreaModify myEntity, HitTestDetail detail, int numSegs)
        {
            // numSegs is passed to the entity unchanged.
            bool output = myEntity.SplitEqually(detail, numSegs);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.AreaChanged);
            }
            return output;
        }

        /// <summary>Split the entity line into specified length pieces.</summary>
        public bool Split(IAreaModify myEntity, HitTestDetail detail, float distance)
        {
            bool output = myEntity.Split(detail, distance);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.AreaChanged);
            }
            return output;
        }

        /// <summary>Add the specified point to the entity.</summary>
        public bool AddPoint(IAreaModify myEntity, HitTestDetail detail, FPoint pointToAdd)
        {
            bool output = myEntity.AddPoint(detail, pointToAdd);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.AreaChanged);
            }
            return output;
        }

        /// <summary>Delete the specified point from the entity.</summary>
        public bool DeletePoint(IAreaModify myEntity, HitTestDetail detail)
        {
            bool output = myEntity.DeletePoint(detail);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.AreaChanged);
            }
            return output;
        }

        /// <summary>Delete the specified line from the entity.</summary>
        public bool DeleteLine(IAreaModify myEntity, HitTestDetail detail)
        {
            bool output = myEntity.DeleteLine(detail);
            if (output)
            {
                myEntity.Parent.EntityChanged(myEntity, EntityChangeType.AreaChanged);
            }
            return output;
        }
        #endregion

        #region IManageSelectionFilters Members
        /// <summary>Gets the selection filters available for this type of entity.</summary>
        public DialogSelectionFilter[] GetSelectionFilters(Type entityType)
        {
            // Uses the default filters for this manager and entity type.
            return DialogSelectionFilter.GetDefaultSelectionFilters(this, entityType);
        }
        #endregion

        #region IManageLabels Members

        /// <summary>
        /// The entity argument is not used: every concrete entity in the job is relabeled. All
        /// labels are reset to "&lt;unlabeled&gt;" with index -1 in the first loop before any new
        /// label is parsed in the second.
        /// </summary>
        void IManageLabels.Relabel(IEntityLabel entity, ArrayList invalidLabels)
        {
            //  Since concrete is the only label in the concrete3D family of entities
            //  all concrete entities are relabeled together

            IEnumerable filtered = EntityEnumerableUtilities.Filter<ConcreteEntity>(JobPortal.Job.Entities, true);

            //  Reset existing labels to unlabeled
            foreach (ConcreteEntity concreteEntity in filtered)
            {
                JobPortal.Managers.LabelManager.SetLabelText(concreteEntity, "<unlabeled>", -1);
            }

            //  Add relabeling request to each concrete
            foreach (ConcreteEntity concreteEntity in filtered)
            {
                (this as IManageLabels).NewLabelRequested(concreteEntity, invalidLabels);
            }
        }

        /// <summary>
        /// A null entity is ignored. The label settings come from the current level, created from
        /// the entity's own settings type, and the label text is parsed from their
        /// InternalTemplate.
        /// </summary>
        void IManageLabels.NewLabelRequested(IEntityLabel entity, ArrayList invalidLabels)
        {
            if (entity != null)
            {
                DisplayLabelSettingsBase displayLabelSettings = JobPortal.Job.CurrentLevel.CreatePropertiesFromType(entity.LabelSettingsType) as DisplayLabelSettingsBase;
                JobPortal.Managers.LabelManager.ParseAndSetLabel(entity, displayLabelSettings.InternalTemplate);
            }
        }

        /// <summary>
        /// Concrete entities get the localized concrete name.
        /// </summary>
        string IManageLabels.LabelTypeName(IEntityLabel entity)
        {
            if (entity is ConcreteEntity)
            {
                return AddInStrings.Text(ConcreteStrings.Concrete);
            }

            return string.Empty;    // To avoid duplicates in the Label Settings property page, NEVER EVER return null as the type name.
        }

        /// <summary>
        /// Label text changes are accepted and ignored.
        /// </summary>
        void IManageLabels.LabelTextChanged(IEntityLabel entity)
        {
        }

        #endregion

        #region IEntityManager Members

        /// <summary>
        /// Parses and replaces manager-specific tokens in the label text for the specified entity.
        /// </summary>
        public override string ParseManagerSpecificLabelTokens(IEntityLabel entity, string labelText)
        {
            // Null label text is replaced by a localized "not valid" string. Any other text is
            // returned unchanged, so no manager-specific tokens are substituted here.
            if (labelText == null)
            {
                return AddInStrings.Text(ConcreteStrings.Concrete_Label_NoValid);
            }
            return labelText;
        }

        #endregion

        #region IManageSchemedInputCommands Members

        /// <summary>
        /// Yields exactly one entry, which ties DisplayConcreteProperties to the schemed parent
        /// Guid in the 3D elevation view with a localized title and an icon.
        /// </summary>
        IEnumerable<SchemedCommandInfo> IManageSchemedInputCommands.SchemedCommandInformation
        {
            get
            {
                yield return new SchemedCommandInfo(typeof(DisplayConcreteProperties),
                1,
                    AddInStrings.Text(ConcreteStrings.ConcreteSchemes),
                    "3D.solidView.ico",
                    ViewType.Elevation3D,
                    new Guid(schemedParentConcreteCommandID),
                    null,
                    false
                    );
            }
        }

        /// <summary>
        /// Returns the command stored by AddCommands, or null before that method has run.
        /// </summary>
        Command IManageSchemedInputCommands.ParentCommand
        {
            get
            {
                return schemedParentCommand;
            }
        }

        /// <summary>
        /// Gives the schemed-command helper the same job portal that the base class holds.
        /// </summary>
        IJobPortalEx IManageSchemedInputCommands.JobPortal
        {
            get
            {
                return JobPortal;
            }
        }

        /// <summary>
        /// Returns null when there is no scheme with that name, the matching name is empty, or its
        /// properties are null. For example, with schemes "A" and "B", asking for "B" returns new
        /// properties built from B's values and named "B", while asking for "C" returns null.
        /// </summary>
        internal ConcreteProperties FindSchemedProperties(string schemeName)
        {
            // When several schemes share a name, the first one in the list is used.
            Tuple<string, ConcreteProperties> mySchemePrpoerties = GetSchemedConcreteProperties().Where(a => a.Item1 == schemeName).FirstOrDefault();
            if (mySchemePrpoerties != null && !string.IsNullOrEmpty(mySchemePrpoerties.Item1) && mySchemePrpoerties.Item2 != null)
            {
                return new ConcreteProperties(mySchemePrpoerties.Item2) { SelectedSchemeName = mySchemePrpoerties.Item1 };
            }

            return null;
        }

        /// <summary>
        /// Lists name and properties pairs for every concrete scheme of the current facility, in
        /// the order the template manager returns them.
        /// </summary>
        internal List<Tuple<string, ConcreteProperties>> GetSchemedConcreteProperties()
        {
            //  all the scheme name and properties
            List<Tuple<string, ConcreteProperties>> schemedProperties = new List<Tuple<string, ConcreteProperties>>();
            // Schemes are looked up by the full type name of DisplayConcreteProperties together
            // with the job's FacilityID, and each item is cast to Scheme.
            IEnumerable<Daldaren.EntityManager.Scheme> schemes = SchemeTemplateManager.GetSchemeListForFacility(typeof(DisplayConcreteProperties).ToString(), JobPortal.Job.FacilityID).Cast<Daldaren.EntityManager.Scheme>();
            foreach (Daldaren.EntityManager.Scheme scheme in schemes)
            {
                // The scheme name is written onto the object returned by scheme.Properties before
                // that object is paired with the name.
                ConcreteProperties concreteProperties = scheme.Properties as ConcreteProperties;
                concreteProperties.SelectedSchemeName = scheme.Name;
                schemedProperties.Add(new Tuple<string, ConcreteProperties>(scheme.Name, concreteProperties));
            }
            return schemedProperties;
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Cleans up any lingering lower sub-manager state coordinated by 
        /// the concrete manager.
        /// </summary>
        internal void CleanUp()
        {
            // Clear any highlights, and request the InteractiveSelectionManager
            // abort its current command
            InteractiveSelectionManager.RemoveAllHighlights();
            (InteractiveSelectionManager as IUserInput).AbortCommand();

            // Remove and notification handlers, and abort any UDLR
            // command states currently being managed.
            udlrManager.UDLRPointCompleteHandler = null;
            // Both completion handlers are cleared before the UDLR abort. udlrManager,
            // interactiveSelectionManager and assistantManager must already be set by
            // AddSubEntityManagers.
            udlrManager.UDLRInputCompleteHandler = null;
            (udlrManager as IUserInput).AbortCommand();

            // Shutdown any current assistant state we are managing
            (assistantManager as IUserInput).AbortCommand();
            // The assistant is aborted first and then closed.
            assistantManager.CloseCommand();
        }

        #endregion

        /// <summary>
        /// Builds the pad from a new copy-constructed properties object and a polygon made from the
        /// points. The label is created before the entity is added to the current level, and the
        /// new entity is returned. This method sends no EntityChanged notification.
        /// </summary>
        internal static ConcreteEntity MakeConcrete(FPoint[] points, ConcreteProperties concreteProps, IJobPortalEx JobPortal)
        {
            ConcreteEntity concrete = new ConcreteEntity();
            concrete.Properties = new Daldaren.Shared.DisplayProperties.ConcreteProperties(concreteProps);
            concrete.PlanPolygon = new PolygonN(points);
            CreateLabel(concrete, JobPortal);

            JobPortal.Job.CurrentLevel.AddEntity(concrete);
            return concrete;
        }

        /// <summary>
        /// The label is attached to the entity before its text is parsed, since ParseLabel receives
        /// the concrete and SetLabelText sets that entity's label text. CreateLocation runs last,
        /// after the text is set.
        /// </summary>
        internal static void CreateLabel(ConcreteEntity concrete, IJobPortalEx JobPortal)
        {
            ILabelManager mgr = JobPortal.Managers.LabelManager;
            // Starts at -1 and is overwritten by the out parameter of ParseLabel.
            int index = -1;

            // CREATE LABEL

            // set line Settings
            Daldaren.Shared.DisplayProperties.DisplayConcreteLabelSettings lineSettings = JobPortal.Job.CreatePropertiesFromType(typeof(Daldaren.Shared.DisplayProperties.DisplayConcreteLabelSettings)) as Daldaren.Shared.DisplayProperties.DisplayConcreteLabelSettings;

            // create label
            Daldaren.Entity.ILabel lab = mgr.NewInstance(lineSettings, concrete);
            // The same detail mask, built from the concrete family and the concrete label line ID,
            // is used for both Mask and ColorMask.
            Mask detailMask = Types.MaskDetail(ConcreteFamily.Concrete, ConcreteLabelLineIDs.ConcreteLabel);
            lab.Mask = detailMask;
            lab.ColorMask = detailMask;
            concrete.Label = lab;

            string myLabel = mgr.ParseLabel(concrete, lineSettings.InternalTemplate, out index);
            mgr.SetLabelText(concrete, myLabel, index);

            concrete.Label.CreateLocation();
        }
    }

}
