/*
 * Captures an IFloorStrongbackData source as a serializable snapshot. It copies the break-zone
 * flag, the vertical placement, the vertical count and the material. The material is stored by id
 * so that it can be reloaded after deserialization. The position and shift members return fixed
 * values instead of values taken from the source.
 */
using System;
using System.Linq;
using LormeNix.ModeledTruss.Details;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;

namespace LormeNix.Truss
{
    [Serializable]
    public class ExchangeFloorStrongbackData : IFloorStrongbackData
    {
        #region Fields

        private int _verticals;
        [NonSerialized]
        private IMaterial _strongbackMaterial;
        private StrongbackVerticalsHorizontalPlacement _placementOfVerticals;
        private bool _breakZone;
        private Guid _strongbackMaterialID = Guid.Empty;

        #endregion

        #region Construction

        public ExchangeFloorStrongbackData(IFloorStrongbackData from)
        {
            _breakZone = from.BreakZone;
            _placementOfVerticals = from.PlacementOfVerticals;
            // Uses the private setter so that _strongbackMaterialID is recorded. A null material
            // leaves the id as Guid.Empty.
            StrongbackMaterial = from.StrongbackMaterial;
            _verticals = from.Verticals;
        }
        #endregion

        #region IFloorStrongbackData Members

        /// <summary>
        /// This member, together with AllowedRightShift, StrongbackEntityID and
        /// LocationOnStrongback, returns a constant: zero or Guid.Empty. It does so whatever the
        /// source reported, because the constructor never reads those members.
        /// </summary>
        public float AllowedLeftShift { get { return 0f; } }

        public float AllowedRightShift { get { return 0; } }

        public Guid StrongbackEntityID { get { return Guid.Empty; } }

        public float LocationOnStrongback { get { return 0f; } }

        public bool BreakZone { get { return _breakZone; } }

        public StrongbackVerticalsHorizontalPlacement PlacementOfVerticals { get { return _placementOfVerticals; } }

        public IMaterial StrongbackMaterial
        {
            get
            {
                // The reload happens only when the reference has been lost and an id was stored.
                // The result is cached, so GetSerializedMaterial runs at most once per successful
                // load.
                if (null == _strongbackMaterial
                    && _strongbackMaterialID != Guid.Empty)
                {
                    _strongbackMaterial = 
                        MaterialDeserializeUtils.GetSerializedMaterial(
                            _strongbackMaterial,
                            _strongbackMaterialID,
                            null,
                            null,
                            null);
                }

                return _strongbackMaterial;
            }
            private set
            {
                _strongbackMaterial = value;
                if (null != value)
                {
                     _strongbackMaterialID = value.Id;
                }
                else
                {
                    _strongbackMaterialID = Guid.Empty; 
                }
            }
        }

        public int Verticals { get { return _verticals; } }

        #endregion
    }
}
