using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using Resources = LormeNix.Common.Resources;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.DataAccess.SystemConfiguration;

namespace LormeNix.Common.BusinessLogic.SystemConfiguration
{
    /// <summary>
    /// This is the business class that contains all the business rule for the entity, Versions.
    /// </summary>
    public class DataVersionsBC : RootEntityBC<DataVersion>
    {
        /// <summary>
        /// Checks whether the personnel details should be displayed.
        /// </summary>
        /// <returns>return true if the personnel details should be displayed.</returns>
        public bool DisplayPersonnelDetails()
        {
            // The decision comes entirely from the data-versions DAC; this class adds no rule of
            // its own.
            return ((DataVersionsDAC)DAC).DisplayPersonnelDetails();
        }
    }
}
