using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The calculators a formula (a formula user defined field's) reads its dynamic properties
    /// through, for one owner: the calculators the provider is made with (a model's, while it is
    /// imported), then those of the owner's own sources. The dynamic properties are the material
    /// properties (part 159) and the model search properties a model import gives: an item reads
    /// the properties of its pieces' materials, the first that has the property giving it; the
    /// projects, transactions, structures and groups have no source of their own.
    /// </summary>
    public class DynamicPropertyCalculatorProvider
    {
        private readonly IEnumerable<IDynamicPropertyCalculator> _calculators;

        public DynamicPropertyCalculatorProvider(IEnumerable<IDynamicPropertyCalculator> calculators = null)
        {
            _calculators = calculators ?? Enumerable.Empty<IDynamicPropertyCalculator>();
        }

        public IEnumerable<IDynamicPropertyCalculator> GetCalculators(Project project)
        {
            return _calculators.ToList();
        }

        public IEnumerable<IDynamicPropertyCalculator> GetCalculators(OrderTransaction orderTransaction)
        {
            return _calculators.ToList();
        }

        public IEnumerable<IDynamicPropertyCalculator> GetCalculators(Structure structure)
        {
            return _calculators.ToList();
        }

        public IEnumerable<IDynamicPropertyCalculator> GetCalculators(StructureGroup group)
        {
            return _calculators.ToList();
        }

        public IEnumerable<IDynamicPropertyCalculator> GetCalculators(ProjectGroup group)
        {
            return _calculators.ToList();
        }

        public IEnumerable<IDynamicPropertyCalculator> GetCalculators(SupplierGroup group)
        {
            return _calculators.ToList();
        }

        public IEnumerable<IDynamicPropertyCalculator> GetCalculators(InvoiceGroup group)
        {
            return _calculators.ToList();
        }

        /// <summary>
        /// The item's calculators: the provider's, then one for the material given (an item's
        /// material before its pieces hold it), then one for each material of its pieces.
        /// </summary>
        public IEnumerable<IDynamicPropertyCalculator> GetCalculators(Item item, MaterialKey materialKey = null)
        {
            var calculators = new List<IDynamicPropertyCalculator>(_calculators);
            var materialKeys = new List<MaterialKey>();
            if (materialKey != null)
            {
                materialKeys.Add(materialKey);
            }

            if (item != null && item.Pieces != null)
            {
                materialKeys.AddRange(item.Pieces.Select(p => p.MaterialKey).Where(k => k != null));
            }

            calculators.AddRange(materialKeys.Distinct().Select(k => (IDynamicPropertyCalculator)new MaterialPropertyDynamicPropertyCalculator(k)));
            return calculators;
        }
    }
}
