using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Options;
using LormeNix.DisplayProperties;
using Shared.UI.PropertyGrid.OptionManager;
using Shared.UI.PropertyGrid.OptionManager.PlanDefinition;
using Xunit;

namespace Suite.Tests
{
    // Part 326 (Shared.UI.PropertyGrid.dll): naming an option in the option manager, and the
    // manager on a form.
    public sealed class OptionManagerTests
    {
        // A job's options: the container (plan "P") and one elevation, "Elevation A" ("A").
        private static DisplayOptionsJobData JobData()
        {
            Guid containerID = Guid.NewGuid();
            var container = new DisplayOptionContainerProperties(new OptionContainerProperties { ID = containerID, PrimaryElevationName = "Plan", PrimaryElevationAbbreviation = "P" });
            var elevation = new DisplayOptionProperties(new OptionProperties(OptionType.Elevation, containerID) { Name = "Elevation A", Abbreviation = "A" }) { ID = Guid.NewGuid() };
            return new DisplayOptionsJobData(container, new[] { elevation }, new List<OptionNameItem>(), Guid.Empty);
        }

        [Fact]
        public void AnAbbreviationMustBeNewUnhyphenatedAndNotBlank()
        {
            DisplayOptionsJobData jobData = JobData();

            Assert.True(OptionManagerDataBindingUtilities.ValidateAbbreviation("B", "A", jobData));
            Assert.False(OptionManagerDataBindingUtilities.ValidateAbbreviation(" ", "A", jobData));
            Assert.False(OptionManagerDataBindingUtilities.ValidateAbbreviation("B-1", "A", jobData));
            // Taken by the container or by another option.
            Assert.False(OptionManagerDataBindingUtilities.ValidateAbbreviation("P", "A", jobData));
            Assert.False(OptionManagerDataBindingUtilities.ValidateAbbreviation("A", "X", jobData));
        }

        [Fact]
        public void ANameMustBeNewAndNotTaken()
        {
            DisplayOptionsJobData jobData = JobData();

            Assert.True(OptionManagerDataBindingUtilities.ValidateName("Elevation B", "Elevation A", jobData));
            Assert.False(OptionManagerDataBindingUtilities.ValidateName("Elevation A", "Elevation B", jobData));
            Assert.False(OptionManagerDataBindingUtilities.ValidateName("Plan", "Elevation A", jobData));
            Assert.False(OptionManagerDataBindingUtilities.ValidateName("", "Elevation A", jobData));
        }

        [Fact]
        public void TheOptionManagerOpensOnAFormWithTheJobsOptions()
        {
            using (var form = new Form())
            {
                var optionManager = new OptionManagerControl(false) { Dock = DockStyle.Fill };
                form.Controls.Add(optionManager);
                form.Show();
                optionManager.OptionsJobData = JobData();
                Application.DoEvents();

                Assert.True(optionManager.Visible);
                // The plan parts list shows the container with the elevation under it.
                PlanPartsListControl planParts = Descendants(optionManager).OfType<PlanPartsListControl>().Single();
                TreeNode root = Descendants(planParts).OfType<TreeView>().Single().Nodes.Cast<TreeNode>().Single();
                Assert.StartsWith("Plan ", root.Text);
                Assert.StartsWith("Elevation A", root.Nodes.Cast<TreeNode>().Single().Text);
            }
        }

        // A job's options with nesting: option "Roof" holds "Porch" and "Garage", and "Garage"
        // holds "Bonus Room".
        private static DisplayOptionsJobData NestedJobData(out DisplayOptionProperties roof, out DisplayOptionProperties porch, out DisplayOptionProperties garage, out DisplayOptionProperties bonusRoom)
        {
            Guid containerID = Guid.NewGuid();
            var container = new DisplayOptionContainerProperties(new OptionContainerProperties { ID = containerID, PrimaryElevationName = "Plan", PrimaryElevationAbbreviation = "P" });
            DisplayOptionProperties Option(string name, string abbreviation) => new DisplayOptionProperties(new OptionProperties(OptionType.Option, containerID) { Name = name, Abbreviation = abbreviation }) { ID = Guid.NewGuid() };
            roof = Option("Roof", "1");
            porch = Option("Porch", "2");
            garage = Option("Garage", "3");
            bonusRoom = Option("Bonus Room", "4");
            (roof as DisplayPropertiesCollection).Add(porch);
            (roof as DisplayPropertiesCollection).Add(garage);
            (garage as DisplayPropertiesCollection).Add(bonusRoom);
            return new DisplayOptionsJobData(container, new[] { roof }, new List<OptionNameItem>(), Guid.Empty);
        }

        [Fact]
        public void IncludingANestedOptionInACombinationIncludesItsParentsButNotTheirSiblings()
        {
            using (var form = new Form())
            {
                var optionManager = new OptionManagerControl(false) { Dock = DockStyle.Fill };
                form.Controls.Add(optionManager);
                form.Show();
                optionManager.OptionsJobData = NestedJobData(out var roof, out var porch, out var garage, out var bonusRoom);
                Application.DoEvents();

                List<OptionComboToggleControl> rows = Descendants(optionManager).OfType<OptionComboToggleControl>().ToList();
                OptionComboToggleControl Row(DisplayOptionProperties option) => rows.Single(r => (Guid)r.Tag == option.ID);
                Assert.All(rows, r => Assert.Equal(ComboToggleState.Excluded, r.State));

                // What a click on the excluded "Bonus Room" row's toggle does.
                Row(bonusRoom).ExclusionToggle.Checked = false;

                Assert.Equal(ComboToggleState.Included, Row(bonusRoom).State);
                Assert.Equal(ComboToggleState.Included, Row(garage).State);
                Assert.Equal(ComboToggleState.Included, Row(roof).State);
                // "Porch" is the sibling of "Garage", not an ancestor of "Bonus Room".
                Assert.Equal(ComboToggleState.Excluded, Row(porch).State);
            }
        }

        [Fact]
        public void AJobOpenedOnAnOptionWithSubOptionsShowsARowForEachSubOption()
        {
            using (var form = new Form())
            {
                var optionManager = new OptionManagerControl(false) { Dock = DockStyle.Fill };
                form.Controls.Add(optionManager);
                form.Show();
                DisplayOptionsJobData jobData = NestedJobData(out var roof, out var porch, out var garage, out var bonusRoom);
                jobData.ActiveOptionID = roof.ID;
                optionManager.OptionsJobData = jobData;
                Application.DoEvents();

                // The active "Roof" is focused and shows the edit control; each of its
                // sub-options has its exclusion row.
                List<Guid> rowIDs = Descendants(optionManager).OfType<OptionExclusionControl>().Select(r => (Guid)r.Tag).ToList();
                Assert.DoesNotContain(roof.ID, rowIDs);
                Assert.Contains(porch.ID, rowIDs);
                Assert.Contains(garage.ID, rowIDs);
                Assert.Contains(bonusRoom.ID, rowIDs);
            }
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
