/*
 * Owns an object with the AppDomain holding it and ties their lifetimes: construction registers a
 * lifetime-sponsor value, and disposal or finalization releases the value, then unloads the
 * domain.
 */
using System;

namespace LormeNix.TransferCenter.SharedTypes
{
	public sealed class AppDomainObject<T> : IDisposable where T : class
	{
		private AppDomain _domain;
		private T _value;

		public AppDomainObject(T value, AppDomain domain = null)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			_value = value;
			_domain = domain;

			if (_value is ILifetimeSponsor)
			{
				(_value as ILifetimeSponsor).Register();
			}
		}

		~AppDomainObject()
		{
			OnDispose(false);
		}

		public AppDomain AppDomain
		{
			get { return _domain; }
		}

		public T Value
		{
			get { return _value; }
		}

		public void Dispose()
		{
			OnDispose(true);
			GC.SuppressFinalize(this);
		}

		private void OnDispose(bool isDisposing)
		{
			if (_value != null)
			{
				// The value's own Dispose runs only on explicit disposal; the finalizer path skips
				// it but still unregisters a sponsor.
				if (isDisposing && _value is IDisposable)
				{
					(_value as IDisposable).Dispose();
				}

				if (_value is ILifetimeSponsor)
				{
					(_value as ILifetimeSponsor).Unregister();
				}

				_value = null;
			}

			if (_domain != null)
			{
				try
				{
					if (isDisposing)
					{
						AppDomain.Unload(_domain);
					}
					else
					{
						// From the finalizer the domain is unloaded asynchronously through a
						// delegate instead of blocking; unload exceptions are swallowed either
						// way.
						var d = new Action<AppDomain>(AppDomain.Unload);
						d.BeginInvoke(_domain, d.EndInvoke, null);
					}
				}
				catch
				{
				}

				_domain = null;
			}
		}
	}
}
