using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces.BillOfMaterials
{
    public partial class BomViewPresenter
    {
        /// <summary>Which grid's columns are asked for: the material details' or the shopping cart's.</summary>
        public enum ColumnDataType
        {
            Material,
            ShoppingCartType
        }

        /// <summary>The bill of materials' tabs, in the order they are shown.</summary>
        public static IEnumerable<BOMTabGroups> AvailableTabGroups
        {
            get { return Enum.GetValues(typeof(BOMTabGroups)).Cast<BOMTabGroups>().ToList(); }
        }
    }
}
