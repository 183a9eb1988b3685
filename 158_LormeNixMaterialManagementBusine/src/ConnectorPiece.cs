/*
 * Represents one connector placed in a connection. It holds the ids of its connector set and
 * material, a byte quantity, and a list of fixings, and it reads every size and flag from an
 * attached material object. MemberMaterial is assigned after construction through its internal
 * setter. Until then, and whenever the material is not the kind a property asks for, the property
 * falls back to 0 or false. Fixings are exposed through a lazily built read-only view, and
 * same-assembly code changes them through GetFixings. MemberFasteners gathers the fasteners of
 * those fixings without duplicates, and Clone resets the view so each copy wraps its own list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Infrastructure.Entity;
using Newtonsoft.Json;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class ConnectorPiece : CacheableEntity, IConnectorPiece
    {
        #region Fields (2)

        /// <summary>
        /// Lazily created read-only view over _fixings, handed out by Fixings. It stays null until
        /// first read, and Clone resets it to null.
        /// </summary>
        [Associate(true)]
        private ReadOnlyObservableCollection<IFixingInfo> _readOnlyFixings;
        /// <summary>
        /// The mutable fixing list. Outside code sees it only through the read-only Fixings view,
        /// while same-assembly code changes it through GetFixings. Those changes show up in the
        /// view because the view wraps this same collection.
        /// </summary>
        private readonly EntityCollection<IFixingInfo> _fixings = new EntityCollection<IFixingInfo>();

        #endregion

        public ConnectorPiece()
        {

        }
        /// <summary>
        /// Stores the ids and quantity only. MemberMaterial is not set here, so every size and flag
        /// below reads as 0 or false until it is assigned.
        /// </summary>
        public ConnectorPiece(Guid entitiesID, Guid connectorsID, Guid materialID, byte connectorQuantity) : base(entitiesID)
        {
            ConnectorsID = connectorsID;
            MemberMaterialID = materialID;
            ConnectorQuantity = connectorQuantity;
        }

        #region Properties (36)

        internal Guid ConnectorsID { get; private set; }
        internal Guid MemberMaterialID { get; private set; }

        [JsonIgnore]
        public IConnectorMaterial MemberMaterial { get; internal set; }

        public IReadOnlyList<IFixingInfo> Fixings
        {
            get
            {
                if (_readOnlyFixings == null)
                {
                    _readOnlyFixings = new ReadOnlyObservableCollection<IFixingInfo>(_fixings);
                }
                return _readOnlyFixings;
            }
        }
        internal EntityCollection<IFixingInfo> GetFixings()
        {
            return _fixings;
        }
        [JsonIgnore]
        public IList<IFastener> MemberFasteners
        {
            get
            {
                var fasteners = new List<IFastener>();

                // The typed loop variable casts each fixing to ConnectionFixingInfo, so a fixing
                // of any other IFixingInfo type would throw here.
                foreach (ConnectionFixingInfo fixing in _fixings)
                {
                    // Keeps one fastener per FastenersId in first-seen order; fixings with
                    // fastener ids A, B, A yield two fasteners, A then B.
                    if (!fasteners.Exists(f => f.Id.Equals(fixing.FastenersId)))
                    {
                        fasteners.Add(fixing.Fastener);
                    }
                }

                // A new list is built on every read, and because it is wrapped read-only, adding
                // to the returned IList throws instead of changing the piece.
                return fasteners.AsReadOnly();
            }
        }

        /// <summary>
        /// Stored as a byte, so the quantity is limited to 0 through 255.
        /// </summary>
        public byte ConnectorQuantity { get; internal set; }

        /// <summary>
        /// The quantity as the connector piece contract gives it (a whole number).
        /// </summary>
        int IConnectorPiece.ConnectorQuantity => ConnectorQuantity;

        [JsonIgnore]
        public float Width => MemberMaterial?.Width ?? 0;
        [JsonIgnore]
        public float Depth => MemberMaterial?.Depth ?? 0;
        [JsonIgnore]
        public float Height => MemberMaterial?.Height ?? 0;

        /// <summary>
        /// From here on, each property casts MemberMaterial to IHanger, or further down to
        /// IAngleAndStrap. It falls back to 0 or false when the material is missing or of another
        /// kind, so a strap piece reports FlangeWidth 0 rather than failing. For the enum
        /// properties, the fallback is the member whose value is 0.
        /// </summary>
        [JsonIgnore]
        public float FlangeWidth => (MemberMaterial as IHanger)?.FlangeWidth??0;

        [JsonIgnore]
        public float GirderGauge => (MemberMaterial as IHanger)?.GirderGauge??0;

        [JsonIgnore]
        public float TrussGauge => (MemberMaterial as IHanger)?.TrussGauge??0;

        [JsonIgnore]
        public ApplicationEnum Application => (MemberMaterial as IHanger)?.Application??0;

        [JsonIgnore]
        public HangerGroupEnum HangerGroup => (MemberMaterial as IHanger)?.HangerGroup??0;

        [JsonIgnore]
        public bool IsInFillHanger => (MemberMaterial as IHanger)?.IsInFillHanger??false;

        [JsonIgnore]
        public bool IsTrussHanger => (MemberMaterial as IHanger)?.IsTrussHanger ?? false;

        [JsonIgnore]
        public bool IsTrussToTruss => (MemberMaterial as IHanger)?.IsTrussToTruss ?? false;

        [JsonIgnore]
        public bool IsTrussToWall => (MemberMaterial as IHanger)?.IsTrussToWall ?? false;

        [JsonIgnore]
        public bool IsTopMount => (MemberMaterial as IHanger)?.IsTopMount ?? false;
        [JsonIgnore]
        public bool IsBottomChord => (MemberMaterial as IHanger)?.IsBottomChord ?? false;
        [JsonIgnore]
        public bool IsTopChord => (MemberMaterial as IHanger)?.IsTopChord ?? false;

        [JsonIgnore]
        public bool IsVirtual => (MemberMaterial as IHanger)?.IsVirtual ?? false;
        [JsonIgnore]
        public bool IsCustom => (MemberMaterial as IHanger)?.IsCustom ?? false;
        [JsonIgnore]
        public bool IsBiDirectional => (MemberMaterial as IHanger)?.IsBiDirectional ?? false;
        [JsonIgnore]
        public bool IsStrapTie => (MemberMaterial as IHanger)?.IsStrapTie ?? false;
        [JsonIgnore]
        public bool IsStrip => (MemberMaterial as IHanger)?.IsStrip ?? false;

        [JsonIgnore]
        public bool IsObsolete => (MemberMaterial as IHanger)?.IsObsolete ?? false;

        [JsonIgnore]
        public float Width2 => (MemberMaterial as IAngleAndStrap)?.Width2??0;

        [JsonIgnore]
        public float Length1 => (MemberMaterial as IAngleAndStrap)?.Length1??0;

        [JsonIgnore]
        public float Length2 => (MemberMaterial as IAngleAndStrap)?.Length2??0;

        [JsonIgnore]
        public float OverStrapLength => (MemberMaterial as IAngleAndStrap)?.OverStrapLength??0;

        [JsonIgnore]
        public float Depth2 => (MemberMaterial as IAngleAndStrap)?.Depth2??0;

        [JsonIgnore]
        public float Depth3 => (MemberMaterial as IAngleAndStrap)?.Depth3??0;

        [JsonIgnore]
        public float Depth4 => (MemberMaterial as IAngleAndStrap)?.Depth4??0;

        [JsonIgnore]
        public AngleAndStrapGroupEnum ConnectorGroup => (MemberMaterial as IAngleAndStrap)?.ConnectorGroup??0;

        [JsonIgnore]
        public int ContainerQuantity => (MemberMaterial as IAngleAndStrap)?.ContainerQuantity??0;

        #endregion

        #region Methods (1)

        public override object Clone()
        {
            // The as-cast turns a result that is not a ConnectorPiece into null, which is then
            // returned unchanged.
            var clone = base.Clone() as ConnectorPiece;
            // Dropping the view makes the clone's Fixings getter build a new one over the clone's
            // own _fixings, instead of keeping any view it received from the source.
            if (clone != null) clone._readOnlyFixings = null;
            return clone;
        }

        #endregion
    }
}
