/*
 * Resolves legacy material type and id pairs to material handles in the current model, and creates
 * user-defined, odd-size and alternate lumber records when no mapping exists yet. FindMaterial
 * normalizes the type and id, checks a static forward cache and then the engineering store, and
 * otherwise hands the id to a per-type parser. Each parser splits the '~' or '|' encoded id and
 * calls an Add method. The user-defined Add methods first reuse an equal record, while the
 * odd-size and alternate ones build a new record. Every new record is committed, then mapped in
 * the store and in two process-wide dictionaries. Odd-size and alternate ids name other legacy
 * materials, so their parsers call FindMaterial recursively.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using MaterialApi = LormeNix.Materials.API.MaterialApi;
using V4 = LormeNix.Materials.ModelAccess;

using MaterialManagementBE = LormeNix.MaterialManagement.BusinessEntities;
using MaterialManagementBusinessInterfaces = LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;

using MaterialsAPI = LormeNix.Materials.API;
using MaterialsCommon = LormeNix.Materials.Common;
using MaterialsModelAccess = LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// Addtional API functions for old MM V2 functions
    /// </summary>
    public static class V2API
    {
        /// <summary>
        /// Public entry point that passes no name extension; the result is null when the id cannot
        /// be resolved or built.
        /// </summary>
        public static V4.MaterialHandle FindMaterial(MATERIAL_TYPE matType, string materialStringID)
        {
            return FindMaterial(matType, materialStringID, null);
        }
        
        /// <summary>
        /// A stored mapping always wins. Without one, only the odd-size, alternate, user-defined
        /// rectangular, sheet and strip types are built from the encoded id, and nameExtension is
        /// added to the new record's name. Any other unmapped type returns null.
        /// </summary>
        internal static V4.MaterialHandle FindMaterial(MATERIAL_TYPE matType, string materialStringID, string nameExtension)
        {
            // Type and id are normalized before the junk check and the lookup, so the key matches
            // the one AddEngineeringMaterialsId writes for the same material.
            matType = NormalizeLegacyType(matType);
            materialStringID = NormalizeLegacyId(matType, materialStringID);

            if (matType == MATERIAL_TYPE.MATERIAL_NONE && materialStringID == "-1")
            {
                // Ignore lumbers with materialType 0 and materialStringID -1; they seem to be junk data.
                return null;
            }

            // The lookup tries the in-memory cache before the engineering store, so after the
            // first hit, repeated calls for the same id no longer reach the store.
            Guid? matId = GetEngineeringMaterialsIdMapping(matType, materialStringID);
            if (!matId.HasValue)
            {
                MaterialsModelAccess.MaterialHandle material;
                // Each creator reads its field values out of the legacy id itself, so the id
                // string is both the mapping key and the data for the new record.
                switch (matType)
                {
                    case MATERIAL_TYPE.MATERIAL_ODD_SIZE_LUMBER:
                        material = FindOddSizeMaterial(materialStringID, nameExtension);
                        break;
                    case MATERIAL_TYPE.MATERIAL_ALTERNATE_LUMBER:
                        material = FindAlternateMaterial(materialStringID, nameExtension);
                        break;
                    case MATERIAL_TYPE.MATERIAL_USER_DEFINED_RECTANGULAR:
                        material = FindUserDefinedRectangularMaterial(materialStringID, nameExtension);
                        break;
                    // Both sheet types share the '~' layout read by FindUserDefinedSheetMaterial.
                    case MATERIAL_TYPE.MATERIAL_SHEET:
                    case MATERIAL_TYPE.MATERIAL_USER_DEFINED_SHEET:
                        material = FindUserDefinedSheetMaterial(materialStringID, nameExtension);
                        break;
                    case MATERIAL_TYPE.MATERIAL_STRIP_BRACE:
                        material = FindUserDefinedStripMaterial(materialStringID, nameExtension);
                        break;
                    default:
                        // If it's wrong, it's wrong. Move along.
                        material = null;
                        break;
                }
                return material;
            }
            else
            {
                // Does this material actually exist?
                MaterialsCommon.MaterialKey materialKey = MaterialApi.Instance.DataHandle.FindMaterialKey((Guid)matId);
                if (!materialKey.IsValid)
                { // No
                    return null;
                }

                // This branch only returns an existing definition and never creates a record.
                return MaterialApi.Definitions.FindMaterial(materialKey);
            }
        }

        /// <summary>
        /// Expects a '~' separated id with at least seven fields: 0 description, 1 passed as grade,
        /// 3 and 4 sizes, 5 weight per length, 6 name; field 2 is not read. Fewer fields throw
        /// IndexOutOfRangeException, and non-numeric sizes or weight throw FormatException.
        /// </summary>
        private static MaterialsModelAccess.MaterialHandle FindUserDefinedRectangularMaterial(string legacyId, string nameExtension)
        {
            string[] components = legacyId.Split(new[] { '~' });
            string description = components[0];
            string code = components[1];
            float a = Convert.ToSingle(components[3], CultureInfo.InvariantCulture);
            float s = Convert.ToSingle(components[4], CultureInfo.InvariantCulture);
            float weight = Convert.ToSingle(components[5], CultureInfo.InvariantCulture);
            string name = components[6];
            // Without overrides, fields 3 and 4 feed both the nominal pair and the actual pair of
            // dimension arguments of AddUserDefinedRectangular.
            float depth = a;   // Null override values
            float width = s;
            // Fields 7 and 8 are treated as overrides only when both exist and field 7 does not
            // start with "1U" or "7U".
            if (components.Length > 8 && !components[7].StartsWith("1U") && !components[7].StartsWith("7U"))
            {
                // For D~G~x~1.5~3.5~2~Name~2~4 the two variables become 2 and 4, while a and s
                // stay 1.5 and 3.5; if field 7 were 1U5, no override would apply.
                depth = Convert.ToSingle(components[7], CultureInfo.InvariantCulture);
                width = Convert.ToSingle(components[8], CultureInfo.InvariantCulture);
            }

            MaterialsModelAccess.MaterialHandle retVal = null;

            // Names of zero or one character produce null, so an id with an empty or one-character
            // field 6 creates nothing.
            if (name.Length > 1)
            {
                if (!string.IsNullOrEmpty(nameExtension))
                {
                    name = name + nameExtension;
                }

                // The description is also passed as the size, and treatment and condition are
                // empty, so those values take part in the duplicate search.
                retVal = AddUserDefinedRectangular(legacyId, name, description, depth, width, a, s, code, weight, string.Empty, string.Empty, description);
            }

            return retVal;
        }

        /// <summary>
        /// Returns an existing record whose every field equals the arguments, otherwise creates,
        /// commits and maps a new one. Float fields are compared with ==, so a value that differs
        /// in the last bit leads to a second record. A reused record skips
        /// AddEngineeringMaterialsId, so legacyId is not mapped to it here.
        /// </summary>
        public static MaterialsModelAccess.UDMRectangularNDHandle AddUserDefinedRectangular(
            string legacyId, string name, string description,
            float nominalWidth, float nominalDepth, float actualWidth, float actualDepth, string grade,
            float weight, string treatment, string condition, string size)
        {
            // The category has to be in the active collection before its MaterialCollection is
            // searched or extended, so an obsolete category is restored first.
            RestoreObsoletePredefinedUDMatCat(MaterialsCommon.MaterialCategoryKey.UDMRectangularTypeId);

            // The search covers only the user-defined rectangular category, so an equal record in
            // any other category is not reused.
            MaterialsModelAccess.UDMRectangularNDHandle material = MaterialApi.Data.MaterialCategoryCollection.UDMRectangularCategory.MaterialCollection.OfType<MaterialsModelAccess.UDMRectangularNDHandle>().FirstOrDefault(
                x => x.OriginalName == name && x.Description == description && x.ActualDepth == actualDepth
                && x.ActualWidth == actualWidth && x.NominalDepth == nominalDepth && x.NominalWidth == nominalWidth
                && x.MassPerLength == weight && x.Grade == grade && x.Treatment == treatment && x.Condition == condition
                && x.Size == size);

            if (material != null)
            {
                return material;
            }

            Guid materialId = Guid.NewGuid();
            material = new MaterialsModelAccess.UDMRectangularNDHandle(new MaterialsCommon.MaterialKey(MaterialsCommon.MaterialCategoryKey.UDMRectangularTypeId, materialId))
            {
                OriginalName = name,
                Description = description,
                ActualDepth = actualDepth,
                ActualWidth = actualWidth,
                NominalDepth = nominalDepth,
                NominalWidth = nominalWidth,
                MassPerLength = weight,
                Grade = grade,
                Treatment = treatment,
                Condition = condition,
                Size = size,
            };
            MaterialApi.Data.MaterialCategoryCollection.UDMRectangularCategory.MaterialCollection.Add(material);
            // Commit runs before the mapping is written, so the mapping refers to a record already
            // committed to the model.
            MaterialApi.Data.Commit();

            AddEngineeringMaterialsId(material, legacyId);

            return material;
        }

        /// <summary>
        /// Needs at least ten '~' fields: 0 description, 1 grade, 3 thickness, 4 width, 5 length, 6
        /// weight per area, 9 name; field 2 is not read. Shorter ids return null without an
        /// exception.
        /// </summary>
        private static MaterialsModelAccess.MaterialHandle FindUserDefinedSheetMaterial(string legacyId, string nameExtension)
        {
            string os = legacyId;

            MaterialsModelAccess.MaterialHandle retVal = null;

            string[] elements = os.Split(new[] { '~' });
            if (elements.Length > 9)
            {
                string description = elements[0];
                string grade = elements[1];
                float thickness = Convert.ToSingle(elements[3], CultureInfo.InvariantCulture);
                float width = Convert.ToSingle(elements[4], CultureInfo.InvariantCulture);
                float length = Convert.ToSingle(elements[5], CultureInfo.InvariantCulture);
                float weight = Convert.ToSingle(elements[6], CultureInfo.InvariantCulture);
                // Fields 7 and 8 are parsed and their results are not kept, so they still have to
                // be numeric. Field 8 goes through Convert.ToInt32 with the current culture, and a
                // bad value in either throws FormatException.
                Convert.ToSingle(elements[7], CultureInfo.InvariantCulture);
                Convert.ToInt32(elements[8]);
                string name = elements[9];

                if (name.Length > 1)
                {
                    if (!string.IsNullOrEmpty(nameExtension))
                    {
                        name = name + nameExtension;
                    }
                    // Sheets created from a legacy id always get SheetProductType.None, so they
                    // only match records with that product type.
                    retVal = AddUserDefinedSheet(legacyId, name, description, width, length, thickness, weight, grade, SheetProductType.None);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Same find-or-create flow as AddUserDefinedRectangular, matching on name, description,
        /// width, length, thickness, mass per area, grade and product type.
        /// </summary>
        public static MaterialsModelAccess.UDMSheetHandle AddUserDefinedSheet(
            string legacyId, string name, string description, float width, float length, float thickness,
            float weight, string grade, SheetProductType productTypeEnum)
        {
            RestoreObsoletePredefinedUDMatCat(MaterialsCommon.MaterialCategoryKey.UDMSheetTypeId);

            MaterialsModelAccess.UDMSheetHandle material = MaterialApi.Data.MaterialCategoryCollection.UDMSheetCategory.MaterialCollection.OfType<MaterialsModelAccess.UDMSheetHandle>().FirstOrDefault(
                x => x.OriginalName == name && x.Description == description && x.Width == width
                && x.Length == length && x.Thickness == thickness && x.MassPerArea == weight && x.Grade == grade
                && x.ProductType == productTypeEnum);

            if (material != null)
            {
                return material;
            }

            Guid materialId = Guid.NewGuid();
            material = new MaterialsModelAccess.UDMSheetHandle(new MaterialsCommon.MaterialKey(MaterialsCommon.MaterialCategoryKey.UDMSheetTypeId, materialId))
            {
                OriginalName = name,
                Description = description,
                Width = width,
                Length = length,
                Thickness = thickness,
                MassPerArea = weight,
                Grade = grade,
                ProductType = productTypeEnum
            }; 
            MaterialApi.Data.MaterialCategoryCollection.UDMSheetCategory.MaterialCollection.Add(material);
            MaterialApi.Data.Commit();

            AddEngineeringMaterialsId(material, legacyId);

            return material;
        }

        /// <summary>
        /// Needs at least nine '~' fields: 0 description, 2 grade, 3 thickness, 4 width, 5 weight
        /// per length, 8 name. Field 1 is not read, unlike the sheet layout where grade is field 1.
        /// Shorter ids return null.
        /// </summary>
        private static MaterialsModelAccess.MaterialHandle FindUserDefinedStripMaterial(string legacyId, string nameExtension)
        {
            string os = legacyId;

            MaterialsModelAccess.MaterialHandle retVal = null;

            string[] elements = os.Split(new[] { '~' });
            if (elements.Length > 8)
            {
                string description = elements[0];
                string grade = elements[2];
                float thickness = Convert.ToSingle(elements[3], CultureInfo.InvariantCulture);
                float width = Convert.ToSingle(elements[4], CultureInfo.InvariantCulture);
                float weight = Convert.ToSingle(elements[5], CultureInfo.InvariantCulture);
                // Fields 6 and 7 are parsed only to require numeric text; a bad value throws
                // FormatException.
                Convert.ToSingle(elements[6], CultureInfo.InvariantCulture);
                Convert.ToSingle(elements[7], CultureInfo.InvariantCulture);
                string name = elements[8];

                if (name.Length > 1)
                {
                    if (!string.IsNullOrEmpty(nameExtension))
                    {
                        name = name + nameExtension;
                    }

                    retVal = AddUserDefinedStrip(legacyId, name, description, width, thickness, weight, grade);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Find-or-create like the other user-defined adders, matching on name, description, width,
        /// thickness, mass per length and grade.
        /// </summary>
        public static MaterialsModelAccess.UDMStripBracingHandle AddUserDefinedStrip(
            string legacyId, string name, string description, float width, float thickness,
            float weight, string grade)
        {
            RestoreObsoletePredefinedUDMatCat(MaterialsCommon.MaterialCategoryKey.UDMStripBracingTypeId);

            MaterialsModelAccess.UDMStripBracingHandle material = MaterialApi.Data.MaterialCategoryCollection.UDMStripBracingCategory.MaterialCollection.OfType<MaterialsModelAccess.UDMStripBracingHandle>().FirstOrDefault(
                x => x.OriginalName == name && x.Description == description && x.Width == width
                && x.Thickness == thickness && x.MassPerLength == weight && x.Grade == grade);

            if (material != null)
            {
                return material;
            }

            Guid materialId = Guid.NewGuid();
            material = new MaterialsModelAccess.UDMStripBracingHandle(new MaterialsCommon.MaterialKey(MaterialsCommon.MaterialCategoryKey.UDMStripBracingTypeId, materialId))
            {
                OriginalName = name,
                Description = description,
                Width = width,
                Thickness = thickness,
                MassPerLength = weight,
                Grade = grade,
            };
            MaterialApi.Data.MaterialCategoryCollection.UDMStripBracingCategory.MaterialCollection.Add(material);
            MaterialApi.Data.Commit();

            AddEngineeringMaterialsId(material, legacyId);

            return material;
        }

        /// <summary>
        /// Acts only when matCatId is missing from the active collection and present among the
        /// obsolete categories; in every other case nothing changes. The handle is unflagged, added
        /// to the active collection and taken out of the obsolete list. The Add methods that call
        /// this commit afterwards.
        /// </summary>
        private static void RestoreObsoletePredefinedUDMatCat(Guid matCatId)
        {
            // Predefined UDM's are never actually deleted. However, the category is
            // marked obsolete and hidden from the UI. This restores it when needed.
            if (MaterialApi.Data.MaterialCategoryCollection.Find(matCatId) == null)
            {
                MaterialsModelAccess.MaterialCategoryHandle obsoletTabel = MaterialApi.Data.GetObsoleteMaterialCategory(matCatId);
                if (obsoletTabel != null)
                {
                    obsoletTabel.IsObsolete = false;

                    MaterialApi.Data.MaterialCategoryCollection.Add(obsoletTabel);
                    MaterialApi.Data.ObsoleteMaterialCategories.Remove(obsoletTabel);
                }
            }
        }

        /// <summary>
        /// Parses an id of the form type~timberId~width~depth and resolves the base timber by
        /// calling FindMaterial recursively with that type. It then builds an odd-size record on
        /// that timber. For 7~T1~0.5~0.25, T1 is looked up under type 7 and, if found, gets a
        /// record with width undersize 0.5 and depth undersize 0.25. Ids with fewer than four
        /// fields, or an unresolved base, return null.
        /// </summary>
        private static MaterialsModelAccess.MaterialHandle FindOddSizeMaterial(string legacyId, string nameExtension)
        {
            MaterialsModelAccess.MaterialHandle material = null;

            MATERIAL_TYPE matType;
            string timberId, oddWidthString, oddHeightString;
            ParseOddSizeLumberLegacyId(legacyId, out matType, out timberId, out oddWidthString, out oddHeightString);
            if (matType != MATERIAL_TYPE.MATERIAL_UNKNOWN)
            { // Looking for -1 to verify that custom nominal sizes generated a valid id
                CultureInfo ci = CultureInfo.InvariantCulture;
                // Invariant culture, so "1.5" parses the same under any thread culture, as in the
                // user-defined parsers.
                float oddWidth = Convert.ToSingle(oddWidthString, ci);
                float oddHeight = Convert.ToSingle(oddHeightString, ci);

                // The base is looked up without the name extension; only the new odd-size name
                // carries it.
                MaterialsModelAccess.MaterialHandle timberMaterial = FindMaterial(matType, timberId);
                if (timberMaterial != null)
                {
                    // Records built from a legacy id always get zero nominal undersizes.
                    material = AddOddSizeLumber(legacyId, timberMaterial, oddHeight, oddWidth, 0, 0, nameExtension);
                }
            }

            return material;
        }

        /// <summary>
        /// Creates a record with a fresh Guid on every call and never searches for an equal one.
        /// Duplicates for the same legacy id are avoided only by the mapping lookup in
        /// FindMaterial. The name is the base material's name plus nameExtension, and
        /// ParentLumberKey links the record to the base.
        /// </summary>
        internal static MaterialsModelAccess.OddSizeHandle AddOddSizeLumber(
            string legacyId, MaterialsModelAccess.MaterialHandle baseMaterial, float depthUndersize, float widthUndersize,
            float nominalDepthUndersize, float nominalWidthUndersize, string nameExtension)
        {
            MaterialsModelAccess.OddSizeHandle oddSizeMaterial = null;

            // Do any needed preprocessing of legacy id
            legacyId = NormalizeOddSizeLumberLegacyId(legacyId);

            Guid materialId = Guid.NewGuid();

            string name = baseMaterial.OriginalName;
            if (!string.IsNullOrEmpty(nameExtension))
            {
                name += nameExtension;
            }

            oddSizeMaterial = new MaterialsModelAccess.OddSizeHandle(new MaterialsCommon.MaterialKey(MaterialsCommon.MaterialCategoryKey.OddSizeTypeId, materialId))
            {
                OriginalName = name,
                DepthUndersize = depthUndersize,
                WidthUndersize = widthUndersize,
                NominalDepthUndersize = nominalDepthUndersize,
                NominalWidthUndersize = nominalWidthUndersize,
                ParentLumberKey = baseMaterial.Key
            };

            MaterialApi.Data.MaterialCategoryCollection.OddSizeCategory.MaterialCollection.Add(oddSizeMaterial);
            MaterialApi.Data.Commit();

            // The mapping uses the normalized id. An ijoist-typed id and its swapped timber-typed
            // form therefore resolve to the same record.
            AddEngineeringMaterialsId(oddSizeMaterial, legacyId);

            return oddSizeMaterial;
        }

        /// <summary>
        /// Join V2->V4 mapping to prevent multiple new entries for the same v2-id.
        /// Throws an argument exception if <code>material</code> or <code>legacyId</code> are null.
        /// </summary>
        /// <param name="material"></param>
        /// <param name="legacyId"></param>
        /// <returns>True if the mapping already exists, false otherwise</returns>
        public static bool AddEngineeringMaterialsId(MaterialsModelAccess.MaterialHandle material, string legacyId)
        {
            // Throws ArgumentNullException for a null material or for a null or empty id.
            if (material == null || string.IsNullOrEmpty(legacyId))
                throw new ArgumentNullException();

            // The legacy type comes from the material's runtime class through ConstantTable. When
            // it is unknown, nothing is written and the method returns false.
            MATERIAL_TYPE matType = ConstantTable.GetEngineeringMaterialType(material.GetType());
            if (matType != MATERIAL_TYPE.MATERIAL_UNKNOWN)
            {
                // Normalizing here keeps the stored key identical to the one FindMaterial builds
                // from the raw id.
                legacyId = NormalizeLegacyId(matType, legacyId);

                Guid? matId = GetEngineeringMaterialsIdMapping(matType, legacyId);
                // Returns true only when the existing mapping points at this same material. A
                // mapping to another Guid falls through and is overwritten in the cache by the
                // save below.
                if (matId != null && matId == material.Id)
                {   // Mapping already exists, so just return
                    return true;
                }

                // Both the store and the in-memory maps are written, so later lookups in this
                // process hit the cache without asking the store.
                MaterialApi.Data.EngineeringHandle.AddMappedEngineeringMaterialsId(material.Id, legacyId, (byte)matType);
                SaveEngineeringMaterialsIdMapping(matType, legacyId, material.Id);
            }

            return false;
        }
        #region Lumber

        /// <summary>
        /// One parsed entry of an alternate-lumber id: a legacy type code and the legacy id of one
        /// member.
        /// </summary>
        internal class TypeAndId
        {
            internal MATERIAL_TYPE matType;
            internal string matId;
        }

        /// <summary>
        /// Resolves each member through FindMaterial and keeps only results that are timber.
        /// Members that fail to resolve or are not timber are dropped without error. Fewer than two
        /// resolved members give null.
        /// </summary>
        private static MaterialsModelAccess.HybridHandle FindAlternateMaterial(string legacyId, string nameExtension)
        {
            // Find the alternate lumbers
            IList<TypeAndId> lumbersAndTypes = ParseAlternateLumberLegacyId(legacyId);
            List<V4.TimberHandle> lumbers = new List<V4.TimberHandle>();
            foreach(TypeAndId t in lumbersAndTypes)
            {
                // Each member resolution may itself create a record, for example an odd-size
                // member whose base timber exists.
                V4.TimberHandle lumber = FindMaterial(t.matType, t.matId) as V4.TimberHandle;    // In theory should only be timber.
                if (lumber != null)
                {
                    lumbers.Add(lumber);
                }
            }

            // Call add function to do the rest
            MaterialsModelAccess.HybridHandle retVal = null;
            if (lumbers.Count > 1)
            {
                retVal = AddAlternateLumber(legacyId, lumbers, nameExtension);
            }

            return retVal;
        }

        /// <summary>
        /// Adds the alternate lumber.
        /// </summary>
        /// <param name="legacyId">The V2 <code>LumberGroupId</code> that created these alternate lumbers.</param>
        /// <param name="memberLumbers">The member lumbers.</param>
        /// <param name="nameExtension">The name extension.</param>
        /// <returns>The alternate lumber, or <code>null</code> if it cannot be created.</returns>
        internal static MaterialsModelAccess.HybridHandle AddAlternateLumber(
            string legacyId, IEnumerable<V4.TimberHandle> memberLumbers, string nameExtension)
        {
            // Copied to an array so the count and the indexed checks below work on any enumerable.
            V4.TimberHandle[] lumbers = memberLumbers.ToArray();

            // Alternate groups need at least two members.
            int cnt = lumbers.Length;
            // Groups of fewer than two members return null here.
            if (cnt < 2)
            {
                return null;
            }

            V4.TimberHandle first = lumbers[0];

            // Verify that all lumbers are the same grade.
            if (!CheckCanAdd(first, lumbers[1]))
            {
                return null;
            }

            // Starts at 2 because the second member was already checked above.
            for (int i = 2; i < cnt; ++i)
            {
                if (!CheckCanAdd(first, lumbers[i]))
                {
                    return null;
                }
            }

            // Each member's id and name are collected in array order as input for the hybrid Guid.
            List<Tuple<Guid, string>> memberNames = new List<Tuple<Guid, string>>();
            foreach(V4.TimberHandle t in lumbers)
            {
                var tup = new Tuple<Guid, string>(t.Id, t.OriginalName);
                memberNames.Add(tup);
            }

            // Unlike the other adders, the Guid comes from GenerateHybridId over the members
            // rather than from Guid.NewGuid.
            Guid materialId = AlternateLumber.GenerateHybridId(memberNames);

            MaterialsModelAccess.HybridHandle material = new MaterialsModelAccess.HybridHandle(new MaterialsCommon.MaterialKey(MaterialsCommon.MaterialCategoryKey.HybridTypeId, materialId))
            {
                OriginalName = (string.IsNullOrEmpty(nameExtension)? string.Empty : nameExtension),
                Description = string.Empty,
                IsObsolete = false,
                MaterialKeys = memberLumbers.Select(t => t.Key),
            };

            // Add the new alternate material to the model
            MaterialApi.Data.MaterialCategoryCollection.HybridCategory.MaterialCollection.Add(material);
            MaterialApi.Data.Commit();

            // The id is normalized into sorted, expanded form before mapping. Ids listing the same
            // members in another order, or with '^' counts, then share one key. Both 1|B^2|1|A and
            // 1|A|1|B|1|B become 1|A|1|B|1|B.
            legacyId = NormalizeAlternateLumberLegacyId(legacyId);
            AddEngineeringMaterialsId(material, legacyId);

            return material;
        }

        /// <summary>
        /// Exact equality on all six properties; the sizes are compared with != and no tolerance
        /// applies.
        /// </summary>
        private static bool CheckCanAdd(V4.TimberHandle first, V4.TimberHandle item)
        {
            if (item.ActualWidth != first.ActualWidth ||
                item.ActualDepth != first.ActualDepth ||
                item.Condition != first.Condition ||
                item.Grade != first.Grade ||
                item.SpeciesAbbr != first.SpeciesAbbr ||
                item.Treatment != first.Treatment)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same member resolution as the first half of FindAlternateMaterial, without the
        /// two-member rule. An id whose members all fail to resolve yields an empty sequence.
        /// </summary>
        private static IEnumerable<V4.TimberHandle> GetLumberFromAlternateID(string legacyId)
        {
            IList<TypeAndId> lumbersAndTypes = ParseAlternateLumberLegacyId(legacyId);
            List<V4.TimberHandle> lumbers = new List<V4.TimberHandle>();
            foreach (TypeAndId t in lumbersAndTypes)
            {
                V4.TimberHandle lumber = FindMaterial(t.matType, t.matId) as V4.TimberHandle;    // In theory should only be timber.
                if (lumber != null)
                {
                    lumbers.Add(lumber);
                }
            }

            return lumbers;
        }
        #endregion Lumber
        #region Mapping

        /// <summary>
        /// Process-wide cache from the key built by GenerateEngineeringMaterialsMappingKey(type,
        /// id) to a material Guid. Store misses are not cached, so each miss asks the store again.
        /// </summary>
        private static readonly Dictionary<string, Guid> _engineeringMaterialsIdMappings = new Dictionary<string, Guid>();
        /// <summary>
        /// Reverse map from a material Guid to its legacy ids; several ids mapped to one Guid are
        /// joined with commas.
        /// </summary>
        private static readonly Dictionary<Guid, string> _engineeringMaterialsReverseMappings = new Dictionary<Guid, string>();

        /// <summary>
        /// Material category ids paired with the legacy material type associated with them.
        /// </summary>
        private static Tuple<Guid, MATERIAL_TYPE>[] matCatV4V2Map = new[]{
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.TimberTypeId,            MATERIAL_TYPE.MATERIAL_TIMBER),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.MetalWebTypeId,          MATERIAL_TYPE.MATERIAL_METAL_PLATE),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.SheetTypeId,             MATERIAL_TYPE.MATERIAL_SHEET),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.OddSizeTypeId,           MATERIAL_TYPE.MATERIAL_ODD_SIZE_LUMBER),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.HybridTypeId,            MATERIAL_TYPE.MATERIAL_ALTERNATE_LUMBER),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.UDMRectangularTypeId,    MATERIAL_TYPE.MATERIAL_USER_DEFINED_RECTANGULAR),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.UDMIShapeTypeId,         MATERIAL_TYPE.MATERIAL_USER_DEFINED_RECTANGULAR),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.RectangularEWPTypeId,    MATERIAL_TYPE.MATERIAL_ENGINEERED_WOOD),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.IShapeEWPTypeId,         MATERIAL_TYPE.MATERIAL_ENGINEERED_WOOD),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.UDMSheetTypeId,          MATERIAL_TYPE.MATERIAL_USER_DEFINED_SHEET),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.UDMStripBracingTypeId,   MATERIAL_TYPE.MATERIAL_STRIP_BRACE),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.WallBracingTypeId,       MATERIAL_TYPE.MATERIAL_GYPSUM_BOARD),
            new Tuple<Guid, MATERIAL_TYPE>(MaterialsCommon.MaterialCategoryKey.StabilizerTypeId,        MATERIAL_TYPE.MATERIAL_STABILIZER),
        };

        /// <summary>
        /// Normalizes both values itself, so callers may pass raw legacy values. A cache hit
        /// returns at once; otherwise the store is asked with the type as int. Only a found Guid is
        /// cached, in both directions. Null means no mapping exists.
        /// </summary>
        internal static Guid? GetEngineeringMaterialsIdMapping(MATERIAL_TYPE matType, string v2Id)
        {
            matType = NormalizeLegacyType(matType);
            v2Id = NormalizeLegacyId(matType, v2Id);

            string legacyKey = MaterialManagementBE.Util.GenerateEngineeringMaterialsMappingKey(matType, v2Id);

            Guid value;
            if (_engineeringMaterialsIdMappings.TryGetValue(legacyKey, out value))
            {
                return value;
            }

            Guid? id = MaterialApi.Data.EngineeringHandle.GetEngineeringMaterialsIdMapping((int)matType, v2Id);
            if (id != null)
            {
                SaveEngineeringMaterialsIdMapping(legacyKey, v2Id, (Guid)id);
            }

            return id;
        }

        /// <summary>
        /// A null organization falls back to the root organization. Returns null when the
        /// organization cannot be selected; otherwise the lookup uses the block selected for it,
        /// together with the inventory id and the application category.
        /// </summary>
        public static Guid? GetConsiderListsIDByInventoryID(string invId, Guid appCatId, LormeNix.Common.IOrganization org)
        {
            if (org == null)
            {
                org = MaterialApi.Instance.RootOrganization;
            }

            V4.BusinessHandle businessHandle;
            V4.FacilityHandle facility;
            V4.BlockHandle blockHandle;
            if (!MaterialApi.Data.SelectOrganization(org.Id, out businessHandle, out facility, out blockHandle))
            {
                return null;
            }

            return MaterialApi.Data.EngineeringHandle.GetConsiderListIdByInventoryId(blockHandle.Id, invId, appCatId);
        }

        /// <summary>
        /// The forward entry is overwritten, while the reverse entry grows: saving id A and then id
        /// B for Guid G leaves the reverse value A,B.
        /// </summary>
        private static void SaveEngineeringMaterialsIdMapping(string legacyKey, string v2Id, Guid materialId)
        {
            _engineeringMaterialsIdMappings[legacyKey] = materialId;

            // Transfer this data to a mapping going back in the other direction.
            if (!_engineeringMaterialsReverseMappings.ContainsKey(materialId))
            {
                _engineeringMaterialsReverseMappings.Add(materialId, v2Id);
            }
            else
            {
                string lumberIds = _engineeringMaterialsReverseMappings[materialId];
                _engineeringMaterialsReverseMappings[materialId] = string.Format("{0},{1}", lumberIds, v2Id);
            }
        }
        #endregion Mapping

        #region Legacy Id Parsing
        /// <summary>
        /// Maps a legacy material type that shares its ids with another type onto that type.
        /// </summary>
        /// <param name="matType">Material type code</param>
        /// <returns>Normalized type</returns>
        internal static MATERIAL_TYPE NormalizeLegacyType(MATERIAL_TYPE matType)
        {
            // Only the metal-plate ijoist type changes, to timber; every other type passes through
            // as given.
            if (matType == MATERIAL_TYPE.MATERIAL_METAL_PLATE_IJOIST)
            {
                matType = MATERIAL_TYPE.MATERIAL_TIMBER;
            }
            return matType;
        }

        /// <summary>
        /// Only odd-size and alternate lumber ids are rewritten, into the canonical strings that
        /// the mapping keys use; every other id is returned as given.
        /// </summary>
        internal static string NormalizeLegacyId(MATERIAL_TYPE matType, string legacyId)
        {
            // Odd size and alternate lumber ids carry encoded data; bring them into a canonical form.
            switch (matType)
            {
                case MATERIAL_TYPE.MATERIAL_ODD_SIZE_LUMBER:
                    legacyId = MaterialsAPI.V2API.NormalizeOddSizeLumberLegacyId(legacyId);
                    break;
                case MATERIAL_TYPE.MATERIAL_ALTERNATE_LUMBER:
                    legacyId = MaterialsAPI.V2API.NormalizeAlternateLumberLegacyId(legacyId);
                    break;
                default:
                    // No work to do...
                    break;
            }

            return legacyId;
        }

        /// <summary>
        /// Splits on '|' into type and id pairs, so 1|B^3|1|A gives (1, B^3) and (1, A). A trailing
        /// unpaired element is ignored, and a non-numeric type throws FormatException.
        /// </summary>
        internal static IList<TypeAndId> ParseAlternateLumberLegacyId(string legacyId)
        {
           CultureInfo ci = CultureInfo.InvariantCulture;
            // Make sure I handle all of the parts.
            string[] ids = legacyId.Split(new[] { '|' });
            List<TypeAndId> types = new List<TypeAndId>();
            for (int i = 0; i < ids.Length - 1; i += 2)
            {
                TypeAndId t = new TypeAndId();
                t.matType = (MATERIAL_TYPE)Convert.ToInt32(ids[i], ci);
                t.matId = ids[i + 1];
                types.Add(t);
            }

            // Ids may carry a repeat count after '^'; expand them into repeated entries.
            for (int x = 0; x < types.Count; ++x)
            {
                string matId = types[x].matId;
                MATERIAL_TYPE matType = types[x].matType;
                // A '^' has to follow at least one character; at position 0 the id is kept whole.
                int indexOfIgnoreRange = matId.IndexOf('^');
                if (indexOfIgnoreRange > 0)
                {
                    string justId = matId.Substring(0, indexOfIgnoreRange);
                    types[x].matId = justId;

                    // Repeat this material as often as the count says
                    if (indexOfIgnoreRange < matId.Length - 1)
                    {
                        int limit = Convert.ToInt32(matId.Substring(indexOfIgnoreRange + 1), ci);
                        // Copies are inserted at x and x moves past each one, so it ends on the
                        // original entry and the copies are not expanded again. For B^3 the id
                        // becomes B and two copies go in before it, giving B, B, B, A.
                        for (int i = 1; i < limit; ++i)
                        {
                            TypeAndId t = new TypeAndId();
                            t.matType = matType;
                            t.matId = justId;
                            types.Insert(x, t);
                            ++x;
                        }
                    }
                }
            }

            // Sort by component id.
            types.Sort((x, y) => x.matId.CompareTo(y.matId));

            // The list comes back sorted by id using string.CompareTo, which is culture-sensitive.
            // List.Sort is not stable, so entries with equal ids but different types can come out
            // in either order.
            return types;
        }

        /// <summary>
        /// Re-encodes the parsed list as type|id pairs joined by '|', with ijoist types written as
        /// timber and repeats written out. An id that parses to nothing, such as one without '|',
        /// comes back unchanged.
        /// </summary>
        internal static string NormalizeAlternateLumberLegacyId(string legacyId)
        {
            IList<TypeAndId> types = ParseAlternateLumberLegacyId(legacyId);

            if (types.Count == 0)
            {   // Nothing to do
                return legacyId;
            }

            // Reencode
            StringBuilder builder = new StringBuilder();
            // The flag puts a separator before every pair except the first.
            bool flag = false;
            foreach (TypeAndId t in types)
            {
                if (flag)
                {
                    builder.Append("|");
                }
                builder.Append((int)NormalizeLegacyType(t.matType))
                    .Append("|")
                    .Append(t.matId);
                flag = true;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Needs at least four '~' fields: type, timber id, width, depth; any further fields are
        /// ignored. With fewer fields every out value keeps its default, and MATERIAL_UNKNOWN is
        /// the failure signal callers test.
        /// </summary>
        internal static void ParseOddSizeLumberLegacyId(string legacyId, out MATERIAL_TYPE matType, out string timberId, out string oddWidth, out string oddDepth)
        {
            matType = MATERIAL_TYPE.MATERIAL_UNKNOWN;
            timberId = null;
            oddWidth = null;
            oddDepth = null;

            string[] kids = legacyId.Split(new[] { '~' });
            if (kids != null && kids.Length > 3)
            {
                CultureInfo ci = CultureInfo.InvariantCulture;
                // The type field is parsed with the invariant culture; a non-numeric type throws
                // FormatException.
                matType = (MATERIAL_TYPE)Convert.ToInt32(kids[0], ci);
                timberId = kids[1];
                oddWidth = kids[2];
                oddDepth = kids[3];
            }
        }

        /// <summary>
        /// Returns type~timberId~width~depth with the type normalized and any extra fields dropped,
        /// or the input unchanged when it cannot be parsed.
        /// </summary>
        internal static string NormalizeOddSizeLumberLegacyId(string legacyId)
        {
            MATERIAL_TYPE matType;
            string timberId, oddWidthString, oddHeightString;
            ParseOddSizeLumberLegacyId(legacyId, out matType, out timberId, out oddWidthString, out oddHeightString);
            if (matType == MATERIAL_TYPE.MATERIAL_UNKNOWN)
            {  // Just return... wrong format
                return legacyId;
            }

            // Narm related scrubbing code first. If this is a NARM we swap the width and depth values.
            if (matType == MATERIAL_TYPE.MATERIAL_METAL_PLATE_IJOIST)
            {
                // For an ijoist-typed id with width 1.5 and depth 2, the result carries the timber
                // type with 2 in the width place and 1.5 in the depth place.
                string swap = oddHeightString;
                oddHeightString = oddWidthString;
                oddWidthString = swap;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append((int)NormalizeLegacyType(matType))
                .Append('~')
                .Append(timberId)
                .Append('~')
                .Append(oddWidthString)
                .Append('~')
                .Append(oddHeightString);
            return sb.ToString();
        }
        #endregion Parsing
        #region public methods
        /// <summary>
        /// Returns the legacy id mapped to this material, or the id itself when no mapping is known.
        /// </summary>
        /// <param name="id"></param>
        public static string GetLegacyEngineeringMaterialsId(Guid id)
        {
            // Follows the reverse map while each value parses as a Guid. If G1 maps to the text of
            // G2 and G2 maps to L, the result is L.
            string legacyId;

            do
            {
                // On a miss TryGetValue leaves legacyId null, which ends the loop.
                _engineeringMaterialsReverseMappings.TryGetValue(id, out legacyId);
            }
            while(legacyId != null && Guid.TryParse(legacyId, out id));

            // Without any mapping, the text of the last Guid reached comes back. A comma-joined
            // list of ids fails Guid.TryParse and is returned as it is.
            return legacyId ?? id.ToString();
        }
        #endregion
        #region Helpers
        /// <summary>
        /// Saves the material id mapping.
        /// </summary>
        /// <param name="matType"></param>
        /// <param name="v2Id"></param>
        /// <param name="materialId">The material id.</param>
        public static void SaveEngineeringMaterialsIdMapping(MATERIAL_TYPE matType, string v2Id, Guid materialId)
        {
            // Writes only the two in-memory maps. The store is written separately, through
            // EngineeringHandle in AddEngineeringMaterialsId.
            string legacyKey = MaterialManagementBE.Util.GenerateEngineeringMaterialsMappingKey(matType, v2Id);
            SaveEngineeringMaterialsIdMapping(legacyKey, v2Id, materialId);
        }

        /// <summary>
        /// Maps a legacy type to the categories of its material class. Ijoist shares the lumber
        /// class with timber, and any type not listed returns null rather than an empty sequence.
        /// </summary>
        public static IEnumerable<V4.MaterialCategoryHandle> FindMaterialCategory(MATERIAL_TYPE materialType)
        {
            switch (materialType)
            {
                case MATERIAL_TYPE.MATERIAL_TIMBER:
                case MATERIAL_TYPE.MATERIAL_METAL_PLATE_IJOIST:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.Lumber);

                case MATERIAL_TYPE.MATERIAL_METAL_PLATE:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.MetalPlate);

                case MATERIAL_TYPE.MATERIAL_SHEET:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.SheetModeling);

                case MATERIAL_TYPE.MATERIAL_GYPSUM_BOARD:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.WallBracing);

                case MATERIAL_TYPE.MATERIAL_ODD_SIZE_LUMBER:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.OddSize);

                case MATERIAL_TYPE.MATERIAL_ALTERNATE_LUMBER:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.Hybrid);

                case MATERIAL_TYPE.MATERIAL_USER_DEFINED_RECTANGULAR:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.UserDefinedMaterialTable);

                case MATERIAL_TYPE.MATERIAL_ENGINEERED_WOOD:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.EngineeredWood);

                case MATERIAL_TYPE.MATERIAL_STABILIZER:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.Stabilizer);

                case MATERIAL_TYPE.MATERIAL_USER_DEFINED_SHEET:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.UDMSheet);

                case MATERIAL_TYPE.MATERIAL_STRIP_BRACE:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.UDMStripBracing);

                case MATERIAL_TYPE.MATERIAL_GENERIC:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.Generic);

                case MATERIAL_TYPE.MATERIAL_DIAGONAL_BRACE:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.WebBracing);

                case MATERIAL_TYPE.MATERIAL_PSEUDO_BRACE:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.PseudoBrace);

                case MATERIAL_TYPE.MATERIAL_STANDARD_BRACE:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.WallBracingBrace);

                case MATERIAL_TYPE.MATERIAL_CONNECTOR:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.Connector);

                case MATERIAL_TYPE.MATERIAL_PREFABRICATED_WEB:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.PrefabricatedWeb);

                case MATERIAL_TYPE.MATERIAL_DIMENSION_METAL:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.DimensionalMetal);

                case MATERIAL_TYPE.MATERIAL_PRODUCT:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.Product);

                case MATERIAL_TYPE.MATERIAL_PAINTED_FINISH:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.PaintedFinish);

                case MATERIAL_TYPE.MATERIAL_SHEATHING_FINISH:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.SheathingFinish);

                case MATERIAL_TYPE.MATERIAL_OPENING:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.Opening);

                case MATERIAL_TYPE.MATERIAL_BRIDGING:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.Bridging);

                case MATERIAL_TYPE.MATERIAL_ATTACHMENT:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.Attachment);

                case MATERIAL_TYPE.MATERIAL_BRIDGING_BRACE:
                    return MaterialApi.Definitions.GetMaterialCategory(MaterialManagementBusinessInterfaces.MaterialClassType.BridgingBrace);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Finds the type of the V-2 material.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <returns>Material type</returns>
        public static MATERIAL_TYPE GetV2MaterialType(MaterialsModelAccess.MaterialHandle material)
        {
            // A null material maps to MATERIAL_UNKNOWN instead of throwing.
            if (material == null)
            {
                return MATERIAL_TYPE.MATERIAL_UNKNOWN;
            }

            return SeekingMaterialType(material.GetType());
        }

        /// <summary>
        /// Seekings the type of the material.
        /// </summary>
        /// <param name="alphaType">Type of the mat.</param>
        /// <returns>Material type</returns>
        private static MATERIAL_TYPE SeekingMaterialType(Type alphaType)
        {
            // Reaching the base handle class ends the climb up the hierarchy with
            // MATERIAL_UNKNOWN.
            if (alphaType == typeof(MaterialsModelAccess.MaterialHandle))
            {
                return MATERIAL_TYPE.MATERIAL_UNKNOWN;
            }

            // Enum.GetValues returns values in ascending numeric order, so if two types map to the
            // same class, the lower value wins.
            foreach (MATERIAL_TYPE type in Enum.GetValues(typeof(MATERIAL_TYPE)))
            { 
                // A class with no match is retried with its base class by the recursive call
                // below, so a subclass of a mapped handle gets its parent's type.
                if (alphaType == ConstantTable.USMaterialTypeEnumMapper[type])
                {
                    return type;
                }
            }

            // Maybe it's a sub type...
            return SeekingMaterialType(alphaType.BaseType);
        }
        #endregion

    }
}
