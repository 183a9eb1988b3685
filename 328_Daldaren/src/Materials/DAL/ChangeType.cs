/*
 * Names four change kinds with explicit values 0 to 3, so reordering the members keeps each value.
 */
namespace Daldaren.Materials.DAL
{
	internal enum ChangeType
	{
		Remove = 0,
		Insert = 1,
		Set = 2,
		Clear = 3
	}
}
