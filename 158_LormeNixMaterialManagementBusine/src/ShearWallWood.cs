/*
 * Stores the construction details of a wood shear wall in readonly fields set by the internal
 * database constructor: sheathing type and thickness, whether the sheathing is structural, nail
 * size, edge, field and stud spacing, and whether the wall is blocked. The IShearWallWood getters
 * return these values exactly as loaded. MaterialClassType reports ShearWallWood, so code holding
 * the base type can identify it.
 */
using System;

using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities {

    [Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class ShearWallWood : ProprietaryMaterial, IShearWallWood {
        // Internal setters
        private readonly SheetProductType _sheathingType;
        /// <summary>
        /// Readonly, like every field here, so a constructed record cannot change; an instance made
        /// with the parameterless constructor keeps false, zero and default enum values.
        /// </summary>
        private readonly bool _structuralSheathing;
        private readonly float _sheathingThickness;
        private readonly NailSizeType _nailSize;
        /// <summary>
        /// The three spacings are plain floats with no unit or range check here, so they are kept
        /// exactly as the database supplies them.
        /// </summary>
        private readonly float _edgeSpacing;
        private readonly float _fieldSpacing;
        private readonly float _studSpacing;
        private readonly bool _blocked;

        public ShearWallWood()
            : base() {
        }

        /// <summary>
        /// Internal constructor for deserializing this record from the database
        /// </summary>
        internal ShearWallWood(Guid materialsId, Guid materialCategoriesId, Guid manufacturerId, String name, String description, string alias, Guid? imagesID, object image,
            SheetProductType sheathingType, bool structuralSheathing, float sheathingThickness,
            NailSizeType nailSize, float edgeSpacing, float fieldSpacing, float studSpacing, Boolean blocked,
            Boolean isObsolete, System.Data.SqlTypes.SqlBinary timestamp)
            : base(materialsId, materialCategoriesId, manufacturerId, name, description, alias, string.Empty, imagesID, image, false, false, isObsolete, timestamp) {
            // These assignments run after the base constructor has already received the shared
            // material data.
            _sheathingType = sheathingType;
            _structuralSheathing = structuralSheathing;
            _sheathingThickness = sheathingThickness;
            _nailSize = nailSize;
            _edgeSpacing = edgeSpacing;
            _fieldSpacing = fieldSpacing;
            _studSpacing = studSpacing;
            _blocked = blocked;
        }

        //*******************
        //  Instance Methods
        //*******************

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType {
            get { return MaterialClassType.ShearWallWood; }
        }

        #region IShearWallWood Members

        public SheetProductType SheathingType { get { return _sheathingType; } }

        public bool StructuralSheathing { get { return _structuralSheathing; } }

        public float SheathingThickness { get { return _sheathingThickness; } }

        public NailSizeType NailSize { get { return _nailSize; } }

        public float EdgeSpacing { get { return _edgeSpacing; } }

        public float FieldSpacing { get { return _fieldSpacing; } }

        public float StudSpacing { get { return _studSpacing; } }

        public bool Blocked { get { return _blocked; } }

        #endregion
    }
}
