/*
 * Single shared composite factory of business controllers. NonEntityBCMapper builds its name
 * lookup on this instance, and the private constructor keeps it the only one.
 */
using LormeNix.Foundation.Utilities.Factory;

namespace LormeNix.Infrastructure.BC
{
    public sealed class NonEntityBCCompositeFactory : CompositeFactory<IBusinessController>
    {
        private static readonly NonEntityBCCompositeFactory _instance = new NonEntityBCCompositeFactory();

        private NonEntityBCCompositeFactory()
        {
        }

        public static NonEntityBCCompositeFactory Instance
        {
            get { return _instance; }
        }
    }
}
