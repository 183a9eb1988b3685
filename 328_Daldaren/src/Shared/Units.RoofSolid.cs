namespace Daldaren.Shared
{
	public partial class Units
	{
		/// <summary>
		/// A length in internal units as the user reads it, with its unit label.
		/// </summary>
		public string InternalToDisplayString(float val)
		{
			return InternalToDisplayString(val, Type.Distance, true);
		}

		/// <summary>
		/// A value of the type in internal units as the user reads it, with its unit label (part
		/// 006's floor truss information).
		/// </summary>
		public string InternalToDisplayString(float val, Type type)
		{
			return InternalToDisplayString(val, type, true);
		}
	}
}
