extern alias concrete;

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using concrete::Daldaren.EntityManager.Concrete;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceManager;
using Daldaren.ServiceManager.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 324's option review grid command, run from the commands the job's portal
    /// gives the main window: the options the user picks are each made active in turn and laid out
    /// in the job's review grid, each drawn as the job is with it; the active option stays active.
    /// </summary>
    public class OptionReviewGridCommandTests : JobServicesTests
    {
        // An option of the primary elevation that adds a concrete pad to the job when it is active.
        private static Option NewOption(IJobPortalEx portal, OptionContainer container, string name, string abbreviation, ConcreteEntity pad)
        {
            var option = new Option(new OptionProperties(OptionType.Option, container.ID) { Name = name, Abbreviation = abbreviation });
            container.AddEntity(option);
            Assert.True(option.AddRemoveInstruction(pad, portal));
            return option;
        }

        private static ConcreteEntity Pad(float width, float length, float x = 0, float y = 0)
        {
            return new ConcreteEntity
            {
                PlanPolygon = new PolygonN(new FPoint(x, y), new FPoint(x + width, y), new FPoint(x + width, y + length), new FPoint(x, y + length)),
                Properties = new ConcreteProperties { Depth = 4f, Elevation = 0f }
            };
        }

        [Fact]
        public void The_picked_options_are_laid_out_each_drawn_with_it_active_and_the_active_option_stays_active()
        {
            var viewRouter = (IViewRouterEx)services.NewJob(new NewJobOptions(Path.Combine(folder, "Plan 1.job"), "UI", JobApplicationStyle.FramedEngineering));
            IJobPortalEx portal = viewRouter.JobPortal;
            viewRouter.Subscribe(null, ViewType.Plan);
            viewRouter.Activate();
            BribeLio level = portal.Job.CurrentLevel;
            var container = new OptionContainer(new OptionContainerProperties { PrimaryElevationName = "Elevation A", PrimaryElevationAbbreviation = "A" });
            portal.Job.CurrentLevel.AddEntity(container);
            ((JobBase)portal.Job).OptionContainer = container;
            ConcreteEntity garagePad = Pad(48, 30), porchPad = Pad(24, 12);
            Option garage = NewOption(portal, container, "3-Car Garage", "G", garagePad);
            Option porch = NewOption(portal, container, "Porch", "P", porchPad);

            // The job's options manager, as the portal made it, makes the garage the active option.
            var manager = (OptionsManager)portal.Managers.FindManager(typeof(OptionsManager));
            manager.RequestOptionActivation(garage);
            Assert.Same(garage, container.ActiveOption);
            Assert.Equal(new[] { true, false }, new[] { level.Entities.Contains(garagePad), level.Entities.Contains(porchPad) });

            // The main window shows the command's dialog; the user ticks both options and presses OK.
            IAppPortal appPortal = services.UIServices.AppPortal;
            appPortal.CommandStepComplete += (router, step) =>
            {
                if (step.ModalGridStyle is PropertyGridDesignedFormStyle form && form.Properties is DisplayExportOptionProperties choice)
                {
                    Assert.Equal(typeof(SelectOptionsDlg), form.FormType);
                    Assert.Equal(new[] { "3-Car Garage", "Porch" }, choice.OptionContainer.Children.Select(item => item.Name));
                    Assert.Equal(new[] { true, false }, choice.OptionContainer.Children.Select(item => item.Selected));
                    choice.OptionContainer.Children.ForEach(item => item.Selected = true);
                    step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.OK;
                }
            };
            Command command = manager.AllValidCommands.Cast<Command>().Single(c => c.Definition.CommandName == "OptionReviewGrid");
            Assert.True(appPortal.TryGetCommandFromGuid(command.Definition.CommandGuid, viewRouter, out Command found));
            appPortal.DoCommand(found, viewRouter);

            // One row each (by abbreviation), in the primary elevation's column: each picture is the
            // plan of the job with that option active.
            IOptionReviewGridContainer grid = portal.Job.OptionReviewContainer;
            Assert.True(grid.OptionReviewGridActive);
            GroupPrimitive plan = Assert.IsType<GroupPrimitive>(Assert.Single(((EntityBase)grid).GetDrawingBuffer(ViewType.Plan, DrawingBufferArgs.Default).Primitives));
            Assert.Equal(new[] { "3-Car Garage", "Porch" }, plan.Primitives.OfType<GroupPrimitive>().SelectMany(cell => cell.Primitives.OfType<TextString>()).Select(text => text.Text));
            RectangleF[] pictures = plan.Primitives.OfType<EmbeddedView>().Select(picture => picture.View.WorldBounds).ToArray();
            Assert.Equal(new[] { Drawn(garagePad), Drawn(porchPad) }, pictures);
            Assert.NotEqual(pictures[0], pictures[1]);

            // The garage is the active option again, as it was before the command.
            Assert.Same(garage, container.ActiveOption);
            Assert.Equal(new[] { true, false }, new[] { level.Entities.Contains(garagePad), level.Entities.Contains(porchPad) });
            Assert.False(manager.HasActiveCommand());

            // Run again while the grid shows: the command clears it.
            appPortal.DoCommand(found, viewRouter);
            Assert.False(grid.OptionReviewGridActive);
        }

        [Fact]
        public void Options_drawn_away_from_the_origin_get_cells_as_large_as_their_pictures_and_no_larger()
        {
            var viewRouter = (IViewRouterEx)services.NewJob(new NewJobOptions(Path.Combine(folder, "Plan 2.job"), "UI", JobApplicationStyle.FramedEngineering));
            IJobPortalEx portal = viewRouter.JobPortal;
            viewRouter.Subscribe(null, ViewType.Plan);
            viewRouter.Activate();
            var container = new OptionContainer(new OptionContainerProperties { PrimaryElevationName = "Elevation A", PrimaryElevationAbbreviation = "A" });
            portal.Job.CurrentLevel.AddEntity(container);
            ((JobBase)portal.Job).OptionContainer = container;
            ConcreteEntity garagePad = Pad(48, 30, 200, 100), porchPad = Pad(24, 12, 210, 110);
            Option garage = NewOption(portal, container, "3-Car Garage", "G", garagePad);
            NewOption(portal, container, "Porch", "P", porchPad);
            var manager = (OptionsManager)portal.Managers.FindManager(typeof(OptionsManager));
            manager.RequestOptionActivation(garage);

            IAppPortal appPortal = services.UIServices.AppPortal;
            appPortal.CommandStepComplete += (router, step) =>
            {
                if (step.ModalGridStyle is PropertyGridDesignedFormStyle form && form.Properties is DisplayExportOptionProperties choice)
                {
                    choice.OptionContainer.Children.ForEach(item => item.Selected = true);
                    step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.OK;
                }
            };
            Command command = manager.AllValidCommands.Cast<Command>().Single(c => c.Definition.CommandName == "OptionReviewGrid");
            Assert.True(appPortal.TryGetCommandFromGuid(command.Definition.CommandGuid, viewRouter, out Command found));
            appPortal.DoCommand(found, viewRouter);

            // Each cell is the pictures' bounds with a margin of 3 all round; the origin, far from
            // both pads, takes no room.
            GroupPrimitive plan = Assert.IsType<GroupPrimitive>(Assert.Single(((EntityBase)portal.Job.OptionReviewContainer).GetDrawingBuffer(ViewType.Plan, DrawingBufferArgs.Default).Primitives));
            RectangleF pictures = RectangleF.Union(Drawn(garagePad), Drawn(porchPad));
            RectangleF cell = plan.Primitives.OfType<GroupPrimitive>().First().Primitives.OfType<RectanglePoly>().Single().WorldBounds();
            Assert.Equal(pictures.Width + 6, cell.Width, 2);
            Assert.Equal(pictures.Height + 6, cell.Height, 2);
        }

        private static RectangleF Drawn(ConcreteEntity pad)
        {
            return pad.GetDrawingBuffer(ViewType.PlanView, DrawingBufferArgs.Default).WorldBounds;
        }
    }
}
