/*
 * Runs the optional "smart move" step that follows a move of entities, where connected entities
 * are also stretched or moved along the same direction. InitiateSmartMove checks the setting and
 * the moved entities, stores the move in a SmartMoveCommandDetails and auto-selects connected,
 * advanced and area entities. GetNextCommandStep then runs interactive selection, where each click
 * cycles an entity through Stretch, Move and no action. A right click switches to early edits,
 * which build the pending updates and send them to the owning managers. A later PerformLateEdits
 * call sends the remaining updates and resets everything through AbortCommand.
 */
using System;
using LormeNix.DisplayProperties;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Resources;
using Daldaren.ToolManager;

namespace Daldaren.EntityManager.Assistant {

	#region Helper Classes

	/// <summary>
	/// Holds the move for one smart move command: a unit direction and a separate distance, the
	/// entities the user moved, and the view type at the start.
	/// </summary>
	internal class SmartMoveCommandDetails {
		private Vector3D moveDirection;
		private float moveDistance;
		private EntityCollection movedEntities;
		private ViewType currentViewType;

		public Vector3D MoveDirection { get { return moveDirection; } set { moveDirection = value; } }
		public float MoveDistance { get { return moveDistance; } set { moveDistance = value; } }
		public EntityCollection MovedEntities { get { return movedEntities; } set { movedEntities = value; } }
		public ViewType CurrentViewType { get { return currentViewType; } set { currentViewType = value; } }
	}

	/// <summary>
	/// Pairs a smart-move entity with one of its connection objects.
	/// </summary>
	public class SmartMoveConnection {
		private ISmartMove entity;
		private IConnectionObject connection;

		public SmartMoveConnection(ISmartMove smartMoveEntity, IConnectionObject conn) {
			entity = smartMoveEntity;
			connection = conn;
		}

		public ISmartMove Entity { get { return entity; } }
		public IConnectionObject Connection { get { return connection; } }
	}

	/// <summary>
	/// Typed wrapper over CollectionBase for SmartMoveConnection items; Add returns the index of
	/// the new item.
	/// </summary>
	public class SmartMoveConnectionCollection : System.Collections.CollectionBase {
		public int Add(SmartMoveConnection obj) {
			return List.Add(obj);
		}

		public bool Contains(SmartMoveConnection obj) {
			return List.Contains(obj);
		}

		public void Remove(SmartMoveConnection obj) {
			List.Remove(obj);
		}

		public SmartMoveConnection this[int index] {
			get { return (SmartMoveConnection)List[index]; }
			set { List[index] = value; }
		}
	}

	#endregion

	#region Smart Move Manager

	internal partial class SmartMoveManager : EntityManagerBase, ISmartMoveManager {
		/// <summary>
		/// The numeric values are also what GetCurrentCommandID returns, so NoCommand is 0 and
		/// DoingSmartMove is 1.
		/// </summary>
		private enum SmartMoveCommand {
			NoCommand = 0,
			DoingSmartMove = 1
		}

		/// <summary>
		/// Step of the smart move flow; InitiateSmartMove, MouseButton, GetNextCommandStep and
		/// AbortCommand move it between values.
		/// </summary>
		private enum SmartMoveState {
			SelectSmartMoveEntities,
			DoEarlyEdits,
			WaitingForLateEdits,
			DoLateEdits,
			Done
		}

		// memeber variables
		private SmartMoveCommand currentCommand;
		/// <summary>
		/// Starts as Done, so no step runs until InitiateSmartMove sets SelectSmartMoveEntities.
		/// </summary>
		private SmartMoveState inputState = SmartMoveState.Done;

		/// <summary>
		/// Each entry is keyed by entity and segment index (-1 when not an area segment) and
		/// carries its current action and highlight type.
		/// </summary>
		private SmartMoveSelectionCollection selectedSmartMoves = new SmartMoveSelectionCollection();
		private SmartMoveUpdatesBuilder pendingUpdates = new SmartMoveUpdatesBuilder();

		/// <summary>
		/// Optional callbacks fired after the early and the late updates have been sent to the
		/// owning managers.
		/// </summary>
		private SmartMoveEditsCompleteDelegate earlyEditsCompleteHandler;
		private SmartMoveEditsCompleteDelegate lateEditsCompleteHandler;

		private IInteractiveSelectionManager interactiveSelectionManager; // The InteractiveSelectionManager handles the highlighting.
		private SmartMoveCommandDetails commandDetails;
		/// <summary>
		/// Copied from the program settings when a smart move starts; when false, entities not
		/// visible in the current view are skipped by auto-selection.
		/// </summary>
		private bool editNonVisibleObjects;

		#region Constructor & Destructor

		public SmartMoveManager(IJobPortalEx jobPortal) :
			base(jobPortal) {
		}

		#endregion Constructor & Destructor

		#region Manager Methods

		public override void AddCommands() {
		}

		public override void AddSubEntityManagers() {
			// Create an instance of InteractiveSelectionManager to be used for handling
			// all the highlighting and object detection functionality within iFrame.
			interactiveSelectionManager = InteractiveSelection.InteractiveSelectionFactory.NewInstance(base.JobPortal);
			// Registering the selection manager as an assistant manager is what lets
			// StartInteractiveSelection and the highlight calls below work.
			AssistantManagers.Add(interactiveSelectionManager);
		}

		public override bool MouseButton(UserInput info) {
			bool usedInput = false;
			// A right click only ends the selection step; in every other state the click is left
			// to other managers.
			if ((inputState == SmartMoveState.SelectSmartMoveEntities) && (info.RightButtonDown)) {
				// Since we know all the smart move objects that were automatically selected,
				// we can now do the smart move's early edits.
				inputState = SmartMoveState.DoEarlyEdits;
				// Returning true consumes the click; the next GetNextCommandStep call then runs
				// the early edits.
				usedInput = true;
			}
			return usedInput;
		}
		public override bool MouseMove(UserInput info) {
			return false;
		}

		public override bool RouteCommand(Command command, ViewType viewType) {
			return false;
		}

		public override CommandStep GetNextCommandStep() {
			CommandStep step = new CommandStep();
			if (currentCommand != SmartMoveCommand.NoCommand) {
				if (currentCommand == SmartMoveCommand.DoingSmartMove) {
					// Only two states act here; WaitingForLateEdits, DoLateEdits and Done give
					// back an empty step.
					switch (inputState) {
						case SmartMoveState.SelectSmartMoveEntities:
							step.Prompt = Strings.Text(Strings.ID.Selection_SmartMove);
							SmartMoveSelection();
							break;
						case SmartMoveState.DoEarlyEdits:
							// Updates are built from the selections as they stand now, so later
							// toggles do not reach the early edits.
							BuildUpdates();
							PerformSmartMoveEarlyEdits();
							// The late edits are not started here; they run when PerformLateEdits
							// is called from outside.
							inputState = SmartMoveState.WaitingForLateEdits;
							break;
					}
				}
			}
			return step;
		}

		public override bool CommandStepUserResults(CommandStep step) {
			return false;
		}

		public override bool AbortCommand() {
			SelectedSmartMoves.Clear();
			PendingUpdates.Clear();
			// Highlights and the selection manager are only touched when a command was active and
			// the selection manager exists.
			if (interactiveSelectionManager != null && currentCommand != SmartMoveCommand.NoCommand) {
				InteractiveSelectionManager.RemoveAllHighlights();
				InteractiveSelectionManager.AbortCommand();
			}
			currentCommand = SmartMoveCommand.NoCommand;
			inputState = SmartMoveState.Done;
			// Always reports success; after this call HasActiveCommand is false and inputState is
			// Done.
			return true;
		}

		public override bool InputEvent(UserInput info) {
			bool usedInput = false;
			return usedInput;
		}

		public override bool IsMyEntity(IEntity entity) {
			return false;
		}

		public override DisplayPropertiesBase GetDisplayProperties(IEntity entity) {
			return null;
		}

		public override bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties) {
			return false;
		}

		public override bool IsMyCommand(int commandID) {
			return false;
		}

		public override void UpdateUIClues(Command cmd, IUICommandArgs args) {
		}

		public override bool HasActiveCommand() {
			return currentCommand != SmartMoveCommand.NoCommand;
		}

		public override int GetCurrentCommandID() {
			return (int)currentCommand;
		}

		/// <summary>
		/// Accepts input in 2D and 3D views.
		/// </summary>
		public override ViewType ValidViewsForInput { get { return ViewType.ALL_2D_3D_BOTH; } }

		public override bool AssistantManagerOnly { get { return true; } }

		public override string GetFriendlyName() {
			return Strings.Text(LocalizedStrings.Strings.ID.QuickMenu_SmartMove);
		}

		#endregion Manager Methods

		#region Properties

		private IInteractiveSelectionManager InteractiveSelectionManager { get { return interactiveSelectionManager; } }
		private SmartMoveSelectionCollection SelectedSmartMoves { get { return selectedSmartMoves; } }
		private SmartMoveCommandDetails CommandDetails { get { return commandDetails; } set { commandDetails = value; } }
		private bool EditNonVisibleObjects { get { return editNonVisibleObjects; } set { editNonVisibleObjects = value; } }
		private SmartMoveUpdatesBuilder PendingUpdates { get { return pendingUpdates; } }

		#endregion Properties

		#region ISmartMoveManager Members

		public void InitiateSmartMove(EntityCollection movedEntities, Vector3D moveVector) {
			// Does nothing when smart move is turned off in the editing settings or when no moved
			// entity, searched recursively, can trigger it.
			if (JobPortal.EditingSettings.SmartMove) {
				bool canInitiate = false;

				// Look to see if any of the moved entities can trigger a smart move. If so, then kick-off the smart move.
				foreach (ISmartMove smartMove in movedEntities.GetAllEntitiesOfType(typeof(ISmartMove), true)) {
					if (smartMove.CanTriggerSmartMove) {
						canInitiate = true;
						break;
					}
				}
				if (canInitiate) {
					currentCommand = SmartMoveCommand.DoingSmartMove;
					inputState = SmartMoveState.SelectSmartMoveEntities;

					CommandDetails = new SmartMoveCommandDetails();
					CommandDetails.MovedEntities = movedEntities;

					// The distance is taken before normalising, as afterwards the length would be
					// one; a vector (3,4,0) gives distance 5 and direction (0.6,0.8,0).
					CommandDetails.MoveDistance = moveVector.Length();
					moveVector.Normalise();
					CommandDetails.MoveDirection = moveVector;

					CommandDetails.CurrentViewType = JobPortal.CurrentView.ViewType;

					// Old highlights and selections are cleared before auto-selection so only this
					// move's selections are shown.
					InteractiveSelectionManager.RemoveAllHighlights(); // clears out all highlights in iFrame
					selectedSmartMoves.Clear();
					EditNonVisibleObjects = ProgramSettings.SmartMoveProperties.EditNonVisibleEntities;

					AutoSelectConnectedEntities();
				}
			}
		}
		public void PerformLateEdits() {
			PerformSmartMoveLateEdits();
			// Late edits run first, then AbortCommand clears the selections, the pending updates
			// and the highlights and sets the state back to Done.
			AbortCommand();
		}
		public SmartMoveEditsCompleteDelegate EarlyEditsCompleteHandler {
			get { return earlyEditsCompleteHandler; }
			set { earlyEditsCompleteHandler = value; }
		}
		public SmartMoveEditsCompleteDelegate LateEditsCompleteHandler {
			get { return lateEditsCompleteHandler; }
			set { lateEditsCompleteHandler = value; }
		}
		#endregion ISmartMoveManager Members

		#region Private Methods

		/// <summary>
		/// Auto-selects in two passes. The first follows the structural connections of each
		/// triggering, non-advanced moved entity. The second tests each advanced entity in the job
		/// against each triggering moved entity and then selects area segments.
		/// </summary>
		private void AutoSelectConnectedEntities() {
			// get connection collection
			IConnectionList allConnections = JobPortal.Job.ConnectionManager.GetAllConnections();

			// Find all entities we can trigger a smart move from, and then find the connected
			// entities that should also be added to the smart move for editing.
			foreach (IEntity entity in CommandDetails.MovedEntities) {
				// Advanced entities are left out here and handled by the second pass, which asks
				// each of them directly.
				if (entity is ISmartMove
					&& !(entity is ISmartMoveAdvanced)
					&& (entity as ISmartMove).CanTriggerSmartMove) {

					// Auto select objects that are connected to the moving entity.
					if (entity is IStructural || entity is ISmartMoveComposite) {
						IConnectionList connections = FilterConnectionsForObject(entity as ISmartMove, allConnections);

						// look for connected entities
						foreach (IConnectionObject conn in connections) {
							// Incomplete connections are ignored; for a composite the member on
							// this connection's end stands in for the entity.
							if (conn.Status != ConnectionStatus.Incomplete) {
								IStructural structConn = entity as IStructural;
								if (structConn == null && entity is ISmartMoveComposite) {
									structConn = GetStructuralObjForComposite(entity as ISmartMoveComposite, conn);
								}
								// When no structural object can be found, the remaining
								// connections of this entity are not examined.
								if (structConn == null) break;

								IStructural connectedObj;
								// The connected object is whichever end of the connection is not
								// the moving member.
								if (conn.Supported == structConn) {
									connectedObj = conn.Supporter;
								}
								else {
									connectedObj = conn.Supported;
								}

								ISmartMove connectedSmartMoveObj = connectedObj as ISmartMove;
								// A child part redirects to its parent, so the parent entity is
								// the one selected.
								if (connectedSmartMoveObj == null && connectedObj is ISmartMoveChild) {
									connectedSmartMoveObj = (connectedObj as IEntity).Parent as ISmartMove;
								}

								if (connectedSmartMoveObj != null
									&& IsValidSmartMoveConnection(conn, entity as ISmartMove, connectedSmartMoveObj)) {

									AddAutoSelection(connectedSmartMoveObj);
								}
							}
						}
					}
				}
			}

			// Check if any of the entities in the job are connected to the existing moved entities.
			EntityCollection allAdvancedSmartMoveEntities = JobPortal.Job.GetAllEntitiesOfType(typeof(ISmartMoveAdvanced), true);
			EntityCollection allSmartMoveAreas = JobPortal.Job.GetAllEntitiesOfType(typeof(ISmartMoveArea), true);

			foreach (IEntity moveEntity in CommandDetails.MovedEntities) {
				ISmartMove smartMoveEntity = moveEntity as ISmartMove;
				if (smartMoveEntity != null &&
					(moveEntity as ISmartMove).CanTriggerSmartMove) {

					foreach (ISmartMove checkEntity in allAdvancedSmartMoveEntities) {
						if (checkEntity == smartMoveEntity) continue;

						// No connection object is passed, so IsValidSmartMoveConnection can only
						// accept this pair through the advanced entity's own CheckConnection.
						if (IsValidSmartMoveConnection(null, smartMoveEntity, checkEntity)) {
							AddAutoSelection(checkEntity);
						}
					}

					AutoSelectAreaSegments(smartMoveEntity, allSmartMoveAreas);
				}
			}

			// Marks the job as changed once, after all auto-selections and their highlights are in
			// place.
			JobPortal.Job.SetJobChanged();
		}

		private Daldaren.ServiceInterfaces.IConnectionList FilterConnectionsForObject(ISmartMove obj, IConnectionList allConnections) {
			Daldaren.ServiceInterfaces.IConnectionList connections;
			// A composite is matched by all of its structural members, a plain entity by itself as
			// IStructural.
			if (obj is ISmartMoveComposite) {
				EntityCollection structEntities = (obj as ISmartMoveComposite).GetSmartMoveEntities().GetAllEntitiesOfType(typeof(IStructural), false);
				connections = allConnections.Filter(structEntities);
			}
			else {
				connections = allConnections.Filter(obj as IStructural);
			}
			return connections;
		}

		/// <summary>
		/// Rejects, in order, entities outside the job, hidden entities unless editing non-visible
		/// ones is allowed, entities that were moved themselves, and moved entities whose reference
		/// segment is parallel to the move direction. Only then do the connection checks run.
		/// </summary>
		private bool IsValidSmartMoveConnection(Daldaren.ServiceInterfaces.IConnectionObject conn, ISmartMove movedEntity, ISmartMove connectingEntity) {
			if (!connectingEntity.ContainedInJob) {
				return false;
			}

			if (!EditNonVisibleObjects && !IsSmartMoveEntityVisible(connectingEntity)) {
				return false;
			}

			if (CommandDetails.MovedEntities.Contains(connectingEntity)) {
				return false;
			}

			// The move direction is turned into a plan segment from the origin, e.g. (0,0) to
			// (0.6,0.8); a member lying along the move just slides and needs no stretch of its
			// neighbours.
			if (movedEntity.SmartMoveReferenceSeg.IsParallel(new LineSeg(new FPoint(0.0f, 0.0f), new FPoint(CommandDetails.MoveDirection.A, CommandDetails.MoveDirection.B)))) {
				return false;
			}

			// Two horizontal linear members with a real connection use the face test; any other
			// pair is accepted only if the connecting entity is advanced and its CheckConnection
			// agrees.
			if (conn != null && movedEntity.SmartMoveType == SmartMoveStructureType.HorzLine && connectingEntity.SmartMoveType == SmartMoveStructureType.HorzLine) {
				return CheckHorizLinearToHorizLinearConnection(conn, movedEntity, connectingEntity);
			}
			else if (connectingEntity is ISmartMoveAdvanced && (connectingEntity as ISmartMoveAdvanced).CheckConnection(movedEntity, true, JobPortal)) {
				return true;
			}
			return false;
		}

		private bool CheckHorizLinearToHorizLinearConnection(IConnectionObject conn, ISmartMove movedEntity, ISmartMove otherEntity) {
			// Parallel members always count as connected for smart move.
			if (movedEntity.SmartMoveReferenceSeg.IsParallel(otherEntity.SmartMoveReferenceSeg)) {
				return true;
			}

			bool valid = true;

			IStructural movedStructObj = movedEntity as IStructural;
			IStructural otherStructObj = otherEntity as IStructural;

			if (movedStructObj == null && movedEntity is ISmartMoveComposite) {
				movedStructObj = GetStructuralObjForComposite(movedEntity as ISmartMoveComposite, conn);
			}

			if (otherStructObj == null && otherEntity is ISmartMoveComposite) {
				otherStructObj = GetStructuralObjForComposite(otherEntity as ISmartMoveComposite, conn);
			}

			if (movedStructObj != null &&
				otherStructObj != null &&
				movedStructObj.ContactSurfaces != null) {

				foreach (ContactSurface surface in movedStructObj.ContactSurfaces) {
					if (surface.Face == ContactFaceType.Bottom ||
						surface.Face == ContactFaceType.Left ||
						surface.Face == ContactFaceType.Right) {
						bool faceValid = false;
						Plane3D plane = new Plane3D(surface[0], surface[1], surface[2]); // plane containing contact surface of moved structural obj
						// Check if the otherStructObj has any points above 
						for (int i = 0; i < otherStructObj.PlanPolygon.NumPoints; i++) {
							FPoint otherVert = otherStructObj.PlanPolygon[i];
							// The plan point is tested with Z left out, so only the plane's A, B
							// and D terms are used; a value above 0.00001 counts as the positive
							// side.
							if (plane.A * otherVert.X + plane.B * otherVert.Y + plane.D > 0.00001f) {
								faceValid = true;
								break;
							}
						}
						valid = faceValid && valid;
					}
				}

			}

			// Each Bottom, Left or Right face of the moved member counts only if some plan point
			// of the other member lies on the positive side of that face's plane. The result is
			// true when at least one checked face has no such point (the other member ends at
			// the moved one), and false when every checked face has one or none ran at all.
			return !valid;
		}

		/// <summary>
		/// Returns the end of the connection that belongs to the composite, taking the Supporter
		/// whenever the Supported end is not among its entities.
		/// </summary>
		private IStructural GetStructuralObjForComposite(ISmartMoveComposite composite, IConnectionObject conn) {
			IStructural structuralObj = null;

			if (composite.GetSmartMoveEntities().Contains(conn.Supported)) {
				structuralObj = conn.Supported;
			}
			else {
				structuralObj = conn.Supporter;
			}

			return structuralObj;
		}

		/// <summary>
		/// True when the point lies on the plane of any Top or Bottom contact surface; entities
		/// without contact surfaces always give false.
		/// </summary>
		private bool IsPointOnEntityFace(IStructural entity, Point3D point) {
			bool on = false;
			if (entity.ContactSurfaces != null) {
				foreach (ContactSurface surface in entity.ContactSurfaces) {
					if (surface.Face == ContactFaceType.Top ||
						surface.Face == ContactFaceType.Bottom) {
						Plane3D plane = new Plane3D(surface[0], surface[1], surface[2]);
						if (plane.IsPointOnPlane(point)) {
							on = true;
						}
					}
				}
			}
			return on;
		}

		/// <summary>
		/// Entry point to initiate a user-interactive smart move.
		/// </summary>
		public void SmartMoveSelection() {
			// Picks the single closest ISmartMove under the cursor and calls back even when no hit
			// is valid.
			SelectionArgs args = new SelectionArgs(
				SelectionStyle.Style_Point | SelectionStyle.Mod_ClosestOnly | SelectionStyle.Mod_ReturnSelectionsEvenWhenNoneValid,
				new SelectionComplete(SmartMoveSelectionComplete),
				new Type[] {
					typeof(ISmartMove)
				}
			);
			InteractiveSelectionManager.StartInteractiveSelection(args);
		}

		/// <summary>
		/// The callback method from the model selection.
		/// </summary>
		private void SmartMoveSelectionComplete(SelectionResults results) {
			// loop through the selected details
			foreach (HitTestDetail detail in results.SelectedDetails) {
				// Hit details already in the job's selection are skipped.
				if (!IsItemSelected(detail)) {
					ISmartMove smartMoveObj = detail.Entity as ISmartMove;
					ISmartMoveAdvanced smartMoveAcvObj = detail.Entity as ISmartMoveAdvanced;

					// An advanced entity that does not allow selection passes the click on to the
					// object it names for highlighting, when it names one.
					if (smartMoveAcvObj != null && !smartMoveAcvObj.AllowSelection && smartMoveAcvObj.GetHighlightObject != null) {
						smartMoveObj = smartMoveAcvObj.GetHighlightObject;
					}

					if (smartMoveObj is ISmartMoveArea) {
						// An area entity is toggled per segment: the segment closest to the hit is
						// the one selected.
						int index = (smartMoveObj as ISmartMoveArea).GetClosestSegmentIndexForSmartMove(detail);
						ToggleSelection(smartMoveObj, index);
					}
					else if (smartMoveObj != null) {
						ToggleSelection(smartMoveObj);
					}
				}
			}
			JobPortal.Job.SetJobChanged();
		}

		private bool IsItemSelected(HitTestDetail detail) {
			return JobPortal.Job.SelectedItems.Contains(detail);
		}
		private void AddAutoSelection(ISmartMove entity) {
			AddAutoSelection(entity, -1);
		}

		/// <summary>
		/// Only adds entities that have no selection yet, so auto-selection never cycles an
		/// existing selection away from the user's choice.
		/// </summary>
		private void AddAutoSelection(ISmartMove entity, int segmentIndex) {
			if (SelectedSmartMoves.Find(entity, segmentIndex) == null) {
				// Treat as if they clicked on it.
				ToggleSelection(entity, segmentIndex);
			}
		}
		private void ToggleSelection(ISmartMove entity) {
			ToggleSelection(entity, -1);
		}
		/// <summary>
		/// Each call moves the action one step in the cycle None, Stretch, Move, None. When the new
		/// action fails its check the method calls itself to step again. For example, a point
		/// entity goes from None to Stretch, which CanBeStretched rejects, then to Move; None is
		/// never checked, so the chain always stops.
		/// </summary>
		private void ToggleSelection(ISmartMove entity, int segmentIndex) {
			SmartMoveSelection selection = SelectedSmartMoves.Find(entity, segmentIndex);
			if (selection == null) {
				// create new selection object
				selection = new SmartMoveSelection(entity, SmartMoveActionType.None, segmentIndex);
				SelectedSmartMoves.Add(selection);
			}

			if (selection.Action == SmartMoveActionType.None) {
				selection.Action = SmartMoveActionType.Stretch;
			}
			else if (selection.Action == SmartMoveActionType.Stretch) {
				selection.Action = SmartMoveActionType.Move;
			}
			else if (selection.Action == SmartMoveActionType.Move) {
				selection.Action = SmartMoveActionType.None;
			}

			bool canBeModified = true;
			if (selection.Action == SmartMoveActionType.Move) {
				canBeModified = CanBeMoved(selection, CommandDetails.MoveDirection);
			}
			else if (selection.Action == SmartMoveActionType.Stretch) {
				canBeModified = CanBeStretched(selection, CommandDetails.MoveDirection);
			}

			if (!canBeModified) {
				// Recursing on the same entity and segment finds this selection again and steps
				// its action once more.
				ToggleSelection(selection.Entity, segmentIndex);
			}
			else {
				UpdateSelectionHighlights(selection);
			}
		}

		/// <summary>
		/// Only area entities are limited: the selected segment must be perpendicular to the move
		/// direction in plan; other entities can always be moved.
		/// </summary>
		private bool CanBeMoved(SmartMoveSelection selection, Vector3D moveDirection) {
			bool valid = true;
			// if this is an area entity make sure surface edge is selected on is perp. to move distance
			ISmartMoveArea areaEntity = selection.Entity as ISmartMoveArea;
			if (areaEntity != null) {
				if (!areaEntity.GetLineSegment(selection.SegmentIndex).IsPerpendicular(new LineSeg(new FPoint(0.0f, 0.0f), new FPoint(CommandDetails.MoveDirection.A, CommandDetails.MoveDirection.B)))) {
					valid = false;
				}
			}
			return valid;
		}

		/// <summary>
		/// Horizontal linear members can be stretched unless their reference segment is
		/// perpendicular to the move; point, area and volume entities never can, and other types
		/// always can.
		/// </summary>
		private bool CanBeStretched(SmartMoveSelection selection, Vector3D moveDirection) {
			bool valid = true;

			switch (selection.Entity.SmartMoveType) {
				case SmartMoveStructureType.HorzLine:
					if (selection.Entity.SmartMoveReferenceSeg.IsPerpendicular(new LineSeg(new FPoint(0.0f, 0.0f), new FPoint(moveDirection.A, moveDirection.B)))) {
						valid = false;
					}
					break;
				case SmartMoveStructureType.Point:
				case SmartMoveStructureType.Area:
				case SmartMoveStructureType.Volume:
					valid = false;
					break;
			}

			return valid;
		}
		private void UpdateSelectionHighlights(SmartMoveSelection selection) {
			if (selection.Entity is ISmartMoveAdvanced && !(selection.Entity as ISmartMoveAdvanced).AllowSelection) {
				// if advanced and speicified as not allowing selection, return (do not show any highlight)
				return;
			}
			// The old highlight is removed before a new one is added, as AddSelectionHighlights
			// overwrites the stored highlight type that segment removal needs.
			RemoveSelectionHighlights(selection);
			if (selection.Action != SmartMoveActionType.None) {
				// add selection highlights
				AddSelectionHighlights(selection);
			}
		}
		private void AddSelectionHighlights(SmartMoveSelection selection) {
			// Hidden entities get no highlight, while their selection stays in the list.
			if (IsSmartMoveEntityVisible(selection.Entity)) {
				selection.HighlightType = GetHighlightType(selection);
				IEntity entity = selection.Entity;
				// Area entities highlight only the selected segment on their level; other
				// selectable entities are highlighted whole.
				if (selection.Entity is ISmartMoveArea) {
					// highlight a segment of the entity
					LineSeg highlightedSegment = (selection.Entity as ISmartMoveArea).GetLineSegment(selection.SegmentIndex);
					if (highlightedSegment != null) {
						InteractiveSelectionManager.CreateHighlight(entity.ContainingLevel, highlightedSegment, selection.HighlightType);
					}
				}
				else if (selection.Entity is ISelectable) {
					ISelectable entityToHighlight = selection.Entity as ISelectable;
					InteractiveSelectionManager.CreateHighlight(entity.ContainingLevel, entityToHighlight, selection.HighlightType);
				}
			}
		}
		private void RemoveSelectionHighlights(SmartMoveSelection selection) {
			IEntity entity = selection.Entity;
			if (selection.Entity is ISmartMoveArea) {
				// remove the highlight of a segment of the entity
				LineSeg highlightedSegment = (selection.Entity as ISmartMoveArea).GetLineSegment(selection.SegmentIndex);
				if (highlightedSegment != null) {
					// Segment highlights are removed by the type stored with the selection,
					// whole-entity highlights by the entity alone.
					InteractiveSelectionManager.RemoveHighlight(entity.ContainingLevel, highlightedSegment, selection.HighlightType);
				}
			}
			else if (selection.Entity is ISelectable) {
				ISelectable entityToHighlight = selection.Entity as ISelectable;
				InteractiveSelectionManager.RemoveHighlight(entity.ContainingLevel, entityToHighlight);
			}
		}
		/// <summary>
		/// Move selections use the primary highlight and Stretch selections the secondary one.
		/// </summary>
		private HighlightID GetHighlightType(SmartMoveSelection selection) {
			HighlightID highlight;
			if (selection.Action == SmartMoveActionType.Move) {
				highlight = HighlightID.HighlightPrimary;
			}
			else {
				highlight = HighlightID.HighlightSecondary;
			}
			return highlight;
		}
		private void BuildUpdates() {
			// Turns the selections and the stored move into pending updates grouped by build
			// order, read back by the two Perform methods.
			PendingUpdates.PopulateLists(SelectedSmartMoves, CommandDetails);
		}
		public void PerformSmartMoveEarlyEdits() {
			// The early pass sends only the Early updates; the RegularRebuild and LateRebuild
			// groups wait for PerformSmartMoveLateEdits, which sends them in that order.
			NotifyEntitiesOfSmartMoveEdits(PendingUpdates.GetUpdates(BuildOrderType.Early));
			if (EarlyEditsCompleteHandler != null) {
				EarlyEditsCompleteHandler();
			}
		}
		public void PerformSmartMoveLateEdits() {
			NotifyEntitiesOfSmartMoveEdits(PendingUpdates.GetUpdates(BuildOrderType.RegularRebuild));
			NotifyEntitiesOfSmartMoveEdits(PendingUpdates.GetUpdates(BuildOrderType.LateRebuild));
			if (LateEditsCompleteHandler != null) {
				LateEditsCompleteHandler();
			}
		}

		/// <summary>
		/// Each update still in the job goes to the first other manager that owns the entity and
		/// implements IManageSmartMove; updates no owner accepts are dropped.
		/// </summary>
		private void NotifyEntitiesOfSmartMoveEdits(System.Collections.Generic.List<SmartMoveUpdate> updates) {
			foreach (SmartMoveUpdate update in updates) {
				if (update.Entity.ContainedInJob) {
					foreach (IEntityManager mgr in JobPortal.AllManagers) {
						if (!ReferenceEquals(mgr, this) && mgr.IsMyEntity(update.Entity)) {
							IManageSmartMove mgrSMI = mgr as IManageSmartMove;
							if (mgrSMI != null) {
								mgrSMI.SmartMoveEdit(update.Entity, update.EditInfo);
								break;
							}
						}
					}
				}
			}
		}

		private bool IsSmartMoveEntityVisible(ISmartMove entity) {
			// Visible means the entity drew primitives for the current view type, its level is
			// visible and the first primitive group's mask overlaps the view's visibility mask;
			// the entity must be an EntityBase for this check.
			PrimitiveBuffer buffer = (entity as EntityBase).LastDrawnPrimitives.GetBuffer(JobPortal.CurrentView.ViewType);
			if (buffer != null && buffer.Count > 0) {
				GroupPrimitive primitiveGroup = buffer.FirstGroup;
				BribeLio level = entity.ContainingLevel;

				if (primitiveGroup != null && level != null && level.Visible && (JobPortal.CurrentView.VisibiltyMask & primitiveGroup.Mask) != Mask.None) {
					return true;
				}
			}

			return false;
		}

		#endregion Private Methods

	}

	#endregion

}
