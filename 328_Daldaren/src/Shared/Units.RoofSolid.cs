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
	}
}
