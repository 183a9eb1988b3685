/*
 * Maps each material application category enum value to a fixed Guid and decides which values
 * count as usable, using reflection over attributes placed on the enum's fields. When the type is
 * first used, the dictionary is built, then a per-value validity table is filled once by the
 * static constructor. MapToSuiteAppCat first checks that table, then handles Fascia on its own and
 * looks every other category up in the dictionary. A few Guids depend on whether the Site
 * configuration is current, and that choice is captured once at type initialization. The rest of
 * the file declares the attribute classes that annotate the enum's fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Daldaren.Utilities;

namespace Daldaren.Materials
{
    public static class MaterialApplicationCategoryExtensions
    {
        /// <summary>
        /// Keys must be unique: a repeated key would make the collection initializer's Add throw
        /// and the whole type fail to initialize. Values may repeat, and several do, such as
        /// TrussConnectors sharing FramingConnectors' Guid and three cantilever reinforcement
        /// entries sharing one. Fascia has no entry here because MapToSuiteAppCat handles it
        /// separately. The helper calls run during static field initialization, so later
        /// configuration changes do not alter these values.
        /// </summary>
        internal static Dictionary<MaterialApplicationCategory, Guid> v3ToV4ApplicationMappingDict = new Dictionary<MaterialApplicationCategory, Guid>()

        {
            //start with Preserved IDs for Suite4/Structure v3 mappings
            { MaterialApplicationCategory.Beam, new Guid("4D4EAE34-0DE8-3061-0E07-1D469122E39B") },
            { MaterialApplicationCategory.Bracing, new Guid("8A9F9901-9109-4810-396A-3FED4E215E11") },
            { MaterialApplicationCategory.Bracing_Bridging, new Guid("13199419-90C5-F30E-C84D-3E256EAE9506") },
            { MaterialApplicationCategory.Bracing_SheetBracing, new Guid("2E7852F5-EDEA-EDFC-3C47-9A7519550A53") },
            { MaterialApplicationCategory.Bracing_StripBracing, new Guid("95589906-0F65-9D4B-989C-CA2B4EBE5849") },
            { MaterialApplicationCategory.Bracing_TrussBracing, new Guid("5142A478-3018-823E-E446-AB69B419C5DB") },
            { MaterialApplicationCategory.Bracing_WallStripBracing, new Guid("C7480E58-618C-DD99-6484-A6361F30349F") },
            { MaterialApplicationCategory.Bracing_WallStripBracingAssembly, new Guid("01DDD6E7-41EC-47DD-9C07-112A359FCE2D") },
            { MaterialApplicationCategory.Bracing_RolledStripBracing, new Guid("F2EA5504-3D3E-4E7A-AE37-026361D4EF17") },
            { MaterialApplicationCategory.FloorMembers, new Guid("A2CE1F19-65C9-0430-C43E-CD60905413D4") },
            { MaterialApplicationCategory.FloorMembers_Blocking, new Guid("4E145791-97B6-00B6-E793-0BC198203F87") },
            { MaterialApplicationCategory.FloorMembers_CantileverClosure, new Guid("BE6624C2-8384-BAF0-7522-359D7F71FB55") },
            { MaterialApplicationCategory.FloorMembers_Joist, new Guid("B88FBE9D-6043-2809-BB62-9D8FD9D9093C") },
            { MaterialApplicationCategory.FloorMembers_NonParallelClosure, new Guid("35A4CDE1-280B-4BE0-AB70-4DF65BD571BE") },
            { MaterialApplicationCategory.FloorMembers_ParallelClosure, new Guid("5CDEC9FE-5C83-755A-FDFB-1AD38C36C811") },
            { MaterialApplicationCategory.FloorMembers_SquashBlocks, new Guid("A6C6E474-123B-30D8-92D1-C75614A05B11") },
            { MaterialApplicationCategory.FramingConnectors, new Guid("7223BEE1-9694-0F4D-B556-FEDBE0AE12A4") },
            { MaterialApplicationCategory.FramingConnectors_DirectBearing, new Guid("ecc3d853-aaa0-5d38-c8ef-ea0a3460835b")},
            { MaterialApplicationCategory.FramingConnectors_Hangers, GetHangerApplicationCategoryID() },
            { MaterialApplicationCategory.FramingConnectors_MetalPlate, GetMetalPlateApplicationCategoryID() },
            { MaterialApplicationCategory.FramingConnectors_AngleAndStrap, new Guid("2849FD9B-B9A1-4E9C-AD38-17236A3AA311") },
            { MaterialApplicationCategory.FramingConnectors_ConcreteAndMasonry, new Guid("FC60C616-C99B-4E51-A863-10A9B706FCE1") },
            { MaterialApplicationCategory.FramingConnectors_Holdown, GetConnectorsHoldownApplicationCategoryID() },
            { MaterialApplicationCategory.ReinforcementAccessories_JoistBox, new Guid("BEA12340-BD80-47B1-96A1-AD3F51FFD34B") },
            { MaterialApplicationCategory.ReinforcementAccessories_EndCap, new Guid("B80DE2D3-5217-44A0-AA9C-EFC82B168B75") },
            { MaterialApplicationCategory.Ledgers, new Guid("C6D5B24B-84FF-4D5B-BEDD-96338BD1F590") },
            { MaterialApplicationCategory.Fasteners, new Guid("D4E39694-4195-421D-A943-C5997DB8BE83") },
            { MaterialApplicationCategory.Post, new Guid("F2277C2A-423B-43CA-C5E1-1A7F5EC015E4") },
            { MaterialApplicationCategory.ReinforcementAccessories, new Guid("532EA31C-6744-3DB7-344F-11232437F2E6") },
            { MaterialApplicationCategory.ReinforcementAccessories_BackerBlocks, new Guid("EB59EDE2-8A6F-5532-5C0B-909C754F5C5E") },
            { MaterialApplicationCategory.ReinforcementAccessories_BeveledWebStiffeners, new Guid("71CDA6AA-BEAE-04C5-9F83-800AEC66650C") },
            { MaterialApplicationCategory.ReinforcementAccessories_CantileverFillerBlocks, new Guid("EE0C0381-73E2-96D4-2BF3-103D4E77BE4E") },
            { MaterialApplicationCategory.ReinforcementAccessories_CantileverReinforcement, new Guid("6941E2D3-41CB-6F55-2CFD-ED41DCE2A9CF") },
            { MaterialApplicationCategory.ReinforcementAccessories_FillerBlocks, new Guid("F3ECE5FB-5D34-4DCB-5B97-1251413E9028") },
            { MaterialApplicationCategory.ReinforcementAccessories_LongCDXCantileverReinforcementMaterial, new Guid("6941E2D3-41CB-6F55-2CFD-ED41DCE2A9CF") },
            { MaterialApplicationCategory.ReinforcementAccessories_ShortCDXCantileverReinforcementMaterial, new Guid("22C0E0C4-88C5-41BC-AED6-02D9FD9DFC8D") },
            { MaterialApplicationCategory.ReinforcementAccessories_WebStiffeners, new Guid("D85C791A-2FF6-C9D6-0C24-F9DC72A5A2DA") },
            { MaterialApplicationCategory.RoofMembers, new Guid("2AD8D9F7-D728-5B1A-9CDB-D300F394DC84") },
            { MaterialApplicationCategory.RoofMembers_Blocking, new Guid("BB5D9385-09F0-8519-5F6D-E8CD0E3E8E46") },
            { MaterialApplicationCategory.RoofMembers_HeelBlocking, GetHeelBlockingApplicationCategoryID() },
            { MaterialApplicationCategory.RoofMembers_Joist, new Guid("7DA93C91-55E6-56B5-C921-3D228784399D") },
            { MaterialApplicationCategory.RoofMembers_Joist_Ceiling, new Guid("6599358A-B6B7-483A-8172-82A835E014A7") },
            { MaterialApplicationCategory.RoofMembers_OutlookersRoofOverhang, new Guid("A2B0C19C-2E64-B06A-F228-D8641DA1DF26") },
            { MaterialApplicationCategory.RoofMembers_ShearBlocking, GetSheerBlockingApplicationCategoryID() },
            { MaterialApplicationCategory.Sheathing, new Guid("BFA929A3-9D33-78DD-0355-6609DA236354") },
            { MaterialApplicationCategory.Sheathing_CeilingSheathing, new Guid("A13C077B-4F2D-C947-FECF-1129C97EFC96") },
            { MaterialApplicationCategory.Sheathing_FloorSheathing, new Guid("43A66CA2-3A0A-F71C-A039-7A96955BFCFE") },
            { MaterialApplicationCategory.Sheathing_RoofBattens, new Guid("9F0B8E5D-0E8F-4B84-A88A-15F982D62F01") },
            { MaterialApplicationCategory.Sheathing_RoofSheathing, new Guid("6A5B9A14-7CD7-A325-8545-5DFB47100E8F") },
            { MaterialApplicationCategory.Sheathing_WallSheathing, new Guid("97F647A9-4930-AFE8-0BE2-C35A895322D7") },
            { MaterialApplicationCategory.Truss, new Guid("FD641BF8-16CA-4B32-AB71-B14A9A906792") },
            { MaterialApplicationCategory.Truss_MetalWeb, GetTrussMetalWebApplicationCategoryID()},
            { MaterialApplicationCategory.TrussConnectors, new Guid("7223BEE1-9694-0F4D-B556-FEDBE0AE12A4") },
            { MaterialApplicationCategory.WallMembers, new Guid("F5B9C6CB-D345-E533-787C-E8EA71CEE1F5") },
            { MaterialApplicationCategory.WallMembers_45DegreeCornerStud, new Guid("FF30DBC3-8B01-BFCA-AFB1-141B6D40422B") },
            { MaterialApplicationCategory.WallMembers_Filler, new Guid("144F9D5C-DE86-664A-5209-11180FECFFA3") },
            { MaterialApplicationCategory.WallMembers_Header, new Guid("AA2C0144-0008-5FE9-048E-F291FD999B05") },
            { MaterialApplicationCategory.WallMembers_ShearPanel_BraceFrame, new Guid("A2A7A5DB-170C-176E-ADAA-2E731B60E4E1") },
            { MaterialApplicationCategory.WallMembers_Wall, new Guid("0A04696B-F20B-AE70-BB4C-A06B5D669288") },
            { MaterialApplicationCategory.OldDoNotUse, new Guid("7DA93C91-55E6-56B5-C921-3D228784399D") },
            { MaterialApplicationCategory.WallTies, new Guid("93049040-77A2-4DAA-AC2E-8E5C2DF8BA30") },
            { MaterialApplicationCategory.Truss_WebStiffeners, new Guid("D85C791A-2FF6-C9D6-0C24-F9DC72A5A2DA") },
            { MaterialApplicationCategory.TrussTrimmableEnd, new Guid("E290FD5B-99CC-40E6-BD8F-089C12399241") },
            { MaterialApplicationCategory.ReinforcementAccessories_SpecifiedLengthCantileverReinforcementMaterial, new Guid("6941E2D3-41CB-6F55-2CFD-ED41DCE2A9CF") },
            { MaterialApplicationCategory.Strongback, new Guid("E153F2F6-4ED2-44DA-B532-7050C793FCE8") },
            { MaterialApplicationCategory.FloorMembers_Ribbon, new Guid("84C22F96-17AE-45DF-9F6C-500CC6ECF55B") },
            { MaterialApplicationCategory.WallMembers_BottomPlatePacker, new Guid("64157FC4-5D6F-4A51-9595-BF6CA1DDEFBE") },
            { MaterialApplicationCategory.Repairs_TrussMember, new Guid("2BA4029A-B0C5-4E7F-BA46-056389418A48") },
            { MaterialApplicationCategory.Repairs_Fastener, new Guid("CF126EDC-A1D5-4D13-A0BF-C1DF0B7515D0") },
            { MaterialApplicationCategory.Repairs_Sheathing, new Guid("EDB6C32D-1D0B-418F-8B67-868A8910403F") },
            { MaterialApplicationCategory.Repair, new Guid("4598B782-125F-4D31-9E85-252F5BC6A0B8") },
            { MaterialApplicationCategory.Insulation_Ceiling, new Guid("D7D74D95-6552-4C2F-905C-A7864B92F85F") },
            { MaterialApplicationCategory.Insulation_Floor, new Guid("4F2277E9-B264-463E-BD91-292F76D5063B") },
            { MaterialApplicationCategory.Insulation_Roof, new Guid("090195D3-122A-43C9-B74F-0B9B53F66282") },
            { MaterialApplicationCategory.Insulation_Wall, new Guid("A47DD235-0144-43E1-8A6A-F56C02425870") },
            { MaterialApplicationCategory.FramingConnectors_StrapTies, new Guid("58278F9F-A332-42B6-AA46-8CE0CEA83F05") },
            { MaterialApplicationCategory.TrussSpacer, new Guid("785E3D1D-5162-4732-A548-2D7AFFE5705B") },
            { MaterialApplicationCategory.FramingConnectors_GeneralHardware, new Guid("06e0bd96-78c2-43b0-8ac9-7aadd2240f46") },
            { MaterialApplicationCategory.AdjustableColumn, new Guid("83810B52-3FAB-49C8-9E40-70342542240E") },
            { MaterialApplicationCategory.AdjustableColumnCap, new Guid("C3C118BD-AEDE-47FA-9FFA-885F9F0F6C80") },
            { MaterialApplicationCategory.GangBox, new Guid("06C5D338-AB35-42B2-9AFC-BBF65314F7BF") },
            { MaterialApplicationCategory.C4Junction, new Guid("59F47AB8-04F7-4F4D-8BA6-E968FFBE2FCE") },
            { MaterialApplicationCategory.FramingConnectors_NailPlate, new Guid("355768c4-776d-4e3a-b7ee-32986e2ff07e") },
            { MaterialApplicationCategory.DiaphragmAssembly, new Guid("0BFC2213-A5A3-4C8C-B0E9-56B0007E713C") },
            { MaterialApplicationCategory.MomentFrame, new Guid("1E4DD7D5-F845-4FFC-A1B0-BF608803F305") },
            { MaterialApplicationCategory.ShearWallWood, new Guid("1EB22A48-2111-49F7-9B32-AE432A68EFA7") }
        };
        
        /// <summary>
        /// One slot per underlying integer from 0 up to the largest defined value, so the enum's
        /// values must be non-negative. For example, if the largest value were 90, the array would
        /// hold 91 entries. Slots for integers with no named member keep the default false.
        /// </summary>
        private static bool[] _isAppCatValid = new bool[Enum.GetValues(typeof(MaterialApplicationCategory)).Cast<int>().Max() + 1];

        /// <summary>
        /// Runs after the field initializers above, so both the dictionary and the sized array
        /// exist when this body runs. The reflection work is done once here so that IsValidAppCat
        /// is a plain array read.
        /// </summary>
        static MaterialApplicationCategoryExtensions()
        {
            foreach (MaterialApplicationCategory appCat in Enum.GetValues(typeof(MaterialApplicationCategory)))
            {
                // If two names share one integer value, the same slot is written twice, and both
                // writes use the name that ToString picks for that value.
                _isAppCatValid[(int)appCat] = IsValidAppCat_Internal(appCat);
            }
        }

        /// <summary>
        /// Chooses one of two fixed Guids by the current configuration. It is called only from the
        /// dictionary initializer, so its result is fixed when the type initializes.
        /// </summary>
        private static Guid GetHangerApplicationCategoryID()
        {
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Site))
            {
                return new Guid("164D3207-3BD2-4FF1-95D3-F405D18C40B7");
            }

            return new Guid("6DD3FEEA-9A70-E975-0344-61E01EC6B983");
        }

        /// <summary>
        /// Same pattern as the hanger helper: one Guid under the Site configuration, another
        /// otherwise.
        /// </summary>
        private static Guid GetTrussMetalWebApplicationCategoryID()
        {
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Site))
            {
                return new Guid("04B1A1F6-C696-4EC5-BBD9-31F92CF8B1AF");
            }

            return new Guid("D6A1E3F0-FD7B-CC25-9393-FFCD749644E3");
        }

        /// <summary>
        /// Under the Site configuration this returns the same Guid as the
        /// FramingConnectors_DirectBearing entry, differing only in letter case, so both categories
        /// map alike there.
        /// </summary>
        private static Guid GetMetalPlateApplicationCategoryID()
        {
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Site))
            {
                return new Guid("ECC3D853-AAA0-5D38-C8EF-EA0A3460835B");
            }

            return new Guid("12B21C18-1348-4B07-BB7F-856B05D667A4");
        }

        /// <summary>
        /// Under the Site configuration this returns the same Guid as RoofMembers_Blocking, so heel
        /// blocking and plain roof blocking map to one ID there.
        /// </summary>
        private static Guid GetHeelBlockingApplicationCategoryID()
        {
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Site))
            {
                return new Guid("BB5D9385-09F0-8519-5F6D-E8CD0E3E8E46");
            }

            return new Guid("92B68C03-F6F1-F85C-FD80-A18119D5ADCC");
        }

        /// <summary>
        /// Under the Site configuration this also returns the RoofMembers_Blocking Guid, so shear,
        /// heel and plain roof blocking all map together in that configuration.
        /// </summary>
        private static Guid GetSheerBlockingApplicationCategoryID()
        {
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Site))
            {
                return new Guid("BB5D9385-09F0-8519-5F6D-E8CD0E3E8E46");
            }

            return new Guid("C6CBE11F-AE97-DD2B-1D68-D16B7D507C85");
        }

        /// <summary>
        /// Same two-way configuration choice as the other helpers, used for the holdown connector
        /// entry.
        /// </summary>
        private static Guid GetConnectorsHoldownApplicationCategoryID()
        {
            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Site))
            {
                return new Guid("15784063-A459-4458-B7A8-34C9FFEF17D7");
            }

            return new Guid("E237E407-AEDB-4447-9ECA-5D7DA9A6C798");
        }

        /// <summary>
        /// Computes validity for one category by reading its enum field's attributes. It runs only
        /// from the static constructor; callers use the cached table through IsValidAppCat.
        /// </summary>
        static private bool IsValidAppCat_Internal(MaterialApplicationCategory structureAppCat)
        {
            // Undefined is rejected by value before any reflection, whatever attributes it
            // carries.
            if (structureAppCat == MaterialApplicationCategory.Undefined)
            {
                return false;
            }

            Type enumType = structureAppCat.GetType();
            // Looks the field up by the name ToString gives. A value with no matching name formats
            // as a number, GetField then finds nothing, and the next check returns false.
            FieldInfo field = enumType.GetField(structureAppCat.ToString());

            if (field == null)
            { // fail closed if no fieldinfo available.
                return false;
            }

            // The attributes are checked by type only; their stored cause strings are not read
            // here.
            object[] attributes = field.GetCustomAttributes(false);

            if (attributes != null)
            {
                // Any one of the three marker types below is enough to reject the category, and
                // the first one found ends the loop. The NotImplementedAttribute tested here is
                // the class declared in this file.
                foreach (Attribute attribute in attributes)
                {
                    if (attribute is ObsoleteAttribute)
                    {
                        return false;
                    }
                    if (attribute is NotImplementedAttribute)
                    {
                        return false;
                    }
                    if (attribute is NotYetImplementedAttribute)
                    {
                        return false;
                    }
                }
            }

            // A category with none of the three markers is valid, even if it has no dictionary
            // entry, so validity alone does not guarantee MapToSuiteAppCat succeeds.
            return true;
        }

        /// <summary>
        /// Returns the precomputed answer. A value cast from an integer beyond the table throws
        /// IndexOutOfRangeException, and an in-range integer with no named member reads false.
        /// </summary>
        static public bool IsValidAppCat(this MaterialApplicationCategory structureAppCat)
        {
            return _isAppCatValid[(int)structureAppCat];
        }

        /// <summary>
        /// Returns the Suite AppCatID corresponding to category passed in, through v3ToV4ApplicationMappingDict
        /// </summary>
        public static bool MapToSuiteAppCat(this MaterialApplicationCategory structureAppCatType, out Guid suiteAppCatID)
        {
            // Invalid categories are rejected before any lookup, so an obsolete or unimplemented
            // category returns false even when the dictionary holds a Guid for it.
            if (IsValidAppCat(structureAppCatType))
            {
                // Fascia is resolved here from the current configuration on every call rather than
                // from the dictionary.
                if (structureAppCatType == MaterialApplicationCategory.Fascia)
                {
                    var isSiteRebrand = ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Site);
                    // Under the Site configuration Fascia gets the same Guid as
                    // RoofMembers_OutlookersRoofOverhang; otherwise it gets the same Guid as Beam,
                    // compared without regard to letter case.
                    suiteAppCatID = isSiteRebrand ? new Guid("a2b0c19c-2e64-b06a-f228-d8641da1df26") : new Guid("4d4eae34-0de8-3061-0e07-1d469122e39b");
                }
                else
                {
                    // On a missing key TryGetValue sets the out value to Guid.Empty, which the
                    // return below turns into false.
                    v3ToV4ApplicationMappingDict.TryGetValue(structureAppCatType, out suiteAppCatID);
                }

                // Success means a non-empty Guid was found. For example, a valid category with no
                // dictionary entry ends with Guid.Empty and returns false.
                return suiteAppCatID != Guid.Empty;
            }
            else
            {
                // The out parameter must be assigned on every path, so the rejected case sets it
                // to Guid.Empty explicitly.
                suiteAppCatID = Guid.Empty;
                return false;
            }
        }
    }

    /// <summary>
    /// To support generating appcat trees, some appcat enums have a parent cat attribute added.
    /// </summary>
    internal class ParentAttribute : Attribute
    {
        /// <summary>
        /// Holds the category that the marked enum field sits beneath when category trees are
        /// built.
        /// </summary>
        private MaterialApplicationCategory parentCat;

        internal ParentAttribute(MaterialApplicationCategory cat)
        {
            parentCat = cat;
        }

        internal MaterialApplicationCategory ParentCat
        {
            get { return parentCat; }
            set { parentCat = value; }
        }
    }

    /// <summary>
    /// Some appcats are deprecated - need, in the replaced case, to be replaced by the new enum, as this table will
    /// include copious entries of example structures with bad enums.
    /// </summary>
    internal class ReplacedWith : Attribute
    {
        // A new category that should be swapped in for the deprecated cat.
        private MaterialApplicationCategory replaceWithCat;

        /// <summary>
        /// Stores the category to use in place of the deprecated one; the constructor is internal,
        /// so only this assembly can apply it.
        /// </summary>
        internal ReplacedWith(MaterialApplicationCategory cat)
        {
            replaceWithCat = cat;
        }

        internal MaterialApplicationCategory ReplaceWithCat
        {
            get { return replaceWithCat; }
            set { replaceWithCat = value; }
        }
    }

    /// <summary>
    /// Links an enum field to a localized string ID, stored as given and exposed through a settable
    /// property.
    /// </summary>
    internal class DisplayIDString : Attribute
    {
        private Daldaren.LocalizedStrings.Strings.ID displayID;

        internal DisplayIDString(Daldaren.LocalizedStrings.Strings.ID stringID)
        {
            displayID = stringID;
        }

        internal Daldaren.LocalizedStrings.Strings.ID DisplayID
        {
            get { return displayID; }
            set { displayID = value; }
        }
    }

    /// <summary>
    /// Carries a raw integer mask supplied in the attribute declaration; this class stores it
    /// without interpreting its bits.
    /// </summary>
    internal class MMComboBox : Attribute
    {
        private int comboBoxMask;

        internal MMComboBox(int mask)
        {
            comboBoxMask = mask;
        }

        internal int ComboBoxMask
        {
            get { return comboBoxMask; }
            set { comboBoxMask = value; }
        }
    }

    /// <summary>
    /// AllowMultiple lets one enum field carry several of these, one per license category, each
    /// pairing that category with a material category mask. Both values are fixed at construction,
    /// since the properties have no setters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    internal class LicensedMaterialCategories : Attribute
    {
        private Daldaren.Security.LicenseCategory licCat;
        private int matCats;

        internal LicensedMaterialCategories(Daldaren.Security.LicenseCategory licCatArg, int matCatsArg)
        {
            licCat = licCatArg;
            matCats = matCatsArg;
        }

        internal Daldaren.Security.LicenseCategory LicenseCategory
        {
            get { return licCat; }
        }

        internal int MaterialCategoryMask
        {
            get { return matCats; }
        }
    }

    internal class AutoRotate : Attribute
    {
        private int matTypes;

        /// <summary>
        /// Builds a bit mask from a list of bit positions rather than storing a mask directly.
        /// </summary>
        internal AutoRotate(params int[] matTypesArg)
        {
            // Starts empty, so an attribute applied with no arguments yields a mask of 0.
            matTypes = 0;

            for (int typeIndex = 0; typeIndex < matTypesArg.Length; typeIndex++)
            {
                // Each argument sets one bit: AutoRotate(0, 3) gives 1 | 8 = 9, and a repeated
                // position changes nothing. C# uses only the low five bits of an int shift count,
                // so positions 0 to 31 map to distinct bits and 32 would set bit 0 again.
                matTypes = matTypes | (1 << (matTypesArg[typeIndex]));
            }
        }

        internal int MaterialTypesMask
        {
            get { return matTypes; }
        }
    }

    /// <summary>
    /// Stores an integer mask as given, with a setter that lets it be changed after construction.
    /// </summary>
    internal class ValidForUDM : Attribute
    {
        private int udmMask;

        internal ValidForUDM(int mask)
        {
            udmMask = mask;
        }

        internal int UDMMask
        {
            get { return udmMask; }
            set { udmMask = value; }
        }
    }

    /// <summary>
    /// One of the three markers that make IsValidAppCat_Internal reject a category. The cause
    /// string is kept but not read by that check.
    /// </summary>
    internal class NotImplementedAttribute : Attribute
    {
        internal String displayCause;
        
        internal NotImplementedAttribute(String cause)
        {
            displayCause = cause;
        }

        /// <summary>
        /// Despite its name, this property returns and sets the free-text cause, not a localized
        /// string ID.
        /// </summary>
        internal string DisplayID
        {
            get { return displayCause; }
            set { displayCause = value; }
        }
    }

    /// <summary>
    /// Has the same shape as NotImplementedAttribute and the same effect on validity; the two are
    /// separate types, so each must be tested for.
    /// </summary>
    internal class NotYetImplementedAttribute : Attribute
    {
        internal String displayCause;

        internal NotYetImplementedAttribute(String cause)
        {
            displayCause = cause;
        }

        /// <summary>
        /// Like its counterpart above, this exposes the cause text under the DisplayID name.
        /// </summary>
        internal string DisplayID
        {
            get { return displayCause; }
            set { displayCause = value; }
        }
    }

    /// <summary>
    /// A marker with no data: only its presence on an enum field carries meaning.
    /// </summary>
    internal class NotDisplayed : Attribute
    {
        public NotDisplayed()
        {
        }
    }

    /// <summary>
    /// Another data-free marker. Without an AttributeUsage declaration it defaults to one use per
    /// target and may be placed on any kind of target.
    /// </summary>
    internal class ValidForHybrid : Attribute
    {
        public ValidForHybrid()
        {

        }
    }

    /// <summary>
    /// Data-free marker as well; only its presence on a field carries information.
    /// </summary>
    internal class ValidForOddSized : Attribute
    {
        public ValidForOddSized()
        {

        }
    }
}
