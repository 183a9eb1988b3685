using LormeNix.DisplayProperties;
using LormeNix.TrussDesignEngine.DisplayPropertiesProviders;

namespace LormeNix.ModeledTruss.TrussDesignEngineDisplayProperties
{
    /// <summary>
    /// Base class for display properties identified by a <see cref="DisplayPropertiesIdentifier"/>.
    /// </summary>
    public abstract class TrussDesignEngineDisplayProperties : DisplayPropertiesBase
    {
        /// <summary>
        /// Gets the display properties identifier
        /// </summary>
        public abstract DisplayPropertiesIdentifier DisplayPropertiesIdentifier { get; }
    }
}
