using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.ServiceInterfaces.Importing.Plane;
using Daldaren.ServiceInterfaces.Importing.Wall;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using Xunit;

namespace Suite.Tests
{
    // Part 317 (PropertiesTrace3D.dll): a traced entity's import data in the grid (as part 213's
    // ManagerTrace3D shows it) and the level an import goes to (as its ImportMxfCommand asks it).
    public class Trace3DPropertiesTests
    {
        private static string[] Rows(object properties)
        {
            return TypeDescriptor.GetProperties(properties).Cast<PropertyDescriptor>()
                .Where(p => p.IsBrowsable).Select(p => p.Name).ToArray();
        }

        [Fact]
        public void ATracedWallShowsOnlyItsWallRows()
        {
            var wall = new DisplayTrace3DProperties(new WallImportArgs { WallThickness = 5.5f, TopHeight = 96f, IsLoadBearing = true });

            string[] rows = Rows(wall);
            Assert.Contains("DisplayWallThickness", rows);
            Assert.Contains("DisplayWallLoadBearing", rows);
            Assert.DoesNotContain("DisplayPlanePitch", rows);
            Assert.DoesNotContain("DisplayDeckingDepth", rows);
            Assert.DoesNotContain("DisplayWallRoughOpeningWidth", rows);
            Assert.Equal(5.5f, wall.DisplayWallThickness.InternalValue, 3);
            Assert.Equal(96f, wall.DisplayWallTopHeight.InternalValue, 3);
            Assert.True(wall.DisplayWallLoadBearing.Value);
            // Another kind's rows read as zero rather than throwing.
            Assert.Equal(0f, wall.DisplayPlanePitch.InternalValue, 3);

            var door = new DisplayTrace3DProperties(new OpeningImportArgs { IsWindow = false, RoughOpeningWidth = 38f });
            rows = Rows(door);
            Assert.Contains("DisplayWallRoughOpeningWidth", rows);
            Assert.DoesNotContain("DisplayWallOpeningHeight", rows);
            Assert.DoesNotContain("DisplayWallThickness", rows);
            Assert.Contains("DisplayPlanePitch", Rows(new DisplayTrace3DProperties(new PlaneImportArgs { Pitch = 4f })));
        }

        [Fact]
        public void TheLevelChooserStartsAtTheCurrentLevelAndTakesTheChoiceButIsReadOnlyUnlicensed()
        {
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            var levels = new Dictionary<Guid, string> { { first, "Level 1" }, { second, "Level 2" } };
            var chooser = new DisplaySelectLevelImportProperties(second, levels);

            StringPicker picker = chooser.DisplaySelectLevel;
            Assert.Equal(second, picker.CurrentData);
            picker.CurrentIndex = 0;
            chooser.DisplaySelectLevel = picker;
            Assert.Equal(first, chooser.SelectedLevelID);

            // The level option is a licensed one, and the licensing library refuses it.
            PropertyDescriptor row = TypeDescriptor.GetProperties(chooser)["DisplaySelectLevel"];
            Assert.True(row.IsReadOnly);
        }
    }
}
