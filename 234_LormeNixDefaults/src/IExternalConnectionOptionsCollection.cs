using System;

namespace LormeNix.Defaults
{

	/// <summary>
	/// A collection of external connection options.
	/// </summary>
	public interface IExternalConnectionOptionsCollection: ICloneable
	{
		/// <summary>
		/// Get or sets the item at the provided index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		IExternalConnectionOptions this[int index]{ get; set;}
		/// <summary>
		/// Get or sets the item at the provides connecton type.
		/// </summary>
		/// <param name="connectionType"></param>
		/// <returns></returns>
		IExternalConnectionOptions this[ExternalConnectionType connectionType]{get;set;}
	}
}
