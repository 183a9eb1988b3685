/*
 * Keeps one shared instance of this business-controller factory: the private constructor blocks
 * others, and Instance returns it.
 */
using LormeNix.Foundation.Utilities.Factory;

namespace LormeNix.Infrastructure.BC
{
    public sealed class BCFactory : CompositeFactory<IBusinessController>
    {
        private static readonly BCFactory _instance = new BCFactory();
        private BCFactory()
        {
        }

        public static BCFactory Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}
