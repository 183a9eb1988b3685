using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Options;
using Shared.UI.PropertyGrid.OptionManager;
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

        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
