// Stand-in for ActiproSoftware.Ribbon.Wpf: the tabs a ribbon shows at a time.
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    public partial class Ribbon
    {
        /// <summary>
        /// The tabs shown: the ribbon's own tabs that are not contextual, then the tabs of each
        /// active contextual tab group.
        /// </summary>
        public IEnumerable<Tab> ActiveTabs
        {
            get
            {
                return Tabs.Where(tab => !tab.IsContextualTab)
                    .Concat(ContextualTabGroups.Where(group => group.IsActive).SelectMany(group => group.Items.OfType<Tab>()))
                    .ToList();
            }
        }
    }
}
