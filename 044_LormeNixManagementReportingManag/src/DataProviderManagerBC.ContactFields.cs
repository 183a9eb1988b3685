/*
 * Builds the column layout and the row values that the reporting data provider exposes for company
 * records (customer, branch and builder) and for reusable blocks: delivery area, postal address,
 * notes, facilities, personnel and contact details. Each "Fields" method adds one entry per column
 * to four parallel lists (names, types, description keys, display names) through AddField. Each
 * matching "Data" method appends one record's values to a List<object> in the same order. The
 * larger methods call the block methods in a fixed sequence, so columns and values line up only
 * while both sides call the same blocks in the same order. Additional phone, postal, billing and
 * email entries come after all fixed columns and are driven by lists that the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.Enums;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Management.Reporting.Entities.DataItems;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
  /// <summary>
  /// This class implements IExposeManagementDataProvider to expose its field list and allow retrieving
  /// data from a Management source.
  /// </summary>
  public partial class DataProviderManagerBC : IExposeManagementDataProvider, IDataProviderManagerBC
  {
    #region Instance Members
    /// <summary>
    /// Adds the customer fields.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="queryParameters">The query parameters.</param>
    /// <param name="fieldNames">The field names.</param>
    /// <param name="fieldTypes">The field types.</param>
    /// <param name="fieldDescriptions">The field descriptions.</param>
    /// <param name="fieldDisplayNames">The field display names.</param>
    /// <param name="additionalPhoneNumbers">The additional phone numbers.</param>
    /// <param name="additionalPostalAddresses">The additional postal addresses.</param>
    /// <param name="additionalBillingAddresses">The additional billing addresses.</param>
    /// <param name="additionalEmailAddresses">The additional email addresses.</param>
    /// <param name="dataSetType">Type of the data set.</param>
    internal void AddCustomerFields(LormeNixOutputCommand command, IList<Tuple<QueryParameterObjectEnum, object>> queryParameters, List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames, IList<string> additionalPhoneNumbers, IList<string> additionalPostalAddresses, IList<string> additionalBillingAddresses, IList<string> additionalEmailAddresses, ReportingDataSetsEnum dataSetType)
    {
      // Customer columns begin with the shared id columns from AddCommonIdFields, followed by the
      // main contact and the primary billing address. Every AddField call adds one entry to each
      // of the four lists, which keeps them the same length.
      AddCommonIdFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
      // The main contact name is one column here, while the builder data side builds its value
      // from title, first name and last name.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MainContactName", "CompanyField_MainContactName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MainContactPhone", "CompanyField_MainContactPhone");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingCompanyName", "CompanyField_BillingCompanyName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressLine1", "CompanyField_BillingAddressLine1");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressLine2", "CompanyField_BillingAddressLine2");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressCity", "CompanyField_BillingAddressCity");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressState", "CompanyField_BillingAddressState");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressCode", "CompanyField_BillingAddressCode");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressCountry", "CompanyField_BillingAddressCountry");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressType", "CompanyField_BillingAddressType");
      // IsActive, TaxExempt and TaxOnDelivery are declared bool and CreditLimit is declared
      // decimal; every other customer column in this method is a string.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "IsActive", "CommonField_IsActive");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Name", "ResultField_Name");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "AlternateName", "CompanyField_CompanyAlternateName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "CompanyID", "CompanyField_CompanyID");

      // Only the Branch data set gets CompanyType and CompanyUsage, placed directly after
      // CompanyID. Other data set types leave them out, so every later column sits two positions
      // earlier than in a Branch layout.
      if (dataSetType == ReportingDataSetsEnum.Branch)
      {
        AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "CompanyType", "CompanyField_CompanyType");
        AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "CompanyUsage", "CompanyField_CompanyUsage");
      }

      // The eleven contact columns and two note columns come from the shared block methods.
      // Changing either block therefore changes the customer layout, the builder layout and any
      // other layout that uses it.
      AddEmailPhoneAndPostalFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
      AddNoteFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Website", "CompanyField_Website");
      // The financial columns run from AccountSystemID to SecondaryTaxID. SalesArea uses an
      // employee-prefixed description key; the others use company keys.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "AccountSystemID", "CompanyField_AccountSystemID");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PaymentType", "CompanyField_PaymentType");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PaymentTerm", "CompanyField_PaymentTerm");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "CreditLimit", "CompanyField_CreditLimit");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "IssueMethod", "CompanyField_IssueMethod");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "CreditStatus", "CompanyField_CreditStatus");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "CreditRating", "CompanyField_CreditRating");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "RelationshipRating", "CompanyField_RelationshipRating");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "TaxRateGroup", "CompanyField_TaxRateGroup");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "TaxID", "CompanyField_TaxID");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "TaxExempt", "CompanyField_TaxExempt");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "TaxOnDelivery", "CompanyField_TaxOnDelivery");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MarkupRateGroup", "CompanyField_MarkupRateGroup");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "DiscountRateGroup", "CompanyField_DiscountRateGroup");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "TradingCurrency", "CompanyField_TradingCurrency");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "SalesPerson", "CompanyField_SalesPerson");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "SalesArea", "EmployeeField_SalesArea");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "SecondaryTaxID", "CompanyField_SecondaryTaxID");

      // Dynamic columns are added after all fixed columns, in this order: additional phone
      // numbers, postal addresses, billing addresses, then email addresses. Each group has its own
      // query parameter kind and its own caller-supplied list.
      AddQueryParameterFields(command, QueryParameterObjectEnum.CompanyAdditionalPhoneNumber, additionalPhoneNumbers, queryParameters, fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, false);
      AddQueryParameterFields(command, QueryParameterObjectEnum.CompanyAdditionalPostalAddress, additionalPostalAddresses, queryParameters, fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, false);
      AddQueryParameterFields(command, QueryParameterObjectEnum.CompanyAdditionalBillingAddress, additionalBillingAddresses, queryParameters, fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, false);
      AddQueryParameterFields(command, QueryParameterObjectEnum.CompanyAdditionalEmailAddress, additionalEmailAddresses, queryParameters, fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, false);
    }

    /// <summary>
    /// Adds the builder data.
    /// </summary>
    /// <param name="builder">The builder.</param>
    /// <param name="fieldData">The field data.</param>
    /// <param name="additionalPhoneNumbers">The additional phone numbers.</param>
    /// <param name="additionalPostalAddresses">The additional postal addresses.</param>
    /// <param name="additionalBillingAddresses">The additional billing addresses.</param>
    /// <param name="additionalEmailAddresses">The additional email addresses.</param>
    /// <param name="dataSetType">Type of the data set.</param>
    internal void AddBuilderData(BuilderData builder, List<object> fieldData, IList<string> additionalPhoneNumbers, IList<string> additionalPostalAddresses, IList<string> additionalBillingAddresses, IList<string> additionalEmailAddresses, ReportingDataSetsEnum dataSetType)
    {
      // The list is cleared first so one instance can be reused for each record. Without this, the
      // previous builder's values would stay at the front and shift every column of the new row.
      fieldData.Clear();
      // Values are appended in exactly the column order declared by AddBuilderFields: ids, main
      // contact, billing address, profile, contact block, notes, website, financial values, then
      // the four dynamic groups.
      AddCommonIdFieldsData(fieldData, builder);

      // MainContact and its PersonnelData are read without a null check, so a builder with no main
      // contact throws here instead of leaving an empty cell.
      PersonnelData personnelData = builder.MainContact.PersonnelData;

      // The single MainContactName cell is filled by passing title, first name and last name to
      // DataProviderDAC.GetDisplayName.
      fieldData.Add(DataProviderDAC.GetDisplayName(personnelData.Title, personnelData.FirstName, personnelData.LastName));
      // The MainContactPhone cell reads the main contact's own phone, not the company profile's
      // phone, which comes later in the contact block.
      fieldData.Add(builder.MainContact.EmailPhoneAndPostalData.Phone);
      fieldData.Add(builder.BillingCompanyName);
      // Seven billing address values, Line1 through Type, fill the seven BillingAddress columns in
      // the same sequence.
      fieldData.Add(builder.BillingAddress.Line1);
      fieldData.Add(builder.BillingAddress.Line2);
      fieldData.Add(builder.BillingAddress.City);
      fieldData.Add(builder.BillingAddress.State);
      fieldData.Add(builder.BillingAddress.Code);
      fieldData.Add(builder.BillingAddress.Country);
      fieldData.Add(builder.BillingAddress.Type);
      // The profile values IsActive, Name, AlternateName and CompanyID fill the four columns
      // declared just before the contact block.
      fieldData.Add(builder.CompanyProfile.IsActive);
      fieldData.Add(builder.CompanyProfile.Name);
      fieldData.Add(builder.CompanyProfile.AlternateName);
      fieldData.Add(builder.CompanyProfile.CompanyID);

      // The eleven contact values and two note values come from the company profile, not from the
      // main contact. They line up with AddEmailPhoneAndPostalFields and AddNoteFields.
      Instance.AddEmailPhoneAndPostalData(fieldData, builder.CompanyProfile.EmailPhoneAndPostalData);
      Instance.AddNoteData(fieldData, builder.CompanyProfile.Note);

      // Website sits between the notes and the financial values, matching its column position in
      // AddBuilderFields.
      fieldData.Add(builder.CompanyProfile.Website);
      // Eighteen financial values follow in the order of the financial columns. IsTaxExempt and
      // IsTaxOnDelivery fill the TaxExempt and TaxOnDelivery columns.
      fieldData.Add(builder.Financial.AccountSystemID);
      fieldData.Add(builder.Financial.PaymentType);
      fieldData.Add(builder.Financial.PaymentTerm);
      // CreditLimit fills the column declared as decimal; the values either side of it fill string
      // columns.
      fieldData.Add(builder.Financial.CreditLimit);
      fieldData.Add(builder.Financial.IssueMethod);
      fieldData.Add(builder.Financial.CreditStatus);
      fieldData.Add(builder.Financial.CreditRating);
      fieldData.Add(builder.Financial.RelationshipRating);
      fieldData.Add(builder.Financial.TaxRateGroup);
      fieldData.Add(builder.Financial.TaxID);
      fieldData.Add(builder.Financial.IsTaxExempt);
      fieldData.Add(builder.Financial.IsTaxOnDelivery);
      fieldData.Add(builder.Financial.MarkupRateGroup);
      fieldData.Add(builder.Financial.DiscountRateGroup);
      fieldData.Add(builder.Financial.TradingCurrency);
      fieldData.Add(builder.Financial.SalesPerson);
      fieldData.Add(builder.Financial.SalesArea);
      fieldData.Add(builder.Financial.SecondaryTaxID);

      // Each additional-item collection on the builder is cast to Dictionary<string, object>, so
      // any other runtime type throws InvalidCastException. The four calls run in the same phone,
      // postal, billing, email order in which the dynamic columns are declared.
      AddDynamicData(fieldData, additionalPhoneNumbers, (Dictionary<string, object>)builder.AdditionalPhoneNumbers);
      AddDynamicData(fieldData, additionalPostalAddresses, (Dictionary<string, object>)builder.AdditionalPostalAddresses);
      AddDynamicData(fieldData, additionalBillingAddresses, (Dictionary<string, object>)builder.AdditionalBillingAddresses);
      AddDynamicData(fieldData, additionalEmailAddresses, (Dictionary<string, object>)builder.AdditionalEmailAddresses);
    }

    /// <summary>
    /// Adds the builder fields.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="queryParameters">The query parameters.</param>
    /// <param name="fieldNames">The field names.</param>
    /// <param name="fieldTypes">The field types.</param>
    /// <param name="fieldDescriptions">The field descriptions.</param>
    /// <param name="fieldDisplayNames">The field display names.</param>
    /// <param name="additionalPhoneNumbers">The additional phone numbers.</param>
    /// <param name="additionalPostalAddresses">The additional postal addresses.</param>
    /// <param name="additionalBillingAddresses">The additional billing addresses.</param>
    /// <param name="additionalEmailAddresses">The additional email addresses.</param>
    /// <param name="dataSetType">Type of the data set.</param>
    internal void AddBuilderFields(LormeNixOutputCommand command, IList<Tuple<QueryParameterObjectEnum, object>> queryParameters, List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames, IList<string> additionalPhoneNumbers, IList<string> additionalPostalAddresses, IList<string> additionalBillingAddresses, IList<string> additionalEmailAddresses, ReportingDataSetsEnum dataSetType)
    {
      // Builder columns match the customer layout without the Branch-only CompanyType and
      // CompanyUsage pair. AddBuilderData fills them in the same sequence, so any column added,
      // removed or moved here needs the same change there.
      AddCommonIdFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MainContactName", "CompanyField_MainContactName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MainContactPhone", "CompanyField_MainContactPhone");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingCompanyName", "CompanyField_BillingCompanyName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressLine1", "CompanyField_BillingAddressLine1");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressLine2", "CompanyField_BillingAddressLine2");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressCity", "CompanyField_BillingAddressCity");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressState", "CompanyField_BillingAddressState");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressCode", "CompanyField_BillingAddressCode");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressCountry", "CompanyField_BillingAddressCountry");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "BillingAddressType", "CompanyField_BillingAddressType");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "IsActive", "CommonField_IsActive");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Name", "ResultField_Name");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "AlternateName", "CompanyField_CompanyAlternateName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "CompanyID", "CompanyField_CompanyID");
      // The contact and note blocks come straight after CompanyID; AddBuilderData fills them from
      // the company profile at the same position.
      AddEmailPhoneAndPostalFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
      AddNoteFields(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames);
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Website", "CompanyField_Website");
      // The eighteen financial columns keep the same names, types and description keys as the
      // customer layout.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "AccountSystemID", "CompanyField_AccountSystemID");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PaymentType", "CompanyField_PaymentType");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PaymentTerm", "CompanyField_PaymentTerm");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(decimal), "CreditLimit", "CompanyField_CreditLimit");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "IssueMethod", "CompanyField_IssueMethod");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "CreditStatus", "CompanyField_CreditStatus");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "CreditRating", "CompanyField_CreditRating");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "RelationshipRating", "CompanyField_RelationshipRating");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "TaxRateGroup", "CompanyField_TaxRateGroup");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "TaxID", "CompanyField_TaxID");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "TaxExempt", "CompanyField_TaxExempt");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "TaxOnDelivery", "CompanyField_TaxOnDelivery");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MarkupRateGroup", "CompanyField_MarkupRateGroup");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "DiscountRateGroup", "CompanyField_DiscountRateGroup");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "TradingCurrency", "CompanyField_TradingCurrency");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "SalesPerson", "CompanyField_SalesPerson");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "SalesArea", "EmployeeField_SalesArea");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "SecondaryTaxID", "CompanyField_SecondaryTaxID");

      // The four dynamic groups come last. Their column count depends on the supplied lists, while
      // every fixed column before them keeps its position.
      AddQueryParameterFields(command, QueryParameterObjectEnum.CompanyAdditionalPhoneNumber, additionalPhoneNumbers, queryParameters, fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, false);
      AddQueryParameterFields(command, QueryParameterObjectEnum.CompanyAdditionalPostalAddress, additionalPostalAddresses, queryParameters, fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, false);
      AddQueryParameterFields(command, QueryParameterObjectEnum.CompanyAdditionalBillingAddress, additionalBillingAddresses, queryParameters, fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, false);
      AddQueryParameterFields(command, QueryParameterObjectEnum.CompanyAdditionalEmailAddress, additionalEmailAddresses, queryParameters, fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, false);
    }

    /// <summary>
    /// Adds the delivery area data.
    /// </summary>
    /// <param name="fieldData">The field data.</param>
    /// <param name="deliveryArea">The delivery area.</param>
    internal void AddDeliveryAreaData(List<object> fieldData, DeliveryAreaData deliveryArea)
    {
      // Appends nine delivery-area values in the order that AddDeliveryAreaFields declares its
      // columns.
      fieldData.Add(deliveryArea.SiteName);
      fieldData.Add(deliveryArea.LotNumber);
      fieldData.Add(deliveryArea.Subdivision);
      // The DeliveryArea value fills the column named SalesDeliveryAreaName, so the column name
      // and the property name differ.
      fieldData.Add(deliveryArea.DeliveryArea);
      fieldData.Add(deliveryArea.ValidDeliveryDays);
      fieldData.Add(deliveryArea.Latitude);
      fieldData.Add(deliveryArea.Longitude);
      // The plain delivery note comes before its formatted form, matching the last two columns of
      // AddDeliveryAreaFields.
      fieldData.Add(deliveryArea.DeliveryNote);
      fieldData.Add(deliveryArea.DeliveryFormattedNote);
    }

    /// <summary>
    /// Adds the delivery area fields.
    /// </summary>
    /// <param name="fieldNames">The field names.</param>
    /// <param name="fieldTypes">The field types.</param>
    /// <param name="fieldDescriptions">The field descriptions.</param>
    /// <param name="fieldDisplayNames">The field display names.</param>
    internal void AddDeliveryAreaFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
    {
      // Declares nine string columns. The fourth is named SalesDeliveryAreaName and uses the
      // ResultField_DeliveryArea description key. Latitude and Longitude are also declared as
      // strings.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "SiteName", "ResultField_SiteName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "LotNumber", "ResultField_LotNumber");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Subdivision", "ResultField_Subdivision");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "SalesDeliveryAreaName", "ResultField_DeliveryArea");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "ValidDeliveryDays", "ResultField_ValidDeliveryDays");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Latitude", "ResultField_Latitude");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Longitude", "ResultField_Longitude");
      // The two delivery note columns use CommonField description keys, while the columns above
      // use ResultField keys.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "DeliveryNote", "CommonField_DeliveryNote");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "DeliveryFormattedNote", "CommonField_DeliveryFormattedNote");
    }

    /// <summary>
    /// Adds the postal fields.
    /// </summary>
    /// <param name="fieldNames">The field names.</param>
    /// <param name="fieldTypes">The field types.</param>
    /// <param name="fieldDescriptions">The field descriptions.</param>
    /// <param name="fieldDisplayNames">The field display names.</param>
    /// <param name="addressType">Type of the address.</param>
    internal void AddPostalFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames, PostalAddressType addressType)
    {
      // Each postal column passes addressType on to AddField, so the same five columns can be
      // declared for different kinds of address.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "AddressLine1", "Additional_PostalAddress_Line1", addressType);
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "AddressLine2", "Additional_PostalAddress_Line2", addressType);
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "City", "Additional_PostalAddress_City", addressType);
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "State", "Additional_PostalAddress_State", addressType);

      // The Code column's description key depends on the address kind. Billing addresses use
      // Additional_PostalAddress_Code and every other type uses CommonField_PostalCodeDisplayName.
      // The column name is Code either way, so the value order in AddPostalData does not change.
      if (addressType == PostalAddressType.Billing)
      {
        AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Code", "Additional_PostalAddress_Code", addressType);
      }
      else
      {
        AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Code", "CommonField_PostalCodeDisplayName", addressType);
      }
    }

    /// <summary>
    /// Adds the postal data.
    /// </summary>
    /// <param name="fieldData">The field data.</param>
    /// <param name="postalData">The postal data.</param>
    internal void AddPostalData(List<object> fieldData, PostalData postalData)
    {
      // Appends five values in the order Line1, Line2, City, State, Code, matching the five
      // columns of AddPostalFields for any address type.
      fieldData.Add(postalData.Line1);
      fieldData.Add(postalData.Line2);
      fieldData.Add(postalData.City);
      fieldData.Add(postalData.State);
      fieldData.Add(postalData.Code);
    }

    /// <summary>
    /// Adds the note data.
    /// </summary>
    /// <param name="fieldData">The field data.</param>
    /// <param name="note">The note.</param>
    internal void AddNoteData(List<object> fieldData, NoteData note)
    {
      // Appends the plain note, then the formatted note, matching the Note and FormattedNote
      // columns of AddNoteFields.
      fieldData.Add(note.Note);
      fieldData.Add(note.FormattedNote);
    }

    /// <summary>
    /// Adds the note fields.
    /// </summary>
    /// <param name="fieldNames">The field names.</param>
    /// <param name="fieldTypes">The field types.</param>
    /// <param name="fieldDescriptions">The field descriptions.</param>
    /// <param name="fieldDisplayNames">The field display names.</param>
    internal void AddNoteFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
    {
      // Declares two string columns, shared by the customer and builder layouts just before
      // Website.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Note", "CommonField_Note");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "FormattedNote", "CommonField_FormattedNote");
    }

    /// <summary>
    /// Adds the facility data.
    /// </summary>
    /// <param name="fieldData">The field data.</param>
    /// <param name="facilityReferenceTypeData">The facility reference type data.</param>
    internal void AddFacilityData(List<object> fieldData, FacilityReferenceTypeData facilityReferenceTypeData)
    {
      // Appends the design, manufacturing and shipping facility names in the order of
      // AddFacilityFields.
      fieldData.Add(facilityReferenceTypeData.DesignFacilityName);
      fieldData.Add(facilityReferenceTypeData.ManufacturingFacilityName);
      fieldData.Add(facilityReferenceTypeData.ShippingFacilityName);
    }

    /// <summary>
    /// Adds the facility fields.
    /// </summary>
    /// <param name="fieldNames">The field names.</param>
    /// <param name="fieldTypes">The field types.</param>
    /// <param name="fieldDescriptions">The field descriptions.</param>
    /// <param name="fieldDisplayNames">The field display names.</param>
    internal void AddFacilityFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
    {
      // The column names drop the Name suffix of the data properties; for example, DesignFacility
      // is filled from DesignFacilityName.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "DesignFacility", "ResultField_DesignFacility");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "ManufacturingFacility", "ResultField_ManufacturingFacility");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "ShippingFacility", "ResultField_ShippingFacility");
    }

    /// <summary>
    /// Adds the personnel data.
    /// </summary>
    /// <param name="fieldData">The field data.</param>
    /// <param name="personnelInfo">The personnel info.</param>
    internal void AddPersonnelData(List<object> fieldData, PersonnelData personnelInfo)
    {
      // Appends ten values in the column order of AddPersonnelFields: Alias through Title, then
      // FullName and UserIDNumber. IsActive is the third value.
      fieldData.Add(personnelInfo.Alias);
      fieldData.Add(personnelInfo.FirstName);
      fieldData.Add(personnelInfo.IsActive);
      fieldData.Add(personnelInfo.JobTitle);
      fieldData.Add(personnelInfo.LastName);
      fieldData.Add(personnelInfo.MiddleName);
      fieldData.Add(personnelInfo.Suffix);
      fieldData.Add(personnelInfo.Title);

      // FullName and UserIDNumber come after the eight individual name and status values, matching
      // the last two columns declared in AddPersonnelFields.
      fieldData.Add(personnelInfo.FullName);
      fieldData.Add(personnelInfo.UserIDNumber);
    }

    /// <summary>
    /// Adds the personnel fields.
    /// </summary>
    /// <param name="fieldNames">The field names.</param>
    /// <param name="fieldTypes">The field types.</param>
    /// <param name="fieldDescriptions">The field descriptions.</param>
    /// <param name="fieldDisplayNames">The field display names.</param>
    internal void AddPersonnelFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
    {
      // IsActive is declared bool and is the only non-string personnel column. As the third
      // column, it must stay aligned with the third value in AddPersonnelData.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Alias", "CommonField_Alias");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "FirstName", "CommonField_FirstName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(bool), "IsActive", "CommonField_IsActive");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "JobTitle", "CommonField_JobTitle");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "LastName", "CommonField_LastName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "MiddleName", "CommonField_MiddleName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Suffix", "CommonField_Suffix");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Title", "CommonField_Title");

      // FullName and UserIDNumber are declared after Title, so inserting a column above them
      // shifts both in every row.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "FullName", "CommonField_FullName");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "UserIDNumber", "CommonField_UserIDNumber");
    }

    /// <summary>
    /// Adds the email phone and postal data.
    /// </summary>
    /// <param name="fieldData">The field data.</param>
    /// <param name="emailPhoneAndPostalInfo">The email phone and postal info.</param>
    internal void AddEmailPhoneAndPostalData(List<object> fieldData, EmailPhoneAndPostalData emailPhoneAndPostalInfo)
    {
      fieldData.Add(emailPhoneAndPostalInfo.Email);
      fieldData.Add(emailPhoneAndPostalInfo.EmailType);
      fieldData.Add(emailPhoneAndPostalInfo.Phone);
      fieldData.Add(emailPhoneAndPostalInfo.PhoneType);
      fieldData.Add(emailPhoneAndPostalInfo.PostalAddressLn1);
      fieldData.Add(emailPhoneAndPostalInfo.PostalAddressLn2);
      fieldData.Add(emailPhoneAndPostalInfo.PostalAddressType);
      fieldData.Add(emailPhoneAndPostalInfo.PostalCity);
      fieldData.Add(emailPhoneAndPostalInfo.PostalCode);
      fieldData.Add(emailPhoneAndPostalInfo.PostalCountry);
      fieldData.Add(emailPhoneAndPostalInfo.PostalState);
    }

    /// <summary>
    /// Adds the email phone and postal fields.
    /// </summary>
    /// <param name="fieldNames">The field names.</param>
    /// <param name="fieldTypes">The field types.</param>
    /// <param name="fieldDescriptions">The field descriptions.</param>
    /// <param name="fieldDisplayNames">The field display names.</param>
    internal void AddEmailPhoneAndPostalFields(List<string> fieldNames, List<Type> fieldTypes, List<string> fieldDescriptions, List<string> fieldDisplayNames)
    {
      // In the postal columns, type comes before city and country before state.
      // AddEmailPhoneAndPostalData uses the same order, so a reorder must be made in both methods.
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Email", "CommonField_Email");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "EmailType", "CommonField_EmailType");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "Phone", "CommonField_Phone");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PhoneType", "CommonField_PhoneType");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PostalAddressLn1", "CommonField_PostalAddressLn1");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PostalAddressLn2", "CommonField_PostalAddressLn2");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PostalAddressType", "CommonField_PostalAddressType");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PostalCity", "CommonField_PostalCity");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PostalCode", "CommonField_PostalCode");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PostalCountry", "CommonField_PostalCountry");
      AddField(fieldNames, fieldTypes, fieldDescriptions, fieldDisplayNames, typeof(string), "PostalState", "CommonField_PostalState");
    }

    /// <summary>
    /// Adds the components breakdown fields for component item.
    /// </summary>
    /// <param name="fieldData">The field data.</param>
    /// <param name="pieceDetailsData">The piece details data.</param>
    /// <param name="dataSetType">Type of the data set.</param>
    internal void AddComponentsBreakdownFieldsForComponentItem(List<object> fieldData, PieceDetailsData pieceDetailsData, ReportingDataSetsEnum dataSetType)
    {
      // Appends four values to fieldData. If pieceDetailsData is null, each value is 0f, so the
      // row still gets all four cells. Otherwise the values are lumber cost, plate cost, PosiStrut
      // quantity and PosiStrut cost, in that order.
      fieldData.Add(pieceDetailsData == null ? 0f : pieceDetailsData.LumberCost);
      fieldData.Add(pieceDetailsData == null ? 0f : pieceDetailsData.PlateCost);
      fieldData.Add(pieceDetailsData == null ? 0f : pieceDetailsData.PosiStrutQuantity);
      fieldData.Add(pieceDetailsData == null ? 0f : pieceDetailsData.PosiStrutCost);
    }
    #endregion
  }
}
