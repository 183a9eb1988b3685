/*
 * Provides the one shared composite DAC factory and raises DACCreated after each creation that
 * returns a non-null result.
 */
using LormeNix.Foundation.Utilities.Factory;

namespace LormeNix.Infrastructure.DAC
{
    public class DACFactory : CompositeFactory<IDataAccessController>
    {
        public event DACCreatedEventHandler DACCreated;

        protected override void OnCreateComplete(
            IFactory<IDataAccessController> factory, string name, object createResult)
        {
            // Copying the event into a local keeps a handler that unsubscribes between the check
            // and the call from causing a null invocation.
            var e = this.DACCreated;
            if (createResult == null || e == null) { return; }
            e(this, new DACCreatedEventArgs { NewDACInstance = createResult });
        }

        private static readonly DACFactory _instance = new DACFactory();

        /// <summary>
        /// The private constructor leaves Instance as the only way to get a factory.
        /// </summary>
        private DACFactory()
        { }

        public static DACFactory Instance
        {
            get { return _instance; }
        }
    }
}
