/*
 * Wraps a single Guid as a typed material category identifier, and supplies a fixed set of known
 * category ids as static Guid fields. Equality, hashing and ordering all look only at that Guid,
 * so two separately built keys holding the same Guid act as one key in dictionaries, sets and
 * sorted collections. The shared Empty instance holds Guid.Empty and reports IsValid as false.
 */
using System;

namespace LormeNix.Materials.Common
{
    public sealed class MaterialCategoryKey : IComparable<MaterialCategoryKey>
    {
        /// <summary>
        /// The only instance state; it is readonly and set once in the constructor, so a key never
        /// changes after creation and its hash code stays stable while it sits in a hash-based
        /// collection.
        /// </summary>
        private readonly Guid _entityId;

        public Guid EntityID { get { return _entityId; } }
        
        /// <summary>
        /// False only for a key built on Guid.Empty, such as Empty. This type has no other field,
        /// so validity and emptiness are one test here, and there is no separate IsEmpty property.
        /// </summary>
        public bool IsValid
        {
            get { return (_entityId != Guid.Empty); }
        }

        /// <summary>
        /// Fixed category ids. Guid parsing ignores letter case, so the mix of upper- and
        /// lower-case literals below makes no difference to the stored values or to comparisons. A
        /// key for one of these categories is made with new MaterialCategoryKey(SomeTypeId), and it
        /// then equals any other key built from the same field.
        /// </summary>
        public static readonly Guid AngleAndStrapTypeId = new Guid("bb2f00ef-b434-47eb-ada6-271ee8696a4d");
        public static readonly Guid AssemblyWallStripBracingTypeId = new Guid("B4511D6E-B099-4175-9D87-EE5911518A36");
        public static readonly Guid BearingPlateWasherTypeId = new Guid("7375FFAA-AC09-459E-9916-1E422BD86813");
        public static readonly Guid BottomPlatePackerTypeId = new Guid("fd4010cf-6c65-4545-9c18-00f446734986");
        public static readonly Guid CapAndPostTypeId = new Guid("E7B45DF7-4EC9-42F3-8E3A-D7B486AC6B7A");
        public static readonly Guid CinchNutTypeId = new Guid("11021fdd-c233-453b-8e83-baa9bf0608ae");
        public static readonly Guid ColumnCapAndBaseTypeId = new Guid("aa70fce6-8f56-478e-b573-bb955d59a22b");
        public static readonly Guid ConcreteAndMasonryTypeId = new Guid("08302695-8b64-437d-8135-59f29b10d1c9");
        public static readonly Guid ConstructaBeamTypeId = new Guid("7e8aee1f-62a4-44d8-be33-cdf5c2e371e8");
        public static readonly Guid EliminatorTypeId = new Guid("195EF6B9-9B50-48C0-9BAF-F2886C6CC1FC");
        public static readonly Guid EndCapTypeId = new Guid("a21f9e61-0d57-45a3-902e-21f8d1add8ed");
        public static readonly Guid FastenerTypeId = new Guid("a5b97b51-53f7-49f5-9bbb-90a37793c819");
        public static readonly Guid FlitchBeamTypeId = new Guid("28bc2d6a-3385-41e5-9d5e-28b39a30dec0");
        public static readonly Guid DiaphragmAssemblyTypeId = new Guid("2624BA2D-A61D-41DC-8C16-B0BFEBD80217");
        public static readonly Guid GanglamTypeId = new Guid("F98FA5CD-8CAA-4C37-B7C1-A494688C04D9");
        public static readonly Guid GeneralHardwareTypeId = new Guid("96c297d8-c054-4e5c-98cd-38e89550768c");
        public static readonly Guid HangerTypeId = new Guid("F57E166E-7F5A-43AD-ACC3-DFABFF4D02B2");
        public static readonly Guid HangerAssemblyTypeId = new Guid("9ce3e968-0e3f-4fae-86fa-7a26d1ec0f64");
        public static readonly Guid HoldownTypeId = new Guid("447f3bfe-64de-443d-aa51-91395a47f7ae");
        public static readonly Guid HybridTypeId = new Guid("8C349EB2-2699-4CBA-8CD8-78F6B2A6A509");
        public static readonly Guid InsulationTypeId = new Guid("0a590766-f53e-4c1d-97cf-b296019f69cf");
        public static readonly Guid IShapeEWPTypeId = new Guid("fb4910f9-fae9-4f1d-8ecf-b2b56bf67f9b");
        public static readonly Guid JoistBoxTypeId = new Guid("4944b3c7-9342-4309-8265-b0b7996b4326");
        public static readonly Guid MetalBridgingTypeId = new Guid("07801D0C-075B-48D2-9EAD-1C9833520364");
        public static readonly Guid MetalWebTypeId = new Guid("fccaa22e-7c9a-4efc-bd37-8df99c1f910b");
        public static readonly Guid MomentFrameTypeId = new Guid("8B449345-2AF0-4881-93E2-62753437B811");
        public static readonly Guid NailPlateTypeId = new Guid("6D4FED68-929F-4423-AE12-FB140AAFEAFC");
        public static readonly Guid OddSizeTypeId = new Guid("8b47fbb3-04b4-48b7-a910-73a644e09a6a");
        public static readonly Guid ProfileTypeId = new Guid("eb934cbd-3d95-4896-8d74-7bb71f93328f");
        public static readonly Guid RectangularEWPTypeId = new Guid("d92c9f76-7657-4a8d-9acb-46765294fa4e");
        public static readonly Guid RodCouplerTypeId = new Guid("01c9ba9f-1439-4270-b9c9-20c5a0494521");
        public static readonly Guid RolledStripBracingTypeId = new Guid("a6749fd9-27ed-4bd7-a398-d3cb330c408a");
        public static readonly Guid RollTypeId = new Guid("be5f7aef-c806-45fd-8432-18f28e129a4a");
        public static readonly Guid ShearPanelTypeId = new Guid("66142727-9342-45B5-9659-162D42E48F25");
        public static readonly Guid ShearWallWoodTypeId = new Guid("ae624378-0009-4f6f-8f95-df885a345c57");
        public static readonly Guid SheetTypeId = new Guid("1c68ed78-d74d-4b57-ac99-4b5d7d50c409");
        public static readonly Guid SpeedbraceTypeId = new Guid("313959d1-ebad-411e-8c07-3415ff14de07");
        public static readonly Guid StabilizerTypeId = new Guid("0accf15d-bd39-44ae-b9e5-a11235003f8d");
        public static readonly Guid SteelBeamTypeId = new Guid("01b486e7-699a-4d1e-b489-dd4d08fa5e17");
        public static readonly Guid SteelFormedTypeId = new Guid("06507c05-0d92-4930-9104-970b0d0e7579");
        public static readonly Guid SteelHeaderTypeId = new Guid("e51bb076-da4d-4ac3-9e8c-7b1a07f7c910");
        public static readonly Guid ThreadedRodTypeId = new Guid("77AA35EE-F6E1-475B-846C-4289E9FA608B");
        public static readonly Guid TimberTypeId = new Guid("ec33b14b-d53f-46a8-80e4-22b378ce4a63");
        public static readonly Guid TimberOddSizeTypeId = new Guid("3c4cc58a-e8f3-454c-9ad8-ff3f3a4b82c7");
        public static readonly Guid TimberUDMTypeId = new Guid("ba5f7f9c-b52b-4648-9b89-132500bd838b");
        public static readonly Guid TrussAndRafterTiedownTypeId = new Guid("263a6dcc-710e-4a70-bb6b-b29076979fdc");
        public static readonly Guid PlateTypeId = new Guid("5ac963dd-3f28-4c38-92f8-f37fb9c891c8");
        public static readonly Guid UDMCShapeTypeId = new Guid("c6261da6-eae4-4ccd-a695-0b8760cd159d");
        public static readonly Guid UDMFastenerTypeId = new Guid("4d8512c1-5086-4cbf-87f5-83bd662c0d24");
        public static readonly Guid UDMInsulationTypeId = new Guid("759db155-77e3-49ab-b10c-5846243ec87b");
        public static readonly Guid UDMIShapeTypeId = new Guid("7580b49e-d1b0-4367-98f1-dcd3175af80b");
        public static readonly Guid UDMRectangularTypeId = new Guid("14460d29-bfeb-48dd-95b2-d96f0cfb9938");
        public static readonly Guid UDMSheetTypeId = new Guid("d677fe79-fc41-4ffa-800c-05ecbc8209a8");
        public static readonly Guid UDMTShapeTypeId = new Guid("24c94cc1-6636-44ca-bf7b-61e3e095423a");
        public static readonly Guid UDMReceptacleTypeId = new Guid("ef5714f2-47ec-428f-bd3b-2bfa3d2f8507");
        public static readonly Guid UDMStripBracingTypeId = new Guid("96dacf4e-6d8a-4ae5-b912-21bb23b8f455");
        public static readonly Guid WallBracingTypeId = new Guid("209DBB80-FF49-48B4-AA51-D4FA7C2CAC7F");
        public static readonly Guid WallTiesTypeId = new Guid("6883b76d-771d-436c-ad52-aa9300d3b068");
        public static readonly Guid UserDefinedMaterialTypeId = new Guid("F0B892E4-647B-4ACF-8317-02A6B3D2E9D3");
        
        /// <summary>
        /// Accepts any Guid, including Guid.Empty, without a check, so callers test IsValid when a
        /// real category is required.
        /// </summary>
        public MaterialCategoryKey(Guid entityId)
        {
            _entityId = entityId;
        }

        /// <summary>
        /// Private, so outside code cannot create an argument-less key; it is used to build the
        /// shared Empty instance.
        /// </summary>
        private MaterialCategoryKey() : this(Guid.Empty)
        {
        }
        
        #region IComparable<MaterialCategoryKey>  Members

        /// <summary>
        /// Orders by the Guid alone and returns 0 exactly when Equals would return true, so sorting
        /// agrees with equality. The argument must not be null, because other._entityId is read
        /// directly and a null argument raises NullReferenceException.
        /// </summary>
        public int CompareTo(MaterialCategoryKey other)
        {
            return (_entityId.CompareTo(other._entityId));
        }
        #endregion

        #region Equality Support

        /// <summary>
        /// The casts to object force a reference comparison against null; writing k1 == null here
        /// would call this operator again and recurse without end. Two nulls are equal, a null and
        /// a non-null are not, and otherwise the Guid comparison in Equals decides.
        /// </summary>
        public static bool operator ==(MaterialCategoryKey k1, MaterialCategoryKey k2)
        {
            if ((object)k1 == null)
                return ((object)k2 == null);
            return k1.Equals(k2);
        }
        /// <summary>
        /// Defined as the exact negation of ==, so the two operators cannot disagree.
        /// </summary>
        public static bool operator !=(MaterialCategoryKey k1, MaterialCategoryKey k2)
        {
            return !(k1 == k2);
        }

        /// <summary>
        /// Hashes the same Guid that Equals compares, so equal keys always produce equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            return _entityId.GetHashCode();
        }

        /// <summary>
        /// Returns false for null and for any object that is not a MaterialCategoryKey, including a
        /// boxed Guid of the same value: new MaterialCategoryKey(g).Equals(g) is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            MaterialCategoryKey key = obj as MaterialCategoryKey;
            // key != null goes through the overloaded operator: it calls key.Equals(null), which
            // finds a null key, compares two nulls as equal and returns false, so the check ends
            // up as a plain non-null test.
            if (key != null)
                return _entityId.Equals(key._entityId);
            return false;
        }

        #endregion Equality Support

        #region static methods

        /// <summary>
        /// Initialized once when the type is first used, through the private constructor; every
        /// reader of Empty gets this same instance, and any other key built on Guid.Empty compares
        /// equal to it.
        /// </summary>
        private static readonly MaterialCategoryKey _empty = new MaterialCategoryKey();
        public static MaterialCategoryKey Empty { get { return _empty; } }

        #endregion static methods
    }
}
