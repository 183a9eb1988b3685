/*
 * Describes a wall strip bracing assembly as a composite material made of one bracing member plus
 * the fasteners named by its fixings. The constructor builds the member id list once, and the
 * ILormeNixComposite properties expose the fixings and that list.
 */
using LormeNix.Materials.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.Model
{
    public class AssemblyWallStripBracing : SystemMaterial, ILormeNixComposite
    {
        private readonly Guid _manufacturerId;
        private readonly Guid _wallBracingId;
        ConnectionFixingInfo[] _fixings;
        readonly private Guid[] _compositeMemberIds;

        public AssemblyWallStripBracing(MaterialKey key, string name, string description, string alias,
                             ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
                             Guid wallBracingId, ConnectionFixingInfo[] fixings)
            : base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _wallBracingId = wallBracingId;
            _fixings = fixings;

            // Member ids are the bracing id first, then each fixing's FastenerId in array order,
            // with duplicates kept. For example, bracing W with fixings using F1 and F1 gives [W,
            // F1, F1]. Empty fixings give [W], and null fixings make Select throw.
            List<Guid> cComponentIds = new List<Guid>();
            cComponentIds.Add(_wallBracingId);
            cComponentIds.AddRange(_fixings.Select(f => f.FastenerId));

            _compositeMemberIds = cComponentIds.ToArray();
        }

        #region ILormeNixComposite Members

        public IEnumerable<ConnectionFixingInfo> Fixings => _fixings;
        public IEnumerable<Guid> CompositeMemberIds => _compositeMemberIds;

        #endregion

        public override MaterialType MaterialType => MaterialType.WallBracingAssembly;

        public Guid ManufacturerId => _manufacturerId;

        public Guid WallBracingId => _wallBracingId;
    }
}
