using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LormeNix.AddIn.Resources.WoodWall;
using LormeNix.Configuration;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.Resources.Strings;
using Xunit;

namespace Suite.Tests
{
    // The settings jobs run on a LormeNix.ini written to a temp folder and handed to the library
    // the way SuiteUpdate and the reporting tool do it (ConfigLibrary.SetLormeNixINILoc).
    public sealed class ConfigurationResourcesTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "lnxcfg-" + Guid.NewGuid().ToString("N"));
        private readonly string _ini;

        public ConfigurationResourcesTests()
        {
            Directory.CreateDirectory(_root);
            _ini = Path.Combine(_root, "LormeNix.ini");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("LNX_TEST_ROOT", null);
            Directory.Delete(_root, true);
        }

        private void LoadIni(params string[] lines)
        {
            File.WriteAllLines(_ini, lines);
            Assert.True(ConfigLibrary.SetLormeNixINILoc(_ini));
        }

        private string[] Basic(params string[] imperial)
        {
            return new[] { "[Configurations]", "Imperial=Imperial plant", "Metric=Metric plant", "[Configuration]", "Current=Imperial", "[Imperial]" }
                .Concat(imperial).Concat(new[] { "[Metric]", "Internal units=8" }).ToArray();
        }

        [Fact]
        public void Setting_is_written_to_its_section_and_read_back()
        {
            LoadIni(Basic("Internal units=0", "CommandTimeout=120"));
            // The name shown is the configuration's entry under [Configurations].
            Assert.Equal("Imperial plant", ConfigLibrary.GetCurrentConfiguration());
            Assert.Equal(120, ConfigLibrary.GetCommandTimeout());

            Assert.True(ConfigLibrary.WriteLormenixINIConfigData("Imperial", "CommandTimeout", "300"));
            Assert.True(ConfigLibrary.WriteLormenixINIConfigData("Metric", "Jobs", "Net"));
            ConfigLibrary.ReloadINIFromDisk();

            Assert.Equal(300, ConfigLibrary.GetCommandTimeout());
            Assert.Equal("Net", ConfigLibrary.ReadLormenixINIConfigData("Metric", "Jobs"));
            Assert.Contains("CommandTimeout=300", File.ReadAllLines(_ini));

            ConfigLibrary.SetCurrentConfiguration("metric");
            Assert.Equal("Metric plant", ConfigLibrary.GetCurrentConfiguration());
            Assert.Equal(LormeNix.Foundation.Units.InternalUnits.Metric, ConfigLibrary.GetInternalUnits());
            Assert.Contains("Current=metric", File.ReadAllLines(_ini));
        }

        [Fact]
        public void Suite_folders_resolve_from_the_current_configuration()
        {
            Environment.SetEnvironmentVariable("LNX_TEST_ROOT", _root);
            LoadIni(Basic("Data=%LNX_TEST_ROOT%/local", "DataN=/srv/share", "DataDef=Loc", "Jobs=Net", "Programs=%LNX_TEST_ROOT%/programs", "DB:Act=Net", "OFSData=/opt/ofs"));

            Assert.Equal(_root + "/local\\", new LormeNixInfo().DataPath);
            Assert.Equal(_root + "/programs\\almedexENG50.exe", new LormeNixInfo().EngineeringExecutable);
            Assert.Equal("/srv/share\\", new DaldarenPathInfo().DefaultOpenJobLocation);
            // A key named like the file overrides the area: its value is the path itself.
            Assert.Equal("/opt/ofs", new DaldarenPathInfo().DataPath);
            Assert.Equal(Path.Combine("/srv/share", "Database") + "\\ci.mdb", ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.CONFIGAREA_DBACT, "\\ci.mdb"));
            Assert.Equal("%LNX_TEST_ROOT%/local", ConfigLibrary.GetCurrentConfigurationDataNoEnvSub("Data"));
        }

        [Fact]
        public void Data_and_database_folders_take_the_local_path_when_their_location_key_is_missing()
        {
            LoadIni(Basic("Data=/local", "DataN=/srv/share"));

            Assert.Equal("/local\\", new LormeNixInfo().DataPath);
            Assert.Equal(Path.Combine("/local", "Database") + "\\ci.mdb", ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.CONFIGAREA_DBACT, "\\ci.mdb"));
        }

        [Fact]
        public void Database_profiles_are_listed_and_the_configuration_picks_one()
        {
            var plant = new DataSourceProfile { ProfileName = "Plant", DBServer = "sqlhost", ServerPort = 1433, IsServerPortEnabled = true,
                DBAuthMode = DatabaseAuthenticationMode.SqlAuthentication, DBName = "Plant", DBUser = "planner", DBPassword = "s3cret" };
            LoadIni(Basic("DBDefault=sqlProfile1", "DBSecondary=Data Source=backup;Initial Catalog=Archive;Integrated Security=True")
                .Concat(new[] { "[DataSourceProfiles]", "sqlProfile1=" + plant.ToDataSourceProfileString() }).ToArray());

            var profiles = ConfigLibrary.GetSQLConnectionStrings().ToDictionary(p => p.Key, p => p.Value);
            Assert.Equal(new[] { "Plant", "sqlProfile2" }, profiles.Keys.OrderBy(k => k));
            var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(profiles["Plant"]);
            Assert.Equal("sqlhost,1433", builder.DataSource);
            Assert.Equal("s3cret", builder.Password);
            // The inline secondary connection became a profile of the file, under the next free key.
            Assert.Contains(File.ReadAllLines(_ini), l => l.StartsWith("sqlProfile2=sqlProfile2&,&,&DatabaseServer&,&,&&,&,&&,&,&backup&,&,&WindowsAuthentication&,&,&Archive"));

            var server = new DaldarenServerInfo();
            Assert.Equal("sqlhost,1433", server.DBServerName);
            Assert.Equal("Plant", server.DBName);
            Assert.Equal("planner", server.DBUserID);
            Assert.Equal(DatabaseConnectionSecurity.SQL, server.DBConnectionSecurity);
            Assert.Equal("backup", server.AlternateDBServerName);
            Assert.Equal(DatabaseConnectionSecurity.Trusted, server.AlternateDBConnectionSecurity);
        }

        [Fact]
        public void Aliased_string_follows_the_screen_or_output_alias_set()
        {
            Strings.SetScreenStringResourceSettings(new Hashtable { { "Panel", "Frame" } }, CultureInfo.InvariantCulture, null);
            Strings.SetOutputStringResourceSettings(new Hashtable { { "Panel", "Module" } }, CultureInfo.InvariantCulture, null);
            try
            {
                Strings.SetAliasType(AliasType.Screen);
                Assert.Equal("Frame Assembly", AddInStrings.AliasedText(WoodWallStrings.WallCommand_LateralWallFrameWizard_PanelAssembly));
                Strings.SetAliasType(AliasType.Output);
                Assert.Equal("Module Assembly", AddInStrings.AliasedText(WoodWallStrings.WallCommand_LateralWallFrameWizard_PanelAssembly));
                Assert.Equal("Panel Assembly", AddInStrings.Text(WoodWallStrings.WallCommand_LateralWallFrameWizard_PanelAssembly));
            }
            finally
            {
                Strings.SetScreenStringResourceSettings(null, CultureInfo.CurrentCulture, null);
                Strings.SetAliasType(AliasType.Screen);
            }
        }

        [Fact]
        public void Aliasing_keeps_never_alias_phrases_and_the_case_of_each_word()
        {
            var strings = new AliasedStrings<AliasType>("unused");
            var aliases = new Hashtable { { "Beam", "girder" }, { "Stud", "post" } };
            Assert.Equal("Roof Beam, girder and Girders on Posts", strings.AutoAlias("Roof Beam, beam and Beams on Studs", AliasType.Screen, aliases, new List<string> { "Beam", "Stud" }));
            Assert.Equal("Beamline x", strings.AutoAlias("Beamline <<x>>", AliasType.Screen, new Hashtable(), new List<string>()));
        }

        [Fact]
        public void Profile_strings_are_checked_and_new_profiles_take_the_next_free_key()
        {
            Assert.False(DataSourceProfile.CreateFromProfileString("Old&,&,&Odbc&,&,&&,&,&&,&,&srv").IsValid);
            Assert.Throws<ApplicationException>(() => DataSourceProfile.CreateFromProfileString("P&,&,&DatabaseServer&,&,&&,&,&&,&,&srv&,&,&SqlAuthentication&,&,&db&,&,&u&,&,&x&,&,&45&,&,&90&,&,&2"));

            var taken = new[] { new DataSourceProfile { KeyName = "SQLPROFILE1" }, new DataSourceProfile { KeyName = "sqlProfile3" } };
            Assert.Equal("sqlProfile2", DataSourceProfile.GenerateNextKeyName(taken));

            LoadIni(Basic("DBDefault=Data Source=main;Initial Catalog=Plant;Integrated Security=True"));
            ConfigLibrary.AddDataSourceProfileToINI("Data Source=main;Initial Catalog=plant;Integrated Security=True");
            ConfigLibrary.AddDataSourceProfileToINI("Data Source=other;Initial Catalog=Plant;User ID=u;Password=p;Connect Timeout=5");
            var keys = ConfigLibrary.GetSection(Sections.DataSourceProfiles).Select(p => p.Key).OrderBy(k => k);
            Assert.Equal(new[] { "sqlProfile1", "sqlProfile2" }, keys);
            Assert.Equal(45, DataSourceProfile.CreateFromDBConnectionString("Data Source=x;Connect Timeout=5").DBConnectTimeout);
        }

        [Fact]
        public void Bad_settings_input_is_refused_and_deletes_reach_the_file()
        {
            LoadIni(Basic("Jobs=/jobs", "Temp=1"));
            Assert.Throws<ArgumentNullException>(() => ConfigLibrary.SetCurrentConfiguration(""));
            Assert.Throws<ArgumentNullException>(() => ConfigLibrary.WriteLormenixINIConfigData("Imperial", "Jobs", null));
            Assert.False(ConfigLibrary.WriteLormenixINIConfigData("Imperial", " ", "x"));
            Assert.False(ConfigLibrary.SetLormeNixINILoc(Path.Combine(_root, "missing.ini")));
            Assert.Equal("", ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.Bridge, "DataMover.exe"));

            Assert.True(ConfigLibrary.DeleteLormenixINIConfigData("Imperial", "Temp"));
            Assert.DoesNotContain("Temp=1", File.ReadAllLines(_ini));
            Assert.Equal("", ConfigLibrary.ReadLormenixINIConfigData("Imperial", "Temp"));
        }

        [Fact]
        public void Broken_rule_keys_name_resource_entries()
        {
            Assert.Equal("Validation_Format_FieldIsRequired", BrokenRuleKeys.FormatFieldIsRequired);
            foreach (var key in new[] { BrokenRuleKeys.DatabaseFailedDelete, BrokenRuleKeys.DatabaseIgnoredDelete, BrokenRuleKeys.ItemCannotBeDeleted, BrokenRuleKeys.FormatFieldIsRequired })
                Assert.False(string.IsNullOrEmpty(Resource.ResourceManager.GetString(key)), key);
        }
    }
}
