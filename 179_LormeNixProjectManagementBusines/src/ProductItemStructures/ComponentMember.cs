/*
 * Describes one piece of a component: its labels, piece type, geometry, outline polygon, quantity
 * and material. Many read-only properties read plate or member geometry via an as-cast and fall
 * back to 0, false or null when the geometry is of the other kind. The material is tracked as an
 * object, a key and two ids; the setters keep these in step, and the key is rebuilt lazily from
 * the ids because it is not serialized. Copies go through CopyContentsTo with notifications muted,
 * and change detection compares labels, geometry, polygon, piece type and material key.
 */
using System;
using LormeNix.Defaults;
using LormeNix.EntityTypes;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Pieces;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public class ComponentMember : BaseEntity, IComponentMember, IPolygonMember
    {
        #region Fields

        private ComponentPieceGeometry _geometry;
        private string _internalLabel;
        private string _externalLabel;
        private ComponentPieceType? _componentPieceType;
        private int _numPointsOnFirstEnd;
        /// <summary>
        /// This default instance means the parameterless constructor leaves Polygon non-null.
        /// </summary>
        private Polygon2D _polygon = new Polygon2D();
        private PosiStyle _posiStyle;
        private float _quantity;
        private long _componentDbId;

        /// <summary>
        /// The key is not serialized; the two ids below are kept so the MaterialKey getter can
        /// rebuild it.
        /// </summary>
        [NonSerialized]
        private MaterialKey _materialKey;
        private Guid? _materialId;
        private Guid? _matCatId;
        [Associate("_materialId")]
        private IMaterialProduct _material;

        /// <summary>
        /// While this is true, OnPropertyChanged swallows notifications; CopyContentsTo sets it and
        /// then clears it.
        /// </summary>
        [NonSerialized]
        private bool _ignoreChangeNotifications;

        #endregion

        #region Constructors

        public ComponentMember()
        {
        }
        public ComponentMember(Guid id, string externalLabel, long? componentdbId, ComponentPieceType componentPieceType,
            PosiStyle posiStyle, Polygon2D polygon, int numPointsOnFirstEnd) : base(id, null)
        {
            _externalLabel = externalLabel;
            _posiStyle = posiStyle;

            // A null component database id is stored as 0.
            _componentDbId = componentdbId.GetValueOrDefault();
            _componentPieceType = componentPieceType;
            _polygon = polygon;
            _numPointsOnFirstEnd = numPointsOnFirstEnd;
        }
        public ComponentMember(Guid id, long databaseId, long? componentdbId, string externalLabel,
            string internalLabel, ComponentPieceType componentPieceType, PosiStyle posiStyle, float quantity,
            MaterialKey materialKey, SqlBinary timestamp) : base(id, databaseId)
        {
            _externalLabel = externalLabel;
            _internalLabel = internalLabel;
            _componentDbId = componentdbId.GetValueOrDefault();
            _componentPieceType = componentPieceType;
            _materialKey = materialKey;
            // A null materialKey leaves both ids null.
            _materialId = _materialKey?.EntityID;
            _matCatId = _materialKey?.MaterialCategoryKey;

            //Members properties
            _quantity = quantity;
            _posiStyle = posiStyle;

            TimeStamp = timestamp;
        }
        /// <summary>
        /// The base receives the source's ids, and a Deep copy with change notifications ignored
        /// then fills the rest of this instance.
        /// </summary>
        protected ComponentMember(ComponentMember toCopy) : base(toCopy._id, toCopy._databaseId)
        {
            var context = new CopyToEntityContext(EntityCacheFactory.Instance.GetCache(GetType()),
                CopyMethod.Deep, CopyIgnoreFields.ChangeNotifications);
            toCopy.CopyContentsTo(context, this);
        }

        #endregion

        #region Propterties
        public Guid? MaterialId => _materialId;

        public MaterialKey MaterialKey
        {
            get
            {
                // Whenever a material id is stored, the category id must be present too, because
                // .Value is read without a check.
                if(_materialKey == null && _materialId != null)
                {
                    _materialKey = new MaterialKey(_matCatId.Value, _materialId.Value); 
                }
                return _materialKey;
            }
            set
            {
                // An unchanged key returns early without raising a notification.
                if(value == _materialKey)
                {
                    return;
                }

                _materialKey = value;
                _materialId = _materialKey?.EntityID;
                _matCatId = _materialKey?.MaterialCategoryKey;

                OnPropertyChanged();
            }
        }

        public IMaterialProduct Material
        {
            get { return _material; }
            set
            {
                if (!ReferenceEquals(value, _material))
                {
                    _material = value;
                    // The key and ids are taken from the new material's Key, so assigning null
                    // clears all three.
                    _materialKey = _material?.Key;
                    _materialId = _materialKey?.EntityID;
                    _matCatId = _materialKey?.MaterialCategoryKey;

                    OnPropertyChanged();
                    OnPropertyChanged(nameof(MaterialId));
                }
            }
        }

        public float Quantity
        {
            get => _quantity;
            set => Set(ref _quantity, value);
        }

        /// <summary>
        /// This is null when no geometry is set.
        /// </summary>
        public byte? PlyCount => _geometry == null ? default(byte?) : _geometry.PlyCount;

        public long ComponentDbId 
        {
            get => _componentDbId;
            set => Set(ref _componentDbId, value);
        }

        public ComponentPieceGeometry Geometry
        {
            get => _geometry;
            set => Set(ref _geometry, value);
        }

        /// <summary>
        /// These as-casts yield null for the other geometry kind, which the derived properties
        /// below turn into their defaults.
        /// </summary>
        public ComponentPiecePlateGeometry PlateGeometry => _geometry as ComponentPiecePlateGeometry;
        public ComponentPieceMemberGeometry MemberGeometry => _geometry as ComponentPieceMemberGeometry;

        public ComponentPieceType? ComponentPieceType 
        { 
            get => _componentPieceType;
            set => _componentPieceType = value;
        }
        public double AngleDim => PlateGeometry?.Angle ?? 0.0;
        public string Acronym => PlateGeometry?.Acronym;
        /// <summary>
        /// For example, member geometry or no geometry gives 0 here.
        /// </summary>
        public int OrientationFg => (int)(PlateGeometry?.Orientation).GetValueOrDefault();
        public double PieceWidth => MemberGeometry?.PieceWidth ?? 0.0;
        public float OverallLength => MemberGeometry?.OverallLength ?? 0.0f;
        public double CenterLineLength => MemberGeometry?.CenterLineLength ?? 0.0;
        public EntityTypeMember MemberType => (MemberGeometry?.MemberType).GetValueOrDefault();
        public bool StructuralFlag => MemberGeometry?.Structural ?? false;
        /// <summary>
        /// The turbo flags are exposed as 1 or 0 instead of bool.
        /// </summary>
        public int TurboLeftFlag => (MemberGeometry?.TurboLeft ?? false) ? 1 : 0;
        public int TurboRightFlag => (MemberGeometry?.TurboRight ?? false) ? 1 : 0;
        public PosiStyle PosiStyle
        {
            get
            {
                return _posiStyle;
            }
            set
            {
                _posiStyle = value;
            }
        }
        /// <summary>
        /// Exactly three styles count as posi struts: FAR_POSI, FULL_POSI and NEAR_POSI.
        /// </summary>
        public bool IsPosiStrut => (PosiStyle == PosiStyle.FAR_POSI || PosiStyle == PosiStyle.FULL_POSI || PosiStyle == PosiStyle.NEAR_POSI);
        public bool IsMembers => ComponentPieceType.HasValue ? ComponentPieceType.Value == ProductItemStructures.ComponentPieceType.Members : false;

        public bool IsMiscellaneous => ComponentPieceType.HasValue ? ComponentPieceType.Value == ProductItemStructures.ComponentPieceType.Miscellaneous : false;

        public bool IsPlates => ComponentPieceType.HasValue ? ComponentPieceType.Value == ProductItemStructures.ComponentPieceType.Plates : false;

        public bool IsSheathing => ComponentPieceType.HasValue ? ComponentPieceType.Value == ProductItemStructures.ComponentPieceType.Sheathing : false;

        public string InternalLabel
        {
            get => _internalLabel;
            set => Set(ref _internalLabel, value);
        }

        public string ExternalLabel
        {
            get { return _externalLabel; }
            set { Set(ref _externalLabel, value); }
        }

        /// <summary>
        /// The result is the vertex count minus two, floored at zero. For example, 5 vertices give
        /// 3 cuts; 1 vertex, or no member geometry, gives 0.
        /// </summary>
        public int NumberOfCuts => Math.Max((MemberGeometry?.VerticesTotalQty).GetValueOrDefault() - 2, 0);

        public Polygon2D Polygon
        {
            get { return _polygon; }
            set { Set(ref _polygon, value); }
        }

        public int NumPointsOnFirstEnd
        {
            get { return _numPointsOnFirstEnd; }
            set { _numPointsOnFirstEnd = value; }
        }
        public bool IsManualMember => MemberGeometry?.IsManualMember ?? false;
        #endregion

        #region Methods
        public override object Clone()
        {
            return new ComponentMember(this);
        }
        /// <summary>
        /// Geometry, Polygon and Material are shared by reference, not cloned. Ids are copied after
        /// MaterialKey so they match the source even when its key was never built. The Material
        /// setter runs last and, when it sees a different reference, recomputes key and ids from
        /// the material's Key.
        /// </summary>
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            var copy = (ComponentMember)target;
            copy._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);
            copy.Id = _id;
            copy.DatabaseId = _databaseId;
            copy.HasChildChanged = HasChildChanged;
            copy.TimeStamp = TimeStamp;
            copy.Geometry = Geometry;
            copy.InternalLabel = InternalLabel;
            copy.ExternalLabel = ExternalLabel;
            copy.ComponentPieceType = ComponentPieceType;
            copy.Polygon = Polygon;
            copy.NumPointsOnFirstEnd = NumPointsOnFirstEnd;
            copy.PosiStyle = PosiStyle;
            copy.Quantity = Quantity;
            copy.ComponentDbId = ComponentDbId;
            // Reading the field rather than the property avoids triggering the source's lazy key
            // rebuild.
            copy.MaterialKey = _materialKey;
            copy._materialId = _materialId;
            copy._matCatId = _matCatId;
            copy.Material = Material;
            copy._ignoreChangeNotifications = false;
            return true;
        }
        /// <summary>
        /// This is the single gate that mutes every notification raised by Set and the setters
        /// while copying.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (!_ignoreChangeNotifications)
            {
                base.OnPropertyChanged(propertyName);
            }
        }
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // First let the base class check the modifications
            if (base.CheckIfHasChanges(context, target).GetValueOrDefault())
            {
                return true;
            }

            if (target is ComponentMember other)
            {
                // Id, DesignStatus and Name are ignored!
                // We assume if they are changed they don't affect the project.
                return _id != target.Id || InternalLabel != other.InternalLabel || ExternalLabel != other.ExternalLabel ||
                       !Equals(Geometry, other.Geometry) || !Polygon2DUtils.AreSame(Polygon, other.Polygon) ||
                       ComponentPieceType != other.ComponentPieceType || MaterialKey != other.MaterialKey;
            }
            else
            {
                // If target is not a of the same type return true because the object has clearly been changed
                // (it could not find it in the collection because it's of a different type)
                return true;
            }
        }
        /// <summary>
        /// A member has no child entities, so the result is always an empty list.
        /// </summary>
        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            return new LinkedCollection<ChangedEntity>();
        }
        /// <summary>
        /// Only the component database id is reset on the copy; the base is not called.
        /// </summary>
        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            var target = (ComponentMember)copy;
            target.ComponentDbId = 0;
        }
        /// <summary>
        /// This is used with a changed piece. Unlike CheckIfHasChanges, it compares quantity with
        /// exact float equality and ignores the id and piece type.
        /// </summary>
        internal bool IsSimilar(ComponentMember modifiedPiece)
        {
            return Quantity == modifiedPiece.Quantity && MaterialKey == modifiedPiece.MaterialKey &&
                ExternalLabel == modifiedPiece.ExternalLabel && InternalLabel == modifiedPiece.InternalLabel &&
                Equals(Geometry, modifiedPiece.Geometry) && Polygon2DUtils.AreSame(_polygon, modifiedPiece.Polygon);
        }
        #endregion
    }
}
