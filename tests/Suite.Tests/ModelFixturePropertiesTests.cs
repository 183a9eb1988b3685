using System;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 312 (Daldaren.Shared.DisplayProperties.dll): the model fixture template's scheme name rule.
    public class ModelFixturePropertiesTests
    {
        [Fact]
        public void SchemeNameIsTrimmedAndNameChangedGetsNewAndOld()
        {
            var template = new ModelFixtureProperties { Name = "Old" };
            var display = new DisplayModelFixtureProperties(template);
            string newName = null, oldName = null;
            display.NameChanged += (n, o) => { newName = n; oldName = o; };
            display.DisplaySchemeName = new DisplayLabel("  Pump A  ");
            Assert.Equal("Pump A", template.Name);
            Assert.Equal("Pump A", newName);
            Assert.Equal("Old", oldName);
        }

        [Fact]
        public void BlankOrOverlongSchemeNameIsRefusedAndKeepsTheName()
        {
            var template = new ModelFixtureProperties { Name = "Old" };
            var display = new DisplayModelFixtureProperties(template);
            var blank = Assert.ThrowsAny<Exception>(() => display.DisplaySchemeName = new DisplayLabel("   "));
            Assert.Equal(string.Format(Strings.Text(Strings.ID.alert_NameMinimumLength), "1"), blank.Message);
            var longName = Assert.ThrowsAny<Exception>(() => display.DisplaySchemeName = new DisplayLabel(new string('x', 33)));
            Assert.Equal(string.Format(Strings.Text(Strings.ID.alert_NameMaximumLength), "32"), longName.Message);
            Assert.Equal("Old", template.Name);
        }
    }
}
