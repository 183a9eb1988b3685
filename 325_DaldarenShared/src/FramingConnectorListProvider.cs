/*
 * Gathers the licensed materials of nine hanger consider-list categories into one list with no
 * repeated IDs, and hands out a FramingConnectorList over it. AccessInstance calls
 * GetFramingConnectorList. Its local function GetAllConnectorMaterials fills the two static fields
 * on the first call and returns the cached list on later calls. AddConnectors resolves each hanger
 * consider list to the DataMap ConsiderList with the same ID and copies in that list's materials.
 * Nothing in this class clears the static fields, so every later call reuses the first result.
 * Each call still builds a new FramingConnectorList, so setting SelectedMaterial or IsMerged on
 * one result does not affect the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;

namespace Daldaren.Shared
{
    /// <summary>
    /// Provides memory access to <c>FramingConnectorList</c> instances.
    /// </summary>
    public static class FramingConnectorListProvider
    {
        // Store a single list of all connector materials
        private static List<IInventoryMaterial>? _allConnectorMaterialsList;
        // Track material IDs to avoid duplicates when combining lists
        private static HashSet<Guid>? _addedMaterialIds;

        /// <summary>
        /// The editor and the converter each get their own instance from this call. The material
        /// objects are shared between instances only through the static cache.
        /// </summary>
        public static FramingConnectorList AccessInstance()
        {
            return GetFramingConnectorList();
        }

        private static FramingConnectorList GetFramingConnectorList()
        {
            FacilityAccessor facilityAccessor = new FacilityAccessor(Guid.Empty);

            // Get all connector materials from the various ConsiderLists
            List<IInventoryMaterial> GetAllConnectorMaterials()
            {
                // This null check is the only guard on the cache. The first call creates both
                // fields together, which is why AddConnectors can dereference the ID set with the
                // null-forgiving operator.
                if (_allConnectorMaterialsList == null)
                {
                    _allConnectorMaterialsList = new List<IInventoryMaterial>();
                    _addedMaterialIds = new HashSet<Guid>();

                    // Get all considerlists that might contain connector materials
                    HangerJobProperties hangerJobProperties = new HangerJobProperties();
                    HangerConsiderListCollection considerListsAnglesAndStraps = hangerJobProperties.ConsiderListsAnglesAndStraps(facilityAccessor);
                    HangerConsiderListCollection considerListsColumnCapsAndBases = hangerJobProperties.ConsiderListsColumnCapsAndBases(facilityAccessor);
                    HangerConsiderListCollection considerListsConcreteAndMasonry = hangerJobProperties.ConsiderListsConcreteAndMasonry(facilityAccessor);
                    HangerConsiderListCollection considerListsConnectors = hangerJobProperties.ConsiderListsConnectors(facilityAccessor);
                    HangerConsiderListCollection considerListsFasteners = hangerJobProperties.ConsiderListsFasteners(facilityAccessor);
                    HangerConsiderListCollection considerListsGeneralHardware = hangerJobProperties.ConsiderListsGeneralHardware(facilityAccessor);
                    HangerConsiderListCollection considerListsHoldowns = hangerJobProperties.ConsiderListsHoldowns(facilityAccessor);
                    HangerConsiderListCollection considerListsTrussAndRafterTiedowns = hangerJobProperties.ConsiderListsTrussAndRafterTiedowns(facilityAccessor);
                    HangerConsiderListCollection considerListsTrussHangers = hangerJobProperties.ConsiderListsTrussHangers(facilityAccessor);

                    // Add materials from each considerlist to our combined list
                    AddConnectors(considerListsAnglesAndStraps);
                    // The order of these calls decides where a duplicate ends up: a material ID
                    // seen in an earlier category keeps that earlier position and is skipped
                    // later. For example, a material licensed in both the connectors lists and the
                    // truss hangers lists appears once, at the place the connectors lists put it.
                    AddConnectors(considerListsColumnCapsAndBases);
                    AddConnectors(considerListsConcreteAndMasonry);
                    AddConnectors(considerListsConnectors);
                    AddConnectors(considerListsFasteners);
                    AddConnectors(considerListsGeneralHardware);
                    AddConnectors(considerListsHoldowns);
                    AddConnectors(considerListsTrussAndRafterTiedowns);
                    AddConnectors(considerListsTrussHangers);
                }
                return _allConnectorMaterialsList;
            }

            void AddConnectors(HangerConsiderListCollection considerListCollection)
            {
                // Get the materials from each considerlist
                foreach (System.Collections.DictionaryEntry entry in considerListCollection.Table)
                {
                    HangerConsiderList? considerList = entry.Value as HangerConsiderList;
                    ConsiderList? realConsiderList = null;
                    // Each hanger consider list is matched to a ConsiderList by ID with a linear
                    // scan of DataMap's lists, and the first match wins.
                    foreach (ConsiderList considList in DataMap.GetConsiderLists(facilityAccessor))
                    {
                        if (considList.ID.Equals(considerList.ID))
                        {
                            realConsiderList = considList;
                            break;
                        }
                    }
               
                    // A hanger consider list with no matching ConsiderList adds nothing.
                    if (realConsiderList != null)
                    {
                        // Get the materials from the considerlist
                        foreach (IInventoryMaterial material in realConsiderList.LicensedInventoryMaterials)
                        {
                            // Add only if we haven't added this material already
                            if (_addedMaterialIds!.Add(material.ID))
                            {
                                // HashSet.Add returns false for an ID that is already in the set,
                                // so only the first material with a given ID reaches the list.
                                _allConnectorMaterialsList!.Add(material);
                            }
                        }
                    }
                }
            }

            // The constructor copies the cached items into the new list's own storage and marks
            // the list type as UserDefined.
            return new FramingConnectorList(GetAllConnectorMaterials(), FramingMaterialListType.UserDefined);
        }
    }
}
