/*
 * Groups the data of one wall type: basic data, lists of top and bottom plate segments, a usage
 * category, member types, supported and supporting connections, and a region. The properties are
 * unchecked get and set pairs. The list properties share the List objects with callers, so edits
 * through a returned list change this instance. The constructor sets at most the region, and the
 * lists and basic data stay null until assigned.
 */
using System.Collections.Generic;

namespace LormeNix.EntityTypes
{
    internal class WallTypeData : IWallTypeData, IEntityTypeData
    {
        private IWallTypeBasicData _wallTypeBasicData;
        /// <summary>
        /// Top and bottom plates are independent lists, and nothing here checks their lengths
        /// against each other.
        /// </summary>
        private List<IWallPlateData> _wallTypeTopPlateData;
        private List<IWallPlateData> _wallTypeBottomPlateData;
        private EntityTypeUsageCategory _usage;
        private List<EntityTypeMember> _memberTypes;
        private List<IEntityConnection> _supportedEntityData;
        private List<IEntityConnection> _supportingEntityData;
        /// <summary>
        /// Nullable so the region may stay unset; only the constructor's true path gives it a
        /// value.
        /// </summary>
        private EntityLocationRegion? _region;

        public IWallTypeBasicData BasicWallTypeData
        {
            get => this._wallTypeBasicData;
            set => this._wallTypeBasicData = value;
        }

        public List<IWallPlateData> TopPlateData
        {
            get => this._wallTypeTopPlateData;
            set => this._wallTypeTopPlateData = value;
        }

        public List<IWallPlateData> BottomPlateData
        {
            get => this._wallTypeBottomPlateData;
            set => this._wallTypeBottomPlateData = value;
        }

        public EntityTypeUsageCategory Usage
        {
            get => this._usage;
            set => this._usage = value;
        }

        public List<EntityTypeMember> MemberTypes
        {
            get => this._memberTypes;
            set => this._memberTypes = value;
        }

        public List<IEntityConnection> SupportedEntityData
        {
            get => this._supportedEntityData;
            set => this._supportedEntityData = value;
        }

        public List<IEntityConnection> SupportingEntityData
        {
            get => this._supportingEntityData;
            set => this._supportingEntityData = value;
        }

        public EntityLocationRegion? Region
        {
            get => this._region;
            set => this._region = value;
        }

        public WallTypeData(bool initializeNullableFields)
        {
            if (!initializeNullableFields)
                return;
            // The default region for wall types is Wall, mirroring Roof for truss types.
            this._region = new EntityLocationRegion?(EntityLocationRegion.Wall);
        }
    }
}
