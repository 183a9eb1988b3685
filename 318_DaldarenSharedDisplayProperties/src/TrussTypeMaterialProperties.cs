/*
 * Holds one entity type's material choices as a list of member entries, each pairing a member type
 * with a material selection and analysis info. Private constructors derive a new set from existing
 * ones: replacing chosen members, copying members from another set, carrying user changes over to
 * a new type, or loading lumber defaults. Every public NewInstance overload and Intern pass the
 * result through GetInternalReference, which returns an equal instance from a static pool or
 * stores a copy there. Lookups fall back from an exact member to the member EntityTypingUtility
 * maps it to for settings. Deserialization keeps the raw data until OnDeserialization, which
 * converts older saved versions to entity typing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.LocalizedStrings;
using System.Diagnostics;
using Daldaren.Materials;
using Daldaren.SuiteHelpers;
using LormeNix.EntityTypes;
using System.Collections.ObjectModel;
using LormeNix.Utilities;
using System.Linq;
using LormeNix.Persistence.Utilities;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using System.Reflection;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Immutable set of per-member material choices for one entity type. Instances from the public
    /// NewInstance overloads and Intern are shared through a static pool, so two sets with
    /// the same contents resolve to the same object and must never be changed after they are
    /// returned.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{DynamicEntityTypeName}")]
    public sealed class TrussTypeMaterialProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable, ISpecializedUndoRedoMemento, IDeserializationCallback
    {
        /// <summary>
        /// Saved in the version byte. Data read with a value at or below ConvertToEntityTyping is
        /// rewritten by OnDeserialization and then marked Current.
        /// </summary>
        private enum FileSerializedVersion : byte
        {
            ConvertToEntityTyping = 0, // Updates structure to rely on entity types and not truss types
            Current = 1
        }

        /// <summary>
        /// Readonly, so the deserialization fixup has to write it through reflection.
        /// </summary>
        readonly Guid materialPropertiesID;
        /// <summary>
        /// The truss material we are indicating
        /// </summary>
        public Guid MaterialPropertiesID
        {
            get { return materialPropertiesID; }
        }
        
        /// <summary>
        /// Resolved from the ID on each call rather than stored.
        /// </summary>
        public string DynamicEntityTypeName
        {
            get
            {
                return EntityTypingUtility.GetEntityTypeName(MaterialPropertiesID);
            }
        }
        /// <summary>
        /// The Truss Member types contained in this TrussTypeMaterialProperties structure
        /// </summary>
        public IEnumerable<ITrussMemberMaterial> TrussMemberMaterials
        {
            // An iterator over the live list: each enumeration reads the current entries but gives
            // callers no way to add or remove any.
            get
            {
                foreach (ITrussMemberMaterial tmp in trussMemberMaterials)
                {
                    yield return tmp;
                }
            }
        }
        readonly ArrayList trussMemberMaterials;
        //Make sure the order of the material matches the order in which the member appears in the trussMemberTypes array

        private static ArrayList trussTypeMaterialPropsPool = new ArrayList();

        /// <summary>
        /// Set only between the deserialization constructor and OnDeserialization, then cleared. It
        /// is never written out.
        /// </summary>
        [NonSerialized]
        private SerializationInfo fixup_info;

        byte version;

        /// <summary>
        /// Builds one default design selection under the root organization's facility, with fresh
        /// analysis info, for each member option of the default roof entity type. Only the unpooled
        /// NewInstance() uses it.
        /// </summary>
        private TrussTypeMaterialProperties()
        {
            version = (byte)FileSerializedVersion.Current;
            string defaultEntityName;
            materialPropertiesID = EntityTypingUtility.GetDefaultRoofEntityTypeID(out defaultEntityName);
            trussMemberMaterials = new ArrayList();
            Collection<EntityTypeMemberOption> memberOptions = EntityTypingUtility.GetEntityTypeMemberOptions(materialPropertiesID);
            foreach (LormeNix.EntityTypes.EntityTypeMemberOption memberOption in memberOptions)
            {
                LormeNix.EntityTypes.EntityTypeMember trussMember = memberOption.Type;
                MaterialApplicationCategory materialAppCat = TrussMemberMaterial.GetMaterialAppCat(trussMember);
                DesignMaterialSelection materialSel = DesignMaterialSelection.NewInstance(materialAppCat, Facilities.RootOrganization.Id);
                MaterialAnalysisInfo analysis = MaterialAnalysisInfo.New();
                trussMemberMaterials.Add(new TrussMemberMaterial(materialSel, trussMember, analysis));
            }
        }

        /// <summary>
        /// Every entry is rebuilt through the TrussMemberMaterial copy constructor, so the new set
        /// shares no entry objects with the source.
        /// </summary>
        private TrussTypeMaterialProperties(TrussTypeMaterialProperties source)
        {
            version = (byte)FileSerializedVersion.Current;
            materialPropertiesID = source.MaterialPropertiesID;
            trussMemberMaterials = new ArrayList();

            foreach (TrussMemberMaterial trussMemberMaterial in source.TrussMemberMaterials)
            {
                trussMemberMaterials.Add(new TrussMemberMaterial(trussMemberMaterial));
            }
        }

        /// <summary>
        /// Each member setting becomes an entry whose design selection has the setting's consider
        /// list, inventory material and flat orientation applied.
        /// </summary>
        private TrussTypeMaterialProperties(SuiteTrussLumberDefaultsDefinition lumberDefault, IFacilityAccessor facilityAccessor)
        {
            version = (byte)FileSerializedVersion.Current;
            materialPropertiesID = lumberDefault.TrussTypeId;
            trussMemberMaterials = new ArrayList();

            foreach (SuiteMemberLumberSettingDefinition memLumSetting in lumberDefault.MemberLumberSettingsList)
            {
                EntityTypeMember memberType = memLumSetting.EntityTypeMember;
                MaterialApplicationCategory entityAppCat = TrussMemberMaterial.GetMaterialAppCat(memberType);
                MaterialAnalysisInfo analysisInfo = MaterialAnalysisInfo.New(memLumSetting);
                DesignMaterialSelection designMat = DesignMaterialSelection.NewInstance(entityAppCat, facilityAccessor.FacilityID);
                designMat = designMat.Copy_SetSelected(memLumSetting.MaterialSelection.SelectedInventoryConsiderList, memLumSetting.MaterialSelection.SelectedInventoryMaterial, memLumSetting.IsFlatOrientation) as DesignMaterialSelection;
                trussMemberMaterials.Add(new TrussMemberMaterial(designMat, memberType, analysisInfo));
            }

            //Verify that the material list follows the truss type. Some xml imports are missing some truss types
            var entityTypeIncludedProperties = EntityTypingUtility.GetEntityTypeIncludedProperties(materialPropertiesID);
            // If the type includes the Web property but the imported settings list no Web member,
            // a default Web entry is added at the end.
            if (entityTypeIncludedProperties.Contains(EntityTypeProperty.Web) && !ContainsMemberType(EntityTypeMember.Web))
            {
                trussMemberMaterials.Add(CreateDefaultMaterial(EntityTypeMember.Web, facilityAccessor));
            }
        }

        /// <summary>
        /// Replaces the entry of each listed member type in place; entries for other types stay as
        /// copied. A listed type with no entry is not added. For example, with entries [A, B, Web]
        /// and memberTypes {Web}, only the third entry changes. RemoveAt followed by Insert at the
        /// same index keeps the count and position, so the loop index stays valid.
        /// </summary>
        private TrussTypeMaterialProperties(TrussTypeMaterialProperties source, MaterialSelectionBase selectedMaterial, MaterialAnalysisInfo analysisInfo, params EntityTypeMember[] memberTypes)
            : this(source)
        {
            version = (byte)FileSerializedVersion.Current;
            List<EntityTypeMember> memberTypesToChange = new List<EntityTypeMember>(memberTypes);
            for (int i=0; i<trussMemberMaterials.Count; i++)
            {
                EntityTypeMember curMember = ((TrussMemberMaterial)trussMemberMaterials[i]).TrussMember;
                if (memberTypesToChange.Contains(curMember))
                {
                    trussMemberMaterials.RemoveAt(i);
                    trussMemberMaterials.Insert(i, new TrussMemberMaterial(selectedMaterial, curMember, analysisInfo));
                }
            }
        }

        /// <summary>
        /// Starts from a copy of destination. For each listed member type that source can resolve,
        /// it takes source's material and analysis, keeping destination's member type. Entries that
        /// source cannot resolve stay as they were in destination.
        /// </summary>
        private TrussTypeMaterialProperties(TrussTypeMaterialProperties destination, TrussTypeMaterialProperties source, params EntityTypeMember[] memberTypesTransfer)
            : this(destination)
        {
            List<EntityTypeMember> memberTypesToChange = new List<EntityTypeMember>(memberTypesTransfer);
            for (int i = 0; i < trussMemberMaterials.Count; i++)
            {
                EntityTypeMember curMember = ((TrussMemberMaterial)trussMemberMaterials[i]).TrussMember;
                ITrussMemberMaterial newTrussMemberMaterial;
                if (memberTypesToChange.Contains(curMember) && source.GetTrussMemberMaterial(curMember, out newTrussMemberMaterial))
                {
                    trussMemberMaterials.RemoveAt(i);
                    trussMemberMaterials.Insert(i, new TrussMemberMaterial(newTrussMemberMaterial.MemberMaterial, curMember, newTrussMemberMaterial.AnalysisInfo));
                }
            }
        }

        /// <summary>
        /// Starts from newProps and carries over only choices that differ from the defaults.
        /// Members are matched by name, which each set resolves under its own entity type ID, so
        /// this works across different types. If a member's default and current materials both
        /// exist and are not Equal, the current material and analysis replace the newProps entry.
        /// Otherwise the newProps entry is kept.
        /// </summary>
        private TrussTypeMaterialProperties(TrussTypeMaterialProperties newProps, TrussTypeMaterialProperties defaultProps, TrussTypeMaterialProperties currentProps)
            : this(newProps)
        {
            for (int i=0; i<trussMemberMaterials.Count; i++)
            {
                EntityTypeMember curMember = ((TrussMemberMaterial)trussMemberMaterials[i]).TrussMember;

                string curMemberName = EntityTypingUtility.GetEntityTypeMemberName(newProps.MaterialPropertiesID, curMember);

                ITrussMemberMaterial defaultMaterial;
                ITrussMemberMaterial currentMaterial;
                if (defaultProps.GetTrussMemberMaterial(curMemberName, out defaultMaterial) &&
                    currentProps.GetTrussMemberMaterial(curMemberName, out currentMaterial) &&
                    defaultMaterial.Equals(currentMaterial) == false)
                {
                    trussMemberMaterials.RemoveAt(i);
                    trussMemberMaterials.Insert(i, new TrussMemberMaterial(currentMaterial.MemberMaterial, curMember, currentMaterial.AnalysisInfo));
                }
            }
        }

        /// <summary>
        /// Every entry with the given member type is replaced by the same new entry. If there is
        /// none, the entry is appended, so unlike the multi-member overload this can grow the list.
        /// </summary>
        private TrussTypeMaterialProperties(TrussTypeMaterialProperties source, EntityTypeMember memberType, MaterialSelectionBase selectedMaterial, MaterialAnalysisInfo analysisInfo)
            : this(source)
        {
            version = (byte)FileSerializedVersion.Current;
            TrussMemberMaterial _trussMemberMaterial = new TrussMemberMaterial(selectedMaterial, memberType, analysisInfo);
            bool add = true;
            for (int i=0; i<trussMemberMaterials.Count; i++)
            {
                if (((TrussMemberMaterial)trussMemberMaterials[i]).TrussMember == memberType)
                {
                    trussMemberMaterials.RemoveAt(i);
                    trussMemberMaterials.Insert(i, _trussMemberMaterial);
                    add = false;
                }
            }
            if (add)
            {
                trussMemberMaterials.Add(_trussMemberMaterial);
            }
        }

        /// <summary>
        /// Default design selection for the member's category under the accessor's facility, with
        /// fresh analysis info.
        /// </summary>
        TrussMemberMaterial CreateDefaultMaterial(EntityTypeMember memberType, IFacilityAccessor facilityAccessor)
        {
            MaterialApplicationCategory entityAppCat = TrussMemberMaterial.GetMaterialAppCat(memberType);
            MaterialAnalysisInfo analysisInfo = MaterialAnalysisInfo.New();
            return new TrussMemberMaterial(DesignMaterialSelection.NewInstance(entityAppCat, facilityAccessor.FacilityID), memberType, analysisInfo);
        }

        public IEnumerable<EntityTypeMember> ContainedMemberTypes
        {
            get
            {
                foreach (TrussMemberMaterial trussMemberMaterial in trussMemberMaterials)
                {
                    yield return trussMemberMaterial.TrussMember;
                }
            }
        }

        public bool ContainsMemberType(EntityTypeMember memberType)
        {
            foreach (TrussMemberMaterial trussMemberMaterial in trussMemberMaterials)
            {
                if (trussMemberMaterial.TrussMember == memberType)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Looks for an exact member match first. If the ID is not empty, it then tries the member
        /// that EntityTypingUtility maps this type to for settings. Failing both, it returns the
        /// first entry, or null when getDefaultIfNull is false. With an empty list and
        /// getDefaultIfNull true, the index access throws.
        /// </summary>
        TrussMemberMaterial GetTrussMemberMaterial(EntityTypeMember memberType, bool getDefaultIfNull = true)
        {
            foreach (TrussMemberMaterial trussMemberMaterial in trussMemberMaterials)
            {
                if (trussMemberMaterial.TrussMember == memberType)
                {
                    return trussMemberMaterial;
                }
            }

            if (MaterialPropertiesID != Guid.Empty)
            {
                var entityWebMember = EntityTypingUtility.GetEntityTypeMemberForSettings(MaterialPropertiesID, memberType);
                if (entityWebMember != EntityTypeMember.InvalidTypeMember && entityWebMember != memberType)
                {
                    foreach (TrussMemberMaterial trussMemberMaterial in trussMemberMaterials)
                    {
                        if (trussMemberMaterial.TrussMember == entityWebMember)
                        {
                            return trussMemberMaterial;
                        }
                    }
                }
            }
            return getDefaultIfNull ? (TrussMemberMaterial)trussMemberMaterials[0] : null;
        }

        /// <summary>
        /// Returns selected member type from the truss type member materials, returns false if member type is invalid for current stamp
        /// </summary>
        /// <param name="memberType"></param>
        /// <param name="member"></param>
        /// <returns></returns>
        public bool GetTrussMemberMaterial(EntityTypeMember memberType, out ITrussMemberMaterial member)
        {
            // No first-entry fallback here, so false means neither the exact member nor its
            // settings mapping is present.
            member = GetTrussMemberMaterial(memberType, false);
            return member != null;
        }
        /// <summary>
        /// Returns selected material from the truss type member materials stored by member name, returns false if member type is invalid for current stamp
        /// </summary>
        /// <param name="memberTypeName"></param>
        /// <param name="member"></param>
        /// <returns></returns>
        internal bool GetTrussMemberMaterial(string memberTypeName, out ITrussMemberMaterial member)
        {
            // Returns the first entry whose name, resolved under this instance's ID, equals the
            // argument; otherwise false.
            member = null;

            foreach (TrussMemberMaterial trussMemberMat in trussMemberMaterials)
            {
                string trussMemberName = EntityTypingUtility.GetEntityTypeMemberName(this.MaterialPropertiesID, trussMemberMat.TrussMember);
                if (memberTypeName == trussMemberName)
                {
                    member = trussMemberMat;
                    break;
                }
            }
            return member != null;
        }

        public bool GetSelectedMaterialForMemberType(EntityTypeMember memberType, out MaterialSelectionBase material, out MaterialAnalysisInfo analysis)
        {
            // Both outputs are null when the method returns false.
            material = null;
            analysis = null;
            ITrussMemberMaterial member;
            if (GetTrussMemberMaterial(memberType, out member))
            {
                material = member.MemberMaterial;
                analysis = member.AnalysisInfo;
                return true;
            }
            return false;
        }

        public MaterialSelectionBase GetSelectedMaterialForMemberType(EntityTypeMember memberType)
        {
            // An empty list gives null. Otherwise a missing member falls back to the first entry
            // rather than null.
            if (TrussMemberMaterials.Count() > 0)
            {    
                return GetTrussMemberMaterial(memberType).MemberMaterial;
            }
            return null;
        }

        /// <summary>
        /// retrieves the selected analysis info for the given truss member type
        /// </summary>
        /// <param name="memberType"></param>
        /// <returns></returns>
        public MaterialAnalysisInfo GetSelectedAnalysisForMemberType(EntityTypeMember memberType)
        {
            // Uses the same first-entry fallback, but has no empty-list check, so an empty list
            // throws.
            return GetTrussMemberMaterial(memberType).AnalysisInfo;
        }

        /// <summary>
        /// Creates a new instance of the properties class that is not part of the intern pool
        /// </summary>
        /// <returns></returns>
        static internal TrussTypeMaterialProperties NewInstance()
        {
            // Not added to the pool, so it is never shared or returned by a pool lookup.
            return new TrussTypeMaterialProperties();
        }

        /// <summary>
        /// Returns a reference to a valid instance based on the specified one (unified reference system)
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        static public TrussTypeMaterialProperties NewInstance(TrussTypeMaterialProperties src)
        {
            // Looks the argument up in the pool, adding a copy when no equal instance exists.
            return src == null ? null : GetInternalReference(src);
        }
        
        static public TrussTypeMaterialProperties NewInstance(SuiteTrussLumberDefaultsDefinition externalLumberDefaultDef, IFacilityAccessor facilityAccessor)
        {
            // Like every overload below, it builds a throwaway candidate and returns the pooled
            // equal instance, or a pooled copy of the candidate.
            return GetInternalReference(new TrussTypeMaterialProperties(externalLumberDefaultDef, facilityAccessor));
        }

        static public TrussTypeMaterialProperties NewInstance(TrussTypeMaterialProperties source, MaterialSelectionBase selectedMaterial, MaterialAnalysisInfo analysisInfo, params EntityTypeMember[] memberTypes)
        {
            return GetInternalReference(new TrussTypeMaterialProperties(source, selectedMaterial, analysisInfo, memberTypes));
        }

        static public TrussTypeMaterialProperties NewInstance(TrussTypeMaterialProperties destination, TrussTypeMaterialProperties source, params EntityTypeMember[] memberTypesTransfer)
        {
            return GetInternalReference(new TrussTypeMaterialProperties(destination, source, memberTypesTransfer));
        }

        static public TrussTypeMaterialProperties NewInstance(TrussTypeMaterialProperties newProps, TrussTypeMaterialProperties defaultProps, TrussTypeMaterialProperties currentProps)
        {
            return GetInternalReference(new TrussTypeMaterialProperties(newProps, defaultProps, currentProps));
        }

        static public TrussTypeMaterialProperties NewInstance(TrussTypeMaterialProperties source, EntityTypeMember memberType, MaterialSelectionBase selectedMaterial, MaterialAnalysisInfo analysisInfo)
        {
            return GetInternalReference(new TrussTypeMaterialProperties(source, memberType, selectedMaterial, analysisInfo));
        }

        /// <summary>
        /// A linear search by SameContents, under a lock on the pool, returns the first equal
        /// instance. On a miss, it stores a fresh copy rather than the argument, so later changes
        /// to the argument never reach the pool. Entries are only ever added here.
        /// </summary>
        static private TrussTypeMaterialProperties GetInternalReference(TrussTypeMaterialProperties props)
        {
            TrussTypeMaterialProperties intern = null;
            lock (trussTypeMaterialPropsPool)
            {
                foreach (TrussTypeMaterialProperties poolProps in trussTypeMaterialPropsPool)
                {
                    if (poolProps.SameContents(props))
                    {
                        intern = poolProps;
                        break;
                    }
                }
                if (intern == null)
                {
                    // couldn't find one that matches, create new instance and save it 
                    intern = new TrussTypeMaterialProperties(props);
                    trussTypeMaterialPropsPool.Add(intern);
                }
            }
            return intern;
        }

        /// <summary>
        /// Retrieves a TMP item from the intern pool if available, otherwise adds it to the pool
        /// </summary>
        /// <param name="b">the item to intern</param>
        /// <returns>an interned item</returns>
        static public TrussTypeMaterialProperties Intern(TrussTypeMaterialProperties b)
        {
            // Same as NewInstance(b), so a null argument gives null.
            return NewInstance(b);
        }

        /// <summary>
        /// Requires the same ID, the same entry count, and a matching entry in props for each entry
        /// here. Order does not matter. Lookups in props may use the settings-mapped member, so an
        /// entry can match one whose member type differs.
        /// </summary>
        public bool SameContents(TrussTypeMaterialProperties props)
        {
            if (props == null)
            {
                return false;
            }
            if (materialPropertiesID != props.materialPropertiesID)
                return false;
            if (trussMemberMaterials.Count != props.trussMemberMaterials.Count)
                return false;

            foreach (TrussMemberMaterial trussMemberMaterial in trussMemberMaterials)
            {
                TrussMemberMaterial trussMemberMat = props.GetTrussMemberMaterial(trussMemberMaterial.TrussMember, false);
                if (trussMemberMat != null)
                {
                    if (trussMemberMaterial.SameContents(trussMemberMat))
                        continue;

                    return false;
                }
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Left empty: the constructors set every field directly.
        /// </summary>
        public override void InitializeDefaultValues()
        {
        }

        /// <summary>
        /// Data does not need to be stored in a corrected order, it knows how to lookup the appropriate materials for a given truss type
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        TrussTypeMaterialProperties(SerializationInfo info, StreamingContext context)
        {
            // Fills the fields from the stream. The info is kept because OnDeserialization needs
            // the old trussType value once the whole graph is complete.
            SerializeHelper.DataIn(this, info, context);
            fixup_info = info;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stamped before writing, so saved data always carries the current version.
            version = (byte)FileSerializedVersion.Current;
            SerializeHelper.DataOut(this, info, context);
        }

        public void OnDeserialization(object sender)
        {
            // Only data saved before the entity typing change takes this path.
            if (version <= (byte)FileSerializedVersion.ConvertToEntityTyping)
            {
                Guid entityTypeId;
                if (fixup_info.Contains("trussType"))
                {
                    // Old data with a stored trussType gets an ID derived from it. Otherwise the
                    // stored ID is mapped to its current replacement if it is obsolete.
                    entityTypeId = ((TrussMaterialTypes)fixup_info.GetValue("trussType", typeof(TrussMaterialTypes))).GetSimilarEntityTypeID();
                }
                else
                {
                    entityTypeId = EntityTypingUtility.FindCurrentEntityTypeIDIfObsolete(materialPropertiesID);
                }
                // The readonly field can only be written through reflection at this stage.
                GetType().GetField("materialPropertiesID", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).SetValue(this, entityTypeId);

                // Read after the new ID is set, so the Web check uses the converted type.
                var entityTypeIncludedProperties = EntityTypingUtility.GetEntityTypeIncludedProperties(materialPropertiesID);
                // Walks backwards so that RemoveAt does not shift entries still to be visited.
                for (int i = trussMemberMaterials.Count - 1; i >= 0; i--)
                {
                    var tmm = (TrussMemberMaterial)trussMemberMaterials[i];
                    var memberType = tmm.TrussMember;
                    if (memberType == EntityTypeMember.InvalidTypeMember)
                    {
                        trussMemberMaterials.RemoveAt(i);
                        continue;
                    }
                    if (memberType == EntityTypeMember.Web && !entityTypeIncludedProperties.Contains(EntityTypeProperty.Web))
                    {
                        trussMemberMaterials.RemoveAt(i);
                        continue;
                    }
                }
            }
            //Cleanup
            fixup_info = null;
            // Marks the object as current, so a later pass treats it as converted.
            version = (byte)FileSerializedVersion.Current;
        }

        LormeNix.Persistence.Utilities.UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            // Undo/redo gets an empty memento, and SetData does nothing, so this object holds no
            // undo state of its own.
            return UndoRedoMemento.Empty;
        }

        void ISpecializedUndoRedoMemento.SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento)
        {
        }

        /// <summary>
        /// A container class that pairs a truss member type with a material
        /// </summary>
        [Serializable()]
        [DebuggerDisplay("{TrussMember}")]
        class TrussMemberMaterial : ITrussMemberMaterial, IEquatable<ITrussMemberMaterial>, Daldaren.Interfaces.IPersist, ISerializable, IDeserializationCallback
        {
            /// <summary>
            /// Returns the Truss category for Web and for every other member type alike.
            /// </summary>
            public static MaterialApplicationCategory GetMaterialAppCat(EntityTypeMember memberType)
            {
                if (memberType == EntityTypeMember.Web)
                {
                    return MaterialApplicationCategory.Truss;
                }
                else
                {
                    return MaterialApplicationCategory.Truss;
                }
            }
            /// <summary>
            /// Readonly, so the only place selectedMaterial changes after construction is
            /// OnDeserialization, through reflection.
            /// </summary>
            readonly LormeNix.EntityTypes.EntityTypeMember memberType;
            readonly MaterialSelectionBase selectedMaterial;
            readonly MaterialAnalysisInfo analysisInfo;
            public LormeNix.EntityTypes.EntityTypeMember TrussMember
            {
                get { return memberType; }
            }
            public MaterialSelectionBase MemberMaterial
            {
                get { return selectedMaterial; }
            }
            public MaterialAnalysisInfo AnalysisInfo
            {
                get { return analysisInfo; }
            }
            
            MaterialApplicationCategory TrussMaterialAppCat
            {
                get { return GetMaterialAppCat(TrussMember); }
            }

            MaterialSelectionBase GetDefaultMaterialSelection(Guid facilityId)
            {
                return DesignMaterialSelection.NewInstance(TrussMaterialAppCat, facilityId);
            }

            /// <summary>
            /// A design selection whose category matches is copied as a design selection. A
            /// non-design one whose category matches is turned into a design selection with its
            /// consider list and instance material. Anything else is replaced by the default
            /// selection for the source's facility.
            /// </summary>
            MaterialSelectionBase GetCopyOfMaterialSelection(MaterialSelectionBase copyMaterial)
            {
                if (copyMaterial is DesignMaterialSelection && TrussMaterialAppCat == copyMaterial.ApplicationCategory)
                {
                    return DesignMaterialSelection.NewInstance(TrussMaterialAppCat, (DesignMaterialSelection)copyMaterial);
                }
                else if (copyMaterial is NonDesignMaterialSelection && TrussMaterialAppCat == copyMaterial.ApplicationCategory)
                {
                    return DesignMaterialSelection.NewInstance(TrussMaterialAppCat, (NonDesignMaterialSelection)copyMaterial, copyMaterial.SelectedInventoryConsiderList, copyMaterial.SelectedInstanceMaterial);
                }
                return GetDefaultMaterialSelection(copyMaterial.SelectedInventoryConsiderList.FacilityId);
            }

            public TrussMemberMaterial(LormeNix.EntityTypes.EntityTypeMember trussMember, IFacilityAccessor facilityAccessor)
            {
                memberType = trussMember;
                selectedMaterial = GetDefaultMaterialSelection(facilityAccessor.FacilityID);
                analysisInfo = MaterialAnalysisInfo.New();
            }

            public TrussMemberMaterial(MaterialSelectionBase selectedMaterial, LormeNix.EntityTypes.EntityTypeMember trussMember)
            {
                memberType = trussMember;
                this.selectedMaterial = GetCopyOfMaterialSelection(selectedMaterial);
                analysisInfo = MaterialAnalysisInfo.New();
            }

            /// <summary>
            /// The given analysis info is stored as passed, whereas the copy constructor makes a
            /// new one from the source.
            /// </summary>
            public TrussMemberMaterial(MaterialSelectionBase selectedMaterial, LormeNix.EntityTypes.EntityTypeMember trussMember, MaterialAnalysisInfo analysisInfo)
            {
                memberType = trussMember;
                this.selectedMaterial = GetCopyOfMaterialSelection(selectedMaterial);
                this.analysisInfo = analysisInfo;
            }

            public TrussMemberMaterial(TrussMemberMaterial trussMemberMaterial)
            {
                memberType = trussMemberMaterial.memberType;
                selectedMaterial = GetCopyOfMaterialSelection(trussMemberMaterial.selectedMaterial);
                // Copies the analysis info, so a copied entry never shares it with its source.
                analysisInfo = MaterialAnalysisInfo.New(trussMemberMaterial.analysisInfo);
            }

            public bool SameContents(ITrussMemberMaterial tmm)
            {
                if (tmm == null)
                {
                    return false;
                }
                // Equal only when the analysis info, the material selection and the member type
                // all match.
                return this.AnalysisInfo.SameContents(tmm.AnalysisInfo) &&
                    this.MemberMaterial.SameContents(tmm.MemberMaterial) &&
                    this.TrussMember == tmm.TrussMember;
            }

            public bool Equals(ITrussMemberMaterial tmm)
            {
                // Equality is content equality, the test the pool and the default-versus-current
                // comparison depend on.
                return SameContents(tmm);
            }
            
            TrussMemberMaterial(SerializationInfo info, StreamingContext context)
            {
                // The trussMember key marks the older format, where the member was saved as a
                // TrussMemberTypes value. It is converted to an entity member here.
                SerializeHelper.DataIn(this, info, context);

                //Previously members were stored as TrussMemberTypes so the new conversion needs to happen here.
                if(info.Contains("trussMember"))
                {
                    TrussMemberTypes oldMemberType = (TrussMemberTypes)info.GetValue("trussMember", typeof(TrussMemberTypes));
                    
                    memberType = oldMemberType.ToEntityTypeMember();
                    
                    PosiStrutMaterialsHelper.PosiStrutMaterialType posiStrutMat;
                    // For the legacy member type tested here, a stored strut material other than
                    // MemberMaterialInvalid becomes a design material under the root
                    // organization's facility.
                    if(oldMemberType == TrussMemberTypes.PosiStrut && info.Contains("posiStrutMaterial"))
                    {
                        posiStrutMat = (PosiStrutMaterialsHelper.PosiStrutMaterialType)info.GetValue("posiStrutMaterial", typeof(PosiStrutMaterialsHelper.PosiStrutMaterialType));
                        if(posiStrutMat != PosiStrutMaterialsHelper.PosiStrutMaterialType.MemberMaterialInvalid)
                        {
                            selectedMaterial = PosiStrutMaterialsHelper.ConvertToDesignMaterial(posiStrutMat, new FacilityAccessor(Facilities.RootOrganization.Id));
                        }
                    }
                }
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                // So serializer knows what to deserialize
                SerializeHelper.DataOut(this, info, context);
            }

            void IDeserializationCallback.OnDeserialization(object sender)
            {
                // Create new instances for notification message work
                if (selectedMaterial is NonDesignMaterialSelection)
                {
                    var nonDesignMat = NonDesignMaterialSelection.Intern((NonDesignMaterialSelection)selectedMaterial);
                    // Reflection is needed because the field is readonly.
                    GetType().GetField("selectedMaterial", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(this, nonDesignMat);
                }
                else
                {
                    var designMat = DesignMaterialSelection.Intern(TrussMaterialAppCat, (DesignMaterialSelection)this.selectedMaterial);
                    GetType().GetField("selectedMaterial", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(this, designMat);
                }
            }
        }
    }
}
