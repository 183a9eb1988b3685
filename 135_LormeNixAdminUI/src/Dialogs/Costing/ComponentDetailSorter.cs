using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Fusion.Model;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    class ComponentDetailSorter : IComparer<ComponentDetailMapping>
    {
        public int Compare(ComponentDetailMapping x, ComponentDetailMapping y)
        {
            // A null localized string for x sorts x before a non-null y; equal strings return 0.
            string xString = ComponentDetailMappingHelper.GetLocalizedString(x);
            string yString = ComponentDetailMappingHelper.GetLocalizedString(y);
            int res = yString == null ? 0 : -1;

            // Ordinal-culture rules aside, string.CompareTo treats a null y as smaller, so any
            // non-null x sorts after it.
            if (xString != null)
                res = xString.CompareTo(yString);

            return res;
        }
    }
}
