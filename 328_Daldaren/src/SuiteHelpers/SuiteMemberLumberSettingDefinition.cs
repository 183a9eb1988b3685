/*
 * An immutable, pooled lumber setting for one truss member kind: its entity member, a non-design
 * material selection and a pooled fixity. The NewInstance overloads build through private
 * constructors and Intern the result. The pool decides equality with SameContents but hashes only
 * the entity member. When built from a MemberLumberSettingHandle, the consider list comes from the
 * facility data map, then from the job dictionary, then from a handle lookup, and finally from a
 * one-material fallback. ToSuiteMemberLumberSetting converts a setting back and records consider
 * lists in the caller's dictionary. Custom serialization keeps the SerializationInfo until
 * OnDeserialized, which either rebuilds the selection from separate material, consider-list and
 * orientation entries or re-interns the stored selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Runtime.Serialization;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.Persistence.Utilities;
using LormeNix.Utilities;
using Daldaren.Configuration;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Shared;
using EntityType = LormeNix.EntityTypes.EntityType;
using MaterialKey = LormeNix.Materials.Common.MaterialKey;
using OrientationOptionsEnum = LormeNix.MaterialManagement.BusinessEntities.OrientationOptionsEnum;

namespace Daldaren.SuiteHelpers
{
    [Serializable, FlyweightApproved]
    [DebuggerDisplay("{EntityTypeMember}")]
    public class SuiteMemberLumberSettingDefinition : IPersist, ISerializable, ISpecializedUndoRedoMementoSkip
    {
        public EntityTypeMember EntityTypeMember { get { return entityTypeMember; } }
        public NonDesignMaterialSelection MaterialSelection{ get { return materialSelection; } }
        public SuiteFixityDefinition FixityDef{ get { return fixityDef; } }
        /// <summary>
        /// Reads the selection, so materialSelection must be set before this is used.
        /// </summary>
        public bool IsFlatOrientation { get { return MaterialSelection.SelectedMaterialIsFlat; } }

        readonly EntityTypeMember entityTypeMember;
        /// <summary>
        /// Readonly, yet OnDeserialized replaces this field through reflection.
        /// </summary>
        readonly NonDesignMaterialSelection materialSelection;
        readonly SuiteFixityDefinition fixityDef;

        #region STRUCTURE DIFF

        /// <summary>
        /// Checks run in this order: null, entity member, selection contents, fixity contents. Both
        /// fixity values must be non-null.
        /// </summary>
        private bool SameContents(SuiteMemberLumberSettingDefinition p1)
        {
            if (p1 == null)
                return false;

            if (this.EntityTypeMember != p1.EntityTypeMember)
                return false;

            if (!this.MaterialSelection.SameContents(p1.MaterialSelection))
                return false;

            if (!this.FixityDef.SameContents(p1.FixityDef))
                return false;

            return true;
        }
        #endregion

        #region FACTORY_METHODS

        /// <summary>
        /// A null argument gives null; otherwise the caller gets whatever the pool returns for src.
        /// </summary>
        internal static SuiteMemberLumberSettingDefinition Intern(SuiteMemberLumberSettingDefinition src)
        {
            if (src == null)
            {
                return null;
            }
            return pool.Intern(src);
        }

        public static SuiteMemberLumberSettingDefinition NewInstance(EntityTypeMember entityType, Guid facilityId)
        {
            return Intern(new SuiteMemberLumberSettingDefinition(entityType, facilityId));
        }

        /// <summary>
        /// entityTypeMember must be assigned first, because GetMaterialAppCat reads it to choose
        /// the application category for the selection.
        /// </summary>
        private SuiteMemberLumberSettingDefinition(EntityTypeMember entityType, Guid facilityId)
        {
            entityTypeMember = entityType;
            materialSelection = NonDesignMaterialSelection.NewInstance(GetMaterialAppCat(), facilityId);
            // A fresh MaterialAnalysisInfo gives the default fixity.
            fixityDef = SuiteFixityDefinition.NewInstance(MaterialAnalysisInfo.New());
        }

        public static SuiteMemberLumberSettingDefinition NewInstance(MemberLumberSettingHandle srcSetting, IFacilityAccessor facilityAccessor)
        {
            // With an empty job dictionary, only the data map, the handle lookup and the fallback
            // list can supply the consider list.
            Dictionary<Guid, ConsiderList> emptyConsiderLists = new Dictionary<Guid, ConsiderList>();
            return Intern(new SuiteMemberLumberSettingDefinition(srcSetting, emptyConsiderLists, facilityAccessor));
        }

        public static SuiteMemberLumberSettingDefinition NewInstance(MemberLumberSettingHandle srcSetting, Dictionary<Guid, ConsiderList> considerListsStructureJob, IFacilityAccessor facilityAccessor)
        {
            return Intern(new SuiteMemberLumberSettingDefinition(srcSetting, considerListsStructureJob, facilityAccessor));
        }

        private SuiteMemberLumberSettingDefinition(MemberLumberSettingHandle srcSetting, Dictionary<Guid, ConsiderList> considerListsStructureJob, IFacilityAccessor facilityAccessor)
        {
            entityTypeMember = (EntityTypeMember) srcSetting.EntityTypeMember;
            // A handle without a fixity gets the same default fixity that new settings use.
            fixityDef = srcSetting.Fixity != null ? SuiteFixityDefinition.NewInstance(srcSetting.Fixity) : SuiteFixityDefinition.NewInstance(MaterialAnalysisInfo.New());
            IInventoryMaterial inventoryMaterial = srcSetting.DefaultMaterialID.GetInventoryMaterial();
            ConsiderList considerList = DataMap.GetConsiderLists(facilityAccessor).GetConsiderList(GetMaterialAppCat(), srcSetting.ConsiderListID);
            // The job dictionary is tried only when the data map gives no list. A failed
            // TryGetValue leaves considerList as null, and the next line sets null again.
            if (considerList == null && !considerListsStructureJob.TryGetValue(srcSetting.ConsiderListID, out considerList))
            {
                considerList = null;
            }

            // The base selection and its orientation are set even when no default material
            // resolves. In that case they are the whole result.
            materialSelection = NonDesignMaterialSelection.NewInstance(GetMaterialAppCat(), facilityAccessor.FacilityID);
            materialSelection = NonDesignMaterialSelection.NewInstance(materialSelection, srcSetting.IsFlatOrientation); // must do this here b/c no longer contained in NonDesignMaterialSelection

            // Only populate materialSelection if both inventoryMaterial and considerList is defined.  If I can't find materialID, then there's a good chance it's there is a bad consider list (bad IDs)
            if (inventoryMaterial != null)
            {
                // No list was found in either map. A list from the handle's ID lookup is rebuilt
                // from its keys. When that lookup fails, a list named "Unknown" is made that holds
                // only the default material.
                if (considerList == null)
                {
                    ConsiderGroupHandle tempConsiderList = srcSetting.ConsiderListID.GetConsiderList(facilityAccessor);
                    if (tempConsiderList == null)
                    {
                        IInventoryMaterial inventoryMaterial2 = Daldaren.Materials.DataMap.GetInventoryMaterial(srcSetting.DefaultMaterialID);
                        IInventoryMaterial[] materialList = new[] { inventoryMaterial2 };
                        considerList = new ConsiderList(srcSetting.ConsiderListID, "Unknown", GetMaterialAppCat(), false, inventoryMaterial2.MaterialCategory, new InventoryMaterials(materialList), false, facilityAccessor.FacilityID);
                    }
                    else
                    {
                        // Keys that the data map can't resolve are dropped, so the rebuilt list
                        // can be shorter than the source list.
                        IInventoryMaterial[] materialList = tempConsiderList.MaterialList.Select(key => DataMap.GetInventoryMaterial(key)).Where((m) => m != null).ToArray();
                        considerList = new ConsiderList(tempConsiderList, GetMaterialAppCat(), new InventoryMaterials(materialList), facilityAccessor.FacilityID);
                    }
                }
                // The list built here is used only by this setting and is not added to
                // considerListsStructureJob.
                materialSelection = NonDesignMaterialSelection.NewInstance(materialSelection, considerList, inventoryMaterial, srcSetting.IsFlatOrientation);
            }
        }

        public static SuiteMemberLumberSettingDefinition NewInstance(SuiteMemberLumberSettingDefinition src, NonDesignMaterialSelection materialSelection, MaterialAnalysisInfo analysisInfo)
        {
            return Intern(new SuiteMemberLumberSettingDefinition(src, materialSelection, analysisInfo));
        }

        /// <summary>
        /// The selection is taken as passed, without interning. The fixity is rebuilt only when
        /// analysisInfo is non-null; otherwise the pooled fixity of src is reused.
        /// </summary>
        private SuiteMemberLumberSettingDefinition(SuiteMemberLumberSettingDefinition src, NonDesignMaterialSelection materialSelection, MaterialAnalysisInfo analysisInfo)
        {
            this.materialSelection = materialSelection;

            entityTypeMember = src.EntityTypeMember;
            if (analysisInfo != null)
            {
                fixityDef = SuiteFixityDefinition.NewInstance(analysisInfo);
            }
            else
            {
                fixityDef = src.fixityDef;
            }
        }


        #endregion

        /// <summary>
        /// MetalWeb members map to Truss_MetalWeb, and every other member maps to Truss.
        /// </summary>
        private MaterialApplicationCategory GetMaterialAppCat()
        {
            if(this.EntityTypeMember == EntityTypeMember.MetalWeb)
                return MaterialApplicationCategory.Truss_MetalWeb;
            return MaterialApplicationCategory.Truss;
        }

        /// <summary>
        /// The selection must have a consider list and a material, or the reads below fail. The
        /// first setting seen for a list ID adds its list to considerLists, and later settings with
        /// the same ID reuse that entry, so each list is recorded once.
        /// </summary>
        public MemberLumberSettingHandle ToSuiteMemberLumberSetting(ref Dictionary<Guid, ConsiderList> considerLists)
        {
            Guid cListID = this.MaterialSelection.SelectedInventoryConsiderList.ID;
            Guid matID = this.MaterialSelection.SelectedInstanceMaterial.ID;
            Guid appCat;
            this.MaterialSelection.ApplicationCategory.MapToSuiteAppCat(out appCat);
            ConsiderList cList;
            if (!considerLists.TryGetValue(cListID, out cList))
            {
                cList = this.MaterialSelection.SelectedInventoryConsiderList;
                considerLists.Add(cListID, cList);
            }
            // Orientation comes from the selection: flat becomes Flat, and anything else becomes
            // Edge.
            LormeNix.Materials.Common.Truss.Fixity.OrientationOptionsEnum orientation = this.IsFlatOrientation ? LormeNix.Materials.Common.Truss.Fixity.OrientationOptionsEnum.Flat : LormeNix.Materials.Common.Truss.Fixity.OrientationOptionsEnum.Edge;
            MemberLumberSettingHandle memberLumberSetting = new MemberLumberSettingHandle(this.FixityDef.ToSuiteFixity(), cListID, matID, orientation, (int)this.entityTypeMember);
            return memberLumberSetting;
        }

        /// <summary>
        /// Mixes all three parts with XOR. The pool does not use this; FlyweightComparer hashes
        /// only the entity member.
        /// </summary>
        public int CalculateHashCode()
        {
            // hashcode = 0 XOR all fields
            int code = 0;

            code = code ^ EntityTypeMember.GetHashCode();
            code = code ^ MaterialSelection.GetHashCode();
            code = code ^ FixityDef.CalculateHashCode();

            return code;
        }

        #region Serialization
        /// <summary>
        /// DataIn fills the fields. The info is kept so that OnDeserialized can read extra entries
        /// once the whole object graph has been deserialized.
        /// </summary>
        private SuiteMemberLumberSettingDefinition(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);

            fixup_info = info;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        [NonSerialized]
        private SerializationInfo fixup_info;

        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            // A "defaultMaterialDef" entry means the data stores material, consider list and
            // orientation separately, so the selection has to be rebuilt. Otherwise the stored
            // selection is used.
            if (fixup_info.Contains("defaultMaterialDef"))
            {
                SuiteMaterialDefinition defaultMaterial = fixup_info.GetValue("defaultMaterialDef", typeof(SuiteMaterialDefinition)) as SuiteMaterialDefinition;
                SuiteConsiderListDefinition defaultConsiderList = fixup_info.GetValue("considerListDef", typeof(SuiteConsiderListDefinition)) as SuiteConsiderListDefinition;
                var orientedAsFlat = (OrientationOptionsEnum)fixup_info.GetValue("orientation", typeof(OrientationOptionsEnum)) == OrientationOptionsEnum.Flat;

                // Facility-specific data is not available here, so the rebuild uses the root
                // organization.
                NonDesignMaterialSelection ms = NonDesignMaterialSelection.NewInstance(GetMaterialAppCat(), Facilities.RootOrganization.Id);
                ms = NonDesignMaterialSelection.NewInstance(ms, orientedAsFlat); // must do this here b/c no longer contained in NonDesignMaterialSelection

                IInventoryMaterial invMat = null;
                if (defaultMaterial != null)
                {
                    invMat = DataMap.GetInventoryMaterial(defaultMaterial.id);
                }

                ConsiderList invList = null;
                if (defaultConsiderList != null)
                {
                    invList = DataMap.GetConsiderLists(Facilities.RootOrganization.Id).GetConsiderList(GetMaterialAppCat(), defaultConsiderList.id);
                }

                // Database lookups are attempted only when configuration reads from the database;
                // otherwise only the data map results above are used.
                if (ConfigurationRouter.ReadFromDB)
                {
                    // The database is used only when the data map gave no material for an ID that
                    // is present.
                    if (invMat == null && defaultMaterial != null)
                    {
                        var dbMat = defaultMaterial.id.GetMaterialHandleByID();
                        if (dbMat != null)
                            invMat = dbMat.GetInventoryMaterial();
                    }

                    if (invList == null && defaultConsiderList != null)
                    {
                        // The list is recreated only when its application category exists in the
                        // material lists. Otherwise invList stays null and no material is set.
                        var dbAppCat = MaterialApi.MaterialLists.GetApplicationCategory(defaultConsiderList.applicationCategoryID);
                        if (dbAppCat != null)
                        {
                            
                            var dbList = MaterialApi.Instance.CreateAnonymousConsiderList(
                                                            Facilities.RootOrganization,
                                                            defaultConsiderList.id,
                                                            defaultConsiderList.name,
                                                            defaultConsiderList.applicationCategoryID,
                                                            GetMaterialKeys(defaultConsiderList.materialDefs));

                            // Materials that the data map can't resolve are left out of the
                            // inventory list.
                            IInventoryMaterial[] materialList =
                                defaultConsiderList.materialDefs
                                                   .Select(m => DataMap.GetInventoryMaterial(m.id))
                                                   .Where(m => m != null)
                                                   .ToArray();

                            invList = new ConsiderList(dbList,
                                                       GetMaterialAppCat(),
                                                       new InventoryMaterials(materialList),
                                                       Facilities.RootOrganization.Id);
                        }
                    }
                    
                }

                // The material and list are set only when both resolved. Otherwise ms keeps just
                // the application category and the orientation.
                if (invMat != null && invList != null)
                {
                    ms = NonDesignMaterialSelection.NewInstance(ms, invList, invMat, orientedAsFlat);
                }

                // Reflection is needed because materialSelection is readonly; the binding flags
                // find the private instance field.
                typeof(SuiteMemberLumberSettingDefinition).GetField("materialSelection",
                    BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).SetValue(this, ms);
            }
            else
            {
                // Re-interns the selection that DataIn restored, so equal selections share one
                // pooled instance.
                NonDesignMaterialSelection ms = NonDesignMaterialSelection.Intern(materialSelection);
                typeof(SuiteMemberLumberSettingDefinition).GetField("materialSelection",
                    BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).SetValue(this, ms);
            }

            // Releases the info so it is not kept alive by the object.
            fixup_info = null;
        }

        /// <summary>
        /// An iterator, so the lookups run only as the consumer enumerates. Null entries and IDs
        /// that can't be resolved are skipped, and Debug builds assert on them.
        /// </summary>
        private IEnumerable<MaterialKey> GetMaterialKeys(IEnumerable<SuiteMaterialDefinition> suiteMaterialDefinitions)
        {
            foreach (SuiteMaterialDefinition material in suiteMaterialDefinitions)
            {
                // NOTE - there may be a problem here. Deserialization can't happen accross lumber update situations - must be empty file to work
                if (material == null)
                {
                    Debug.Assert(false);
                }
                else
                {
                    IInventoryMaterial mat = DataMap.GetInventoryMaterial(material.id);
                    if (mat == null)
                    {
                        Debug.Assert(false);
                    }
                    else
                        yield return mat.MaterialKey;
                }
            }
        }

        #endregion

        #region Comparison classes
        /// <summary>
        /// One pool shared by all settings; every factory method goes through it.
        /// </summary>
        private static FlyweightPool<SuiteMemberLumberSettingDefinition> pool = new FlyweightPool<SuiteMemberLumberSettingDefinition>(new FlyweightComparer (), false);

        class FlyweightComparer : IEqualityComparer<SuiteMemberLumberSettingDefinition>
        {
            #region IEqualityComparer Members

            public bool Equals(SuiteMemberLumberSettingDefinition p1, SuiteMemberLumberSettingDefinition p2)
            {
                return p1.SameContents(p2);
            }

            public int GetHashCode(SuiteMemberLumberSettingDefinition p)
            {
                // Only the entity member is hashed, so all settings for the same member share a
                // bucket and SameContents decides between them. This stays consistent, because
                // equal contents imply the same member.
                return p.EntityTypeMember.GetHashCode();
            }

            #endregion
        }

        #endregion

    }
}
