/*
 * Gives every consolidated part in the job a letter ID, shared by all parts whose
 * PartIDConsolidationItem keys are equal. Groups get A, B, C and so on in dictionary enumeration
 * order, and each part's parent is told of the change with TrussLabelingChanged.
 */
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
	internal static class PartConsolidationUtility
	{
		public static void ConsolidatePartIDs(IJobPortalEx jobPortal)
		{
			Dictionary<PartIDConsolidationItem, List<IConsolidatedPart>> dictionary = new Dictionary<PartIDConsolidationItem, List<IConsolidatedPart>>();
			foreach (IConsolidatedPart part in ((IEntityParent)jobPortal.Job).Entities.Filter<IConsolidatedPart>(true))
			{
				PartIDConsolidationItem partIDConsolidationItem = part.GetPartIDConsolidationItem();
				if (dictionary.TryGetValue(partIDConsolidationItem, out List<IConsolidatedPart> value))
				{
					value.Add(part);
					continue;
				}
				value = new List<IConsolidatedPart> { part };
				dictionary.Add(partIDConsolidationItem, value);
			}
			int num = 0;
			foreach (KeyValuePair<PartIDConsolidationItem, List<IConsolidatedPart>> group in dictionary)
			{
				string consolidatedPartID = GeneratePartConsolidationIDFromNumber(num);
				foreach (IConsolidatedPart groupPart in group.Value)
				{
					groupPart.ConsolidatedPartID = consolidatedPartID;
					((IEntity)groupPart).Parent.EntityChanged((IEntity)groupPart, EntityChangeType.TrussLabelingChanged);
				}
				num++;
			}
		}

		/// <summary>
		/// Converts a zero-based number to letters, with the least significant letter last. 0 gives
		/// A and 25 gives Z. 26 gives BA, because its leading digit is 1. A negative number gives
		/// an empty string.
		/// </summary>
		private static string GeneratePartConsolidationIDFromNumber(int id)
		{
			if (id < 0)
			{
				return "";
			}
			string text = "";
			do
			{
				text = ((char)(65 + id % 26)) + text;
				id /= 26;
			}
			while (id > 0);
			return text;
		}
	}
}
