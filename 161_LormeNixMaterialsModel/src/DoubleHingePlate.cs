/*
 * Specialises Plate for a double hinge plate. Most arguments go to the Plate base, and this class
 * adds the perpOffset value, an array of PlatePiece values and a fixed kind.
 */
using System;
using Collections = System.Collections.Generic;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public class DoubleHingePlate : Plate
    {
        #region Constructors

        /// <summary>
        /// The constructor takes area before length but passes it to Plate after width, so the base
        /// and derived parameter orders differ.
        /// </summary>
        public DoubleHingePlate(MaterialKey key, string name, string description, string alias,
            ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
            float area, float length, float massPerArea, float perpOffset, PlatePiece[] pieces,
            string plateType, string size, float weight, float width, string coating)
            : base(key, name, description, alias, applicationGroup, isObsolete,
                manufacturerId, length, massPerArea, plateType, size, weight, width, area, coating)
        {
            _perpOffset = perpOffset;
            // The pieces array is kept by reference, so replacing entries in the caller's array
            // later shows through Pieces.
            _pieces = pieces;
        }

        #endregion

        #region Properties

        private readonly float _perpOffset;

        readonly private PlatePiece[] _pieces;

        public const PlateKinds KindId = PlateKinds.DoubleHingePlate;

        public override PlateKinds Kind => KindId;

        public float PerpOffset => _perpOffset;

        public Collections.IEnumerable<PlatePiece> Pieces => _pieces;

        #endregion
    }
}
