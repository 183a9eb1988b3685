using LormenixV2;
using LormeNix.Configuration.DataAccessLayer;
using LormeNix.Configuration.DataAccessLayer.DBO;
using LormeNix.Main;
using LormeNix.UserInfo.BusinessEntities;

namespace LormeNix.Defaults.Utilities
{
    public class BasicsUtils
    {
        /// <summary>
        /// Gets Lower User level between the two
        /// </summary>
        /// <returns>the 'lower' level.</returns>
        /// <remarks>
        /// int16 value of UserLevel enum is lower than the other
        /// will return this one.
        /// </remarks>
        public static UserLevel GetLowerUserLevel(UserLevel level1, UserLevel level2)
        {
            // Compares the underlying enum values; on equal levels level1 is returned.
            if (level1 <= level2)
            {
                return level1;
            }
            else
            {
                return level2;
            }
        }

        /// <summary>
        /// Gets Higher User level between the two
        /// </summary>
        /// <returns>the 'Higer' level.</returns>
        /// <remarks>
        /// int16 value of UserLevel enum is higher than the other
        /// will return this one.
        /// </remarks>
        public static UserLevel GetHigherUserLevel(UserLevel level1, UserLevel level2)
        {
            // With equal values level2 is returned, the same value either way.
            if (level1 <= level2)
            {
                return level2;
            }
            else
            {
                return level1;
            }
        }
    }
}
