using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.PlateSettings.Objects;
using Xunit;

namespace Suite.Tests
{
    // Part 282 (LormeNix.PlateSettings.Objects): the built-in custom joint types and the joint type
    // defaults, kept as XML through the entity base's serializer and its hooks.
    public sealed class PlateSettingsObjectsTests
    {
        // Jobs ---------------------------------------------------------------------------------

        [Fact]
        public void TheBuiltInJointTypesStartWithAChordAndAWebAtRightAngles()
        {
            CustomJointLocations joints = CustomJointLocations.CreateDefaultCustomJointSettings();
            CustomJointTypeLoc first = joints[0];
            Assert.Equal("CMWW", first.Name);
            Assert.Equal(new[] { "M1", "M2" }, new[] { first.Members[0].IDString, first.Members[1].IDString });
            CustomJointMember web = first.Members[1];
            Assert.Equal("M1", web.MinRelAngleMbr);
            Assert.Equal(Math.PI / 2 - 0.004, web.MinRelAngle, 5);
            Assert.Equal(Math.PI / 2 + 0.004, web.MaxRelAngle, 5);
            Assert.Equal("<Line   id=\"L1\" member=\"M1\" location=\"INNER\"/>", first.Lines[0].GetAsString());
        }

        [Fact]
        public void JointTypeDefaultsKeepTheirMinimumPlateSizesThroughXml()
        {
            var defaults = new JointTypeDefaults { MinimumPlateSizes = new Dictionary<string, int> { { "3X4", 2 }, { "4X6", 5 } } };
            string xml = defaults.ToXml(out string typeName);
            Assert.Null(defaults.MinimumPlateSizesProxy);
            var read = (JointTypeDefaults)XmlSerializableBase.FromXml(xml, typeName);
            Assert.Equal(new Dictionary<string, int> { { "3X4", 2 }, { "4X6", 5 } }, read.MinimumPlateSizes);
        }

        // Rules --------------------------------------------------------------------------------

        [Fact]
        public void NoMinimumValuesAreAnEmptyArray()
        {
            var minimums = new Minimums<float> { Values = null };
            Assert.Empty(minimums.Values);
            Assert.Equal(0, minimums.Count);
        }
    }
}
