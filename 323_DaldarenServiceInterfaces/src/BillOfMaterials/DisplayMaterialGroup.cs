using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces.SearchAndView;

// What part 020's bill of materials grids (ModelDataUserControl) draw of a material group's row
// and of its shopping cart group's row: the cart they belong to, their colours, names and totals,
// the materials they hold and where the excluded group sits. Written from those callers; no part
// declares them.
namespace Daldaren.ServiceInterfaces.BillOfMaterials
{
    public partial class BomGroupProperties
    {
        /// <summary>
        /// The colours the user gave the group (its row is drawn in them); null for none.
        /// </summary>
        public ColorLineStyle ColorLineStyle { get; set; }
    }

    public partial class DisplayShoppingCartGroup
    {
        /// <summary>
        /// The shown cart that holds the group.
        /// </summary>
        public DisplayShoppingCart ParentShoppingCart { get; internal set; }
    }

    public partial class DisplayMaterialGroup
    {
        /// <summary>
        /// The sort position given when no material group of the cart group is excluded: below
        /// every real position, so that no divider is drawn for it.
        /// </summary>
        private const int NoExcludedPosition = -2;

        /// <summary>
        /// The shown shopping cart group that holds the material group.
        /// </summary>
        public DisplayShoppingCartGroup ShoppingCartGroup { get; internal set; }

        /// <summary>
        /// The materials of the group's consolidation groups.
        /// </summary>
        public IEnumerable<ModelDataMaterial> ContainedMaterials
        {
            get { return this.SelectMany(group => group); }
        }

        /// <summary>
        /// The colours the material group's row is drawn in (set by UpdateMaterialGroupsColor).
        /// </summary>
        public ColorLineStyle ColorLineStyle { get; private set; }

        /// <summary>
        /// Takes the material group's colours; true when it has colours and any of its materials
        /// shows on the tab (the row is then drawn in them).
        /// </summary>
        public bool UpdateMaterialGroupsColor(BOMTabGroups tab)
        {
            ColorLineStyle = ContainedGroup.Props.ColorLineStyle;
            return ColorLineStyle != null && ContainedMaterials.Any(material => material.MaterialsTabTypes.HasFlag(tab));
        }

        /// <summary>
        /// The colours the row of the shopping cart group holding this group is drawn in (set by
        /// UpdateParentShoppingCartGroupsColors).
        /// </summary>
        public ColorLineStyle MyShoppingCartGroupColorLineStyle { get; private set; }

        /// <summary>
        /// Takes the colours of the shopping cart group holding this group; true when it has
        /// colours and any material of the cart group shows on the tab.
        /// </summary>
        public bool UpdateParentShoppingCartGroupsColors(BOMTabGroups tab)
        {
            MyShoppingCartGroupColorLineStyle = ShoppingCartGroup?.ContainedGroup.Props.ColorLineStyle;
            return MyShoppingCartGroupColorLineStyle != null
                && ShoppingCartGroup.SelectMany(group => group.ContainedMaterials).Any(material => material.MaterialsTabTypes.HasFlag(tab));
        }

        /// <summary>The name of the shopping cart group holding this group (empty outside a cart).</summary>
        public string MyShoppingCartGroupName
        {
            get { return ShoppingCartGroup?.ContainedGroup.Props.Name ?? string.Empty; }
        }

        /// <summary>The cost of the shopping cart group holding this group: its material groups' costs.</summary>
        public float MyShoppingCartCost
        {
            get { return ShoppingCartGroup == null ? TotalCost : ShoppingCartGroup.Sum(group => group.TotalCost); }
        }

        /// <summary>The price of the shopping cart group holding this group: its material groups' prices.</summary>
        public float MyShoppingCartPrice
        {
            get { return ShoppingCartGroup == null ? TotalPrice : ShoppingCartGroup.Sum(group => group.TotalPrice); }
        }

        /// <summary>
        /// The sort position (in the user's order) of the excluded material group of the shopping
        /// cart group holding this group; -2 when none is excluded.
        /// </summary>
        public int ExcludedCartGroupPosition
        {
            get
            {
                DisplayMaterialGroup excluded = ShoppingCartGroup?.FirstOrDefault(group => group.IsExcluded);
                return excluded == null ? NoExcludedPosition : excluded.MyShoppingCartSortIndex;
            }
        }
    }
}

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    public partial class ModelDataMaterial
    {
        /// <summary>
        /// The tabs of the bill of materials the material shows on (flags; every material shows on
        /// AllMaterials).
        /// </summary>
        public BOMTabGroups MaterialsTabTypes { get; set; } = BOMTabGroups.AllMaterials;
    }
}
