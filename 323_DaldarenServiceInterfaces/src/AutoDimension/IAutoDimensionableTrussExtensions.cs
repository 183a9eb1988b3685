using Daldaren.Entity;
using Daldaren.ServiceInterfaces.AutoDimension;
using System.Linq;

namespace Daldaren.ServiceInterfaces.AutoDimension
{
    /// <summary>
    /// Contains helper methods for retrieving potentially null sub-entities from IAutoDimensionableTruss interface.
    /// </summary>
    public static class IAutoDimensionableTrussExtensions
    {
        /// <summary>
        /// Retrieves dimension settings of the entity.
        /// </summary>
        /// <param name="autoDimensionable">The auto dimensionable entity.</param>
        /// <param name="dimensionSettings">The dimension settings of the entity.</param>
        public static void GetDimensionSettingsOfEntity(this IAutoDimensionable autoDimensionable, out TrussDimensionSettingsEntity dimensionSettings)
        {
            // The result is null when the entity holds no TrussDimensionSettingsEntity. When it
            // holds several, only the first in enumeration order is returned.
            dimensionSettings = autoDimensionable.Entities.OfType<TrussDimensionSettingsEntity>().FirstOrDefault();
        }
    }
}
