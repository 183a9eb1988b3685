using System;

using LormeNix.Analogs;
using LormeNix.Defaults;

namespace LormeNix.Analogs.Analysis
{
	/// <summary>
  /// Represents a collection of <see cref="AlmedexEngrMember"/> objects in an engineering structure analysis
	/// </summary>
  [Serializable]
  public sealed class EngrMemberCollection<TEngrJoint, TEngrAction, TMbrLoads, TMbrFailFlags, TGeomProp, TMatlProp, TScab> : ExtendedList<AlmedexEngrMember<TEngrJoint, TEngrAction, TMbrLoads, TMbrFailFlags, TScab>>
    where TEngrJoint : IAlmedexEngrJoint
    where TEngrAction : AlmedexEngrAction
    where TMbrLoads : AlmedexMbrLoads
    where TMbrFailFlags : IMbrFailFlags
    where TScab : AlmedexScab
	{
		/// <summary>
		/// Add a new <see cref="AlmedexEngrMember"/> object to the collection.
		/// </summary>
    /// <param name="engrMbr"><see cref="AlmedexEngrMember"/> to be added.</param>
    public void Add(AlmedexEngrMember<TEngrJoint, TEngrAction, TMbrLoads, TMbrFailFlags, TScab> engrMbr)
		{
			// Both Add and AddToBase just forward to the base list; neither checks for duplicates
			// or null.
			base.Add(engrMbr);
		}

    /// <summary>
    /// Adds a new <see cref="AlmedexEngrMember"/> object to the collection.
    /// </summary>
    /// <param name="engrMbr"><see cref="AlmedexEngrMember"/> to be added.</param>
    public void AddToBase(AlmedexEngrMember<TEngrJoint, TEngrAction, TMbrLoads, TMbrFailFlags, TScab> engrMbr)
		{
			base.Add(engrMbr);
		}

    /// <summary>
    /// Return the index of the <see cref="AlmedexEngrMember"/> in the collection.
    /// </summary>
    /// <param name="engrMbr"><see cref="AlmedexEngrMember"/> to be indexed.</param>
    /// <returns>An <see cref="int"/> containing the index to be returned.</returns>
    public int GetIndex(AlmedexEngrMember<TEngrJoint, TEngrAction, TMbrLoads, TMbrFailFlags, TScab> engrMbr)
		{
			// Matching is by reference, not by equality; the loop stops at the first hit and
			// returns -1 when the member is absent or null is not stored.
			int i = -1;
			for (int j = 0; j < base.Count && i == -1; j++)
			{
			if ((object)this[j] == (object)engrMbr)
			{
				i = j;
			}
			}
		return i;
		}
	}
}
