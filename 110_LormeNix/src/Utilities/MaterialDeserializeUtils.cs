/*
 * Rebuilds material references after deserialization. Each method takes the object that may
 * already have been restored, plus the saved ids, and looks it up through EngMaterialApi and
 * MaterialApi only when that object is null. Consider lists are searched organization by
 * organization, and the category-based search finally asks the current facility. A material is
 * found by id, then in a static dictionary of temporary user-defined materials filled by
 * AddTemporaryUserDefinedMaterial, or is picked from a consider list by nearest dimensions, with
 * the null material as the fallback. The viewer application makes no lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.EngMaterialsAPI;
using LormeNix.Settings;

namespace LormeNix.Utilities
{
    public static class MaterialDeserializeUtils
    {
        /// <summary>
        /// Temporary user-defined materials keyed by Id, shared by all callers and locked on
        /// itself; GetSerializedMaterial reads it only after FindMaterial returns null.
        /// </summary>
        private static readonly Dictionary<Guid, IMaterial> _userDefinedMaterials = new Dictionary<Guid, IMaterial>();

        /// <summary>
        /// Resolves the category from its saved id, then uses the private search; if considerListID
        /// is Guid.Empty, that search leaves the list null.
        /// </summary>
        public static IConsiderList GetSerializedConsiderList(IConsiderList considerList, Guid considerListID, Guid appCategoryID)
        {
            if (considerList == null && !ApplicationSettings.IsViewerApplication)
            {
                IApplicationCategory acTT = EngMaterialApi.GetApplicationCategory(appCategoryID);
                considerList = GetSerializedConsiderList(considerList, considerListID, acTT);
            }
            return considerList;
        }

        /// <summary>
        /// Same as the id overload, except that the category is resolved from the enum.
        /// </summary>
        public static IConsiderList GetSerializedConsiderList(IConsiderList considerList, Guid considerListID, ApplicationCategoryEnum appCategory)
        {
            if (considerList == null && !ApplicationSettings.IsViewerApplication)
            {
                IApplicationCategory acTT = EngMaterialApi.GetApplicationCategory(appCategory);
                considerList = GetSerializedConsiderList(considerList, considerListID, acTT);
            }
            return considerList;
        }

        /// <summary>
        /// A list saved without its application category (a gable infill area's sheathing, part
        /// 168): found by id among all the lists of each organization, as the form with a category
        /// searches them.
        /// </summary>
        public static IConsiderList GetSerializedConsiderList(IConsiderList considerList, Guid considerListID)
        {
            // An empty id skips the search, so the result stays null.
            if (considerList == null && considerListID != Guid.Empty && !ApplicationSettings.IsViewerApplication)
            {
                foreach (IOrganization facility in EngMaterialApi.GetOrganizations())
                {
                    // Organizations are tried in the order GetOrganizations returns them, and the
                    // first list whose Id matches wins.
                    considerList = MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetConsiderLists(facility).FirstOrDefault(cl => cl.Id == considerListID);
                    if (considerList != null)
                    {
                        break;
                    }
                }
            }
            return considerList;
        }

        /// <summary>
        /// The public overloads call this only with a null considerList, so the first hit in the
        /// loop, or else the fallback, decides the result.
        /// </summary>
        private static IConsiderList GetSerializedConsiderList(IConsiderList considerList, Guid considerListID, IApplicationCategory acTT)
        {
            if (considerListID != Guid.Empty && !ApplicationSettings.IsViewerApplication)
            {
                foreach (IOrganization facility in EngMaterialApi.GetOrganizations()) // checking what org contains the considerList
                {
                    // Passing true lets a facility without the list yield null, so the loop can
                    // move on to the next organization.
                    IConsiderList cl = EngMaterialApi.GetConsiderList(considerListID, acTT, facility, true);
                    if (cl != null)
                    {
                        considerList = cl;
                        break;
                    }
                }

                if (considerList == null)
                {
                    // No organization had the list, so the current facility is asked with
                    // returnNullWhenIdNotFound false, which leaves the not-found handling to
                    // GetConsiderList.
                    considerList = EngMaterialApi.GetConsiderList(considerListID, acTT, EngMaterialApi.Instance.Facility, false); 
                }
            }
            
            return considerList;
        }

        public static IMaterial GetSerializedMaterial(IMaterial material, Guid materialID, IConsiderList considerList = null,
            float? greaterDimension = null, float? smallerDimension = null)
        {
            if (material == null)
            {
                if (ApplicationSettings.IsViewerApplication)
                {
                    return new NullMaterial();
                }

                // A saved id takes precedence; when it is not found, the consider list is never
                // consulted and only the temporary dictionary is checked.
                if (materialID != Guid.Empty)
                {
                    material = EngMaterialApi.FindMaterial(materialID);
                    if (material == null)
                    {
                        lock (_userDefinedMaterials)
                        {
                            _userDefinedMaterials.TryGetValue(materialID, out material);
                        }
                    }
                }
                else if (considerList != null)
                {
                    IMaterial[] materials = EngMaterialApi.GetMaterials(considerList);
                    if (materials != null && materials.Length > 0)
                    {
                        // Chooses the comparable material whose sorted dimensions are closest by
                        // summed absolute difference, where an absent dimension adds 0. Example:
                        // wanting 140 and 38, lumber of 38 x 140 scores 0 and ends the search,
                        // while 45 x 145 scores 5 + 7 = 12.
                        if (greaterDimension.HasValue || smallerDimension.HasValue)
                        {
                            bool comparable = false;
                            float greater = 0;
                            float smaller = 0;
                            float distance = float.MaxValue;
                            foreach (IMaterial mat in materials)
                            {
                                comparable = false;
                                // Lumber and Plate only in comparison
                                if (mat is ILumber)
                                {
                                    ILumber lumber = mat as ILumber;
                                    greater = Math.Max(lumber.Width, lumber.Depth);
                                    smaller = Math.Min(lumber.Width, lumber.Depth);
                                    comparable = true;
                                }
                                else if (mat is IPlate)
                                {
                                    IPlate plate = mat as IPlate;
                                    greater = Math.Max(plate.Length, plate.Width);
                                    smaller = Math.Min(plate.Length, plate.Width);
                                    comparable = true;
                                }

                                if (comparable)
                                {
                                    float diffA = greaterDimension.HasValue ? Math.Abs(greaterDimension.Value - greater) : 0;
                                    float diffB = smallerDimension.HasValue ? Math.Abs(smallerDimension.Value - smaller) : 0;
                                    float d = diffA + diffB;
                                    // Strict less-than keeps the earlier material when two score
                                    // the same.
                                    if (d < distance)
                                    {
                                        distance = d;
                                        material = mat;
                                    }

                                    // Once the best distance so far is within Tolerance.Point5mm
                                    // of zero, no closer match is needed.
                                    if (Tolerance.IsNearZero(distance, Tolerance.Point5mm))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        // Either no dimensions were given or no material was lumber or a plate, so
                        // the list's first material is taken.
                        if (material == null)
                        {
                            material = materials[0];
                        }
                    }
                }
                // An unresolved lookup returns the null material from EngMaterialApi rather than
                // leaving material null.
                if (material == null)
                {
                    material = EngMaterialApi.GetNullMaterial();
                }
            }
            return material;
        }

        /// <summary>
        /// Adds a material only when its Id is absent, so the first material registered for an id
        /// is kept and later ones with that id are ignored.
        /// </summary>
        public static void AddTemporaryUserDefinedMaterial(IMaterial material)
        {
            lock (_userDefinedMaterials)
            {
                if (!_userDefinedMaterials.ContainsKey(material.Id))
                {
                    _userDefinedMaterials.Add(material.Id, material);
                }
            }
        }
    }
}
