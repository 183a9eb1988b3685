/*
 * Decides whether a data context part can be turned into a destination provider's context type,
 * and builds the converted parts. Subclasses supply the destination provider name, a multimap from
 * destination types to the source types they stand for, a fallback conversion rule, and the data
 * attached to each new part. CanConvertContextPart picks a target type in three stages: a direct
 * map match, then a match found in a context handler's traversal paths, then the subclass rule.
 * TryCreateCompatiblePart runs that check, then tries a one-to-one conversion before expanding the
 * source through its handler into several parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Structure.Reporting.ContextHandler;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.ContextConversion
{
	public abstract class BaseContextConverter
	{
		/// <summary>
		/// IsDestinationConverter compares against this name ignoring case, and every part built by
		/// CreateExternalPart is stamped with it.
		/// </summary>
		protected abstract string DestiniationProvider
		{
			get;
		}

		/// <summary>
		/// Keys are treated as conversion targets and each key's values as the original types that
		/// match it; every lookup below reads the map in that direction.
		/// </summary>
		protected abstract MultiMap<DataContextType, DataContextType> EquivalenceMap
		{
			get;
		}

		/// <summary>
		/// Last stage of CanConvertContextPart, reached only when potentialTypes is non-empty and
		/// no handler traversal path matched.
		/// </summary>
		protected abstract bool CanComplexConvert(DataContextType originalContextType, List<DataContextType> potentialTypes, out DataContextType typeToUse);
		/// <summary>
		/// Receives either the original part's ApplicationData or an item expanded by a context
		/// handler, and returns the data stored on the new part.
		/// </summary>
		protected abstract object GetExternalDataProviderSpecificData(object objToConvey);

		public bool IsDestinationConverter(string destinationProvider)
		{
			return destinationProvider.Equals(DestiniationProvider, StringComparison.CurrentCultureIgnoreCase);
		}

		public bool CanConvertContextPart(DataContextType originalContextType, DataContextType desiredContextType)
		{
			DataContextType intermediateType;
			// No allowed types are passed, so desiredContextType is the only possible candidate;
			// the chosen type is discarded.
			return CanConvertContextPart(originalContextType, desiredContextType, new DataContextType[0], out intermediateType);
		}
		/// <summary>
		/// Example with the management map: original Entity, desired Component gives a simple
		/// match, since Component lists Entity. Original Job, desired Component fails the simple
		/// match, then tries handler paths, then the subclass rule maps Job to Component.
		/// </summary>
		public bool CanConvertContextPart(DataContextType originalContextType, DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes, out DataContextType compatibleContextType)
		{
			List<DataContextType> potentialTypes = null;
			// Check for simple conversion
			DataContextType firstTypeToUse = this.GetSimpleConvertableType(originalContextType, desiredContextType, 
				allowedContextTypes, out potentialTypes);
			// Zero is the "nothing found" value returned by GetSimpleConvertableType.
			if (firstTypeToUse != (DataContextType)0x00000000)
			{
				compatibleContextType = firstTypeToUse;
				return true;
			}
			// potentialTypes is never null here; empty means neither the desired type nor any
			// allowed type is a map key, so no later stage could match.
			if (potentialTypes.Count > 0)
			{
				if (CanInternalConvert(originalContextType, potentialTypes, out compatibleContextType))
				{
					return true;
				}
				return CanComplexConvert(originalContextType, potentialTypes, out compatibleContextType);
			}
			compatibleContextType = (DataContextType)0;
			return false;
		}

		/// <summary>
		/// Unlike the other stages, a match here yields the map value that appears in a traversal
		/// path, not the candidate key.
		/// </summary>
		private bool CanInternalConvert(DataContextType originalContextType, List<DataContextType> potentialTypes,  
			out DataContextType compatibleContextType)
		{
			foreach (BaseContextHandler handler in OfsDataProviderHelper.ContextHandlers)
			{
				// Handlers for other types are skipped; if none handles the original type, the
				// method falls through to false with zero.
				if (handler.HandledType == originalContextType)
				{
					foreach (DataContextType convertToType in potentialTypes)
					{
						foreach (DataContextType foreignType in EquivalenceMap.GetValues(convertToType))
						{
							foreach (DataTraversalPath traversalPath in handler.TraversalPaths)
							{
								// The first path containing any equivalent of any candidate wins,
								// following candidate order.
								if (traversalPath.Contains(foreignType))
								{
									compatibleContextType = foreignType;
									return true;
								}
							}
						}
					}
				}
			}
			compatibleContextType = (DataContextType)0;
			return false;
		}

		/// <summary>
		/// On failure convertedParts is an empty array, not null.
		/// </summary>
		public bool TryCreateCompatiblePart(DataContextPart originalContextPart, DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes,  
			out IEnumerable<DataContextPart> convertedParts)
		{
			DataContextType compatibleType;
			if (CanConvertContextPart(originalContextPart.ContextType, desiredContextType, allowedContextTypes, out compatibleType))
			{
				DataContextPart convertedPart = null;
				// A one-to-one conversion applies when the chosen type's map values list the
				// original part's type.
				if (this.TrySimpleConvert(originalContextPart, compatibleType, out convertedPart))
				{
					convertedParts = new DataContextPart[] { convertedPart };
					return true;
				}
				if (TryComplexConvert(originalContextPart, compatibleType, out convertedParts))
				{
					return true;	
				}
			}
			convertedParts = new DataContextPart[0];
			return false;
		}

		/// <summary>
		/// Can the provider create an instance of itself based on the source as a foreign type - this just checks if the foreign type is convertable into an equilivant from this provider
		/// </summary>
		/// <param name="foreignType">The foreign type to check the conversion.</param>
		/// <returns>If the message should be sent to create an equivilent type of the foreign type.</returns>
		public bool CanCreateEquivalentPart(DataContextType foreignType)
		{
			// Only keys are checked, so a type that appears only as a value returns false.
			return EquivalenceMap.ContainsKey(foreignType);
		}

		///<summary>
		///Get the equivalent useable type from a foreign type.
		///</summary>
		///<param name="foreignType">The foreign type to get the equivalent of.</param>
		///<returns>The type that is compatible with the dataprovider.</returns>
		public IEnumerable<DataContextType> GetEquivalentType(DataContextType foreignType)
		{
			// This is an iterator, so nothing runs until enumerated, and a missing key yields an
			// empty sequence.
			if (EquivalenceMap.ContainsKey(foreignType))
			{
				foreach (DataContextType appType in EquivalenceMap.GetValues(foreignType))
				{
					yield return appType;
				}
			}
		}

		private DataContextType GetSimpleConvertableType(DataContextType originalContextType, DataContextType desiredContextType, 
			IEnumerable<DataContextType> allowedContextTypes, out List<DataContextType> potentialTypes)
		{
			// Candidates are ordered with the desired type first, followed by allowed types that
			// are map keys, in the order of allowedContextTypes.
			potentialTypes = new List<DataContextType>();
			if (EquivalenceMap.ContainsKey(desiredContextType))
			{
				potentialTypes.Add(desiredContextType);
			}
			potentialTypes.AddRange(allowedContextTypes.Intersect(EquivalenceMap.Keys));
			if (potentialTypes.Count > 0)
			{
				foreach (DataContextType convertToType in potentialTypes)
				{
					// The first candidate listing the original type wins, so the desired type
					// takes precedence over allowed ones.
					if (EquivalenceMap.GetValues(convertToType).Contains(originalContextType))
					{
						return convertToType;
					}
				}
			}
			return (DataContextType)0;
		}

		private bool TrySimpleConvert(DataContextPart partToConvert, DataContextType typeToConvertTo, out DataContextPart convertedPart)
		{
			if (EquivalenceMap.GetValues(typeToConvertTo).Contains(partToConvert.ContextType))
			{
				// The original ContextValue and ApplicationData are passed through unchanged.
				convertedPart = this.CreateExternalPart(partToConvert, typeToConvertTo, partToConvert.ContextValue, 
					partToConvert.ApplicationData); // Always use original context for simple converting
				return true;
			}
			// The out part on failure is a zero-typed placeholder; callers only read it when the
			// method returns true.
			convertedPart = OfsDataProviderHelper.CreateContextPart((DataContextType)0, null, Guid.Empty, null, null);
			return false;
		}
		
		/// <summary>
		/// Uses only the first handler whose HandledType matches the part. For each map value of
		/// the target that lies on one of its paths, associated items of that type become separate
		/// parts. Example: a Job part converted to Component, with Entity on a path, gives one
		/// Component part per associated entity.
		/// </summary>
		private bool TryComplexConvert(DataContextPart partToConvert, DataContextType typeToConvertTo, out IEnumerable<DataContextPart> convertedParts)
		{
			foreach (BaseContextHandler handler in OfsDataProviderHelper.ContextHandlers)
			{
				if (handler.HandledType == partToConvert.ContextType)
				{
					List<DataContextPart> parts = new List<DataContextPart>();
					foreach (DataContextType desiredType in EquivalenceMap.GetValues(typeToConvertTo))
					{
						bool desiredTypeIsInPath = false;
						foreach (DataTraversalPath traversalPath in handler.TraversalPaths)
						{
							if (traversalPath.Contains(desiredType))
							{
								desiredTypeIsInPath = true;
								// One matching path is enough to expand that type.
								break;
							}
						}
						if (desiredTypeIsInPath)
						{
							IEnumerable<object> expandedObjects = handler.GetAssociatedItems(partToConvert.ApplicationData, desiredType, false);
							foreach (object expandedItem in expandedObjects)
							{
								// NoneObject items produce no part.
								if (expandedItem is NoneObject)
								{
									continue;
								}

								DataContextPart convertedPart = this.CreateExternalPart(partToConvert, typeToConvertTo, partToConvert.ContextValue, 
									expandedItem); // Always use original context for complex converting
								parts.Add(convertedPart);
							}
						}
					}
					convertedParts = parts;
					// A handler was found, but if it expanded nothing the result is still false,
					// with an empty list.
					return parts.Count > 0;
				}
			}
			convertedParts = Enumerable.Empty<DataContextPart>();
			return false;
		}

		private DataContextPart CreateExternalPart(DataContextPart part, DataContextType type, string value, object objToConvey)
		{
			// The new part keeps the original part's parent, and the destination provider name
			// comes from DestiniationProvider.
			DataContextPart destinationPart = OfsDataProviderHelper.CreateContextPart(type, this.GetExternalDataProviderSpecificData(objToConvey),
				value, this.DestiniationProvider, part.Parent);
			destinationPart.ContextManagerResolvedFrom = typeof(OfsContextManager).FullName;
			return destinationPart;
		}
	}
}
