using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Configuration;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.Pricing.TaxRates;
using Unity;
using Xunit;

namespace Suite.Tests
{
    // The project models and their contexts (parts 155 and 017). No SQL Server here: a
    // context stops when Entity Framework first opens its connection (for the server's version),
    // at a closed loopback port.
    public sealed class ManagementProjectsEntityTests : IDisposable
    {
        private const string Primary = "Data Source=127.0.0.1,1;Initial Catalog=Management;Connect Timeout=3";
        private const string Secondary = "Data Source=127.0.0.1,2;Initial Catalog=Archive;Connect Timeout=3";

        private readonly string _root = Path.Combine(Path.GetTempPath(), "lnxprojects-" + Guid.NewGuid().ToString("N"));

        public ManagementProjectsEntityTests()
        {
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private void LoadIni(params string[] settings)
        {
            var ini = Path.Combine(_root, "LormeNix.ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]" }.Concat(settings));
            Assert.True(ConfigLibrary.SetLormeNixINILoc(ini));
        }

        [Fact]
        public void ThePrimaryBuilderGivesThePrimaryDatabaseAndAContextOnItStopsAtSqlServer()
        {
            LoadIni("DBDefault=" + Primary, "DBSecondary=" + Secondary);
            Assert.Equal(Primary, new PrimaryConnectionBuilder().GetConnectionString());
            Assert.Equal(Secondary, new SecondaryConnectionBuilder().GetConnectionString());

            // As the schedule event's API (part 153) joins them: the container builds each unit of
            // work, its context and the context's connection builder.
            var container = new UnityContainer().RegisterType<IConnectionBuilder, PrimaryConnectionBuilder>();
            var error = Assert.ThrowsAny<Exception>(() => new UnitOfWorkFactory(container).Create<NavigationUnitOfWork>());
            Assert.IsAssignableFrom<SqlException>(error.GetBaseException());
        }

        // Sets a property as Entity Framework does when it loads a row, setters kept from callers too.
        private static T Loaded<T>(T model, string property, object value)
        {
            typeof(T).GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(model, value);
            return model;
        }

        [Fact]
        public void AGroupsSimpleTaxRateLeavesOutATaxWhoseRateStartsLater()
        {
            TaxRateGroupTypeModel Tax(int startsInDays, decimal rate)
            {
                var type = new TaxRateTypeModel { TaxRateOptions = TaxRateOptions.Amount };
                Loaded(type, "EffectiveDates", new List<TaxRateTypeEffectiveDatesModel> { new TaxRateTypeEffectiveDatesModel { EffectiveDate = DateTime.Today.AddDays(startsInDays), RatePercent = rate } });
                return Loaded(new TaxRateGroupTypeModel(), "TaxRateType", type);
            }

            var group = Loaded(new TaxRateGroupModel(), "TaxRateGroupTypes", new List<TaxRateGroupTypeModel> { Tax(-30, 6m), Tax(30, 1.5m) });
            Loaded(group, "TaxRateGroupAssignments", new List<TaxRateGroupAssignment>());

            Assert.Equal(6m, group.GetSimpleTaxRate());
        }

        [Fact]
        public void AnItemsPiecesTakeEachLinkedItemsPiecesOnce()
        {
            var pieces = new[] { new PieceModel(), new PieceModel(), new PieceModel() };
            var items = pieces.Select(piece => { var item = new ItemModel(); item.Pieces.Add(piece); return item; }).ToArray();
            // The item holds an accessory item, which holds one of its own.
            for (int i = 0; i < 2; i++)
            {
                var links = (ICollection<ComponentLinkedItemModel>)typeof(ItemModel).GetProperty("ChildComponentLinkItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(items[i]);
                links.Add(Loaded(new ComponentLinkedItemModel(), "Item", items[i + 1]));
            }

            Assert.Equal(pieces, items[0].GetAllPieces());
        }
    }
}
