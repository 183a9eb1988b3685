// Part of LormeNix.Materials.MainWindow, which no part of the suite holds: the materials manager's
// own window (the MMS shell), written from part 067's standalone path. The materials module finds
// it by its name (ShellNames.MMSShell), its controller fills the organization tree and business
// structure regions, and its views work in the main working region.
using System;
using System.Windows;
using System.Windows.Controls;

using LormeNix.Common.UI;
using LormeNix.Foundation.UI.Interfaces;
using Prism.Regions;

namespace LormeNix.Materials.MainWindow
{
    /// <summary>
    /// The materials manager's window: the organization tree (with the business structure above it
    /// when there is more than one costing block) beside the main working region.
    /// </summary>
    internal sealed class MaterialsShell : Window, IShellView
    {
        /// <summary>
        /// The MMS shell's id, as part 067's helpers name it.
        /// </summary>
        private static readonly Guid MMSShellId = new Guid("8a4d7c81-fb40-46ae-8e62-c452f9c7e1c8");

        public MaterialsShell()
        {
            Title = "Materials Manager";

            var structure = new ContentControl();
            RegionManager.SetRegionName(structure, "BusinessStructureRegion");
            var tree = new ContentControl();
            RegionManager.SetRegionName(tree, "OrganizationTreeRegion");
            var navigation = new DockPanel();
            DockPanel.SetDock(structure, Dock.Top);
            navigation.Children.Add(structure);
            navigation.Children.Add(tree);

            var main = new ContentControl();
            RegionManager.SetRegionName(main, "MainWorkingRegion");
            Grid.SetColumn(main, 1);

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(250) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.Children.Add(navigation);
            grid.Children.Add(main);
            Content = grid;
        }

        public string ShellName
        {
            get { return ShellNames.MMSShell; }
        }

        public Guid ShellId
        {
            get { return MMSShellId; }
        }
    }
}
