/*
 * Presents a wood shear wall material through a read-only handle. The constructor takes the typed
 * model from the provider once and copies its values into readonly fields: series, sheathing type
 * and thickness, nail size, the three spacings and the two flags. All the getters return those
 * copies. MaterialType is always ShearWallWood, and CreateConsiderMaterial hands this same handle
 * to a generic consider item for the given list.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;
using System;
using ShearWallWood = LormeNix.Materials.Model.ShearWallWood;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ShearWallWoodHandle : TypedMaterialHandle<ShearWallWood>, IShearWallWood
    {
        private readonly Guid _manufacturerId;
        private readonly string _series;
        private readonly SheetProductType _sheathingType;
        private readonly bool _structuralSheathing;
        private readonly float _sheathingThickness;
        private readonly NailSizeType _nailSize;
        private readonly float _edgeSpacing;
        private readonly float _fieldSpacing;
        private readonly float _studSpacing;
        private readonly bool _blocked;

        /// <summary>
        /// Runs after the base constructor. The fields are readonly and filled only here, so the
        /// handle's values cannot change after construction even if the provider's model does.
        /// </summary>
        internal ShearWallWoodHandle(Model.ITypedMaterialProvider<ShearWallWood> materialProvider) : base(materialProvider)
        {
            ShearWallWood wallShearWood = materialProvider.TypedMaterial;

            _manufacturerId = wallShearWood.ManufacturerId;
            _series = wallShearWood.Series;
            _sheathingType = wallShearWood.SheathingType;
            _structuralSheathing = wallShearWood.StructuralSheathing;
            _sheathingThickness = wallShearWood.SheathingThickness;
            _nailSize = wallShearWood.NailSize;
            _edgeSpacing = wallShearWood.EdgeSpacing;
            _fieldSpacing = wallShearWood.FieldSpacing;
            _studSpacing = wallShearWood.StudSpacing;
            _blocked = wallShearWood.Blocked;
        }

        public override MaterialType MaterialType => MaterialType.ShearWallWood;

        public Guid ManufacturerId => _manufacturerId;

        public string Series => _series;

        public SheetProductType SheathingType => _sheathingType;

        public bool StructuralSheathing => _structuralSheathing;

        public float SheathingThickness => _sheathingThickness;

        public NailSizeType NailSize => _nailSize;

        public float EdgeSpacing => _edgeSpacing;

        public float FieldSpacing => _fieldSpacing;

        public float StudSpacing => _studSpacing;

        public bool Blocked => _blocked;

        /// <summary>
        /// The item is typed on ShearWallWoodHandle and receives this instance along with the list
        /// id.
        /// </summary>
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
            => new ConsiderMaterialHandle<ShearWallWoodHandle>(considerListId, this);
    }
}
