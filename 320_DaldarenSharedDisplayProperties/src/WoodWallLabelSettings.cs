/*
 * Adds one flag, whether to draw a framing direction arrow, to the base wall label settings, and
 * carries it through copying and equality.
 */
using LormeNix.DisplayProperties;

using Daldaren.Interfaces;

using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class WoodWallLabelSettings : WallLabelSettings, IPersist, ISerializable
    {
        private bool doFramingDirectionArrow;

        public bool DoFramingDirectionArrow
        {
            get { return doFramingDirectionArrow; }
            set
            {
                doFramingDirectionArrow = value;
            }
        }


        public WoodWallLabelSettings()
        {
        }

        public WoodWallLabelSettings(WoodWallLabelSettings source)
            : base(source)
        {
            // With a null source the flag stays at its default of false.
            if (source != null)
            {
                this.DoFramingDirectionArrow = source.DoFramingDirectionArrow;
            }
        }

        public override bool Equals(Object o)
        {
            var settings = o as WoodWallLabelSettings;

            // The "as" cast lets derived types match too, and equality needs both the base state
            // and the flag to match.
            if (settings != null && base.Equals(o) && this.DoFramingDirectionArrow == settings.DoFramingDirectionArrow)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            // Hashing only base state keeps equal objects on equal hashes, because equality
            // already requires equal base state.
            return base.GetHashCode();
        }

        public override bool HasDesignTag
        {
            get { return true; }
        }


        protected WoodWallLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
