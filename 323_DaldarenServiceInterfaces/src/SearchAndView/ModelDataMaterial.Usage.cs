using System;
using System.Collections.Generic;
using Daldaren.Materials;

// What part 185's bill of materials export reads of a model material row: its ID, the material's
// application category and the usages it is used for.
namespace Daldaren.ServiceInterfaces.SearchAndView
{
    public partial class ModelData
    {
        /// <summary>The ID of what the row shows (a material row: the material's).</summary>
        public Guid ID { get; set; }
    }

    public partial class ModelDataMaterial
    {
        /// <summary>What the material is applied as (the suite's application category).</summary>
        public MaterialApplicationCategory ApplicationCategory { get; set; }

        /// <summary>The usages the material is used for; null when it has none.</summary>
        public ModelDataMaterialUsage Usage { get; set; }
    }

    /// <summary>
    /// The usage IDs a model material is used for.
    /// </summary>
    [Serializable]
    public class ModelDataMaterialUsage
    {
        public List<Guid> IDs { get; } = new List<Guid>();

        /// <summary>
        /// The usage when the material has exactly one; Guid.Empty when it has none or several.
        /// </summary>
        public Guid SingleID
        {
            get { return IDs.Count == 1 ? IDs[0] : Guid.Empty; }
        }
    }
}
