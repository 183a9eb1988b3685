extern alias AssistantEntityManagers;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using AssistantEntityManagers::Daldaren.EntityManager.Assistant;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Xunit;

namespace Suite.Tests
{
    // The entity managers' input assistants (part 190): the X-Y offset of a point, the highlighted area.
    public class AssistantEntityManagersTests
    {
        // An elevation view: its surface is the world's X and Z.
        private class ElevationView : IGraphicalView, IViewInputTransformer
        {
            public IViewInputTransformer InputTransformer => this;

            public VisibilityChecker ViewVisibilityChecker => null;

            public IEnumerable<Primitive> GetActiveDrawingPrimitives() => new Primitive[0];

            public Vector2DStruct GetSurfacePoint(Point3D worldPoint) => new Vector2DStruct(worldPoint.X, worldPoint.Z);

            public Vector3DStruct GetWorldPoint(PointF surfacePoint) => new Vector3DStruct(surfacePoint.X, 0, surfacePoint.Y);

            public Daldaren.ServiceInterfaces.ViewBookmark Bookmark => null;

            public ViewNavigationInfo GetViewInformation() => null;

            public void InteractiveCursorChanged(InteractiveCursorPrimitive newCursor) { }
        }

        // The part's point offset strategy, made by its factory as its UDLR manager makes it (both are
        // internal to the part).
        private class OffsetStrategy
        {
            private readonly object _strategy;

            public OffsetStrategy(object strategy)
            {
                _strategy = strategy;
            }

            private object Call(string name, params object[] args)
            {
                return _strategy.GetType().GetMethod(name).Invoke(_strategy, args);
            }

            public void GetDialog(CommandStep step) => Call("GetDialog", step);

            public bool ShowDialog() => (bool)Call("ShowDialog");

            public Vector3DStruct HandleDialog(CommandStep step, Point3D point, IGraphicalView view, out bool succeeded)
            {
                object[] args = { step, point, view, false };
                var result = (Vector3DStruct)_strategy.GetType().GetMethod("HandleDialog").Invoke(_strategy, args);
                succeeded = (bool)args[3];
                return result;
            }
        }

        private static OffsetStrategy XYStrategy(bool disableDialog = false, bool shiftTurnsOn = false, bool suppressAdditional = false, int displayCount = 0, bool shiftDown = false, int jobEntityCount = 0, bool originInEmptyJob = false)
        {
            Type factory = typeof(UDLRManagerFactory).Assembly.GetType("Daldaren.EntityManager.Assistant.PointOffsetStrategyFactory");
            MethodInfo newInstance = factory.GetMethod("NewInstance", new[] { typeof(bool), typeof(bool), typeof(bool), typeof(int), typeof(bool), typeof(bool), typeof(int), typeof(bool), typeof(XYOffsetProperties.OffsetMethods) });
            return new OffsetStrategy(newInstance.Invoke(null, new object[] { disableDialog, shiftTurnsOn, suppressAdditional, displayCount, shiftDown, false, jobEntityCount, originInEmptyJob, XYOffsetProperties.OffsetMethods.DeltaXYDistance }));
        }

        [Fact]
        public void OffsetInput_AddsTheDialogsXAndYOnTheViewsSurface()
        {
            OffsetStrategy strategy = XYStrategy();
            CommandStep step = new CommandStep();
            strategy.GetDialog(step);
            var properties = (XYOffsetProperties)step.ModalGridStyle.Properties;
            properties.xOffset = 2;
            properties.yOffset = -1;

            Vector3DStruct moved = strategy.HandleDialog(step, new Point3D(10, 0, 5), new ElevationView(), out bool succeeded);

            Assert.True(succeeded);
            Assert.Equal(new[] { 12f, 0f, 4f }, new[] { moved.X, moved.Y, moved.Z });
            Assert.Equal(typeof(XYOffsetDialog), ((PropertyGridDesignedFormStyle)step.ModalGridStyle).FormType);
        }

        [Fact]
        public void OffsetInput_AGridWithoutAnXYOffsetFails()
        {
            CommandStep step = new CommandStep { ModalGridStyle = new PropertyGridDesignedFormStyle("Distance", new DistanceProperties(3), typeof(DirectionalDialog)) };

            XYStrategy().HandleDialog(step, new Point3D(10, 5, 0), null, out bool succeeded);

            Assert.False(succeeded);
        }

        [Fact]
        public void OffsetDialog_ShowsByTheShiftAndSuppressionRules()
        {
            Assert.False(XYStrategy(disableDialog: true).ShowDialog());
            // Normal mode: shown unless shift is held.
            Assert.True(XYStrategy().ShowDialog());
            Assert.False(XYStrategy(shiftDown: true).ShowDialog());
            // Shift turns it on: shown only with shift.
            Assert.True(XYStrategy(shiftTurnsOn: true, shiftDown: true).ShowDialog());
            // Suppressed after the first display; an empty job takes the origin silently.
            Assert.True(XYStrategy(suppressAdditional: true).ShowDialog());
            Assert.False(XYStrategy(suppressAdditional: true, displayCount: 1).ShowDialog());
            Assert.False(XYStrategy(suppressAdditional: true, originInEmptyJob: true, jobEntityCount: 1).ShowDialog());
            Assert.True(XYStrategy(suppressAdditional: true, originInEmptyJob: true, jobEntityCount: 2).ShowDialog());
        }

        // The highlighted area's lines (its command's backspace takes the last one off): a last line
        // parallel to the first one leaves no corner to close on.
        [Fact]
        public void HighlightArea_ABackspaceToALineParallelToTheFirstLeavesNoClose()
        {
            var area = new HighlightSequence();
            FPoint o = new FPoint(0, 0), x = new FPoint(10, 0), y = new FPoint(0, 10), xy = new FPoint(10, 10);
            foreach (LineEq line in new[] { new LineEq(o, y), new LineEq(o, x), new LineEq(x, xy), new LineEq(y, xy) })
                Assert.True(area.AddLine(line));
            Assert.True(area.CanClose);

            Assert.True(area.RemoveLastLine());

            Assert.False(area.CanClose);
            Assert.Empty(area.CloseArea());
        }
    }
}
