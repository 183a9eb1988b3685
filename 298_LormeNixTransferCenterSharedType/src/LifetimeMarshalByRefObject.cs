using System;
using System.Runtime;
using System.Runtime.Remoting.Lifetime;
using System.Security.Permissions;

namespace LormeNix.TransferCenter.SharedTypes
{
	/// <summary>
	/// Base class for objects that participate in a lifetime lease.
	/// </summary>
	public abstract class LifetimeMarshalByRefObject : MarshalByRefObject, ISponsor, ILifetimeSponsor
	{
        /// <summary>
        /// Tracks whether this object is registered as a sponsor of its own lease. This keeps
        /// Register and Unregister from acting twice.
        /// </summary>
        private bool _isRegistered = false;

		/// <summary>
		/// Obtains the default lifetime service object for this instance.
		/// </summary>
		/// <returns>The lifetime service object provided by the base class.</returns>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.Infrastructure)]
		public sealed override object InitializeLifetimeService()
		{
			// Sealed so a subclass cannot replace the lease policy that Renewal and Register
			// depend on.
			return base.InitializeLifetimeService();
		}

        /// <summary>
        /// Renews the specified lease.
        /// </summary>
        /// <param name="lease">The lease.</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.Infrastructure)]
        public TimeSpan Renewal(ILease lease)
		{
            // An unregistered sponsor returns zero, so it adds no time to the lease and the object
            // can expire.
            if (!_isRegistered)
            {
                return TimeSpan.Zero;
            }

			return lease.RenewOnCallTime;
		}


        /// <summary>
        /// Registers this instance as a lifetime sponsor.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.Infrastructure)]
        void ILifetimeSponsor.Register()
        {
            if (!_isRegistered)
            {
                // GetLifetimeService returns null or a non-lease object when the instance is not
                // remoted; in that case nothing is registered.
                ILease lease = GetLifetimeService() as ILease;
                if (lease != null)
                {
                    lease.Register(this);
                    // Set only after a real lease has accepted the sponsor, so Unregister later
                    // runs only when there is something to undo.
                    _isRegistered = true;
                }
            }
        }


        /// <summary>
        /// Unregisters this instance as a lifetime sponsor.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.Infrastructure)]
        void ILifetimeSponsor.Unregister()
        {
            if (_isRegistered)
            {
                // Cleared first, so a repeat call or a Renewal during unregistering sees the
                // object as unregistered.
                _isRegistered = false;
                ILease lease = GetLifetimeService() as ILease;
                if (lease != null)
                {
                    lease.Unregister(this);
                }
                // The hook runs only when this call actually unregistered the sponsor.
                OnUnregistering();
            }
        }

        /// <summary>
        /// Called when the object is being unregistered from remoting.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.Infrastructure)]
        protected virtual void OnUnregistering()
        {}
	}
}
