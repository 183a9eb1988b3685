using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Infrastructure.UI.CustomControls.WinForms;
using LormeNix.Infrastructure.UI.DisplaySettings;
using Xunit;

namespace Suite.Tests
{
    // The property-grid display settings of part 109: which properties of a component a grid shows,
    // under which names, and how it edits them. The grid test creates a Windows Forms control in the
    // test process, on the X display that the run gives (.ci/run: xvfb-run).
    public class InfrastructureUITests
    {
        public enum Finish { Raw, Primed, Painted, Stained }

        public class Panel
        {
            public double Width { get; set; }
            public Finish Finish { get; set; }
            [RequiresAlmedexLicense(42)]
            public string Cost { get; set; }
            public bool Sheathed { get; set; }
            [BrowsableIf(nameof(Sheathed))]
            public double SheathingThickness { get; set; }
        }

        public class Marking
        {
            [DefaultValue(null)]
            public string Text { get; set; }
        }

        [RequiresAlmedexLicense(7)]
        public class LicensedPanel
        {
            public int Plies { get; set; }
        }

        // A panel that asks for its own settings, or leaves them to the grid.
        private sealed class SelfDescribingPanel : Panel, IDisplaySettingsProvider
        {
            private readonly IDisplaySettings _settings;
            public SelfDescribingPanel(IDisplaySettings settings, DisplaySettingsPrecedence precedence)
            {
                _settings = settings;
                DisplaySettingsPrecedence = precedence;
            }
            public IDisplaySettings GetDisplaySettings() => _settings;
            public DisplaySettingsPrecedence DisplaySettingsPrecedence { get; }
        }

        // The texts a resource library of the suite holds for the panel's keys.
        private sealed class PanelTexts : ResourceManager
        {
            private readonly Dictionary<string, string> _texts = new Dictionary<string, string>
            {
                ["Suite_Tests_InfrastructureUITests_Panel__Width"] = "Panel width",
                ["Suite_Tests_InfrastructureUITests_Panel__Width_D"] = "Overall width of the panel",
            };
            public override object GetObject(string name) => GetString(name, null);
            public override object GetObject(string name, CultureInfo culture) => GetString(name, culture);
            public override string GetString(string name, CultureInfo culture) => _texts.TryGetValue(name, out var text) ? text : null;
        }

        static InfrastructureUITests()
        {
            GlobalResources.RegisterResourceManager(new PanelTexts());
        }

        private static PropertyDisplaySettingBase Shown(IDisplaySettings settings, object component, string name) =>
            settings.GetProperties(component).SingleOrDefault(p => p.Name == name && p.IsBrowsable);

        [Fact]
        public void DisplaySettings_NameAndDescriptionComeFromTheKeyOfNamespaceClassAndProperty()
        {
            var settings = DefaultDisplaySettings.Create<Panel>();

            var width = Shown(settings, new Panel(), "Width");
            Assert.Equal("Panel width", width.DisplayName);
            Assert.Equal("Overall width of the panel", width.Description);
            // A key that no library holds is shown as it is.
            Assert.Equal("Suite_Tests_InfrastructureUITests_Panel__Sheathed", Shown(settings, new Panel(), "Sheathed").DisplayName);
        }

        [Fact]
        public void DisplaySettings_WhatRequiresALicenceIsHidden_TheLicensingRefuses()
        {
            var settings = DefaultDisplaySettings.Create<Panel>();
            var names = settings.GetProperties(new Panel()).Select(p => p.Name).ToList();
            Assert.Contains("Width", names);
            Assert.DoesNotContain("Cost", names);

            settings.Get(p => p.Width).RequiresLicense(5);
            Assert.DoesNotContain("Width", settings.GetProperties(new Panel()).Select(p => p.Name));

            Assert.Empty(DefaultDisplaySettings.Create<LicensedPanel>().GetProperties(new LicensedPanel()));
            settings.RequiresLicense(3);
            Assert.Empty(settings.GetProperties(new Panel()));
        }

        [Fact]
        public void DynamicPropertyGrid_ShowsTheSettingsAndNarrowsThemToTheSearchText()
        {
            using (var form = new Form())
            using (var grid = new DynamicPropertyGrid { Dock = DockStyle.Fill })
            {
                form.Controls.Add(grid);
                form.Show();
                var settings = DefaultDisplaySettings.Create<Panel>();
                var finish = settings.Get(p => p.Finish);
                finish.Filter(EnumToDisplayFilterType.Exclude, new[] { Finish.Primed, Finish.Stained });
                grid.DisplaySettings = settings;
                grid.SelectedObject = new Panel();

                grid.SearchString = "  WIDTH ";
                Assert.Equal(new[] { "Panel width" }, Labels(grid));

                grid.SearchString = string.Empty;
                // The licensed cost stays hidden; a BrowsableIf attribute hides only where IsBrowsable is asked (the WPF grid).
                Assert.Equal(new[] { "Panel width", "Suite_Tests_InfrastructureUITests_Panel__Finish", "Suite_Tests_InfrastructureUITests_Panel__Sheathed",
                    "Suite_Tests_InfrastructureUITests_Panel__SheathingThickness" }, Labels(grid).OrderBy(l => l, StringComparer.Ordinal));

                // The grid's item of the enum property is the context its converter offers values in.
                var finishItem = Items(grid).Single(i => i.PropertyDescriptor?.Name == "Finish");
                var offered = finish.Converter.GetStandardValues((ITypeDescriptorContext)finishItem);
                Assert.Equal(new[] { "Raw", "Painted" }, offered.Cast<Finish>().Select(f => f.ToString()));
            }
        }

        private static IEnumerable<GridItem> Items(DynamicPropertyGrid grid)
        {
            var root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            var items = new List<GridItem>();
            var pending = new Stack<GridItem>(new[] { root });
            while (pending.Count > 0)
            {
                var item = pending.Pop();
                items.Add(item);
                foreach (GridItem child in item.GridItems)
                    pending.Push(child);
            }
            return items;
        }

        private static IEnumerable<string> Labels(DynamicPropertyGrid grid) =>
            Items(grid).Where(i => i.GridItemType == GridItemType.Property).Select(i => i.Label).ToList();

        [Fact]
        public void EnumConverter_AFilterValueOutsideTheEnumIsRefused()
        {
            var settings = DefaultDisplaySettings.Create<Panel>();
            var finish = settings.Get(p => p.Finish);
            finish.Filter(EnumToDisplayFilterType.Exclude, new[] { Finish.Raw, (Finish)9 });

            var context = new PropertyContext(finish);
            Assert.Throws<InvalidEnumArgumentException>(() => finish.Converter.GetStandardValues(context));

            finish.Filter(EnumToDisplayFilterType.Include, new[] { Finish.Stained, Finish.Raw, Finish.Stained });
            Assert.Equal(new[] { "Raw", "Stained" }, finish.Converter.GetStandardValues(context).Cast<Finish>().Select(f => f.ToString()));
        }

        private sealed class PropertyContext : ITypeDescriptorContext
        {
            public PropertyContext(PropertyDescriptor descriptor) { PropertyDescriptor = descriptor; }
            public PropertyDescriptor PropertyDescriptor { get; }
            public IContainer Container => null;
            public object Instance => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type serviceType) => null;
        }

        [Fact]
        public void ValidatedRange_RefusesAValueOutsideIt_WhenConverted()
        {
            var settings = DefaultDisplaySettings.Create<Panel>();
            var width = settings.Get(p => p.Width).Validate(0.0, 10.0);

            Assert.Equal(10.0, width.Converter.ConvertFrom(null, CultureInfo.InvariantCulture, "10"));
            var tooWide = Assert.Throws<ArgumentOutOfRangeException>(() => width.Converter.ConvertFrom(null, CultureInfo.InvariantCulture, "11"));
            Assert.Equal("'11' cannot be greater than '10'.", tooWide.ParamName);
            Assert.Throws<ArgumentOutOfRangeException>(() => width.Converter.ConvertFrom(null, CultureInfo.InvariantCulture, "-1"));
        }

        [Fact]
        public void Conditions_AreEvaluatedForTheComponentShown()
        {
            var settings = DefaultDisplaySettings.Create<Panel>();
            settings.Get(p => p.Width).BrowsableIf(p => p.Sheathed).ReadOnlyIf(p => p.Finish == Finish.Painted);

            Assert.Null(Shown(settings, new Panel(), "Width"));
            Assert.Null(Shown(settings, new Panel(), "SheathingThickness"));

            var sheathed = new Panel { Sheathed = true, Finish = Finish.Painted };
            Assert.True(Shown(settings, sheathed, "Width").IsReadOnly);
            Assert.NotNull(Shown(settings, sheathed, "SheathingThickness"));
        }

        [Fact]
        public void PseudoProperties_TakeOnlyNewNames()
        {
            var settings = DefaultDisplaySettings.Create<Panel>();
            settings.RegisterPseudoProperty("Area", p => p.Width * 2, null);

            Assert.Equal(6.0, Shown(settings, new Panel { Width = 3 }, "Area").GetValue(new Panel { Width = 3 }));
            Assert.Throws<ArgumentException>(() => settings.RegisterPseudoProperty("Area", p => p.Width, null));
            Assert.Throws<ArgumentException>(() => settings.RegisterPseudoProperty("Width", p => p.Width, null));
        }

        [Fact]
        public void Manager_OrdersCategoriesByHint_AndTakesTheSettingsAComponentAsksFor()
        {
            var settings = DefaultDisplaySettings.Create<Panel>();
            settings.Get(p => p.Width).SetCategory("Size", 2);
            settings.Get(p => p.Finish).SetCategory("Look", 1);
            var panel = new Panel();
            var manager = new DisplaySettingsManager { DisplaySettings = settings };
            manager.Add(panel);
            try
            {
                var properties = TypeDescriptor.GetProperties(panel);
                // Tabs put the lower hint first in the grid's ordinal category order.
                Assert.Equal("\t\tLook", properties["Finish"].Category);
                Assert.Equal("\tSize", properties["Width"].Category);
                Assert.Equal("Misc", properties["Sheathed"].Category);

                var own = DefaultDisplaySettings.Create<Panel>(false);
                own.Register(p => p.Sheathed);
                var asking = new SelfDescribingPanel(own, DisplaySettingsPrecedence.AlwaysUse);
                var leaving = new SelfDescribingPanel(own, DisplaySettingsPrecedence.Ignore);
                manager.AddRange(new[] { asking, leaving });
                Assert.Equal(new[] { "Sheathed" }, TypeDescriptor.GetProperties(asking).Cast<PropertyDescriptor>().Select(p => p.Name));
                Assert.Contains("Width", TypeDescriptor.GetProperties(leaving).Cast<PropertyDescriptor>().Select(p => p.Name));
            }
            finally
            {
                manager.Clear();
            }
        }

        [Fact]
        public void NullDefault_CanBeResetOnlyOnceAValueIsSet()
        {
            var settings = DefaultDisplaySettings.Create<Marking>();
            var text = Shown(settings, new Marking(), "Text");
            Assert.False(text.CanResetValue(new Marking()));
            Assert.True(text.CanResetValue(new Marking { Text = "Truss" }));
        }

        [Fact]
        public void Manager_ClearedAfterTheSettingsChanged_NoLongerNarrowsTheComponent()
        {
            var panel = new Panel();
            var manager = new DisplaySettingsManager { DisplaySettings = DefaultDisplaySettings.Create<Panel>(), SearchString = "width" };
            manager.Add(panel);
            manager.DisplaySettings = DefaultDisplaySettings.Create<Panel>();
            manager.Clear();

            Assert.Contains("Finish", TypeDescriptor.GetProperties(panel).Cast<PropertyDescriptor>().Select(p => p.Name));
        }
    }
}
