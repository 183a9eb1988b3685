namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// Base class for report services registered with the OutputServiceBroker
    /// </summary>
    public abstract class ReportingServiceBase
    {
        private string _friendlyName;
        /// <summary>
        /// The construction of the base class registers this object as a service.
        /// </summary>
        /// <param name="friendlyName">Service name describes its functionality to the client. This is required</param>
        protected ReportingServiceBase(string friendlyName)
        {
            _friendlyName = friendlyName;
            // Registration happens inside the base constructor, before the derived constructor has
            // run, so the broker can hand out a half-built instance.
            OutputServiceBroker.RegisterService(this);
        }

        /// <summary>
        /// The service providers friendly name.
        /// </summary>
        public string FriendlyName
        {
            get { return _friendlyName; }
        }

        /// <summary>
        /// Allows service implementor to protect against any information abuse.  It is up to the reset service provider to programmatically secure state.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Allows service unregistration with the output provider.
        /// </summary>
        public void Unregister()
        {
            // The service is removed under its runtime type, which matches how it was registered.
            OutputServiceBroker.UnregisterService(this.GetType());
        }
    }
}
