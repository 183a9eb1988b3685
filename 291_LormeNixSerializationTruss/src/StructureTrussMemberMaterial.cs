/*
 * Describes the material choice for a truss member: a consider-list ID, a default member entity
 * type, a default material ID, an on-flat flag and a fixity value, all optional.
 */
using System;

namespace LormeNix.Serialization.Truss

{

    public sealed class StructureTrussMemberMaterial
    {
        public System.Guid? ConsiderListID { get; set; }
        public EntityTypeMember? DefaultEntityTypeMember { get; set; }
        public System.Guid? DefaultMaterialID { get; set; }
        public bool? IsOnFlat { get; set; }
        public FixityToken MaterialFixity { get; set; }

        public StructureTrussMemberMaterial() { }

        /// <summary>
        /// Stores each argument as given, with no checks.
        /// </summary>
        public StructureTrussMemberMaterial(System.Guid? considerListID, EntityTypeMember? defaultEntityTypeMember, System.Guid? defaultMaterialID, bool? isOnFlat, FixityToken materialFixity) {
            ConsiderListID = considerListID;
            DefaultEntityTypeMember = defaultEntityTypeMember;
            DefaultMaterialID = defaultMaterialID;
            IsOnFlat = isOnFlat;
            MaterialFixity = materialFixity;
        }
    }
}
