using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces.BillOfMaterials
{
    /// <summary>
    /// A bill of materials row that takes part in dragging materials between groups (part 020's
    /// BOM grids): whether its materials may be dragged, the material group (as shown) a drop on it
    /// goes to, and the model data it holds (the materials dragged).
    /// </summary>
    public interface IDragDrop
    {
        bool CanDrag { get; }

        DisplayMaterialGroup TargetMaterialGroup { get; }

        IEnumerable<object> ContainedModelData();
    }
}
