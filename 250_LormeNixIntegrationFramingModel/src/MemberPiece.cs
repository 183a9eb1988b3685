/*
 * Models pieces of material in a component. MemberPiece pairs a material entity with a material
 * model derived from it and keeps the two in step: setting either one resets or replaces the
 * other. The model is built lazily from the entity on first read, and that read also supplies the
 * material product and key. EntityPiece extends it with lumber data such as length, plies,
 * notches, bevels and labels, and answers many interface members with fixed values. Its
 * constructor is internal, so code outside this assembly cannot call new EntityPiece();
 * ItemFactory.Create reaches the constructor by reflection.
 */
using System;
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Represents a piece of material in the structure of a Component.
    /// </summary>
    [Serializable()]
    public class MemberPiece : IMemberPiece
    {
        #region IMemberPiece

        /// <summary>
        /// The serialized material entity. _materialModel is derived from it, never stored
        /// alongside it.
        /// </summary>
        private LormeNix.MaterialManagement.BusinessInterfaces.IMaterial _material;

        /// <summary>
        /// Not serialized, so after deserialization it is null, and MaterialModel rebuilds it from
        /// _material on first access.
        /// </summary>
        [NonSerialized]
        private LormeNix.MaterialManagement.BusinessModel.IMaterialModel _materialModel;

        public System.Guid ID
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }
        
        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Material
        {
            get
            {
                return this._material;
            }
            set
            {
                this._material = value;
                // Clearing the cached model makes the next MaterialModel read convert the new
                // material. Without this, MaterialModel, MaterialProduct and MaterialKey would
                // keep describing the old material.
                this._materialModel = null;
            }
        }
        
        /// <summary>Gets the material product (the data handle)</summary>
        public LormeNix.Materials.ModelAccess.Interface.IMaterialProduct MaterialProduct
        {
            get
            {
                // Reading this goes through MaterialModel and so may trigger the lazy conversion.
                // It yields null when no model is available.
                return this.MaterialModel == null ? null : this.MaterialModel.Handle;
            }
        }

        /// <summary>Gets/sets the material model.</summary>
        public LormeNix.MaterialManagement.BusinessModel.IMaterialModel MaterialModel
        {
            get
            {
                // Converts only when nothing is cached, so repeated reads reuse one model until
                // Material or MaterialModel is set again.
                if (this._materialModel == null)
                    this._materialModel = LormeNix.MaterialManagement.BusinessModel.DataModel.ToModel(this._material);
                return this._materialModel;
            }
            set
            {
                this._materialModel = value;
                // Setting the model also replaces the entity with the model's Entity, or with null
                // for a null model, so Material reads back the entity behind the new model.
                this._material = this._materialModel == null ? null : this._materialModel.Entity;
            }
        }

        public LormeNix.Materials.Common.MaterialKey MaterialKey
        {
            get
            {
                // Like MaterialProduct, this goes through MaterialModel and so may build the model
                // first.
                return (this.MaterialModel == null ? null : this.MaterialModel.MaterialKey);
            }
        }

        private Polygon2D _planPolygon;
        public Polygon2D PlanPolygon
        {
            get { return this._planPolygon; }
            set
            {
                this._planPolygon = value;
            }
        }

        /// <summary>
        /// Separate from PlanPolygon: setting one does not touch the other.
        /// </summary>
        public Polygon2D Polygon { get; set; }

        private float _polygonZLocation;

        public float PolygonZLocation
        {
            get { return this._polygonZLocation; }
            set { this._polygonZLocation = value; }
        }

        public LormeNix.EntityTypes.EntityTypeMember EntityMemberType
        {
            get;
            set;
        }

        #endregion
    }

    /// <summary>
    /// Represents a piece of material in the structure of a Component.
    /// </summary>
    [Serializable()]
    public class EntityPiece : MemberPiece, IEntityPiece, IMember, IWoodWallMemberPiece
    {
        #region IEntityPiece

        private LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList _considerList;

        private Polygon2D _localPlanPolygon;

        private bool _isManuallyAddedWoodWallMember;

        /// <summary>
        /// Unlike _thinningCutList, this starts null, as do the Notches and Bevels auto-properties,
        /// so callers must check before enumerating them.
        /// </summary>
        private IEnumerable<INotch> _unmergedNotches;

        private FrameLocation _framelocation;

        private bool _isSquareCutMember;

        /// <summary>
        /// The three label fields start as empty strings rather than null, so reading a label
        /// before it is assigned gives an empty string.
        /// </summary>
        private string _consolidatedMemberLabel = "";

        private string _externalLabel = "";

        /// <summary>
        /// Starts as an empty list, so ThinningCutList is never null unless a caller sets it to
        /// null.
        /// </summary>
        private IEnumerable<IThinningCut> _thinningCutList = new List<IThinningCut>();

        private string _internalLabel = "";

        /// <summary>
        /// Internal, so only code in this assembly constructs pieces directly. ItemFactory does so
        /// through Activator with nonPublic set.
        /// </summary>
        internal EntityPiece()
        {
        }

        public string ConsolidatedMemberLabel
        {
            get { return this._consolidatedMemberLabel; }
            set { this._consolidatedMemberLabel = value; }
        }

        public bool IsManuallyAddedWoodWallMember
        {
            get { return this._isManuallyAddedWoodWallMember; }
            set { this._isManuallyAddedWoodWallMember = value; }
        }

        public IEnumerable<INotch> UnmergedNotches
        {
            get { return this._unmergedNotches; }
            set { this._unmergedNotches = value; }
        }

        public float Length
        {
            get;
            set;
        }

        public int Plies
        {
            get;
            set;
        }

        public IEnumerable<IBevel> Bevels
        {
            get;
            set;
        }

        public IEnumerable<IThinningCut> ThinningCutList
        {
            get { return this._thinningCutList; }
            set { this._thinningCutList = value; }
        }

        public LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList
        {
            get { return this._considerList; }
            set { this._considerList = value; }
        }

        public string ExternalLabel
        {
            get { return this._externalLabel; }
            set { this._externalLabel = value; }
        }

        public bool IsOnFlat
        {
            get;
            set;
        }

        public bool IsStructural
        {
            get;
            set;
        }

        public int Layer
        {
            get;
            set;
        }

        public IEnumerable<INotch> Notches
        {
            get;
            set;
        }

        public int PointsOnEnd0
        {
            get;
            set;
        }

        public Polygon2D LocalPlanPolygon
        {
            get { return this._localPlanPolygon; }
            set { this._localPlanPolygon = value; }
        }

        public LormeNix.FabricatedItems.MemberType MemberType
        {
            get;
            set;
        }

        /// <summary>
        /// Several members below return fixed values and have no setter: no infinite end, no web
        /// optimization, Stud as the default entity type, a solid centre line and part number 0.
        /// Fixity, original material and all cut and M lines return null, so callers that enumerate
        /// those lines must check for null first.
        /// </summary>
        public bool HasInfiniteEnd
        {
            get { return false; }
        }

        public bool HasLongEdgeBevel
        {
            get;
            set;
        }

        public string InternalLabel
        {
            get { return this._internalLabel; }
            set { this._internalLabel = value; }
        }

        public bool IsSquareCutMember
        {
            get { return this._isSquareCutMember; }
            set { this._isSquareCutMember = value; }
        }

        public LormeNix.FabricatedItems.WebOptimized IsWebOptimized
        {
            get { return LormeNix.FabricatedItems.WebOptimized.None; }
        }

        public LormeNix.MaterialManagement.BusinessEntities.Fixity MaterialFixity
        {
            get { return null; }
        }

        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial OriginalMaterial
        {
            get { return null; }
        }

        public LormeNix.EntityTypes.EntityTypeMember DefaultEntityTypeMember
        {
            get { return LormeNix.EntityTypes.EntityTypeMember.Stud; }
        }

        public bool IsApplyOffsetTimesSize
        {
            get { return false; }
        }

        public LormeNix.FabricatedItems.LineType LineType
        {
            get { return LormeNix.FabricatedItems.LineType.Solid; }
        }

        public LormeNix.FabricatedItems.LineLocn LineLocation
        {
            get { return LormeNix.FabricatedItems.LineLocn.Center; }
        }

        public IEnumerable<IMLine> EndCutLines
        {
            get { return null; }
        }

        public IEnumerable<IMLine> StartCutLines
        {
            get { return null; }
        }

        public IEnumerable<IMLine> EndCuts
        {
            get { return null; }
        }

        public IEnumerable<IMLine> MLine
        {
            get { return null; }
        }

        public int PartNumber
        {
            get { return 0; }
        }

        public FrameLocation FrameLocationType
        {
            get { return this._framelocation; }
            set { this._framelocation = value; }
        }

        #endregion
    }

}
