using System.Collections;
using System.Collections.Generic;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Describes the interface for a collection to which properties can be added.
	/// </summary>
	/// <remarks>
	/// This type specializes the IList interface by requiring the members of the
	/// specified collection be serializable.
	/// </remarks>
	public interface IPropertiesBase : IList
	{
		/// <summary>
		/// Adds all the items in the incoming collection to this collection.
		/// </summary>
		/// <remarks>
		/// This type is the 1.1 compatible version of the 2.0 method version.
		/// It is used to eliminate a compile dependency on the .NET 2.0 SDK
		/// within the control.
		/// </remarks>
		void AddRange(ICollection c);

		/// <summary>
		/// Sorts the items in the collection.
		/// </summary>
		/// <remarks>
		/// This method is the 1.1 method version.
		/// </remarks>
		void Sort();

		/// <summary>
		/// Sorts the items in the collection according to the method specified.
		/// </summary>
		/// <remarks>
		/// This method is the 1.1 method version.
		/// </remarks>
		/// <param name="c"></param>
		void Sort(IComparer c);
	}
}
