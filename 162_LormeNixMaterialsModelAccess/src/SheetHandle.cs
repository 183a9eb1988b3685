/*
 * Wraps a sheet material in a read-only handle that also serves the shared width and depth
 * properties and can clone itself into a user-defined sheet. Values are copied from the provider's
 * typed model once, in the constructor. Thickness answers every depth-style property and Width
 * every width-style one. Area is computed from length and width on each read, and Clone builds a
 * separate UDMSheetHandle under a new key.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;
using Sheet = LormeNix.Materials.Model.Sheet;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class SheetHandle : TypedMaterialHandle<Sheet>, ISheet, ICloneMaterial
    {
        private readonly Guid _manufacturerId;
        private readonly string _grade;
        private readonly float _length;
        private readonly SheetProductType _productType;
        private readonly float _thickness;
        private readonly float _massPerArea;
        private readonly float _width;
        private readonly string _series;

        internal SheetHandle(Model.ITypedMaterialProvider<Sheet> materialProvider) : base(materialProvider)
        {
            Sheet sheet = materialProvider.TypedMaterial;

            _manufacturerId = sheet.ManufacturerId;
            _grade = sheet.Grade;
            _length = sheet.Length;
            _productType = sheet.ProductType;
            _thickness = sheet.Thickness;
            _massPerArea = sheet.MassPerArea;
            _width = sheet.Width;
            _series = sheet.Series;
        }

        public override MaterialType MaterialType => MaterialType.SheetMaterial;

        public Guid ManufacturerId => _manufacturerId;

        public string Grade => _grade;

        public float Length => _length;

        public SheetProductType ProductType => _productType;

        public float Thickness => _thickness;

        public float MassPerArea => _massPerArea;

        public float Width => _width;

        public string Series => _series;

        /// <summary>
        /// Computed on each read, not stored: a length of 2.4 and a width of 1.2 give 2.88, in
        /// whatever units the model uses.
        /// </summary>
        public float Area => _length * _width;

        /// <summary>
        /// All four depth properties return the thickness, and the width variants below all return
        /// the same width. This handle keeps no separate design, manufacture or nominal sizes.
        /// </summary>
        public float Depth => _thickness;

        public float DesignDepth => _thickness;

        public float DesignWidth => _width;

        public float ManufactureDepth => _thickness;

        public float ManufactureWidth => _width;

        public float NominalDepth => _thickness;

        public float NominalWidth => _width;

        /// <summary>
        /// The key pairs the given category id with a freshly generated Guid, so two clones of the
        /// same sheet never share a key. OriginalName takes the passed name, while Description is
        /// copied from this handle.
        /// </summary>
        public UserDefinedMaterialHandle Clone(string name, Guid matCatId, bool shallow) =>
            new UDMSheetHandle(new MaterialKey(matCatId, Guid.NewGuid()))
            {
                OriginalName = name,
                Description = Description,
                Grade = _grade,
                Length = _length,
                ProductType = _productType,
                Thickness = _thickness,
                MassPerArea = _massPerArea,
                Width = _width
            };

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
            => new ConsiderMaterialHandle<SheetHandle>(considerListId, this);
    }
}
