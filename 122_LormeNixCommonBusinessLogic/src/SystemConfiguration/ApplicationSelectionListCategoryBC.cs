/*
 * Business logic for selection-list category entities, built on RootEntityBC. A static table pairs
 * each ApplicationSelectionListCategoryType value with a fixed Guid, so a stored category's Id can
 * be turned into a type and a type back into an Id. The static constructor fills the table once;
 * after that GetCategoryType and GetGuid only read it, scanning in insertion order and taking the
 * first match. IsApplicationSelectionListCategoryOfGivenType uses the reverse lookup to test an
 * entity's Id. Insert and update validation share one rule, a category-name uniqueness check
 * handed to the typed data access component reached through MyDAC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.DataAccess.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.SystemConfiguration
{
   /// <summary>
   /// Sealed business component for ApplicationSelectionListCategory. The static members (the Guid
   /// table, the lookups and DataTypes) work without an instance. The validation overrides are
   /// instance members because they need the DAC property inherited from RootEntityBC.
   /// </summary>
   public sealed class ApplicationSelectionListCategoryBC : RootEntityBC<ApplicationSelectionListCategory>
   {
      #region Fields
      /// <summary>
      /// Message key stored in the BrokenRule when the name check fails, passed as the rule's third
      /// constructor argument. Being const, its text is compiled into this class, so changing it
      /// changes the key every caller of the validation methods receives.
      /// </summary>
      private const string _selectionList_CategoryName_NotUnique = "SelectionList_CategoryName_NotUnique";
      /// <summary>
      /// Name of the property the broken rule is attached to. It is a plain string rather than
      /// nameof, so the compiler does not check it against the entity; it must be kept equal to the
      /// CategoryName property's name by hand.
      /// </summary>
      private const string _propertyName = "CategoryName";

      /// <summary>
      /// Ordered table of category type and Guid pairs, used for lookups in both directions.
      /// Because it is a list of pairs and not a dictionary, each lookup is a linear scan and the
      /// first matching pair wins. Adding a pair whose key or Guid is already present neither
      /// throws nor replaces the earlier pair. The readonly modifier only stops the reference being
      /// reassigned; the contents are filled solely by the static constructor.
      /// </summary>
      private static readonly List<KeyValuePair<ApplicationSelectionListCategoryType, Guid>> _categoryGuidList;
      #endregion Fields

      #region Initializers
      /// <summary>
      /// The runtime runs this static constructor once, before the first access to any static
      /// member or the first instance is created, so GetGuid and GetCategoryType always see the
      /// full table. If any Guid string below failed to parse, the constructor would throw, and
      /// every later use of the class in that application domain would raise
      /// TypeInitializationException.
      /// </summary>
      static ApplicationSelectionListCategoryBC()
      {
         // The list starts empty and grows by exactly one pair per Add call below, so the order of
         // these lines is the order in which both lookups search.
         _categoryGuidList = new List<KeyValuePair<ApplicationSelectionListCategoryType, Guid>>();
         // Each entry pairs one enum member with the Guid that a stored category of that type
         // carries as its Id. Example: GetGuid(ApplicationSelectionListCategoryType._61_2023_27_0)
         // tests this pair first, matches at once and returns the Guid built here. GetCategoryType
         // given that Guid returns _61_2023_27_0, because no pair precedes this one.
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._61_2023_27_0, new Guid("be86d665-3d9b-4652-9775-0d0af429b8ee")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._62_2023_27_0, new Guid("aa493b07-4dda-4ffc-96ce-170bfda96a1a")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._63_2023_27_0, new Guid("7c1cfc03-4d1f-4427-9599-4cb16731f9c0")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._64_2023_27_0, new Guid("23f63c38-282e-43d4-b74c-4d8dd2dadbac")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._65_2023_27_0, new Guid("f04f080d-4711-4209-b4b5-55a3061b830c")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._66_2023_27_0, new Guid("11c32f5d-54e6-4b64-84d4-6a9062f9f09c")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._67_2023_27_0, new Guid("b6948368-c1d7-48e0-9e67-6a946e0b6126")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._68_2023_27_0, new Guid("28b7e0dd-249a-4907-9e67-7606926c601a")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._69_2023_27_0, new Guid("d1f4c5a3-abcb-43d5-a203-81ae0fc9e4cc")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._70_2023_27_0, new Guid("3cef373b-6a43-4439-92ef-8eec596cca5e")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._71_2023_27_0, new Guid("010b83ad-7217-47e6-87ee-b1cd6a711e96")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._72_2023_27_0, new Guid("a4f7e8d6-9752-4837-b06c-c052ba6d542f")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._73_2023_27_0, new Guid("1f29c796-2cff-4b18-bcb4-c702cfa30beb")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._74_2023_27_0, new Guid("290ac6b4-367d-4cbb-8ea5-d39a1842e176")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._75_2023_27_0, new Guid("09b9f38f-8c54-4348-9173-d4544072d081")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._76_2023_27_0, new Guid("336be443-7eaa-43db-8fcc-d5e36d5ffc64")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._77_2023_27_0, new Guid("6e952b7f-1271-4e48-b933-db5d1c926180")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._78_2023_27_0, new Guid("b58e5cad-b544-4501-be09-dcf55ede6fd6")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._79_2023_27_0, new Guid("469ee0eb-424a-460c-b8ec-e00527dd45be")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._80_2023_27_0, new Guid("77485e32-f1ba-4d08-b538-ec1f05a5da20")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._81_2023_27_0, new Guid("f5212811-fdd4-4be0-846b-f0639318047b")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._82_2023_27_0, new Guid("e520be0b-52c6-4d13-b4d1-f875774bf4bc")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._83_2023_27_0, new Guid("1299a9c3-e850-44f6-85ea-fd322fd81949")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._84_2023_95_0, new Guid("c9d0f541-edc1-49d8-9112-1710bdc258e8")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._85_2023_27_0, new Guid("f432306f-db7d-4c6f-9f3c-7cecbdcbdedd")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._2_2021_95_2023_27_0, new Guid("180772c4-627c-4b4a-ad2f-04a2c06e13b6")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._3_2021_95_2023_27_0, new Guid("59ae40f6-df26-402d-a07b-0cb0d2571af4")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._4_2021_95_2023_27_0, new Guid("0de7179e-48e4-4079-8258-10082d014a27")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._5_2021_95_2023_27_0, new Guid("34b9e841-12ac-4067-8916-1079d5e428b1")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._6_2021_95_2023_27_0, new Guid("e0256722-cca5-45f8-b988-16a036333a7e")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._84_2023_95_0, new Guid("c9d0f541-edc1-49d8-9112-1710bdc258e8")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._7_2021_95_2023_27_0, new Guid("01e3f6fd-40b2-49ef-b277-171986191932")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._8_2021_95_2023_27_0, new Guid("02080442-e3e9-4aac-9f38-194fcc953c2b")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._9_2021_95_2023_27_0, new Guid("e15aeaf3-9f94-495a-8a2b-2491e5030db5")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._10_2021_95_2023_27_0, new Guid("8b6e18d7-4c5b-414d-8307-257a1bf22b42")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._11_2021_95_2023_27_0, new Guid("76fec6fc-fffe-464b-9f92-29505234f4ea")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._12_2021_95_2023_27_0, new Guid("dab6d3d3-c003-4693-9871-2aa475843e71")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._13_2021_95_2023_27_0, new Guid("eb4dd9e6-24ae-40ab-8894-2eaabfb46979")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._14_2021_95_2023_27_0, new Guid("49f86269-fc7f-480a-aa50-3906fd29dae5")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._15_2021_95_2023_27_0, new Guid("ce8ce672-f2ad-4072-b5c9-3cf0d5bff2a0")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._16_2021_95_2023_27_0, new Guid("37fd3740-7998-4141-a3ce-40ca7e776e69")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._17_2021_95_2023_27_0, new Guid("2a0ac366-8843-4f2d-98b8-48a14366f3a1")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._18_2021_95_2023_27_0, new Guid("e3bd3c32-3ce0-4342-937d-48d5425cd309")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._19_2021_95_2023_27_0, new Guid("a3eb6048-e83f-4c45-bacd-4d1921f770cc")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._20_2021_95_2023_27_0, new Guid("8a0c96eb-5f20-4a05-a1ae-50596207398e")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._21_2021_95_2023_27_0, new Guid("3f5d4337-ba81-43cf-bf98-56948a3d8edd")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._22_2021_95_2023_27_0, new Guid("0b49d34f-b48a-472f-9b8a-58b93751a485")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._23_2021_95_2023_27_0, new Guid("0dda6ca1-3c27-473d-a39f-607c5984afb2")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._24_2021_95_2023_27_0, new Guid("916a855a-576d-4133-9441-6524a443ed7c")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._25_2021_95_2023_27_0, new Guid("a5d983ef-b8d0-420f-a2fc-68918790ef7d")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._26_2021_95_2023_27_0, new Guid("76f19aba-c0e2-41f9-aab0-6e648322c9f0")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._27_2021_95_2023_27_0, new Guid("81a84f3c-b852-484f-8e56-7434c3a12d08")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._28_2021_95_2023_27_0, new Guid("46f42668-1866-4104-b73f-86ec2c3b3a82")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._30_2021_95_2023_27_0, new Guid("05c909fc-45ab-4f39-9175-a0148b594e88")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._31_2021_95_2023_27_0, new Guid("83bc3412-a8d3-4624-b8a8-a0a64461119f")));
         // From here on some Guid strings are in upper case. The Guid constructor accepts hex
         // digits in either case, and Guid equality compares numeric values, so an upper-case and
         // a lower-case string with the same digits give equal Guids for both lookups.
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._34_2022_17_2023_27_0, new Guid("B18CD1D2-0857-4703-8F5D-0C017E289BB4")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._33_2022_17_2023_27_0, new Guid("FB5F32DA-10B9-45BA-9573-4C3FE96BEAED")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._32_2022_17_2023_27_0, new Guid("A9422CF9-F3CA-40F7-9B74-291B48651DAE")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._35_2022_17_2023_27_0, new Guid("c7759b6e-024a-43f5-9713-aacc2cc24237")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._36_2022_17_2023_27_0, new Guid("947d3163-549d-43f9-a18a-ad15636ea2d7")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._37_2022_17_2023_27_0, new Guid("1ee0c533-5077-422a-9e0a-b881e123576c")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._38_2022_54_2023_27_0, new Guid("1C2926D6-31A6-49C5-87B2-703A4DC6D691")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._39_2022_54_2023_27_0, new Guid("E8604F94-B0D9-452A-892A-E530E532D65E")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._40_2022_73_2023_27_0, new Guid("a79898de-ad77-4ad9-86ce-b8da4a20833e")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._41_2022_73_2023_27_0, new Guid("085625dc-3293-4a51-90b7-bb092a3cd8d3")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._42_2022_73_2023_27_0, new Guid("d039bec6-4bbd-4c14-bf1d-d58f536effe6")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._43_2022_42_2023_27_0, new Guid("9d6fadbc-9b71-4dfe-819f-d72a7b112875")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._44_2022_42_2023_27_0, new Guid("fa8df082-b252-4e15-8597-dcc7d4c9c025")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._45_2022_42_2023_27_0, new Guid("b5897685-64ab-44aa-b209-dec19cb3e19d")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._46_2022_42_2023_27_0, new Guid("d1cab032-feac-4f06-8252-e0efff1c6ae0")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._47_2022_42_2023_27_0, new Guid("5f4d3c9a-30ef-4c21-b077-e565a1ac2cfd")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._48_2022_42_2023_27_0, new Guid("bd60c5c5-e620-4705-abf0-ec202abad624")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._49_2022_43_2023_27_0, new Guid("4c157804-bdbf-4c7a-b7ef-efe774043c37")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._50_2022_43_2023_27_0, new Guid("4515a619-27be-415d-af79-f0fcc9c203d0")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._51_2022_43_2023_27_0, new Guid("bc41d0ad-efa5-4e47-994f-6dd15e8f9459")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._52_2022_49_2023_27_0, new Guid("332aff14-0721-4a49-a85a-2529aa4282be")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._53_2021_95_0, new Guid("3eadd49b-76c2-49ab-be16-0003a5810eac")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._54_2021_95_0, new Guid("09747da4-254e-43e7-a734-bc7f9afb1fa5")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._55_2021_95_2023_54_0, new Guid("a27c3058-67ce-4fda-908f-3c7694182245")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._56_2022_8_0, new Guid("9c53074f-abed-4b6c-81b7-ff33ef23d2e0")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._57_2023_32_0, new Guid("293bca0a-fcc8-4a26-9135-7f4e8da29fca")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._58_2023_32_0, new Guid("405aa1e3-76ef-4a62-a688-979dd77fc6e6")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._59_2022_8_0, new Guid("349EF0D0-DD99-43D9-93A6-99FBEAA6825A")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._60_2023_59_0, new Guid("37fd3740-7998-4141-a3ce-40ca7e776e69")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._86_2023_85_0, new Guid("6713C686-2D73-413B-AEEA-73D1F9827E52")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._88_2023_85_0, new Guid("F4E68E81-101D-41DA-B1C0-8AB5366FE566")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._87_2023_27_0, new Guid("25200508-90C6-48A1-AA4A-1F632CD8A960")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._89_2023_27_0, new Guid("6E952B7F-1271-4E48-B933-DB5D1C926180")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._90_2023_85_0, new Guid("57D3019B-5BFE-4366-90FE-F66781732229")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._91_2023_27_0, new Guid("432EC4D1-ACD0-4D9B-AA06-C33D52D0EDA2")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._92_2023_27_0, new Guid("B842AFE9-F164-4931-B1D7-7B9690279F25")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._93_2023_92_0, new Guid("6248C8E2-7594-4310-9C8B-3DAFE5694A3A")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._94_2023_92_0, new Guid("E2D73B6F-360A-4210-A310-3B381D15EBF5")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._95_2023_97_0, new Guid("D4772F0B-568C-43B0-B8F4-D7C8CBDB5DE8")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._96_2023_97_0, new Guid("267F032A-147D-4DB4-8E6C-8975C16E7B54")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._97_2023_27_0, new Guid("432253F5-FC8B-4FF0-8205-A70FAE04FBE4")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._98_2023_27_0, new Guid("E35F3B2F-40EE-4890-927D-BC164E34C304")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._99_2023_85_0, new Guid("2E8CBE03-D0CA-40F5-8B28-287BE5E4B26A")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._100_2023_27_0, new Guid("3555A7AA-6E6E-405C-BCFB-B59B68846EDB")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._101_2023_27_0, new Guid("B65CEB91-B496-41F6-A9FD-1589B6B045A1")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._102_2023_27_0, new Guid("AB7434E8-F11E-42B6-875A-DE321838E623")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._103_2023_27_0, new Guid("49660FD8-CB64-464C-AA72-41BD7BC1F379")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._105_2023_27_0, new Guid("C462FE70-7083-499F-8CE5-65522CEC74B9")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._106_2023_27_0, new Guid("51E0EEBB-3D73-483F-B38F-C164055FCBCE")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._107_2023_27_0, new Guid("C82A38E3-0B50-409D-BD5D-E8472296C2AB")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._104_2023_27_0, new Guid("13C1D557-B46B-4512-851E-0D695B9E98EC")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._108_2023_27_0, new Guid("BB1FBD7E-5C67-4018-B910-9EDF0E9097F7")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._109_2023_85_0, new Guid("5F6A09EB-6C83-492D-A38D-CB80CA196EB7")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._110_2023_27_0, new Guid("A35F25C1-A816-4255-8352-1AC802D9C14D")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._111_2023_27_0, new Guid("B9BBB7DC-5ED8-4287-BEA9-4242503E421B")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._112_2023_27_0, new Guid("B3CB80B5-8B29-4527-8355-7F9D074AE275")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._113_2023_27_0, new Guid("E7DF48D6-C37E-4A24-9F8B-9490319AE8CC")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._114_2023_85_0, new Guid("5D65B9E9-745D-45C8-9BB4-8FAB8FDBB09D")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._115_2023_85_0, new Guid("F64D8481-8815-4AB0-AD68-06420C132F68")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._116_2023_85_0, new Guid("14B1CEC3-93BD-4C04-830E-72685C355E9F")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._117_2023_27_0, new Guid("9C8F2EC1-4D06-4172-9E5D-147D3FCC8644")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._118_2023_85_0, new Guid("20F8F265-B676-4976-819B-DEC1975A3A6B")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._119_2023_85_0, new Guid("51732410-6357-4D0E-A84A-9FA310562B73")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._120_2023_85_0, new Guid("29DC23FE-CE4F-441F-9C55-ADB89F4E5F4E")));
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._121_2023_97_0, new Guid("BC1517E6-1E61-4399-9E48-AB5018D3667D")));
         // Entries need not follow the numeric order in the member names. Only the relative order
         // of pairs that share a key or a Guid changes what a lookup returns; the rest of the
         // order only affects how far a scan runs.
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._1_2021_95_2023_27_0, new Guid("2248d613-7371-40cc-8cc9-fb92181206d0")));
         // This is the last pair added. Since Find scans from the front, this entry is reached
         // only after every earlier pair has been tested.
         _categoryGuidList.Add(new KeyValuePair<ApplicationSelectionListCategoryType, Guid>(ApplicationSelectionListCategoryType._01210982_1B35_481e_9058_0CA15BE8CA40_2023_27_0, new Guid("f25e339e-978a-9451-698b-d381ae08f6c7")));
      }
      #endregion Initializers

      #region Properties
      /// <summary>
      /// Returns every DataType enum value except DataType.Date. It does not use the Guid table and
      /// needs no instance. The query is deferred, so each read of the property returns a new
      /// sequence, and each enumeration of that sequence calls Enum.GetValues again.
      /// </summary>
      public static IEnumerable<DataType> DataTypes
      {
         get
         {
            // Enum.GetValues returns the values ordered by their underlying numeric value, so the
            // result keeps that order with Date removed. Cast<DataType> is needed because
            // GetValues returns an untyped Array. The where clause compares by value, so any other
            // name sharing Date's numeric value would be dropped too.
            return from dt in Enum.GetValues(typeof(DataType)).Cast<DataType>()
                   where dt != DataType.Date
                   select dt;
         }
      }
      #endregion Properties

      #region Methods
      /// <summary>
      /// Reverse lookup from a Guid to its category type. List.Find returns the first pair, in
      /// insertion order, whose Value equals guid. When nothing matches, Find returns
      /// default(KeyValuePair), so the result is the enum's zero value and no exception is thrown.
      /// By this result alone a caller cannot tell an unlisted Guid from a member whose value is
      /// zero, if the enum has one.
      /// </summary>
      private static ApplicationSelectionListCategoryType GetCategoryType(System.Guid guid)
      {
         // The anonymous delegate is the predicate Find applies to each pair from index zero
         // upward. The scan stops at the first true result, so the cost grows with the position of
         // the match and is highest for an unlisted Guid, which tests every pair.
         return _categoryGuidList.Find(delegate(KeyValuePair<ApplicationSelectionListCategoryType, Guid> keyValuePair)
         {
            // Guid equality compares all 128 bits, so only an exact match counts; there is no
            // partial or prefix matching, and text case in the table makes no difference.
            return (keyValuePair.Value == guid);
         }).Key;
      }

      /// <summary>
      /// Forward lookup from a category type to its fixed Guid, the mirror of GetCategoryType. Find
      /// stops at the first pair whose Key equals categoryType, so a type with more than one entry
      /// gets the earliest entry's Guid. A type with no entry gets the default pair, so the result
      /// is the default Guid value rather than an error. Being public, it lets other components
      /// obtain a category's expected Id without loading the category.
      /// </summary>
      public static Guid GetGuid(ApplicationSelectionListCategoryType categoryType)
      {
         // Same front-to-back scan as GetCategoryType but matching on Key. Enum equality compares
         // underlying values, so two enum names with the same number would select the same pair.
         return _categoryGuidList.Find(delegate(KeyValuePair<ApplicationSelectionListCategoryType, Guid> keyValuePair)
         {
            return (keyValuePair.Key == categoryType);
         }).Value;
      }

      /// <summary>
      /// Tells whether an entity's Id maps, through the table, to the given category type. Only the
      /// Id is read, so any BaseEntity can be passed, not just an ApplicationSelectionListCategory.
      /// category must not be null: category.Id is read without a check and would throw
      /// NullReferenceException.
      /// </summary>
      public static bool IsApplicationSelectionListCategoryOfGivenType(BaseEntity category, ApplicationSelectionListCategoryType categoryType)
      {
         // An Id missing from the table yields the enum's zero value here. So calling with an
         // unlisted entity and categoryType set to that zero value returns true.
         ApplicationSelectionListCategoryType tempCategoryType = GetCategoryType(category.Id);

         // Example: an entity whose Id equals the Guid on the _62_2023_27_0 entry gives
         // tempCategoryType _62_2023_27_0. The method then returns true for _62_2023_27_0 and
         // false for _61_2023_27_0.
         return (tempCategoryType == categoryType);
      }

      /// <summary>
      /// Validation override for the update path. It returns the broken rules found, which is an
      /// empty list when the entity passes. Its single rule is name uniqueness, checked through the
      /// data access component. ValidateForDatabaseInsert calls this method, so any rule added or
      /// changed here applies to inserts as well.
      /// </summary>
      public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
      {
         // A new list is built on every call, so callers always get a list they own, never null,
         // even when no rule is broken.
         List<BrokenRule> brokenRules = new List<BrokenRule>();
         // The as cast yields null for any entity that is not an ApplicationSelectionListCategory.
         // The next statement would then throw NullReferenceException, so callers must pass this
         // entity type.
         ApplicationSelectionListCategory tempEntity = entity as ApplicationSelectionListCategory;

         // Both the category name and the entity's Id are handed to IsCategoryNameUnique, and only
         // a result of false adds a rule. Each validation therefore makes one call to the data
         // access component, reached through MyDAC, which re-casts the inherited DAC on every
         // access.
         if (this.MyDAC.IsCategoryNameUnique(tempEntity.CategoryName, tempEntity.Id) == false)
         {
            // The rule carries the entity, the property name and the message key, which ties the
            // failure to the CategoryName field. Only this one rule can be added, so the returned
            // list holds zero or one entries.
            brokenRules.Add(new BrokenRule(tempEntity, _propertyName, _selectionList_CategoryName_NotUnique));
         }
         return brokenRules;
      }

      /// <summary>
      /// Insert-path validation applies exactly the same rule as update, with no extra checks. The
      /// new entity's Id is passed to the uniqueness check in the same way as for an existing
      /// entity.
      /// </summary>
      public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
      {
         return ValidateForDatabaseUpdate(entity);
      }
      #endregion Methods

      #region Helpers
      /// <summary>
      /// Typed view of the inherited DAC property, so the validation can call members of
      /// ApplicationSelectionListCategoryDAC such as IsCategoryNameUnique.
      /// </summary>
      private ApplicationSelectionListCategoryDAC MyDAC
      {
         get
         {
            // An explicit cast, not as: if DAC holds some other type this throws
            // InvalidCastException at the point of use rather than returning null. A null DAC
            // passes through the cast as null, and the failure then shows up at the member call in
            // ValidateForDatabaseUpdate.
            return (ApplicationSelectionListCategoryDAC)this.DAC;
         }
      }
      #endregion Helpers
   }
}
