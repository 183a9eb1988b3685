/*
 * Selects every entity of each label's mapped type, limited to the current level when the
 * selection settings ask for it, and then applies the recorded property changes to that selection.
 * Labels after a failed one are still processed; each failure clears the success flag and appends
 * to ErrorMessage. Completion tasks run only when at least one label exists, and an undo step is
 * saved only when a property change was attempted.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using MacroHelpers.UserTest;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace MacroHelpers.MacroSteps
{
    public class SelectByTypeCommand : BaseTestStepCommand
    {
        private readonly IAppPortal appPortal;
        public SelectByTypeCommand(TestStep step, IAppPortal portal) : base(step)
        {
            appPortal = portal;
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            var success = true;
            
            if (viewRouter != null)
            {
                var jobPortal = viewRouter.JobPortalEx();
                var job = jobPortal.Job;
                bool affectedUnitChange = false;
                // The view is activated and its drawing buffer fetched before the selection is
                // touched.
                jobPortal.ActivateView(viewRouter);
                viewRouter.GetDrawingBuffer();
                // Cleared before the label check, so a step with no labels leaves nothing selected
                // and skips completion tasks.
                job.SelectedItems.Clear();
                if (Step.Label != null && Step.Label.Length > 0)
                {
                    foreach (var stepLabel in Step.Label)
                    {
                        string designTag = stepLabel.DesignTag;
                        if (String.IsNullOrWhiteSpace(designTag))
                        {
                            success = false;
                            this.ErrorMessage += "Empty or missing DesignTag\n";
                        }
                        else
                        {
                            string errorMessage;
                            // A null type appends the mapper's message; a resolved type is
                            // searched according to the current-level setting.
                            Type type = Validation.TypeMapper.GetType(designTag, out errorMessage);

                            if (type == null)
                            {
                                success = false;
                                this.ErrorMessage += errorMessage + "\n";
                            }
                            else if (jobPortal.SnappingAndSelectionSettings.SelectInCurrentLevelOnly)
                            {
                                // Current-level setting on: only entities of the current level are
                                // searched; the branch below searches the whole job.
                                foreach (IEntity entity in job.CurrentLevel.Entities.Filter(true, new Type[] { type }))
                                {
                                    IEntityLabel label = (IEntityLabel)entity;
                                    AddToSelectedItems(job, viewRouter.ViewType, label as ISelectable); 
                                }
                            }
                            else
                            {
                                foreach (IEntity entity in  job.Entities.Filter(true, new Type[] { type }))
                                {
                                    IEntityLabel label = (IEntityLabel)entity;
                                    AddToSelectedItems(job, viewRouter.ViewType, label as ISelectable); 
                                }
                            }

                        }

                    }

                    // Property changes apply to the selection built from all labels together, not
                    // to each label's matches separately.
                    if (Step.UserSteps != null && Step.UserSteps.Length>0)
                    {
                        foreach (var userStep in Step.UserSteps)
                        {
                            if (userStep.PropertyChanges != null && userStep.PropertyChanges.Length > 0)
                            {
                                foreach (var propChange in userStep.PropertyChanges)
                                {
                                    // Set before the change is attempted, so even a failed change
                                    // causes an undo step to be saved.
                                    affectedUnitChange = true;
                                    string applyFailureMessage;
                                    if (!propChange.ApplyToSelectedEntities(job.SelectedItems, viewRouter, out applyFailureMessage))
                                    {
                                        this.ErrorMessage += applyFailureMessage;
                                        success = false;
                                    }
                                }
                            }
                        }
                    }

                    jobPortal.CommandIsCompletedTasks();
                    if (affectedUnitChange)
                    {
                        global::MacroHelpers.Helpers.PropertiesHelper.SavePropertyChangeUndoStep(appPortal, viewRouter, jobPortal);
                    }
                }
            }
            else
            {
                success = false;
                ErrorMessage = " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";
            }

            // False when the router was null or any label, type mapping or property change failed.
            return success;
        }
        /// <summary>
        /// Gives each entity a hit-test entry at a default point with every mask bit allowed,
        /// records its closest segment, and appends it.
        /// </summary>
        private static void AddToSelectedItems(IJob job, ViewType viewType, ISelectable selected)
        {
            HitTestDetail detail = new HitTestDetail(viewType, new FPoint(), Mask.All);
            selected.HitTest(ref detail);
            detail.ClosestEntitySegment = new EntitySegment(selected, Types.LocalMask(detail.ClosestTypeMask));
            job.SelectedItems.Add(detail);
        }
    }
}
