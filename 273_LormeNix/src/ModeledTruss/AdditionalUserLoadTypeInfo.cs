using System;
using LormeNix.Loading;
using LormeNix.TrussDesignEngine.DisplayPropertiesProviders;

namespace LormeNix.ModeledTruss
{
    /// <summary>
    /// This can be implemented by any object that needs to work with IModeledTrussFrame load calculation functions (RecalculateGravityLoads, ResolveCaseLoadEffectsOnMembers) and the associated
    /// result retrieval methods.  It is essentially a container for a concentrated or distributed load.
    /// </summary>
    [Serializable]
    public abstract class AdditionalUserLoadTypeInfo : IAdditionalLoadType
    {
        /// <summary>
        /// Returns LoadCaseComponent.Additional for any class that implements this interface.
        /// </summary>
        public LoadCaseComponent LoadType
        {
            // Fixed for every subclass, so additional user loads can never report any other load
            // case component.
            get { return LoadCaseComponent.Additional; }
        }

        /// <summary>
        /// Gets the load distribution type (Concentrated or distributed)
        /// </summary>
        public abstract LoadDistributionType LoadDistributionType { get; }

        /// <summary>
        /// Gets the load value (concentrated) or end value (distributed)
        /// </summary>
        public abstract float LoadValue { get; }

        /// <summary>
        /// Gets the starting load value (for distributed loads)
        /// </summary>
        public abstract float StartingLoadValue { get; }

        /// <summary>
        /// Gets the ending load value (for distributed loads)
        /// </summary>
        public abstract float EndingLoadValue { get; }

        /// <summary>
        /// Creates and returns a negated clone copy of this object
        /// </summary>
        /// <returns>
        /// A negated clone copy of this object
        /// </returns>
        public abstract IAdditionalLoadType NegateAndClone();

        /// <summary>
        /// Creates and returns a clone copy of this object
        /// </summary>
        /// <returns>
        /// A clone copy of this object
        /// </returns>
        public abstract IAdditionalLoadType Clone();
    }
}
