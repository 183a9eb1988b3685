/*
 * Defines the dynamic field lists for several report data sets and forwards data work to
 * DataProviderBC. Each forwarding call goes through
 * TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC, which names a
 * DataProviderBC.CustomFunction and passes its arguments positionally in an object array. Clear
 * and Populate methods cover the sorted entities table, the sorted members table, the production
 * group ID memory table and the exclude list, and matching getters read the last two back. The
 * data set getters reduce the context parts to one context type and validate it before querying.
 * The selection helpers turn parts that came from another context manager into parts this provider
 * can use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Production;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
	public partial class DataProviderManagerBC : IExposeManagementDataProvider, IDataProviderManagerBC
	{
		/// <summary>
		/// Builds a new list on every call, so a caller can change the result without affecting
		/// later calls. Each DynamicField gets a column name, a localized description from
		/// ResourceHelper, its CLR value type and a localized display name, in that order.
		/// </summary>
		private IList<DynamicField> GetComponentDetailsFields()
		{
			return new List<DynamicField>
			{
				new DynamicField("NominalSizeTimberDim", ResourceHelper.GetResourceString("ResultField_BoardFeetDescription"), typeof(double), ResourceHelper.GetResourceString("ResultField_BoardFeetDisplayName")),
				new DynamicField("NominalVolumeInExternalUnits", ResourceHelper.GetResourceString("ResultField_ConvertedNominalVolumeDescription"), typeof(double), ResourceHelper.GetResourceString("ResultField_ConvertedNominalVolumeDisplayName")),
				new DynamicField("ActualVolume", ResourceHelper.GetResourceString("ResultField_ActualVolumeDescription"), typeof(float), ResourceHelper.GetResourceString("ResultField_ActualVolumeDisplayName")),
				new DynamicField("LinealFeetRoofTrusses", ResourceHelper.GetResourceString("ResultField_LinealFeetRoofTrussesDescription"), typeof(float), ResourceHelper.GetResourceString("ResultField_LinealFeetRoofTrussesDisplayName")),
				new DynamicField("LinealFeetFloorTrusses", ResourceHelper.GetResourceString("ResultField_LinealFeetFloorTrussesDescription"), typeof(float), ResourceHelper.GetResourceString("ResultField_LinealFeetFloorTrussesDisplayName")),
				new DynamicField("LinealFeetPanels", ResourceHelper.GetResourceString("ResultField_LinealFeetPanelsDescription"), typeof(float), ResourceHelper.GetResourceString("ResultField_LinealFeetPanelsDisplayName")),
				new DynamicField("ComponentQuantity", ResourceHelper.GetResourceString("ResultField_ComponentQuantityDescription"), typeof(int), ResourceHelper.GetResourceString("ResultField_ComponentQuantityDisplayName"))
			};
		}

		/// <summary>
		/// All four piece fields are declared as float, including the quantity column PosiStrutQty.
		/// </summary>
		private IList<DynamicField> GetPieceDetailsFields()
		{
			return new List<DynamicField>
			{
				new DynamicField("LumberCost", ResourceHelper.GetResourceString("ResultField_LumberCostDescription"), typeof(float), ResourceHelper.GetResourceString("ResultField_LumberCostDisplayName")),
				new DynamicField("PlateCost", ResourceHelper.GetResourceString("ResultField_PlateCostDescription"), typeof(float), ResourceHelper.GetResourceString("ResultField_PlateCostDisplayName")),
				new DynamicField("PosiStrutCost", ResourceHelper.GetResourceString("ResultField_PosiStrutCostDescription"), typeof(float), ResourceHelper.GetResourceString("ResultField_PosiStrutCostDisplayName")),
				new DynamicField("PosiStrutQty", ResourceHelper.GetResourceString("ResultField_PosiStrutQtyDescription"), typeof(float), ResourceHelper.GetResourceString("ResultField_PosiStrutQtyDisplayName"))
			};
		}

		/// <summary>
		/// The method is declared as returning IEnumerable, but the object it returns is a fresh
		/// List.
		/// </summary>
		private IEnumerable<DynamicField> GetComponentPieceGeometryDetailFields()
		{
			return new List<DynamicField>
			{
				new DynamicField("MemberLabel", ResourceHelper.GetResourceString("MaterialField_MemberLabelDescription"), typeof(string), ResourceHelper.GetResourceString("MaterialField_MemberLabelDisplayName")),
				new DynamicField("MemberType", ResourceHelper.GetResourceString("MaterialField_MemberTypeDescription"), typeof(string), ResourceHelper.GetResourceString("MaterialField_MemberTypeDisplayName")),
				new DynamicField("OverallLengthDim", ResourceHelper.GetResourceString("PieceXMLField_OverallLengthDescription"), typeof(float), ResourceHelper.GetResourceString("PieceXMLField_OverallLengthDisplayName")),
				new DynamicField("CenterLineLengthDim", ResourceHelper.GetResourceString("PieceXMLField_CenterLineLengthDescription"), typeof(float), ResourceHelper.GetResourceString("PieceXMLField_CenterLineLengthDisplayName")),
				new DynamicField("BevelEnd1Type", ResourceHelper.GetResourceString("PieceXMLField_BevelEnd1TypeDescription"), typeof(int), ResourceHelper.GetResourceString("PieceXMLField_BevelEnd1TypeDisplayName")),
				new DynamicField("BevelEnd2Type", ResourceHelper.GetResourceString("PieceXMLField_BevelEnd2TypeDescription"), typeof(int), ResourceHelper.GetResourceString("PieceXMLField_BevelEnd2TypeDisplayName")),
				new DynamicField("HasReductionsFg", ResourceHelper.GetResourceString("PieceXMLField_HasReductionsDescription"), typeof(int), ResourceHelper.GetResourceString("PieceXMLField_HasReductionsDisplayName"))
			};
		}

		/// <summary>
		/// The three money columns are typed decimal, while the name and note columns are strings.
		/// </summary>
		private IEnumerable<DynamicField> GetPackageFields()
		{
			return new List<DynamicField>
			{
				new DynamicField("PackageName", ResourceHelper.GetResourceString("PackageField_PackageNameDescription"), typeof(string), ResourceHelper.GetResourceString("PackageField_PackageNameDisplayName")),
				new DynamicField("PackageType", ResourceHelper.GetResourceString("PackageField_PackageTypeDescription"), typeof(int), ResourceHelper.GetResourceString("PackageField_PackageTypeDisplayName")),
				new DynamicField("PackageTotalCost", ResourceHelper.GetResourceString("PackageField_PackageTotalCostDescription"), typeof(decimal), ResourceHelper.GetResourceString("PackageField_PackageTotalCostDisplayName")),
				new DynamicField("PackageSellingPrice", ResourceHelper.GetResourceString("PackageField_PackageSellingPriceDescription"), typeof(decimal), ResourceHelper.GetResourceString("PackageField_PackageSellingPriceDisplayName")),
				new DynamicField("PackageContractPrice", ResourceHelper.GetResourceString("PackageField_PackageContractPriceDescription"), typeof(decimal), ResourceHelper.GetResourceString("PackageField_PackageContractPriceDisplayName")),
				new DynamicField("PackageNote", ResourceHelper.GetResourceString("PackageField_PackageNoteDescription"), typeof(string), ResourceHelper.GetResourceString("PackageField_PackageNoteDisplayName"))
			};
		}

		/// <summary>
		/// DropOrder is a nullable byte, so a row can carry no drop order. Its resource keys use
		/// the CalendarField_TripsOrder prefix, not the field name.
		/// </summary>
		private IEnumerable<DynamicField> GetAssignedCalendarFields()
		{
			return new List<DynamicField>
			{
				new DynamicField("UnitSize", ResourceHelper.GetResourceString("CalendarField_UnitSizeDescription"), typeof(string), ResourceHelper.GetResourceString("CalendarField_UnitSizeDisplayName")),
				new DynamicField("IsSplit", ResourceHelper.GetResourceString("CalendarField_IsSplitDescription"), typeof(int), ResourceHelper.GetResourceString("CalendarField_IsSplitDisplayName")),
				new DynamicField("WorkStationName", ResourceHelper.GetResourceString("CalendarField_WorkStationNameDescription"), typeof(decimal), ResourceHelper.GetResourceString("CalendarField_WorkStationNameDisplayName")),
				new DynamicField("ScheduledUnitSize", ResourceHelper.GetResourceString("CalendarField_ScheduledUnitSizeDescription"), typeof(decimal), ResourceHelper.GetResourceString("CalendarField_ScheduledUnitSizeDisplayName")),
				new DynamicField("IsCompleted", ResourceHelper.GetResourceString("CalendarField_IsCompletedDescription"), typeof(string), ResourceHelper.GetResourceString("CalendarField_IsCompletedDisplayName")),
				new DynamicField("TripsId", ResourceHelper.GetResourceString("CalendarField_TripsIdDescription"), typeof(string), ResourceHelper.GetResourceString("CalendarField_TripsIdDisplayName")),
				new DynamicField("DropOrder", ResourceHelper.GetResourceString("CalendarField_TripsOrderDescription"), typeof(byte?), ResourceHelper.GetResourceString("CalendarField_TripsOrderDisplayName"))
			};
		}

		/// <summary>
		/// Takes no arguments, so an empty argument array is passed.
		/// </summary>
		internal void ClearProductionSortedEntitiesTable()
		{
			TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.ClearProductionSortedEntitiesTable, new object[0]);
		}

		/// <summary>
		/// The sequence is wrapped as the single element of the argument array. It is not
		/// enumerated here, so any deferred query runs only when DataProviderBC reads it.
		/// </summary>
		internal void PopulateProductionSortedEntitiesTable(IEnumerable<IProductionEntityGroup> sortedEntityGroups)
		{
			TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.PopulateProductionSortedEntitiesTable, new object[]
			{
				sortedEntityGroups
			});
		}

		internal void ClearProductionSortedMembersTable()
		{
			TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.ClearProductionSortedMembersTable, new object[0]);
		}

		/// <summary>
		/// Same forwarding pattern as the sorted entities table: the member groups travel as one
		/// positional argument.
		/// </summary>
		internal void PopulateProductionSortedMembersTable(IEnumerable<IProductionSortedMemberGroup> sortedMembers)
		{
			TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.PopulateProductionSortedMembersTable, new object[]
			{
				sortedMembers
			});
		}

		/// <summary>
		/// Empties the group ID memory table that PopulateProductionGroupIDsMemoryTable fills and
		/// GetProductionGroupIDsFromMemoryTable reads.
		/// </summary>
		internal void ClearProductionGroupIDsMemoryTable()
		{
			TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.ClearProductionGroupIDsMemoryTable, new object[0]);
		}

		/// <summary>
		/// The IDs are passed uninspected, so duplicates and empty sequences reach DataProviderBC
		/// as given.
		/// </summary>
		internal void PopulateProductionGroupIDsMemoryTable(IEnumerable<long> ids)
		{
			TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.PopulateProductionGroupIDsMemoryTable, new object[]
			{
				ids
			});
		}

		/// <summary>
		/// The result type is given to the generic call as IEnumerable&lt;long&gt;, so no cast is
		/// needed here.
		/// </summary>
		internal IEnumerable<long> GetProductionGroupIDsFromMemoryTable()
		{
			return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<long>, DataProviderBC>(DataProviderBC.CustomFunction.GetProductionGroupIDsFromMemoryTable, new object[0]);
		}

		/// <summary>
		/// Clears the list of items to exclude, which holds Guid and long pairs.
		/// </summary>
		internal void ClearItemsToExcludeList()
		{
			TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.ClearItemsToExcludeList, new object[0]);
		}

		/// <summary>
		/// Each excluded item is a Tuple of a Guid and a long, passed as one sequence argument.
		/// </summary>
		internal void PopulateItemsToExcludeList(IEnumerable<Tuple<Guid, long>> excludedItems)
		{
			TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.PopulateItemsToExcludeList, new object[]
			{
				excludedItems
			});
		}

		/// <summary>
		/// The call returns object, and the explicit cast throws InvalidCastException if the result
		/// is some other type. A null result passes through as null.
		/// </summary>
		internal IEnumerable<Tuple<Guid, long>> GetItemsToExcludeList()
		{
			return (IEnumerable<Tuple<Guid, long>>)TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.GetItemsToExcludeList, new object[0]);
		}

		/// <summary>
		/// Validates the context type for the requested data set before querying audit tracking
		/// data.
		/// </summary>
		internal object GetAuditTrackingDataSet(ReportingDataSetsEnum dataSet, IEnumerable<DataContextPart> contextParts)
		{
			// Only the first distinct ContextType is used, so parts of types A, A, B resolve to A.
			// An empty sequence yields default(DataContextType), and a null sequence throws from
			// Select.
			DataContextType dataContextType = (from t in contextParts.Select((DataContextPart t) => t.ContextType).Distinct<DataContextType>()
			select t).FirstOrDefault<DataContextType>();
			// A type that is not allowed for this data set never reaches DataProviderBC. The
			// caller gets a plain Exception instead.
			if (!this.CheckValidContextTypeForDataSet(dataSet, dataContextType))
			{
				throw new Exception("Invalid context type for the dataset");
			}
			// The argument order data set, context type, parts must match what the
			// GetAuditTrackingData custom function expects.
			return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.GetAuditTrackingData, new object[]
			{
				dataSet,
				dataContextType,
				contextParts
			});
		}

		/// <summary>
		/// Unlike the audit and bearing getters, a null result is also treated as a failure.
		/// </summary>
		internal object GetLaborDetailsDataSet(ReportingDataSetsEnum dataSetEnum, IEnumerable<DataContextPart> contextParts)
		{
			object obj = null;
			// Same reduction as in the audit getter: the first distinct ContextType, or the enum
			// default when there are no parts.
			DataContextType dataContextType = (from t in contextParts.Select((DataContextPart t) => t.ContextType).Distinct<DataContextType>()
			select t).FirstOrDefault<DataContextType>();
			if (this.CheckValidContextTypeForDataSet(dataSetEnum, dataContextType))
			{
				obj = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.GetLaborMetrics, new object[]
				{
					dataSetEnum,
					dataContextType,
					contextParts
				});
				// A null result from GetLaborMetrics falls through to the same exception message
				// as an invalid context type, so callers cannot tell the two cases apart.
				if (obj != null)
				{
					return obj;
				}
				throw new Exception("Invalid context type for the dataset");
			}
			else
			{
				throw new Exception("Invalid context type for the dataset");
			}
		}

		/// <summary>
		/// Follows the audit getter: check the context type, then return whatever GetBearingData
		/// yields, which may be null.
		/// </summary>
		internal object GetBearingDataSet(ReportingDataSetsEnum dataSetEnum, IEnumerable<DataContextPart> contextParts)
		{
			DataContextType dataContextType = (from t in contextParts.Select((DataContextPart t) => t.ContextType).Distinct<DataContextType>()
			select t).FirstOrDefault<DataContextType>();
			if (!this.CheckValidContextTypeForDataSet(dataSetEnum, dataContextType))
			{
				throw new Exception("Invalid context type for the dataset");
			}
			return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(DataProviderBC.CustomFunction.GetBearingData, new object[]
			{
				dataSetEnum,
				dataContextType,
				contextParts
			});
		}

		/// <summary>
		/// Returns a null or empty selection unchanged, with the flag false. Otherwise each part
		/// goes through TransformForeignContextPart, and only parts not flagged invalid are kept.
		/// </summary>
		internal ReadOnlyCollection<DataContextPart> CorrectDataSelection(ReadOnlyCollection<DataContextPart> currentDataSelection, out bool inValidContext)
		{
			// Set before the guard so the out parameter is assigned on every path.
			inValidContext = false;
			if (currentDataSelection != null && currentDataSelection.Any<DataContextPart>())
			{
				IList<DataContextPart> list = new List<DataContextPart>();
				using (IEnumerator<DataContextPart> enumerator = currentDataSelection.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						DataContextPart item = enumerator.Current;
						// The flag is overwritten for each part, so on return it reflects only the
						// last part. For parts 1, 2, 3 where only 2 is invalid, the result holds
						// the transformed 1 and 3 and the flag is false.
						DataContextPart dataContextPart = this.TransformForeignContextPart(item, out inValidContext);
						if (!inValidContext)
						{
							list.Add(dataContextPart);
						}
					}
				}
				// A new collection replaces the input even when every part was kept, and it holds
				// the transformed parts, not the originals.
				currentDataSelection = new ReadOnlyCollection<DataContextPart>(list);
			}
			return currentDataSelection;
		}

		/// <summary>
		/// Overload for callers that do not need the invalid flag; the flag is discarded.
		/// </summary>
		internal ReadOnlyCollection<DataContextPart> CorrectDataSelection(ReadOnlyCollection<DataContextPart> currentDataSelection)
		{
			bool flag = false;
			if (currentDataSelection != null && currentDataSelection.Any<DataContextPart>())
			{
				currentDataSelection = this.CorrectDataSelection(currentDataSelection, out flag);
			}
			return currentDataSelection;
		}

		/// <summary>
		/// Every condition short-circuits. Only the first part is checked for coming from another
		/// provider, and the compatible context manager must return a non-empty subset of the
		/// requested types before conversion is attempted.
		/// </summary>
		internal bool GetOtherAppSelectedParts(IEnumerable<DataContextPart> partsBeingLookedAt, IEnumerable<DataContextType> typesToGet, out IEnumerable<DataContextPart> partsToUse)
		{
			// partsToUse is both the input and the out target of ChangeExternalPartsToInternal, so
			// on this path it ends up holding the converted parts.
			if (partsBeingLookedAt.Any<DataContextPart>() && typesToGet.Any<DataContextType>() && this.PartFromAnotherDataProvider(partsBeingLookedAt.First<DataContextPart>()) && DataProviderHelper.TryGetSubsetOfItemsFromCompatibleContextManager(partsBeingLookedAt, typesToGet, out partsToUse) && partsToUse.Any<DataContextPart>())
			{
				return this.ChangeExternalPartsToInternal(partsToUse, out partsToUse);
			}
			// Any failed condition, including an empty subset, leaves the caller an empty array
			// rather than null.
			partsToUse = new DataContextPart[0];
			return false;
		}

		/// <summary>
		/// Returns true only when ContextManagerResolvedFrom is set and, compared in lower case,
		/// does not contain managementoutputcontextmanager. For example, a value ending in
		/// ManagementOutputContextManager gives false, another manager's name gives true, and null
		/// or empty gives false.
		/// </summary>
		public bool PartFromAnotherDataProvider(DataContextPart partToCheck)
		{
			return !string.IsNullOrEmpty(partToCheck.ContextManagerResolvedFrom) && !partToCheck.ContextManagerResolvedFrom.ToLower().Contains("managementoutputcontextmanager");
		}

		/// <summary>
		/// Conversion is attempted only when at least one part has the TruckUnitSize type.
		/// Otherwise the empty list is returned and the result is false.
		/// </summary>
		internal bool ChangeExternalPartsToInternal(IEnumerable<DataContextPart> partsFromAnotherProvider, out IEnumerable<DataContextPart> usableParts)
		{
			List<DataContextPart> list = new List<DataContextPart>();
			if (partsFromAnotherProvider != null && partsFromAnotherProvider.Any((DataContextPart p) => p.ContextType == DataContextType.TruckUnitSize))
			{
				// A list copy of the parts is passed in, and the out argument replaces the empty
				// list with whatever GetInternalItemsIdsFromExternalParts produces.
				this.GetInternalItemsIdsFromExternalParts(partsFromAnotherProvider.ToList<DataContextPart>(), out list);
			}
			usableParts = list;
			// True means at least one internal part was produced.
			return list.Count > 0;
		}
	}
}
