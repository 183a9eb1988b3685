extern alias concrete;

using System;
using System.IO;
using System.Linq;
using concrete::Daldaren.EntityManager.Concrete;
using concrete::EntityManagers;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The job's label manager (Daldaren.LabelingServices.dll): a concrete pad
    /// drawn with the concrete manager's input command in a new job is labelled through it, saved
    /// with the job and opened again; and the label rules the pad rests on.
    /// </summary>
    public class LabelManagerTests : JobServicesTests
    {
        private const string AppID = "UI";

        internal static readonly Guid InputConcrete = new Guid("F7EB7EFF-40A9-455B-B237-8116C06B977A");

        private IViewRouterEx NewPlan(string name)
        {
            var plan = (IViewRouterEx)services.NewJob(new NewJobOptions(Path.Combine(folder, name), AppID, JobApplicationStyle.FramedEngineering));
            plan.Subscribe(null, ViewType.Plan);
            plan.Activate();
            return plan;
        }

        // The concrete input, as start starts it, set in its grid to the rectangle input at the
        // elevation (the grid hands its edit on to the command).
        internal static void StartRectangleInput(IAppPortal app, IViewRouter plan, float elevation, Action start)
        {
            CommandStep shown = null;
            CommandStepCompleteDelegate grid = (router, step) => shown = step;
            app.CommandStepComplete += grid;
            try
            {
                start();
                var properties = Assert.IsType<DisplayConcreteProperties>(shown.ModelessGridStyle.Properties);
                properties.ContainedProperties.ConcreteInputMethod = ConcreteProperties.InputMethod.Rectangle;
                properties.ContainedProperties.Elevation = elevation;
                app.ProcessPropertyValueChange(shown, plan);
            }
            finally
            {
                app.CommandStepComplete -= grid;
            }
        }

        // The user runs the concrete input in the plan, picks the rectangle input and the elevation
        // in its grid, then control-clicks the rectangle's two corners.
        internal static ConcreteEntity DrawPad(IAppPortal app, IViewRouterEx plan, float elevation, FPoint corner1, FPoint corner2)
        {
            IJob job = plan.JobPortal.Job;
            int before = job.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true).Count;
            Assert.True(app.TryGetCommandFromGuid(InputConcrete, plan, out Command input));
            StartRectangleInput(app, plan, elevation, () => app.DoCommand(input, plan));
            foreach (FPoint corner in new[] { corner1, corner2 })
            {
                // Control held: the corner goes where clicked, with no offset dialog.
                var click = new UserInput { LeftButtonDown = true, Point = corner, ViewType = ViewType.Plan, Details = UserInput.InputDetails.ControlIsDown };
                app.ProcessMouseButton(ref click, plan);
            }
            app.AbortCommand(plan);
            var pads = job.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true).Cast<ConcreteEntity>().ToList();
            Assert.Equal(before + 1, pads.Count);
            return pads.Last();
        }

        [Fact]
        public void A_pad_drawn_with_the_concrete_input_is_labelled_saved_and_opened_again_in_the_plan()
        {
            IViewRouterEx plan = NewPlan("House A.job");
            IAppPortal app = services.UIServices.AppPortal;

            ConcreteEntity pad = DrawPad(app, plan, -6, new FPoint(0, 0), new FPoint(48, 30));
            Assert.Equal(-6f, pad.Properties.Elevation);
            Assert.Equal("Conc1", pad.Label.Text);
            Assert.True(plan.JobPortal.HasUnsavedChanges);

            string file = Path.Combine(folder, "House A.job");
            services.SaveJobAs(plan.JobPortal, file);
            services.CloseJob(AppID, file);
            var opened = (IViewRouterEx)services.OpenJob(AppID, file, new OpenJobOptions());

            ConcreteEntity reopened = opened.JobPortal.Job.Entities.GetAllEntitiesOfType(typeof(ConcreteEntity), true).Cast<ConcreteEntity>().Single();
            Assert.Equal(-6f, reopened.Properties.Elevation);
            Assert.Equal(new[] { 0f, 48f, 0f, 30f }, new[]
            {
                reopened.PlanPolygon.Points.Min(p => p.X), reopened.PlanPolygon.Points.Max(p => p.X),
                reopened.PlanPolygon.Points.Min(p => p.Y), reopened.PlanPolygon.Points.Max(p => p.Y)
            });
            Assert.Equal("Conc1", reopened.Label.Text);
            Assert.Equal(ViewType.Plan, opened.ViewType);
            Assert.Same(reopened.ContainingLevel, opened.ViewedEntity);
        }

        // A pad on the job's current level, labelled as the concrete manager labels it.
        private static ConcreteEntity LabelledPad(IJobPortalEx portal, string template)
        {
            var pad = new ConcreteEntity
            {
                PlanPolygon = new PolygonN(new FPoint(0, 0), new FPoint(48, 0), new FPoint(48, 30), new FPoint(0, 30)),
                Properties = new ConcreteProperties { Depth = 4f, Elevation = 0f }
            };
            ILabelManager labels = portal.Managers.LabelManager;
            pad.Label = labels.NewInstance(pad);
            labels.ParseAndSetLabel(pad, template);
            portal.Job.CurrentLevel.AddEntity(pad);
            return pad;
        }

        [Fact]
        public void The_sequence_takes_the_lowest_number_no_other_label_of_the_kind_and_template_shows()
        {
            IJobPortalEx portal = NewPlan("Sequence.job").JobPortal;
            string template = "Conc" + InternalLabelingConstants.IncrementalSequence;
            ConcreteEntity first = LabelledPad(portal, template);
            ConcreteEntity second = LabelledPad(portal, template);
            LabelledPad(portal, "Slab" + InternalLabelingConstants.IncrementalSequence);
            Assert.Equal(new[] { "Conc1", "Conc2" }, new[] { first.Label.Text, second.Label.Text });

            // The first pad goes: its number is free again.
            portal.Job.CurrentLevel.RemoveEntity(first);
            Assert.Equal("Conc1", LabelledPad(portal, template).Label.Text);
            Assert.Equal("Conc3", LabelledPad(portal, template).Label.Text);

            // A pad labelled again keeps its own number.
            int index;
            Assert.Equal("Conc2", portal.Managers.LabelManager.ParseLabel(second, template, out index));
            Assert.Equal(2, index);
        }

        [Fact]
        public void The_kind_token_becomes_the_entitys_kind_and_no_template_gives_its_managers_text_with_no_sequence()
        {
            IJobPortalEx portal = NewPlan("Tokens.job").JobPortal;
            ConcreteEntity pad = LabelledPad(portal, InternalLabelingConstants.EntityLabel + "-" + InternalLabelingConstants.IncrementalSequence);
            Assert.Equal(pad.EntityLabelType + "-1", pad.Label.Text);

            var concrete = (EntityManagerBase)portal.Managers.FindManager(typeof(ConcreteManager));
            int index;
            string text = portal.Managers.LabelManager.ParseLabel(pad, null, out index);
            Assert.Equal(concrete.ParseManagerSpecificLabelTokens(pad, null), text);
            Assert.False(string.IsNullOrEmpty(text));
            Assert.Equal(-1, index);
        }
    }
}
