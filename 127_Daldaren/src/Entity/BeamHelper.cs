// The beam helper, which no part holds: written from part 088's auto-frame manager, which links a
// framing set's beam to the entity that defines its elevation plane and takes the height the beam
// is linked at from that entity; only what it calls.
namespace Daldaren.Entity
{
	using System;
	using System.Collections.Generic;
	using Daldaren.ServiceInterfaces;

	/// <summary>
	/// What beams take from the entities they are linked to.
	/// </summary>
	public static class BeamHelper
	{
		/// <summary>
		/// The height a beam linked to the entity stands at: the entity's top (a beam bears on the
		/// wall, foundation or truss it is linked to); the highest of its link heights when it gives
		/// no top.
		/// </summary>
		public static float DetermineLinkingHeight(ILinkToEntity linkedEntity)
		{
			if (linkedEntity == null)
				throw new ArgumentNullException(nameof(linkedEntity));

			Dictionary<LinkLocation, float> heights = linkedEntity.LinkToEntityHeight;
			if (heights == null || heights.Count == 0)
				throw new ArgumentException("The linked entity gives no linking height.", nameof(linkedEntity));

			float height;
			if (heights.TryGetValue(LinkLocation.Top, out height))
				return height;

			bool first = true;
			foreach (float value in heights.Values)
			{
				if (first || value > height)
					height = value;
				first = false;
			}
			return height;
		}
	}
}
