/*
 * Extends the non-generic ICollection with a paired BeginInit and EndInit call.
 */
using System.Collections;

namespace Daldaren.Materials.DAL
{
	internal interface IStatedCollection: ICollection
	{
		void BeginInit();
		void EndInit();
	}
}
