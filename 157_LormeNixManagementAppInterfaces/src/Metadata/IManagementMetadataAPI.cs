/*
 * Business object metadata and queries: selecting properties and their values, reading and running
 * searches and gadget queries, and working with the attachments, editable fields, lookups,
 * check-out and check-in of a result row owner. Selected properties pass between calls as XML
 * strings. DataContext is a settable property of the interface.
 */
using System;
using System.Collections.Generic;
using FilterConfiguration = LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Attachments;

namespace LormeNix.ManagementApp.Interfaces.Metadata
{
	public interface IManagementMetadataAPI
	{
		IBusinessObjectMetadataProperty SelectBusinessObjectProperty(Guid businessObjectMetadataId);

		/// <summary>
		/// xml is passed by ref, so the method can read and replace the caller's string.
		/// </summary>
		IBusinessObjectMetadataPropertyValue SelectBusinessObjectPropertyAndGetValue(Guid businessObjectMetadataId, Guid queriedObjectId, ref string xml);

		/// <summary>
		/// This call and the next read properties from the XML that
		/// GetAllSelectedBusinessAttributesXML produces from a property list.
		/// </summary>
		IList<IBusinessObjectMetadataProperty> GetSelectedBusinessObjectMetadataProperties(string selectedBusinessObjectMetadataPropertiesXML);

		IList<IBusinessObjectMetadataPropertyValue> GetSelectedBusinessObjectMetadataPropertyValues(string selectedBusinessObjectMetadataPropertiesXML, Guid queriedObjectId, Guid businessObjectMetadataId);

		string GetAllSelectedBusinessAttributesXML(IEnumerable<IBusinessObjectMetadataProperty> selectedBusinessObjectMetadataProperties, Guid businessObjectMetadataId);

		/// <summary>
		/// The defaults ask for gadget filters with AllQueryGadget display and interactiveOnly off.
		/// </summary>
		IReadOnlyList<Search> GetAvailableGadgetQueriesByUserId(Guid userId, FilterConfiguration.FilterType type = FilterConfiguration.FilterType.Gadget, FilterConfiguration.GadgetType displayType = FilterConfiguration.GadgetType.AllQueryGadget, bool interactiveOnly = false);

		IReadOnlyList<Search> GetAllQueries(SearchType queryType);

		QueryData GetQueryData(Guid searchId);

		/// <summary>
		/// searchText and queryFilters default to null.
		/// </summary>
		SearchDataResults GetGadgetQueryResult(Guid userId, Guid searchId, string searchText = null, QueryFilterData[] queryFilters = null);

		SearchDataResults GetQueryDataResult(Guid queryID);

		IDataContext DataContext { get; set; }

		SuiteInformation GetSuiteInformation();

		IEnumerable<Search> GetSearches(Guid userId, Guid[] businessObjMetadataIds = null);

		/// <summary>
		/// ownerDbId is a nullable long and defaults to null; fromMobilePortal defaults to false.
		/// </summary>
		SearchDataResults ExecuteSearch(Guid userId, Guid searchId, string searchText = null,
		    long? ownerDbId = null, QueryFilterData[] queryFilters = null, bool fromMobilePortal = false);

        /// <summary>
        /// Besides the list, seven out parameters return the root folder, an error message, the
        /// check-out and check-in permissions, and whether the structure is checked out.
        /// requiredLevelBOMDId is optional.
        /// </summary>
        List<AttachmentItem> GetAttachments(Guid userId, SearchDataRowOwner owner, out string rootFolderPath, out string errorMessage, out bool canCheckOut, out bool canCheckIn, out bool isStructureCheckedOut, Guid? requiredLevelBOMDId = null);
        byte[] GetAttachment(Guid userId, SearchDataRowOwner owner, string path);
        bool UploadAttachment(Guid userId, SearchDataRowOwner owner, string path, byte[] content);
        /// <summary>
        /// CheckOutStructure returns bytes and a file name; CheckInStructure takes content back for
        /// the same owner.
        /// </summary>
        byte[] CheckOutStructure(Guid userId, SearchDataRowOwner owner, out string errorMessage, out string fileName);
        bool CheckInStructure(Guid userId, SearchDataRowOwner owner, byte[] content, out string errorMessage);
		/// <summary>
		/// recostRequested defaults to true and isMobilePortal to false; errors come back through
		/// errorMessage.
		/// </summary>
		bool SetEditableItem(Guid userId, SearchDataRowOwner owner, SearchDataField item, object newVal, out string errorMessage, bool recostRequested = true, bool isMobilePortal = false);
        string[] GetLookupValues(Guid userId, SearchDataRowOwner owner, SearchDataField item);

        /// <summary>
        /// Works on the DataTable that the caller passes in, guided by fieldProps.
        /// </summary>
        void ConvertInternalValuesToDisplay(System.Data.DataTable table, List<SearchDataField> fieldProps);
        byte[] GetModelFile(SearchDataRowOwner owner, out string errorMessage, out string fileName);
    }
}
