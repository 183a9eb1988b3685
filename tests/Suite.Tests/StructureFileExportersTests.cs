using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Linq;
using System.Drawing;
using System.IO;
using Daldaren.SuiteHelpers;
using LormeNix.Settings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Structure.FileExporters;
using Xunit;

namespace Suite.Tests
{
    // Part 205: the ETP export of the current view (ETPExporter.ExportFile), with the job portal,
    // job and view that the program hands to its exporters.
    public class StructureFileExportersTests
    {
        // The program's job portal, job and view, as the host hands them to its exporters: each
        // member the exporter reads is answered by name.
        sealed class Host : RealProxy, IRemotingTypeInfo
        {
            readonly Type[] types;
            readonly Func<IMethodCallMessage, object> answer;

            Host(Func<IMethodCallMessage, object> answer, Type[] types) : base(types[0])
            {
                this.answer = answer;
                this.types = types;
            }

            public static T Make<T>(Func<IMethodCallMessage, object> answer, params Type[] more)
            {
                return (T)new Host(answer, new[] { typeof(T) }.Concat(more).ToArray()).GetTransparentProxy();
            }

            public string TypeName { get; set; }

            public bool CanCastTo(Type type, object o) => types.Any(type.IsAssignableFrom);

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(answer(call), null, 0, call.LogicalCallContext, call);
            }
        }

        internal static IJobPortalEx Portal(PrimitiveBuffer drawing, ViewType viewType, object viewedEntity = null)
        {
            IJob job = Host.Make<IJob>(call =>
            {
                if (call.MethodName != "GetDrawingBuffer" || ((MethodInfo)call.MethodBase).ReturnType != typeof(DrawingBuffer))
                    return null;
                var buffer = new DrawingBuffer();
                foreach (var primitive in drawing)
                    buffer.Primitives.Add(primitive);
                return buffer;
            }, typeof(IDraw));
            var checker = new VisibilityChecker(new Mask(1));
            IViewRouterEx view = Host.Make<IViewRouterEx>(call =>
                call.MethodName == "get_ViewType" ? viewType
                : call.MethodName == "get_ViewVisibilityChecker" ? checker
                : call.MethodName == "get_ViewedEntity" ? viewedEntity : (object)null);
            return Host.Make<IJobPortalEx>(call =>
                call.MethodName == "get_Job" ? job
                : call.MethodName == "get_CurrentView" ? view
                : call.MethodName == "get_Name" ? "J1" : (object)null);
        }

        static List<float> Floats(byte[] data, int offset, int count)
        {
            var values = new List<float>();
            for (int i = 0; i < count; i++)
                values.Add(System.BitConverter.ToSingle(data, offset + 4 * i));
            return values;
        }

        internal static int Int(byte[] data, int index) => System.BitConverter.ToInt32(data, 4 * index);

        [Fact]
        public void TheModelIsWrittenAtAQuarterInchAFootBetweenHeaderAndEndOfFile()
        {
            var drawing = new PrimitiveBuffer();
            drawing.Add(new Line(new Mask(1), new PointF(1, 2), new PointF(3, 4)));
            drawing.Add(new Line(new Mask(2), new PointF(5, 5), new PointF(6, 6)));
            string file = Path.GetTempFileName();

            Assert.True(new ETPExporter().ExportFile(file, Portal(drawing, ViewType.Graphics3D)));

            byte[] data = File.ReadAllBytes(file);
            // Version, MM_HIENGLISH, then a letter page at 100 DPI with no border.
            Assert.Equal(new[] { 1100, 5, 850, 1100, 100, 100, 0, 0, 850, 1100, 0, 1, 500, 7 }, new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 }.Select(i => Int(data, i)));
            // After the pen record (16 bytes): the shown line only, scaled by 250 (1000 a inch, a quarter inch a foot).
            Assert.Equal(1, Int(data, 18));
            Assert.Equal(new List<float> { 250, 500 }, Floats(data, 4 * 19, 2));
            Assert.Equal(2, Int(data, 21));
            Assert.Equal(new List<float> { 750, 1000 }, Floats(data, 4 * 22, 2));
            Assert.Equal(new[] { 501, 0, 1810 }, new[] { 24, 25, 26 }.Select(i => Int(data, i)));
            List<float> trailer = Floats(data, 4 * 27, 2);
            Assert.Equal(48, trailer[1] / trailer[0], 3);
            Assert.Equal(4 * 29, data.Length);
        }

        [Fact]
        public void ASheetViewWithoutASheetGivesFalseAfterTheHeader()
        {
            string file = Path.GetTempFileName();

            Assert.False(new ETPExporter().ExportFile(file, Portal(new PrimitiveBuffer(), ViewType.LayoutSheetView, new object())));

            byte[] data = File.ReadAllBytes(file);
            // Version, map mode and the ten-int page header, then EndOfFile and the sheet's 1:1 scale.
            Assert.Equal(new[] { 1100, 5, 850, 1100 }, new[] { 0, 1, 2, 3 }.Select(i => Int(data, i)));
            Assert.Equal(new[] { 0, 1810 }, new[] { 12, 13 }.Select(i => Int(data, i)));
            Assert.Equal(new List<float> { 1, 1 }, Floats(data, 4 * 14, 2));
            Assert.Equal(4 * 16, data.Length);
        }
    }
}
