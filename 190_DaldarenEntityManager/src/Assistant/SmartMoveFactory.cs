/*
 * Hands out a new SmartMoveManager bound to the given job portal, exposed as ISmartMoveManager.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager.Assistant
{
    public class SmartMoveFactory
    {
        public static ISmartMoveManager NewInstance(IJobPortalEx jobPortal)
        {
            return new SmartMoveManager(jobPortal);
        }

    }
}
