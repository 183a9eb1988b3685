/*
 * Holds one member's connection design data as a serializable record: its material and application
 * settings, geometry, loads, bearings and design results. The static AsWall, AsGirder and AsTruss
 * builders check their ring, profile and top edge, set the scalar settings and add exactly one
 * ConstructElement. Depth, thickness, slope and the other Element* values are read from the first
 * element of the element collection. MaterialDepth uses an explicit stored depth when it is
 * positive and otherwise the element depth at the X of ConnectionLocation. The copy constructor
 * builds new load collections and new bearings, and copies the elements into its own collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Most values are plain fields behind properties, but several collection getters create an
    /// empty instance when the field is null, so callers reading them never receive null.
    /// </summary>
    [Serializable]
    [XmlRepresentable]
    public class EngineeredConstruct : IEngineeredConstruct
    {
        #region Fields

        private Guid _entityId = Guid.Empty;
        private Guid _entityTypeID = Guid.Empty;
        private string _label = string.Empty;
        private float _steelGauge;
        private float _floorDepth;
        /// <summary>
        /// Defaults to 90; AsWall and AsGirder never set it, so their constructs keep 90, which is
        /// zero distance from perpendicular when sorted with SkewCompareMethod.DifferenceTo90Deg.
        /// </summary>
        private float _skew = 90;
        private float _webStiffenerBearingLength;
        private float _noWebStiffenerBearingLength;
        private ConstructType _constructType;
        private DataMaterialType _materialType;
        private ApplicationType _applicationType;
        private ConnectionFace _connectionFace;
        private Profile _objectProfile = new Profile();
        private bool _pitchBreak;
        /// <summary>
        /// Starts at one ply so that TotalThickness equals the first element's thickness until a
        /// builder or caller changes it.
        /// </summary>
        private int _plyQuantity = 1;
        /// <summary>
        /// Stays at -1 for constructs built by AsWall, which does not take a timber group.
        /// </summary>
        private int _timberGroup = -1;
        private string _timberGroupName = string.Empty;
        private float _deflection;
        private float _fixingHeight;
        private float _span;
        private string _materialReference = string.Empty;
        private bool _girder;
        private EngineeredLoadCollection _connectionLoads = new EngineeredLoadCollection();
        private EngineeredLoadCollection _overallConnectionLoads = new EngineeredLoadCollection();
        /// <summary>
        /// A new construct counts as designed until a caller sets this to false.
        /// </summary>
        private bool _designed = true;
        private bool _overstressed;
        private float _fcp;
        private float _bearingCapacity;
        private float _fv;
        /// <summary>
        /// Starts at float.MaxValue, so a construct whose setback was never assigned compares above
        /// any real setback.
        /// </summary>
        private float _endVerticalSetback = float.MaxValue;
        /// <summary>
        /// Point2D is a value type, since it is also used as Point2D?, so this is the default point
        /// until assigned and GetElementDepth reads its X even then.
        /// </summary>
        private Point2D _connectionLocation;
        private float _supportedOffset;
        /// <summary>
        /// Zero or negative means no explicit depth; MaterialDepth then falls back to the element
        /// depth.
        /// </summary>
        private float _materialDepth;
        private ConstructElementCollection _elementCollection = new ConstructElementCollection();
        /// <summary>
        /// Not serialized, so after deserialization this field is null and Bearings returns null
        /// until it is assigned. Code that enumerates Bearings, other than the copy constructor,
        /// fails on such an instance.
        /// </summary>
        [NonSerialized] private List<ConstructBearing> _bearings = new List<ConstructBearing>();
        private FailureType _failureType;
        /// <summary>
        /// Although nullable, both connection points start as a default Point2D rather than null.
        /// </summary>
        private Point2D? _upperConnectionPoint = new Point2D();
        private Point2D? _lowerConnectionPoint = new Point2D();
        private ConnectedElementArrangement _connectedElementArrangement;
        private float _stressFactor = 0;
        /// <summary>
        /// Has no public setter; it is filled through MinimumSideNailingRequirements and searched
        /// by GetMinimumSideNailing.
        /// </summary>
        private List<MinimumSideNailingValue> _reactionResistance = new List<MinimumSideNailingValue>();

        #endregion

        #region Properties

        /// <summary>
        /// The copy constructor copies this identifier, so a copy has the same EntityId as its
        /// source.
        /// </summary>
        [XmlElement]
        public Guid EntityId
        {
            get => _entityId;
            set => _entityId = value;
        }

        [XmlElement]
        public Guid EntityTypeID
        {
            get => _entityTypeID;
            set => _entityTypeID = value;
        }

        [XmlElement]
        public string Label
        {
            get => _label;
            set => _label = value;
        }

        /// <summary>
        /// Carries no XmlElement attribute, unlike most properties; a null field is replaced by an
        /// empty Profile on read.
        /// </summary>
        public Profile ObjectProfile
        {
            get
            {
                if (_objectProfile == null)
                {
                    _objectProfile = new Profile();
                }

                return _objectProfile;
            }
            // Stores a new Profile constructed from the given value, not the given instance
            // itself.
            set => _objectProfile = new Profile(value);
        }

        [XmlElement]
        public float SteelGauge
        {
            get => _steelGauge;
            set => _steelGauge = value;
        }

        /// <summary>
        /// Derived, not stored: for example, 3 plies with a first element 1.5 thick give 4.5; with
        /// no elements it is 0.
        /// </summary>
        [XmlElement]
        public float TotalThickness => _plyQuantity * ElementThickness;

        /// <summary>
        /// For example, with no stored depth and a first element 9.5 deep at the connection X this
        /// returns 9.5; after setting 11.875 it returns 11.875 whatever the elements hold.
        /// </summary>
        [XmlElement]
        public float MaterialDepth
        {
            get
            {
                if (_materialDepth > 0)
                {
                    return _materialDepth;
                }

                // Only the null case of the collection is checked here; an empty collection is
                // left to GetElementDepthAtX.
                if (_elementCollection != null)
                {
                    return ElementDepth;
                }

                return 0;
            }
            set => _materialDepth = value;
        }

        [XmlElement]
        public float FloorDepth
        {
            get => _floorDepth;
            set => _floorDepth = value;
        }

        [XmlElement]
        public float Skew
        {
            get => _skew;
            set => _skew = value;
        }

        [XmlElement]
        public ConstructType ConstructType
        {
            get => _constructType;
            set => _constructType = value;
        }

        [XmlElement]
        public DataMaterialType MaterialType
        {
            get => _materialType;
            set => _materialType = value;
        }

        [XmlElement]
        public ApplicationType ApplicationType
        {
            get => _applicationType;
            set => _applicationType = value;
        }

        [XmlElement]
        public ConnectionFace ConnectionFace
        {
            get => _connectionFace;
            set => _connectionFace = value;
        }

        [XmlElement]
        public int PlyQuantity
        {
            get => _plyQuantity;
            set => _plyQuantity = value;
        }

        [XmlElement]
        public int TimberGroup
        {
            get => _timberGroup;
            set => _timberGroup = value;
        }

        [XmlElement]
        public string TimberGroupName
        {
            get => _timberGroupName;
            set => _timberGroupName = value;
        }

        [XmlElement]
        public bool PitchBreak
        {
            get => _pitchBreak;
            set => _pitchBreak = value;
        }

        [XmlElement]
        public float Deflection
        {
            get => _deflection;
            set => _deflection = value;
        }

        [XmlElement]
        public float FixingHeight
        {
            get => _fixingHeight;
            set => _fixingHeight = value;
        }

        [XmlElement]
        public float Span
        {
            get => _span;
            set => _span = value;
        }

        [XmlElement]
        public string MaterialReference
        {
            get => _materialReference;
            set => _materialReference = value;
        }

        [XmlElement]
        public bool Girder
        {
            get => _girder;
            set => _girder = value;
        }

        [XmlElement]
        public float BearingCapacity
        {
            get => _bearingCapacity;
            set => _bearingCapacity = value;
        }

        [XmlElement]
        public float Fcp
        {
            get => _fcp;
            set => _fcp = value;
        }

        [XmlElement]
        public float Fv
        {
            get => _fv;
            set => _fv = value;
        }

        [XmlElement]
        public Point2D ConnectionLocation
        {
            get => _connectionLocation;
            set => _connectionLocation = value;
        }

        [XmlElement]
        public Point2D? UpperConnectionPoint
        {
            get => _upperConnectionPoint;
            set => _upperConnectionPoint = value;
        }

        [XmlElement]
        public Point2D? LowerConnectionPoint
        {
            get => _lowerConnectionPoint;
            set => _lowerConnectionPoint = value;
        }

        [XmlEnumerableElement]
        public EngineeredLoadCollection ConnectionLoads
        {
            get
            {
                // Recreated empty when the field is null, so a construct whose loads were set to
                // null still yields a usable collection.
                if (_connectionLoads == null)
                {
                    _connectionLoads = new EngineeredLoadCollection();
                }

                return _connectionLoads;
            }

            set => _connectionLoads = value;
        }

        [XmlEnumerableElement]
        public EngineeredLoadCollection OverallConnectionLoads
        {
            get
            {
                // Same lazy recreation as ConnectionLoads; EngineeredConstructCollection's
                // empty-load check relies on this getter.
                if (_overallConnectionLoads == null)
                {
                    _overallConnectionLoads = new EngineeredLoadCollection();
                }

                return _overallConnectionLoads;
            }

            set => _overallConnectionLoads = value;
        }

        [XmlElement]
        public bool Designed
        {
            get => _designed;
            set => _designed = value;
        }

        [XmlElement]
        public bool Overstressed
        {
            get => _overstressed;
            set => _overstressed = value;
        }

        /// <summary>
        /// Derived from ApplicationType and has no setter, so it is true for every construct built
        /// by AsWall.
        /// </summary>
        [XmlElement]
        public bool IsWall => _applicationType == ApplicationType.Wall;

        [XmlElement]
        public bool IsBeam => _applicationType == ApplicationType.Beam;

        [XmlElement]
        public float WebStiffenerBearingLength
        {
            get => _webStiffenerBearingLength;
            set => _webStiffenerBearingLength = value;
        }

        [XmlElement]
        public float NoWebStiffenerBearingLength
        {
            get => _noWebStiffenerBearingLength;
            set => _noWebStiffenerBearingLength = value;
        }

        [XmlElement]
        public float EndVerticalSetback
        {
            get => _endVerticalSetback;
            set => _endVerticalSetback = value;
        }

        [XmlElement]
        public float SupportedOffset
        {
            get => _supportedOffset;
            set => _supportedOffset = value;
        }

        /// <summary>
        /// Read-only property that creates the collection on demand; the Element* properties below
        /// read the field directly instead.
        /// </summary>
        public ConstructElementCollection ElementCollection
        {
            get
            {
                if (_elementCollection == null)
                {
                    _elementCollection = new ConstructElementCollection();
                }

                return _elementCollection;
            }
        }

        public FailureType FailureType
        {
            get => _failureType;
            set => _failureType = value;
        }

        [XmlElement]
        public ConnectedElementArrangement ConnectedElementArrangement
        {
            get => _connectedElementArrangement;
            set => _connectedElementArrangement = value;
        }

        [XmlElement]
        public float StressFactor
        {
            get { return _stressFactor; }
            set { _stressFactor = value; }
        }

        /// <summary>
        /// Used by the copy constructor, which copies each bearing into a new ConstructBearing.
        /// </summary>
        internal List<ConstructBearing> Bearings
        {
            get { return _bearings; }
            set { _bearings = value; }
        }

        /// <summary>
        /// Callers add entries through this list; a null field is replaced by an empty list first.
        /// </summary>
        internal List<MinimumSideNailingValue> MinimumSideNailingRequirements
        {
            get
            {
                if (_reactionResistance == null)
                {
                    _reactionResistance = new List<MinimumSideNailingValue>();
                }

                return _reactionResistance;
            }
        }

        /// <summary>
        /// Convenience method for returning the first element's point ring.
        /// </summary>
        [XmlElement]
        public Ring ElementRing
        {
            get
            {
                // With no elements this returns null rather than throwing.
                if (!_elementCollection.Any)
                {
                    return null;
                }

                return _elementCollection.First.Ring;
            }
        }

        /// <summary>
        /// Convenience method for returning the first element's top edge.
        /// </summary>
        [XmlElement]
        public LineSeg3D TopEdge
        {
            get
            {
                if (!_elementCollection.Any)
                {
                    return null;
                }

                return _elementCollection.First.TopEdge;
            }
        }

        /// <summary>
        /// Convenience method for returning the first element's material.
        /// </summary>
        [XmlElement]
        public IMaterial ElementMaterial
        {
            get
            {
                if (!_elementCollection.Any)
                {
                    return null;
                }

                return _elementCollection.First.Material;
            }
        }

        /// <summary>
        /// Convenience method for returning the first element's slope.
        /// </summary>
        [XmlElement]
        public float Slope
        {
            // With no elements the slope reads as 0.
            get
            {
                if (!_elementCollection.Any)
                {
                    return 0;
                }

                return _elementCollection.First.Slope;
            }
        }

        /// <summary>
        /// Convenience method for returning the first element's thickness.
        /// </summary>
        [XmlElement]
        public float ElementThickness
        {
            get
            {
                if (!_elementCollection.Any)
                {
                    return 0;
                }

                return _elementCollection.First.Thickness;
            }
        }

        /// <summary>
        /// Convenience method for returning the first element's depth at the construct's connection X position.
        /// </summary>
        [XmlElement]
        public float ElementDepth => GetElementDepth();

        /// <summary>
        /// Convenience method for returning the first element's web thickness.
        /// </summary>
        [XmlElement]
        public float ElementWebThickness
        {
            get
            {
                if (!_elementCollection.Any)
                {
                    return 0;
                }

                return _elementCollection.First.WebThickness;
            }
        }

        /// <summary>
        /// Convenience method for returning the first element's web depth.
        /// </summary>
        [XmlElement]
        public float ElementWebDepth
        {
            get
            {
                if (!_elementCollection.Any)
                {
                    return 0;
                }

                return _elementCollection.First.WebDepth;
            }
        }

        /// <summary>
        /// Convenience method for returning the first element's flange width.
        /// </summary>
        [XmlElement]
        public float ElementFlangeWidth
        {
            get
            {
                if (!_elementCollection.Any)
                {
                    return 0;
                }

                return _elementCollection.First.FlangeWidth;
            }
        }

        /// <summary>
        /// Convenience method for returning the first element's flange depth.
        /// </summary>
        [XmlElement]
        public float ElementFlangeDepth
        {
            get
            {
                if (!_elementCollection.Any)
                {
                    return 0;
                }

                return _elementCollection.First.FlangeDepth;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the element collection empty, so the Element* properties return 0 or null until
        /// an element is added.
        /// </summary>
        public EngineeredConstruct()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public EngineeredConstruct(EngineeredConstruct constructCopy)
        {
            // A null source has nothing to copy, so it is rejected before any field is set.
            if (constructCopy == null)
            {
                throw new ArgumentNullException("constructCopy");
            }

            // Values are read through the public properties, so lazily created collections on the
            // source come back as empty instances instead of null.
            _label = constructCopy.Label;
            _constructType = constructCopy.ConstructType;
            _materialType = constructCopy.MaterialType;
            _applicationType = constructCopy.ApplicationType;
            _connectionFace = constructCopy.ConnectionFace;
            _objectProfile = new Profile(constructCopy.ObjectProfile);
            _floorDepth = constructCopy.FloorDepth;
            _skew = constructCopy.Skew;
            _steelGauge = constructCopy.SteelGauge;
            _pitchBreak = constructCopy.PitchBreak;
            _plyQuantity = constructCopy.PlyQuantity;
            _timberGroup = constructCopy.TimberGroup;
            _timberGroupName = constructCopy.TimberGroupName;
            _deflection = constructCopy.Deflection;
            _fixingHeight = constructCopy.FixingHeight;
            _span = constructCopy.Span;
            _girder = constructCopy.Girder;
            _connectionLoads.Clear();
            // CreateCopy builds a new collection, so load changes on the copy and the source stay
            // apart at the collection level.
            _connectionLoads = EngineeredLoadCollection.CreateCopy(constructCopy.ConnectionLoads);
            _overallConnectionLoads.Clear();
            _overallConnectionLoads = EngineeredLoadCollection.CreateCopy(constructCopy.OverallConnectionLoads);
            _designed = constructCopy.Designed;
            _overstressed = constructCopy.Overstressed;
            _fcp = constructCopy.Fcp;
            _fv = constructCopy.Fv;
            _bearingCapacity = constructCopy.BearingCapacity;
            _entityTypeID = constructCopy.EntityTypeID;
            _entityId = constructCopy.EntityId;
            _webStiffenerBearingLength = constructCopy.WebStiffenerBearingLength;
            _noWebStiffenerBearingLength = constructCopy.NoWebStiffenerBearingLength;
            _materialReference = constructCopy.MaterialReference;
            _endVerticalSetback = constructCopy.EndVerticalSetback;
            _connectionLocation = constructCopy.ConnectionLocation;
            _upperConnectionPoint = constructCopy.UpperConnectionPoint;
            _lowerConnectionPoint = constructCopy.LowerConnectionPoint;
            _supportedOffset = constructCopy.SupportedOffset;
            // This copies the stored depth, so a copy whose stored depth was 0 still follows its
            // own element depth.
            _materialDepth = constructCopy._materialDepth;
            _stressFactor = constructCopy.StressFactor;
            // Element Collection.
            _elementCollection.Copy(constructCopy.ElementCollection);
            _failureType = constructCopy.FailureType;
            _connectedElementArrangement = constructCopy.ConnectedElementArrangement;
            // The source's Bearings is null after deserialization, and then no bearings are copied.
            _bearings.Clear();

            // Each bearing is rebuilt with the ConstructBearing copy constructor, so the two
            // constructs do not share bearing instances.
            foreach (var bearing in constructCopy.Bearings ?? new List<ConstructBearing>())
            {
                _bearings.Add(new ConstructBearing(bearing));
            }

            // Reaction resistance values.
            _reactionResistance.Clear();
            // MinimumSideNailingValue is a reference type, since it is compared with null, so both
            // constructs hold the same value objects in separate lists.
            foreach (MinimumSideNailingValue value in constructCopy.MinimumSideNailingRequirements)
            {
                _reactionResistance.Add(value);
            }
        }

        /// <summary>
        /// Builds a wall member with one element; ring, profile and top edge must not be null and
        /// are checked in that order, while label may be null.
        /// </summary>
        public static EngineeredConstruct AsWall(DataMaterialType materialType, ConnectionFace connectionFace,
            float elementThickness, float elementDepth, float fixingHeight, LineSeg3D topEdge,
            Ring elementRing, Profile objectProfile, string label)
        {
            if (elementRing == null)
            {
                throw new ArgumentNullException("elementRing");
            }

            if (objectProfile == null)
            {
                throw new ArgumentNullException("objectProfile");
            }

            if (topEdge == null)
            {
                throw new ArgumentNullException("topEdge");
            }

            // Skew stays 90, Girder stays false, PlyQuantity stays 1 and TimberGroup stays -1,
            // because none of them is set here.
            EngineeredConstruct engineeredConstruct = new EngineeredConstruct
            {
                Label = label,
                ConstructType = ConstructType.WallMember,
                ApplicationType = ApplicationType.Wall,
                MaterialType = materialType,
                ConnectionFace = connectionFace,
                FixingHeight = fixingHeight,
                ObjectProfile = new Profile(objectProfile)
            };

            // The ring is copied, and the top edge is rebuilt from its 2D form into a new
            // LineSeg3D rather than stored as given.
            ConstructElement element = new ConstructElement
            {
                Ring = new Ring(elementRing),
                TopEdge = new LineSeg3D(topEdge.ToLineSeg2D()),
                Thickness = elementThickness,
                Depth = elementDepth
            };

            engineeredConstruct.ElementCollection.Add(element);
            return engineeredConstruct;
        }

        /// <summary>
        /// Forwards to the full overload with an empty TimberGroupName.
        /// </summary>
        public static EngineeredConstruct AsGirder(ConstructType constructType, DataMaterialType materialType,
            ApplicationType applicationType, ConnectionFace connectionFace, float elementThickness,
            float elementDepth, float span, float slope, float steelGauge, float floorDepth, int plyQuantity, bool pitchBreak,
            int timberGroup, string materialReference, LineSeg3D topEdge, Ring elementRing,
            Profile objectProfile, string label)
        {
            return AsGirder(constructType, materialType, applicationType, connectionFace, elementThickness,
                elementDepth, span, slope, steelGauge, floorDepth, plyQuantity, pitchBreak, timberGroup,
                string.Empty, materialReference, topEdge, elementRing, objectProfile, label);
        }

        /// <summary>
        /// Builds a girder with one sloped element; the same three null checks as AsWall run before
        /// anything is created.
        /// </summary>
        public static EngineeredConstruct AsGirder(ConstructType constructType, DataMaterialType materialType,
            ApplicationType applicationType, ConnectionFace connectionFace, float elementThickness,
            float elementDepth, float span, float slope, float steelGauge, float floorDepth, int plyQuantity, bool pitchBreak,
            int timberGroup, string timberGroupName, string materialReference, LineSeg3D topEdge, Ring elementRing,
            Profile objectProfile, string label)
        {
            if (elementRing == null)
            {
                throw new ArgumentNullException("elementRing");
            }

            if (objectProfile == null)
            {
                throw new ArgumentNullException("objectProfile");
            }

            if (topEdge == null)
            {
                throw new ArgumentNullException("topEdge");
            }

            // Girder is forced true; Skew and Deflection are not parameters here, so they keep
            // their defaults of 90 and 0.
            EngineeredConstruct engineeredConstruct = new EngineeredConstruct
            {
                Label = label,
                Girder = true,
                ConstructType = constructType,
                MaterialType = materialType,
                ApplicationType = applicationType,
                ConnectionFace = connectionFace,
                FloorDepth = floorDepth,
                Span = span,
                SteelGauge = steelGauge,
                PitchBreak = pitchBreak,
                PlyQuantity = plyQuantity,
                TimberGroup = timberGroup,
                TimberGroupName = timberGroupName,
                MaterialReference = materialReference,
                ObjectProfile = new Profile(objectProfile)
            };

            ConstructElement element = new ConstructElement
            {
                Ring = new Ring(elementRing),
                TopEdge = new LineSeg3D(topEdge.ToLineSeg2D()),
                Slope = slope,
                Thickness = elementThickness,
                Depth = elementDepth
            };

            engineeredConstruct.ElementCollection.Add(element);
            return engineeredConstruct;
        }


        /// <summary>
        /// Builds a non-girder construct with one sloped element, taking skew and deflection that
        /// the girder builder lacks.
        /// </summary>
        public static EngineeredConstruct AsTruss(ConstructType constructType, DataMaterialType materialType,
            ApplicationType applicationType, ConnectionFace connectionFace, float elementThickness, float elementDepth,
            float span, float slope, float skew, float deflection, float steelGauge, float floorDepth, int plyQuantity,
            int timberGroup, string materialReference, LineSeg3D topEdge, Ring elementRing, Profile objectProfile,
            string label)
        {
            if (elementRing == null)
            {
                throw new ArgumentNullException("elementRing");
            }

            if (objectProfile == null)
            {
                throw new ArgumentNullException("objectProfile");
            }

            if (topEdge == null)
            {
                throw new ArgumentNullException("topEdge");
            }

            // PitchBreak and TimberGroupName are not parameters here, so they stay false and
            // empty.
            EngineeredConstruct engineeredConstruct = new EngineeredConstruct
            {
                Label = label,
                Girder = false,
                ConstructType = constructType,
                MaterialType = materialType,
                ApplicationType = applicationType,
                ConnectionFace = connectionFace,
                FloorDepth = floorDepth,
                Span = span,
                Skew = skew,
                Deflection = deflection,
                SteelGauge = steelGauge,
                PlyQuantity = plyQuantity,
                TimberGroup = timberGroup,
                MaterialReference = materialReference,
                ObjectProfile = new Profile(objectProfile)
            };

            ConstructElement element = new ConstructElement
            {
                Ring = new Ring(elementRing),
                TopEdge = new LineSeg3D(topEdge.ToLineSeg2D()),
                Slope = slope,
                Thickness = elementThickness,
                Depth = elementDepth
            };

            engineeredConstruct.ElementCollection.Add(element);
            return engineeredConstruct;
        }
        #endregion

        #region Methods


        #region Public Methods

        /// <summary>
        /// Gets the Construct's Element depth at its X position.
        /// </summary>
        public float GetElementDepth(bool reduceDepth = false, IEnumerable<ElementType> invalidTypes = null)
        {
            // The collection resolves the depth at the connection X, with reduceDepth and
            // invalidTypes passed through; ElementDepth calls this with the defaults.
            return _elementCollection.GetElementDepthAtX(_connectionLocation.X, reduceDepth, invalidTypes);
        }

        /// <summary>
        /// Picks the requirement with the largest contact length not longer than seatLength and
        /// returns its capacity, or 0 when none qualifies.
        /// </summary>
        public float GetMinimumSideNailing(float seatLength)
        {
            float minimumSideNailingCapacity = 0f;

            MinimumSideNailingValue value = null;

            foreach (MinimumSideNailingValue reaction in MinimumSideNailingRequirements)
            {
                if (reaction.ContactLength <= seatLength)
                {
                    // The strict comparison keeps the first entry found when two share a contact
                    // length. For example, entries at 1.5, 3.0 and 4.5 with seatLength 3.5 select
                    // the 3.0 entry.
                    if (value == null || value.ContactLength < reaction.ContactLength)
                    {
                        value = reaction;
                    }
                }
            }

            if (value != null)
            {
                // Because the running value starts at 0, a negative capacity is returned as 0.
                minimumSideNailingCapacity = Math.Max(value.MinimumSideNailingCapacity, minimumSideNailingCapacity);
            }

            return minimumSideNailingCapacity;
        }

        /// <summary>
        /// Adjusts the construct's depth.
        /// This will not adjust the depth if there are more than one elements.
        /// </summary>
        /// <param name="depth">The new depth to set the construct to.</param>
        public void AdjustElementDepth(float depth)
        {
            // Adjust ElementDepth only if there is only one element in
            // the elementCollection (not group of elements like an I-Joist).
            if (_elementCollection.Count == 1)
            {
                // A depth within tolerance of the current one changes nothing, so UseAdjustedDepth
                // stays as it was.
                if (!Tolerance.IsNearEqual(depth, _elementCollection.First.Depth))
                {
                    // The cache is cleared before the element is flagged and its depth replaced.
                    _elementCollection.ClearCache();
                    _elementCollection.First.UseAdjustedDepth = true;
                    _elementCollection.First.Depth = depth;
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Returns a valid construct element.
        /// Adds an empty element first if the construct has no elements.
        /// </summary>
        public ConstructElement GetFirstConstructElement()
        {
            // Reading the first element here can change the construct, because an empty collection
            // gets a default element added and later reads of ElementThickness and the other
            // Element* values see it.
            if (!_elementCollection.Any)
            {
                _elementCollection.Add(new ConstructElement());
            }

            return _elementCollection.First;
        }

        #endregion
    }
}
