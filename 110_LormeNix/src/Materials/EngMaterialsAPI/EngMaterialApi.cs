/*
 * Exposes material lookups through one shared instance, which holds the current facility
 * organization, and through static methods that each forward to MaterialApi or the organization
 * manager while holding one shared lock. The facility comes from MaterialApi's root organization,
 * except in the viewer application, where a local organization is built; the internal setter can
 * replace it later. Overloads taking an ApplicationCategoryEnum first resolve the category and
 * then call the overload that takes the category object. That call takes the same lock again,
 * which a C# lock allows on the same thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Settings;

namespace LormeNix.Materials.EngMaterialsAPI
{
    public class EngMaterialApi
    {
        /// <summary>
        /// Built in the static constructor, so it exists before any caller can read Instance.
        /// </summary>
        private static readonly EngMaterialApi _instance;
        /// <summary>
        /// Guards the facility and every static lookup, so only one thread at a time runs any of
        /// them. It is assigned after _instance is built, so the private constructor must not use
        /// it.
        /// </summary>
        private static readonly object lockObj;

        /// <summary>
        /// Current facility; it is read and written only under lockObj, through Facility.
        /// </summary>
        private IOrganization _org;

        static EngMaterialApi()
        {
            _instance = new EngMaterialApi();
            lockObj = new object();
        }

        /// <summary>
        /// The viewer application never touches MaterialApi here and uses a locally built
        /// organization named Default instead.
        /// </summary>
        private EngMaterialApi()
        {
            if (!ApplicationSettings.IsViewerApplication)
            {
                _org = MaterialApi.Instance.RootOrganization;
            }
            else
            {
                _org = new Organization(Guid.Empty, "Default");
            }
        }

        public static EngMaterialApi Instance
        {
            get { return _instance; }
        }

        public IOrganization Facility
        {
            get
            {
                lock (lockObj)
                {
                    return _org;
                }
            }
            // Only this assembly and LormeNix.Engineering (part 077's job lookups, to which its internals are
            // visible) may switch the facility that later lookups fall back to.
            internal set
            {
                lock (lockObj)
                {
                    _org = value;
                }
            }
        }

        
        public static IMaterial FindMemberMaterialByMetadata(Guid materialId, string metadataString)
        {
            lock (lockObj)
            {
                return MaterialApi.Definitions.FindMemberMaterialByMetadata(materialId, metadataString);
            }
        }

        public static IApplicationCategory GetApplicationCategory(ApplicationCategoryEnum appCat)
        {
            lock (lockObj)
            {
                return MaterialApi.MaterialLists.GetApplicationCategory(appCat);
            }
        }

        public static IApplicationCategory GetApplicationCategory(Guid applicationCategoryId)
        {
            lock (lockObj)
            {
                return MaterialApi.MaterialLists.GetApplicationCategory(applicationCategoryId);
            }
        }

        /// <summary>
        /// The enum is resolved to a category inside the lock before delegating; the nested lock on
        /// the same object by the same thread does not block.
        /// </summary>
        public static IList<IConsiderList> GetConsiderLists(ApplicationCategoryEnum appCat, IOrganization facility)
        {
            lock (lockObj)
            {
                return GetConsiderLists(GetApplicationCategory(appCat), facility);
            }
        }

        public static IList<IConsiderList> GetConsiderLists(IApplicationCategory applicationCategory, IOrganization facility)
        {
            lock (lockObj)
            {
                return MaterialApi.MaterialLists.GetConsiderLists(applicationCategory, facility);
            }
        }

        /// <summary>
        /// returnNullWhenIdNotFound is passed through unchanged to MaterialApi's lookup.
        /// </summary>
        public static IConsiderList GetConsiderList(Guid considerListID, ApplicationCategoryEnum appCat, IOrganization facility, bool returnNullWhenIdNotFound)
        {
            lock (lockObj)
            {
                return GetConsiderList(considerListID, GetApplicationCategory(appCat), facility, returnNullWhenIdNotFound);
            }
        }

        public static IConsiderList GetConsiderList(Guid considerListID, IApplicationCategory applicationCategory, IOrganization facility, bool returnNullWhenIdNotFound)
        {
            lock (lockObj)
            {
                return MaterialApi.MaterialLists.GetConsiderList(considerListID, applicationCategory, facility, returnNullWhenIdNotFound);
            }
        }

        /// <summary>
        /// Asks the organization manager for its organizations and returns them as a new List built
        /// by ToList, so the caller's list is separate from the manager's result.
        /// </summary>
        public static IList<IOrganization> GetOrganizations()
        {
            lock (lockObj)
            {
                var org = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>();
                var facilities = org.GetOrganizations();
                return facilities.ToList();
            }
        }

        public static IMaterial FindMaterial(Guid materialID)
        {
            lock (lockObj)
            {
                return MaterialApi.Definitions.FindMaterial(materialID);
            }
        }

        /// <summary>
        /// Requests the list's materials typed as IMaterial; GetSerializedMaterial is the caller
        /// that copes with a null or empty array.
        /// </summary>
        public static IMaterial[] GetMaterials(IConsiderList considerList)
        {
            lock (lockObj)
            {
                return MaterialApi.MaterialLists.GetMaterials<IMaterial>(considerList);
            }
        }
        /// <summary>
        /// Returns MaterialApi's shared null material, which GetSerializedMaterial uses as its last
        /// fallback when nothing else resolves.
        /// </summary>
        public static IMaterial GetNullMaterial()
        {
            lock (lockObj)
            {
                return MaterialApi.NullMaterial;
            }
        }

    }
}
