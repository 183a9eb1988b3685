/*
 * Selects entities by location while replaying one recorded macro step. If any user step is a
 * click that missed, the step's user actions are replayed as input. Otherwise each "ByLocation"
 * label names an entity type, and each user step either hit-tests at its point and adds the
 * matching hits to the job's selection, or, when it has no point, applies its property changes to
 * what is already selected. A step-complete handler is attached in the constructor and detached
 * when RunTest ends; it captures view changes and answers message prompts during replay. Errors
 * collect in ErrorMessage, and an empty ErrorMessage makes the step succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.ServicesManager;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.Geometry;
using DisplayProperties = LormeNix.DisplayProperties;
using MacroHelpers.UserTest;
using MacroHelpers.Validation;
using MacroHelpers.Helpers;

namespace MacroHelpers.MacroSteps
{
    public class SelectByLocationCommand : BaseTestStepCommand
    {
        private readonly IAppPortal appPortal;
        /// <summary>
        /// Set by CommandStepComplete when a replayed input switches views; RunTest adopts it after
        /// handling and resets it to null.
        /// </summary>
        private IViewRouter newViewRouter;
        /// <summary>
        /// Most recent user step of the located-selection loop; CommandStepComplete reads its
        /// dialog result when answering a message.
        /// </summary>
        private UserStep localStep;
        /// <summary>
        /// Value parsed from the parameter string; it stays null when no fragment carries the
        /// prefix, and then the filter keeps nothing.
        /// </summary>
        private string _additionalSelectionInfo;

        public SelectByLocationCommand(TestStep step, IAppPortal appPortal) : base(step)
        {
            this.appPortal = appPortal;
            this.appPortal.CommandStepComplete += new CommandStepCompleteDelegate(CommandStepComplete);
            // The parameter string is split on dashes and the first fragment holding the prefix
            // wins, so the value cannot contain a dash; for example "Mode:
            // A-AdditionalSelectionInfo: Bay2" yields "Bay2".
            if (step.ParameterString != null)
            {
                var parameterStringFragments = step.ParameterString.Split(char.Parse("-"));
                foreach (string s in parameterStringFragments)
                {
                    if (s.Contains("AdditionalSelectionInfo: "))
                    {
                        this._additionalSelectionInfo = s.Replace("AdditionalSelectionInfo: ", "");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// A view change is recorded for RunTest to adopt. A message prompt gets localStep's
        /// recorded dialog result when one is set, otherwise the message's own default.
        /// </summary>
        private void CommandStepComplete(IViewRouter sender, CommandStep step)
        {
            if (step.ViewChange != null)
            {
                newViewRouter = step.ViewChange.ViewRouter;
                newViewRouter.ViewType = step.ViewChange.Type;
            }
            if (step.UserMessage != null)
            {
                if (this.localStep != null && this.localStep.IsDialogResultSet)
                {
                    step.UserMessage.Buttons = this.localStep.DialogResult;
                }
                else
                {
                    step.UserMessage.Buttons = step.UserMessage.DefaultMessageResult;
                }
            }

        }

        /// <summary>
        /// A null router fails at once with the job-not-open message; otherwise the result is true
        /// only if ErrorMessage is still empty at the end.
        /// </summary>
        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            try
            {
            if (viewRouter == null)
            {
                this.ErrorMessage = " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";
                return false;
            }
            var jobPortal = viewRouter.JobPortalEx();
            var job = jobPortal.Job;
            bool affectedUnitChange = false;
            jobPortal.ActivateView(viewRouter);
            viewRouter.GetDrawingBuffer();
            // A single step with both the Click and Miss flags sends the whole step list through
            // input replay instead of label selection.
            if (Step.UserSteps.Where(a => (a.UserInputDetails & (UserInputDetail.Click | UserInputDetail.Miss)) == (UserInputDetail.Click | UserInputDetail.Miss)).Any())
            {
                foreach (var userStep in Step.UserSteps)
                {
                    userStep.Handle(appPortal, ref viewRouter);
                }

                // A view change captured during replay replaces the caller's router through the
                // ref parameter, is subscribed, and is cleared so it is not adopted twice.
                if (newViewRouter != null)
                {
                    viewRouter = newViewRouter;
                    viewRouter.Subscribe(null, viewRouter.ViewType);
                    newViewRouter = null;
                }
            }
            else if (Step.Label != null && Step.Label.Length > 0)
            {
                // Cleared once before the labels, so hits from several labels and user steps
                // accumulate.
                job.SelectedItems.Clear();
                foreach (var stepLabel in Step.Label)
                {
                    string labelText = stepLabel.Text;
                    string designTag = stepLabel.DesignTag;
                    if (String.IsNullOrWhiteSpace(labelText))
                    {
                        this.ErrorMessage += "Empty or missing LabelText\n";
                    }
                    else if (labelText == "ByLocation")
                    {
                        string errorMessage;
                        // A null type appends the mapper's message; a type returned together with
                        // a non-empty message is skipped without adding an error.
                        var locationType = TypeMapper.GetType(designTag, out errorMessage);
                        if (locationType == null)
                        {
                            this.ErrorMessage += errorMessage;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(errorMessage))
                            {
                                Mask currentViewOnlyMask;
                                // Casting -1 sets every bit of the mask, so hit testing of the
                                // viewed entity is not narrowed by type.
                                currentViewOnlyMask = (Mask)(-1);
                                // Exact type comparison: when the view shows an entity of the
                                // wanted type, points are tested against that entity alone instead
                                // of the whole view.
                                if ((viewRouter.ViewedEntity).GetType() == locationType)
                                {
                                    foreach (UserStep userStep in Step.UserSteps)
                                    {
                                        if (userStep.Location == null)
                                        {
                                            ChangeProperty(userStep, job, viewRouter);
                                            affectedUnitChange = true;
                                        }
                                        else
                                        {
                                            // The detail's closest type mask, read after the hit
                                            // test, is narrowed with Types.LocalMask when the
                                            // selected segment is built.
                                            HitTestDetail viewedEntityAsDetail = new HitTestDetail(viewRouter.ViewType, userStep.Location, currentViewOnlyMask);
                                            (viewRouter.ViewedEntity as ISelectable).HitTest(ref viewedEntityAsDetail);
                                            viewedEntityAsDetail.ClosestEntitySegment = new EntitySegment(viewRouter.ViewedEntity as ISelectable, Types.LocalMask(viewedEntityAsDetail.ClosestTypeMask));
                                            job.SelectedItems.Add(viewedEntityAsDetail);
                                        }
                                    }
                                }
                                else
                                {
                                    // Shared by all user steps; only its halo tolerance changes
                                    // per step.
                                    HitTestPreferences hitPrefs = new HitTestPreferences() { Recursive = true, DesiredMask = viewRouter.VisibiltyMask };
                                    foreach (UserStep userStep in Step.UserSteps)
                                    {
                                        this.localStep = userStep; // allow the DialogResult to be respected after this is reset
                                        if (userStep.Location == null)
                                        {
                                            ChangeProperty(userStep, job, viewRouter);
                                            affectedUnitChange = true;
                                        }
                                        else
                                        {
                                            // The larger of the step's tolerance and the global
                                            // one is used; for example, a step tolerance of 0.5
                                            // against a global 2 gives 2.
                                            hitPrefs.HaloTolerance = userStep.Tolerance > Units.ToleranceDistance ? userStep.Tolerance : Units.ToleranceDistance;
                                            // Uses the recursive preferences above and appends
                                            // only the hits of the mapped type.
                                            job.SelectedItems.AddRange(jobPortal.GetCurrentViewHitTestContainer().HitTestForAll(jobPortal, userStep.Location.Value, hitPrefs).GetAllOfType(locationType));

                                            // Return hit tests where the entities contain additional selection info
                                            if(locationType.GetInterface("IContainAdditionalSelectionInfo") != null)
                                            {
                                                // The filter runs over the whole selection,
                                                // including hits from earlier steps; an empty result
                                                // leaves the selection unfiltered rather than
                                                // clearing it.
                                                var filteredDetails = this.FilterForAdditionalSelectionInfo(job.SelectedItems);
                                                if(filteredDetails.Count > 0)
                                                {
                                                    job.SelectedItems = filteredDetails;
                                                }
                                            }

                                        }
                                    }
                                    // After the loop, the view's visibility mask is reset from the
                                    // job's switch settings for this view type.
                                    viewRouter.VisibiltyMask = VisibilityHelper.GetSwitchMaskForJob(jobPortal.Job.FullPath, viewRouter.ViewType);
                                }
                            }
                        }
                    }
                    else
                    {
                        this.ErrorMessage += "Not a ByLocation label";
                    }
                }


                // Completion tasks run whenever labels were processed; an undo step is saved only
                // if some step applied property changes.
                viewRouter.JobPortalEx().CommandIsCompletedTasks();
                if (affectedUnitChange)
                {
                    global::MacroHelpers.Helpers.PropertiesHelper.SavePropertyChangeUndoStep(appPortal, viewRouter, jobPortal);
                }
            }

            return string.IsNullOrEmpty(ErrorMessage);
            }
            finally
            {
                // Pairs the constructor's subscription; once RunTest finishes, this instance
                // receives no more step-complete events.
                appPortal.CommandStepComplete -= new CommandStepCompleteDelegate(CommandStepComplete);
            }
        }
        /// <summary>
        /// Applies every property change of the step to the current selection and appends each
        /// failure message; a step with a location changes nothing here.
        /// </summary>
        private void ChangeProperty(UserStep step, IJob job, IViewRouter viewRouter)
        {
            if (step.Location == null)
            {
                // This is the case where we just update the property of all selected items, do not locate new items.
                foreach (var propertyChange in step.PropertyChanges)
                {

                    string applyFailureMessage;
                    if (!propertyChange.ApplyToSelectedEntities(job.SelectedItems, viewRouter, out applyFailureMessage))
                    {
                        this.ErrorMessage += applyFailureMessage;
                    }
                }
            }
        }

        /// <summary>
        /// Hit-tests the entity at a default point with every mask bit allowed, wraps its closest
        /// segment and appends the entry to the selection.
        /// </summary>
        private static void AddToSelectedItems(IJob job, ViewType viewType, ISelectable selected)
        {
            HitTestDetail detail = new HitTestDetail(viewType, new FPoint(), Mask.All);
            selected.HitTest(ref detail);
            detail.ClosestEntitySegment = new EntitySegment(selected, Types.LocalMask(detail.ClosestTypeMask));
            job.SelectedItems.Add(detail);
        }

        /// <summary>
        /// Builds a new collection of the entries whose entity exposes selection info equal to the
        /// parsed value; with no parsed value the result is empty, and the input is left as it was.
        /// </summary>
        private HitTestDetailCollection FilterForAdditionalSelectionInfo(HitTestDetailCollection details)
        {
            HitTestDetailCollection filteredCollection = new HitTestDetailCollection();
            if (_additionalSelectionInfo != null)
            {
                foreach (HitTestDetail detail in details)
                {
                    if (detail.Entity is IContainAdditionalSelectionInfo entity
                        && entity.GetAdditionalSelectionInfo().Equals(_additionalSelectionInfo))
                    {
                        filteredCollection.Add(detail);
                    }
                }
            }

            return filteredCollection;
        }
    }
}
