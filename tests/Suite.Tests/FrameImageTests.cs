using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageRenderer;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Xunit;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace Suite.Tests
{
    public class FrameImageTests
    {
        // The frame data is handed in by the host's conversion plug-in; the test answers its
        // properties from a table (lists empty, other values their defaults).
        sealed class FrameData<T> : RealProxy
        {
            readonly Dictionary<string, object> _values;
            FrameData(Dictionary<string, object> values) : base(typeof(T)) { _values = values; }

            public static T Of(Dictionary<string, object> values) => (T)new FrameData<T>(values).GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                string name = method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
                if (!_values.TryGetValue(name, out object value))
                {
                    Type type = method.ReturnType;
                    if (type.IsGenericType && type.GetGenericArguments().Length == 1 && type.IsInterface)
                        value = Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()));
                    else if (type == typeof(string))
                        value = string.Empty;
                    else if (type.IsValueType && type != typeof(void))
                        value = Activator.CreateInstance(type);
                }
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        static IMember Member(string label, CutMemberType type, int startJoint, int endJoint, params double[] xy)
        {
            var points = new Vector2Collection();
            for (int i = 0; i < xy.Length; i += 2) points.Add(new Vector2(xy[i], xy[i + 1]));
            return FrameData<IMember>.Of(new Dictionary<string, object>
            {
                ["InternalLabel"] = label, ["ExternalLabel"] = label, ["MemberType"] = type, ["PartId"] = 1,
                ["StartJoint"] = startJoint, ["EndJoint"] = endJoint, ["Points"] = points, ["End0Points"] = 2,
            });
        }

        // A two-member frame: a bottom chord of 3000 and a top chord rising over it.
        static DiagramSelection TwoMemberFrame(out FrameOutputContext output, out Guid styleId, OutputMode mode,
            Dictionary<string, object> frameValues = null, string shownOption = null)
        {
            var values = new Dictionary<string, object>(frameValues ?? new Dictionary<string, object>())
            {
                ["Members"] = new List<IMember>
                {
                    Member("B1", CutMemberType.BottomChord, 1, 2, 0, 0, 3000, 0, 3000, 90, 0, 90),
                    Member("T1", CutMemberType.TopChord, 1, 2, 0, 90, 3000, 1000, 3000, 1090, 0, 180),
                },
                ["TrussName"] = "T01", ["TrussPlies"] = 1, ["TrussQuantity"] = 1,
            };
            var frame = FrameData<IFrameDimensionInfo>.Of(values);
            var settings = new FrameSettings(new FrameImageSettingsContext((string)null));
            styleId = Guid.NewGuid();
            var style = new DiagramStyle(settings) { Id = styleId };
            style.StyleProperties.SetPropertyValue("ShowMembers", "true");
            if (shownOption != null) style.StyleProperties.SetPropertyValue(shownOption, "true");
            settings.Entities.Add(style);
            // The supplier's default dimension gives the point style defaults.
            settings.DefaultDimensionInstance.Definition.Points.Add(new DimensionPointStyle
            {
                PointId = LormeNix.Reporting.FrameImageHelper.Settings.FramePoint.SymmetricalOffsetTick,
                PointOptions = new CascadingPropertySet(),
            });
            output = new FrameOutputContext
            {
                ImageSettings = settings,
                RenderTarget = new FrameRenderTarget { OutputMode = mode, OutputArea = new Rectangle(0, 0, 600, 300) },
            };
            return new DiagramSelection { Frame = frame, Focus = DiagramFocus.Diagram };
        }

        [Fact]
        public void FrameOfAnotherOutputModeDrawsNothing()
        {
            var selection = TwoMemberFrame(out var output, out var styleId, OutputMode.Pdf);
            Assert.False(FrameRenderer.DrawFrame(selection, output, null, styleId));
            Assert.Null(output.RenderTarget.WpfImage);
        }

        [Fact]
        public void FrameWithAStyleTheSettingsLackIsRefused()
        {
            var selection = TwoMemberFrame(out var output, out _, OutputMode.Wpf);
            var missing = Guid.NewGuid();
            var error = Assert.ThrowsAny<Exception>(() => FrameRenderer.DrawFrame(selection, output, null, missing));
            Assert.Equal($"Diagram style not found (ID={missing}).", error.Message);
            Assert.Null(output.RenderTarget.WpfImage);
        }

        // What the renderer draws, as the WPF context would receive it inside the DrawingVisual.
        sealed class RecordingContext : LormeNix.Reporting.FrameImageHelper.Interactive.ISimpleGraphicsContext
        {
            public readonly List<IList<Vector2>> Polygons = new List<IList<Vector2>>();
            public double HorizontalPixelsPerInch => 96;
            public double VerticalPixelsPerInch => 96;
            public void DrawLine(Graphics.Pen lineStyle, Vector2 start, Vector2 end) { }
            public void DrawPolyLine(Graphics.Pen lineStyle, IList<Vector2> points) { }
            public void DrawRectangle(Graphics.Pen lineStyle, Graphics.Brush fillStyle, Rectangle rect) { }
            public void DrawPolygon(Graphics.Pen lineStyle, Graphics.Brush fillStyle, IList<Vector2> points) => Polygons.Add(points.ToList());
            public void DrawEllipse(Graphics.Pen lineStyle, Graphics.Brush fillStyle, Rectangle rect) { }
            public void DrawText(LormeNix.Reporting.FrameImageHelper.Interactive.TextBlock textBlock, Colour foreground, Vector2 origin) { }
            public void PushClip(Rectangle clippingRegion) { }
            public void PopClip() { }
        }

        [Fact]
        public void TwoMemberFrameDrawsItsMembersToScale()
        {
            var selection = TwoMemberFrame(out var output, out var styleId, OutputMode.Wpf);
            // DrawFrame hands the diagram to Render with a context over the DrawingVisual's
            // DrawingContext (WPF does not run under Mono); here the same call gets a recording one.
            var assembly = typeof(FrameRenderer).Assembly;
            object diagram = Activator.CreateInstance(assembly.GetType("LormeNix.Reporting.FrameImageRenderer.Diagram"),
                selection, output, null, styleId);
            var context = new RecordingContext();
            var render = typeof(FrameRenderer).GetMethod("Render", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.True((bool)render.Invoke(null, new object[] { selection, diagram, context, output.RenderTarget.OutputArea }));

            // One outline per member, to one scale: the bottom chord is 3000 long and 90 deep, and
            // the top chord rises from its top edge to 1000 at its end (device Y grows downwards).
            Assert.Equal(2, context.Polygons.Count);
            var bottom = context.Polygons[0];
            var top = context.Polygons[1];
            double scale = (bottom[1].X - bottom[0].X) / 3000;
            Assert.True(scale > 0);
            Assert.Equal(90 * scale, bottom[0].Y - bottom[2].Y, 6);
            Assert.Equal(910 * scale, top[0].Y - top[1].Y, 6);
            Assert.Equal(bottom[3], top[0]);
        }

        [Fact]
        public void VersionComplianceIsTheTitleOfACompliantFrame()
        {
            var selection = TwoMemberFrame(out var output, out var styleId, OutputMode.Wpf, new Dictionary<string, object>
            {
                ["BuildVersion"] = "7.1",
                ["ComplianceVersion"] = LormeNix.Reporting.FrameImageHelper.Enumerations.ComplianceVersionType.DesignComplianceCompliant,
            }, "ShowVersionCompliance");
            var diagramType = typeof(FrameRenderer).Assembly.GetType("LormeNix.Reporting.FrameImageRenderer.Diagram");
            object diagram = Activator.CreateInstance(diagramType, selection, output, null, styleId);
            Assert.Equal(FrameImageResourceHelper.GetResourceString("FrameImage_Diagram_DesignCompliant"),
                diagramType.GetField("_trussDetail", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(diagram));
        }
    }
}
