/*
 * Combinable skip options; None is 0, and the three flags OR together, for example to 0x07 for all
 * three.
 */
using System;

namespace Daldaren.Reflection
{
	[Flags]
	public enum ReflectionExecutorFlags
	{
		None = 0x0,
		SkipRecursionOnPredicateMatch = 0x01,
		SkipNonSerializedMembers = 0x02,
		SkipSystemTypes = 0x04
	}
}
