using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The member materials an entity type gives the trusses of its type (part 006's floor truss,
    /// part 204's truss header, through their UpdateMemberMaterials); null where the type gives none.
    /// </summary>
    [Serializable]
    public class EntityTypeMaterialProperties
    {
        /// <summary>
        /// The webs' material.
        /// </summary>
        public Daldaren.Materials.DesignMaterialSelection WebSelection { get; set; }
    }
}
