using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using LormeNix.Common;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.DataTransferLib;
using LormeNix.Configuration;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using Xunit;

namespace Suite.Tests
{
    // Part 138 (LormeNix.Common.DataTransferLib): the data mover's templates, replica files and
    // command line, and a transfer that runs to SQL Server (a closed loopback port here).
    public sealed class DataTransferLibTests
    {
        private static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "lnxmover-" + Guid.NewGuid().ToString("N") + extension);
        }

        // Templates --------------------------------------------------------------------------------

        [Fact]
        public void ATemplateRoundTripsThroughItsFile()
        {
            var template = new DataMoverTemplate
            {
                Action = DataTransferOptions.Action.Transfer,
                ImportMode = ImportMode.Append,
                FileName = "plant.xml"
            };
            template.FromDB.SetConnectionString("Data Source=hq;Initial Catalog=Main");
            template.ExportOptions.Add(new Guid("4E8AA93D-1372-4838-AFE5-03B7330E7F5D"));
            var area = new DataMoverTemplate.Area { Id = Guid.NewGuid(), Blob = new[] { "Head Office", "" }.ToBlob() };
            var provider = new DataMoverTemplate.Provider { Id = Guid.NewGuid() };
            provider.DataItems.Add(new DataMoverTemplate.Data { Id = "MatList/1" });
            provider.SelectionRules.Add(new DataMoverTemplate.ActiveSelectionRule { NodePath = "Lists", Type = (int)SelectionRuleType.BeginsWith, Data = new DataMoverTemplate.SelectionRuleData { Substring = "Wall" } });
            area.Providers.Add(provider);
            template.Areas.Add(area);
            string path = TempFile(".xml");
            try
            {
                TemplateUtilities.SerializeTemplate(template, path);
                DataMoverTemplate read = TemplateUtilities.DeserializeTemplate(path);

                Assert.Equal(4, read.SchemaVersion);
                Assert.Equal(DataTransferOptions.Action.Transfer, read.Action);
                Assert.Equal(ImportMode.Append, read.ImportMode);
                Assert.Equal("plant.xml", read.FileName);
                Assert.Equal("Data Source=hq;Initial Catalog=Main", read.FromDB.GetConnectionString());
                Assert.True(read.ToDB.IsEmpty);
                Assert.Equal(template.ExportOptions, read.ExportOptions);
                DataMoverTemplate.Area readArea = Assert.Single(read.Areas);
                Assert.Equal(area.Id, readArea.Id);
                Assert.Equal(new[] { "Head Office", "" }, readArea.Blob.ToObject<string[]>());
                DataMoverTemplate.Provider readProvider = Assert.Single(readArea.Providers);
                Assert.Equal("MatList/1", Assert.Single(readProvider.DataItems).Id);
                DataMoverTemplate.ActiveSelectionRule rule = Assert.Single(readProvider.SelectionRules);
                Assert.Equal(("Lists", (int)SelectionRuleType.BeginsWith, "Wall"), (rule.NodePath, rule.Type, rule.Data.Substring));
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static DataMoverTemplate ReadTemplate(string xml)
        {
            return TemplateUtilities.DeserializeTemplate(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        }

        [Fact]
        public void TemplatesOfAnotherSchemaVersionAreRefusedAndOlderOnesKeepTheirConnections()
        {
            Assert.Throws<NotSupportedException>(() => ReadTemplate("<DataMoverTemplate SchemaVersion=\"5\" />"));
            Assert.Throws<NotSupportedException>(() => ReadTemplate("<DataMoverTemplate />"));
            Assert.Throws<NotSupportedException>(() => ReadTemplate("<DataMoverTemplate SchemaVersion=\"0\" />"));

            // Before version 4 the connections were plain strings; they move into the details.
            DataMoverTemplate old = ReadTemplate("<DataMoverTemplate SchemaVersion=\"3\"><DBConnFrom>Data Source=a;Initial Catalog=b</DBConnFrom><DBConnTo>Data Source=c;Initial Catalog=d</DBConnTo></DataMoverTemplate>");
            Assert.Equal("Data Source=a;Initial Catalog=b", old.FromDB.GetConnectionString());
            Assert.Equal("Data Source=c;Initial Catalog=d", old.ToDB.GetConnectionString());
#pragma warning disable CS0618
            Assert.Null(old.DBConnFrom);
#pragma warning restore CS0618
        }

        // Replica files ----------------------------------------------------------------------------

        private static ReplicaData SampleReplica()
        {
            var data = new ReplicaData { DBVersion = "0.10.2.0.1.0", Dataset = LormeNix.Infrastructure.ProductInfo.DatasetType.USSuite };
            data.Sys.Settings.Add(new SettingsData { SettingsId = new Guid("C277E68D-ECE8-49B6-8F13-0A61F6FF7BAE"), DataType = "Plant.Defaults", Xml = "<Defaults Span=\"24\" />" });
            data.Users.Add(new UserContainer { Id = Guid.NewGuid(), Name = "jdoe", Domain = "PLANT" });
            return data;
        }

        [Fact]
        public void AnExportedReplicaReadsBackWithItsPassword()
        {
            ReplicaData data = SampleReplica();
            string path = TempFile(".mdm");
            try
            {
                var replicator = new DataReplicator();
                replicator.Export(data, path, "pw");
                ReplicaData read = replicator.Deserialize(path, "pw");

                Assert.Equal("0.10.2.0.1.0", read.DBVersion);
                Assert.Equal(LormeNix.Infrastructure.ProductInfo.DatasetType.USSuite, read.Dataset);
                SettingsData setting = Assert.Single(read.Sys.Settings);
                Assert.Equal(("Plant.Defaults", "<Defaults Span=\"24\" />", SettingsOwnerType.System), (setting.DataType, setting.Xml, setting.OwnerType));
                UserContainer user = Assert.Single(read.Users);
                Assert.Equal((data.Users[0].Id, "jdoe", "PLANT"), (user.Id, user.Name, user.Domain));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AWrongPasswordIsAClientInputError()
        {
            string path = TempFile(".mdm");
            try
            {
                var replicator = new DataReplicator();
                replicator.Export(SampleReplica(), path, "pw");
                var error = Assert.Throws<ClientInputException>(() => replicator.Deserialize(path, "PW"));
                Assert.Equal("The password given for the encrypted file is incorrect.", error.Message);
                Assert.Throws<ClientInputException>(() => replicator.Deserialize(path, null));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ReplicaFilesHideTheirContentUnderAPasswordAndRefuseOtherVersions()
        {
            var replicator = new DataReplicator();
            XmlDocument encrypted = SampleReplica().ToXmlDoc("pw");
            XmlElement root = encrypted.DocumentElement;
            Assert.Equal("5", root.GetAttribute("SchemaVersion"));
            Assert.NotEmpty(root.GetAttribute("EncSalt"));
            Assert.NotEmpty(root.GetAttribute("EncHash"));
            Assert.DoesNotContain("jdoe", encrypted.OuterXml);
            // Another export of the same data takes a salt of its own.
            Assert.NotEqual(root.GetAttribute("EncSalt"), SampleReplica().ToXmlDoc("pw").DocumentElement.GetAttribute("EncSalt"));

            // Without a password the file is plain, and any password reads it.
            XmlDocument plain = SampleReplica().ToXmlDoc(null);
            Assert.Contains("jdoe", plain.OuterXml);
            Assert.Equal("jdoe", replicator.Deserialize(plain, "ignored").Users.Single().Name);

            plain.DocumentElement.SetAttribute("SchemaVersion", "4");
            Assert.Throws<NotSupportedException>(() => replicator.Deserialize(plain, null));
        }

        // Selection rules ----------------------------------------------------------------------------

        [Fact]
        public void SelectionRulesMatchNamesWithoutRegardToCase()
        {
            Assert.True(new SelectionRule().IsMatch(null));
            Assert.True(new SelectionRule { RuleType = SelectionRuleType.BeginsWith, Substring = "wall" }.IsMatch("Wall Studs"));
            Assert.False(new SelectionRule { RuleType = SelectionRuleType.BeginsWith, Substring = "studs" }.IsMatch("Wall Studs"));
            Assert.True(new SelectionRule { RuleType = SelectionRuleType.EndsWith, Substring = "STUDS" }.IsMatch("Wall Studs"));
            Assert.True(new SelectionRule { RuleType = SelectionRuleType.Contains, Substring = "l s" }.IsMatch("Wall Studs"));
            Assert.False(new SelectionRule { RuleType = SelectionRuleType.Contains, Substring = null }.IsMatch("Wall Studs"));
            Assert.Equal(new SelectionRule { RuleType = SelectionRuleType.Contains, Substring = "ab" },
                         new SelectionRule { RuleType = SelectionRuleType.Contains, Substring = "AB" });
        }

        // Command line -----------------------------------------------------------------------------

        [Fact]
        public void TheProgressWindowFollowsTheProgressAndActionOptions()
        {
            Assert.True(Utilities.CanShowCommandLineProgressDialog(new[] { "/progress:YES", "/action=export" }, out string action, out string error));
            Assert.Equal(("Exporting", null), (action, error));
            Assert.False(Utilities.CanShowCommandLineProgressDialog(new[] { "/action:import" }, out action, out error));
            Assert.Equal(("Processing", null), (action, error));
            Assert.False(Utilities.CanShowCommandLineProgressDialog(new[] { "/progress:maybe" }, out action, out error));
            Assert.StartsWith("DataMover moves", error);
        }

        private sealed class Org : IOrganization
        {
            public Org(string name, bool isFacility = false, int blocks = 0)
            {
                Name = name;
                IsFacility = isFacility;
                for (int i = 0; i < blocks; i++)
                    Blocks.Add(null);
            }

            public Guid Id { get; } = Guid.NewGuid();
            public Guid ParentId => Guid.Empty;
            public string Name { get; }
            public IList<IOrganization> ChildOrganizations { get; } = new List<IOrganization>();
            public IList<IConfigurationBlock> Blocks { get; } = new List<IConfigurationBlock>();
            public bool IsFacility { get; }
            public long? ProductionRegistrationDatabaseID => null;
            public bool IsOperatingCompany => false;
            public IOrganization Parent => null;
        }

        [Fact]
        public void ImportedDataFindsItsTargetOrganization()
        {
            var data = new ReplicaData();
            data.Org.Name = "Plant 2";
            var only = new Org("Other");
            Assert.Same(only, Utilities.FindDefaultTargetOrg(data, new[] { only }));
            var plant2 = new Org("Plant 2");
            Assert.Same(plant2, Utilities.FindDefaultTargetOrg(data, new[] { new Org("Plant 1"), plant2 }));
            Assert.Null(Utilities.FindDefaultTargetOrg(data, new[] { new Org("Plant 1"), new Org("plant 2") }));

            // One facility and no blocks below the root is a virtual single facility.
            Assert.True(Utilities.IsVirtualSingleFacility(new[] { new Org("Root", blocks: 2), new Org("Plant", isFacility: true) }));
            Assert.False(Utilities.IsVirtualSingleFacility(new[] { new Org("Root"), new Org("Plant", isFacility: true, blocks: 1) }));
            Assert.False(Utilities.IsVirtualSingleFacility(new[] { new Org("Root"), new Org("A", true), new Org("B", true) }));
        }

        // Runs in a domain of its own: the configured databases, the ini location and the
        // database checks are cached for the life of the process.
        public sealed class MoverProgram : MarshalByRefObject
        {
            private static string Chain(Exception error)
            {
                string chain = error.GetType().Name;
                for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                    chain += " < " + inner.GetType().Name;
                return chain;
            }

            public void Configure(string ini, bool primaryPassedItsCheck)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                if (primaryPassedItsCheck)
                {
                    // Stands for a primary database that passed the version check (this machine
                    // has no SQL Server): the utilities keep each database's check result here.
                    var tested = (IDictionary<IDataContext, Utilities.DBStatus>)typeof(Utilities)
                        .GetField("_testedDataContexts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    tested[DataContextBuilder.PrimaryContext] = new Utilities.DBStatus { VersionCheckResult = DBVersionCheckResult.DBVersionCheckSuccessful };
                }
            }

            public string[] Run(string[] args)
            {
                try
                {
                    return new[] { "returned", Utilities.ProcessCommandLineArgs(args) };
                }
                catch (Exception error)
                {
                    return new[] { Chain(error), error.Message, Utilities.IsDBVersionCheckSuccessful(DataContextBuilder.PrimaryContext).ToString() };
                }
            }

            public string[] Options(params string[] args)
            {
                DataTransferOptions options = Utilities.CreateOptions(new CommandLineParser(args), out string message, out IDataTransferTarget plugin,
                                                                      out string _, out string _, out string _, out string _);
                return new[] { message, options.ImportMode.ToString(), options.DoAction.ToString(), options.SourceContextInfo.UserTarget.Type.ToString() };
            }

            public string[] Transfer()
            {
                var options = new DataTransferOptions { DoAction = DataTransferOptions.Action.Transfer, ImportMode = ImportMode.Overwrite };
                try
                {
                    new DataReplicator().MoveData(options);
                    return new[] { "moved" };
                }
                catch (Exception error)
                {
                    return new[] { Chain(error), error.ToString().Contains("DataReplicator.GetRootData").ToString(), error.ToString().Contains("SysInfoManagerBC.GetSysInfo").ToString() };
                }
            }
        }

        private static T WithMover<T>(bool primaryPassedItsCheck, Func<MoverProgram, T> run)
        {
            string ini = TempFile(".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("mover", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var mover = (MoverProgram)domain.CreateInstanceAndUnwrap(typeof(MoverProgram).Assembly.FullName, typeof(MoverProgram).FullName);
                mover.Configure(ini, primaryPassedItsCheck);
                return run(mover);
            }
            finally
            {
                File.Delete(ini);
            }
        }

        [Fact]
        public void TheCommandLineNeedsAPrimaryDatabaseThatPassesItsCheck()
        {
            // The options are built before the arguments are read, and they need the primary
            // database, whose version check runs to SQL Server.
            Assert.Equal(new[] { "InvalidOperationException", "The 'Primary' database is unavailable", "False" },
                         WithMover(false, mover => mover.Run(new[] { "/importMode=merge" })));
        }

        [Fact]
        public void AnUnknownImportModeGivesTheHelpText()
        {
            string[] result = WithMover(true, mover => mover.Run(new[] { "/importMode=merge" }));
            Assert.Equal("returned", result[0]);
            Assert.StartsWith("DataMover moves", result[1]);
        }

        [Fact]
        public void CommandLineOptionsAreCheckedBeforeAnyTransfer()
        {
            WithMover(true, mover =>
            {
                Assert.Equal(new[] { null, "Append", "ExportToFile", "AllUsers" }, mover.Options("/action:EXPORT", "/importMode:Append", "/fromUsers:all", "/fromDefDb"));
                // The configuration names the current database's profile sqlProfile1.
                Assert.Equal(new[] { null, "NotSet", "None", "OneSpecific" }, mover.Options("/fromUser:jdoe", "/sourceProfile:sqlProfile1"));
                string help = mover.Options("/action:copy")[0];
                Assert.StartsWith("DataMover moves", help);
                Assert.Equal(help, mover.Options("/fromDefDb", "/sourceDb:primary")[0]);
                Assert.Equal(help, mover.Options("/targetDb:tertiary")[0]);
                Assert.Equal(help, mover.Options("/fromUser:jdoe", "/fromUsers:all")[0]);
                Assert.Equal(help, mover.Options("/toUsers:some")[0]);
                Assert.Equal(help, mover.Options("/fromUsers:all", "/toUser:jdoe")[0]);
                Assert.Equal("No data transfer plug-in matching 'LormeNix.DataTransfer.Plugin.Nope.*' was found.", mover.Options("/target:Nope")[0]);
                return 0;
            });
        }

        [Fact]
        public void ATransferRunsToSqlServer()
        {
            string[] result = WithMover(true, mover => mover.Transfer());
            Assert.Equal("True", result[1]);
            Assert.Equal("True", result[2]);
            Assert.Equal("ServiceException < DatabaseNotFoundException < SqlException", result[0]);
        }
    }
}
