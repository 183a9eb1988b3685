using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;

// The job's bill of materials as its report reads it (part 186), which no part holds: written from
// its callers.
namespace Daldaren.ServiceInterfaces.BillOfMaterials
{
    /// <summary>
    /// The name and id of a group of the bill of materials, and whether it is left out.
    /// </summary>
    [Serializable]
    public partial class BomGroupProperties
    {
        public string Name { get; set; }

        public Guid ID { get; set; } = Guid.NewGuid();

        public bool IsExcluded { get; set; }
    }

    /// <summary>
    /// A group of a shopping cart: its material groups in order.
    /// </summary>
    [Serializable]
    public class ShoppingCartGroup : List<MaterialGroup>
    {
        public BomGroupProperties Props { get; } = new BomGroupProperties();

        public Guid Id => Props.ID;
    }

    /// <summary>
    /// A material group: its consolidation groups (the consolidated parts) in order.
    /// </summary>
    [Serializable]
    public partial class MaterialGroup : List<ConsolidationGroup>
    {
        public BomGroupProperties Props { get; } = new BomGroupProperties();

        public Guid Id => Props.ID;
    }

    /// <summary>
    /// What a bill of materials report lists: the shopping cart's groups and, for each
    /// consolidation group, the model materials it consolidates.
    /// </summary>
    public class BomReportData
    {
        private readonly IDictionary<ConsolidationGroup, List<ModelDataMaterial>> materials;

        public BomReportData(IEnumerable<ShoppingCartGroup> shoppingCart, IDictionary<ConsolidationGroup, List<ModelDataMaterial>> materials)
        {
            ShoppingCart = shoppingCart.ToList();
            this.materials = materials;
        }

        public List<ShoppingCartGroup> ShoppingCart { get; }

        /// <summary>
        /// A consolidation group is reported when it consolidates any model material.
        /// </summary>
        public bool ShouldReportOnGroup(ConsolidationGroup group)
        {
            return GetMaterialsToReport(group).Any();
        }

        public IEnumerable<ModelDataMaterial> GetMaterialsToReport(ConsolidationGroup group)
        {
            List<ModelDataMaterial> list;
            return group != null && materials.TryGetValue(group, out list) ? list : Enumerable.Empty<ModelDataMaterial>();
        }
    }
}
