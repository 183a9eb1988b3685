using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.Context_Handlers;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider.Sorters;
using LormeNix.Structure.Reporting.OfsDataProvider.Filters;
using Daldaren.EntityManager.DataUtilities;
using Daldaren.EntityManager.References;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DataUtilities;
using Daldaren.Shared.DisplayProperties;

namespace LormeNix.Structure.Reporting.ContextHandler
{
    /// <summary>
    /// Handles all specific context rules related to multi-family units.
    /// </summary>
    public class MultiFamilyUnitContextHandler : BaseContextHandler
    {

        /// <summary>
        /// Pairs a context object with the id used to track it, which can differ from the object's
        /// own id when a proxy job stands in for a reference.
        /// </summary>
        public class MFUnitContextWrapper
        {
            public object _currentObj { get; private set; }
            public Guid _currentObjID { get; private set; }

            /// <summary>
            /// Normal constructor
            /// </summary>
            /// <param name="curObj"></param>
            public MFUnitContextWrapper(object curObj)
            {
                _currentObj = curObj;
                var job = curObj as IJob;
                if (job != null)
                {
                    // A job is checked before an entity; an object that is neither keeps an empty
                    // id.
                    _currentObjID = job.ID;
                }
                else
                {
                    var entity = curObj as IEntity;
                    if (entity != null)
                    {
                        _currentObjID = entity.ID;
                    }
                }
            }

            /// <summary>
            /// Special case constructor, we need to track the reference entity with its own id AND store the proxy job
            /// 
            /// </summary>
            /// <param name="curObj"></param>
            /// <param name="id">This the id of reference entity</param>
            public MFUnitContextWrapper(object curObj, Guid id)
            {
                _currentObj = curObj;
                // The id is given by the caller and not read from curObj, so a proxy job can be
                // tracked under an id of the caller's choosing.
                _currentObjID = id;
            }
        }

        /// <summary>
        /// Need to keep a cache of proxy jobs so we can avoid making redundant copies and make syncing possible 
        /// during the reload period
        /// </summary>
        private static ProxyJobCache _proxyJobCache = new ProxyJobCache();
        
        /// <summary>
        /// indicates the type the context handler is covering
        /// </summary>
        public override DataContextType HandledType
        {
            get { return DataContextType.MultiFamilyUnit; }
        }

        /// <summary>
        /// Dictates what context types are allowed to go under this context.
        /// </summary>
        internal override IEnumerable<ContextHandlerTypeAssociation> AssociatedTypes
        {
            get
            {
                // Kinds yielded before the flip nest under a unit as children; those after it, All
                // and Level, are parents of a unit.
                bool isParentItem = false;
                bool isChildItem = true;
                yield return new ContextHandlerTypeAssociation(DataContextType.BuildingObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.DetailObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.InternalObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.Member, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.JointObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.AnnotationObject, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.ComponentObject, isParentItem, isChildItem);

                isParentItem = true;
                isChildItem = false;
                //this one is a bit confusing, all items gether would be PARENTS
                //trusses for building, level for everything
                yield return new ContextHandlerTypeAssociation(DataContextType.All, isParentItem, isChildItem);
                yield return new ContextHandlerTypeAssociation(DataContextType.Level, isParentItem, isChildItem);
            }
        }

        public override List<DataFilter> Filters
        {
            get { return new List<DataFilter>() { new LormeNix.Structure.Reporting.Panel.OfsDataProvider.Filters.MultiFramilyUnitDuplicateFilter()}; }
        }

        /// <summary>
        /// The <see cref="Sorters"/> associated with multi-family units.
        /// Currently we order alphanumerically.
        /// </summary>
        public override List<DataSort> Sorters
        {
            get { return new List<DataSort>() { new MultiFamilyAlphaNumericSorter() }; }
        }

        /// <summary>
        /// indicates the type the context handler is covering
        /// </summary>
        public override Type TypeSupported
        {
            get { return typeof(BribeLioReferenceEntity); }
        }

        /// <summary>
        /// Returns the context type for the secondary context selection
        /// </summary>
        public override ReportStrings.ID PrimaryContextID
        {
            get { return ReportStrings.ID.ReportIntegration_ContextSelect_MFUnit; }
        }

        /// <summary>
        /// Dictates how to handle the MFU none container if a user were to choose 
        /// it in the context. We will just not return anything for the name and id
        /// so it doesnt map and return an empty set.
        /// </summary>
        internal override NoneContainerType? NoneType
        {
            // Items in the MFU none container produce no name or id, so they map to nothing and
            // the selection comes back empty.
            get { return NoneContainerType.MultiFamilyUnit; }
        }

        /// <summary>
        /// Dictates how the name and id should be gotten for the given item.
        /// </summary>
        /// <param name="itemToGet">the item to get the name and id from</param>
        /// <param name="itemName">out the name we determined</param>
        /// <param name="itemID">out the id we determined</param>
        protected override void GetTextAndIDForItem(object itemToGet, out string itemName, out Guid itemID)
        {
            itemName = string.Empty;
            itemID = Guid.Empty;
            var currentObj = itemToGet as BribeLioReferenceEntity;
            if (currentObj != null)
            {
                itemName = currentObj.EntityName;
                itemID = currentObj.ID;
            }
        }

        /// <summary>
        /// We need to return the proxy job in this case for each of the tracked mfu refs
        /// If we return the actual ref, the information we need won't be transferred to the linked controls
        /// </summary>
        /// <param name="itemBeingUsed"></param>
        /// <param name="onlyAllowSelected"></param>
        /// <returns></returns>
        protected override IEnumerable<object> GetChildItem(object itemBeingUsed, bool onlyAllowSelected)
        {
            // Only an IEntityParent supplies children to scan, so other objects yield nothing even
            // when a job is found.
            var entity = itemBeingUsed as IEntityParent;

            IJob containedJob = null;
            var tempObj = itemBeingUsed as IEntity;

            //If the object being passed in happens to be a job, put it straight into the context
            if (tempObj != null)
                containedJob = tempObj.ContainingJob;
            else
            {
                var tempJob = itemBeingUsed as IJob;
                if(tempJob != null)
                    containedJob = tempJob;
            }
            //only required for All and building objects
            if (entity != null && containedJob != null)
            {
                // NoneType.Value is safe here because this handler always returns a non-null
                // NoneType.
                var returnableObjects = GetReportableItems(entity.Entities, TypeSupported, containedJob, NoneType.Value, entity, onlyAllowSelected);
                foreach (var obj in returnableObjects)
                {
                    var levelRef = obj as LevelReferenceEntity;
                    // Only references that point to a job are swapped for their proxy job; every
                    // other reportable item is wrapped as it is.
                    if (levelRef != null && levelRef.Properties.RefEntityType == ReferenceEntityType.Job)
                    {
                        //Load the proxy job in the cache here
                        IJob proxyJob;
                        AddJobToProxyCache(levelRef, CurrentPortal, out proxyJob);
                        // The proxy job is tracked under the reference entity's id, so selections
                        // map back to the unit across calls.
                        yield return new MFUnitContextWrapper(proxyJob, levelRef.ID);
                    }
                    else
                    {
                        yield return new MFUnitContextWrapper(obj); 
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds a proxy job to the cache acquired from the linked reference infomartion that is contained in the reference entity
        /// </summary>
        /// <param name="levelReferenceEntity">This may come from any entity as long as it is a LevelReferenceEntity</param>
        /// <param name="currentJobPortal"></param>
        /// <param name="proxyJob"> The proxy job that was retrieved from the cache or that needed to be loaded. This may be handy if there is need for 
        ///                         a proxy job, but we don't want to have to go through the trouble to lookup the reference entity all throughout the calling method</param>
        public static void AddJobToProxyCache(LevelReferenceEntity levelReferenceEntity, IJobPortalEx currentJobPortal, out IJob proxyJob)
        {
            proxyJob = null;

            //obtain the job reference entity
            var linkedJobRefEntInfo = levelReferenceEntity.ContainingJob?.Entities?.Filter<JobReferenceEntity>().Where(ent => ent.ID == levelReferenceEntity.LinkedJobRefID).FirstOrDefault();

            //Do we already have this proxy job in the cache?
            if (linkedJobRefEntInfo != null)
                proxyJob = _proxyJobCache.GetJob(linkedJobRefEntInfo.ID);

            //Retrieve the proxy job from the linked item
            if (proxyJob == null && ReferencesManager.TryGetReferenceJob(currentJobPortal, linkedJobRefEntInfo, out proxyJob))
            {
                // Keyed by the job reference entity's id, so every level reference linking to the
                // same job shares one proxy.
                _proxyJobCache.AddJob(linkedJobRefEntInfo.ID, proxyJob);
            }
        }

        /// <summary>
        /// A report generation has been completed, clear the proxy jobs
        /// </summary>
        internal override void ClearCache()
        {
            // Clearing here means the next report generation loads linked jobs again instead of
            // reusing stale copies.
            _proxyJobCache.Clear();
        }
    }
}
