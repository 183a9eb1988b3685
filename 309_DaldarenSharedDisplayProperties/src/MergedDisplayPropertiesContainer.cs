using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The properties of several selected entities shown as one grid: each entity's properties are
    /// a child (parts 020 and 332 look into it for the child they change).
    /// </summary>
    [Serializable]
    public class MergedDisplayPropertiesContainer : CompositeDisplayProperties, IMergedPropertiesDisplay
    {
        public MergedDisplayPropertiesContainer()
        {
        }

        public MergedDisplayPropertiesContainer(MergedDisplayPropertiesContainer source)
            : base(source)
        {
        }

        /// <summary>
        /// The properties of each entity merged (the container's children), in order.
        /// </summary>
        public IDisplayProperties[] MergedProperties => (CompositeProperties ?? Enumerable.Empty<IDisplayProperties>()).ToArray();
    }
}
