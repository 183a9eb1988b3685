using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Libraries.BusinessLogic;
using System.IO;
using LormeNix.Libraries.Utilities;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;
using LormeNix.Integration.Utilities;
using LormeNix.Geometry;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Validation;
using LormeNix.Persistence.Utilities;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Infrastructure.ManagerBC
{
    public static class TrussLibraryManagerBC
    {
        public static Guid GetTrussLibraryBlockID(IOrganization org)
        {
            Guid guid;

            OrganizationManagerBC orgBC = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>();
            // A null org starts the search at the root organization. Otherwise the search walks up
            // through parent organizations, and the first costing block found wins, so a child's
            // own block overrides an ancestor's.
            IOrganization currentOrg = org ?? orgBC.GetRootOrganization();
            while (currentOrg != null)
            {
                if (FindCostingBlockID(currentOrg, out guid))
                {
                    return guid;
                }

                currentOrg = orgBC.Get(currentOrg.ParentId);
            }

            // This is reached only when neither the organization nor any ancestor has a costing
            // block, that is, when orgBC.Get returns null for the parent.
            throw new Exception("A costing block could not be found.");
        }

        public static Guid GetTrussLibraryBlockID(Guid organziationID)
        {
            OrganizationManagerBC orgBC = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>();
            var org = orgBC.Get(organziationID);

            return GetTrussLibraryBlockID(org);
        }

        static bool FindCostingBlockID(IOrganization org, out Guid blockID)
        {
            blockID = Guid.Empty;

            // Only the first block of the costing type is used, even if an organization has more
            // than one.
            foreach (var block in org.Blocks)
            {
                if (ConfigurationBlockTypeIds.Costing == block.BlockTypeId)
                {
                    blockID = block.Id;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets all the trusses in store.
        /// </summary>
        /// <returns> An list of TrussMetadata</returns>
        public static IEnumerable<TrussMetaData> GetAllTrusses(Guid blocksID)
        {
            var trussLibraryFields = TrussLibraryFieldManagerBC.GetAllByContextType(ContextTypes.Truss, true);
            var trussLibraryValues = TrussLibraryValueManagerBC.GetAll(blocksID);
            var fieldDictionary = TrussLibraryFieldBC.CreateTrussLibraryFieldDictionary(trussLibraryFields);
            var results = CreateTrussMetaDataFromQuery(trussLibraryValues, fieldDictionary);
            return results;
        }

        /// <summary>
        /// Gets all the trusses in store from a specific criteria
        /// </summary>
        /// <param name="blocksID">blocksID</param>
        /// <param name="trussGuids">criteria for trusses</param>
        /// <param name="showObsoleteTrusses">optional flag indicating if obsolete trusses should be shown</param>
        /// <returns>an list of TrussMetadata</returns>
        public static IEnumerable<TrussMetaData> GetTrussesFromCriteria(Guid blocksID, IEnumerable<Guid> trussGuids, bool showObsoleteTrusses = true)
        {
            var trussLibraryFields = TrussLibraryFieldManagerBC.GetAllByContextType(ContextTypes.Truss, true);
            var fieldDictionary = TrussLibraryFieldBC.CreateTrussLibraryFieldDictionary(trussLibraryFields);

            var guidIsObsolete = PropertyNameType.IsObsolete.GetGuid();
            var trussValues = new List<TrussLibraryValue>();

            foreach (var guid in trussGuids)
            {
                var isObsolete = TrussLibraryValueManagerBC.GetValue(guidIsObsolete, guid, blocksID);
                // A truss with no stored IsObsolete value is always left out, even when obsolete
                // trusses are requested. Otherwise it is kept when the stored text equals
                // false.ToString() ("False"), or when showObsoleteTrusses is true.
                if (isObsolete != null && (isObsolete.StringValue == false.ToString() || showObsoleteTrusses))
                {
                    //Only show trusses that are NOT obsolete, unless obsolete trusses are requested
                    trussValues.AddRange(TrussLibraryValueManagerBC.GetTrussLibraryValuesForSingleTruss(guid, blocksID));
                }
            }

            var results = CreateTrussMetaDataFromQuery(trussValues, fieldDictionary);
            return results;
        }

        private static IEnumerable<TrussMetaData> CreateTrussMetaDataFromQuery(IEnumerable<TrussLibraryValue> trussLibraryValues, Dictionary<Guid, TrussLibraryField> trussLibraryFieldTable)
        {
            // Values are grouped by ComponentFilesID, so each group holds every stored property of
            // one truss and becomes one TrussMetaData. The grouping runs at once, but the outer
            // Select stays lazy, so metadata objects are built again on each enumeration.
            IEnumerable<IEnumerable<TrussLibraryValue>> groupedByVersion = trussLibraryValues.GroupBy(tlv => tlv.ComponentFilesID).Select(gp => gp.ToArray()).ToArray();
            return groupedByVersion.Select<IEnumerable<TrussLibraryValue>, TrussMetaData>(trussValues => new TrussMetaData(trussValues, trussLibraryFieldTable));
        }

        public static IList<BrokenRule> AddTrussToLibrary(TrussMetaData trussToAdd, Guid blocksID, bool allowDuplicateTrusses, string selectedLibraryName)
        {
            if (trussToAdd == null)
            {
                throw new ArgumentNullException("trussToAdd");
            }

            IList<BrokenRule> results = ValidateAddTrussToLibraryAllowed(trussToAdd, blocksID, allowDuplicateTrusses, selectedLibraryName);
            if (results.Count == 0)
            {
                var trussProperties = trussToAdd.GetValues(blocksID);

                // The truss file is written first. Property values are stored only when that write
                // reports no broken rules, so a failed write leaves no orphan values. If PutAll
                // fails, the written file stays in place.
                results = WriteTrussToDB(trussProperties, trussToAdd);
                if (results.Count == 0)
                {
                    TrussLibraryValueManagerBC.PutAll(trussToAdd.TrussObject, trussToAdd.ITruss_Stream, trussProperties);
                }
            }

            return results;
        }

        private static IList<BrokenRule> WriteTrussToDB(IEnumerable<TrussLibraryValue> trussProperties, TrussMetaData trussToAdd)
        {
            // The file path is the label with a ".tre" extension under a leading backslash. Labels
            // are not cleaned here, so any path characters in the label pass through unchanged.
            string path = string.Format(@"\{0}.tre", trussToAdd.Label);
            var results = TrussAPI.Instance.Write(WriteModes.Insert, trussToAdd.ITruss_Stream, path, trussToAdd.TrussID);

            return results;
        }

        public static void DeleteTrussFromLibrary(TrussMetaData trussToRemove, Guid blocksID)
        {
            if (trussToRemove == null)
            {
                throw new ArgumentNullException("trussToRemove");
            }

            // Stored values are removed before the truss file. If the file delete throws, the
            // values are already gone.
            TrussLibraryValueManagerBC.DeleteByComponentFile(trussToRemove.TrussID, blocksID);

            TrussAPI.Instance.Delete(trussToRemove.TrussID);
        }

        public static void DeleteTrussesFromLibrary(IEnumerable<Guid> trussesToRemove, Guid blocksID)
        {
            foreach (Guid trussToRemove in trussesToRemove)
            {
                TrussLibraryValueManagerBC.DeleteByComponentFile(trussToRemove, blocksID);
            }

            // All value rows are deleted first, then the files are deleted in a single call.
            // trussesToRemove is enumerated twice, so a lazy sequence must give the same items
            // both times.
            TrussAPI.Instance.Delete(trussesToRemove);
        }

        public static void DeleteTrussFromLibrary(Guid trussToRemove, Guid blocksID)
        {
            TrussLibraryValueManagerBC.DeleteByComponentFile(trussToRemove, blocksID);
            TrussAPI.Instance.Delete(trussToRemove);
        }

        private static bool TrussLabelExistsInLibrary(string label, Guid blocksID)
        {
            var criteriaList = new TrussLibrarySearchCriteriaList();
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.Name, label));
            return FindTrussesInLibrary(criteriaList, blocksID).Count() > 0;
        }

        public static IEnumerable<LibraryTrussMatch> FindTrussesInLibrary(IEnumerable<TrussLibrarySearchCriteria> searchCriteria, Guid blocksID)
        {
            var builtResult = new List<Guid>();
            var trussLibraryFields = TrussLibraryFieldManagerBC.GetAllByContextType(ContextTypes.Truss, true);
            var fieldDictionary = TrussLibraryFieldBC.CreateTrussLibraryFieldDictionary(trussLibraryFields);

            bool initialResult = true;

            //We need to require ALL of the search criteria
            foreach (var searchItem in searchCriteria)
            {
                var results = TrussLibraryValueManagerBC.FindAll(searchItem.PropertyName.GetGuid(), searchItem.PropertyValue, blocksID);
                IEnumerable<Guid> stepResults = null;

                switch (searchItem.PropertyName)
                {
                    case PropertyNameType.Name:
                        //If no stored name matches the query, look the name up by the label part of the composite key
                        if (!results.Any())
                        {
                            // Stored names are the composite "label + LabelDivider + id" written
                            // by SaveTLPersistToLibrary, so a plain label usually misses the
                            // direct lookup. This fallback scans every name value in the block and
                            // compares only the label part.
                            results = FindTrussesByCompositeKey(blocksID, searchItem);
                        }
                        stepResults = results.Select(tlv => tlv.ComponentFilesID).ToList();

                        break;
                    case PropertyNameType.TopChordLiveLoad:
                    case PropertyNameType.TopChordDeadLoad:
                    case PropertyNameType.BottomChordLiveLoad:
                    case PropertyNameType.BottomChordDeadLoad:
                        //Loads are compared by their stored string form to find exact matches
                        stepResults = new List<Guid>();

                        foreach (var value in results)
                        {
                            // Loads are compared through TrussMetaDataAdapter.ConvertToString, so
                            // a match needs the search value to convert to exactly the stored
                            // text. Values that are numerically equal but formatted differently
                            // will not match.
                            if (value.StringValue == TrussMetaDataAdapter.ConvertToString(searchItem.PropertyValue))
                            {
                                ((List<Guid>)stepResults).Add(value.ComponentFilesID);
                            }
                        }

                        break;
                    default:
                        stepResults = results.Select(tlv => tlv.ComponentFilesID).ToList();
                        break;
                }

                // The first criterion seeds the result list. Later criteria can only narrow it, so
                // the order of the criteria does not change the final set.
                if (initialResult)
                {
                    builtResult.AddRange(stepResults);
                    initialResult = false;
                }
                else //not our first round, need to intersect lists
                {
                    // The loop walks backwards so that RemoveAt does not shift entries that have
                    // not been checked yet. Together with the first round, this keeps only trusses
                    // that matched every criterion so far.
                    for (int ii = builtResult.Count - 1; ii >= 0; ii--)
                    {
                        Guid guid = builtResult[ii];
                        if (!stepResults.Contains(guid))
                        {
                            builtResult.RemoveAt(ii);
                        }
                    }
                }

                // Once the intersection is empty, no later criterion can add anything back, so the
                // rest of the queries are skipped. An empty criteria list never enters the loop
                // and returns no matches.
                if (builtResult.Count == 0)
                {
                    break;
                }
            }

            //Now we need to convert results from trusses to trussmatches which include label, key
            var trussMatches = new List<LibraryTrussMatch>();
            if (builtResult.Count > 0)
            {
                //Get all the truss values that match the above trussComponents
                var labelPropName = PropertyNameType.Name.GetGuid();
                foreach (var trussGuid in builtResult)
                {
                    if (builtResult.Contains(trussGuid))
                    {
                        // Trusses with no stored Name value are dropped from the matches, even
                        // though they met every criterion.
                        var label = TrussLibraryValueManagerBC.GetValue(labelPropName, trussGuid, blocksID);
                        if (label != null)
                        {
                            string fullLabel = label.StringValue;
                            trussMatches.Add(new LibraryTrussMatch(trussGuid, fullLabel));
                        }
                    }
                }
            }

            return trussMatches;
        }

        private static IEnumerable<TrussLibraryValue> FindTrussesByCompositeKey(Guid blocksID, TrussLibrarySearchCriteria criteria)
        {
            var allLibraryValues = TrussLibraryValueManagerBC.GetAll(blocksID);
            var nameValues = allLibraryValues.Where(k => k.TrussLibraryFieldsID == criteria.PropertyName.GetGuid());

            List<TrussLibraryValue> filteredNameValues = new List<TrussLibraryValue>();

            foreach (var nameValue in nameValues)
            {
                string label, guid;
                GetLabelParts(nameValue.StringValue, out label, out guid);

                if (label == criteria.PropertyValue.ToString())
                {
                    filteredNameValues.Add(nameValue);
                }
            }

            return filteredNameValues;
        }

        private static IList<BrokenRule> ValidateAddTrussToLibraryAllowed(TrussMetaData trussToAdd, Guid blocksID, bool allowDuplicates, string selectedLibraryName)
        {
            var brokenRules = new List<BrokenRule>();

            if (string.IsNullOrWhiteSpace(trussToAdd.Label))
            {
                brokenRules.Add(new BrokenRule("Truss label cannot be blank or just whitespace."));
            }
            else if (allowDuplicates == false)
            {
                // The label check also uses the composite-key fallback, so a label equal to the
                // label part of any stored name counts as a duplicate.
                if (TrussLabelExistsInLibrary(trussToAdd.Label, blocksID))
                {
                    brokenRules.Add(new BrokenRule("Truss label already exists in TrussLibrary"));
                }
                else
                {
                    // This runs only when the label is new. A truss under a different name is
                    // still rejected when its geometry, bearings, spacing, loads and library name
                    // all match an existing truss.
                    TrussLibrarySearchCriteriaList criteriaList_allowWithNameDifferent = CreateCriteriaToCheckForDuplicateTruss(trussToAdd, selectedLibraryName);
                    var duplicateResults = FindTrussesInLibrary(criteriaList_allowWithNameDifferent, blocksID);

                    if (duplicateResults.Count() > 0)
                    {
                        brokenRules.Add(new BrokenRule("Matching truss already exists in the truss library."));
                    }
                }
            }

            return brokenRules;
        }

        private static TrussLibrarySearchCriteriaList CreateCriteriaToCheckForDuplicateTruss(TrussMetaData trussToAdd, string selectedLibraryName)
        {
            //We want to look for duplicate ProfilePoints if they occur along with the load values and spacing, we will have a duplicate truss
            var criteriaList = new TrussLibrarySearchCriteriaList();
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.ProfilePoints, trussToAdd.ProfilePoints));
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.BearingCount, trussToAdd.BearingCount));
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.BearingLocations, trussToAdd.BearingLocations));
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.BearingWidths, trussToAdd.BearingWidths));
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.Spacing, trussToAdd.DisplaySpacing));
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.TopChordLiveLoad, trussToAdd.DisplayTopChordLiveLoad));
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.TopChordDeadLoad, trussToAdd.DisplayTopChordDeadLoad));
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.BottomChordLiveLoad, trussToAdd.DisplayBottomChordLiveLoad));
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.BottomChordDeadLoad, trussToAdd.DisplayBottomChordDeadLoad));
            criteriaList.Add(new TrussLibrarySearchCriteria(PropertyNameType.LibraryName, selectedLibraryName));


            return criteriaList;
        }

        /// <summary>
        /// Gets all the unique truss library names.
        /// </summary>
        /// <returns>A list containing the unique LibraryNames</returns>
        public static List<string> GetAllUniqueTrussLibraryNames()
        {
            return GetAllUniqueTrussLibraryNames(PropertyNameType.LibraryName.GetGuid());
        }

        /// <summary>
        /// Gets all the unique truss library names.
        /// </summary>
        /// <returns>A list containing the unique LibraryNames</returns>
        public static List<string> GetAllUniqueTrussLibraryNames(Guid trussLibraryFieldID)
        {
            return GetAllUniqueTrussLibraryNames(trussLibraryFieldID, Guid.Empty);
        }

        /// <summary>
        /// Gets all the unique truss library names.  You can filter your search by a library name.  Also returns LibraryNames for the LibraryFilter dropdown.
        /// </summary>
        /// <returns>A list containing the unique LibraryNames</returns>
        public static List<string> GetAllUniqueTrussLibraryNames(Guid trussLibraryFieldID, Guid blockIDFilter)
        {
            var libraryNames = new List<string>();
            // The two resource entries always come first, even when no library names are stored.
            // Empty stored names are dropped so they do not appear as a blank choice.
            libraryNames.Add(Resource.AllLibraries);
            libraryNames.Add(Resource.UnassignedLibrary);

            // Guid.Empty means no block filter is applied, so names from all blocks are returned.
            var uniqueNames = blockIDFilter == Guid.Empty ? TrussLibraryValueManagerBC.GetAllUniqueTrussLibraryNames(trussLibraryFieldID) : TrussLibraryValueManagerBC.GetFilteredUniqueTrussLibraryNames(trussLibraryFieldID, blockIDFilter);

            libraryNames.AddRange(uniqueNames.Where(x => x != string.Empty));
            return libraryNames;
        }

        public static string LabelDivider
        {
            get { return TrussMetaData.LabelDivider; }
        }

        public static void GetLabelParts(string fullLabel, out string label, out string guid)
        {
            TrussMetaData.GetLabelParts(fullLabel, out label, out guid);
        }

        /// <summary>
        /// Save the open file as a new truss in the library.
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="libraryName"></param>
        /// <param name="replaceLibraryTruss"></param>
        /// <param name="returnLibraryTrussId"></param>
        /// <param name="existingTrussId"></param>
        /// <param name="newTrussId"></param>
        /// <param name="topChordPoints"></param>
        /// <param name="bottomChordPoints"></param>
        /// <returns></returns>
        public static bool SaveTrussToLibrary(ITruss truss, string libraryName, bool replaceLibraryTruss,
            bool returnLibraryTrussId, Guid existingTrussId, out Guid newTrussId, Guid blockID,
            IEnumerable<Point2D> topChordPoints, IEnumerable<Point2D> bottomChordPoints)
        {
            return SaveTrussToLibrary(truss, libraryName, replaceLibraryTruss, returnLibraryTrussId, existingTrussId, out newTrussId, blockID, topChordPoints, bottomChordPoints, string.Empty);
        }

        /// <summary>
        /// Save the open file as a new truss in the library.
        /// </summary>
        /// <param name="truss"></param>
        /// <param name="libraryName"></param>
        /// <param name="replaceLibraryTruss"></param>
        /// <param name="returnLibraryTrussId"></param>
        /// <param name="existingTrussId"></param>
        /// <param name="newTrussId"></param>
        /// <param name="userToLastEdit">the user name for the user making the last edit to this truss</param>
        /// <param name="updateUser">Flag indicating if the user has performed an operation that changes the truss</param>
        /// <param name="updateTimeStamp">Flag indicating if the user has performed an operation that changes the truss</param>
        /// <returns></returns>
        public static bool SaveTrussToLibrary(ITruss truss, string libraryName, bool replaceLibraryTruss,
            bool returnLibraryTrussId, Guid existingTrussId, out Guid newTrussId, Guid blockID,
            IEnumerable<Point2D> topChordPoints, IEnumerable<Point2D> bottomChordPoints, string userToLastEdit, bool updateUser = false, bool updateTimeStamp = false)
        {
            //Serialize the Truss and the TLPersist Object into a byte array using TLPersist
            var persist = new TLPersist(truss, bottomChordPoints, topChordPoints, userToLastEdit, updateUser, updateTimeStamp);

            //If we are replacing an existing Truss then use the Guid from that truss
            if ((replaceLibraryTruss) && (!existingTrussId.Equals(Guid.Empty)))
            {
                persist.ID = existingTrussId;
            }
            else
            {
                //Otherwise save as new file and generate a new Guid. 
                var trussHelper = TrussHelperFactory.CreateTrussHelper(truss);
                // The truss's library id is set to the persist's id, so the stored truss and its
                // persist share one identifier.
                trussHelper.ChangeLibraryTrussID(persist.Truss, persist.ID);
            }

            // Duplicates are allowed on this path, so the save is never rejected for a repeated
            // label or a matching truss. Any broken rules returned by the add make the method
            // return false with an empty id.
            var saveResults = SaveTLPersistToLibraryWithRules(persist, libraryName, blockID);
            if (saveResults.Count > 0)
            {
                newTrussId = Guid.Empty;
                return false;
            }

            //Set the new file Guid output parameter, if needed
            if (replaceLibraryTruss || returnLibraryTrussId)
            {
                newTrussId = persist.ID;
            }
            else
            {
                newTrussId = Guid.Empty;
            }

            return true;
        }

        private static void SaveTLPersistToLibrary(TLPersist persist, string libraryName, Guid blockID)
        {
            SaveTLPersistToLibraryWithRules(persist, libraryName, blockID);
        }

        private static IList<BrokenRule> SaveTLPersistToLibraryWithRules(TLPersist persist, string libraryName, Guid blockID)
        {
            //Serialize the persist into a byte array
            var serializedData = DeserializationHelpers.ObjectToByteArray(persist);

            //Create a label for setting the File Name used in the TLPersist's Header
            //append the truss id to make label unique in case truss with the same name already exists
            var label = persist.Truss.Name;
            // ToString on a Guid never returns null, so the id is always appended. For example, a
            // truss named "T1" becomes "T1" + LabelDivider + its Guid text.
            var trussID = persist.Truss.ID.ToString();
            if (trussID != null)
            {
                label = label + LabelDivider + trussID;
            }

            //Convert the serialized file into TrussMetaData
            var extractor = new TrussObjectPropertyExtractor(persist, serializedData, label, libraryName);
            var metaData = extractor.ExtractMetaData();

            //Call the add truss to library to save the TrussMetaData
            return AddTrussToLibrary(metaData, blockID, true, libraryName);
        }

        public static void SaveTLPersistsToLibrary(List<TLPersist> persists, string libraryName, Guid blockID)
        {
            foreach (var persist in persists)
            {
                // Each persist is saved on its own. A failure part way through leaves the earlier
                // trusses saved.
                SaveTLPersistToLibrary(persist, libraryName, blockID);
            }
        }

        public static bool ExportTRE(LibraryTrussMatch truss, out string tempDirectory)
        {
            tempDirectory = TrussObjectUtils.GetTemporaryDirectory();

            // The caller gets the temporary directory through the out parameter even when the
            // write fails.
            return TrussObjectUtils.WriteTruss(truss.TrussID, truss.Label, tempDirectory);
        }

        public static string RetrieveTrussLibraryName(Guid trussID, Guid blocksID)
        {
            var searchCriteria = new List<Guid> { trussID };
            var trussMetaData = GetTrussesFromCriteria(blocksID, searchCriteria).FirstOrDefault();
            // An empty string means the truss was not found, or it has no stored IsObsolete value.
            // Obsolete trusses are included, because the criteria call uses the default
            // showObsoleteTrusses of true.
            return trussMetaData != null ? trussMetaData.TrussLibraryName : string.Empty;
        }   
    }
}
