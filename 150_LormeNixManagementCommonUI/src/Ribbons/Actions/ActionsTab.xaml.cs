/*
 * Builds the actions ribbon tab by setting its view model and loading the markup, then hiding
 * every navigation or administration button whose attached action type is in the exclusion set.
 * Any group left with only collapsed items is collapsed as well, so no empty group remains on the
 * tab.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
    public partial class ActionsTab
    {
        public ActionsTab(ActionsTabViewModel dataContext, IActionExclusions exclusions)
        {
            DataContext = dataContext;
            InitializeComponent();
            // Must run after InitializeComponent, which creates the group fields read here.
            HideActions(exclusions);
        }

        private void HideActions(IActionExclusions exclusions)
        {
            var ribbonGroups = new[] {_navigationGroup, _administrationGroup};

            var buttons = ribbonGroups
                .SelectMany(ribbonGroup =>
                {
                    // Only button items are checked against the exclusions, so other item kinds
                    // stay visible.
                    return ribbonGroup.Items.OfType<ButtonBase>();
                });

            foreach (var button in buttons)
            {
                if (exclusions.Contains(ActionTypeAttachedProperty.GetActionType(button)))
                    button.Visibility = Visibility.Collapsed;
            }

            foreach (var ribbonGroup in ribbonGroups)
            {
                // All is true for a group with no items, so such a group is collapsed as well.
                if(ribbonGroup.Items.OfType<FrameworkElement>().All(e => e.Visibility == Visibility.Collapsed))
                {
                    ribbonGroup.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
