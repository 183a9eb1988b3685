#region Usings

using System;

#endregion

namespace LormeNix.Foundation.Utilities.CodeIsolation
{
	/// <summary>
	/// A wrapper for an object that was created in an isolated app domain.
	/// This ensures that the isolated appdomain is properly released when there are no longer available references to the wrapped object.
	/// </summary>
	/// <typeparam name="T">The type of the wrapped object.</typeparam>
	public sealed class CodeIsolationObject<T> : IDisposable
		where T : class
	{
		#region Fields

		private AppDomain _domain;
		private T _value;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CodeIsolationObject{T}"/> class.
		/// </summary>
		/// <param name="value">The value of type T.</param>
		/// <param name="domain">The isolated app domain.</param>
		public CodeIsolationObject(T value, AppDomain domain = null)
		{
			_value = value ?? throw new ArgumentNullException("value");
			_domain = domain;
			// A sponsored object keeps its remoting lease alive for as long as this wrapper holds
			// it.
			ILifetimeSponsor sponsor = _value as ILifetimeSponsor;
			if (sponsor != null)
			{
				sponsor.Register();
			}
		}

		~CodeIsolationObject()
		{
			OnDispose(false);
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets the isolated appdomain that was used to create the object.
		/// </summary>
		public AppDomain AppDomain
		{
			get
			{
				return _domain;
			}
		}

		/// <summary>
		/// Gets the object.
		/// </summary>
		public T Value
		{
			get
			{
				return _value;
			}
		}

		#endregion

		#region methods
		/// <inheritdoc/>
		public void Dispose()
		{
			OnDispose(true);
			GC.SuppressFinalize(this);
		}

		private void OnDispose(bool isDisposing)
		{
			if (_value != null)
			{
				// Other managed objects must not be touched from the finalizer, so the value is
				// disposed only on an explicit Dispose.
				if (isDisposing)
				{
					IDisposable disposable = _value as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
				ILifetimeSponsor sponsor = _value as ILifetimeSponsor;
				if (sponsor != null)
				{
					sponsor.Unregister();
				}
				_value = default(T);
			}

			if (_domain != null)
			{
				try
				{
					// Unloading blocks, so from the finalizer thread it is started asynchronously
					// instead of being run inline.
					if (isDisposing)
					{
						AppDomain.Unload(_domain);
					}
					else
					{
						Action<AppDomain> asyncUnload = AppDomain.Unload;
						asyncUnload.BeginInvoke(_domain, asyncUnload.EndInvoke, null);
					}
				}
				catch
				{
				}
				_domain = null;
			}
		}
		#endregion
	}
}
