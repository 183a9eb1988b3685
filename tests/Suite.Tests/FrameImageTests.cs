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

        [Fact]
        public void WebBracingTakesTheBracingSizeTheStyleLeavesUnset()
        {
            var selection = TwoMemberFrame(out var output, out var styleId, OutputMode.Wpf);
            var style = output.ImageSettings.DiagramStyles.Single(candidate => candidate.Id == styleId);
            style.StyleProperties.SetPropertyValue("BracingWidth", "0.035");
            style.StyleProperties.SetPropertyValue("BracingHeight", "0.09");
            var diagramType = typeof(FrameRenderer).Assembly.GetType("LormeNix.Reporting.FrameImageRenderer.Diagram");
            object diagram = Activator.CreateInstance(diagramType, selection, output, null, styleId);
            object options = diagramType.GetField("_options", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(diagram);
            double Size(string name) => (double)options.GetType().GetProperty(name).GetValue(options);

            // Sizes in millimetres: the web bracing falls back to the bracing size, converted once.
            Assert.Equal(35, Size("WebBracingWidth"), 6);
            Assert.Equal(90, Size("WebBracingHeight"), 6);
        }

        [Fact]
        public void PlateTurnedSlightlyUpIsMarkedHorizontal()
        {
            var assembly = typeof(FrameRenderer).Assembly;
            var labelType = assembly.GetType("LormeNix.Reporting.FrameImageRenderer.Label");
            var infoType = assembly.GetType("LormeNix.Reporting.FrameImageRenderer.PlateLabelInfo");
            object plate = Activator.CreateInstance(infoType);
            infoType.GetField("Angle").SetValue(plate, 0.01);
            var plates = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(infoType));
            plates.Add(plate);
            object label = Activator.CreateInstance(labelType, new object[] { Guid.Empty, null });
            labelType.GetMethod("UpdatePlateInfoData").Invoke(label, new object[] { plates });

            // A plate 0.01 rad off horizontal gets the horizontal marker, as one 0.01 rad the other way does.
            var args = new object[] { "M20", 0, LormeNix.Reporting.FrameImageHelper.Enumerations.PlateOrientationStyle.Words };
            labelType.GetMethod("AddPlateOrientation").Invoke(label, args);
            Assert.Equal("M20 = ", args[0]);
        }

        [Fact]
        public void AnUnlabelledMemberLeavesTheNextMembersLabelShown()
        {
            var selection = TwoMemberFrame(out var output, out var styleId, OutputMode.Wpf);
            // A member text style of one entry (no member type specialisations) showing labels.
            var settings = (FrameSettings)output.ImageSettings;
            var textStyle = new MemberTextStyle(settings) { Id = Guid.NewGuid() };
            textStyle.DefaultStyle.ShowMemberLabel = true;
            settings.Entities.Add(textStyle);
            DiagramStyle style = settings.DiagramStyles.Single(s => s.Id == styleId);
            style.StyleProperties.SetPropertyValue("MemberTextStyle", textStyle.Id.ToString());
            // Labels for every member, whatever the member type filter makes of them.
            style.StyleProperties.SetPropertyValue("ShowMemberText", "All");
            style.StyleProperties.SetPropertyValue("ShowOddSizedMembers", "true");

            object diagram = Activator.CreateInstance(typeof(FrameRenderer).Assembly.GetType("LormeNix.Reporting.FrameImageRenderer.Diagram"),
                selection, output, null, styleId);
            const BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
            object shape = diagram.GetType().GetField("_mainShape", field).GetValue(diagram);
            // The bottom chord, drawn first, as the host hands it without an external label.
            object bottomChord = ((System.Collections.IList)shape.GetType().GetField("_members", field).GetValue(shape))[0];
            bottomChord.GetType().GetProperty("Label").SetValue(bottomChord, string.Empty);
            var render = typeof(FrameRenderer).GetMethod("Render", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.True((bool)render.Invoke(null, new object[] { selection, diagram, new RecordingContext(), output.RenderTarget.OutputArea }));

            var texts = ((System.Collections.IEnumerable)shape.GetType().GetField("_memberTexts", field).GetValue(shape)).Cast<object>()
                .Select(text => (string)text.GetType().GetProperty("Text").GetValue(text)).ToList();
            Assert.Equal(2, texts.Count);
            Assert.StartsWith("T1", texts[1]);
        }

        [Fact]
        public void AnOpeningMirroredForARotatedViewGivesItsNewExtremity()
        {
            Type openingType = typeof(FrameRenderer).Assembly.GetType("LormeNix.Reporting.FrameImageRenderer.PanelOpening");
            object opening = Activator.CreateInstance(openingType);
            openingType.GetProperty("Points").SetValue(opening, new Vector2Collection { new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, 100), new Vector2(0, 100) });
            MethodInfo findExtremity = openingType.GetMethod("FindExtremity");
            object leftmost = Enum.Parse(findExtremity.GetParameters()[0].ParameterType, "Leftmost");
            Assert.Equal(0, ((Vector2)findExtremity.Invoke(opening, new[] { leftmost })).X);

            // The diagram mirrors every item about Y for a mirrored view once they are all added.
            var mirror = new Legacy.TransformationMatrix2();
            mirror.CreateMirrorAboutY();
            openingType.GetMethod("Transform").Invoke(opening, new object[] { mirror });
            Assert.Equal(-100, ((Vector2)findExtremity.Invoke(opening, new[] { leftmost })).X);
        }

        [Fact]
        public void RightDoubleCutOverhangIsOnTheMemberReachingFurthestRight()
        {
            var selection = TwoMemberFrame(out var output, out var styleId, OutputMode.Wpf);
            // A bottom chord to 3000 with a double cut at its right end (its first three points),
            // and a diagonal standing on it from 2500 to 2600.
            IMember chord = FrameData<IMember>.Of(new Dictionary<string, object>
            {
                ["InternalLabel"] = "B1", ["ExternalLabel"] = "B1", ["MemberType"] = CutMemberType.BottomChord, ["PartId"] = 1,
                ["StartJoint"] = 1, ["EndJoint"] = 2, ["End0Points"] = 3,
                ["Points"] = new Vector2Collection { new Vector2(3000, 0), new Vector2(3000, 40), new Vector2(2960, 90), new Vector2(0, 90), new Vector2(0, 0) },
            });
            selection.Frame = FrameData<IFrameDimensionInfo>.Of(new Dictionary<string, object>
            {
                ["Members"] = new List<IMember> { chord, Member("W1", CutMemberType.Diagonal, 2, 3, 2500, 90, 2600, 90, 2600, 500, 2500, 500) },
                ["TrussName"] = "T01", ["TrussPlies"] = 1, ["TrussQuantity"] = 1,
            });
            object diagram = Activator.CreateInstance(typeof(FrameRenderer).Assembly.GetType("LormeNix.Reporting.FrameImageRenderer.Diagram"),
                selection, output, null, styleId);
            object shape = diagram.GetType().GetField("_mainShape", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(diagram);

            var overhang = (IEnumerable<KeyValuePair<Vector2, string>>)shape.GetType().GetMethod("FindDoubleCutOverhang")
                .Invoke(shape, new object[] { SideFilter.Right });
            // The chord's vertical cut, from its bottom edge up 40.
            Assert.Equal(new[] { "B1", "B1" }, overhang.Select(point => point.Value));
            Assert.All(overhang, point => Assert.Equal(3000, point.Key.X));
        }

        // Adds the points one dimension point option asks for to a horizontal dimension.
        static List<Vector2> DimensionPoints(object diagram, LormeNix.Reporting.FrameImageHelper.Settings.FramePoint pointId)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            object options = diagram.GetType().GetField("_options", flags).GetValue(diagram);
            object definition = options.GetType().GetProperty("DefaultDimension").GetValue(options);
            object pointOptions = ((Array)definition.GetType().GetProperty("Points").GetValue(definition)).Cast<object>()
                .Single(candidate => Equals(candidate.GetType().GetProperty("PointId").GetValue(candidate), pointId));
            object dimension = diagram.GetType().GetMethod("CreateDimension", flags)
                .Invoke(diagram, new[] { definition, LormeNix.Reporting.FrameImageHelper.Enumerations.DimensionOrientation.Horizontal });
            diagram.GetType().GetMethod("DimensionAddPoints", flags).Invoke(diagram, new[] { dimension, definition, pointOptions });
            return ((System.Collections.IEnumerable)dimension.GetType().GetProperty("Points").GetValue(dimension)).Cast<object>()
                .Select(point => (Vector2)point.GetType().GetMethod("RetrieveOriginalPosition").Invoke(point, new object[] { true })).ToList();
        }

        static void AddPointStyle(FrameOutputContext output, LormeNix.Reporting.FrameImageHelper.Settings.FramePoint pointId)
        {
            ((FrameSettings)output.ImageSettings).DefaultDimensionInstance.Definition.Points.Add(new DimensionPointStyle
            {
                PointId = pointId, PointOptions = new CascadingPropertySet(),
            });
        }

        [Fact]
        public void RightFramePointIsTheFramesRightmostPointBesideAWall()
        {
            // A flipped frame lies left of the origin: a bottom chord from -3000 to -200, with a wall.
            var selection = TwoMemberFrame(out var output, out var styleId, OutputMode.Wpf);
            selection.Frame = FrameData<IFrameDimensionInfo>.Of(new Dictionary<string, object>
            {
                ["Members"] = new List<IMember> { Member("B1", CutMemberType.BottomChord, 1, 2, -3000, 0, -200, 0, -200, 90, -3000, 90) },
                ["TrussName"] = "T01", ["TrussPlies"] = 1, ["TrussQuantity"] = 1,
            });
            AddPointStyle(output, LormeNix.Reporting.FrameImageHelper.Settings.FramePoint.Right);
            var assembly = typeof(FrameRenderer).Assembly;
            object diagram = Activator.CreateInstance(assembly.GetType("LormeNix.Reporting.FrameImageRenderer.Diagram"), selection, output, null, styleId);
            object wall = Activator.CreateInstance(assembly.GetType("LormeNix.Reporting.FrameImageRenderer.Annotation"));
            wall.GetType().GetMethod("InitialiseData", new[] { typeof(AnnotationType), typeof(double), typeof(double), typeof(double), typeof(double),
                typeof(string), typeof(Colour), typeof(double), typeof(WallMaterialType), typeof(double) })
                .Invoke(wall, new object[] { AnnotationType.Wall, -100.0, 0.0, 0.0, 1000.0, string.Empty, Colour.Black, 1.0, default(WallMaterialType), 1.0 });
            ((System.Collections.IList)diagram.GetType().GetProperty("Annotations").GetValue(diagram)).Add(wall);
            object shape = diagram.GetType().GetField("_mainShape", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(diagram);
            object rightmost = Enum.Parse(assembly.GetType("LormeNix.Reporting.FrameImageRenderer.ExtremityType"), "Rightmost");
            var expected = (Vector2)shape.GetType().GetMethod("FindExtremity", new[] { rightmost.GetType() }).Invoke(shape, new[] { rightmost });

            // Like Left, plain Right measures to the frame's extreme whatever the walls.
            var points = DimensionPoints(diagram, LormeNix.Reporting.FrameImageHelper.Settings.FramePoint.Right);
            Assert.Equal(expected.X, Assert.Single(points).X, 6);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void PosiPlateDimensionHasAPointForEachPosiStrut(int struts)
        {
            var selection = TwoMemberFrame(out var output, out var styleId, OutputMode.Wpf, new Dictionary<string, object>
            {
                // Near side struts whose apex (point 0) sits in the bottom chord, 500 apart.
                ["PosiMembers"] = Enumerable.Range(0, struts).Select(index =>
                {
                    var points = new Vector2Collection();
                    for (int corner = 0; corner < 12; corner++) points.Add(new Vector2(500 + 500 * index + 10 * corner, 45 + 20 * corner));
                    return FrameData<IPosiMember>.Of(new Dictionary<string, object>
                    {
                        ["InternalLabel"] = "P" + index, ["ExternalLabel"] = "P" + index, ["MemberType"] = CutMemberType.Diagonal,
                        ["PartId"] = 1, ["Layer"] = 1, ["Points"] = points, ["End0Points"] = 6,
                    });
                }).ToList(),
            }, "ShowNearSidePosiStruts");
            AddPointStyle(output, LormeNix.Reporting.FrameImageHelper.Settings.FramePoint.PosiPlate);
            object diagram = Activator.CreateInstance(typeof(FrameRenderer).Assembly.GetType("LormeNix.Reporting.FrameImageRenderer.Diagram"),
                selection, output, null, styleId);

            var points = DimensionPoints(diagram, LormeNix.Reporting.FrameImageHelper.Settings.FramePoint.PosiPlate);
            Assert.Equal(struts, points.Count);
            Assert.Equal(struts, points.Select(point => point.X).Distinct().Count());
        }

        [Fact]
        public void OutlineExtremitiesAreTheEndsOfASlopingEdge()
        {
            // A gable edge falling from the apex at (1000, 0) to (0, 1000); world Y grows downwards.
            Type outlineType = typeof(FrameRenderer).Assembly.GetType("LormeNix.Reporting.FrameImageRenderer.Outline");
            object outline = Activator.CreateInstance(outlineType);
            outlineType.GetMethod("AddLine").Invoke(outline, new object[] { CutMemberType.TopChord, new Vector2(0, 1000), new Vector2(1000, 0) });
            MethodInfo findExtremity = outlineType.GetMethod("FindExtremity");
            Vector2 Extremity(string name) => (Vector2)findExtremity.Invoke(outline, new[] { Enum.Parse(findExtremity.GetParameters()[0].ParameterType, name) });

            Assert.Equal(new Vector2(1000, 0), Extremity("Topmost"));
            Assert.Equal(new Vector2(0, 1000), Extremity("Bottommost"));
            Assert.Equal(new Vector2(1000, 0), (Vector2)outlineType.GetMethod("FindApexPoint").Invoke(outline, null));
        }
    }
}
