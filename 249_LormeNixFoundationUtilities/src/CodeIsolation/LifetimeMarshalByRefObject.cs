#region Usings

using System;
using System.Runtime.Remoting.Lifetime;

#endregion

namespace LormeNix.Foundation.Utilities.CodeIsolation
{
	/// <summary>
	/// A wrapper for an object that was created in an isolated app domain.
	/// This ensures that the isolated appdomain is properly released when there is no longer an active sponsor registered and the initial lease has expired.
	/// </summary>
	public abstract class LifetimeMarshalByRefObject : MarshalByRefObject, ISponsor, ILifetimeSponsor
	{
		#region Fields

		private bool _isRegistered;

		#endregion

		#region Methods

		/// <inheritdoc/>
		public sealed override object InitializeLifetimeService()
		{
			// Sealed so derived types cannot replace the default lease, which the sponsor logic
			// here depends on.
			return base.InitializeLifetimeService();
		}

		/// <inheritdoc/>
		public TimeSpan Renewal(ILease lease)
		{
			// Returning zero once unregistered stops renewals, so the lease can expire and the
			// proxy can be collected.
			if (!_isRegistered)
				return TimeSpan.Zero;
			return lease.RenewOnCallTime;
		}

		void ILifetimeSponsor.Register()
		{
			// Registers only once; a lease is absent when the object is not accessed through
			// remoting, and the flag then stays false.
			if (!_isRegistered)
			{
				ILease lease = GetLifetimeService() as ILease;
				if (lease != null)
				{
					lease.Register(this);
					_isRegistered = true;
				}
			}
		}

		void ILifetimeSponsor.Unregister()
		{
			if (_isRegistered)
			{
				// The flag is cleared before the lease is released, so a Renewal call arriving in
				// between already returns zero.
				_isRegistered = false;
				ILease lease = GetLifetimeService() as ILease;
				if (lease != null)
				{
					lease.Unregister(this);
				}
				OnUnregistering();
			}
		}

		/// <summary>
		/// Called when the object is unregistering from its lifetime lease.
		/// </summary>
		protected virtual void OnUnregistering()
		{
		}

		#endregion
	}
}
