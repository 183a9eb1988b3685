using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using LayoutOneQuoteRenreRio;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The layout quote mirror (part 207): the job's trusses grouped by label in the layout quote's
    /// order, one line each, into a file named after the job.
    /// </summary>
    public class LayoutOneQuoteRenreRioTests
    {
        // An object of the job as the program hands it in: the named values, cast to each listed type.
        internal sealed class Fake : RealProxy, IRemotingTypeInfo
        {
            readonly Dictionary<string, object> values;
            readonly Type[] types;
            Fake(Type[] types, Dictionary<string, object> values) : base(types[0]) { this.types = types; this.values = values; }

            public static T Of<T>(Dictionary<string, object> values, params Type[] more)
                => (T)new Fake(new[] { typeof(T) }.Concat(more).ToArray(), values).GetTransparentProxy();

            public string TypeName { get; set; }
            public bool CanCastTo(Type fromType, object o) => types.Any(fromType.IsAssignableFrom);

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                object result = method.DeclaringType == typeof(object) ? method.Invoke(this, call.Args) : values[method.Name.Replace("get_", "")];
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        static IEntity FloorTruss(string label) => Fake.Of<IBasicTruss>(new Dictionary<string, object>
        {
            ["Label"] = Fake.Of<ILabel>(new Dictionary<string, object> { ["Text"] = label }),
            ["BaseSpan"] = 100f, ["LeftHeelHeight"] = 3.5f, ["RightHeelHeight"] = 4f, ["Ply"] = 1,
        }, typeof(IEntityLabel), typeof(IGroupedTruss), typeof(IFloorTruss));

        [Fact]
        public void TheQuoteListsEachLabelOnceInLayoutOrderUnknownLabelsLastAndSuggestsTheJobsDatFile()
        {
            var trusses = new EntityCollection();
            trusses.Add(new[] { FloorTruss("X1"), FloorTruss("T10"), FloorTruss("F1"), FloorTruss("T2"), FloorTruss("T10") });
            string folder = Path.Combine(Path.GetTempPath(), "LayoutOneQuote" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var job = Fake.Of<IJob>(new Dictionary<string, object> { ["GetAllEntitiesOfType"] = trusses });
            var portal = Fake.Of<IJobPortalEx>(new Dictionary<string, object>
            {
                ["Job"] = job, ["Name"] = "House.mmdl", ["FullName"] = Path.Combine(folder, "House.mmdl"), ["Units"] = UnitsFactory.DefaultInstance,
            });
            var mirror = new LayoutOneQuoteMirror();

            var shownTexts = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        shownTexts.AddRange(Texts(form));
                        form.Close();
                    }
                };
                timer.Start();
                mirror.DoMirror(portal);
            }

            // The save dialog suggests the job's name with ".dat"; cancelled, it writes nothing.
            Assert.Contains("House.dat", shownTexts);
            Assert.Empty(Directory.GetFiles(folder));

            // One row a label, in the layout quote's order, unknown leading letters last.
            var rows = ((IList)typeof(LayoutOneQuoteMirror).GetMethod("GetTrussInfo", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(mirror, new object[] { trusses })).Cast<object>();
            Assert.Equal(new[] { "F1", "T2", "T10", "X1" }, rows.Select(r => (string)r.GetType().GetProperty("LabelName").GetValue(r)).ToArray());
            Directory.Delete(folder, true);
        }

        static IEnumerable<string> Texts(Control control)
            => new[] { control.Text }.Concat(control.Controls.Cast<Control>().SelectMany(Texts));
    }
}
