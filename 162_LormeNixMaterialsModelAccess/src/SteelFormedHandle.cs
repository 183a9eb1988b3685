/*
 * Editable handle for a formed steel material that keeps only a manufacturer id and a shape. The
 * constructor reads both from the provider's typed model into the backing fields without
 * notifying. Each setter afterwards returns early on an equal value; otherwise it stores the new
 * value and raises OnPropertyChanged with its name.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;
using SteelFormed = LormeNix.Materials.Model.SteelFormed;
using Shape = LormeNix.Materials.Model.Shape;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class SteelFormedHandle : TypedMaterialHandle<SteelFormed>, IProprietaryMaterial
    {
        private Guid _manufacturerId;
        private Shape _shape;

        public override MaterialType MaterialType => MaterialType.SteelFormed;

        public Guid ManufacturerId
        {
            get { return _manufacturerId; }
            set
            {
                if (value == _manufacturerId)
                    return;

                _manufacturerId = value;

                OnPropertyChanged("ManufacturerId");
            }
        }

        public Shape Shape
        {
            get { return _shape; }
            set
            {
                // Equality follows Shape's == operator. Where that type defines no overload, this
                // is reference equality, so a new but equal-looking Shape still notifies.
                if (value == _shape)
                    return;

                _shape = value;

                OnPropertyChanged("Shape");
            }
        }

        internal SteelFormedHandle(Model.ITypedMaterialProvider<SteelFormed> materialProvider) : base(materialProvider)
        {
            SteelFormed steelFormed = materialProvider.TypedMaterial;
            _manufacturerId = steelFormed.ManufacturerId;
            _shape = steelFormed.Shape;
        }

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
            => new ConsiderMaterialHandle<SteelFormedHandle>(considerListId, this);
    }
}
