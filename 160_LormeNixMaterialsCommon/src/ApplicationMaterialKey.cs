using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Common
{
    /// <summary>
    /// Provides a means to link entities to materials in software
    /// </summary>
    public sealed class ApplicationMaterialKey : IComparable<ApplicationMaterialKey>
    {
        #region constructor

        /// <summary>
        /// New initialization
        /// </summary>
        /// <param name="appCatKey">the application category key</param>
        /// <param name="materialKey">the material key</param>
        private ApplicationMaterialKey(Guid appCatKey, MaterialKey materialKey)
        {
            _appCatKey = appCatKey;
            _materialKey = materialKey;
            // Each new instance gets a fresh EntityID, so EntityID differs between instances even
            // when their category and material match. Only the Empty instance keeps Guid.Empty,
            // which is what IsEmpty tests.
            _entityId = Guid.NewGuid();
            // Ids count up from 1 in creation order, with 0 kept for Empty. The counter is static
            // and increments without a lock, so Create is not meant for concurrent callers.
            _id = ++_lastId;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Application category key identifier
        /// </summary>
        public Guid ApplicationCategoryKey { get { return _appCatKey; } }

        /// <summary>
        /// Material key identifier
        /// </summary>
        public MaterialKey MaterialKey { get { return _materialKey; } }

        /// <summary>
        /// Entity (peculiar) identifier
        /// </summary>
        public Guid EntityID { get { return _entityId; } }

        /// <summary>
        /// Id... creation order thumbprint
        /// </summary>
        public int Id { get { return _id; } }

        /// <summary>
        /// Is this valid
        /// </summary>
        public bool IsValid { get { return (_appCatKey != Guid.Empty && _materialKey.IsValid); } }

        /// <summary>
        /// Is this empty?
        /// </summary>
        public bool IsEmpty { get { return (_entityId == Guid.Empty); } }

        #endregion

        #region private 

        private readonly Guid _appCatKey;
        private readonly MaterialKey _materialKey;
        private readonly Guid _entityId;
        private readonly int _id;

        #endregion

        #region IComparable implementation

        /// <summary>
        /// Implement IComarable(T)
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(ApplicationMaterialKey other)
        {
            // The sign of the difference gives creation order: ids 3 and 7 give -4, so the key
            // with id 3 sorts first. A null other throws.
            return (_id - other._id);
        }

        #endregion

        #region empty

        private ApplicationMaterialKey()
        {
            _appCatKey = Guid.Empty;
            _materialKey = MaterialKey.Empty;
            _entityId = Guid.Empty;
            _id = 0;
        }

        /// <summary>
        /// Empty singleton
        /// </summary>
        public static ApplicationMaterialKey Empty { get { return _empty; } }

        /// <summary>
        /// Built with the private parameterless constructor, so it never takes an id from _lastId.
        /// </summary>
        private static readonly ApplicationMaterialKey _empty = new ApplicationMaterialKey();

        #endregion

        #region factory

        private static int _lastId = 0;

        /// <summary>
        /// The cache is keyed first by application category and then by material key. Entries are
        /// never removed, so every distinct pair stays alive for the process lifetime.
        /// </summary>
        private static Dictionary<Guid, Dictionary<MaterialKey, ApplicationMaterialKey>> _cache =
            new Dictionary<Guid, Dictionary<MaterialKey, ApplicationMaterialKey>>();

        /// <summary>
        /// Factory
        /// </summary>
        /// <param name="materialKey">the material key</param>
        /// <param name="appCatKey">the application category key</param>
        /// <returns>a new or cached entity material key</returns>
        public static ApplicationMaterialKey Create(MaterialKey materialKey, Guid appCatKey)
        {
            // Empty is returned only when both parts are empty. If only one part is empty, a
            // normal cached key is created, and IsValid then reports false.
            if (appCatKey == Guid.Empty && materialKey.IsEmpty)
                return _empty;

            Dictionary<MaterialKey, ApplicationMaterialKey> keyTree = null;
            if (!_cache.TryGetValue(appCatKey, out keyTree))
            {
                keyTree = new Dictionary<MaterialKey, ApplicationMaterialKey>();
                _cache.Add(appCatKey, keyTree);
            }

            ApplicationMaterialKey value = null;
            // A pair that is already cached returns its first instance, so equal inputs give the
            // same object with the same Id and EntityID.
            if (!keyTree.TryGetValue(materialKey, out value))
            {
                value = new ApplicationMaterialKey(appCatKey, materialKey);
                keyTree.Add(materialKey, value);
            }

            return value;
        }

        #endregion
    }
}
