using System;

using Daldaren.Interfaces;

namespace Daldaren.Materials
{
    /// <summary>
    /// The design state of a material shown in a ply list: the material, whether it is flat, and
    /// its status at each number of plies.
    /// </summary>
    [Serializable]
    public class PlyDesignState : IPersist
    {
        private InventoryMaterial _material;
        private bool _isFlat;
        private PlyStatusPair[] _plyStatusPairs;

        internal PlyDesignState(InventoryMaterial material, bool isFlat, PlyStatusPair[] plyStatusPairs)
        {
            _material = material;
            _isFlat = isFlat;
            _plyStatusPairs = plyStatusPairs;
        }

        internal InventoryMaterial Material { get { return _material; } }

        public bool IsFlat { get { return _isFlat; } }

        public PlyStatusPair[] PlyStatusPairs { get { return _plyStatusPairs; } }
    }
}
