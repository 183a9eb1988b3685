/*
 * Holds the member lumber settings for one truss type, identified by trussTypeId. The constructors
 * fill the list in one of three ways: eight defaults for a new type, one setting per member handle
 * of a TrussLumberDefaultHandle, or the shared entries of another definition.
 * ToSuiteTrussLumberDefaults converts each setting in list order and threads one consider-list
 * dictionary through all of them, so lists shared between settings are recorded once. Unlike the
 * setting and fixity types it holds, this class is mutable and not pooled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Permissions;
using LormeNix.EntityTypes;
using LormeNix.Materials.ModelAccess;
using LormeNix.Persistence.Utilities;
using LormeNix.Utilities;
using Daldaren.Configuration;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using EntityType = LormeNix.EntityTypes.EntityType;
using EntityTypeMember = LormeNix.EntityTypes.EntityTypeMember;

namespace Daldaren.SuiteHelpers
{
    [Serializable]
    [DebuggerDisplay("{EntityTypeName}")]
    public class SuiteTrussLumberDefaultsDefinition
    {
        /// <summary>
        /// There will be one MemberLuberSetting for each EntityTypeMember enum value (current list of enum values)
        ///     TOP_CHORD
        ///     BOTTOM_CHORD
        ///     WEB_MEMBER - vertical web
        ///     METAL_PLATE
        ///     BEARINGS
        ///     BRACE_ON_WEB
        ///     BRACE_ON_TOP_CHORD
        ///     BRACE_UNDER_BOTTOM_CHORD
        /// </summary>
        public List<SuiteMemberLumberSettingDefinition> MemberLumberSettingsList{get { return memberLumberSettingsList; }}
        public Guid TrussTypeId{get{ return trussTypeId;}}
        /// <summary>
        /// Resolved on every read through the default data context; gives "Unknown" when no entity
        /// type matches the ID.
        /// </summary>
        public string EntityTypeName
        {
            get
            {
                EntityType eType = EntityTypeManager.GetInstance(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext).GetEntityType(this.TrussTypeId);
                return eType != null ? eType.Name : "Unknown";
            }
        }

        /// <summary>
        /// Initialized where it is declared, so every constructor can add to it straight away.
        /// </summary>
        List<SuiteMemberLumberSettingDefinition> memberLumberSettingsList = new List<SuiteMemberLumberSettingDefinition>();
        Guid trussTypeId = Guid.Empty;

        #region Constructors
        /// <summary>
        /// Adds eight default settings in a fixed order, and conversion keeps that order. Each
        /// setting is interned, so default settings for the same member and facility can be shared
        /// across truss types.
        /// </summary>
        public SuiteTrussLumberDefaultsDefinition(Guid trussType, Guid facilityId)
        {
            trussTypeId = trussType;
            MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(EntityTypeMember.TopChord, facilityId));
            MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(EntityTypeMember.BottomChord, facilityId));
            MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(EntityTypeMember.Web, facilityId));
            MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(EntityTypeMember.METAL_PLATE, facilityId));
            MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(EntityTypeMember.BearingBlock, facilityId));
            MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(EntityTypeMember.BRACE_ON_WEB, facilityId));
            MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(EntityTypeMember.BRACE_ON_TOP_EDGE, facilityId));
            MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(EntityTypeMember.BRACE_ON_BOTTOM_EDGE, facilityId));
        }

        public SuiteTrussLumberDefaultsDefinition(TrussLumberDefaultHandle tld, IFacilityAccessor facilityAccessor)
        {
            // One new, empty dictionary is passed to every setting of this truss type; nothing
            // outside the settings' constructors sees it.
            Dictionary<Guid, ConsiderList> structureJobConsiderLists = new Dictionary<Guid, ConsiderList>();

            this.trussTypeId = tld.TrussTypeID;
            foreach (MemberLumberSettingHandle handle in tld.MemberLumberSettingCollection)
            {
                MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(handle, structureJobConsiderLists, facilityAccessor));
            }
        }

        public SuiteTrussLumberDefaultsDefinition(TrussLumberDefaultHandle tld, Dictionary<Guid, ConsiderList> considerListsStructureJob, IFacilityAccessor facilityAccessor)
        {
            this.trussTypeId = tld.TrussTypeID;
            foreach (MemberLumberSettingHandle handle in tld.MemberLumberSettingCollection)
            {
                // The caller's dictionary is shared by every member setting, so lists it holds can
                // satisfy lookups that miss in the data map.
                MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(handle, considerListsStructureJob, facilityAccessor));
            }
        }

        /// <summary>
        /// Copies selected fields from Truss Type Definition including Default Consider Lists
        /// </summary>
        /// <param name="tld">Source</param>
        public SuiteTrussLumberDefaultsDefinition(SuiteTrussLumberDefaultsDefinition tld)
        {
            // Settings are immutable pooled objects, so their references are copied into a new
            // list without a deep copy.
            trussTypeId = tld.TrussTypeId;
            foreach (SuiteMemberLumberSettingDefinition mlsd in tld.MemberLumberSettingsList)
                MemberLumberSettingsList.Add(mlsd);
        }

        #endregion

        /// <summary>
        /// considerLists may gain entries as each setting adds the lists it uses that are not
        /// already present.
        /// </summary>
        public TrussLumberDefaultHandle ToSuiteTrussLumberDefaults(ref Dictionary<Guid, ConsiderList> considerLists)
        {
            List<MemberLumberSettingHandle> lumberSettings = new List<MemberLumberSettingHandle>();
            foreach (SuiteMemberLumberSettingDefinition def in this.MemberLumberSettingsList)
            {
                lumberSettings.Add(def.ToSuiteMemberLumberSetting(ref considerLists));
            }

            TrussLumberDefaultHandle handle = new TrussLumberDefaultHandle(this.TrussTypeId, lumberSettings);
            return handle;
        }

        /// <summary>
        /// XOR makes the code independent of list order, and two identical settings cancel each
        /// other. Example: a list holding the same setting twice adds 0 to the truss type's hash.
        /// </summary>
        public int CalculateHashCode()
        {
            int code = trussTypeId.GetHashCode();

            if (memberLumberSettingsList != null)
            {
                foreach (SuiteMemberLumberSettingDefinition m in memberLumberSettingsList)
                {
                    code ^= m.CalculateHashCode();
                }
            }

            return code;
        }

    }
}
