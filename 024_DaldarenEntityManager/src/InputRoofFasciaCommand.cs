/*
 * Runs an interactive command for placing roof fascias. The user edits fascia properties in a
 * modeless property grid and clicks inside the cut polygon of a complex roof plane, then draws a
 * line through a UDLR manager, whose completion callback projects that line onto the chosen plane.
 * GetNextCommandStep, MouseButton, CommandStepUserResults and the UDLRComplete callback all read
 * and advance one shared state field, along with the chosen plane, the projected endpoints and the
 * property set. A fascia is created only in the Done state, and only when the plane and both
 * endpoints are set; it is then labelled, added to the plane's level and connected.
 */
using Daldaren.Entity;
using Daldaren.EntityManager.Assistant;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{

    public sealed class InputRoofFasciaCommand : BaseCommand
    {

        /// <summary>
        /// This is replaced with a new instance each time line input starts, after the current one
        /// is aborted.
        /// </summary>
        IUDLRManager udlrManager;
        /// <summary>
        /// This returns the selection manager itself, so highlight calls and selection calls act on
        /// the same object.
        /// </summary>
        private IInteractiveHighlightManager interactiveHighlightManager { get { return interactiveSelectionManager; } }
        private IInteractiveSelectionManager interactiveSelectionManager;
        /// <summary>
        /// Normal flow: properties and plane pick, then line input, then creation in Done, then
        /// DisplayMessages, which re-arms line input.
        /// </summary>
        private enum InputState
        {
            BeamInputProperties,
            DoStartPointClick,
            Done,
            DisplayMessages,
        }
        private InputState inputState;

        /// <summary>
        /// MouseButton sets the plane and UDLRComplete sets both points. The properties step clears
        /// all three so that an earlier pick is not reused.
        /// </summary>
        private IComplexPlane inputFasciaPlane;
        private FPoint inputFasciaStartPoint;
        private FPoint inputFasciaEndPoint;

        private RoofFasciaProperties fasciaInputProps;

        /// <summary>
        /// The getter rebuilds default properties whenever the field is null, including after the
        /// setter has stored null.
        /// </summary>
        private RoofFasciaProperties FasciaInputProperties
        {
            get
            {
                if (fasciaInputProps == null)
                    initInputProps();

                return fasciaInputProps;
            }
            set { this.fasciaInputProps = value; }
        }

        /// <summary>
        /// Init fascia input properties.
        /// </summary>
        private void initInputProps()
        {
            // Creates the job's default display properties and keeps only the contained fascia
            // properties.
            DisplayRoofFasciaProperties displayFasciaInputProps = JobPortal.Job.CreatePropertiesType<DisplayRoofFasciaProperties>();
            fasciaInputProps = new RoofFasciaProperties(displayFasciaInputProps.ContainedProperties);
        }

        /// <summary>
        /// No entity manager is passed to the base class; the fascia is added to the job directly
        /// by AddFasciaToJob.
        /// </summary>
        public InputRoofFasciaCommand(int cmdID, IJobPortalEx theJobPortal, IInteractiveSelectionManager selectionManager, IUDLRManager udlrMgr) : base(cmdID, theJobPortal, (IEntityManager)null)
        {
            this.interactiveSelectionManager = selectionManager;
            this.udlrManager = udlrMgr;
        }

        /// <summary>
        /// Every start begins at the properties step, whatever state an earlier run ended in.
        /// </summary>
        public override bool StartCommand(ViewType viewType)
        {
            this.inputState = InputState.BeamInputProperties;

            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            CommandStep info = new CommandStep();


            switch (this.inputState)
            {
                case InputState.BeamInputProperties:
                    
                    interactiveHighlightManager.EndAutoLineHighlights();

                    DisplayRoofFasciaProperties fasciaInputProps = this.JobPortal.Job.CreatePropertiesType<DisplayRoofFasciaProperties>();
                    PropertyGridSingleObjectStyle gridinfoInput = new PropertyGridSingleObjectStyle(Strings.Text(Strings.ID.PROPERTYGRID_ROOFFASCIA), fasciaInputProps);
                    // Takes the fascia properties from the same display object that the grid
                    // shows, so grid edits reach the properties used for creation.
                    FasciaInputProperties = ((DisplayRoofFasciaProperties)(((PropertyGridStyleBase)gridinfoInput).Properties)).ContainedProperties;

                    // When no inventory material is selected, a new design material selection is
                    // made in the same application category for the job's facility.
                    if (FasciaInputProperties.Material.SelectedInventoryMaterial == null)
                        FasciaInputProperties.Material = Daldaren.Materials.DesignMaterialSelection.NewInstance(FasciaInputProperties.Material.ApplicationCategory, JobPortal.Job.FacilityAccessor.FacilityID);

                    info.ModelessGridStyle = gridinfoInput;
                    info.Prompt = Strings.Text(Strings.ID.BEAMMANAGER_SPECIFY_ROOF_PLANE);
                    this.inputFasciaPlane = null;
                    this.inputFasciaStartPoint = null;
                    this.inputFasciaEndPoint = null;

                    // Sends a Finish event to end any selection still in progress.
                    KillInteractiveSelection();
                    break;

                case InputState.DoStartPointClick:
                    info.Prompt = Strings.Text(Strings.ID.STEELBMMANAGER_START_ENDPOINT);

                    // The previous manager is aborted before it is replaced. The new manager's
                    // callback is UDLRComplete, and the step it returns replaces the one built in
                    // this method.
                    this.udlrManager.AbortCommand();
                    this.udlrManager = UDLRManagerFactory.NewInstance(JobPortal);
                    this.udlrManager.ClearLinearInputByLineSelection();
                    this.udlrManager.UDLRInputCompleteHandler = new UDLRInputCompletedDelegate(UDLRComplete);
                    info = this.udlrManager.GetNextCommandStep();
                    break;
                case InputState.Done:
                    // Detaching both handlers stops later UDLR events from calling back into this
                    // command.
                    this.udlrManager.UDLRInputCompleteHandler = null;
                    this.udlrManager.UDLRCountChangedHandler = null;
                    KillInteractiveSelection();

                    // After Abort the points are null, so nothing is created and the state stays
                    // Done.
                    if (inputFasciaPlane != null && inputFasciaStartPoint != null && inputFasciaEndPoint != null)
                    {
                        IRoofFascia fascia = CreateFascia(inputFasciaPlane, inputFasciaStartPoint, inputFasciaEndPoint, FasciaInputProperties, true) as IRoofFascia;

                        // If the factory returns nothing usable, the command aborts. Otherwise the
                        // view is asked to call this method again, which runs DisplayMessages and
                        // reports the command step as complete.
                        if (fascia != null)
                        {
                            this.AddFasciaToJob(fascia);
                            this.inputState = InputState.DisplayMessages;
                            IViewRouterEx viewRouter = this.JobPortal.CurrentView as IViewRouterEx;
                            if (viewRouter != null)
                                viewRouter.ForceNextCommandStep();
                        }
                        else
                            this.Abort();
                    }
                    break;
                case InputState.DisplayMessages:
                    info.CommandCurrentStatus = CommandStep.CommandStatus.Complete;
                    this.inputState = InputState.DoStartPointClick;
                    break;
            }

            return info;
        }

        /// <summary>
        /// Only the properties and line-input states copy the grid's properties back. If they are
        /// not RoofFasciaProperties, the field becomes null and defaults are rebuilt on the next
        /// read. The method always returns true.
        /// </summary>
        public override bool CommandStepUserResults(CommandStep step)
        {
            switch (this.inputState)
            {
                case InputState.BeamInputProperties:
                case InputState.DoStartPointClick:
                    DisplayPropertiesBase props = step.ModelessGridStyle.Properties;
                    this.FasciaInputProperties = (props.GetBaseProperties()) as RoofFasciaProperties;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Input is ignored unless the command is waiting for the line and a plane has been chosen.
        /// </summary>
        private void UDLRComplete(Daldaren.Geometry.FPoint startingPoint, Daldaren.Geometry.FPoint endPoint)
        {
            if (this.inputState == InputState.DoStartPointClick)
            {
                if (inputFasciaPlane == null)
                    return;

                LineSeg ln = new LineSeg(startingPoint, endPoint);
                LineSeg3D projectedFasciaLine;
                // The 2D line is projected onto the plane. A null projection drops the input and
                // leaves the state unchanged.
                projectedFasciaLine = Daldaren.Utilities.RoofFascia.RoofFasciaUtilities.ProjectedFasciaLine(this.inputFasciaPlane, ln);
                if (projectedFasciaLine == null)
                    return;
                // Stores the endpoints of the projected 3D line taken back to 2D, so the stored
                // points lie where the line meets the plane.
                this.inputFasciaStartPoint = projectedFasciaLine.GetProjectedTo2DLnSeg().StartPoint;
                this.inputFasciaEndPoint = projectedFasciaLine.GetProjectedTo2DLnSeg().EndPoint;
                this.inputState = InputState.Done;

                // Called directly to run the Done state at once; the step it returns is not used.
                GetNextCommandStep();
            }
        }

        public override bool MouseButton(UserInput info)
        {
            switch (this.inputState)
            {
                case InputState.BeamInputProperties:
                    if (info.LeftButtonDown == true)
                    {
                        // Scans every plane in the job. Only complex planes that are cut qualify,
                        // and the first one whose 2D cut polygon contains the click is used.
                        foreach (IPlane plane in this.JobPortal.Job.GetAllEntitiesOfType(typeof(IPlane), true))
                        {
                            if (plane.Properties.Type == PlaneType.Complex && plane.IsCut)
                            {
                                PolygonN cutPoly = plane.Get2DCutPlanePoly();
                                if (cutPoly.IsPointInside(info.Point, true) == true)
                                {
                                    this.inputFasciaPlane = plane as IComplexPlane;
                                    break;
                                }
                            }
                        }

                        // A left click that misses every plane still returns true and leaves the
                        // state unchanged.
                        if (this.inputFasciaPlane != null)
                        {
                            this.inputState = InputState.DoStartPointClick;

                            AddPlaneHighlights(this.inputFasciaPlane, true);
                        }
                        return true;
                    }
                    break;
                case InputState.DoStartPointClick:
                    // Releasing the right button cancels line input: the UDLR manager is aborted,
                    // highlights are cleared and the command returns to the properties step.
                    if ((info.Details & UserInput.InputDetails.RightButton) != 0 && (info.Details & UserInput.InputDetails.ButtonUp) != 0)
                    {
                        this.udlrManager.AbortCommand();
                        this.interactiveSelectionManager.RemoveAllHighlights();
                        this.interactiveHighlightManager.EndAutoLineHighlights();
                        this.inputState = InputState.BeamInputProperties;
                        return true;
                    }
                    break;
            }
            // Unhandled mouse events return false.
            return false;
        }

        public override bool Abort()
        {
            // Setting Done with null points makes the Done branch skip creation.
            this.inputState = InputState.Done;
            this.inputFasciaStartPoint = null;
            this.inputFasciaEndPoint = null;
            this.interactiveSelectionManager.RemoveAllHighlights();
            this.interactiveHighlightManager.EndAutoLineHighlights();
            return true;
        }
        private void KillInteractiveSelection()
        {
            UserInput inputInfo = new UserInput();
            inputInfo.EventDetails = UserInput.InputEvent.Finish;
            this.interactiveSelectionManager.InputEvent(inputInfo);
        }
        private void AddPlaneHighlights(IPlane plane, bool bPrimary)
        {
            // Each highlight segment of the plane gets one highlight on the current level. The job
            // is then marked as changed.
            HighlightID highlightId = bPrimary ? HighlightID.HighlightPrimary : HighlightID.HighlightSecondary;
            // create the highlight
            foreach (LineSeg segment in plane.GetHighlightSegments(true))
            {
                this.interactiveSelectionManager.CreateHighlight(this.JobPortal.Job.CurrentLevel, segment, highlightId);
            }
            this.JobPortal.Job.SetJobChanged();
        }

        #region FasciaCreation
        /// <summary>   Creates a single Roof Fascia element</summary>
        /// <param name="plane">        The plane to be attached to </param>
        /// <param name="startPt">      The start point of the new beam, in absolute coordinates </param>
        /// <param name="endPt">        The end point of the new beam, in absolute coordinates </param>
        /// <param name="roofFasciaProps">  The properties of the new beam </param>
        /// <param name="manualCreation"> Determines if a beam is created in the JobTree </param>
        /// <returns>The newly created beam</returns>
        public IEntity CreateFascia(
            IPlane plane,
            FPoint startPt, FPoint endPt,
            IRoofFasciaProperties roofFasciaProps,
            bool manualCreation
            )
        {
            // The properties are cast to the concrete type, so any other IRoofFasciaProperties
            // implementation reaches the factory as null. The entity is created as shop
            // fabricated.
            IEntity info = RoofFasciaFactory.NewInstance(roofFasciaProps as RoofFasciaProperties,
                startPt, endPt, plane, this.JobPortal, null, FabricatedType.Shop_Fabricated, manualCreation);
            return info;
        }

        public bool AddFasciaToJob(IEntity fascia)
        {
            // The parent is the containing level of the fascia's roof plane. The result is false
            // when the entity is not a roof fascia or has no roof plane.
            if ((fascia is IRoofFascia) && ((fascia as IRoofFascia).RoofPlane) != null)
            {
                IEntityContainer parent = ((fascia as IRoofFascia).RoofPlane).ContainingLevel;
                return AddFasciaToJob(fascia, parent);
            }
            else
                return false;
        }

        public bool AddFasciaToJob(IEntity fascia, IEntityContainer parent)
        {
            var rFasciaItem = fascia as IRoofFascia;
            if (rFasciaItem != null)
            {
                // The label is created first, then the fascia is added and its parent is notified
                // of a manual creation, and finally the fascia's connections are updated. When the
                // entity is not a roof fascia, the parent is left untouched.
                this.CreateFasciaLabel(fascia);

                parent.AddEntity(fascia);
                fascia.Parent.EntityChanged(fascia, EntityChangeType.ManualCreate);

                FasciaUtilities.UpdateFasciaConnections(fascia as IRoofFascia, JobPortal);

                return true;
            }
            return false;
        }

        public ILabel CreateFasciaLabel(IEntity fascia)
        {
            // Entities without label support get no label, and null is returned.
            var entity = fascia as IEntityLabel;
            if (entity == null)
            {
                return null;
            }
            LabelGenerator.CreateLabel(entity, this.JobPortal);
            return entity.Label;
        }

        #endregion
    }
}
