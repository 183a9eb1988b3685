using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;

// The job's shopping cart as the bill of materials view shows it (part 020's grids) and part 185's
// framing model export reads it: the cart, its groups, material groups and consolidation groups,
// each display row holding the group it shows. Written from those callers.
namespace Daldaren.ServiceInterfaces.BillOfMaterials
{
    /// <summary>
    /// A shopping cart: its groups in order.
    /// </summary>
    [Serializable]
    public partial class ShoppingCart : List<ShoppingCartGroup>
    {
        public BomGroupProperties Props { get; } = new BomGroupProperties();

        public Guid Id => Props.ID;
    }

    /// <summary>
    /// A shopping cart as shown: a display row for each of its groups.
    /// </summary>
    public partial class DisplayShoppingCart : List<DisplayShoppingCartGroup>
    {
        public DisplayShoppingCart(ShoppingCart cart)
        {
            ContainedCart = cart;
            AddRange(cart.Select(group => new DisplayShoppingCartGroup(group)));
            foreach (DisplayShoppingCartGroup group in this)
                group.ParentShoppingCart = this;
        }

        public ShoppingCart ContainedCart { get; }
    }

    /// <summary>
    /// A shopping cart group as shown: a display row for each of its material groups.
    /// </summary>
    public partial class DisplayShoppingCartGroup : List<DisplayMaterialGroup>
    {
        public DisplayShoppingCartGroup(ShoppingCartGroup group)
        {
            ContainedGroup = group;
            AddRange(group.Select(materialGroup => new DisplayMaterialGroup(materialGroup)));
            foreach (DisplayMaterialGroup materialGroup in this)
                materialGroup.ShoppingCartGroup = this;
        }

        public ShoppingCartGroup ContainedGroup { get; }
    }

    /// <summary>
    /// A material group as shown: a display row for each of its consolidation groups.
    /// </summary>
    public partial class DisplayMaterialGroup : List<DisplayConsolidationGroup>
    {
        public DisplayMaterialGroup(MaterialGroup group)
        {
            ContainedGroup = group;
            AddRange(group.Select(consolidationGroup => new DisplayConsolidationGroup(consolidationGroup, this)));
        }

        public MaterialGroup ContainedGroup { get; }
    }

    /// <summary>
    /// A consolidation group as shown: its own key (the group's Id names the material it
    /// consolidates), the group and its note.
    /// </summary>
    public partial class DisplayConsolidationGroup
    {
        public DisplayConsolidationGroup(ConsolidationGroup group)
        {
            ContainedGroup = group;
        }

        public Guid Key { get; } = Guid.NewGuid();

        public ConsolidationGroup ContainedGroup { get; }

        /// <summary>The note shown: the one the user wrote on the group.</summary>
        public string Note => ContainedGroup.ModifiedNote;
    }

    /// <summary>
    /// The bill of materials view's presenter: the model materials its report lists.
    /// </summary>
    public partial class BomViewPresenter
    {
        /// <summary>
        /// The material rows of the job's entities that give their contained entities' materials
        /// (the search-and-view providers, searched through the whole job), each material ID once
        /// (the first row found for it).
        /// </summary>
        public static IEnumerable<ModelDataMaterial> CreateMaterialsForTheBOMReport(IJob job)
        {
            var seen = new HashSet<Guid>();
            var materials = new List<ModelDataMaterial>();
            if (job?.Entities == null)
                return materials;
            foreach (var provider in job.Entities.GetAllEntitiesOfType(typeof(IModelDataContainsEntitiesProvider), true).OfType<IModelDataContainsEntitiesProvider>())
            {
                var map = provider.GetContainedEntityMap(Daldaren.Shared.ModelDataGroup.Material);
                if (map == null)
                    continue;
                foreach (var material in map.Select(pair => pair.Item2))
                {
                    if (material != null && seen.Add(material.ID))
                        materials.Add(material);
                }
            }
            return materials;
        }
    }
}

namespace Daldaren.ServiceInterfaces.Options
{
    public partial class ConsolidationGroup
    {
        /// <summary>The IDs of the model materials the group consolidates.</summary>
        public List<Guid> EntityIDS { get; } = new List<Guid>();
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>
        /// The job's shopping cart as the bill of materials shows it (its groups, material groups
        /// and consolidation groups); null when the job builds none.
        /// </summary>
        Daldaren.ServiceInterfaces.BillOfMaterials.DisplayShoppingCart BuildShoppingCart();
    }
}
