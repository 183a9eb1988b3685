/*
 * Copies state from another T; GridProperty clones its rows instead when CopyFrom returns false.
 */
namespace LormeNix.TransferCenter.SharedTypes
{
	public interface ICopyFrom<T>
	{
		#region Public Methods

		bool CopyFrom(T copy);

		#endregion
	}
}
