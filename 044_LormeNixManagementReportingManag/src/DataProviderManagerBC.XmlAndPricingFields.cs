/*
 * Turns management data into report columns. It maps framing-model parts to product-item context
 * parts through one data-layer call. It parses flat XML into a name/value dictionary and converts
 * those strings to typed values for truss and hip-jack schema fields. It registers column metadata
 * in four parallel lists (names, types, descriptions, display names) that must grow in lockstep.
 * It also appends pricing, invoicing and customer values to a row list, where each value's
 * position is its column. Field-registration and data-append methods for the same dataset type use
 * identical branching, so values line up with the columns by index.
 */
using LormeNix.Administration.BusinessManagers;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.Enums;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Production.Interfaces;
using LormeNix.Reporting.Interfaces;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.SystemHelper.ReportBuilderHelper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.Management.Settings;
using LormeNix.Common.BusinessManagers;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
	/// <summary>
	/// Provides methods to support the retrieval of the management output data to be exposed in the Reporting application to support the creation of management output reports.
	/// </summary>
	public partial class DataProviderManagerBC : IExposeManagementDataProvider, IDataProviderManagerBC
	{
		/// <summary>
		/// Gets the internal items ids from external parts, these are the items that connects the selected Item and the external ones
		/// </summary>
		private void GetInternalItemsIdsFromExternalParts(List<DataContextPart> externalItemParts, out List<DataContextPart> internalItemParts)
		{
			// Only parts whose ApplicationData is frame item data contribute a FramingModelID;
			// every other part is skipped without error.
			List<Guid> frameItemIds = new List<Guid>();
			List<DataContextPart> parts = new List<DataContextPart>();
			// Stays Guid.Empty until the first non-empty StructureID is seen, and later ones are
			// ignored. For StructureIDs null, A, B in that order the result is A.
			Guid structuresId = Guid.Empty;

			foreach (DataContextPart part in externalItemParts)
			{
				if (part.ApplicationData is IManagementFrameItemApplicationData frameItemApplicationData)
				{
					frameItemIds.Add(frameItemApplicationData.FramingModelID);

					if (frameItemApplicationData.StructureID.HasValue)
					{
						if (frameItemApplicationData.StructureID.Value != Guid.Empty && structuresId == Guid.Empty)
						{
							structuresId = frameItemApplicationData.StructureID.Value;
						}
					}
				}
			}

			// A single data-layer call receives all framing ids and the one structure id. Each
			// returned pair carries a long item id and a Guid, and only the long is used below.
			List<Tuple<long, Guid>> internalItemsInfo = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<Tuple<long, Guid>>, DataProviderBC>(DataProviderBC.CustomFunction.GetInternalItemIdsFromExternalParts, frameItemIds, structuresId);

			// A null or empty result leaves parts empty, so the out parameter is always assigned a
			// list, never null.
			if (internalItemsInfo != null && internalItemsInfo.Any())
			{
				// Each long id becomes a ProductItem context part keyed by the text "(id,
				// ProductItem)", for example id 42 gives "(42, ProductItem)".
				internalItemsInfo.ForEach(i => parts.Add(ReportingContextHelper.CreateManagementDataContextPart(DataContextType.ProductItem, $"({i.Item1}, {DataContextType.ProductItem})")));
			}

			internalItemParts = parts;
		}

		/// <summary>
		/// Returns an empty dictionary for null or empty input. A document that fails to load
		/// surfaces as a general Exception whose InnerException holds the parser's error.
		/// </summary>
		internal Dictionary<string, string> ConvertStringXMLToDictionary(string xmlRegionalAttributes)
		{
			Dictionary<string, string> attributesByName = new Dictionary<string, string>();

			try
			{
				AddAttributesToDictionary(xmlRegionalAttributes, attributesByName);
			}
			catch (Exception exception)
			{
				throw new Exception("Exception encountered when trying to parse xml.", exception);
			}

			return attributesByName;
		}

		/// <summary>
		/// Reads only the direct children of the root element; attributes, including those on the
		/// root, are never read. Each child's Name is the key and its InnerText, the joined text of
		/// all descendants, is the value. Non-element children such as comments also count, under
		/// names like "#comment".
		/// </summary>
		private void AddAttributesToDictionary(string xmlAttributes, Dictionary<string, string> xmlAttributeDictionary)
		{
			if (!string.IsNullOrEmpty(xmlAttributes))
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(xmlAttributes);

				foreach (XmlNode node in doc.DocumentElement.ChildNodes)
				{
					string nodeName = node.Name;

					// The first occurrence of a name wins. For two WindVelocity children holding
					// 90 and 100, the dictionary keeps "90".
					if (!xmlAttributeDictionary.ContainsKey(nodeName))
					{
						xmlAttributeDictionary.Add(nodeName, node.InnerText);
					}
				}
			}
		}

		/// <summary>
		/// Chooses schema fields by dataset; any dataset other than the three checked yields no
		/// fields, and nothing is appended. Each field not already named in fieldNames is appended
		/// to all four lists at once. Only those newly appended fields are returned, so the caller
		/// can read values for exactly these columns.
		/// </summary>
		internal IEnumerable<DynamicField> AddRegionalXMLFields(ReportingDataSetsEnum reportingDataSet, List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
		{
			IEnumerable<DynamicField> schemaFields = new List<DynamicField>();
			IList<DynamicField> newFields = new List<DynamicField>();
			if (reportingDataSet == ReportingDataSetsEnum.ProjectTruss)
			{
				IEnumerable<DynamicField> truss = GetSchemaFields(ProductCategoryEnum.GenericTruss);
				IEnumerable<DynamicField> hipJack = GetSchemaFields(ProductCategoryEnum.HipJack);
				// Union drops duplicates by DynamicField equality and yields truss fields before
				// hip-jack fields. If both schemas share a name, the truss field's type and texts
				// are the ones kept.
				schemaFields = truss.Union(hipJack);
			}
			else if (reportingDataSet == ReportingDataSetsEnum.ProjectTrussTable)
			{
				schemaFields = GetSchemaFields(ProductCategoryEnum.GenericTruss);
			}
			else if (reportingDataSet == ReportingDataSetsEnum.ProjectHipJackTable)
			{
				schemaFields = GetSchemaFields(ProductCategoryEnum.HipJack);
			}

			foreach (DynamicField field in schemaFields)
			{
				// The name check keeps the four parallel lists aligned and stops a column already
				// added by other code from being registered twice.
				if (!fieldNames.Contains(field.Name))
				{
					fieldNames.Add(field.Name);
					fieldTypes.Add(field.Type);
					fieldDescriptions.Add(field.Description);
					fieldDisplayNames.Add(field.DisplayName);
					newFields.Add(field);
				}
			}
			return newFields;
		}

		/// <summary>
		/// Returns null when the name is missing from the dictionary or the field type is not
		/// string, double, float, bool or int. A malformed value throws the Parse method's
		/// FormatException instead of yielding null.
		/// </summary>
		internal object GetXMLFieldValue(DynamicField field, Dictionary<string, string> fieldDictionary)
		{
			object result = null;
			if (fieldDictionary.ContainsKey(field.Name))
			{
				string value = fieldDictionary[field.Name];
				if (field.Type == typeof(string))
				{
					result = value;
				}
				else if (field.Type == typeof(double) || field.Type == typeof(float))
				{
					// The invariant culture makes "12.5" parse the same on any machine. Float
					// fields are parsed as double too, so the boxed result is always a double.
					result = double.Parse(value, NumberFormatInfo.InvariantInfo);
					if (field.Name == "WindMaxTCDeadLoad" || field.Name == "WindMaxBCDeadLoad" ||
						field.Name == "TopChordSnowLoad" || field.Name == "WindVelocity")
					{
						// These four fields are rounded to three decimals, for example 12.34567
						// becomes 12.346. Math.Round without a mode rounds exact midpoints to the
						// even digit.
						result = Math.Round((double)result, 3);
					}
				}
				else if (field.Type == typeof(bool))
				{
					// bool.Parse accepts "True" or "false" in any letter case, but not "1" or "0".
					result = bool.Parse(value);
				}
				else if (field.Type == typeof(int))
				{
					// Unlike the double branch, int.Parse uses the current culture.
					result = int.Parse(value);
				}
			}
			return result;
		}

		/// <summary>
		/// Does nothing when the name already exists, so all four lists keep equal length. For
		/// resource key "PricingResultField_MaterialCost" it looks up
		/// "PricingResultField_MaterialCostDisplayName" and
		/// "PricingResultField_MaterialCostDescription".
		/// </summary>
		internal void AddField(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames, Type type, string name, string resourceKey)
		{
			if (!fieldNames.Contains(name))
			{
				fieldNames.Add(name);
				fieldTypes.Add(type);
				string displayName = GetResourceString($"{resourceKey}DisplayName", name);
				// The description lookup takes the display name just resolved as its second
				// argument, so the display-name lookup must come first.
				string description = GetResourceString($"{resourceKey}Description", displayName);
				fieldDisplayNames.Add(displayName);
				fieldDescriptions.Add(description);
			}
		}

		/// <summary>
		/// The column name is the address-type prefix with spaces removed, followed by the name. A
		/// prefix "Ship To" with name "City" gives "ShipToCity", so one base name can appear once
		/// per address type. The display name and the description are the same text: the prefix, a
		/// space, then the resource string.
		/// </summary>
		internal void AddField(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames, Type type, string name, string resourceKey, PostalAddressType addressType)
		{
			string prefix = GetAddressPrefix(addressType);
			// Only spaces are removed from the prefix. An unlisted address type gives an empty
			// prefix, so the name stays bare and the display text starts with a space.
			string fieldName = $"{prefix.Replace(" ", "")}{name}";

			if (!fieldNames.Contains(fieldName))
			{
				fieldNames.Add(fieldName);
				fieldTypes.Add(type);
				string displayName = $"{prefix} {ResourceHelper.GetResourceString(resourceKey)}";
				string description = $"{prefix} {ResourceHelper.GetResourceString(resourceKey)}";
				fieldDisplayNames.Add(displayName);
				fieldDescriptions.Add(description);
			}
		}

		/// <summary>
		/// Maps the three known address types to their resource keys and returns an empty string
		/// for any other value.
		/// </summary>
		private string GetAddressPrefix(PostalAddressType addressType)
		{
			switch (addressType)
			{
				case PostalAddressType.Shipping:
					return ResourceHelper.GetResourceString("ResultField_ShipToDisplayName");
				case PostalAddressType.Customer:
					return ResourceHelper.GetResourceString("ResultField_Customer");
				case PostalAddressType.Additional:
					return ResourceHelper.GetResourceString("Additional_Postal");
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// A direct pass-through to the data layer; the two strings come back exactly as that layer
		/// returns them.
		/// </summary>
		internal Tuple<string, string> GetSealReferenceNumber(long itemId)
		{
			return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Tuple<string, string>, DataProviderBC>(DataProviderBC.CustomFunction.GetSealReferenceNumber, itemId);
		}

		internal IEnumerable<StructureFileInfo> GetManagementSelectedFiles(long structureId)
		{
			return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<StructureFileInfo>, DataProviderBC>(DataProviderBC.CustomFunction.GetSelectedFiles, structureId);
		}

		/// <summary>
		/// Unlike GetManagementSelectedFiles, this takes the structure id as a string, and it is
		/// passed on unchanged.
		/// </summary>
		internal string GetProjectAttachmentPathFromStructuresId(string structureId)
		{
			return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<string, DataProviderBC>(DataProviderBC.CustomFunction.GetProjectAttachmentPathFromStructuresId, structureId);
		}

		/// <summary>
		/// Appends boxed pricing values in the same order and under the same conditions as
		/// AddPricingFields. Each value's position must match its column. By count: Estimation or
		/// EstimationSealed append 36 values, SalesOrderItem 31, FreightQuote 25, EstimationItem
		/// 22.
		/// </summary>
		internal void AddPricingData(List<object> fieldData, PricingData pricing, ReportingDataSetsEnum dataSetType)
		{
			// EstimationItem rows skip the whole cost block.
			if (dataSetType != ReportingDataSetsEnum.EstimationItem)
			{
				fieldData.Add(pricing.MaterialCost);
				// FreightQuote keeps MaterialCost and both delivery values but drops labor and
				// material adder.
				if (dataSetType != ReportingDataSetsEnum.FreightQuote)
				{
					fieldData.Add(pricing.LaborCost);
					if (dataSetType == ReportingDataSetsEnum.Estimation || dataSetType == ReportingDataSetsEnum.EstimationSealed)
					{
						fieldData.Add(pricing.MaterialAdderCost);
					}
				}
				fieldData.Add(pricing.DeliveryCost);
				fieldData.Add(pricing.DeliveryCostNotDistributed);
			}

			fieldData.Add(pricing.DiscountPercent);
			fieldData.Add(pricing.DiscountAmount);
			fieldData.Add(pricing.DiscountAmountNotDistributed);
			fieldData.Add(pricing.DiscountAllowancePercent);
			fieldData.Add(pricing.DiscountAllowanceAmount);
			fieldData.Add(pricing.DiscountAllowanceAmountNotDistributed);
			fieldData.Add(pricing.MarkupPercent);
			fieldData.Add(pricing.MarkupAmount);
			fieldData.Add(pricing.MarkupAmountNotDistributed);
			fieldData.Add(pricing.MarginPercent);
			fieldData.Add(pricing.MarginAmount);
			fieldData.Add(pricing.MarginAmountNotDistributed);
			fieldData.Add(pricing.UnitGrossPrice);
			fieldData.Add(pricing.UnitSellingPrice);
			fieldData.Add(pricing.UnitSellingPriceNotDistributed);

			// SalesOrderItem is the only dataset without a ContractPrice value.
			if (dataSetType != ReportingDataSetsEnum.SalesOrderItem)
			{
				fieldData.Add(pricing.ContractPrice);
			}

			// The work-unit group is left out for EstimationItem and FreightQuote. Within it, the
			// tax and total values are added only for Estimation and EstimationSealed.
			if (dataSetType != ReportingDataSetsEnum.EstimationItem && dataSetType != ReportingDataSetsEnum.FreightQuote)
			{
				fieldData.Add(pricing.WorkUnit);
				fieldData.Add(pricing.MarkupAmountPerWorkUnit);
				fieldData.Add(pricing.WorkUnitsToGetMarkup);
				fieldData.Add(pricing.CostAmountToBaseMarkupOn);
				fieldData.Add(pricing.CostAmountToBaseMarginOn);
				fieldData.Add(pricing.WorkUnitMarkupAmount);
				if (dataSetType == ReportingDataSetsEnum.Estimation || dataSetType == ReportingDataSetsEnum.EstimationSealed)
				{
					fieldData.Add(pricing.TaxAmount);
					fieldData.Add(pricing.PretaxSubtotal);
					fieldData.Add(pricing.TotalPrice);
				}
			}

			fieldData.Add(pricing.UnitPriceAdjustment);
			fieldData.Add(pricing.UnitPriceAdjustmentNotDistributed);
			fieldData.Add(pricing.LockedUnitSellingPrice);
			fieldData.Add(pricing.LockedUnitSellingPriceNotDistributed);
			fieldData.Add(pricing.LockedUnitPriceAdjustment);
			fieldData.Add(pricing.LockedUnitPriceAdjustmentNotDistributed);
		}

		/// <summary>
		/// Registers decimal columns that mirror AddPricingData branch by branch. Positional
		/// alignment holds only if none of these names is already in fieldNames, because AddField
		/// skips existing names while AddPricingData always appends.
		/// </summary>
		internal void AddPricingFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames, ReportingDataSetsEnum dataSetType)
		{
			if (dataSetType != ReportingDataSetsEnum.EstimationItem)
			{
				AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "MaterialCost", "PricingResultField_MaterialCost");
				if (dataSetType != ReportingDataSetsEnum.FreightQuote)
				{
					AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "LaborCost", "PricingResultField_LaborCost");
					if (dataSetType == ReportingDataSetsEnum.Estimation || dataSetType == ReportingDataSetsEnum.EstimationSealed)
					{
						AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "MaterialAdderCost", "PricingResultField_MaterialAdderCost");
					}
				}
				AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "DeliveryCost", "PricingResultField_DeliveryCost");
				AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "DeliveryCostNotDistributed", "PricingResultField_DeliveryCostNotDistributed");
			}
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "DiscountPercent", "PricingResultField_DiscountPercent");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "DiscountAmount", "PricingResultField_DiscountAmount");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "DiscountAmountNotDistributed", "PricingResultField_DiscountAmountNotDistributed");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "DiscountAllowancePercent", "PricingResultField_DiscountAllowancePercent");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "DiscountAllowanceAmount", "PricingResultField_DiscountAllowanceAmount");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "DiscountAllowanceAmountNotDistributed", "PricingResultField_DiscountAllowanceAmountNotDistributed");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "MarkupPercent", "PricingResultField_MarkupPercent");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "MarkupAmount", "PricingResultField_MarkupAmount");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "MarkupAmountNotDistributed", "PricingResultField_MarkupAmountNotDistributed");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "MarginPercent", "PricingResultField_MarginPercent");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "MarginAmount", "PricingResultField_MarginAmount");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "MarginAmountNotDistributed", "PricingResultField_MarginAmountNotDistributed");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "UnitGrossPrice", "PricingResultField_UnitGrossPrice");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "UnitSellingPrice", "PricingResultField_UnitSellingPrice");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "UnitSellingPriceNotDistributed", "PricingResultField_UnitSellingPriceNotDistributed");

			if (dataSetType != ReportingDataSetsEnum.SalesOrderItem)
			{
				AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "ContractPrice", "PricingResultField_ContractPrice");
			}

			if (dataSetType != ReportingDataSetsEnum.EstimationItem && dataSetType != ReportingDataSetsEnum.FreightQuote)
			{
				AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "WorkUnit", "PricingResultField_WorkUnit");
				AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "MarkupAmountPerWorkUnit", "PricingResultField_MarkupAmountPerWorkUnit");
				AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "WorkUnitsToGetMarkup", "PricingResultField_WorkUnitsToGetMarkup");
				AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "CostAmountToBaseMarkupOn", "PricingResultField_CostAmountToBaseMarkupOn");
				AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "CostAmountToBaseMarginOn", "PricingResultField_CostAmountToBaseMarginOn");
				AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "WorkUnitMarkupAmount", "PricingResultField_WorkUnitMarkupAmount");
				if (dataSetType == ReportingDataSetsEnum.Estimation || dataSetType == ReportingDataSetsEnum.EstimationSealed)
				{
					AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "TaxAmount", "PricingResultField_TaxAmount");
					AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "PretaxSubtotal", "PricingResultField_PretaxSubtotal");
					AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "TotalPrice", "PricingResultField_TotalPrice");
				}
			}

			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "UnitPriceAdjustment", "PricingResultField_UnitPriceAdjustment");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "UnitPriceAdjustmentNotDistributed", "PricingResultField_UnitPriceAdjustmentNotDistributed");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "LockedUnitSellingPrice", "PricingResultField_LockedUnitSellingPrice");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "LockedUnitSellingPriceNotDistributed", "PricingResultField_LockedUnitSellingPriceNotDistributed");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "LockedUnitPriceAdjustment", "PricingResultField_LockedUnitPriceAdjustment");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "LockedUnitPriceAdjustmentNotDistributed", "PricingResultField_LockedUnitPriceAdjustmentNotDistributed");
		}

		/// <summary>
		/// Appends the three invoicing values in the order AddInvoicingFields registers their
		/// columns.
		/// </summary>
		internal void AddInvoicingData(List<object> fieldData, InvoicingData invoicing)
		{
			fieldData.Add(invoicing.DepositAmount);
			fieldData.Add(invoicing.NetDueAmount);
			fieldData.Add(invoicing.BackChargeAmount);
		}

		/// <summary>
		/// All three columns are decimal, and their order must stay the same as the appends in
		/// AddInvoicingData.
		/// </summary>
		internal void AddInvoicingFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
		{
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "DepositAmount", "PricingResultField_DepositAmount");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "NetDueAmount", "PricingResultField_NetDueAmount");
			AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "BackChargeAmount", "PricingResultField_BackChargeAmount");
		}

		/// <summary>
		/// Clears fieldData first, so one list can be reused for each customer row. From then on
		/// every append is one column, in order. MainContact with its PersonnelData and
		/// EmailPhoneAndPostalData, BillingAddress, CompanyProfile and Financial must all be
		/// non-null, or a NullReferenceException is thrown.
		/// </summary>
		internal void AddCustomerData(CustomerData customer, List<object> fieldData, IList<string> additionalPhoneNumbers, IList<string> additionalPostalAddresses, IList<string> additionalBillingAddresses, IList<string> additionalEmailAddresses, ReportingDataSetsEnum dataSetType)
		{
			fieldData.Clear();

			AddCommonIdFieldsData(fieldData, customer);

			PersonnelData mainContact = customer.MainContact.PersonnelData;
			// A single value combines title, first name and last name through
			// DataProviderDAC.GetDisplayName.
			fieldData.Add(DataProviderDAC.GetDisplayName(mainContact.Title, mainContact.FirstName, mainContact.LastName)); //Main contact
			fieldData.Add(customer.MainContact.EmailPhoneAndPostalData.Phone);

			//Billing Address
			fieldData.Add(customer.BillingCompanyName);
			fieldData.Add(customer.BillingAddress.Line1);
			fieldData.Add(customer.BillingAddress.Line2);
			fieldData.Add(customer.BillingAddress.City);
			fieldData.Add(customer.BillingAddress.State);
			fieldData.Add(customer.BillingAddress.Code);
			fieldData.Add(customer.BillingAddress.Country);
			fieldData.Add(customer.BillingAddress.Type);

			// Company profile values follow the eight billing values, starting with the active
			// flag.
			fieldData.Add(customer.CompanyProfile.IsActive);
			fieldData.Add(customer.CompanyProfile.Name);
			fieldData.Add(customer.CompanyProfile.AlternateName);
			fieldData.Add(customer.CompanyProfile.CompanyID);

			// Type and Usage are appended only for the Customer dataset. Every later value moves
			// two places further on, so the column list for that dataset must include these two as
			// well.
			if (dataSetType == ReportingDataSetsEnum.Customer)
			{
				fieldData.Add(customer.CompanyProfile.Type);
				fieldData.Add(customer.Usage);
			}

			// These helpers are reached through Instance and append the company's contact values,
			// then its note values, before the website.
			Instance.AddEmailPhoneAndPostalData(fieldData, customer.CompanyProfile.EmailPhoneAndPostalData);
			Instance.AddNoteData(fieldData, customer.CompanyProfile.Note);
			fieldData.Add(customer.CompanyProfile.Website);

			// The eighteen financial values run from AccountSystemID to SecondaryTaxID, and their
			// order sets their column positions.
			fieldData.Add(customer.Financial.AccountSystemID);
			fieldData.Add(customer.Financial.PaymentType);
			fieldData.Add(customer.Financial.PaymentTerm);
			fieldData.Add(customer.Financial.CreditLimit);
			fieldData.Add(customer.Financial.IssueMethod);
			fieldData.Add(customer.Financial.CreditStatus);
			fieldData.Add(customer.Financial.CreditRating);
			fieldData.Add(customer.Financial.RelationshipRating);
			fieldData.Add(customer.Financial.TaxRateGroup);
			fieldData.Add(customer.Financial.TaxID);
			fieldData.Add(customer.Financial.IsTaxExempt);
			fieldData.Add(customer.Financial.IsTaxOnDelivery);
			fieldData.Add(customer.Financial.MarkupRateGroup);
			fieldData.Add(customer.Financial.DiscountRateGroup);
			fieldData.Add(customer.Financial.TradingCurrency);
			fieldData.Add(customer.Financial.SalesPerson);
			fieldData.Add(customer.Financial.SalesArea);
			fieldData.Add(customer.Financial.SecondaryTaxID);

			// Each call pairs the list passed in with the matching customer collection. The order
			// phone, postal, billing, email sets where these dynamic values land at the end of the
			// row.
			AddDynamicData(fieldData, additionalPhoneNumbers, customer.AdditionalPhoneNumbers);
			AddDynamicData(fieldData, additionalPostalAddresses, customer.AdditionalPostalAddresses);
			AddDynamicData(fieldData, additionalBillingAddresses, customer.AdditionalBillingAddresses);
			AddDynamicData(fieldData, additionalEmailAddresses, customer.AdditionalEmailAddresses);
		}
	}
}
