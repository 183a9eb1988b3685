using System;
using System.Data.SqlClient;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.DataAccess;
using LormeNix.Reporting.UI;
using Xunit;

namespace Suite.Tests
{
    // Part 050 (LormeNix.Reporting.UI): the calls a host makes on the reporting UI. Its windows and
    // the gallery name rule (a WPF ValidationRule) don't load under Mono; the rule's uniqueness
    // check goes to the gallery controller, which stops at the server call here.
    public sealed class ReportingUITests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Reporting;Connect Timeout=3";

        static ReportingUITests()
        {
            DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new ReportingDACFactory() });
            BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ReportingBCFactory() });
        }

        [Fact]
        public void AnEmptyContextIsRefusedWithTheEnginesMessage()
        {
            string message;
            Assert.False(ReportingController.SetDataContext(" ", out message));
            Assert.Equal("Data Context: empty context string", message);
        }

        [Fact]
        public void AGalleryNameCheckVerifiesItsArgumentThenStopsAtTheServer()
        {
            var galleries = (ReportingOutputTaskGalleryBC)BCMapper.Instance.GetBC(DataContextBuilder.Create(Unreachable), nameof(ReportingOutputTaskGallery));
            var check = ReportingOutputTaskGalleryBC.CustomFunction.IsDisplayNameKeyUnique;

            Assert.Throws<ArgumentException>(() => galleries.ExecuteCustomFunction(check, new object[] { "Daily" }));
            var gallery = new ReportingOutputTaskGallery { DisplayNameKey = "Daily" };
            var error = Assert.Throws<DatabaseNotFoundException>(() => galleries.ExecuteCustomFunction(check, new object[] { gallery }));
            Assert.IsAssignableFrom<SqlException>(error.InnerException);
        }
    }
}
