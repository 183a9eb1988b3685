using System;
using System.Linq;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using LormeNix.AddIn.Resources;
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

        // The template's remove action, as the library tree triggers it, takes the template out of
        // its library and tells the library's listeners.
        [Fact]
        public void RemovingATemplateTellsTheLibraryItLeft()
        {
            var library = new DisplayModelFixtureLibrary("Fixtures");
            var display = new DisplayModelFixtureProperties(new ModelFixtureProperties { Name = "Pump A" });
            library.Add(display);
            library.ContainedLibrary.Add(display.ContainedProperties);
            IDisplayProperties deleted = null;
            library.ItemDeleted += props => deleted = props;

            ObjectAction remove = display.Actions.Cast<ObjectAction>().Single(action => action.Name == AddInStrings.Text(ModelFixtureStrings.RsModelFixtureRemoveTemplate));
            Assert.True(remove.TriggerEvent(display, library, null));

            Assert.Same(display, deleted);
            Assert.Empty(library.ContainedLibrary);
            Assert.Equal(DisplayPropertiesState.Modified, library.PropertyState);
        }
    }
}
