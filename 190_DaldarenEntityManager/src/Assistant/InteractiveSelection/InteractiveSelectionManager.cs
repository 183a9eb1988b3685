/*
 * Runs interactive picking of entities and the highlights that go with it. A caller starts a
 * selection with StartInteractiveSelection or StartInitialCommandSelection, which stores the
 * SelectionArgs and marks a command as running. MouseButton then sends clicks to the point, line
 * or rectangle handler. Each handler hit-tests the candidates from GetDesiredTypes and passes the
 * SelectionResults to SelectionComplete, which adds highlights, fills in the UserInput, ends the
 * command and calls the handler. Highlights are kept either as entities in job containers or in an
 * in-memory list that is drawn through the cursor. The auto line and plane snapping modes make
 * MouseMove redraw that overlay.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using Daldaren.Assistant.Shared;
using Daldaren.EntityManager.Assistant.Assembly;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;

namespace Daldaren.EntityManager.Assistant.InteractiveSelection
{
	/// <summary>
	/// One instance serves as both the selection manager and the highlight manager. The constructor
	/// registers an entity-changed handler that keeps the cached list of job highlights up to date.
	/// </summary>
	internal class InteractiveSelectionManager : EntityManagerBase, IInteractiveSelectionManager, IInteractiveHighlightManager
	{
		/// <summary>
		/// HasActiveCommand relies on NoCommand being the lowest value. GetCurrentCommandID returns
		/// the value cast to int.
		/// </summary>
		private enum InteractiveSelectionCommand
		{
			NoCommand,
			DoingInteractiveSelection
		}

		/// <summary>
		/// A left press in line or rectangle style sets WaitingForMouseUp. Handling the release, a
		/// point pick or an abort sets it back to Done.
		/// </summary>
		private enum InteractiveSelectionState
		{
			Done,
			WaitingForMouseUp
		}

		private InteractiveSelectionManager.InteractiveSelectionCommand currentCommand;

		private InteractiveSelectionManager.InteractiveSelectionState inputState;

		/// <summary>
		/// Holds the arguments of the running selection and is read by every handler. The line and
		/// rectangle handlers rewrite its Mode when Shift toggles the style, so the toggle lasts
		/// for the rest of that selection.
		/// </summary>
		private SelectionArgs settings;

		/// <summary>
		/// Cache of every InteractiveHighlightEntity in the job, filled on first read. Null means
		/// it must be queried again.
		/// </summary>
		private EntityCollection allJobHighlights;

		/// <summary>
		/// Drag start, recorded on the left press. With AutoSnapping it may be moved onto a nearby
		/// point, and it is read again on release.
		/// </summary>
		private PointF startP;

		private PointF endP;

		/// <summary>
		/// Highlights that live only in memory and are never added to a job container.
		/// GetHighlightBuffer draws them through the cursor's highlight section.
		/// RemoveAllHighlights and AbortCommand empty the list.
		/// </summary>
		private readonly List<InteractiveHighlightEntity> internalHighlights;

		/// <summary>
		/// The Begin methods set these auto-snapping flags and the End methods clear them.
		/// MouseMove checks them only after command snapping.
		/// </summary>
		public bool isAutoLineSnapping;

		public bool isAutoPlaneSnapping;

		/// <summary>
		/// Type and mask filters handed to SnappingHelper.GetSnapLine during auto snapping. A null
		/// type array and a mask of all bits set are the defaults.
		/// </summary>
		public Type[] highlightEntityTypes;

		public Mask highlightEntityMask;

		/// <summary>
		/// Optional segment callbacks for auto line snapping. When both are null the snap line
		/// comes from SnappingHelper instead.
		/// </summary>
		public GetHightlightSegment getHighlightSegment;

		public GetHighlightSegment3D getHighlightSegment3D;

		/// <summary>
		/// The plane most recently outlined by auto plane snapping, so the overlay is rebuilt only
		/// when the pointer reaches a different plane.
		/// </summary>
		private IPlane highlightedPlane;

		public SelectionArgs Settings
		{
			get
			{
				return this.settings;
			}
		}

		/// <summary>
		/// Queries the whole job on first use after construction, or after JobEntityChanged has set
		/// the cache to null.
		/// </summary>
		private EntityCollection AllJobHighlights
		{
			get
			{
				if (this.allJobHighlights == null)
				{
					this.allJobHighlights = base.JobPortal.Job.GetAllEntitiesOfType(typeof(InteractiveHighlightEntity), true);
				}
				return this.allJobHighlights;
			}
		}

		/// <summary>
		/// True only while a selection runs with Snapping set and the cursor visible. MouseMove
		/// then uses MouseMove_SnappingCommand.
		/// </summary>
		private bool CommandIsSnapping
		{
			get
			{
				return base.JobPortal.Cursor.Visible && this.currentCommand != InteractiveSelectionManager.InteractiveSelectionCommand.NoCommand && this.settings.Snapping;
			}
		}

		/// <summary>
		/// Hover-over is disabled while any of the three snapping modes is active.
		/// </summary>
		public override bool DisableHoverOver
		{
			get
			{
				return this.CommandIsSnapping || this.isAutoLineSnapping || this.isAutoPlaneSnapping;
			}
		}

		public override bool AssistantManagerOnly
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Stores the arguments and marks a selection as running, so the next mouse press is
		/// handled by MouseButton. A later call replaces the settings of any selection already
		/// running. A cross cursor at the origin is shown for snapping point selection or when
		/// Mod_CrossUntilDragStarted is set.
		/// </summary>
		public void StartInteractiveSelection(SelectionArgs args)
		{
			this.settings = args;
			this.currentCommand = InteractiveSelectionManager.InteractiveSelectionCommand.DoingInteractiveSelection;
			if ((args.Mode & SelectionStyle.Style_Point) == SelectionStyle.Style_Point && this.settings.Snapping || (args.Mode & SelectionStyle.Mod_CrossUntilDragStarted) == SelectionStyle.Mod_CrossUntilDragStarted)
			{
				base.SetInteractiveCursor(new PointF(0f, 0f), InteractiveCursorPrimitive.DrawType.Cross, this.settings.Snapping, true);
			}
		}

		/// <summary>
		/// Clears the job selection and every highlight, then starts a closest-only point selection
		/// on the current level only, with the picked entities highlighted afterwards. The returned
		/// step carries only the localized prompt; the results go to callback.
		/// </summary>
		public CommandStep StartInitialCommandSelection(Strings.ID prompt, SelectionComplete callback, params Type[] selectionTypes)
		{
			base.JobPortal.Job.SelectedItems.ClearWithEntityDeselected(base.JobPortal);
			this.RemoveAllHighlights();
			CommandStep result = new CommandStep();
			result.Prompt = Strings.Text(prompt);
			SelectionArgs args = new SelectionArgs(SelectionStyle.Style_Point | SelectionStyle.Mod_HighlightAfterSelection | SelectionStyle.Mod_ClosestOnly, callback, selectionTypes)
			{
				HighlightAfterSelection = HighlightAfterSelection.SelectedEntities,
				LevelFilter = LevelSelectionFilter.CurrentLevelOnly
			};
			this.StartInteractiveSelection(args);
			return result;
		}

		/// <summary>
		/// Empties the in-memory list and deletes each job highlight through its own Delete. The
		/// cache is cleared afterwards so it does not keep the deleted entities.
		/// </summary>
		public void RemoveAllHighlights()
		{
			this.internalHighlights.Clear();
			if (this.AllJobHighlights.Any<IEntity>())
			{
				foreach (object obj in this.AllJobHighlights)
				{
					InteractiveHighlightEntity interactiveHighlightEntity = (InteractiveHighlightEntity)obj;
					interactiveHighlightEntity.Delete();
				}
				this.AllJobHighlights.Clear();
			}
		}

		/// <summary>
		/// Adds a 2D segment highlight to the given level, tagged with the current view's type. The
		/// result is whatever AddEntity reports.
		/// </summary>
		public bool CreateHighlight(BribeLio addAtLevel, LineSeg segment, HighlightID highlightType, bool highlightEquation)
		{
			InteractiveHighlightEntity interactiveHighlight = new InteractiveHighlightEntity(segment, highlightType, highlightEquation, base.JobPortal.CurrentView.ViewType);
			return addAtLevel.AddEntity(interactiveHighlight);
		}

		/// <summary>
		/// Unlike the other overloads, this one adds only to internalHighlights and always returns
		/// true. The highlight is drawn only when auto line or plane snapping rebuilds the cursor
		/// overlay. ViewType.None means the current view's type is used.
		/// </summary>
		public bool CreateHighlight(LineSeg3D segment, HighlightID highlightType, bool highlightEquation, ViewType viewType = ViewType.None)
		{
			ViewType currentType = (viewType == ViewType.None) ? base.JobPortal.CurrentView.ViewType : viewType;
			InteractiveHighlightEntity entity = new InteractiveHighlightEntity(segment, highlightType, highlightEquation, currentType);
			this.internalHighlights.Add(entity);
			return true;
		}

		/// <summary>
		/// Returns false without calling RemoveEntity when either argument is null.
		/// </summary>
		public bool RemoveHighlight(BribeLio removeAtLevel, IEntity entity)
		{
			return removeAtLevel != null && entity != null && removeAtLevel.RemoveEntity(entity);
		}

		public bool CreateHighlight(BribeLio addAtLevel, LineSeg segment, HighlightID highlightType)
		{
			return this.CreateHighlight(addAtLevel, segment, highlightType, false);
		}

		public bool CreateHighlight(IEntityContainer addAtContainer, PolygonN polygon, ISelectable entity, HighlightID highlightType, Mask colorMask)
		{
			InteractiveHighlightEntity interactiveHighlight = new InteractiveHighlightEntity(polygon, entity, highlightType, colorMask, base.JobPortal.CurrentView.ViewType);
			return addAtContainer.AddEntity(interactiveHighlight);
		}

		public bool CreateHighlight(IEntityContainer container, ISelectable entity, HighlightID highlightType)
		{
			InteractiveHighlightEntity interactiveHighlight = new InteractiveHighlightEntity(entity, highlightType, base.JobPortal.CurrentView.ViewType);
			return container.AddEntity(interactiveHighlight);
		}

		/// <summary>
		/// Delegates to the container overload, which matches on segment and type.
		/// </summary>
		public bool RemoveHighlight(BribeLio removeAtLevel, LineSeg segment, HighlightID highlightType)
		{
			return this.RemoveHighlight((IEntityContainer)removeAtLevel, segment, highlightType);
		}

		/// <summary>
		/// Deletes only the first highlight whose segment equals the given one under LineSeg's ==
		/// and whose type matches. Returns false when nothing matches.
		/// </summary>
		public bool RemoveHighlight(IEntityContainer removeAtContainer, LineSeg segment, HighlightID highlightType)
		{
			foreach (object entity in removeAtContainer.GetAllEntitiesOfType(typeof(InteractiveHighlightEntity), true))
			{
				InteractiveHighlightEntity interactiveHighlightEntity = (InteractiveHighlightEntity)entity;
				if (interactiveHighlightEntity.HighlightLineSeg == segment && interactiveHighlightEntity.HighlightType == highlightType)
				{
					interactiveHighlightEntity.Delete();
					return true;
				}
			}
			return false;
		}

		public bool CreateHighlight(IEntityContainer entityContainer, LineSeg segment, HighlightID highlightType, bool highlightEquation)
		{
			InteractiveHighlightEntity interactiveHighlight = new InteractiveHighlightEntity(segment, highlightType, highlightEquation, base.JobPortal.CurrentView.ViewType);
			return entityContainer.AddEntity(interactiveHighlight);
		}

		public bool CreateHighlight(IEntityContainer entityContainer, LineSeg segment, HighlightID highlightType, bool highlightEquation, ViewType viewType)
		{
			InteractiveHighlightEntity interactiveHighlight = new InteractiveHighlightEntity(segment, highlightType, highlightEquation, viewType);
			return entityContainer.AddEntity(interactiveHighlight);
		}

		public bool CreateHighlight(IEntityContainer entityContainer, LineSeg segment, HighlightID highlightType, bool highlightEquation, Mask colorMask)
		{
			InteractiveHighlightEntity interactiveHighlight = new InteractiveHighlightEntity(segment, highlightType, highlightEquation, colorMask, base.JobPortal.CurrentView.ViewType);
			return entityContainer.AddEntity(interactiveHighlight);
		}

		/// <summary>
		/// Deletes just the first highlight that references the entity, while
		/// RemoveAllHighlightsForEntity deletes every one. A highlight with no referenced entity
		/// never matches, even when the entity passed in is null.
		/// </summary>
		public bool RemoveHighlight(IEntityContainer container, ISelectable entity)
		{
			foreach (object item in container.GetAllEntitiesOfType(typeof(InteractiveHighlightEntity), true))
			{
				InteractiveHighlightEntity interactiveHighlightEntity = (InteractiveHighlightEntity)item;
				if (interactiveHighlightEntity.ReferencedEntity != null && interactiveHighlightEntity.ReferencedEntity == entity)
				{
					interactiveHighlightEntity.Delete();
					return true;
				}
			}
			return false;
		}

		public void RemoveAllHighlightsForEntity(IEntityContainer container, ISelectable entity)
		{
			foreach (object item in container.GetAllEntitiesOfType(typeof(InteractiveHighlightEntity), true))
			{
				InteractiveHighlightEntity interactiveHighlightEntity = (InteractiveHighlightEntity)item;
				if (interactiveHighlightEntity.ReferencedEntity != null && interactiveHighlightEntity.ReferencedEntity == entity)
				{
					interactiveHighlightEntity.Delete();
				}
			}
		}

		/// <summary>
		/// Same as the two-argument form, but the highlight type must also match.
		/// </summary>
		public void RemoveAllHighlightsForEntity(IEntityContainer container, ISelectable entity, HighlightID highlightType)
		{
			foreach (object item in container.GetAllEntitiesOfType(typeof(InteractiveHighlightEntity), true))
			{
				InteractiveHighlightEntity interactiveHighlightEntity = (InteractiveHighlightEntity)item;
				if (interactiveHighlightEntity.ReferencedEntity != null && interactiveHighlightEntity.ReferencedEntity == entity && interactiveHighlightEntity.HighlightType == highlightType)
				{
					interactiveHighlightEntity.Delete();
				}
			}
		}

		/// <summary>
		/// Both outputs are set to null first so they are defined when job line snapping is off. In
		/// that case GetSnapLine is not called and false is returned.
		/// </summary>
		public bool GetClosestSnapLine(UserInput info, Mask validSnapsMask, Type[] validTypes, out LineSeg seg2D, out EntitySegment snappedEntitySeg)
		{
			seg2D = null;
			snappedEntitySeg = null;
			return base.JobPortal.SnappingAndSelectionSettings.LineSnap && SnappingHelper.GetSnapLine(info, base.JobPortal, validSnapsMask, validTypes, true, out seg2D, out snappedEntitySeg);
		}

		/// <summary>
		/// Registers the entity-changed handler once per instance. The in-memory list must exist
		/// before any highlight call.
		/// </summary>
		public InteractiveSelectionManager(IJobPortalEx jobPortal)
			: base(jobPortal)
		{
			this.internalHighlights = new List<InteractiveHighlightEntity>();
			base.JobPortal.AddEntityChangedHandler(new EntityChangedHandler(this.JobEntityChanged));
		}

		/// <summary>
		/// Clears the cached job highlight list when a highlight entity changes in any way other
		/// than deletion, so the next AllJobHighlights read queries the job again.
		/// </summary>
		private void JobEntityChanged(IEntityChangeToken changedToken)
		{
			if (changedToken.ActionChanged != EntityAction.Deleted && changedToken.EntityChanged is InteractiveHighlightEntity)
			{
				this.allJobHighlights = null;
			}
		}

		public override void AddCommands()
		{
		}

		public override void AddSubEntityManagers()
		{
		}

		/// <summary>
		/// Ignores right-button events and any event when no selection is running. The mode is
		/// masked with a fixed constant and matched against the three styles; any other value picks
		/// no handler. With ProcessUserInfoSelectedEntityIDs set, the input's entity IDs are
		/// processed only if the style handler returned false, because || short-circuits.
		/// </summary>
		public override bool MouseButton(UserInput info)
		{
			bool retVal = false;
			if (!info.RightButtonDown && this.currentCommand != InteractiveSelectionManager.InteractiveSelectionCommand.NoCommand)
			{
				switch (this.settings.Mode & (SelectionStyle)(-1047809))
				{
				case SelectionStyle.Style_Point:
					retVal = this.MouseButtonPointSelect(info);
					break;
				case SelectionStyle.Style_Line:
					retVal = this.MouseButtonLineSelect(info);
					break;
				case SelectionStyle.Style_Rectangle:
					retVal = this.MouseButtonRectangleSelect(info);
					break;
				}
				if (this.settings.ProcessUserInfoSelectedEntityIDs)
				{
					retVal = (retVal || this.ProcessUserInfoSelectedEntities(info));
				}
			}
			return retVal;
		}

		/// <summary>
		/// Turns the entity IDs that come with the input into a selection. Each ID is looked up in
		/// the job, and a detail counts only if its entity is the one looked up. If any match, the
		/// entities not yet in the job selection are added to it and the selection completes.
		/// </summary>
		private bool ProcessUserInfoSelectedEntities(UserInput info)
		{
			bool retVal = false;
			if (info.SelectedEntityIDs != null)
			{
				SelectionResults selectionResults = new SelectionResults
				{
					SelectedDetails = new HitTestDetailCollection(),
					SelectionStyle = this.settings.Mode
				};
				foreach (Guid entityId in info.SelectedEntityIDs)
				{
					IEntity entity = base.JobPortal.Job.Entities.FindChildEntity(entityId, true);
					ISelectable selectable = entity as ISelectable;
					if (selectable != null)
					{
						HitTestDetail selectedSegment = null;
						FPoint point = new FPoint(0f, 0f);
						IStructural structural = entity as IStructural;
						if (structural != null)
						{
							// Structural entities are hit-tested at the first point of their plan
							// polygon. The closest hit there may be another entity; the equality
							// check below drops it in that case.
							point = structural.PlanPolygon[0];
							selectedSegment = this.GetDesiredTypes(this.settings).HitTestForClosest(base.JobPortal, point, this.settings.DesiredFilter);
						}
						else
						{
							// Non-structural entities get a made-up detail at the origin, with a
							// closest type mask of 0 and a segment of local mask 0.
							selectedSegment = new HitTestDetail(base.JobPortal.CurrentView.ViewType, point, new Mask[]
							{
								this.settings.DesiredFilter
							})
							{
								ClosestTypeMask = 0,
								ClosestEntitySegment = new EntitySegment(selectable, Types.LocalMask(0))
							};
						}
						if (selectedSegment.Entity == selectable)
						{
							selectionResults.SelectedDetails.Add(selectedSegment);
							retVal = true;
						}
					}
				}
				if (retVal)
				{
					foreach (object obj in selectionResults.SelectedDetails)
					{
						HitTestDetail selectedInfo = (HitTestDetail)obj;
						IEntity selectedEntity = selectedInfo.Entity as IEntity;
						// An entity already in the job selection is not added or announced again.
						if (selectedEntity != null && !base.JobPortal.Job.SelectedItems.Contains(selectedEntity.ID))
						{
							base.JobPortal.Job.SelectedItems.Add(selectedInfo);
							base.JobPortal.Job.EntitySelected(selectedEntity);
						}
					}
					this.SelectionComplete(ref selectionResults);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Highlights are added before the handler runs, so the handler already finds them in the
		/// job.
		/// </summary>
		private void SelectionComplete(ref SelectionResults results)
		{
			this.AddPostSelectionHighlights(results);
			this.FillOutUserInput(ref results);
			// The command is reset before the callback runs, so a new selection started by the
			// handler stays active.
			this.currentCommand = InteractiveSelectionManager.InteractiveSelectionCommand.NoCommand;
			this.Callback(results);
		}

		/// <summary>
		/// Acts only on a left press and always reports the event as handled, even when
		/// DoPointSelect finds nothing and the selection stays open.
		/// </summary>
		private bool MouseButtonPointSelect(UserInput info)
		{
			if (info.LeftButtonDown)
			{
				this.DoPointSelect(info.Point, info.Tolerance);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Works in two phases: the left press records the start and shows a rubber-band cursor,
		/// and the release while WaitingForMouseUp builds the rectangle. If
		/// Mod_AllowSelectionStyleToggle is set and Shift is held on the press, the stored mode
		/// switches to line style. MouseButton then sends the release to MouseButtonLineSelect.
		/// </summary>
		private bool MouseButtonRectangleSelect(UserInput info)
		{
			if (info.LeftButtonDown)
			{
				if ((this.settings.Mode & SelectionStyle.Mod_AllowSelectionStyleToggle) != (SelectionStyle)0 && (info.Details & UserInput.InputDetails.ShiftIsDown) != (UserInput.InputDetails)0)
				{
					this.settings.Mode &= ~SelectionStyle.Style_Rectangle;
					this.settings.Mode |= SelectionStyle.Style_Line;
				}
				this.startP = info.Point;
				// With AutoSnapping the start point moves onto the closest selectable point when
				// that point is within tolerance.
				if (this.settings.AutoSnapping)
				{
					HitTestDetail hitTestDetKey = this.GetDesiredTypes(this.settings).HitTestForClosest(base.JobPortal, info.Point, this.settings.DesiredFilter);
					if (hitTestDetKey.ClosestSelectedPoint != null && hitTestDetKey.ClosestDistance < info.Tolerance)
					{
						this.startP = new PointF(hitTestDetKey.ClosestSelectedPoint.X, hitTestDetKey.ClosestSelectedPoint.Y);
					}
				}
				// A solid rectangle is shown while the style is still rectangle, and an outline
				// after a Shift toggle to line.
				InteractiveCursorPrimitive.DrawType cursorType = ((this.settings.Mode & SelectionStyle.Style_Rectangle) != (SelectionStyle)0) ? InteractiveCursorPrimitive.DrawType.SolidRectangle : InteractiveCursorPrimitive.DrawType.OutlineRectangle;
				base.SetInteractiveCursor(this.startP, cursorType, this.settings.Snapping, true);
				this.inputState = InteractiveSelectionManager.InteractiveSelectionState.WaitingForMouseUp;
				return true;
			}
			if (this.inputState == InteractiveSelectionManager.InteractiveSelectionState.WaitingForMouseUp && info.LeftButtonUp)
			{
				base.RestoreInteractiveCursor();
				// With Mod_UsePointSelectionAlternative, a very short drag becomes a point pick at
				// the midpoint. The drag must be under a third of the tolerance; for example, a
				// tolerance of 9 accepts drags shorter than 3 units.
				if ((this.settings.Mode & SelectionStyle.Mod_UsePointSelectionAlternative) == SelectionStyle.Mod_UsePointSelectionAlternative)
				{
					FPoint sp = new FPoint(this.startP);
					FPoint ep = new FPoint(info.Point);
					if (sp.Distance(ep) * 3f < info.Tolerance)
					{
						this.DoPointSelect(sp.Average(ep), info.Tolerance);
						this.inputState = InteractiveSelectionManager.InteractiveSelectionState.Done;
						return true;
					}
				}
				this.endP = info.Point;
				if (this.settings.AutoSnapping)
				{
					HitTestDetail hitTestDetKey = this.GetDesiredTypes(this.settings).HitTestForClosest(base.JobPortal, info.Point, this.settings.DesiredFilter);
					if (hitTestDetKey.ClosestSelectedPoint != null && hitTestDetKey.ClosestDistance < info.Tolerance)
					{
						this.endP = new PointF(hitTestDetKey.ClosestSelectedPoint.X, hitTestDetKey.ClosestSelectedPoint.Y);
					}
				}
				SelectionResults selectionResults = new SelectionResults
				{
					StartPoint = this.startP,
					EndPoint = this.endP,
					SelectedDetails = new HitTestDetailCollection(),
					SelectionStyle = this.settings.Mode
				};
				// Computed from the raw drag direction before the rectangle is normalized. It is
				// true when the start Y is greater than or equal to the end Y, and it reaches the
				// hit test only when InclusiveRectangleSelection is false.
				bool retExcl = this.startP.Y >= this.endP.Y;
				FRect selRgn = new FRect(selectionResults.StartPoint, selectionResults.EndPoint);
				selRgn.NormalizeRect();
				// Each filtered candidate gets a fresh detail whose mask is the desired filter
				// ANDed with the current view's visibility mask.
				foreach (object obj in this.GetDesiredTypes(this.settings))
				{
					ISelectable selectable = (ISelectable)obj;
					HitTestDetail details = new HitTestDetail(info.ViewType, this.endP, new Mask[]
					{
						this.settings.DesiredFilter & base.JobPortal.CurrentView.VisibiltyMask
					});
					if (selectable.HitTestRectangle(ref details, selRgn, retExcl && !this.settings.InclusiveRectangleSelection))
					{
						selectionResults.SelectedDetails.Add(details);
					}
				}
				// Completes only if something was hit or Mod_ReturnSelectionsEvenWhenNoneValid is
				// set. The state returns to Done either way. If there is no hit and no flag,
				// currentCommand stays set, so the next press starts a new drag.
				if (selectionResults.SelectedDetails.Count > 0 || (this.settings.Mode & SelectionStyle.Mod_ReturnSelectionsEvenWhenNoneValid) == SelectionStyle.Mod_ReturnSelectionsEvenWhenNoneValid)
				{
					this.SelectionComplete(ref selectionResults);
				}
				this.inputState = InteractiveSelectionManager.InteractiveSelectionState.Done;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Mirrors the rectangle handler for a selection line, with Shift toggling to rectangle
		/// style. The line ends are not auto-snapped here.
		/// </summary>
		private bool MouseButtonLineSelect(UserInput info)
		{
			if (info.LeftButtonDown)
			{
				if ((this.settings.Mode & SelectionStyle.Mod_AllowSelectionStyleToggle) != (SelectionStyle)0 && (info.Details & UserInput.InputDetails.ShiftIsDown) != (UserInput.InputDetails)0)
				{
					this.settings.Mode &= ~SelectionStyle.Style_Line;
					this.settings.Mode |= SelectionStyle.Style_Rectangle;
				}
				this.startP = info.Point;
				// An outline is shown while the style is still line, and a solid rectangle after a
				// toggle to rectangle.
				InteractiveCursorPrimitive.DrawType cursorType = ((this.settings.Mode & SelectionStyle.Style_Line) != (SelectionStyle)0) ? InteractiveCursorPrimitive.DrawType.OutlineRectangle : InteractiveCursorPrimitive.DrawType.SolidRectangle;
				base.SetInteractiveCursor(this.startP, cursorType, this.settings.Snapping, true);
				this.inputState = InteractiveSelectionManager.InteractiveSelectionState.WaitingForMouseUp;
				return true;
			}
			if (this.inputState == InteractiveSelectionManager.InteractiveSelectionState.WaitingForMouseUp && info.LeftButtonUp)
			{
				base.RestoreInteractiveCursor();
				if ((this.settings.Mode & SelectionStyle.Mod_UsePointSelectionAlternative) == SelectionStyle.Mod_UsePointSelectionAlternative)
				{
					FPoint sp = new FPoint(this.startP);
					FPoint ep = new FPoint(info.Point);
					if (sp.Distance(ep) * 3f < info.Tolerance)
					{
						this.DoPointSelect(sp.Average(ep), info.Tolerance);
						this.inputState = InteractiveSelectionManager.InteractiveSelectionState.Done;
						return true;
					}
				}
				this.endP = info.Point;
				SelectionResults selectionResults = new SelectionResults
				{
					StartPoint = this.startP,
					EndPoint = this.endP,
					SelectedDetails = new HitTestDetailCollection(),
					SelectionStyle = this.settings.Mode
				};
				// Hits are collected first and then ordered by the distance from the drag start to
				// each detail's closest point, so the first entry is the hit nearest the start.
				List<HitTestDetail> sorted = new List<HitTestDetail>();
				foreach (object obj in this.GetDesiredTypes(this.settings))
				{
					ISelectable selectable = (ISelectable)obj;
					HitTestDetail details = new HitTestDetail(info.ViewType, info.Point, new Mask[]
					{
						this.settings.DesiredFilter & base.JobPortal.CurrentView.VisibiltyMask
					});
					if (selectable.HitTestLine(ref details, new LineSeg(selectionResults.StartPoint, selectionResults.EndPoint)))
					{
						sorted.Add(details);
					}
				}
				selectionResults.SelectedDetails.AddRange(from d in sorted
				orderby d.ClosestSelectedPoint.Distance(this.startP)
				select d);
				if (selectionResults.SelectedDetails.Count > 0 || (this.settings.Mode & SelectionStyle.Mod_ReturnSelectionsEvenWhenNoneValid) == SelectionStyle.Mod_ReturnSelectionsEvenWhenNoneValid)
				{
					this.SelectionComplete(ref selectionResults);
				}
				this.inputState = InteractiveSelectionManager.InteractiveSelectionState.Done;
				return true;
			}
			return false;
		}

		/// <summary>
		/// ClosestOnly keeps the single nearest hit; otherwise every hit within the halo tolerance
		/// is returned. Returns true and completes only when something was selected or empty
		/// results are allowed.
		/// </summary>
		private bool DoPointSelect(FPoint point, float tolerance)
		{
			SelectionResults selectionResults = new SelectionResults
			{
				StartPoint = point,
				SelectionStyle = this.settings.Mode
			};
			if (this.settings.ClosestOnly)
			{
				selectionResults.SelectedDetails = new HitTestDetailCollection();
				HitTestDetail closestDetail = this.GetDesiredTypes(this.settings).HitTestForClosest(base.JobPortal, point, this.settings.DesiredFilter);
				// Without snapping the limit is float.MaxValue, so a hit at any distance counts.
				// The second test still rejects a distance of exactly float.MaxValue. With
				// snapping and a tolerance of 5, distances of 4.9 and 5 are kept and 5.1 is
				// dropped.
				float searchThresholdTolerance = this.settings.Snapping ? tolerance : 3.40282347E+38f;
				if (closestDetail.ClosestDistance <= searchThresholdTolerance && closestDetail.ClosestDistance < 3.40282347E+38f)
				{
					selectionResults.SelectedDetails.Add(closestDetail);
				}
			}
			else
			{
				HitTestPreferences details = new HitTestPreferences
				{
					DesiredMask = this.settings.DesiredFilter,
					HaloTolerance = tolerance
				};
				selectionResults.SelectedDetails = this.GetDesiredTypes(this.settings).HitTestForAll(base.JobPortal, point, details);
			}
			bool retVal = false;
			if (selectionResults.SelectedDetails.Count > 0 || (this.settings.Mode & SelectionStyle.Mod_ReturnSelectionsEvenWhenNoneValid) == SelectionStyle.Mod_ReturnSelectionsEvenWhenNoneValid)
			{
				// The snapping cross set in StartInteractiveSelection is restored before the
				// handler runs.
				if (this.settings.Snapping)
				{
					base.RestoreInteractiveCursor();
				}
				this.SelectionComplete(ref selectionResults);
				this.inputState = InteractiveSelectionManager.InteractiveSelectionState.Done;
				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// Acts only when Mod_HighlightAfterSelection is set, and entities without a containing
		/// level get no highlight. In Assistant mode a segment highlight is added through
		/// AddHighlight and its type is then overridden; other modes add an entity highlight to the
		/// level. The job is marked changed once if anything was added.
		/// </summary>
		private void AddPostSelectionHighlights(SelectionResults results)
		{
			if ((this.settings.Mode & SelectionStyle.Mod_HighlightAfterSelection) == SelectionStyle.Mod_HighlightAfterSelection)
			{
				bool addedHighlights = false;
				foreach (object obj in results.SelectedDetails)
				{
					HitTestDetail selectedDetail = (HitTestDetail)obj;
					IEntity selectedEntity = selectedDetail.Entity as IEntity;
					if (selectedEntity != null && selectedEntity.ContainingLevel != null)
					{
						if (this.settings.HighlightAfterSelection == HighlightAfterSelection.Assistant)
						{
							// AddHighlight returns null only when the entity has no containing
							// level, which the check above already rules out.
							this.AddHighlight(selectedDetail).HighlightType = this.settings.HighlightType;
						}
						else
						{
							this.CreateHighlight(selectedEntity.ContainingLevel, selectedDetail.Entity, this.settings.HighlightType);
						}
						addedHighlights = true;
					}
				}
				if (addedHighlights)
				{
					base.JobPortal.Job.SetJobChanged();
				}
			}
		}

		/// <summary>
		/// Makes the results look like a left press at the start point. The view type comes from
		/// the first detail when there is one. The modifier flags come from the live keyboard state
		/// at completion time, not from the original event.
		/// </summary>
		private void FillOutUserInput(ref SelectionResults results)
		{
			results.UserInput.LeftButtonDown = true;
			results.UserInput.Point = results.StartPoint;
			if (results.SelectedDetails.Count > 0)
			{
				results.UserInput.ViewType = results.SelectedDetails.GetAt(0).ViewType;
			}
			if ((Control.ModifierKeys & Keys.Shift) != Keys.None)
			{
				results.UserInput.Details |= UserInput.InputDetails.ShiftIsDown;
			}
			if ((Control.ModifierKeys & Keys.Control) != Keys.None)
			{
				results.UserInput.Details |= UserInput.InputDetails.ControlIsDown;
			}
			if ((Control.ModifierKeys & Keys.Alt) != Keys.None)
			{
				results.UserInput.Details |= UserInput.InputDetails.AltIsDown;
			}
		}

		/// <summary>
		/// A null handler is allowed, and the results are then dropped.
		/// </summary>
		private void Callback(SelectionResults results)
		{
			if (this.settings.Handler != null)
			{
				this.settings.Handler(results);
			}
		}

		/// <summary>
		/// Builds a fresh buffer on each call from the primitives of every in-memory highlight for
		/// the given view.
		/// </summary>
		private PrimitiveBuffer GetHighlightBuffer(ViewType viewType)
		{
			DrawingBuffer buffer = new DrawingBuffer();
			foreach (IDraw highlight in this.internalHighlights)
			{
				buffer.AddRange(highlight.GetDrawingBuffer(viewType, DrawingBufferArgs.Default));
			}
			return buffer;
		}

		/// <summary>
		/// Puts the buffer into the cursor's highlight section and shows the cursor with no shape
		/// and snapping off. It then flags the cursor for redraw.
		/// </summary>
		private void UpdateCursor(PrimitiveBuffer buffer)
		{
			base.JobPortal.Cursor.CursorType = InteractiveCursorPrimitive.DrawType.None;
			base.JobPortal.Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Highlight, buffer);
			base.JobPortal.Cursor.WantSnapping = false;
			base.JobPortal.Cursor.Visible = true;
			base.JobPortal.SetCursorChanged();
		}

		/// <summary>
		/// Moves the cursor end onto the closest point when an entity lies within tolerance. A
		/// redraw is requested only when the snapped point moves or when snapping is released, so
		/// plain movement causes no redraws. Always returns false.
		/// </summary>
		private bool MouseMove_SnappingCommand(UserInput info)
		{
			HitTestDetail hitTestDetKey = this.GetDesiredTypes(this.settings).HitTestForClosest(base.JobPortal, info.Point, this.settings.DesiredFilter);
			bool snappedToEntity = hitTestDetKey.Entity != null && hitTestDetKey.ClosestDistance < info.Tolerance;
			bool cursorChanged;
			if (snappedToEntity && hitTestDetKey.ClosestSelectedPoint != null)
			{
				cursorChanged = (base.JobPortal.Cursor.WorldPointEnd.X != hitTestDetKey.ClosestSelectedPoint.X || base.JobPortal.Cursor.WorldPointEnd.Y != hitTestDetKey.ClosestSelectedPoint.Y);
				base.JobPortal.Cursor.WorldPointEnd = hitTestDetKey.ClosestSelectedPoint;
				base.JobPortal.Cursor.Snapped = snappedToEntity;
			}
			else
			{
				cursorChanged = base.JobPortal.Cursor.Snapped;
				base.JobPortal.Cursor.WorldPointEnd = info.Point;
				base.JobPortal.Cursor.Snapped = false;
			}
			if (cursorChanged)
			{
				base.JobPortal.SetCursorChanged();
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the overlay on every move from the in-memory highlights plus at most one snap
		/// line. With no callbacks the line comes from SnappingHelper. The 3D callback is used in
		/// 3D views or when no 2D callback is set, and the 2D callback is used otherwise. When job
		/// line snapping is off, only the highlights are drawn.
		/// </summary>
		private bool MouseMove_AutoLineSnapping(UserInput info)
		{
			bool is3D = ViewType.All3DViews.HasFlag(base.JobPortal.CurrentView.ViewType);
			PrimitiveBuffer buffer = this.GetHighlightBuffer(info.ViewType);
			if (base.JobPortal.SnappingAndSelectionSettings.LineSnap)
			{
				LineSeg3D highlightSegment3D = null;
				bool isInfiniteLine = false;
				bool foundSegment = false;
				if (this.getHighlightSegment == null && this.getHighlightSegment3D == null)
				{
					LineSeg seg2D;
					EntitySegment snappedEntitySeg;
					if (SnappingHelper.GetSnapLine(info, base.JobPortal, this.highlightEntityMask, this.highlightEntityTypes, true, out seg2D, out snappedEntitySeg))
					{
						foundSegment = true;
						highlightSegment3D = seg2D.Get3DLineSeg(0f);
						// For the helper path, a line counts as infinite only when the snapped
						// entity is a ReferenceLineEntity.
						isInfiniteLine = (snappedEntitySeg != null && snappedEntitySeg.SelectedEntity is ReferenceLineEntity);
					}
				}
				else if (is3D || this.getHighlightSegment == null)
				{
					foundSegment = this.getHighlightSegment3D(info, ref highlightSegment3D, ref isInfiniteLine);
				}
				else
				{
					LineSeg seg2D;
					foundSegment = this.getHighlightSegment(info, out seg2D, out isInfiniteLine);
					if (foundSegment)
					{
						highlightSegment3D = seg2D.Get3DLineSeg(0f);
					}
				}
				if (foundSegment)
				{
					// Infinite lines are stretched. In 3D they are extended about the centre by
					// the maximum infinite line length; in 2D they are rebuilt from the line
					// equation's default segment.
					if (isInfiniteLine)
					{
						if (is3D)
						{
							highlightSegment3D.ExtendCenterByLength(LinePrimitive3D.MaxInfiniteLineLength);
						}
						else
						{
							highlightSegment3D = new LineEquation(InteractiveSelectionManager.SnapLineMask, highlightSegment3D.StartPoint.Point2D(), highlightSegment3D.EndPoint.Point2D()).GetDefaultLineSeg().Get3DLineSeg(0f);
						}
					}
					Mask drawingMask = Types.MaskDetail(FamilyType.HighlightGraphicFamilyType, HighlightID.SnapLine);
					Primitive prim;
					if (is3D)
					{
						ColorLineStyleInfo colorAndLine = RuntimeDrawingDataManager.GetColorLineStyle(drawingMask).GetColorLineStyleInfo();
						prim = new LinePrimitive3D(highlightSegment3D.StartPoint, highlightSegment3D.EndPoint, drawingMask, drawingMask, colorAndLine);
					}
					else
					{
						prim = new Line(drawingMask, highlightSegment3D.StartPoint.Point2D(), highlightSegment3D.EndPoint.Point2D());
					}
					// The snap line is drawn as a snapping hint and has no snap types of its own.
					prim.DrawOrderHint = Primitive.DrawingOrderHint.SnappingHint;
					prim.SnapTypes = Primitive.SnapType.None;
					buffer.Add(prim);
				}
			}
			this.UpdateCursor(buffer);
			return false;
		}

		/// <summary>
		/// Draws the highlight segments of the plane under the pointer. Nothing is redrawn while
		/// the pointer stays on the same plane or moves off every plane. The last outline therefore
		/// stays until another plane is found or the mode ends.
		/// </summary>
		private bool MouseMove_AutoPlaneSnapping(UserInput info)
		{
			if (base.JobPortal.SnappingAndSelectionSettings.LineSnap)
			{
				EntitySegment seg;
				LineSeg line2D;
				if (SnappingHelper.GetSnapLine(info, base.JobPortal, this.highlightEntityMask, this.highlightEntityTypes, true, out line2D, out seg))
				{
					IPlane plane = seg.SelectedEntity as IPlane;
					if (plane != null && plane != this.highlightedPlane)
					{
						this.highlightedPlane = plane;
						PrimitiveBuffer buffer = this.GetHighlightBuffer(info.ViewType);
						LineSegArray planeSegments = plane.GetHighlightSegments(true);
						if (planeSegments.Count > 0)
						{
							for (int iSeg = 0; iSeg < planeSegments.Count; iSeg++)
							{
								LineSeg lineSeg = planeSegments[iSeg];
								Line prim = new Line(InteractiveSelectionManager.SnapLineMask, lineSeg.StartPoint, lineSeg.EndPoint);
								buffer.Add(prim);
							}
						}
						this.UpdateCursor(buffer);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns false when there is no current view. Command snapping wins, then auto line, then
		/// auto plane; only the first active mode runs.
		/// </summary>
		public override bool MouseMove(UserInput info)
		{
			if (base.JobPortal.CurrentView == null)
			{
				return false;
			}
			if (this.CommandIsSnapping)
			{
				return this.MouseMove_SnappingCommand(info);
			}
			if (this.isAutoLineSnapping)
			{
				return this.MouseMove_AutoLineSnapping(info);
			}
			return this.isAutoPlaneSnapping && this.MouseMove_AutoPlaneSnapping(info);
		}

		private InteractiveHighlightEntity AddHighlight(HitTestDetail detail)
		{
			return this.AddHighlight(detail, false);
		}

		/// <summary>
		/// Adds a Highlight3 segment highlight for the detail's closest segment. Entities on a
		/// level get it on that level. Otherwise, in elevation or section views, it goes to the
		/// viewed entity when that entity is a container. Returns null when neither case applies.
		/// </summary>
		private InteractiveHighlightEntity AddHighlight(HitTestDetail detail, bool isEquation)
		{
			InteractiveHighlightEntity interactiveHighlight = null;
			IEntity selectedEntity = detail.Entity as IEntity;
			if (selectedEntity != null && selectedEntity.ContainingLevel != null)
			{
				interactiveHighlight = new InteractiveHighlightEntity(detail.ClosestSelectedSegment, HighlightID.Highlight3, isEquation, base.JobPortal.CurrentView.ViewType);
				selectedEntity.ContainingLevel.AddEntity(interactiveHighlight);
			}
			else if (base.JobPortal.CurrentView.ViewType == ViewType.Elevation || base.JobPortal.CurrentView.ViewType == ViewType.Section)
			{
				if (base.JobPortal.CurrentView.ViewedEntity is IEntityContainer)
				{
					interactiveHighlight = new InteractiveHighlightEntity(detail.ClosestSelectedSegment, HighlightID.Highlight3, isEquation, base.JobPortal.CurrentView.ViewType);
					(base.JobPortal.CurrentView.ViewedEntity as IEntityContainer).AddEntity(interactiveHighlight);
					interactiveHighlight.ViewTypeCreatedIn = base.JobPortal.CurrentView.ViewType;
				}
			}
			return interactiveHighlight;
		}

		/// <summary>
		/// Supplies the candidates for every hit test: the selectables in the current view,
		/// optionally limited to the current level, passed through the type, exclusion and custom
		/// filters. With Mod_FilterShouldSelectParentInsteadEntities, entities that want their
		/// parent selected are dropped. The list is rebuilt on each call, including every mouse
		/// move while snapping.
		/// </summary>
		private EntityCollection GetDesiredTypes(SelectionArgs selectionArgs)
		{
			bool isLevelOnly = this.SelectInCurrentLevelOnly();
			EntityCollection allSelectablesInCurrentView = base.JobPortal.GetAllSelectablesInCurrentView(isLevelOnly);
			InteractiveSelectionManager.FilterAndExcludeHelper filterHelper = new InteractiveSelectionManager.FilterAndExcludeHelper(selectionArgs.ValidTypes, selectionArgs.TypesToExclude, selectionArgs.FilterCustom);
			IEnumerable<IEntity> e = allSelectablesInCurrentView.Filter(false, filterHelper.FilterAndExclude);
			if ((this.settings.Mode & SelectionStyle.Mod_FilterShouldSelectParentInsteadEntities) == SelectionStyle.Mod_FilterShouldSelectParentInsteadEntities)
			{
				e = from entity in e
				where !((ISelectable)(object)entity).ShouldSelectParentInstead()
				select entity;
			}
			return new EntityCollection(e);
		}

		/// <summary>
		/// Filter values not listed here fall back to selecting on all levels.
		/// </summary>
		private bool SelectInCurrentLevelOnly()
		{
			switch (this.settings.LevelFilter)
			{
			case LevelSelectionFilter.All_Levels:
				return false;
			case LevelSelectionFilter.Job_Selection_Settings:
				return base.JobPortal.SnappingAndSelectionSettings.SelectInCurrentLevelOnly;
			case LevelSelectionFilter.CurrentLevelOnly:
				return true;
			default:
				return false;
			}
		}

		public override bool RouteCommand(Command command, ViewType viewType)
		{
			return false;
		}

		/// <summary>
		/// The release prompt appears only in the middle of a line or rectangle drag; otherwise the
		/// step is empty.
		/// </summary>
		public override CommandStep GetNextCommandStep()
		{
			CommandStep result = new CommandStep();
			if (this.currentCommand != InteractiveSelectionManager.InteractiveSelectionCommand.NoCommand && this.inputState == InteractiveSelectionManager.InteractiveSelectionState.WaitingForMouseUp && ((this.settings.Mode & SelectionStyle.Style_Line) == SelectionStyle.Style_Line || (this.settings.Mode & SelectionStyle.Style_Rectangle) == SelectionStyle.Style_Rectangle))
			{
				result.Prompt = "Release the Mouse button when you are done";
			}
			return result;
		}

		public override bool CommandStepUserResults(CommandStep step)
		{
			return false;
		}

		/// <summary>
		/// Clears the cursor highlight section and the in-memory highlights, ends both auto modes,
		/// and resets the command and drag state. Job highlight entities are left in place;
		/// InputEvent deletes them before calling this.
		/// </summary>
		public override bool AbortCommand()
		{
			base.JobPortal.Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Highlight, null);
			this.internalHighlights.Clear();
			this.EndAutoLineHighlights();
			this.EndAutoPlaneHighlights();
			this.currentCommand = InteractiveSelectionManager.InteractiveSelectionCommand.NoCommand;
			this.inputState = InteractiveSelectionManager.InteractiveSelectionState.Done;
			return true;
		}

		/// <summary>
		/// An abort event during a selection restores the cursor, deletes all highlights and
		/// resets. Other events, and aborts with no selection running, are not handled.
		/// </summary>
		public override bool InputEvent(UserInput info)
		{
			bool retVal = false;
			if (this.currentCommand != InteractiveSelectionManager.InteractiveSelectionCommand.NoCommand && info.EventDetails == UserInput.InputEvent.Abort)
			{
				base.RestoreInteractiveCursor();
				this.RemoveAllHighlights();
				this.AbortCommand();
				retVal = true;
			}
			return retVal;
		}

		public override bool IsMyEntity(IEntity entity)
		{
			return false;
		}

		public override DisplayPropertiesBase GetDisplayProperties(IEntity entity)
		{
			return null;
		}

		public override bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
		{
			return false;
		}

		public override bool IsMyCommand(int commandID)
		{
			return false;
		}

		public override void UpdateUIClues(Command cmd, IUICommandArgs args)
		{
		}

		/// <summary>
		/// Relies on NoCommand being the lowest enum value.
		/// </summary>
		public override bool HasActiveCommand()
		{
			return this.currentCommand > InteractiveSelectionManager.InteractiveSelectionCommand.NoCommand;
		}

		public override int GetCurrentCommandID()
		{
			return (int)this.currentCommand;
		}

		public override ViewType ValidViewsForInput
		{
			get
			{
				return ViewType.AllViews;
			}
		}

		public override string GetFriendlyName()
		{
			return Strings.Text(Strings.ID.MANAGER_INTERACTIVE_SELECTION_NAME);
		}

		/// <summary>
		/// The public overloads all funnel into the private one, using a mask with all bits set
		/// when none is given. Starting line mode does not clear isAutoPlaneSnapping, but MouseMove
		/// checks line mode first.
		/// </summary>
		public void BeginAutoLineHighlights()
		{
			this.BeginAutoLineHighlights(null, (Mask)(-1), null);
		}

		public void BeginAutoLineHighlights(params Type[] highlightTypes)
		{
			this.BeginAutoLineHighlights(null, (Mask)(-1), highlightTypes);
		}

		public void BeginAutoLineHighlights(Mask highlightMask, params Type[] highlightTypes)
		{
			this.BeginAutoLineHighlights(null, highlightMask, highlightTypes);
		}

		public void BeginAutoLineHighlights(Mask highlightMask)
		{
			this.BeginAutoLineHighlights(null, highlightMask, null);
		}

		public void BeginAutoLineHighlights(GetHightlightSegment getSegment)
		{
			this.BeginAutoLineHighlights(getSegment, (Mask)(-1), null);
		}

		/// <summary>
		/// Stores the 2D callback and the filters. A 3D callback from an earlier call is kept.
		/// </summary>
		private void BeginAutoLineHighlights(GetHightlightSegment getSeg, Mask highlightMask, params Type[] highlightTypes)
		{
			this.isAutoLineSnapping = true;
			this.getHighlightSegment = getSeg;
			this.highlightEntityTypes = highlightTypes;
			this.highlightEntityMask = highlightMask;
		}

		/// <summary>
		/// Clears the filters but keeps any 2D callback already set. In 2D views that callback
		/// still takes priority.
		/// </summary>
		public void BeginAutoLineHighlights(GetHighlightSegment3D getSegment)
		{
			this.isAutoLineSnapping = true;
			this.getHighlightSegment3D = getSegment;
			this.highlightEntityTypes = null;
			this.highlightEntityMask = (Mask)(-1);
		}

		/// <summary>
		/// Does nothing unless auto line mode is on. Otherwise it hides the cursor and empties its
		/// highlight section.
		/// </summary>
		public void EndAutoLineHighlights()
		{
			if (this.isAutoLineSnapping)
			{
				this.isAutoLineSnapping = false;
				this.getHighlightSegment = null;
				this.getHighlightSegment3D = null;
				this.highlightEntityTypes = null;
				this.highlightEntityMask = 0;
				base.JobPortal.Cursor.Visible = false;
				base.JobPortal.Cursor.SetCustomPrimitiveSection(InteractiveCursorPrimitive.CustomPrimitiveSection.Highlight, null);
				base.JobPortal.SetCursorChanged();
			}
		}

		/// <summary>
		/// Limits snap lines to IPlane entities and forgets the last plane, so the first plane
		/// found gets drawn.
		/// </summary>
		public void BeginAutoPlaneHighlights()
		{
			this.isAutoPlaneSnapping = true;
			this.getHighlightSegment = null;
			this.getHighlightSegment3D = null;
			this.highlightEntityTypes = new Type[]
			{
				typeof(IPlane)
			};
			this.highlightEntityMask = (Mask)(-1);
			this.highlightedPlane = null;
		}

		/// <summary>
		/// Unlike ending line mode, this leaves the cursor highlight section filled; AbortCommand
		/// empties it.
		/// </summary>
		public void EndAutoPlaneHighlights()
		{
			if (this.isAutoPlaneSnapping)
			{
				this.isAutoPlaneSnapping = false;
				this.getHighlightSegment = null;
				this.getHighlightSegment3D = null;
				this.highlightEntityTypes = null;
				this.highlightEntityMask = 0;
				this.highlightedPlane = null;
				base.JobPortal.Cursor.Visible = false;
				base.JobPortal.SetCursorChanged();
			}
		}

		/// <summary>
		/// Highlight mask shared by 2D snap lines and plane outlines.
		/// </summary>
		private static Mask SnapLineMask = Types.MaskDetail(FamilyType.HighlightGraphicFamilyType, HighlightID.SnapLine);

		/// <summary>
		/// Holds one selection's type, exclusion and custom filters for use as the predicate in
		/// GetDesiredTypes.
		/// </summary>
		private class FilterAndExcludeHelper
		{
			private Type[] validSelectionTypes;

			private Type[] exclusions;

			private SelectionFilterCustomDelegate filterCustomCallback;

			internal FilterAndExcludeHelper(Type[] validSelectionTypes, Type[] exclusions, SelectionFilterCustomDelegate customSelectCallback)
			{
				this.validSelectionTypes = validSelectionTypes;
				this.exclusions = exclusions;
				this.filterCustomCallback = customSelectCallback;
			}

			/// <summary>
			/// Applies three stages in order. A null type list accepts everything, while an empty
			/// one rejects everything; otherwise the entity must be an instance of at least one
			/// type. Next, any matching exclusion rejects it, and last the custom callback decides.
			/// For example, with A valid and B excluded, an entity that is both A and B is
			/// rejected.
			/// </summary>
			internal bool FilterAndExclude(IEntity entity)
			{
				bool passesFilter = true;
				if (this.validSelectionTypes != null)
				{
					passesFilter = false;
					for (int typeIndex = 0; typeIndex < this.validSelectionTypes.Length; typeIndex++)
					{
						if (this.validSelectionTypes[typeIndex].IsInstanceOfType(entity))
						{
							passesFilter = true;
							break;
						}
					}
				}
				if (passesFilter && this.exclusions != null)
				{
					for (int exclIndex = 0; exclIndex < this.exclusions.Length; exclIndex++)
					{
						if (this.exclusions[exclIndex].IsInstanceOfType(entity))
						{
							passesFilter = false;
							break;
						}
					}
				}
				if (passesFilter && this.filterCustomCallback != null)
				{
					passesFilter = this.filterCustomCallback(entity);
				}
				return passesFilter;
			}
		}
	}
}
