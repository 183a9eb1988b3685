using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    /// <summary>
    /// An inventory hanger: a hanger of the materials model (HangerHandle), or a hanger assembly
    /// (HangerAssemblyHandle) with the fasteners of its pieces.
    /// </summary>
    [Serializable]
    class InventoryHanger : InventoryMetalConnector, IInventoryHanger
    {
        private float _installGap;
        private List<IFastenerMaterialProduct> _fasteners = new List<IFastenerMaterialProduct>();

        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.Hangers; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.Hanger; }
        }

        public float InstallGap { get { return _installGap; } }

        public List<IFastenerMaterialProduct> Fasteners { get { return _fasteners; } }

        private InventoryHanger(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// A hanger that no database holds (the bill of materials' user defined hanger).
        /// </summary>
        public InventoryHanger(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory,
            string alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories,
            ProductTags productTags, bool isPerm, float installGap)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            _installGap = installGap;
        }

        public InventoryHanger(InventoryHanger mat)
            : base(mat)
        {
            _installGap = mat._installGap;
            _fasteners = new List<IFastenerMaterialProduct>(mat._fasteners);
        }

        public InventoryHanger(HangerHandle mat, Manufacturers manufacturers)
            : base(mat, mat.Series, mat.Weight)
        {
            _installGap = unitConverter.DistanceFromSuite(mat.InstallationGap);
            ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            ActualDepth = unitConverter.DistanceFromSuite(mat.Height);
            MaterialType = MaterialType.Hanger;
            MaterialCategory = MaterialCategory.Hangers;
            Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }

        /// <summary>
        /// A hanger assembly: the fasteners are the pieces of the assembly found among the loaded
        /// fasteners, each with its quantity.
        /// </summary>
        public InventoryHanger(HangerAssemblyHandle mat, Manufacturers manufacturers, IEnumerable<InventoryMaterial> fasteners)
            : base(mat, string.Empty, 0f)
        {
            foreach (var piece in mat.ConnectorPieces)
            {
                InventoryMaterial fastener = fasteners.FirstOrDefault(f => f.ID == piece.MemberMaterialId);
                if (fastener != null)
                    _fasteners.Add(new FastenerMaterialProduct(fastener, piece.Quantity, piece.MemberMaterialId));
            }
            MaterialType = MaterialType.Hanger;
            MaterialCategory = MaterialCategory.Hangers;
            Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryHanger mat = src as InventoryHanger;
            if (mat != null)
            {
                _installGap = mat._installGap;
                _fasteners = new List<IFastenerMaterialProduct>(mat._fasteners);
            }
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryHanger(this);
        }
    }
}
