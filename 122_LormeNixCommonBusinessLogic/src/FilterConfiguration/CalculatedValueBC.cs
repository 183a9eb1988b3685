using LormeNix.Infrastructure.BC;
using LormeNix.Common.BusinessEntities.FilterConfiguration;


namespace LormeNix.Common.BusinessLogic.FilterConfiguration
{
    /// <summary>
    /// This the business logic layer class that manages CalculatedValue entities.
    /// <seealso cref="LormeNix.Common.BusinessEntities.FilterConfiguration.CalculatedValue" />.
    /// </summary>
    public class CalculatedValueBC: ChildEntityBC<CalculatedValue>
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CalculatedValueBC()
        {
        }

        #endregion Constructor

    }
}
