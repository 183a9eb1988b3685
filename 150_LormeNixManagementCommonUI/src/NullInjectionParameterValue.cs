using Unity.Injection;

namespace LormeNix.Management.Common.UI
{
	/// <summary>
	/// A null given to a constructor parameter of type <typeparamref name="T"/> through a Unity
	/// parameter override: a bare null carries no type, so the override names the type here.
	/// </summary>
	public class NullInjectionParameterValue<T> : InjectionParameter
	{
		public NullInjectionParameterValue()
			: base(typeof(T), null)
		{
		}
	}
}
