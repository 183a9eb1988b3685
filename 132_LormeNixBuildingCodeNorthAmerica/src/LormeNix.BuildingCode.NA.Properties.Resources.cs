/*
 * Exposes roof-related text entries as read-only static string properties. Each property fetches
 * its text by passing a fixed key and the shared resourceCulture value to
 * ResourceManager.GetString. Nothing is stored in this class, so every read does a fresh lookup,
 * and the text follows whatever culture resourceCulture holds at that moment. Each key string is
 * spelled exactly like the property that reads it, so the property name, the key and the entry in
 * the resource data must stay identical. Most entries come in pairs, a plain name and the same
 * name ending in _D, grouped by roof element and by trailing suffixes such as 0 to 3, CA, ALTCA or
 * US.
 */
namespace LormeNix.BuildingCode.NorthAmerica.Resources {
    internal partial class Resources {
        
        /// <summary>
        /// Being internal, this property and all the others here can be read only from code in the
        /// same assembly. Other assemblies have to go through whatever that code passes on.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute0_D {
            get {
                // The key ends with + "", and C# joins constant strings at compile time. The
                // lookup key is therefore exactly the property name, and the empty literal changes
                // nothing at run time.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute0_D" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        /// RoofOverhangAbsolute1 and RoofOverhangAbsolute1_D below are two separate keys, each
        /// looked up on its own. Renaming or adding one entry in the resource data never alters
        /// what the other returns.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute1 {
            get {
                // The culture passed in is the shared resourceCulture value, not a parameter, so a
                // caller cannot pick a language for a single read. Changing that shared value
                // redirects every property in this class at once.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute1_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digits 0 to 3 are part of the key text, not an index into a collection, and no array
        /// or loop exists here. A caller wanting entry n must name the matching property itself;
        /// for example, n = 2 means reading RoofOverhangAbsolute2 and RoofOverhangAbsolute2_D.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute2_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// Index 3 is the highest unsuffixed RoofOverhangAbsolute entry, so code stepping through
        /// these by number must stop here.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute3_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ALTCA group runs from 0 to 2, one index fewer than the unsuffixed and US groups,
        /// which reach 3. Code that walks suffixes uniformly across groups has to stop at 2 for
        /// ALTCA.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA0_D {
            get {
                // The key is split into two literals joined with +. Both are constants, so the
                // compiler joins them into the full property name. A rename must edit both pieces
                // together, or the lookup key will no longer match the property.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA0" +
                        "_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA1" +
                        "_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteALTCA2" +
                        "_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// CA entries also run from 0 to 2, matching ALTCA index for index. With their _D twins,
        /// the two groups give 12 RoofOverhangAbsolute keys: 2 groups × 3 indices × 2 variants.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteCA2_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The US set covers indices 0 to 3, so with the _D variants it contributes 8 keys. That is
        /// two more than CA or ALTCA.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS2_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// US3 and US3_D are the top of the US overhang range. No higher US index exists for
        /// RoofOverhangAbsolute.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsoluteUS3_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LOverR entries follow the same grouping as the RoofOverhangAbsolute ones: indices 0
        /// to 3 for the unsuffixed and US sets, 0 to 2 for CA and ALTCA, each with an _D twin. That
        /// gives 8 + 8 + 6 + 6 = 28 keys in this family.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR2_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// RoofOverhangLOverR3 is the highest unsuffixed LOverR index, mirroring
        /// RoofOverhangAbsolute3 above.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverR3_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LOverR ALTCA entries again stop at index 2, like the ALTCA overhang entries, so the
        /// same upper bound applies when picking by number.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA0_D {
            get {
                // As with the first entry, the trailing + "" is folded away at compile time. The
                // key stays equal to the property name.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA0_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA1_D" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRALTCA2_D" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        /// The CA LOverR keys are written as single literals, unlike the ALTCA ones above. Both
        /// forms produce a plain constant key at run time.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRCA2_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// US LOverR entries run from 0 to 3, the same range as the US overhang entries. A US index
        /// valid for one family is also valid for the other.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS2_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// US3 here and US3 under RoofOverhangAbsolute are different keys. Reading one never
        /// returns the other's text, even though their names differ only in Absolute versus LOverR.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangLOverRUS3_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// For parapet end-vertical text, only US index 0 appears, in both an Absolute and an
        /// LOverR form. The literal is split mid-word as "Absolu" + "teUS0", and constant joining
        /// restores the full key, so a rename must keep both halves consistent.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofParapetEndVerticalAbsoluteUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofParapetEndVerticalAbsolu" +
                        "teUS0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofParapetEndVerticalAbsoluteUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofParapetEndVerticalAbsolu" +
                        "teUS0_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// This LOverR parapet key is split as "LOverR" + "US0". The joined key equals the property
        /// name, just as for the Absolute parapet entry above.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofParapetEndVerticalLOverRUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofParapetEndVerticalLOverR" +
                        "US0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofParapetEndVerticalLOverRUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofParapetEndVerticalLOverR" +
                        "US0_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// Left and Right are distinct keys with no numeric suffix. Each has its own _D entry, so
        /// four lookups cover the eave-ridge pair.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofPlaneEaveRidgeLeft {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofPlaneEaveRidgeLeft", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofPlaneEaveRidgeLeft_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofPlaneEaveRidgeLeft_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofPlaneEaveRidgeRight {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofPlaneEaveRidgeRight", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofPlaneEaveRidgeRight_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofPlaneEaveRidgeRight_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// DL and LL are independent keys, and nothing here links their values. Each read returns
        /// the stored string as is, without parsing or conversion.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofProjectDL {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofProjectDL", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofProjectDL_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofProjectDL_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofProjectLL {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofProjectLL", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofProjectLL_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofProjectLL_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value comes back as a string whatever it holds. Any conversion to a number is left
        /// to the caller, and because the lookup depends on the culture, the text may differ
        /// between cultures.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofRValue {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofRValue", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofRValue_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofRValue_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The NA at the end is part of the key text and does not select a culture. The culture
        /// still comes only from resourceCulture.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordDeadLoadNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordDeadLoadNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordDeadLoadNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordDeadLoadNA_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The live-load entry is read separately from the dead-load entry above. Each has its own
        /// _D twin, giving four keys for the top chord load pair.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordLiveLoadNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordLiveLoadNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordLiveLoadNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordLiveLoadNA_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The top chord panel entries reuse the overhang index scheme: 0 to 3 unsuffixed, and 0 to
        /// 2 for ALTCA and CA. Their US set reaches only index 1, so a caller cannot assume the
        /// panel and overhang groups line up past US1.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute0_D {
            get {
                // The key is split as "Absolute0_" + "D". The compiler joins the pieces, so the
                // lookup key ends in _D exactly as the property name does.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute0_" +
                        "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute1_" +
                        "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute2_" +
                        "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsolute3_" +
                        "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTCA0 {
            get {
                // The split falls inside the suffix ("ALTC" + "A0"). An edit to the suffix has to
                // touch both literals, or the joined key will not match any resource entry.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTC" +
                        "A0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTC" +
                        "A0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTC" +
                        "A1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTC" +
                        "A1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTC" +
                        "A2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteALTC" +
                        "A2_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// CA panel entries run from 0 to 2, the same range as the ALTCA panel entries above. Each
        /// index has both a plain and an _D key.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA0" +
                        "_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA1 {
            get {
                // The trailing + "" is joined away at compile time, leaving the key identical to
                // the property name.
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA1" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA1" +
                        "_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA2" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteCA2" +
                        "_D", resourceCulture);
            }
        }
        
        /// <summary>
        /// The US panel group starts here and, unlike the US overhang and LOverR groups, ends at
        /// index 1. That makes 4 keys in all with the _D variants.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS0" +
                        "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS0" +
                        "_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS1" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read performs a new lookup. A caller that needs one consistent text should read
        /// this once and keep the string, because a change to resourceCulture between reads can
        /// yield a different result.
        /// </summary>
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS1" +
                        "_D", resourceCulture);
            }
        }
    }
}
