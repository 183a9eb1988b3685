/*
 * Records a diaphragm assembly as a sealed, read-only material. It holds the sheathing product,
 * whether the sheathing is structural, its thickness, nail size, joist width, nail lines, boundary
 * and field nailing values, blocking and minimum fastener penetration. The constructor passes
 * identity fields to SystemMaterial and stores the rest, and each property returns one stored
 * value. MaterialType always reports DiaphragmAssembly.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public sealed class DiaphragmAssembly : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        private readonly string _series;
        /// <summary>
        /// An int ordering value kept as passed; the class does not use it itself.
        /// </summary>
        private readonly int _sdpwsOrder;
        private readonly SheetProductType _sheathingType;
        /// <summary>
        /// The sheathing type enum and the structural flag are stored separately; the class does
        /// not derive one from the other.
        /// </summary>
        private readonly bool _structuralSheathing;
        private readonly float _sheathingThickness;
        private readonly NailSizeType _nailSize;
        private readonly float _joistWidth;
        private readonly int _nailLines;
        /// <summary>
        /// Diaphragm boundary, other boundary and field nailing are three adjacent floats with no
        /// relation enforced between them, so their argument order in the constructor must be kept.
        /// </summary>
        private readonly float _diaphragmBoundaryNailing;
        private readonly float _otherBoundaryNailing;
        private readonly float _fieldNailMaxJoistSpacing;
        private readonly bool _blocked;
        private readonly float _minFastenerPenetration;
        /// <summary>
        /// As in BearingPlateWasher and CinchNut, manufacturerId directly follows key rather than
        /// isObsolete.
        /// </summary>
        public DiaphragmAssembly(
            MaterialKey key,
            Guid manufacturerId,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            string series,
            int sdpwsOrder,
            SheetProductType sheathingType,
            bool structuralSheathing,
            float sheathingThickness,
            NailSizeType nailSize,
            float joistWidth,
            int nailLines,
            float diaphragmBoundaryNailing,
            float otherBoundaryNailing,
            float fieldNailMaxJoistSpacing,
            bool blocked,
            float minFastenerPenetration)
            : base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _series = series;
            _sdpwsOrder = sdpwsOrder;
            _sheathingType = sheathingType;
            _structuralSheathing = structuralSheathing;
            _sheathingThickness = sheathingThickness;
            _nailSize = nailSize;
            _joistWidth = joistWidth;
            _nailLines = nailLines;
            _diaphragmBoundaryNailing = diaphragmBoundaryNailing;
            _otherBoundaryNailing = otherBoundaryNailing;
            _fieldNailMaxJoistSpacing = fieldNailMaxJoistSpacing;
            _blocked = blocked;
            // Values, including the nail line count and minimum penetration, are stored with no
            // range checks, so zero or negative figures are kept.
            _minFastenerPenetration = minFastenerPenetration;
        }

        public override MaterialType MaterialType => MaterialType.DiaphragmAssembly;
        public string Series => _series;
        public Guid ManufacturerId => _manufacturerId;
        public int SdpwsOrder => _sdpwsOrder;
        public SheetProductType SheathingType => _sheathingType;
        public bool StructuralSheathing => _structuralSheathing;
        public float SheathingThickness => _sheathingThickness;
        public NailSizeType NailSize => _nailSize;
        public float JoistWidth => _joistWidth;
        public int NailLines => _nailLines;
        public float DiaphragmBoundaryNailing => _diaphragmBoundaryNailing;
        public float OtherBoundaryNailing => _otherBoundaryNailing;
        public float FieldNailMaxJoistSpacing => _fieldNailMaxJoistSpacing;
        public bool Blocked => _blocked;
        public float MinFastenerPenetration => _minFastenerPenetration;
    }
}
