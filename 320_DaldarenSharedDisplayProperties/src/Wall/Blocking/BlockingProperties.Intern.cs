using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Shared.DisplayProperties.Wall.Blocking
{
    public sealed partial class SeamBlockingProperties
    {
        private static readonly List<SeamBlockingProperties> Interned = new List<SeamBlockingProperties>();

        /// <summary>The shared instance of the settings equal to these (same material, height and ply choice): the first of them interned.</summary>
        public static SeamBlockingProperties Intern(SeamBlockingProperties properties)
        {
            if (properties == null)
                return null;
            lock (Interned)
            {
                foreach (SeamBlockingProperties shared in Interned)
                {
                    if (Equals(shared.BlockingMaterialSelector, properties.BlockingMaterialSelector)
                        && shared.Height == properties.Height && shared.SelectedPlyIsZero == properties.SelectedPlyIsZero)
                        return shared;
                }
                Interned.Add(properties);
                return properties;
            }
        }
    }

    public sealed partial class AutomaticBlockingProperties
    {
        private static readonly List<AutomaticBlockingProperties> Interned = new List<AutomaticBlockingProperties>();

        /// <summary>
        /// The shared instance of the settings equal to these (same placement, offset, spacing,
        /// row settings and extra rows): the first of them interned.
        /// </summary>
        public static AutomaticBlockingProperties Intern(AutomaticBlockingProperties properties)
        {
            if (properties == null)
                return null;
            lock (Interned)
            {
                foreach (AutomaticBlockingProperties shared in Interned)
                {
                    if (shared.AutomaticRowPlacement == properties.AutomaticRowPlacement
                        && shared.InitialOffset == properties.InitialOffset
                        && shared.RowSpacing == properties.RowSpacing
                        && Equals(shared.RowProps, properties.RowProps)
                        && shared.ExtraRowProps.SequenceEqual(properties.ExtraRowProps))
                        return shared;
                }
                Interned.Add(properties);
                return properties;
            }
        }
    }
}
