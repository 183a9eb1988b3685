using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Xunit;

namespace Suite.Tests
{
    // Part 206 (Daldaren.Engineering.ExportAlternateEWP.dll): the export of the job's designable
    // solid members to a universal or WoodWorks XML file, and the design type it sets on a member.
    public sealed class ExportAlternateEWPTests
    {
        // A program object answered by name: getters from the values, setters stored into them.
        sealed class Host : RealProxy, IRemotingTypeInfo
        {
            readonly Type[] types;
            readonly Dictionary<string, object> values;

            Host(Dictionary<string, object> values, Type[] types) : base(types[0])
            {
                this.values = values;
                this.types = types;
            }

            public static T Make<T>(Dictionary<string, object> values, params Type[] more)
            {
                return (T)new Host(values, new[] { typeof(T) }.Concat(more).ToArray()).GetTransparentProxy();
            }

            public string TypeName { get; set; }

            public bool CanCastTo(Type type, object o) => types.Any(type.IsAssignableFrom);

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                if (call.MethodName == "Equals")
                    return new ReturnMessage(ReferenceEquals(GetTransparentProxy(), call.InArgs[0]), null, 0, call.LogicalCallContext, call);
                if (call.MethodName.StartsWith("set_"))
                    values[call.MethodName.Substring(4)] = call.InArgs[0];
                else
                    values.TryGetValue(call.MethodName.StartsWith("get_") ? call.MethodName.Substring(4) : call.MethodName, out result);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        // The material collector: one material line holding the given entities.
        sealed class Collector : IEntityManager, IMaterialCollector
        {
            readonly IMaterialData line;
            public Collector(IMaterialData line) { this.line = line; }
            public bool IsMyEntity(IEntity entity) => false;
            public Daldaren.Shared.Command NavigationCommand => null;
            public void GetMaterialData(EntityCollection entities, out IMaterialData[] materialData, out IConnectorData[] connectorData, out IOpeningData[] openingData, out IPanelData[] panelData, out IAdditionalMaterialData[] additionalMaterialData)
            {
                materialData = new[] { line };
                connectorData = new IConnectorData[0];
                openingData = new IOpeningData[0];
                panelData = new IPanelData[0];
                additionalMaterialData = new IAdditionalMaterialData[0];
            }
        }

        sealed class MaterialLine : IMaterialData
        {
            public IMaterialEntity[] Entities { get; set; }
            public float Length { get; set; }
        }

        static IJobPortalEx Portal(IMaterialData line)
        {
            var managers = new EntityManagers(null);
            managers.Registered.Add(new Collector(line));
            var job = Host.Make<IJob>(new Dictionary<string, object>
            {
                { "InternalEntities", new EntityCollection() },
                { "Levels", new EntityCollection() },
                { "EngineeringSetup", Host.Make<IEngineeringSetup>(new Dictionary<string, object>()) },
            });
            return Host.Make<IJobPortalEx>(new Dictionary<string, object> { { "Job", job }, { "Managers", managers }, { "Name", "J1" } });
        }

        static IExposesMemberProblemSolid Member(string label, bool setForDesign)
        {
            var problem = Host.Make<IMemberProblemSolid>(new Dictionary<string, object>
            {
                { "IsSetForDesign", setForDesign }, { "TypeOfMember", MemberProblemType.Header },
                { "GetSupports", new IMemberConnectionBase[2] }, { "GetLoads", new IDistLoad[1] },
            });
            return Host.Make<IExposesMemberProblemSolid>(new Dictionary<string, object>
            {
                { "ID", Guid.NewGuid() }, { "EntityName", label }, { "EntityTypeName", "Beam" }, { "MemberProblem", problem }, { "Ply", 2 },
            }, typeof(IMaterialEntity));
        }

        [Fact]
        public void TheUniversalFileListsTheDesignableMembersWithTheirCutLengthAndTheirMasters()
        {
            IExposesMemberProblemSolid first = Member("B1", true), second = Member("B1", true), notDesigned = Member("B2", false);
            var line = new MaterialLine { Entities = new[] { (IMaterialEntity)first }, Length = 96f };
            var members = new ConsolidatedSolidMembers(new[] { first, second, notDesigned });
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                new ExportAlternateEWP().ExportData(Portal(line), members, file, MemberExportConsideration.Universal, false);
                var root = System.Xml.Linq.XDocument.Load(file).Root;
                Assert.Equal("J1", (string)root.Attribute("Name"));
                // Only members set for design; the one on the material line gets its length, the other 0.
                var written = root.Element("Members").Elements("Member").ToList();
                Assert.Equal(new[] { "96", "0" }, written.Select(m => (string)m.Attribute("Length")));
                Assert.Equal("2", (string)written[0].Attribute("Supports"));
                Assert.Equal("1", (string)written[0].Attribute("Loads"));
                // The first member of a label is its master.
                Assert.Equal(first.ID.ToString(), root.Element("Masters").Elements("Master").Single().Value);
                File.Delete(file);

                // A consideration other than Universal or WoodWorks writes nothing.
                new ExportAlternateEWP().ExportData(Portal(line), members, file, (MemberExportConsideration)7, false);
                Assert.False(File.Exists(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ANullPortalOrNoPrimaryMembersWritesNoFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var none = new ConsolidatedSolidMembers(new IExposesMemberProblemSolid[0]);
            var export = new ExportAlternateEWP();

            export.ExportData(null, none, file, MemberExportConsideration.Universal, false);
            Assert.False(File.Exists(file));
            export.ExportData(Host.Make<IJobPortalEx>(new Dictionary<string, object>()), none, file, MemberExportConsideration.WoodWorks, true);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void TheDesignTypeFollowsTheKindOfMemberProblem()
        {
            var export = new ExportAlternateEWP();
            Func<MemberProblemType, bool?, SupportCondition> designed = (kind, fullySupported) =>
            {
                var values = new Dictionary<string, object> { { "TypeOfMember", kind }, { "TypeOfDesign", SupportCondition.TypeOfDesign_FullySupported }, { "MemberFullySupported", fullySupported } };
                IMemberProblemSolid mp = fullySupported.HasValue
                    ? Host.Make<IMemberProblemSolid>(values, typeof(IMemberProblemHorizontalSolid))
                    : Host.Make<IMemberProblemSolid>(values);
                export.UpdateTypeOfDesign(mp);
                return mp.TypeOfDesign;
            };
            Assert.Equal(SupportCondition.TypeOfDesign_Centered, designed(MemberProblemType.ConcentricCompressionVertical, null));
            Assert.Equal(SupportCondition.TypeOfDesign_Centered, designed(MemberProblemType.ConcentricCompressionCombination, true));
            Assert.Equal(SupportCondition.TypeOfDesign_Uniform, designed(MemberProblemType.Header, true));
            Assert.Equal(SupportCondition.TypeOfDesign_Uniform, designed(MemberProblemType.FloorJoist, false));
            Assert.Equal(SupportCondition.TypeOfDesign_FullySupported, designed(MemberProblemType.FloorJoist, true));
            // Any other member keeps its design type.
            var other = Host.Make<IMemberProblemSolid>(new Dictionary<string, object> { { "TypeOfMember", MemberProblemType.RoofJack }, { "TypeOfDesign", SupportCondition.TypeOfDesign_Centered } });
            export.UpdateTypeOfDesign(other);
            Assert.Equal(SupportCondition.TypeOfDesign_Centered, other.TypeOfDesign);
        }
    }
}
