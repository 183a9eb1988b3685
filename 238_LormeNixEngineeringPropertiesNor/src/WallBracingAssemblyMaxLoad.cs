/*
 * Holds the maximum load for a wall bracing assembly together with the wall height and
 * installation angle it applies to, as three float values. Setters write through the base class's
 * Set helper by reference, and a static EqualityBuilder registers all three fields for the base
 * class's equality.
 */
using System;
using System.Xml.Serialization;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using Newtonsoft.Json;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary> North American wall bracing assembly maximum load
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class WallBracingAssemblyMaxLoad : DesignValuesBase<WallBracingAssemblyMaxLoad>, IWallBracingAssemblyMaxLoad
    {
        public WallBracingAssemblyMaxLoad() : base(true) { }

        #region Public Methods
        public float WallHeight
        {
            get => _wallHeight;
            set => Set(ref _wallHeight, value);
        }

        public float MaximumLoad
        {
            get => _maxLoad;
            set => Set(ref _maxLoad, value);
        }

        public float InstallationAngle
        {
            get => _installationAngle;
            set => Set(ref _installationAngle, value);
        }
        #endregion

        #region Overrides 

        /// <summary>
        /// Kept out of JSON and XML output since it returns the shared static builder.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<WallBracingAssemblyMaxLoad> EqualityBuilder => _equalityBuilder;
        #endregion

        #region Private Members
        /// <summary>
        /// A field added later must also get a With call here to be registered for equality.
        /// </summary>
        private static readonly EqualityBuilder<WallBracingAssemblyMaxLoad> _equalityBuilder = new EqualityBuilder<WallBracingAssemblyMaxLoad>()
            .With(wp => wp._wallHeight)
            .With(wp => wp._maxLoad)
            .With(wp => wp._installationAngle);

        private float _wallHeight;
        private float _maxLoad;
        private float _installationAngle;
        #endregion
    }
}
