/*
 * Holds the nullable basic attributes of a wall type: a wall flag, construction, location and
 * support enums, and part-of flags. All setters store values unchecked, so enum values and flag
 * combinations are not validated here. The constructor chooses whether the fields start null or
 * take filled-in defaults. Like TrussTypeBasicData, it implements IEntityTypeBasicData, so
 * connections can refer to wall types through the shared interface.
 */
namespace LormeNix.EntityTypes
{
    internal class WallTypeBasicData : IWallTypeBasicData, IEntityTypeBasicData
    {
        private bool? _isWall;
        /// <summary>
        /// The three enum fields are nullable, so a wall type can leave its construction, location
        /// or support kind unset.
        /// </summary>
        private WallConstructionType? _construction;
        private WallLocationType? _location;
        private WallSupportType? _supportType;
        private bool? _isPartOfRoof;
        private bool? _isPartOfFloor;
        private bool? _isAttic;
        private bool? _isPartOfWall;

        public bool? IsWall
        {
            get => this._isWall;
            set => this._isWall = value;
        }

        public WallConstructionType? Construction
        {
            get => this._construction;
            set => this._construction = value;
        }

        public WallLocationType? Location
        {
            get => this._location;
            set => this._location = value;
        }

        public WallSupportType? SupportType
        {
            get => this._supportType;
            set => this._supportType = value;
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

        public WallTypeBasicData(bool initializeNullableFields)
        {
            // With false, returns early and every field keeps its null default.
            if (!initializeNullableFields)
                return;
            this._isWall = new bool?(false);
            // The construction, location and support enums each start at their NotAWall member
            // when defaults are requested.
            this._construction = new WallConstructionType?(WallConstructionType.NotAWall);
            this._location = new WallLocationType?(WallLocationType.NotAWall);
            this._supportType = new WallSupportType?(WallSupportType.NotAWall);
            this._isPartOfRoof = new bool?(false);
            this._isPartOfFloor = new bool?(false);
            this._isPartOfWall = new bool?(false);
        }
    }
}
