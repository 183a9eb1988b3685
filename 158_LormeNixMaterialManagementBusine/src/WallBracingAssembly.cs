/*
 * Combines one WallBracing with a set of fixings into a composite material. The internal
 * constructors store only the member bracing id and the fixings. The bracing object itself is
 * assigned later through the internal MemberWallBracing setter, and every dimension, gauge and
 * strap getter forwards to it. Fixings are kept in an internal EntityCollection that GetFixings
 * exposes for editing and Fixings exposes as a read-only view. CreateCompositeMemberIds gathers
 * the ids of the bracing and of the fasteners the composite depends on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;

using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities{
    [Serializable]
    [IncludeInOutputGroup("material")]
    public class WallBracingAssembly : LormeNixComposite, IWallBracingAssembly {
        private Guid _memberWallBracingsID;

        /// <summary>
        /// Null until MemberWallBracing is set; reading MassPerUnitLength, Width, Thickness,
        /// Length, Gauge or StrapShape before then throws NullReferenceException.
        /// </summary>
        [Associate(true)]WallBracing _memberWallBracing;
        [Associate(true)]ReadOnlyObservableCollection<IFixingInfo> _readOnlyFixings;

        /// <summary>
        /// Created together with the object, so Fixings and GetFixings never see a null collection,
        /// even after the parameterless constructor.
        /// </summary>
        private readonly EntityCollection<IFixingInfo> _fixings = new EntityCollection<IFixingInfo>();
        //*********************
        //  Constructors
        //*********************
        public WallBracingAssembly()
            : base() {
        }

        internal WallBracingAssembly(Guid materialsID, Guid materialCategoriesId, String name, String description, string alias,
            Guid? imagesID, object image, Guid wallBracingsID, short prioritySort, Boolean isObsolete, SqlBinary timestamp)
            : base(materialsID, name, description, alias, string.Empty, imagesID, image, materialCategoriesId, Guid.Empty, prioritySort, isObsolete, timestamp) {
            _memberWallBracingsID = wallBracingsID;
        }
       
        /// <summary>
        /// Internal constructor
        /// </summary>
        internal WallBracingAssembly(Guid materialsID, Guid materialCategoriesId, String name, String description, string alias,
            Guid? imagesID, object image, Guid wallBracingsID, IEnumerable<IFixingInfo> fixings,
            short prioritySort, Boolean isObsolete, SqlBinary timestamp)
            : this(materialsID, materialCategoriesId, name, description, alias, imagesID, image, wallBracingsID, prioritySort, isObsolete, timestamp) {
            // Runs after the chained constructor has set up the base and the member id, so the
            // fixings are added to an already initialised instance.
            _fixings.AddRange(fixings);
        }

        //*******************
        //  Instance Methods
        //*******************

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType {
            get { return MaterialClassType.WallBracingAssembly; }
        }

        [ExcludeFromOutput]
        public float MassPerUnitLength {
            get { return _memberWallBracing.MassPerUnitLength; }
        }

        [ExcludeFromOutput]
        public float Width {
            get { return _memberWallBracing.Width; }
        }

        [ExcludeFromOutput]
        public float Thickness {
            get { return _memberWallBracing.Thickness; }
        }

        [ExcludeFromOutput]
        public float Depth {
            get { return Thickness; }
        }

        [ExcludeFromOutput]
        public virtual float NominalWidth {
            get { return Width; }
        }

        [ExcludeFromOutput]
        public virtual float NominalDepth {
            get { return Depth; }
        }

        [ExcludeFromOutput]
        public float Length {
            get { return _memberWallBracing.Length; }
        }

        [ExcludeFromOutput]
        public float Gauge {
            get { return _memberWallBracing.Gauge; }
        }

        #region IWallBracing

        [ExcludeFromOutput]
        public StrapShapes StrapShape {
            get { return _memberWallBracing.StrapShape; }
        }

        public Guid MemberWallBracingsID {
            get{return _memberWallBracingsID;}
        }

        [ExcludeFromOutput]
        public IWallBracing MemberWallBracing {
            get { return _memberWallBracing; }
            // The cast requires a WallBracing; any other IWallBracing implementation throws
            // InvalidCastException.
            internal set { Set(ref _memberWallBracing, (WallBracing)value, "MemberWallBracing"); }
        }

        #endregion

        #region IFixingInfo
        public IReadOnlyList<IFixingInfo> Fixings {
            get {
                // Created once on first read and wraps _fixings instead of copying it, so items
                // added later through GetFixings appear in the returned list.
                if (_readOnlyFixings == null) _readOnlyFixings = new ReadOnlyObservableCollection<IFixingInfo>(_fixings);
                return _readOnlyFixings;
            }
        }

        [ExcludeFromOutput]
        public IFixingInfo PlateFixing {
            // Returns the first fixing whose ConnectionPartsID is exactly "Plate" by ordinal
            // comparison, or null when none matches; further matches are ignored.
            get { return _fixings.FirstOrDefault(f => f.ConnectionPartsID == "Plate"); }
        }

        [ExcludeFromOutput]
        public IFixingInfo StudFixing {
            get { return _fixings.FirstOrDefault(f => f.ConnectionPartsID == "Stud"); }
        }
       
        internal EntityCollection<IFixingInfo> GetFixings() {
            return _fixings;
        }
        #endregion

        #region LormeNixComposite

        protected override IEnumerable<Guid> CreateCompositeMemberIds() {
            var keyValues = new HashSet<Guid>() { MemberWallBracingsID };
            // Only fixings of type ConnectionFixingInfo contribute a fastener id, and the set
            // removes duplicates: a bracing A with two fixings that both use fastener F yields {A,
            // F}.
            keyValues.UnionWith(Fixings.OfType<ConnectionFixingInfo>().Select(cfi => cfi.FastenersId));
            return keyValues;
        }
        
        #endregion
    }
}
