namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public partial class StructureWrapper
    {
        /// <summary>
        /// The name of the import model setting, as the audit of a model import (part 182) asks
        /// its property audit context for it.
        /// </summary>
        public string ImportModelPropertyName => nameof(ImportModel);
    }
}
