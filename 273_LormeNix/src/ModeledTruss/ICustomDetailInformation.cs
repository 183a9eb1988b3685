/*
 * Saved information for a custom detail: its condition, two copy methods, and equality checks, one
 * of which can ignore variable values.
 */
using System;

namespace LormeNix.ModeledTruss
{
	public interface ICustomDetailInformation : IEquatable<ICustomDetailInformation>
	{
		CustomDetailCondition DetailCondition { get; }

		ICustomDetailInformation CreateCopy();

		ICustomDetailInformation DeepCopy();

		bool IsEquivalent(ICustomDetailInformation infoToCheck);

		bool IsEquivalentIgnoringVariableValues(ICustomDetailInformation infoToCheck, bool ignoringVariableValues);
	}
}
