/*
 * Turns report data-context parts into ids and business object types. A context value is either a
 * bare id or has the form "(id,TypeName)". The helpers split it on the comma, remove the
 * parentheses and parse TypeName with Enum.Parse. When no type is embedded,
 * CreateBusinessObjectType supplies a default for the context type. GetContextInfo groups parts by
 * context type through GetContextIdsInfo. ResolveContextPart climbs a part's parent chain, and the
 * type lists say which context types management and project reports handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Reporting.ReportEngine.DataContext;
using ReportingUtils;

namespace LormeNix.Management.Reporting.Entities
{
	public static class ContextHelper
	{
		/// <summary>
		/// ResolveContextPart compares this exact string with a part's ContextManagerTypeName.
		/// </summary>
		public const string StructureManagerTypeName = "LormeNix.Structure.Reporting.OfsDataProvider.OfsContextManager";

		#region "GetBusinessObjectTypeForManagementContextType"

		/// <summary>
		/// Takes the distinct values of parts with the given context type and parses them. An
		/// embedded type wins over the default. For example, with contextType Address and values
		/// "(5,Job)" and "7", the ids are "5" and "7" and the type is Job, not Customer. Distinct
		/// works on the raw strings, so "(5,Job)" and "5" both survive and "5" appears twice.
		/// </summary>
		public static CommonBusinessObjectType? GetContextIdsInfo(IEnumerable<DataContextPart> contextPart, DataContextType contextType, out IEnumerable<string> contextIds)
		{
			CommonBusinessObjectType? commonBusinessObjectType = null;

			List<String> convertedIds = contextPart.Where(t => t.ContextType == contextType).Select(t => t.ContextValue).Distinct().ToList();

			commonBusinessObjectType = GetContextIdsInfo(convertedIds, out contextIds);


			if (!commonBusinessObjectType.HasValue)
			{
				commonBusinessObjectType = CreateBusinessObjectType(contextType);
			}

			return commonBusinessObjectType;
		}

		/// <summary>
		/// One type is returned for the whole list: the type of the last value that embeds one, so
		/// mixed types collapse to the last. An empty list gives no ids and null. For "(5,)", the
		/// id is kept and the type is left as it was. Enum.Parse throws ArgumentException for a
		/// name that is not a member. Anything after a second comma is ignored.
		/// </summary>
		public static CommonBusinessObjectType? GetContextIdsInfo(List<String> ids, out IEnumerable<string> contextIds)
		{
			CommonBusinessObjectType? commonBusinessObjectType = null;
			List<String> cleanedIds = new List<String>();
			foreach (var id in ids)
			{
				if (id.Contains(","))
				{
					var idParts = id.Split(',');
					var objectTypeString = ResourceHelper.RemoveCharacters(idParts[1], ")");

					if (!string.IsNullOrWhiteSpace(objectTypeString))
						commonBusinessObjectType = (CommonBusinessObjectType)Enum.Parse(typeof(CommonBusinessObjectType), objectTypeString);
					cleanedIds.Add(ResourceHelper.RemoveCharacters(idParts[0], "("));//cleaned id
				}
				else
				{
					cleanedIds.Add(id);
				}
			}
			contextIds = cleanedIds;
			return commonBusinessObjectType;
		}

		/// <summary>
		/// Uses the same split as above, but computes the type part and discards it, returning only
		/// the id. A value with no comma comes back unchanged.
		/// </summary>
		public static string GetIdFromContextPart(DataContextPart contextPart)
		{
			string result = null;
			if (contextPart.ContextValue.Contains(","))
			{
				var idParts = contextPart.ContextValue.Split(',');
				var objectTypeString = ResourceHelper.RemoveCharacters(idParts[1], ")");
				result = ResourceHelper.RemoveCharacters(idParts[0], "(");
			}
			else
			{
				result = contextPart.ContextValue;
			}
			return result;
		}

		/// <summary>
		/// Takes the context type from the first part only and applies it to every value. Empty
		/// input gives default(DataContextType), but there are no values to use it on, so the
		/// result is an empty list.
		/// </summary>
		public static List<KeyValuePair<CommonBusinessObjectType?, string>> GetContextIdsInfoWithMultipleBOTypes(IEnumerable<DataContextPart> contextParts)
		{
			var uniqueValues = contextParts.Select(t => t.ContextValue).Distinct().ToArray();
			var contextType = contextParts.Select(t => t.ContextType).FirstOrDefault();
			return GetContextIdsBOTypes(uniqueValues, contextType);
		}

		/// <summary>
		/// Unlike GetContextIdsInfo, every value keeps its own type. A value with a comma but a
		/// blank type after it is dropped entirely. A bare value gets the default for the context
		/// type, which may be null.
		/// </summary>
		public static List<KeyValuePair<CommonBusinessObjectType?, string>> GetContextIdsBOTypes(IEnumerable<string> contextValues, DataContextType contextType)
		{
			List<KeyValuePair<CommonBusinessObjectType?, string>> boTypeandValue = new List<KeyValuePair<CommonBusinessObjectType?, string>>();

			foreach (var contextValue in contextValues)
			{
				if (contextValue.Contains(","))
				{
					var idParts = contextValue.Split(',');
					var objectTypeString = ResourceHelper.RemoveCharacters(idParts[1], ")");
					if (!string.IsNullOrWhiteSpace(objectTypeString))
					{
						CommonBusinessObjectType commonBusinessObjectTypeSingle = (CommonBusinessObjectType)Enum.Parse(typeof(CommonBusinessObjectType), objectTypeString);
						boTypeandValue.Add(new KeyValuePair<CommonBusinessObjectType?, string>(commonBusinessObjectTypeSingle, ResourceHelper.RemoveCharacters(idParts[0], "(")));
					}
				}
				else
				{
					boTypeandValue.Add(new KeyValuePair<CommonBusinessObjectType?, string>(CreateBusinessObjectType(contextType), contextValue));
				}
			}
			return boTypeandValue;
		}

		/// <summary>
		/// Context types without a branch here, such as Customer, Company, Contact or Person,
		/// return null. Note that Builder maps to Business, Job to JobGroup and Job_JobInformation
		/// to Job.
		/// </summary>
		public static CommonBusinessObjectType? CreateBusinessObjectType(DataContextType contextType)
		{
			CommonBusinessObjectType? commonBusinessObjectType = null;
			if (contextType == DataContextType.Address)
			{
				commonBusinessObjectType = CommonBusinessObjectType.Customer;
			}
			else if (contextType == DataContextType.Builder)
			{
				commonBusinessObjectType = CommonBusinessObjectType.Business;
			}
			else if (contextType == DataContextType.Component)
			{
				commonBusinessObjectType = CommonBusinessObjectType.Component;
			}
			else if (contextType == DataContextType.DesignedByAssociation)
			{
				commonBusinessObjectType = CommonBusinessObjectType.Group;
			}
			else if (contextType == DataContextType.Document)
			{
				commonBusinessObjectType = CommonBusinessObjectType.Document;
			}
			else if (contextType == DataContextType.DeliveryAddress)
			{
				commonBusinessObjectType = CommonBusinessObjectType.DeliveryAddressGroup;
			}
			else if (contextType == DataContextType.GroupParts)
			{
				commonBusinessObjectType = CommonBusinessObjectType.GroupParts;
			}
			else if (contextType == DataContextType.Job)
			{
				commonBusinessObjectType = CommonBusinessObjectType.JobGroup;
			}
			else if (contextType == DataContextType.Job_JobInformation)
			{
				commonBusinessObjectType = CommonBusinessObjectType.Job;
			}
			else if (contextType == DataContextType.MaterialProcurement_PartsInventory)
			{
				commonBusinessObjectType = CommonBusinessObjectType.PartsInventory;
			}

			return commonBusinessObjectType;
		}

		public static bool IsGroupContext(CommonBusinessObjectType businessObjectType)
		{
			switch (businessObjectType)
			{
				case CommonBusinessObjectType.Group:
				case CommonBusinessObjectType.GroupParts:
				case CommonBusinessObjectType.DesignedByGroup:
				case CommonBusinessObjectType.DeliveryAddressGroup:
				case CommonBusinessObjectType.PartsInventory:
				case CommonBusinessObjectType.WorkOrderGroup:
				case CommonBusinessObjectType.JobGroup:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns one tuple per distinct context type, in the order each type first appears. Each
		/// iteration calls GetContextIdsInfo, which rescans every part, so the work grows with
		/// types times parts.
		/// </summary>
		public static List<Tuple<DataContextType, CommonBusinessObjectType?, IEnumerable<string>>> GetContextInfo(IEnumerable<DataContextPart> contextParts)
		{
			List<Tuple<DataContextType, CommonBusinessObjectType?, IEnumerable<string>>> contextValues = new List<Tuple<DataContextType, CommonBusinessObjectType?, IEnumerable<string>>>();

			var contextTypes = contextParts.Select(t => t.ContextType).ToList();
			IEnumerable<string> currentContextValues = null;
			foreach (var contextType in contextTypes.Distinct())
			{
				var commonBusinessObjectType = GetContextIdsInfo(contextParts, contextType, out currentContextValues);
				contextValues.Add(new Tuple<DataContextType, CommonBusinessObjectType?, IEnumerable<string>>(contextType, commonBusinessObjectType, currentContextValues));
			}

			return contextValues;
		}
		#endregion

		#region "Context BO Resolution"

		/// <summary>
		/// Only parts whose value is an id, or that come from the structure context manager, move.
		/// Such a part walks up its parents to the first Property-valued ancestor whose type is
		/// supported; the starting part itself is never tested. If no ancestor qualifies, the
		/// topmost part is returned, not the original.
		/// </summary>
		public static DataContextPart ResolveContextPart(DataContextPart contextPart)
		{
			if (contextPart.ValueType == DataContextValueType.Id || contextPart.ContextManagerTypeName == ContextHelper.StructureManagerTypeName)
			{
				while (contextPart.Parent != null)
				{
					contextPart = contextPart.Parent;
					if (contextPart.ValueType == DataContextValueType.Property && IsManagementSupportedContextType(contextPart.ContextType))
						break;
				}
			}
			return contextPart;
		}

		/// <summary>
		/// Builds a new list on every call, so each IsManagementSupportedContextType check
		/// allocates one.
		/// </summary>
		public static List<DataContextType> SupportedContextTypes()
		{
			return new List<DataContextType>(new DataContextType[] 
				{
					DataContextType.Customer,
					DataContextType.Company,
					
					DataContextType.Address,
					DataContextType.Builder,
					DataContextType.Job,
					DataContextType.Component,
					DataContextType.GroupParts,
					DataContextType.DeliveryAddress,
					DataContextType.DesignedByAssociation,
					DataContextType.Document,
					DataContextType.Job_JobInformation,
					DataContextType.Contact,
					DataContextType.MaterialProcurement_PartsInventory,
					DataContextType.Person,
					DataContextType.Job_JobMaterialProcurement
				});
		}

		public static bool IsManagementSupportedContextType(DataContextType contextType)
		{
			if (SupportedContextTypes().Contains(contextType))
				return true;
			return false;
		}

		/// <summary>
		/// This set is separate from SupportedContextTypes. For example, Customer is supported but
		/// is not a project type, and WorkOrders is a project type but is not supported.
		/// </summary>
		public static bool IsProjectContextType(DataContextType contextType)
		{
			switch (contextType)
			{
				case DataContextType.Job_DeliveryInformation:
				case DataContextType.DeliveryAddress:
				case DataContextType.Job:
				case DataContextType.Job_JobInformation:
				case DataContextType.MaterialProcurement_Main:
				case DataContextType.MaterialProcurement_PartsInventory:
				case DataContextType.Address:
				case DataContextType.Builder:
				case DataContextType.JobNumber:
				case DataContextType.DesignedBy:
				case DataContextType.DesignedByAssociation:
				case DataContextType.WorkOrders:
				case DataContextType.JobGroup:
				case DataContextType.Component:
				case DataContextType.ComponentStatus:
				case DataContextType.GroupParts:
				case DataContextType.Document:
					return true;
				default:
					return false;
			}
		}
		#endregion
	}
}
