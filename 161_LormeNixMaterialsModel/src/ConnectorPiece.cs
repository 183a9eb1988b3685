/*
 * Describes one piece of a connector: its id, a byte quantity, the member material it uses and the
 * fixings attached to it.
 */
using LormeNix.Materials.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.Model
{
    public class ConnectorPiece
    {
        private readonly Guid _id;
        private readonly byte _quantity;
        private readonly Guid _memberMaterialId;
        private ConnectionFixingInfo[] _fixings;

        public ConnectorPiece(Guid id, byte quantity, Guid memberMaterialId,
                              IEnumerable<ConnectionFixingInfo> fixings)
        {
            _id = id;
            _quantity = quantity;
            _memberMaterialId = memberMaterialId;
            // ToArray takes a snapshot, so later changes to the caller's sequence don't reach this
            // piece; a null sequence throws ArgumentNullException.
            _fixings = fixings.ToArray();
        }

        public Guid Id => _id;
        public byte Quantity => _quantity;
        public Guid MemberMaterialId => _memberMaterialId;

        public IEnumerable<ConnectionFixingInfo> Fixings => _fixings;
    }
}
