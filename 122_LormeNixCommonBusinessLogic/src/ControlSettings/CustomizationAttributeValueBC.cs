using LormeNix.Common.BusinessEntities.ControlSettings;
using LormeNix.Infrastructure.BC;

namespace LormeNix.Common.BusinessLogic.ControlSettings
{
    /// <summary>
    /// This the business logic layer class that manages CustomizationAttributeValue entities.
    /// <seealso cref="LormeNix.Common.BusinessEntities.ControlSettings.CustomizationAttributeValue" />.
    /// </summary>
    public class CustomizationAttributeValueBC : ChildEntityBC<CustomizationAttributeValue>
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomizationAttributeValueBC()
        { }

        #endregion Constructor
    }
}
