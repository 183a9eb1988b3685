using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Daldaren.Engineering;
using Daldaren.EntityManager;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;
using EngineeringMessage = Daldaren.ServiceInterfaces.Messages.IMessage;
using IMessage = System.Runtime.Remoting.Messaging.IMessage;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 134 (ManagerEngineeringProcess.dll): the load transfer check by test load and the
    /// envelope generator's cut of one outline by others.
    /// </summary>
    public class EngineeringProcessTests
    {
        class BearingLoad : IBearingLoad
        {
            public LoadCaseComponent TypeOfLoad { get; set; } = LoadCaseComponent.Loading;
            public BearingLoadDirection Direction { get; set; }
            public Vector3D PlaneDir { get; set; }
            public float PointLoadValue { get; set; }
            public IEnumerable<float> Values() => new[] { PointLoadValue };
            public int Size => System.Linq.Enumerable.Count(Values());
        }

        // A bearing or a structural as the job hands them in: the named values, the object's own
        // members on the proxy itself.
        internal sealed class Fake<T> : RealProxy
        {
            readonly Dictionary<string, object> values;
            readonly List<string> read;
            Fake(Dictionary<string, object> values, List<string> read) : base(typeof(T)) { this.values = values; this.read = read; }

            // The named values; the names of the members read are added to the list, where one is given.
            public static T Of(Dictionary<string, object> values, List<string> read = null) => (T)new Fake<T>(values, read).GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                string name = method.Name.Replace("get_", "");
                object result = method.Name == "Equals" ? ReferenceEquals(call.Args[0], GetTransparentProxy())
                    : method.DeclaringType == typeof(object) ? method.Invoke(this, call.Args)
                    : values[name];
                if (method.DeclaringType != typeof(object) && method.Name != "Equals") read?.Add(name);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        class Message : EngineeringMessage
        {
            public MessageType Type { get; set; }
        }

        static IExposesMemberProblem Element(MessageCollection errors, bool missingSupport)
            => Fake<IExposesMemberProblem>.Of(new Dictionary<string, object>
            {
                ["GetMessages"] = errors,
                ["MemberProblem"] = Fake<IMemberProblemWall>.Of(new Dictionary<string, object> { ["HasMissingSupport"] = missingSupport }),
            });

        static IBearing Bearing(IStructural supporter, params IBearingLoad[] loads)
            => Fake<IBearing>.Of(new Dictionary<string, object> { ["SupporterEntity"] = supporter, ["GetBearingLoads"] = loads });

        [Fact]
        public void The_test_load_out_sums_the_supports_reactions_an_upward_one_by_its_planes_slope()
        {
            IStructural wall = Fake<IStructural>.Of(new Dictionary<string, object>());
            var bearings = new List<IBearing>
            {
                Bearing(wall,
                    new BearingLoad { Direction = BearingLoadDirection.Up, PlaneDir = new Vector3D(0, 0.6f, -0.8f), PointLoadValue = 10 },
                    new BearingLoad { Direction = BearingLoadDirection.Down, PlaneDir = new Vector3D(0, 0.6f, -0.8f), PointLoadValue = 5 },
                    new BearingLoad { TypeOfLoad = LoadCaseComponent.Dead, PointLoadValue = 100 }),
                Bearing(wall, new BearingLoad { TypeOfLoad = LoadCaseComponent.Dead, PointLoadValue = 7 }),
            };
            var loadOut = new Dictionary<IEntity, float>();

            float total = LoadCheckByTestLoad.SumReactionsOfType(bearings, LoadCaseComponent.Loading, loadOut);

            Assert.Equal(13f, total, 4);
            Assert.Equal(13f, loadOut[wall], 4);
            Assert.Single(loadOut);
            Assert.Equal(0f, LoadCheckUtilities.GetReactionFromBearingLoad(null, LoadCaseComponent.Loading));
        }

        [Fact]
        public void The_ratio_of_load_out_to_in_guards_a_load_in_near_zero()
        {
            Assert.Equal(500f, new LoadCheckByTestLoad.LoadTransferDifferenceByTestLoad(LoadCaseComponent.Loading, 0, 0.5f, 0.05f).Ratio(), 3);
            Assert.Equal(0.97f, new LoadCheckByTestLoad.LoadTransferDifferenceByTestLoad(LoadCaseComponent.Loading, -100, 97, 0.05f).Ratio(), 4);
        }

        // The check stops without a report when an element has a load distribution error.
        [Fact]
        public void A_load_distribution_error_or_a_wall_without_support_marks_an_element()
        {
            var beyondOutline = new MessageCollection { new Message { Type = InternalMessageType.Create(MessageTypeID.LoadSupportCheckExtendingBeyondOutline) } };
            var otherError = new MessageCollection { new Message { Type = new MessageType(MessageTypeID.LoadSupportCheckNoDistribution, MessageOrigin.AnalysisAndDesign, Severity.Error) } };

            Assert.True(LoadCheckUtilities.CheckElementForLoadDistributionError(Element(beyondOutline, false)));
            Assert.True(LoadCheckUtilities.CheckElementForLoadDistributionError(Element(new MessageCollection(), true)));
            Assert.False(LoadCheckUtilities.CheckElementForLoadDistributionError(Element(otherError, false)));
        }

        static PolygonN Square(float x, float y, float size)
            => new PolygonN(new[] { new FPoint(x, y), new FPoint(x + size, y), new FPoint(x + size, y + size), new FPoint(x, y + size) });

        // A 10 x 10 square less its 5 x 5 corner leaves one L of 75; a piece under the area asked
        // for is dropped.
        [Fact]
        public void Envelope_cut_removes_a_corner_from_a_square()
        {
            var generator = new BuildingEnvelopeGenerator2();
            var corner = new List<PolygonN> { Square(5, 5, 5) };

            IList<PolygonN> pieces = generator.RemoveMultiplePolygons(Square(0, 0, 10), corner);

            Assert.Single(pieces);
            Assert.Equal(75f, pieces[0].Area(), 2);
            Assert.Equal(6, pieces[0].NumPoints);
            Assert.Empty(generator.RemoveMultiplePolygons(Square(0, 0, 10), corner, true, 80));
        }

        [Fact]
        public void Envelope_cut_of_a_polygon_under_three_points_is_empty()
        {
            var line = new PolygonN(new[] { new FPoint(0, 0), new FPoint(10, 0) });

            Assert.Empty(new BuildingEnvelopeGenerator2().RemoveMultiplePolygons(line, new List<PolygonN> { Square(0, 0, 5) }));
        }
    }
}
