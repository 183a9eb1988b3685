using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Converters;
using LormeNix.Common.UI.FilterConfiguration.Converters;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.UserControls.PhoneNumbers;
using LormeNix.Common.UI.UpdateChecker;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.SoftLocking.Entity;
using Xunit;

namespace Suite.Tests
{
    public class CommonUITests
    {
        /// <summary>Runs the code under a culture and puts the thread's culture back.</summary>
        private static T InCulture<T>(CultureInfo culture, Func<T> run)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = culture;
            try { return run(); }
            finally { Thread.CurrentThread.CurrentCulture = saved; }
        }

        private static Country UnitedStates(string currencyCode) =>
            new Country(Guid.NewGuid(), new RegionInfo("en-US").DisplayName, "en-US", currencyCode, true, SqlBinary.Null, null);

        [Fact]
        public void CurrencyIsFormattedInTheCountrysCultureOnlyWhenItsCurrencyMatches()
        {
            Assert.Equal("$1,234.50", NumberFormattingHelper.GetFormattedCurrency(UnitedStates("USD"), 1234.5m));
            Assert.Equal("1234.50", InCulture(CultureInfo.InvariantCulture, () => NumberFormattingHelper.GetFormattedCurrency(UnitedStates("EUR"), 1234.5m)));
        }

        [Fact]
        public void PercentagesShowTwoDecimalsAndReadBackAsFractions()
        {
            var converter = new PercentageConverter();
            CultureInfo invariant = CultureInfo.InvariantCulture;

            Assert.Equal("12.50 %", InCulture(invariant, () => converter.Convert(0.125m, typeof(string), null, invariant)));
            Assert.Equal(0.125m, InCulture(invariant, () => converter.ConvertBack("12.5", typeof(decimal), null, invariant)));
            Assert.Same(DependencyProperty.UnsetValue, InCulture(invariant, () => converter.Convert("junk", typeof(string), null, invariant)));
        }

        [Fact]
        public void DeselectingEveryDayGivesNoDays()
        {
            var converter = new AggregateDayOfWeekConverter();

            Assert.Equal(DaysOfWeekEnum.None, converter.ConvertBack(new System.Collections.Generic.List<object>(), typeof(DaysOfWeekEnum), null, CultureInfo.InvariantCulture));
        }

        /// <summary>The update service on a loopback port: answers every request with one reply.</summary>
        private sealed class UpdateServiceStandIn : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public UpdateServiceStandIn(int status, string body)
            {
                BaseUrl = $"http://127.0.0.1:{AnalyticsTests.FreePort()}";
                _listener.Prefixes.Add(BaseUrl + "/");
                _listener.Start();
                Task.Run(() =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = _listener.GetContext(); }
                        catch (HttpListenerException) { return; }
                        catch (ObjectDisposedException) { return; }
                        RequestedUrl = context.Request.Url.PathAndQuery;
                        byte[] bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.StatusCode = status;
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });
            }

            public string BaseUrl { get; }

            public string RequestedUrl { get; private set; }

            public void Dispose() => _listener.Close();
        }

        /// <summary>Points the product's update setting at the address while the code runs.</summary>
        private static T WithUpdateUrl<T>(string url, Func<T> run)
        {
            var product = (LormeNixProductInformation)LormeNixProductInformation.Instance;
            string saved = product.UpdateURL;
            product.UpdateURL = url;
            try { return run(); }
            finally { product.UpdateURL = saved; }
        }

        [Fact]
        public void AvailableUpdatesListTheNewerVersionsTheServiceReturns()
        {
            const string updates = "[{\"version\":\"2.1.0.0\",\"description\":\"Spring\",\"zip\":\"s.zip\",\"readme\":\"s.txt\"}," +
                                   "{\"version\":\"not a version\",\"description\":\"x\",\"zip\":\"x.zip\",\"readme\":\"x.txt\"}," +
                                   "{\"version\":\"2.2.0.0\",\"description\":\"Fall\",\"zip\":\"f.zip\",\"readme\":\"f.txt\"}]";
            using (var service = new UpdateServiceStandIn(200, updates))
            {
                UpdateInformation[] found = WithUpdateUrl(service.BaseUrl, () =>
                {
                    using (var api = new UpdateCheckerWebApi("Designer"))
                    {
                        return api.GetAvailableUpdatesAsync(new SuiteVersion("2.0.0.0"), DatasetType.NALormeNix).Result;
                    }
                });

                Assert.Equal("/api/productupdate/v2/newer/Designer?regionId=1&version=2.0.0.0", service.RequestedUrl);
                Assert.Equal(new[] { "2.1.0.0", "2.2.0.0" }, Array.ConvertAll(found, u => u.Version.ToString()));
                Assert.Equal("Fall", found[1].Description);
                Assert.Equal("f.zip", found[1].ZipFileName);
            }

            Assert.Throws<ArgumentNullException>(() => new UpdateCheckerWebApi(string.Empty));
        }

        [Fact]
        public void UpdateChecksReportAFailedServiceAsNoUpdatesAndABadAddressOnTheRequest()
        {
            using (var service = new UpdateServiceStandIn(500, "down"))
            {
                UpdateInformation[] found = WithUpdateUrl(service.BaseUrl, () =>
                {
                    using (var api = new UpdateCheckerWebApi("Designer"))
                    {
                        return api.GetAvailableUpdatesAsync(new SuiteVersion("2.0.0.0"), DatasetType.NALormeNix).Result;
                    }
                });
                Assert.Empty(found);
            }

            // The address is checked when the checker is made, but the fault surfaces on the request.
            WithUpdateUrl("no address", () =>
            {
                using (var api = new UpdateCheckerWebApi("Designer"))
                {
                    Assert.Throws<UriFormatException>(() => api.GetAvailableUpdatesAsync(new SuiteVersion("2.0.0.0"), DatasetType.NALormeNix).GetAwaiter().GetResult());
                }
                return 0;
            });
        }

        [Fact]
        public void QuickSearchButtonsFollowTheModeAndTheEditLock()
        {
            var converter = new QuickSearchControlsEnabledConverter();
            var query = new QueryHelper(Guid.NewGuid(), "Open orders");
            EntityLock Lock(LockResult result) => new EntityLock(Guid.NewGuid(), null, new[] { query.Id }, "Query", null, DateTime.Now, DateTime.Now, "user", "machine", 1, result, null, null);
            bool Enabled(QuickSearchInteractionOptions option, Mode mode, EntityLock entityLock) =>
                (bool)converter.Convert(new object[] { query, mode, entityLock }, typeof(bool), option, CultureInfo.InvariantCulture);

            Assert.False(Enabled(QuickSearchInteractionOptions.New, Mode.AddNew, null));
            Assert.False(Enabled(QuickSearchInteractionOptions.SaveAs, Mode.AddNew, null));
            Assert.False(Enabled(QuickSearchInteractionOptions.Save, Mode.Edit, Lock(LockResult.NotLocked)));
            Assert.False(Enabled(QuickSearchInteractionOptions.Delete, Mode.Edit, Lock(LockResult.NotLocked)));
            Assert.True(Enabled(QuickSearchInteractionOptions.Save, Mode.Edit, Lock(LockResult.EditLock)));
            Assert.True(Enabled(QuickSearchInteractionOptions.Delete, Mode.Edit, Lock(LockResult.EditLock)));
        }

        [Fact]
        public void FormulasMayNotReadTheJobsItemsButMayReadTheirUserDefinedFields()
        {
            var builder = new BlockFormulaPropertiesBuilder();
            string item = string.Join(".", Resource.FormulaPropertiesCategory_Management, Resource.FormulaPropertiesCategory_JobProperties, Resource.Item_bo);

            Assert.True(builder.IsFormulaInvalid("[" + item + ".Length] * 2"));
            Assert.False(builder.IsFormulaInvalid("[" + item + "." + Resource.UserDefinedField_bo + ".Grade]"));
        }

        [Fact]
        public void AContactsOnlyNumberIsNotAlsoItsAlternateWhichOnlyAnEditorMayChange()
        {
            var home = new ApplicationSelectionListItem(Guid.NewGuid(), "Home", 1, Guid.Empty);
            var cell = new ApplicationSelectionListItem(Guid.NewGuid(), "Cell", 2, Guid.Empty);
            var number = new PhoneNumber { PhoneType = home, DisplayPhone = "555-0100" };
            var phones = new PhoneNumberUCViewModel(new CommonDialogService(null));

            phones.Initialize(new[] { cell, home }, new[] { number }, new Contact(Guid.NewGuid()), new[] { UnitedStates("USD") });

            Assert.Same(number, phones.SelectedDefaultPhoneNumber);
            Assert.Same(cell, phones.SelectedAlternaternatePhoneNumberName);
            Assert.NotSame(number, phones.SelectedAlternatePhoneNumber);

            phones.HasModifyPermission = false;
            Assert.False(phones.ChangedAlternatePhoneNumberCommand.CanExecute(home));
        }
    }
}
