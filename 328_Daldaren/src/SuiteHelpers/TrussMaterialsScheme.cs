/*
 * Holds one named set of truss lumber default definitions for a facility, converts it to and from
 * the material API's handle form, and matches it against the facility's stored schemes. Reading
 * TrussLumberDefaultsDefs triggers lazy initialization: when database reading is on, a pending
 * resync reloads the named scheme, and an empty list is filled from the default scheme. Reading
 * SchemeName while it is empty derives a name by comparing the current definitions with each
 * stored scheme, falling back to the localized custom-scheme text. Scheme lists are cached per
 * facility in a static dictionary shared by all instances, and the static utilities class runs the
 * setup dialog on converted definitions and compares definition lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Configuration;
using Daldaren.Core;
using Daldaren.Entity;
using Daldaren.Infrastructure;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Serialization;
using LormeNix.Common;
using LormeNix.EntityTypes;
using LormeNix.Framing.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Utilities;
using Strings = Daldaren.LocalizedStrings.Strings;
using ConsiderList = Daldaren.Materials.ConsiderList;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;
using LormeNix.Materials.API;
using LormeNix.Materials.MainWindow;

namespace Daldaren.SuiteHelpers
{
    /// <summary>
    /// Collection of TrussLumberDefaults instances. A collection here is called a 'Scheme'.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Name = {SchemeName}")]
    public class TrussMaterialsScheme : IPersist, ISerializable
    {
        /// <summary>
        /// Not serialized, so a deserialized scheme has no accessor until one is assigned;
        /// SetSchemeName then falls back to the custom-scheme name because it finds no accessor.
        /// </summary>
        [NonSerialized]
        private IFacilityAccessor facilityAccessor;
        public IFacilityAccessor FacilityAccessor
        {
            get { return facilityAccessor; }
            set { this.facilityAccessor = value; }
        }

        /// <summary>
        /// Reading TrussLumberDefaultsDefs here can run lazy initialization first. The same
        /// considerLists dictionary is handed to every definition's conversion, so consider lists
        /// gathered across all definitions reach the caller in one dictionary.
        /// </summary>
        internal List<TrussLumberDefaultHandle> ConvertDefsToTrussLumberDefaults(ref Dictionary<Guid, ConsiderList> considerLists)
        {
            List<TrussLumberDefaultHandle> trussLumberDefs = new List<TrussLumberDefaultHandle>();
            foreach (var tld in TrussLumberDefaultsDefs)
            {
                trussLumberDefs.Add(tld.ToSuiteTrussLumberDefaults(ref considerLists));
            }
            return trussLumberDefs;
        }

        /// <summary>
        /// Replaces the whole definition list and discards earlier entries; every handle is wrapped
        /// together with the shared consider-list dictionary and the given accessor. An empty input
        /// yields an empty list rather than null.
        /// </summary>
        internal void LoadSuiteLumberDefaults(IEnumerable<TrussLumberDefaultHandle> lumberDefaults, Dictionary<Guid, ConsiderList> considerListsStructureJob, IFacilityAccessor facilityAccessor)
        {
            trussLumberDefaultsDefs = new List<SuiteTrussLumberDefaultsDefinition>();
            foreach (var tld in lumberDefaults)
            {
                trussLumberDefaultsDefs.Add(new SuiteTrussLumberDefaultsDefinition(tld, considerListsStructureJob, facilityAccessor));
            }
        }

        /// <summary>
        /// Null until loaded or assigned; the getter runs InitializeTrussLumberDefaultsDefs on
        /// every read, while the setter stores the value unchanged.
        /// </summary>
        private List<SuiteTrussLumberDefaultsDefinition> trussLumberDefaultsDefs;
        public List<SuiteTrussLumberDefaultsDefinition> TrussLumberDefaultsDefs 
        { 
            get
            {
                InitializeTrussLumberDefaultsDefs();
                return trussLumberDefaultsDefs;
            }
            set
            {
                trussLumberDefaultsDefs = value;
            }
        }

        /// <summary>
        /// An empty value means the name is not yet known, and the getter then derives one from the
        /// stored schemes.
        /// </summary>
        private string schemeName = string.Empty;
        public string SchemeName
        {
            get
            {
                if (string.IsNullOrEmpty(schemeName))
                {
                    SetSchemeName();
                }
                return schemeName;
            }
            set
            {
                schemeName = value;
            }
        }

        /// <summary>
        /// Compares against localized text, so the result depends on the current language's string,
        /// and reading it may trigger name derivation through SchemeName.
        /// </summary>
        public bool IsCustomScheme
        {
            get { return SchemeName == Strings.Text(Strings.ID.SchemeTemplate_CustomScheme); }
        }

        /// <summary>
        /// Static and keyed by facility ID, so all instances share it and each facility's schemes
        /// are fetched once per process. A null result is cached as well.
        /// </summary>
        private static Dictionary<System.Guid, IEnumerable<MaterialDefaultSchemeHandle>> trussLumberDefaultsSchemes = new Dictionary<Guid, IEnumerable<MaterialDefaultSchemeHandle>>();
        private static IEnumerable<MaterialDefaultSchemeHandle> GetTrussLumberDefaultsSchemes(IFacilityAccessor facilityAccessor)
        {
            if (!trussLumberDefaultsSchemes.ContainsKey(facilityAccessor.FacilityID))
            {
                IEnumerable<MaterialDefaultSchemeHandle> schemes = null;
                if (ConfigurationRouter.ReadFromDB)
                {
                    schemes = MaterialApi.MaterialLists.GetTrussLumberDefaultsSchemes(facilityAccessor.Organization);
                }

                // Assigns even when schemes is null, so with database reading off later calls
                // return null for this facility without querying again.
                trussLumberDefaultsSchemes[facilityAccessor.FacilityID] = schemes;
            }
            return trussLumberDefaultsSchemes[facilityAccessor.FacilityID];
        }

        public List<string> GetAllSchemeNames(IFacilityAccessor facilityAccessor)
        {
            // If the cached list is null (ReadFromDB off), an empty name list is returned.
            return (GetTrussLumberDefaultsSchemes(facilityAccessor) ?? Enumerable.Empty<MaterialDefaultSchemeHandle>()).OrderBy(s => s.Name).Select(s => s.Name).ToList();
        }


        /// <summary>
        /// Not serialized; setting it makes the next read of TrussLumberDefaultsDefs reload the
        /// definitions from the stored scheme with the current name.
        /// </summary>
        [NonSerialized]
        private bool resynchSchemeMaterials;
        public bool ResynchSchemeMaterials
        {
            get { return resynchSchemeMaterials; }
            set { resynchSchemeMaterials = value; }
        }

        public TrussMaterialsScheme(IFacilityAccessor facilityAccessor)
        {
            this.FacilityAccessor = facilityAccessor;
        }

        /// <summary>
        /// Loads the defaults right away; a null defaultsList leaves the name empty and the
        /// definition list null, so both are filled lazily later.
        /// </summary>
        public TrussMaterialsScheme(string schemeName, IList<TrussLumberDefaultHandle> defaultsList, IFacilityAccessor facilityAccessor, Dictionary<Guid, ConsiderList> considerListsStructureJob)
            : this (facilityAccessor)
        {
            this.SetScheme(schemeName, defaultsList, considerListsStructureJob, facilityAccessor);
        }

        /// <summary>
        /// Each definition is duplicated through the definition copy constructor, while the
        /// facility accessor is shared as the same reference. A null source list stays null, so the
        /// copy initializes lazily just like the original would.
        /// </summary>
        public TrussMaterialsScheme(TrussMaterialsScheme otherScheme)
        {
            this.schemeName = otherScheme.schemeName;
            this.facilityAccessor = otherScheme.facilityAccessor;
            this.resynchSchemeMaterials = otherScheme.resynchSchemeMaterials;

            if (otherScheme.trussLumberDefaultsDefs != null)
            {
                this.trussLumberDefaultsDefs = otherScheme.trussLumberDefaultsDefs
                    .Select(tld => new SuiteTrussLumberDefaultsDefinition(tld)).ToList();
            }
        }

        #region ISerializable Members

        /// <summary>
        /// Called by the formatter; field restoration is delegated to SerializeHelper, and the
        /// non-serialized accessor and resync flag start at their default values.
        /// </summary>
        private TrussMaterialsScheme(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion

        [Obsolete("Material defaults are no longer stored in Common.Settings table with this Id anymore, since version 7.6.0")]
        public Guid SettingID { get { return new Guid("62E665BC-6A00-4df2-9873-0E3742DA1E20"); }}

        /// <summary>
        /// Compares the private name field, so no name derivation runs, but each conversion reads
        /// TrussLumberDefaultsDefs and may initialize it. Separate consider-list dictionaries keep
        /// the two conversions apart. A null argument or a different name returns false without
        /// comparing definitions.
        /// </summary>
        public bool SameContents(TrussMaterialsScheme otherMatScheme)
        {
            bool sameName = false;
            bool sameDefs = false;
            if (otherMatScheme != null)
            {
                sameName = schemeName == otherMatScheme.schemeName;
                if (sameName)
                {
                    var considerLists = new Dictionary<Guid, ConsiderList>();
                    var thisDefs = ConvertDefsToTrussLumberDefaults(ref considerLists);

                    var oConsiderLists = new Dictionary<Guid, ConsiderList>();
                    var otherDefs = otherMatScheme.ConvertDefsToTrussLumberDefaults(ref oConsiderLists);

                    sameDefs = TrussMaterialDefaultsUtilities.EquivalentTrussLumberDefaultsLists(thisDefs, otherDefs);
                }
            }

            return sameName && sameDefs;
        }

        /// <summary>
        /// Trusses can be setup open the fly so we should delay initialization 
        /// until the TrussLumberDefaults are actually requested (Truss Material Setup).
        /// </summary>
        private void InitializeTrussLumberDefaultsDefs()
        {
            // With database reading off, the only action is replacing a null list with an empty
            // one; no scheme lookup happens.
            if (ConfigurationRouter.ReadFromDB)
            {
                // A resync runs only when a name is already known, and the flag is cleared
                // afterward so it happens once per request.
                if (ResynchSchemeMaterials && !string.IsNullOrEmpty(schemeName))
                {
                    this.SynchSchemeMaterials();

                    ResynchSchemeMaterials = false;
                }

                // A missing or empty list is filled from the facility's default scheme; if the
                // facility has no schemes the list stays as it was.
                if (trussLumberDefaultsDefs == null || trussLumberDefaultsDefs.Count == 0)
                {
                    SetSchemeByName(string.Empty);
                }
                /* Cannot initialize these objects here. They need to be initialized with context. 
                 * If not initialized with the correct UsageCategory then everything breaks.
                 */
            }
            else if (trussLumberDefaultsDefs == null)
                trussLumberDefaultsDefs = new List<SuiteTrussLumberDefaultsDefinition>();
        }

        /// <summary>
        /// Overload for callers without structure-job consider lists; a fresh empty dictionary is
        /// passed instead.
        /// </summary>
        private bool SetScheme(string name, IEnumerable<TrussLumberDefaultHandle> lumberDefaults, IFacilityAccessor facilityAccessor)
        {
            return this.SetScheme(name, lumberDefaults, new Dictionary<Guid, ConsiderList>(), facilityAccessor);
        }
        /// <summary>
        /// Returns false and changes nothing when lumberDefaults is null; otherwise it sets the
        /// name, replaces the definitions and returns true.
        /// </summary>
        private bool SetScheme(string name, IEnumerable<TrussLumberDefaultHandle> lumberDefaults, Dictionary<Guid, ConsiderList> considerListsStructureJob, IFacilityAccessor facilityAccessor)
        {
            bool retVal = false;
            if (lumberDefaults != null)
            {
                this.SchemeName = name;

                this.LoadSuiteLumberDefaults(lumberDefaults, considerListsStructureJob, facilityAccessor);

                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Picks the stored scheme in three steps: an exact name match when a non-blank name is
        /// given, then the scheme flagged IsDefault, then the first one. For example, name "X" with
        /// no matching scheme and none flagged as default picks the first scheme in cached order.
        /// Returns false when the facility has no schemes or the loaded defaults are null.
        /// </summary>
        public bool SetSchemeByName(string name)
        {
            IEnumerable<MaterialDefaultSchemeHandle> schemes = GetTrussLumberDefaultsSchemes(this.FacilityAccessor);
            if (schemes != null && schemes.Any())
            {
                MaterialDefaultSchemeHandle scheme = null;

                if(!string.IsNullOrWhiteSpace(name))
                {
                    scheme = schemes.FirstOrDefault(s => s.Name == name);
                }
                
                if (scheme == null)
                {
                    scheme = schemes.FirstOrDefault(s => s.IsDefault);
                }

                if (scheme == null)
                {
                    scheme = schemes.FirstOrDefault();
                }
                
                if (scheme != null)
                {
                    IEnumerable<TrussLumberDefaultHandle> lumberDefaults = MaterialApi.MaterialLists.GetTrussLumberDefaultsFromScheme(scheme);
                    return this.SetScheme(scheme.Name, lumberDefaults, this.FacilityAccessor);
                }
            }

            return false;
        }

        /// <summary>
        /// Reloads the definitions for the current name. If several stored schemes share that name,
        /// the last match wins because the loop never stops early. With no match the definitions
        /// are left unchanged.
        /// </summary>
        private void SynchSchemeMaterials()
        {
            IEnumerable<TrussLumberDefaultHandle> lumberDefaults = null;

            var schemes = GetTrussLumberDefaultsSchemes(this.FacilityAccessor);

            if (schemes != null && schemes.Any())
            {
                foreach (MaterialDefaultSchemeHandle scheme in schemes)
                {
                    if (scheme.Name == this.schemeName)
                    {
                        lumberDefaults = MaterialApi.MaterialLists.GetTrussLumberDefaultsFromScheme(scheme);
                    }
                }

                if (lumberDefaults != null)
                {
                    this.SetScheme(this.schemeName, lumberDefaults, this.FacilityAccessor);
                }
            }
        }
        
        /// <summary>
        /// Clearing the field makes the next SchemeName read derive the name again from the current
        /// definitions.
        /// </summary>
        public void ResetName()
        {
            schemeName = string.Empty;
        }

        /// <summary>
        /// XOR combines the per-definition hashes, so the result does not depend on list order.
        /// Reading SchemeName and TrussLumberDefaultsDefs here can trigger name derivation and lazy
        /// initialization.
        /// </summary>
        public int CalculateHashCode()
        {
            int hashCode = SchemeName != null ? SchemeName.GetHashCode() : 0;

            foreach (var tld in TrussLumberDefaultsDefs)
                hashCode ^= tld.CalculateHashCode();

            return hashCode;
        }

        /// <summary>
        /// Uses the first stored scheme whose defaults are equivalent to the current definitions;
        /// with no accessor, no schemes or no match, the localized custom-scheme text is stored.
        /// Converting the definitions reads TrussLumberDefaultsDefs, which can itself pick a scheme
        /// by name before the comparison starts.
        /// </summary>
        public void SetSchemeName()
        {
            var facilityAccessor = this.FacilityAccessor;
            if (facilityAccessor != null)
            {
                IEnumerable<MaterialDefaultSchemeHandle> schemes = GetTrussLumberDefaultsSchemes(facilityAccessor);
                if (schemes != null && schemes.Any())
                {

                    var considerLists = new Dictionary<Guid, ConsiderList>();
                    var thisDefs = this.ConvertDefsToTrussLumberDefaults(ref considerLists);

                    foreach (MaterialDefaultSchemeHandle scheme in schemes)
                    {
                        if (TrussMaterialDefaultsUtilities.EquivalentTrussLumberDefaultsLists(MaterialApi.MaterialLists.GetTrussLumberDefaultsFromScheme(scheme), thisDefs))
                        {
                            this.SchemeName = scheme.Name;
                            return;
                        }
                    }
                }
            }

            SchemeName = Strings.Text(Strings.ID.SchemeTemplate_CustomScheme);
        }
    }

    /// <summary>
    /// Static helpers for editing truss lumber defaults through the setup dialog and for comparing
    /// default lists.
    /// </summary>
    public static class TrussMaterialDefaultsUtilities
    {
        /// <summary>
        /// Converts the original definitions while collecting their consider lists, turns each
        /// consider list into a consider group under the root organization's costing block keyed by
        /// the same Guid, and opens the setup dialog on a wrapper of both. On confirmation the
        /// result is a new scheme built from the same defsToUpdate list handed to the wrapper; the
        /// original scheme object is not reassigned. A null scheme from the dialog gives an empty
        /// name, which SchemeName later derives.
        /// </summary>
        public static bool DisplayTrussMaterialDefaultsSetupDialog(TrussMaterialsScheme originalScheme, EntityTypeUsageCategory entityType, out TrussMaterialsScheme modifiedScheme)
        {
            modifiedScheme = null;
            Dictionary<Guid, ConsiderList> considerListsStructureJob = new Dictionary<Guid, ConsiderList>();
            var defsToUpdate = originalScheme.ConvertDefsToTrussLumberDefaults(ref considerListsStructureJob);

            var blockHandle = MaterialApi.Instance.GetCostingConfigurationBlock(Facilities.RootOrganization);

            var considerGroups = new Dictionary<Guid, ConsiderGroupHandle>();

            // Keys come from a dictionary, so the Add below never meets a duplicate key.
            foreach(var key in considerListsStructureJob)
            {
                var cl = key.Value;
                Guid appCatID;
                cl.ApplicationCategory.MapToSuiteAppCat(out appCatID);

                var cg = new ConsiderGroupHandle(new ConsiderGroupKey(blockHandle.Id, key.Key),
                    cl.Name,
                    appCatID,
                    cl.AllMaterials.Select(m => new MaterialKey(m.MaterialCategoryObj.Id, m.ID)))
                    { CostCategoryID = cl.CostCategoryID };
                considerGroups.Add(key.Key, cg);
            }

            var tldvsw = new TrussLumberDefaultsWrapper(defsToUpdate, 
                considerGroups);

            MaterialDefaultSchemeHandle scheme;
            var retVal = MaterialUI.Instance.OpenMaterialDefaultsSetupDialog(
                tldvsw, entityType, Guid.Empty, originalScheme.FacilityAccessor.Organization,
                false, //byDesign manually sets user inputs and doesn't use fixity settings.
                false,
                out scheme);

            if (retVal)
            {
                string newSchemeName = scheme != null ? scheme.Name : string.Empty;
                modifiedScheme = new TrussMaterialsScheme(newSchemeName, defsToUpdate, originalScheme.FacilityAccessor, considerListsStructureJob);
            }

            return retVal;
        }

        /// <summary>
        /// Delegates the whole comparison to the material API.
        /// </summary>
        public static bool EquivalentTrussLumberDefaultsLists(IEnumerable<TrussLumberDefaultHandle> trussMaterialDefaults,
            IEnumerable<TrussLumberDefaultHandle> otherTrussMaterialDefaults)
        {
            return MaterialApi.MaterialLists.AreTrussLumberDefaultsListsEqual(trussMaterialDefaults, otherTrussMaterialDefaults);
        }

        /// <summary>
        /// Compares each definition's member settings by index, so order matters: consider list,
        /// default material, member, fixity type and limits, and orientation. The same reference,
        /// including both null, counts as equal; one null side or a count mismatch at either level
        /// counts as unequal. Both loops stop at the first difference.
        /// </summary>
        public static bool EquivalentTrussLumberDefaultsLists_DebugVersion(IList<TrussLumberDefaultHandle> trussMaterialDefaults,
            IList<TrussLumberDefaultHandle> otherTrussMaterialDefaults)
        {
            bool retVal = false;
            bool referenceEquals = false;

            referenceEquals = trussMaterialDefaults == otherTrussMaterialDefaults;
            if (!referenceEquals && trussMaterialDefaults != null && otherTrussMaterialDefaults != null)
            {
                int trussMaterialDefaultsCount = trussMaterialDefaults.Count;
                if (trussMaterialDefaultsCount == otherTrussMaterialDefaults.Count)
                {
                    retVal = true;
                    for (int defIndex = 0; defIndex < trussMaterialDefaultsCount; defIndex++)
                    {
                        var thisTLD = trussMaterialDefaults[defIndex];
                        var otherTLD = otherTrussMaterialDefaults[defIndex];

                        var memberSettingsCount = thisTLD.MemberLumberSettingCollection.Count;
                        if (memberSettingsCount == otherTLD.MemberLumberSettingCollection.Count)
                        {
                            for (int memberIndex = 0; memberIndex < memberSettingsCount; memberIndex++)
                            {
                                var thisMemberSettings = thisTLD.MemberLumberSettingCollection[memberIndex];
                                var otherMemberSettings = otherTLD.MemberLumberSettingCollection[memberIndex];

                                retVal &= thisMemberSettings.ConsiderListID == otherMemberSettings.ConsiderListID;
                                retVal &= thisMemberSettings.DefaultMaterialID == otherMemberSettings.DefaultMaterialID;
                                retVal &= thisMemberSettings.EntityTypeMember == otherMemberSettings.EntityTypeMember;
                                retVal &= thisMemberSettings.Fixity.FixityType == otherMemberSettings.Fixity.FixityType;
                                retVal &= thisMemberSettings.Fixity.MaxDepth == otherMemberSettings.Fixity.MaxDepth;
                                retVal &= thisMemberSettings.Fixity.MaxThickness == otherMemberSettings.Fixity.MaxThickness;
                                retVal &= thisMemberSettings.Fixity.MinDepth == otherMemberSettings.Fixity.MinDepth;
                                retVal &= thisMemberSettings.Fixity.MinThickness == otherMemberSettings.Fixity.MinThickness;
                                retVal &= thisMemberSettings.Orientation == otherMemberSettings.Orientation;

                                if (!retVal)
                                    break;
                            }
                        }
                        else // MemberLumberSetting count didn't match
                            retVal = false;

                        if (!retVal)
                            break;

                    }
                }
            }

            // referenceEquals covers the case where the comparison loops were skipped because both
            // arguments are the same object.
            return referenceEquals || retVal;
        }


    }
}
