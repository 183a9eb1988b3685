/*
 * Identifies one changed model item by three ids (item, application category and entity type), its
 * fabricated type, and the names of its parent package and release group. Public setters make
 * instances mutable. A token can be built empty, from the four identifying values, from all six
 * values, or copied from another token.
 */
using System;
using LormeNix.Integration.FramingModel.TrussType;

namespace LormeNix.Integration.FramingModel.Implementation
{
    [Serializable]
    public class ModelItemChangeToken : IModelItemChangeToken
    {
        private Guid _itemID;
        private Guid _appCatID;
        private Guid _entityTypeID;
        private FabricatedType _fabricatedType;
        private string _parentPackageName;
        private string _parentReleaseGroupName;

        #region IModelItemChangeToken Members

        /// <summary>
        /// ItemID is the value that RemoveLevelChanges and RemoveNonLevelChanges match on when
        /// deleting tokens.
        /// </summary>
        public Guid ItemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }

        public Guid ApplicationCategoryID
        {
            get { return _appCatID; }
            set { _appCatID = value; }
        }

        public Guid EntityTypeID
        {
            get { return _entityTypeID; }
            set { _entityTypeID = value; }
        }

        public FabricatedType FabricatedType
        {
            get { return _fabricatedType; }
            set { _fabricatedType = value; }
        }

        public string ParentPackageName
        {
            get { return _parentPackageName; }
            set { _parentPackageName = value; }
        }

        public string ParentReleaseGroupName
        {
            get { return _parentReleaseGroupName; }
            set { _parentReleaseGroupName = value; }
        }
        #endregion

        /// <summary>
        /// Basic constructor
        /// </summary>
        public ModelItemChangeToken()
        {
            // The default token uses Guid.Empty for all three ids, FabricatedType.Unknown for the
            // type, and empty strings rather than null for both names.
            _itemID = Guid.Empty;
            _appCatID = Guid.Empty;
            _entityTypeID = Guid.Empty;
            _fabricatedType = FabricatedType.Unknown;
            _parentPackageName = string.Empty;
            _parentReleaseGroupName = string.Empty;
        }

        /// <summary>
        /// Initialize a client MaterialModelItem with the given values.
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="appCatID"></param>
        /// <param name="entityTypeID"></param>
        /// <param name="fabType"></param>
        public ModelItemChangeToken(Guid itemID, Guid appCatID, Guid entityTypeID, FabricatedType fabType)
            : this(itemID, appCatID, entityTypeID, fabType, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Initialize a client MaterialModelItem with the given values.
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="appCatID"></param>
        /// <param name="entityTypeID"></param>
        /// <param name="fabType"></param>
        /// <param name="packageName"></param>
        /// <param name="releaseGroupName"></param>
        public ModelItemChangeToken(Guid itemID, Guid appCatID, Guid entityTypeID, FabricatedType fabType, string packageName, string releaseGroupName)
        {
            // Stores the package and release group names as given, so a null argument stays null.
            // Only the shorter constructors supply string.Empty.
            _itemID = itemID;
            _appCatID = appCatID;
            _entityTypeID = entityTypeID;
            _fabricatedType = fabType;
            _parentPackageName = packageName;
            _parentReleaseGroupName = releaseGroupName;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src"></param>
        public ModelItemChangeToken(ModelItemChangeToken src)
        {
            // Copies through the public properties into new fields. Guids and enum values are
            // copied by value and strings are immutable, so later setter calls on either token do
            // not affect the other. A null src throws a NullReferenceException.
            _itemID = src.ItemID;
            _appCatID = src.ApplicationCategoryID;
            _entityTypeID = src.EntityTypeID;
            _fabricatedType = src.FabricatedType;
            _parentPackageName = src.ParentPackageName;
            _parentReleaseGroupName = src.ParentReleaseGroupName;
        }
    }
}
