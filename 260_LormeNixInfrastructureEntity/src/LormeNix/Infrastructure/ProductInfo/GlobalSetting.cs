/*
 * Cacheable entity holding a named XML setting and the schema version of its data, with changes
 * applied through the inherited Set helper.
 */
using System;

using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.Entity
{
    public class GlobalSetting : CacheableEntity
    {
        #region Private Fields

        private string _name;
        private string _xml;
        private SchemaVersion _dataVersion = SchemaVersion.Empty;
        #endregion Private Fields

        #region Public Constructors

        public GlobalSetting()
        {
        }

        /// <summary>
        /// Internal constructor that hands a known id to the base entity.
        /// </summary>
        internal GlobalSetting(Guid id) : base(id)
        {
        }
        #endregion Public Constructors

        #region Public Properties

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                Set(ref _name, value);
            }
        }

        public string Xml
        {
            get
            {
                return _xml;
            }
            set
            {
                Set(ref _xml, value);
            }
        }

        public SchemaVersion DataVersion
        {
            get
            {
                return _dataVersion;
            }
            internal set
            {
                // Null is stored as SchemaVersion.Empty, so with the Empty initial value
                // DataVersion never reads as null.
                Set(ref _dataVersion, value ?? SchemaVersion.Empty);
            }
        }
        #endregion Public Properties
    }
}
