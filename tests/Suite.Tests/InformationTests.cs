using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Information;
using LormeNix.TrussHelper;
using Xunit;

namespace Suite.Tests
{
    // Part 076 (LormeNix.Objects.Information.dll): a truss's pricing, master variant settings and jig sets.
    public class InformationTests
    {
        [Fact]
        public void PricingGivesMaterialCostAsUnitCostLessLaborCost()
        {
            ICostInformation cost = new PricingInfo { UnitCost = 120, LaborCost = 45, LaborHours = 2.5f, UnitPrice = 180 };
            Assert.Equal(new object[] { 75f, 45f, 2.5f, 180f, false },
                new object[] { cost.MaterialCost, cost.LaborCost, cost.LaborWorkUnit, cost.SellPrice, cost.IsCurrent });
        }

        [Fact]
        public void OldMasterVariantSettingsReadTheirSpliceFlagAsYesOrNoAndBecomeUnique()
        {
            var info = new SerializationInfo(typeof(MasterVariantSettings), new FormatterConverter());
            info.AddValue("_alignWebs", false);
            info.AddValue("_alignSplices", false);
            info.AddValue("_settingName", "Old");
            var old = new MasterVariantSettings(info, new StreamingContext());
            Assert.Equal(YesNoAsNeeded.YesNoAsNeededValue.No, old.AlignSplices);
            Assert.True(old.Unique);
            Assert.False(old.AlignWebs);
            Assert.True(old.AlignHeels);

            old.AlignSplices = YesNoAsNeeded.YesNoAsNeededValue.AsNeeded;
            old.Unique = false;
            var read = (MasterVariantSettings)SerializationHelper.ToObject(SerializationHelper.ToBytes(old));
            Assert.Equal(new object[] { YesNoAsNeeded.YesNoAsNeededValue.AsNeeded, false, "Old" },
                new object[] { read.AlignSplices, read.Unique, read.SettingName });
        }

        [Fact]
        public void JigSetsGrowOnReadAndCloneWithTheirOwnJigs()
        {
            JigSetInfoList jigs = JigSetInfoList.NewInstance();
            jigs[150].Y1 = 3;
            jigs.FirstNum = 2;

            JigSetInfoList copy = jigs.Clone();
            copy[150].Y1 = 9;
            Assert.Equal(new object[] { 3f, 9f, 2, 0f }, new object[] { jigs[150].Y1, copy[150].Y1, copy.FirstNum, copy[5].Y1 });
        }
    }
}
