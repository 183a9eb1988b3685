/*
 * Two macro step commands that rebuild the job's selection from label text and then replay the
 * step's user actions. SelectByEntityNameCommand matches entity names, optionally restricted to a
 * mapped type. SelectCommand matches the displayed text of label entities or other entities'
 * names, adds a level and a truss-container member with that name, and honours the current-level
 * setting. In both, a user step with property changes applies them to the selection, while a
 * click-and-miss step is replayed as input, and a view change reported through the step-complete
 * handler then replaces the caller's router. Each constructor attaches the handler and RunTest
 * detaches it on exit.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using MacroHelpers.UserTest;
using Daldaren.Shared;

namespace MacroHelpers.MacroSteps
{
    /// <summary>
    /// Selects entities whose EntityName equals each label's text, searching all job entities
    /// regardless of the current-level setting.
    /// </summary>
    public class SelectByEntityNameCommand : BaseTestStepCommand
    {
        private readonly IAppPortal appPortal;
        /// <summary>
        /// View router reported by CommandStepComplete during input replay; RunTest adopts it and
        /// resets it to null.
        /// </summary>
        private IViewRouter newViewRouter;

        public SelectByEntityNameCommand(TestStep step, IAppPortal appPortal) : base(step)
        {
            this.appPortal = appPortal;
            appPortal.CommandStepComplete += new CommandStepCompleteDelegate(CommandStepComplete);
        }

        /// <summary>
        /// Records a view change for RunTest to adopt and answers any message with its default
        /// result.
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
                step.UserMessage.Buttons = step.UserMessage.DefaultMessageResult;
            }

        }
        /// <summary>
        /// A null router fails with the job-not-open message; otherwise success stays true unless a
        /// label or a property change fails.
        /// </summary>
        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            var success = true;
            try
            {
            if (viewRouter != null)
            {
                var jobPortal = viewRouter.JobPortalEx();
                var job = jobPortal.Job;
                bool affectedUnitChange = false;
                jobPortal.ActivateView(viewRouter);
                viewRouter.GetDrawingBuffer();
                if (Step.Label != null && Step.Label.Length > 0)
                {
                    // Cleared only when labels exist, so matches from all labels accumulate.
                    job.SelectedItems.Clear();
                    foreach (var stepLabel in Step.Label)
                    {
                        var labelText = stepLabel.Text;
                        if (String.IsNullOrWhiteSpace(labelText))
                        {
                            success = false;
                            this.ErrorMessage += "Empty or missing label text\n";
                        }
                        else
                        {
                            var designTag = stepLabel.DesignTag;
                            Predicate<IEntity> entityPredicate;
                            if (designTag == null)
                            {
                                // Without a design tag, any selectable entity with exactly that
                                // name matches.
                                entityPredicate = (ent => ent.EntityName != null && ent.EntityName == labelText && ent is ISelectable);
                            }
                            else
                            {
                                string errorMessage;
                                // A design tag the mapper cannot resolve leaves type null and its
                                // error message unused; a null type matches nothing, so such a
                                // label selects nothing.
                                Type type = Validation.TypeMapper.GetType(designTag, out errorMessage);
                                // IsAssignableFrom lets subtypes of the mapped type match as well.
                                entityPredicate = (ent => ent.EntityName != null && ent.EntityName == labelText && ent is ISelectable && type != null && type.IsAssignableFrom(ent.GetType()));
                            }

                            foreach (IEntity entity in job.Entities.Filter(true, entityPredicate))
                            {
                                AddToSelectedItems(job, viewRouter.ViewType, entity as ISelectable); 
                            }
                        }

                    }

                    // A non-null PropertyChanges array, even an empty one, takes the first branch,
                    // so that step is never replayed as input.
                    if (Step.UserSteps != null)
                    {
                        foreach (var userStep in Step.UserSteps)
                        {
                            if (userStep.PropertyChanges != null)
                            {
                                foreach (var propChange in userStep.PropertyChanges)
                                {
                                    // Set before the attempt, so a failing change still leads to
                                    // an undo step being saved.
                                    affectedUnitChange = true;
                                    string applyFailureMessage;
                                    if (!propChange.ApplyToSelectedEntities(job.SelectedItems, viewRouter, out applyFailureMessage))
                                    {
                                        this.ErrorMessage += applyFailureMessage;
                                        success = false;
                                    }
                                }
                            }
                            else if ((userStep.UserInputDetails & (UserInputDetail.Click | UserInputDetail.Miss)) == (UserInputDetail.Click | UserInputDetail.Miss))
                            {
                                // Handling may raise CommandStepComplete; a captured view change
                                // replaces the caller's router through the ref parameter, is
                                // subscribed, and is cleared so a later step does not adopt it
                                // again.
                                userStep.Handle(appPortal, ref viewRouter);
                                if (newViewRouter != null)
                                {
                                    viewRouter = newViewRouter;
                                    viewRouter.Subscribe(null, viewRouter.ViewType);
                                    newViewRouter = null;
                                }
                            }
                        }
                    }
                }

                // Runs whenever the router exists, even with no labels; the undo step follows only
                // if a property change was attempted.
                jobPortal.CommandIsCompletedTasks();
                if (affectedUnitChange)
                {
                    global::MacroHelpers.Helpers.PropertiesHelper.SavePropertyChangeUndoStep(appPortal, viewRouter, jobPortal);
                }
            }
            else
            {
                ErrorMessage = " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";
                success = false;
            }

            return success;
            }
            finally
            {
                // Detached in a finally block, so an exception above still removes the handler.
                appPortal.CommandStepComplete -= new CommandStepCompleteDelegate(CommandStepComplete);
            }
        }

        /// <summary>
        /// Hit-tests the entity at a default point with every mask bit allowed, wraps its closest
        /// segment, and appends the entry.
        /// </summary>
        private static void AddToSelectedItems(IJob job, ViewType viewType, ISelectable selected)
        {
            HitTestDetail detail = new HitTestDetail(viewType, new Daldaren.Geometry.FPoint(), Mask.All);
            selected.HitTest(ref detail);
            detail.ClosestEntitySegment = new EntitySegment(selected, Types.LocalMask(detail.ClosestTypeMask));
            job.SelectedItems.Add(detail);
        }

    }

    /// <summary>
    /// Selects entities whose label text or name equals each label's text, plus a level and a
    /// truss-container member with that name, then replays user steps as SelectByEntityNameCommand
    /// does, except that click replay first trims the selection.
    /// </summary>
    public class SelectCommand : BaseTestStepCommand
    {
        private readonly IAppPortal appPortal;
        /// <summary>
        /// Set by CommandStepComplete when a replayed click changes views; consumed and reset in
        /// RunTest.
        /// </summary>
        private IViewRouter newViewRouter;

        public SelectCommand(TestStep step, IAppPortal appPortal) : base(step)
        {
            this.appPortal = appPortal;
            this.appPortal.CommandStepComplete += new CommandStepCompleteDelegate(CommandStepComplete);
        }

        /// <summary>
        /// Answers every message with its default result; no per-step dialog result is consulted
        /// here.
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
                step.UserMessage.Buttons = step.UserMessage.DefaultMessageResult;
            }
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            var success = true;
            try
            {
            if (viewRouter != null)
            {
                var jobPortal = viewRouter.JobPortalEx();
                var job = jobPortal.Job;
                bool affectedUnitChange = false;
                jobPortal.ActivateView(viewRouter);
                viewRouter.GetDrawingBuffer();
                if (Step.Label != null && Step.Label.Length > 0)
                {
                    // Cleared once before the labels, so matches from every label accumulate.
                    job.SelectedItems.Clear();
                    foreach (var stepLabel in Step.Label)
                    {
                        var labelText = stepLabel.Text;
                        var designTag = stepLabel.DesignTag;
                        if (String.IsNullOrWhiteSpace(labelText))
                        {
                            success = false;
                            this.ErrorMessage += "Empty or missing LabelText\n";
                        }
                        else
                        {
                            // Label entities match by the text of their label properties, other
                            // entities by EntityName; a null text never matches, and the entity
                            // must also be selectable.
                            Predicate<IEntity> labelMatches = ent =>
                            {
                                var entityLabel = ent as IEntityLabel;
                                string text = entityLabel != null
                                    ? ((Daldaren.Shared.DisplayProperties.ILabelProperties)entityLabel.Label)?.Text
                                    : ent.EntityName;
                                return text != null && text == labelText && ent is ISelectable;
                            };

                            Predicate<IEntity> entityPredicate;
                            if (designTag == null)
                            {
                                // With no design tag, only label entities can match.
                                entityPredicate = (ent => labelMatches(ent) && ent is IEntityLabel);
                            }
                            else if (designTag.Contains("|"))
                            {
                                // A tag containing '|' goes through TypeMapper; an unresolved type
                                // matches nothing, and the mapper's message is not reported.
                                string errorMessage;
                                Type type = Validation.TypeMapper.GetType(designTag, out errorMessage);
                                entityPredicate = (ent => labelMatches(ent) && type != null && type.IsAssignableFrom(ent.GetType()));
                            }
                            else
                            {
                                // Any other tag is compared exactly with the design tag of
                                // entities that expose a member problem; all other entities are
                                // rejected.
                                entityPredicate = ent =>
                                {
                                    if (labelMatches(ent))
                                    {
                                        var memberProblem = ent as IExposesMemberProblem;
                                        if (memberProblem != null)
                                        {
                                            return ((IDesignTag)memberProblem).DesignTag == designTag;
                                        }
                                    }
                                    return false;
                                };
                            }

                            // Only the first level whose name equals the label text is added,
                            // whatever the design tag.
                            foreach (BribeLio level in job.Levels)
                            {
                                if (level.EntityName == labelText)
                                {
                                    AddToSelectedItems(job, viewRouter.ViewType, level as ISelectable);
                                    break;
                                }
                            }

                            // Internal truss containers are searched in order; only the first
                            // member found with the name is added, and the search then stops.
                            foreach (IEntity internalEntity in job.InternalEntities)
                            {
                                var trussContainer = internalEntity as IDescriptiveTrussContainer;
                                if (trussContainer != null)
                                {
                                    var namedEntity = trussContainer.Entities.FirstOrDefault(entity => entity.EntityName == labelText);
                                    if (namedEntity != null)
                                    {
                                        AddToSelectedItems(job, viewRouter.ViewType, namedEntity as ISelectable);
                                        break;
                                    }
                                }
                            }

                            // With the current-level setting on, the predicate is applied to the
                            // current level only; otherwise to all job entities.
                            if (jobPortal.SnappingAndSelectionSettings.SelectInCurrentLevelOnly)
                            {
                                foreach (IEntity entity in job.CurrentLevel.Entities.Filter(true, entityPredicate))
                                {
                                    AddToSelectedItems(job, viewRouter.ViewType, entity as ISelectable);
                                }
                            }
                            else
                            {
                                foreach (IEntity entity in job.Entities.Filter(true, entityPredicate))
                                {
                                    AddToSelectedItems(job, viewRouter.ViewType, entity as ISelectable);
                                }
                            }
                        }
                    }

                    if (Step.UserSteps != null)
                    {
                        foreach (var userStep in Step.UserSteps)
                        {
                            // A non-null PropertyChanges array, even an empty one, takes this
                            // branch, so the step is not replayed as input.
                            if (userStep.PropertyChanges != null)
                            {
                                foreach (var propChange in userStep.PropertyChanges)
                                {
                                    affectedUnitChange = true;
                                    string applyFailureMessage;
                                    if (!propChange.ApplyToSelectedEntities(job.SelectedItems, viewRouter, out applyFailureMessage))
                                    {
                                        this.ErrorMessage += applyFailureMessage;
                                        success = false;
                                    }
                                }
                            }
                            else if ((userStep.UserInputDetails & (UserInputDetail.Click | UserInputDetail.Miss)) == (UserInputDetail.Click | UserInputDetail.Miss))
                            {
                                // Keeps only the first selected entry before replaying the click.
                                // Walking down from the end avoids index shifts; for example, four
                                // entries lose indices 3, 2 and 1, leaving index 0.
                                for (int i = job.SelectedItems.Count - 1; i >= 1; i--)
                                {
                                    job.SelectedItems.RemoveAt(i);
                                }
                                // The replayed click may raise CommandStepComplete; a reported
                                // view change then replaces the caller's router, is subscribed and
                                // is reset.
                                userStep.Handle(appPortal, ref viewRouter);
                                if (newViewRouter != null)
                                {
                                    viewRouter = newViewRouter;
                                    viewRouter.Subscribe(null, viewRouter.ViewType);
                                    newViewRouter = null;
                                }
                            }
                        }
                    }
                }

                // Runs whenever the router exists; an undo step follows only if a property change
                // was attempted.
                jobPortal.CommandIsCompletedTasks();
                if (affectedUnitChange)
                {
                    global::MacroHelpers.Helpers.PropertiesHelper.SavePropertyChangeUndoStep(appPortal, viewRouter, jobPortal);
                }
            }
            else
            {
                // Overwrites any earlier message rather than appending to it.
                ErrorMessage = " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";
                success = false;
            }

            return success;
            }
            finally
            {
                // Detaches the constructor's handler; once RunTest ends, this instance gets no
                // further step-complete events.
                appPortal.CommandStepComplete -= new CommandStepCompleteDelegate(CommandStepComplete);
            }
        }

        /// <summary>
        /// Wraps the entity's closest hit segment, tested at a default point with every mask bit
        /// allowed, and appends it to the selection.
        /// </summary>
        private static void AddToSelectedItems(IJob job, ViewType viewType, ISelectable selected)
        {
            HitTestDetail detail = new HitTestDetail(viewType, new Daldaren.Geometry.FPoint(), Mask.All);
            selected.HitTest(ref detail);
            detail.ClosestEntitySegment = new EntitySegment(selected, Types.LocalMask(detail.ClosestTypeMask));
            job.SelectedItems.Add(detail);
        }
    }
}
