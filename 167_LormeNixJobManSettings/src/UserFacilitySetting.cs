/*
 * Pairs a facility Guid with its persisted properties. Both are set once by the constructor, and
 * no setter replaces them.
 */
using System;
using LormeNix.DisplayProperties;

namespace LormeNix.JobManSettings
{
    [Serializable]
    public class UserFacilitySetting
    {
        #region ------ constructors  ---------
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="properties"></param>
        public UserFacilitySetting(Guid id, IPersistedProperties properties)
        {
            _id = id;
            // The reference is kept as given, so the properties object itself can still change.
            _properties = properties;
        }
        #endregion ------ constructors ---------

        public Guid Id
        {
            get { return _id; }
        }

        public IPersistedProperties Properties
        {
            get { return _properties; }
        }

        private Guid _id;
        private IPersistedProperties _properties;
    }
}
