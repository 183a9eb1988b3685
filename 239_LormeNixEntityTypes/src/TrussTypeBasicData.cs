/*
 * Holds the nullable yes/no attributes of a truss type together with a reference to its class
 * data. Each flag has three states, and null stays until a value is assigned or the constructor
 * fills it. Setters store values without checks, so any combination of flags is accepted. The
 * class implements the shared IEntityTypeBasicData interface, as WallTypeBasicData does, so an
 * EntityConnection's ConnectedEntity can refer to either kind.
 */
namespace LormeNix.EntityTypes
{
    internal class TrussTypeBasicData : ITrussTypeBasicData, IEntityTypeBasicData
    {
        private bool? _isDetailOnly;
        private bool? _isSupportEntity;
        /// <summary>
        /// The constructor never assigns this reference, so TrussClass returns null until its
        /// setter runs.
        /// </summary>
        private ITrussTypeClassData _trussTypeClassData;
        private bool? _supportsRoofMaterial;
        private bool? _supportsCeilingMaterial;
        private bool? _supportsFloorMaterial;
        private bool? _isStructuralComponent;
        private bool? _isPartOfRoof;
        private bool? _isPartOfFloor;
        private bool? _isAttic;
        private bool? _isPartOfWall;

        public bool? IsDetailOnly
        {
            get => this._isDetailOnly;
            set => this._isDetailOnly = value;
        }

        public bool? IsSupportEntity
        {
            get => this._isSupportEntity;
            set => this._isSupportEntity = value;
        }

        /// <summary>
        /// Stores the given ITrussTypeClassData as is; no copy is made here and null is accepted.
        /// </summary>
        public ITrussTypeClassData TrussClass
        {
            get => this._trussTypeClassData;
            set => this._trussTypeClassData = value;
        }

        public bool? SupportsRoofMaterial
        {
            get => this._supportsRoofMaterial;
            set => this._supportsRoofMaterial = value;
        }

        public bool? SupportsCeilingMaterial
        {
            get => this._supportsCeilingMaterial;
            set => this._supportsCeilingMaterial = value;
        }

        public bool? SupportsFloorMaterial
        {
            get => this._supportsFloorMaterial;
            set => this._supportsFloorMaterial = value;
        }

        public bool? IsStructuralComponent
        {
            get => this._isStructuralComponent;
            set => this._isStructuralComponent = value;
        }

        public bool? IsPartOfRoof
        {
            get => this._isPartOfRoof;
            set => this._isPartOfRoof = value;
        }

        public bool? IsPartOfFloor
        {
            get => this._isPartOfFloor;
            set => this._isPartOfFloor = value;
        }

        public bool? IsAttic
        {
            get => this._isAttic;
            set => this._isAttic = value;
        }

        public bool? IsPartOfWall
        {
            get => this._isPartOfWall;
            set => this._isPartOfWall = value;
        }

        public TrussTypeBasicData(bool initializeNullableFields)
        {
            // With false, it returns at once and every flag stays null, the default for bool?.
            if (!initializeNullableFields)
                return;
            // Each flag assigned from here on starts as an explicit false instead of null.
            this._isDetailOnly = new bool?(false);
            this._isSupportEntity = new bool?(false);
            this._supportsRoofMaterial = new bool?(false);
            this._supportsCeilingMaterial = new bool?(false);
            this._supportsFloorMaterial = new bool?(false);
            this._isStructuralComponent = new bool?(false);
            this._isPartOfRoof = new bool?(false);
            this._isPartOfFloor = new bool?(false);
            this._isPartOfWall = new bool?(false);
        }
    }
}
