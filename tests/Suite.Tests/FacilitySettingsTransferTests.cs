using System;
using System.Reflection;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.DataTransferLib;
using LormeNix.DataTransfer.Provider.FacilitySettings;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using Xunit;

namespace Suite.Tests
{
    // Part 292: the facility settings data-transfer provider's import (ImportData), of a blob that
    // another database's export gave, into a facility whose database can't be reached.
    public class FacilitySettingsTransferTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3";

        [Serializable]
        sealed class Setting : IPersistedProperties
        {
            public string SettingName { get; set; }
            public PersistedPropertiesFlags SettingFlags { get; set; }
        }

        // The database the provider imports into; it counts the reads of its connection string.
        internal sealed class Context : IDataContext
        {
            public int Reads;
            public DataContextMode Mode => DataContextBuilder.Create(Unreachable).Mode;
            public string ConnectionString { get { Reads++; return Unreachable; } }
        }

        internal sealed class Selected : ISelectedItem<string>
        {
            public string Item { get; set; }
            public bool IsExplicit => true;
        }

        internal static MemoryBlob Exported(Guid settingId)
        {
            Type data = typeof(FacilitySettingsDataTransferProvider).GetNestedType("PersistedFacilitySettingsTransportData", BindingFlags.NonPublic);
            Array items = Array.CreateInstance(data, 1);
            items.SetValue(Activator.CreateInstance(data, new Setting { SettingName = "Plant" }, settingId, "Plant"), 0);
            return SerializationHelper.ToBlob(items);
        }

        static FacilitySettingsDataTransferProvider Provider(Context context)
            => new FacilitySettingsDataTransferProvider { Org = new Organization(Guid.NewGuid(), "Facility") { IsFacility = true }, Context = context };

        [Fact]
        public void OnlyASelectedSettingIsImportedAndItStopsAtTheServer()
        {
            Guid settingId = Guid.NewGuid();
            var context = new Context();

            Provider(context).ImportData(Exported(settingId), null, new[] { new Selected { Item = Guid.NewGuid().ToString() } }, ImportMode.Overwrite);
            Assert.Equal(0, context.Reads);

            // The selected setting goes to FacilitySettingsFactory.SetFacilitySetting, whose
            // SettingsManagerBC.Update opens the unreachable database; the factory reports the
            // failure as false and the import goes on.
            Provider(context).ImportData(Exported(settingId), null, new[] { new Selected { Item = settingId.ToString() } }, ImportMode.Overwrite);
            Assert.NotEqual(0, context.Reads);
        }
    }
}
