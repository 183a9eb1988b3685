/*
 * Groups everything about one truss type: basic and extra data, lists of top and bottom chord
 * segments and their planes, a usage category, member types, supported and supporting connections,
 * and a region. Each property is a plain get and set with no checks. The list properties return
 * and accept the List objects themselves, so a caller that edits a returned list changes this
 * instance's contents. The constructor sets at most the region, and every list and sub-object
 * stays null until assigned.
 */
using System.Collections.Generic;

namespace LormeNix.EntityTypes
{
    internal class TrussTypeData : ITrussTypeData, IEntityTypeData
    {
        private ITrussTypeBasicData _trussTypeBasicData;
        private ITrussTypeExtraData _trussTypeExtraData;
        /// <summary>
        /// Chord segments and the chord plane lists below are separate lists, and nothing here
        /// keeps their counts or order matched.
        /// </summary>
        private List<ITrussChordData> _trussTypeTopChordData;
        private List<ITrussChordData> _trussTypeBottomChordData;
        private List<IPlaneData> _trussTypeTopChordPlaneData;
        private List<IPlaneData> _trussTypeBottomChordPlaneData;
        private EntityTypeUsageCategory _usage;
        private List<EntityTypeMember> _memberTypes;
        /// <summary>
        /// Supported and supporting connections use the same element type; the code treats both
        /// lists the same, and only the property used tells them apart.
        /// </summary>
        private List<IEntityConnection> _supportedEntityData;
        private List<IEntityConnection> _supportingEntityData;
        /// <summary>
        /// Nullable so the region can be left unset; the false constructor path leaves it null.
        /// </summary>
        private EntityLocationRegion? _region;

        public ITrussTypeBasicData BasicTrussTypeData
        {
            get => this._trussTypeBasicData;
            set => this._trussTypeBasicData = value;
        }

        public ITrussTypeExtraData ExtraTrussTypeData
        {
            get => this._trussTypeExtraData;
            set => this._trussTypeExtraData = value;
        }

        /// <summary>
        /// Returns the stored List itself, so adding to the result changes this object's chord
        /// data.
        /// </summary>
        public List<ITrussChordData> TopChordData
        {
            get => this._trussTypeTopChordData;
            set => this._trussTypeTopChordData = value;
        }

        public List<ITrussChordData> BottomChordData
        {
            get => this._trussTypeBottomChordData;
            set => this._trussTypeBottomChordData = value;
        }

        public List<IPlaneData> TopChordPlaneData
        {
            get => this._trussTypeTopChordPlaneData;
            set => this._trussTypeTopChordPlaneData = value;
        }

        public List<IPlaneData> BottomChordPlaneData
        {
            get => this._trussTypeBottomChordPlaneData;
            set => this._trussTypeBottomChordPlaneData = value;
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

        public TrussTypeData(bool initializeNullableFields)
        {
            // With false, returns early and Region stays null along with every reference field.
            if (!initializeNullableFields)
                return;
            // The truss default region is Roof; WallTypeData uses Wall instead.
            this._region = new EntityLocationRegion?(EntityLocationRegion.Roof);
        }
    }
}
