using System.Collections.Generic;
using System.Linq;
using Daldaren.EntityManager.PDFTrace;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.CAD;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 212 (ManagerPDFTrace.dll): the PDF trace manager's commands, registered and run
    /// as the program runs them.
    /// </summary>
    public class ManagerPDFTraceTests
    {
        static HitTestDetailCollection Selection(params PDFTraceEntity[] traces)
        {
            var selection = new HitTestDetailCollection();
            foreach (var trace in traces)
                selection.Add(new HitTestDetail { ClosestEntitySegment = new EntitySegment(trace, Mask.Zero, 0, ViewType.All) });
            return selection;
        }

        static PDFTraceManager Manager(HitTestDetailCollection selection)
        {
            var job = EngineeringProcessTests.Fake<IJob>.Of(new Dictionary<string, object> { ["SelectedItems"] = selection });
            var manager = new PDFTraceManager(EngineeringProcessTests.Fake<IJobPortalEx>.Of(new Dictionary<string, object> { ["Job"] = job }));
            manager.AddCommands();
            return manager;
        }

        static PDFTraceEntity Trace(PDFTraceManager manager, BribeLio level, float transparency)
        {
            var trace = manager.CreatePDFTraceObject(new PrimitiveBuffer(), new PDFTraceEntityArgs { Name = "Plan" });
            trace.Properties.Transparency = transparency;
            level.AddEntity(trace);
            return trace;
        }

        static Command Opacity(PDFTraceManager manager)
            => manager.AllValidCommands.Cast<Command>().Single(c => c.CommandName == "AdjustPDFAlpha");

        [Fact]
        public void Opacity_75_percent_makes_the_selected_traces_a_quarter_transparent()
        {
            var selection = new HitTestDetailCollection();
            var manager = Manager(selection);
            var level = new BribeLio();
            var changed = new List<IEntity>();
            level.EntityChangedInLevel += (entity, change) => changed.Add(entity);
            var first = Trace(manager, level, 0f);
            var second = Trace(manager, level, 0.75f);
            selection.AddRange(Selection(first, second));

            Assert.Equal(5, manager.AllValidCommands.Count);
            Assert.False(manager.HasActiveCommand());
            var opacity = Opacity(manager);
            manager.UpdateUIClues(opacity, null);
            Assert.Equal(new[] { "100%", "75%", "50%", "25%" }, opacity.Definition.Parameters[AdjustPDFAlphaCommand.ParamAlpha].StandardValues);

            opacity.Parameters.Push(new UserCommandParameter(AdjustPDFAlphaCommand.ParamAlpha, "75%"));
            Assert.True(manager.RouteCommand(opacity, ViewType.All));
            Assert.True(manager.HasActiveCommand());
            Assert.Equal(CommandStep.CommandStatus.CommandComplete, manager.GetNextCommandStep().CommandCurrentStatus);

            Assert.Equal(0.25f, first.Properties.Transparency);
            Assert.Equal(0.25f, second.Properties.Transparency);
            Assert.Equal(new IEntity[] { first, second }, changed);
            Assert.False(manager.HasActiveCommand());
        }

        [Fact]
        public void One_selected_trace_shows_its_level_rounded_down_and_an_unknown_level_is_full_opacity()
        {
            var selection = new HitTestDetailCollection();
            var manager = Manager(selection);
            var trace = Trace(manager, new BribeLio(), 0.6f);
            selection.AddRange(Selection(trace));
            var opacity = Opacity(manager);

            manager.UpdateUIClues(opacity, null);
            Assert.Equal(new[] { "50%" }, opacity.Definition.Parameters[AdjustPDFAlphaCommand.ParamAlpha].SelectedValues);

            opacity.Parameters.Push(new UserCommandParameter(AdjustPDFAlphaCommand.ParamAlpha, "60%"));
            manager.RouteCommand(opacity, ViewType.All);
            manager.GetNextCommandStep();
            Assert.Equal(0f, trace.Properties.Transparency);
        }
    }
}
