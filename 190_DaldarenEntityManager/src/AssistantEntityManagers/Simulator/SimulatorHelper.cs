/*
 * Runs a simulator view for template containers: it opens the view, keeps snapshot copies of
 * templates to detect unsaved edits, filters and picks line highlights near the cursor, draws and
 * drags redefine handles, detects member interferences and decides whether members may be deleted.
 * The snapshot list is static, so every instance shares it; entries are added when a view opens,
 * replaced by UpdateCachedTemplate and removed when the view closes. Highlight candidates are
 * rebuilt by CacheHighlights from the current template, the restraint, the dependency filter list
 * and the selected member's unlinkable lines. Redefine handles come from LateModifyDrawingBuffer,
 * which sets selectedMember and possibleRedefines; MouseButton and MouseMove then read those to
 * start a drag. CanDelete records its answers in deleteList until OnCommandIsComplete clears them.
 */
using System;
using System.Collections.Generic;

using System.Linq;
#region External References

using Daldaren.Interfaces;
using Daldaren.Licensing.API;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using Daldaren.EntityManager.Assistant;
using Daldaren.Foundation;
using Daldaren.Foundation.UndoRedoSemantics;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.EditDependency;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
#endregion

namespace AssistantEntityManagers.Simulator {
  internal class SimulatorHelper:ISimulatorHelper, IManageConditionalModify, IManageSimpleModify, ICanOverrideCommandState, IManageTemplateView {
    #region Private Members     
    /// <summary>
    /// Handle points of the selected member, keyed by link; filled in LateModifyDrawingBuffer,
    /// drawn as circles and hit-tested by MouseOverMovePoint.
    /// </summary>
    Dictionary<System.Enum, FPoint> possibleRedefines = new Dictionary<System.Enum, FPoint>();
    /// <summary>
    /// Members whose lines are excluded from highlighting; grows with each
    /// FilterDependenciesFromLineSelection call and is emptied only by EndHighlights.
    /// </summary>
    List<IDisplayInSimulatorMember> filterList = new List<IDisplayInSimulatorMember>();
    /// <summary>
    /// Candidate lines after filtering, rebuilt by CacheHighlights and searched by GetClosestLine.
    /// </summary>
    List<HighlightInSimulator> currentPossibleHighlights = new List<HighlightInSimulator>();

    readonly CreateSimulatorCopy simulatorCopy;
    readonly ForceSimulatorTemplateSave forceSave;
    readonly BeginSimulatorRedefine beginRedefine;
    readonly IUtilizeSimulatorHelper controllingManager;
    readonly IJobPortalEx jobPortal;
    readonly System.Type typeToRedefine;
    readonly Type containerType;
    SimulatorHighlightRestraint currentRestraint;
    /// <summary>
    /// Drag state: set by MouseButton when the left button goes down over a handle, and read by
    /// MouseMove to decide when the drag becomes a redefine.
    /// </summary>
    bool mouseDragging;
    System.Enum linkBeingDragged;
    FPoint originalMousePoint;
    IDisplayInSimulatorMember selectedMember;
    /// <summary>
    /// True while the construction cursor is shown over a handle, so the cursor is swapped only
    /// when this state changes.
    /// </summary>
    bool cursorOverDrag;
    SimulatorAutoEditInfo autoEditInfo;

    /// <summary>
    /// Static, so snapshots are shared by every helper instance; entries are matched by template
    /// name, not by ID.
    /// </summary>
    static List<TemplateInSimulator> templatesInSimulator = new List<TemplateInSimulator>();
    
    //this list keeps track of members that have been told they can't be deleted, in the event
    // that the deletion was bypassed we must clean up the list which is done in OnCommandIsComplete() method
    private Dictionary<IDisplayInSimulatorMember, bool> deleteList = new Dictionary<IDisplayInSimulatorMember, bool>();

    /// <summary>
    /// Keeps construction going through the constructor that supplies the delegates and types.
    /// </summary>
    SimulatorHelper() {}
    #endregion

    #region Internal Members                   
    private IJobPortalEx JobPortal { get { return jobPortal; } }
    public SimulatorHighlightRestraint CurrentRestraint {
      get { return currentRestraint; }
      // Changing the restraint changes which lines pass ValidHighlight, so the candidate cache is
      // rebuilt at once.
      set {
        currentRestraint = value;
        CacheHighlights();
      }
    }

    private IInteractiveSelectionManager InteractiveSelectionManager { get { return controllingManager.InteractiveSelectionManager; } }

    public IDisplayInSimulatorContainer CurrentTemplate {
      get {
        // Only a container that also matches containerType counts; any other container gives null,
        // and most methods then do nothing.
        IDisplayInSimulatorContainer retVal = JobPortal.CurrentContainer as IDisplayInSimulatorContainer;
        if (retVal != null &&containerType.IsAssignableFrom(retVal.GetType()))
          return retVal;
        return null;
      }
    }

    public List<HighlightInSimulator> CurrentPossibleHighlights { 
      get { return currentPossibleHighlights; }
      set { currentPossibleHighlights = value; }
    }

    public SimulatorAutoEditInfo AutoEditInfo { get { return autoEditInfo; } set { autoEditInfo = value; } }

    public SimulatorHelper(IJobPortalEx portal, CreateSimulatorCopy copyMethod, ForceSimulatorTemplateSave saveMethod, BeginSimulatorRedefine redefineMethod,
                                    System.Type redefineType, IUtilizeSimulatorHelper controllingManager, Type containerType) {
      jobPortal = portal;
      simulatorCopy = copyMethod;
      forceSave = saveMethod;
      beginRedefine = redefineMethod;
      typeToRedefine = redefineType;
      this.controllingManager = controllingManager;
      this.containerType = containerType;
    }

    public bool SaveTemplate(IEntity templateToSave) { 
      // False unless the entity is a simulator container and a save delegate was supplied;
      // otherwise the delegate's own result is returned.
      return templateToSave is IDisplayInSimulatorContainer && forceSave != null && forceSave(templateToSave as IDisplayInSimulatorContainer);
    }

    public bool UnSaveTemplate(IEntity templateToUnSave) { return true; }

    /// <summary>
    /// Does nothing without a template or a copy delegate. Otherwise it adds the template to the
    /// job when needed, selects it, queues a new simulator view on the step and stores a snapshot
    /// for later unsaved-change checks.
    /// </summary>
    public void ChangeToSimulatorView(IJobPortalEx jobPortal, IDisplayInSimulatorContainer t, CommandStep step) {
      if (t != null && simulatorCopy != null) {
        IEntity job = jobPortal.Job.CurrentLevel;
        //If we are coming from an auto edit command then we don't need to add to the job because the command assistant already did
        bool modifyingExisting = AutoEditInfo != null && t.ID == AutoEditInfo.ID;
        if (!modifyingExisting)
          jobPortal.Job.AddEntity(t);
        jobPortal.Job.FindChildEntity(t.ID, false);
        jobPortal.Job.EntitySelected(t);
        IViewRouter viewUpdateRouter = jobPortal.NewViewRouter(t);
        if (modifyingExisting) {
          viewUpdateRouter.RequestedViewAttributes |= ViewOptions.UnLimitedClose;
        }
        step.ViewChange = new ViewUpdate(viewUpdateRouter, ViewUpdate.ActionType.InsertNewView, ViewType.SimulatorView);
        // The snapshot goes through the copy delegate so later edits to t can be compared against
        // it in TemplateHasUnsavedChanges.
        TemplateInSimulator newTemplate = new TemplateInSimulator(t.EntityName, simulatorCopy(t), viewUpdateRouter, this);
        templatesInSimulator.Add(newTemplate);
      }
    }

    void SetToSimulatorsManager() {
      // The switch happens only in an active simulator view with at least one cached template, and
      // only when the manager is not already the simulator one.
      if (JobPortal.CurrentView != null && JobPortal.CurrentView.ViewType == ViewType.SimulatorView && templatesInSimulator.Count > 0 && JobPortal.CurrentEntityManager != controllingManager.SimulatorManagerToUse)
        JobPortal.CurrentEntityManager = controllingManager.SimulatorManagerToUse;
    }

    /// <summary>
    /// Works through a list that starts with the member and its simulator children. For each entry,
    /// template members that depend on it are appended along with their children. The loop rereads
    /// Count, so appended entries are scanned as well. Every member left in the list is added to
    /// filterList, which hides its lines from highlighting.
    /// </summary>
    public void FilterDependenciesFromLineSelection(IDisplayInSimulatorMember memToCheck) {
      if (memToCheck is IDependOnOthers && CurrentTemplate != null) {
        List<IEntity> entitiesToCheck = new List<IEntity>();
        entitiesToCheck.Add(memToCheck);
        if (memToCheck is IEntityContainer)
          entitiesToCheck.AddRange((memToCheck as IEntityContainer).Entities.Filter(false, typeof(IDisplayInSimulatorMember)));
        
        for (int i = 0; i < entitiesToCheck.Count; i++) {
          IEntity curEnt = entitiesToCheck[i];
          // A special link entry that accepts the dragged link is taken out of the list, so it is
          // not filtered. The index steps back so the next entry is not skipped, but the
          // dependency scan below still runs for curEnt.
          if (curEnt is ILinkSpecialInSimulator && (curEnt as ILinkSpecialInSimulator).AllowedToLink(memToCheck, linkBeingDragged)) {
            //By dragging a special link we can potentially attach this member in an interesting way
            // and therefore we don't want to worry about dependencies
            entitiesToCheck.RemoveAt(i);
            --i;
          }
          IEnumerable<IEntity> curTemplateMembers = CurrentTemplate.Entities.Filter(false, typeof(IDisplayInSimulatorMember));
          foreach (IDisplayInSimulatorMember dism in curTemplateMembers) {
            // The Contains check stops a member from being queued twice, which also ends the loop
            // when dependencies form a cycle.
            if (dism.DependsOn(curEnt) && !entitiesToCheck.Contains(dism)) {
              entitiesToCheck.Add(dism);
              if (dism is IEntityContainer)
                entitiesToCheck.AddRange((dism as IEntityContainer).Entities.Filter(false, typeof(IDisplayInSimulatorMember)));
            }
          }
        }
        
        foreach (IDisplayInSimulatorMember cur in entitiesToCheck.Filter(false, typeof(IDisplayInSimulatorMember))) {
          filterList.Add(cur);
        }
      
      } 
    }

    /// <summary>
    /// Wraps one circle per handle point in a nested group and adds it to gp, which is returned.
    /// The circles are 5 pixels in radius, drawn in the foreground and never selected, and have no
    /// bounds and are not printed, so they do not affect selection, extents or output.
    /// </summary>
    GroupPrimitive CreateRedefinePrimitive(GroupPrimitive gp, Dictionary<System.Enum, FPoint> redefineLines, Guid id, Mask maskToUse) {
      GroupPrimitive retVal = new GroupPrimitive(JobPortal.Job.ID, Primitive.VisibilityCheckType.InsideView);
      foreach (FPoint curPoint in redefineLines.Values) {
        Circle curCircle = new Circle(maskToUse, curPoint, 5);
        curCircle.NeverDrawnSelected = true;
        curCircle.Selected = false;
        curCircle.DrawOrderHint = Primitive.DrawingOrderHint.Foreground;
        curCircle.SizeInPixels = true;
        curCircle.HasBounds = false;
        curCircle.IsPrintable = false;
        retVal.Primitives.Add(curCircle);
      }
      gp.Primitives.Add(retVal);
      return gp;
    }

    void FindAndAddInterferences(IDisplayInSimulatorContainer templateToCheck) {
      // Old interferences are cleared first so the results show only the current layout.
      controllingManager.ClearInterference(templateToCheck);
      for (int i = 0; i < templateToCheck.InternalEntities.Count; i++) {
        IDisplayInSimulatorMember memberI = templateToCheck.InternalEntities[i] as IDisplayInSimulatorMember;
        if (memberI != null) {
          // Starting j at i + 1 checks each unordered pair once; with three members that is (0,1),
          // (0,2) and (1,2).
          for (int j = i + 1; j < templateToCheck.InternalEntities.Count; j++) {
            IDisplayInSimulatorMember memberJ = templateToCheck.InternalEntities[j] as IDisplayInSimulatorMember;
            if (memberJ != null && memberI.CanMembersInterfere(memberJ)) {
              foreach (PolygonN polyI in memberI.InterferenceDetectionPolys) {
                foreach (PolygonN polyJ in memberJ.InterferenceDetectionPolys) {
                  // Each overlapping pair of polygons reports its clipped overlap region, so one
                  // member pair can add several interferences.
                  if (polyI.Overlaps(polyJ)) {
                    PolygonN clippedPoly = polyI.ClipConvexToConvex(polyJ);
                    controllingManager.AddInterference(templateToCheck, memberI, memberJ, clippedPoly);
                  }
                }
              }
            }
          }
        }
      }
    }
    
    public void StartHighlights() {
      // Registers GetRestrainedHighlights as the callback that picks a line for each input, then
      // fills the candidate cache it reads.
      InteractiveSelectionManager.BeginAutoLineHighlights(GetRestrainedHighlights);
      CacheHighlights();
    }

    public void EndHighlights() {
      InteractiveSelectionManager.EndAutoLineHighlights();
      // Clearing the filter means the next highlight session starts with no excluded members.
      filterList.Clear();
      if (CurrentTemplate != null)
        CurrentTemplate.SetHighlight(null);
    }

    public void RemoveHighlight(SimulatorLink linkToRemove) {
      // Only links that can be resolved have lines to remove; each of their segments is removed
      // from the primary highlight.
      if (linkToRemove.CanLinkBeResolved && CurrentTemplate != null) {  
        foreach (LineSeg curSeg in linkToRemove.GetLinkLines()) {
          InteractiveSelectionManager.RemoveHighlight(CurrentTemplate, curSeg, HighlightID.HighlightPrimary);
        }
      }
    }

    public void AddSelectedLine(LineSeg lineToHighlight, bool isEquation) {
      if (CurrentTemplate != null) {
        InteractiveSelectionManager.CreateHighlight(CurrentTemplate, lineToHighlight, HighlightID.HighlightPrimary, isEquation, ViewType.SimulatorView);
      }
    }

    public void RemoveAllSelectedLines() {
      InteractiveSelectionManager.RemoveAllHighlights();
      CacheHighlights();
    }

    private void CacheHighlights() {
      if (CurrentTemplate != null) {
        CurrentPossibleHighlights.Clear();
        // Without a selected member no lines are excluded. Otherwise the member's unlinkable lines
        // for the current dragged link are dropped below by EquivalentLines.
        List<SimulatorLink> unlinkableLines = selectedMember == null ? new List<SimulatorLink>() : selectedMember.GetUnlinkableLines(linkBeingDragged);
        foreach (HighlightInSimulator curLine in CurrentTemplate.PossibleHighlight) {
          if (ValidHighlight(curLine)) {
            bool addLine = true;
            foreach (SimulatorLink link in unlinkableLines) {
              if (link.EquivalentLines(curLine.Link)) {
                addLine = false;
                break;
              }
            }
            if (addLine)
              CurrentPossibleHighlights.Add(curLine);
          }
        }
      }
    }

    /// <summary>
    /// Reports the closest candidate's segment and whether it creates an equation, and marks it as
    /// the template's highlight. It returns false with null outputs when there is no template or no
    /// candidates.
    /// </summary>
    bool GetRestrainedHighlights(UserInput input, out LineSeg highlightSeg, out bool createEquation) {
      highlightSeg = null;
      createEquation = false;
      if (CurrentTemplate != null && CurrentPossibleHighlights.Count > 0) {
        HighlightInSimulator retVal = GetClosestLine(input);
        if (retVal != null) {
          highlightSeg = retVal.MySeg;
          createEquation = retVal.CreateEquation;
          CurrentTemplate.SetHighlight(retVal);
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Keeps every candidate within tolerance of the best distance found so far. Core lines are
    /// measured to the projection of the cursor on a LineEq built from their segment; other lines
    /// are measured to the segment itself. If more than one line ties, core lines win, then lines
    /// whose member polygon holds the cursor, then the first tie.
    /// </summary>
    public HighlightInSimulator GetClosestLine(UserInput input) {
      FPoint cursorPt = new FPoint(input.MousePosition.X, input.MousePosition.Y);
      List<HighlightInSimulator> foundLines = new List<HighlightInSimulator>();
      float foundDistSq = float.MaxValue;
      foreach (HighlightInSimulator curLine in CurrentPossibleHighlights) {
        float curDist = 0;
        if (curLine.IsCoreLine) {
          LineEq sectionLine = new LineEq(curLine.MySeg);
          curDist = sectionLine.Project(cursorPt).Distance(cursorPt);
        }
        else
          curDist = curLine.MySeg.Distance(cursorPt);
        // With tolerance T and distances 10, 10+T/2 and then 5 (for T below 5): the first line
        // replaces the initial MaxValue, the second ties and is appended, and the third is closer
        // by more than T, so it clears the list and becomes the new best. A tie does not move
        // foundDistSq.
        if (curDist - foundDistSq < Units.TolSixtyFourthInchToInternal) {
          if (Math.Abs(curDist - foundDistSq) < Units.TolSixtyFourthInchToInternal)
            foundLines.Add(curLine);
          else {
            foundLines.Clear();
            foundLines.Add(curLine);
            foundDistSq = curDist;
          }
        }
      }
      
      //If we get more than one choice then we will filter them using a few rules to try and guess what
      // the user really wanted
      if (foundLines.Count == 1)
        return foundLines[0];
      foreach (HighlightInSimulator curHighLight in foundLines) {
        //If we found a core line the the user definitely wants that
        if (curHighLight.IsCoreLine)
          return curHighLight;
        //Since there are multiple ways to choose this line then one of the more preferable ways to
        // decide is whether or not the moused over point (not the chosen possible line) is within the
        // bounds of the member they clicked on
        if (curHighLight.MemberPoly.IsPointInside(cursorPt))
          return curHighLight;
      }
      //No better ideas... return the first one
      return foundLines[0];
    }

    bool ValidHighlight(HighlightInSimulator curLine) {
      // Lines linked to a filtered member are rejected before the restraint is applied.
      if (curLine.Link.LinkedEntity is IDisplayInSimulatorMember && filterList.Contains(curLine.Link.LinkedEntity as IDisplayInSimulatorMember))
        return false;

      switch (currentRestraint) {
        case SimulatorHighlightRestraint.VerticalOnly:
          return curLine.MySeg.IsVertical(Units.ToleranceDistance);
        case SimulatorHighlightRestraint.HoriztonalOnly:
          return curLine.MySeg.IsHorizontal(Units.ToleranceDistance);
        case SimulatorHighlightRestraint.NonVertical:
          return !curLine.MySeg.IsVertical(Units.ToleranceDistance);
        case SimulatorHighlightRestraint.HorizontalOrVertical:
          return curLine.MySeg.IsVertical(Units.ToleranceDistance) || curLine.MySeg.IsHorizontal(Units.ToleranceDistance);
        // A restraint not listed here rejects every line, so no highlights are offered.
        default:
          return false;
      }
    }

    public string GetDefaultMemberName(PropertiesBase propertiesToApplyNameTo) { return CurrentTemplate != null ? CurrentTemplate.GetDefaultMemberName(propertiesToApplyNameTo) : string.Empty; }

    /// <summary>
    /// Replaces the first snapshot whose name matches with a fresh copy and keeps the existing
    /// router. The break comes right after the list is changed, so the foreach never advances over
    /// a modified list.
    /// </summary>
    public void UpdateCachedTemplate(IDisplayInSimulatorContainer simToUpdate) {
      foreach (TemplateInSimulator tis in templatesInSimulator) {
        if (tis.TemplateName == simToUpdate.EntityName && simulatorCopy != null) {
          TemplateInSimulator newTemplate = new TemplateInSimulator(tis.TemplateName, simulatorCopy(simToUpdate), tis.RouterOfEntity, this);
          templatesInSimulator.Add(newTemplate);
          templatesInSimulator.Remove(tis);
          break;
        }
      }
    }

    bool MouseOverMovePoint(UserInput info, out System.Enum foundLink) {
      // Distances are compared squared. With Tolerance 4 the limit is 16/2 = 8, so a handle counts
      // within about 2.83 units. Halving it keeps the cursor from matching handles on both sides.
      float mouseToleranceSq = info.Tolerance * info.Tolerance / 2; //We don't want to match points from both sides because the points are so close together
      float minDistSq = float.MaxValue;
      foundLink = null;
      foreach (System.Enum link in possibleRedefines.Keys) {
        FPoint pt = possibleRedefines[link];
        float distSq = new FPoint(info.MousePosition.X, info.MousePosition.Y).DistanceSq(pt);
        if (distSq < mouseToleranceSq && distSq < minDistSq) {
          foundLink = link;
          minDistSq = distSq;
        }
      }
      // foundLink stays null and the result is false when no handle is in range; otherwise the
      // nearest handle in range is returned.
      return minDistSq != float.MaxValue;
    }
    #endregion

    #region ISimulatorHelper Members

    public LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplayProperties(IEntity entity) {
      if (entity is IDisplayInSimulatorMember) {
        return (entity as IDisplayInSimulatorMember).DisplayProperties;
      }
      return null;
    }

    public bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties) {
      if (entity is IDisplayInSimulatorMember) {
        (entity as IDisplayInSimulatorMember).DisplayProperties = displayProperties;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Acts only in the simulator view when the selected member is of the redefinable type and a
    /// redefine delegate exists. While dragging it hands off to the redefine delegate once the
    /// cursor has moved far enough. Otherwise it shows or restores the construction cursor as the
    /// cursor enters or leaves a handle, and returns true only when something changed.
    /// </summary>
    public bool MouseMove(UserInput info) {
      if (info.ViewType == ViewType.SimulatorView && typeToRedefine.IsInstanceOfType(selectedMember) && beginRedefine != null) {
        if (mouseDragging) {
          // The threshold is twice the tolerance as a plain distance; with Tolerance 3 the cursor
          // must move more than 6 units from the press point.
          float mouseToleranceSq = info.Tolerance * 2;
          if (Math.Abs(new FPoint(info.MousePosition).Distance(originalMousePoint)) > mouseToleranceSq) {
            return beginRedefine(selectedMember, linkBeingDragged);
          }
        }
        else {
          System.Enum foundLink;
          if (MouseOverMovePoint(info, out foundLink)) {
            if (!cursorOverDrag) {
              InteractiveCursorSettings settings = new InteractiveCursorSettings(info.MousePosition, InteractiveCursorPrimitive.DrawType.Construction);
              settings.Visible = true;
              settings.WantSnapping = false;
              settings.SnapToGrid = false;
              controllingManager.SetInteractiveCursor(settings);
              jobPortal.SetCursorChanged();
              cursorOverDrag = true;
              SetToSimulatorsManager();
              return true;
            }
          }
          else if (cursorOverDrag) {
            controllingManager.RestoreInteractiveCursor();
            jobPortal.SetCursorChanged();
            cursorOverDrag = false;
            return true;
          }
        }
      }
      return false;
    }

    public bool MouseButton(UserInput info) {
      if (info.ViewType == ViewType.SimulatorView && typeToRedefine.IsInstanceOfType(selectedMember) && info.LeftButtonDown) {
        // The out argument overwrites linkBeingDragged, so a press away from any handle also
        // resets it to null.
        if (MouseOverMovePoint(info, out linkBeingDragged)) {
          mouseDragging = true;
          originalMousePoint = new FPoint(info.MousePosition);
          return true;
        }
      }
      // Any other button event ends a drag.
      originalMousePoint = null;
      mouseDragging = false;
      return false;
    }

    public bool TemplateHasUnsavedChanges(IEntity templateToTest, out Strings.ID errorMessage) {
      // The message is assigned first, so it is set on every return. The result is true only when
      // a snapshot with the same name exists and the container no longer matches a copy of it.
      errorMessage = Strings.ID.BeamEditTableMsg;
      if (templateToTest is IDisplayInSimulatorContainer) {
        IDisplayInSimulatorContainer contA = templateToTest as IDisplayInSimulatorContainer;
        foreach (TemplateInSimulator tis in templatesInSimulator) {
          if (tis.TemplateName == contA.EntityName)
            return !contA.EquivalentContainer(tis.CopyOfTemplate);
        }
      }
      return false;
    }

    public System.Type[] TypesToLateDrawModify { get { return new System.Type[] { typeof(IDisplayInSimulatorMember) }; } }

    public void LateModifyDrawingBuffer(IEntityChangeToken token) {
      // Handles are drawn only with exactly one selected item in a simulator view, and only into
      // the buffer of that item's own entity.
      if (JobPortal.Job.SelectedItems.Count == 1 && JobPortal.CurrentView.ViewType == ViewType.SimulatorView && CurrentTemplate != null) {
        selectedMember = JobPortal.Job.SelectedItems.GetAt(0).Entity as IDisplayInSimulatorMember;
        if (selectedMember != null && selectedMember.ID == token.EntityID) {
          possibleRedefines = selectedMember.RedefineCenterPoints;
          CreateRedefinePrimitive(token.PrimitiveBuffer, possibleRedefines, selectedMember.ID, token.PrimitiveBuffer.Mask);
          SetToSimulatorsManager();
          return; //success
        }
      }
      // Any other case clears the selection state, which also disables dragging in MouseButton and
      // MouseMove.
      selectedMember = null;
      possibleRedefines.Clear();
    }

    public void OnCommandIsComplete() {
      if (CurrentTemplate != null) {
        // After each command the members are rebuilt, interferences are recomputed and the manager
        // is reasserted. deleteList is cleared so CanDelete answers are not carried into the next
        // command.
        CurrentTemplate.FabricateSimulatorMembers();
        FindAndAddInterferences(CurrentTemplate);
        SetToSimulatorsManager();
        deleteList.Clear();
      }
    }

    public bool ViewIsClosing(ViewIsClosingArgs args) {
      if (args.ViewType == ViewType.SimulatorView && args.ViewedEntity is IDisplayInSimulatorContainer) {
        IEntity ent = args.ViewedEntity as IDisplayInSimulatorContainer;
        // A closing auto-edit view gives back its library-dialog suppression and drops the
        // auto-edit info.
        if(autoEditInfo != null && autoEditInfo.ID == ent.ID) {
          autoEditInfo.LibraryDialogSuppressionLease.IsLibraryDialogSuppressed = false;
          autoEditInfo = null;
        }
        // The snapshot for the template is removed by name. The loop breaks before the list is
        // enumerated again.
        foreach (TemplateInSimulator tis in templatesInSimulator) {
          if (tis.TemplateName == ent.EntityName) {
            templatesInSimulator.Remove(tis);
            break;
          }
        }
        return controllingManager.AbortCommand();
      }
      return false;
    }

    public bool Delete(ISimpleModify myEntity) {
      // The parent is told about the removal before the entity deletes itself.
      myEntity.Parent.EntityChanged(myEntity.Parent as IEntity, EntityChangeType.RemovedSubEntity);
      myEntity.Delete();
      return true;
    }

    /// <summary>
    /// Answers whether a simulator member can be deleted along with otherEntsToDelete. It finds
    /// template members, at any depth, that depend on the member or its children, leaving out the
    /// member's direct children. Dependents that are being deleted too, or whose parent is, are
    /// dropped when they can themselves be deleted. Any dependents left put a warning listing their
    /// names on step and make the result false.
    /// </summary>
    public bool CanDelete(IConditionalModify myEntity , EntityCollection otherEntsToDelete, CommandStep step) {
      bool retVal = false;
      if (CurrentTemplate != null && myEntity is IDisplayInSimulatorMember) {
        retVal = true;
        IDisplayInSimulatorMember myMem = myEntity as IDisplayInSimulatorMember;
        // Answers are reused within one command. The entry is first stored as true, so a recursive
        // check that comes back to this member returns at once instead of looping.
        if (this.deleteList.ContainsKey(myMem))
          return deleteList[myMem];
        this.deleteList.Add(myMem, retVal);
        List<IDisplayInSimulatorMember> listOfDepMem = new List<IDisplayInSimulatorMember>();
        List<IDisplayInSimulatorMember> membersToCheck = new List<IDisplayInSimulatorMember>();
        membersToCheck.Add(myMem);
        if (myMem is IEntityContainer)
          foreach (IDisplayInSimulatorMember mem in (myMem as IEntityContainer).Entities.Filter(false, typeof(IDisplayInSimulatorMember)))
            membersToCheck.Add(mem);

        foreach (IDisplayInSimulatorMember dep in membersToCheck) {
          foreach (IDisplayInSimulatorMember curChild in CurrentTemplate.Entities.Filter(true, typeof(IDisplayInSimulatorMember))) {
            if (dep != curChild && curChild.Parent != myMem && curChild.DependsOn(dep)) {
              listOfDepMem.Add(curChild);
            }
          }
          for (int i = listOfDepMem.Count - 1; i >= 0; i--) {
            bool curDep = false;
            if (otherEntsToDelete.Contains(listOfDepMem[i])) {//If this curMember is also to be simultaneously deleted then we check
              if (listOfDepMem[i] is IConditionalModify && listOfDepMem[i]!=null) {
                // Nested checks get a throwaway step, so only the top-level call's warning reaches
                // the user.
                if (CanDelete(listOfDepMem[i] as IConditionalModify, otherEntsToDelete, new CommandStep()))
                  curDep = true;
              }
              else
                curDep = true;
            }
            else if (otherEntsToDelete.Contains(listOfDepMem[i].Parent as IEntity)){
              if (listOfDepMem[i].Parent is IConditionalModify && listOfDepMem[i].Parent is IDisplayInSimulatorMember) {
                if (CanDelete(listOfDepMem[i].Parent as IConditionalModify, otherEntsToDelete, new CommandStep()))
                  curDep = true;
              }
              else
                curDep = true;
            }
            if (curDep == true)
              listOfDepMem.RemoveAt(i);
          }
          if (listOfDepMem.Count > 0) {
            string warningText = string.Format(Strings.Text(Strings.ID.CannotRemoveRequiredComponent), myEntity.EntityName) + Environment.NewLine;
            foreach (IDisplayInSimulatorMember depMem in listOfDepMem) {//Warning Mesage with name and corresponding dependencies
              warningText += depMem.EntityName + Environment.NewLine;
            }
            warningText += Strings.Text(Strings.ID.RemoveRequiredEntities);
            step.UserMessage.SetMessage(WarningProperties.PriorityLevel.Low, warningText, Strings.Text(Strings.ID.RemoveRequiredEntityHighLightMsg), CommandStep.MessageSettings.MessageButtons.OK, Strings.ID.RemoveRequiredEntityHighLightMsg.ToString());
            retVal = false;
          }
        }
        // Removing and re-adding the entry stores false, so later queries in the same command see
        // the refusal.
        if (!retVal) { 
          this.deleteList.Remove(myMem);
          this.deleteList.Add(myMem, retVal);
        }
      }
      return retVal;
    }

    /// <summary>
    /// No geometric edit commands are overridden or enabled here.
    /// </summary>
    public bool OverridesEnabled(GeometricEditCommand cmdID) { return false; }

    public bool IsEnabled(GeometricEditCommand cmdID, IEntity selectedEntity) { return false; }

    #endregion

    #region Private Classes
    /// <summary>
    /// Holds a named template snapshot together with the view router it was opened with.
    /// </summary>
    internal class TemplateInSimulator {
      readonly string templateName;
      readonly IDisplayInSimulatorContainer copyOfTemplate;
      readonly IViewRouter routerOfEntity;
      readonly SimulatorHelper parentManager;
      public string TemplateName { get { return templateName; } }
      /// <summary>
      /// Each read passes the stored snapshot through the parent's copy delegate, and gives null
      /// when there is no delegate.
      /// </summary>
      public IDisplayInSimulatorContainer CopyOfTemplate { get { return parentManager.simulatorCopy != null ? parentManager.simulatorCopy(copyOfTemplate) : null; } }
      public IViewRouter RouterOfEntity { get { return routerOfEntity; } }
      public TemplateInSimulator(string templateName, IDisplayInSimulatorContainer copyOfTemplate, IViewRouter routerOfEntity, SimulatorHelper manager) {
        this.templateName = templateName;
        this.copyOfTemplate = copyOfTemplate;
        this.routerOfEntity = routerOfEntity;
        parentManager = manager;
      }
    }
    #endregion
  }
}
