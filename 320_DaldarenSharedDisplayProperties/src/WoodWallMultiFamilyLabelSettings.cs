/*
 * A multi-family variant of the wood wall label settings. Only the parameterless constructor
 * applies default values; the copy and serialization constructors take their state from the source
 * instead.
 */
using LormeNix.DisplayProperties;

using Daldaren.Interfaces;

using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class WoodWallMultiFamilyLabelSettings : WoodWallLabelSettings, IPersist, ISerializable
    {

        public WoodWallMultiFamilyLabelSettings()
        {
            InitializeDefaultValues();
        }

        public WoodWallMultiFamilyLabelSettings(WoodWallMultiFamilyLabelSettings settings)
            : base(settings)
        {
        }

        /// <summary>
        /// Adds no defaults of its own and only runs the base initialization.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }


        private WoodWallMultiFamilyLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
