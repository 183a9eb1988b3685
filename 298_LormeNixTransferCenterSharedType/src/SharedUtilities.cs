/*
 * Folds one value into a running hash: times 33, then XOR its hash; null adds zero.
 */
namespace LormeNix.TransferCenter.SharedTypes
{
	public static class SharedUtilities
	{
		public static void BuildHashCodePart(this ref int hashCode, object part)
		{
			hashCode = (((hashCode << 5) + hashCode) ^ (part == null ? 0 : part.GetHashCode()));
		}
	}
}
