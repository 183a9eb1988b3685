/*
 * Builds typed property descriptors for formula-based dynamic values and gives each known formula
 * string a fixed GUID, so the ID stays the same from one run to the next. ToDescriptor reads the
 * formula string, looks up its fixed ID in a lazily built static map, and makes a fresh random
 * GUID when the string is not in the map. It then strips parentheses from the formula string to
 * form the descriptor name. The map is filled once per closed generic type by two methods that add
 * literal key/GUID pairs, and TryGetDynamicPropertyId lets other code query it without creating a
 * descriptor.
 */
namespace LormeNix.Common.BusinessEntities.Formulas
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;

  using LormeNix.Common.BusinessEntities.Metafile;
  using LormeNix.Common.BusinessEntities.Serializers;
  using LormeNix.Common.General.Model.Formula;
  using LormeNix.Common.General.Model.UI.Properties;
  using LormeNix.Foundation.Utilities.Serialization;

  /// <summary>A DynamicValue of type T.</summary>
  /// <typeparam name="T">The type of value returned by a DynamicValue.</typeparam>
  [Serializable]
  [PersistentlySerializable]
  internal sealed class DynamicValue<T> : DynamicValue
    where T : Result, new()
  {
    #region Static Properties and Methods

    /// <summary>Map between the dynamic property names and unique ID.</summary>
    private static Dictionary<string, Guid> _dynamicPropertyIdMap;

    #endregion
    #region Methods

    #region Constructors

    /// <summary>Initializes a new instance of the DynamicValue class.</summary>
    /// <param name="displayName">The name as it will appear in the user interface.</param>
    /// <param name="helpText">The description that displays for the property.</param>
    /// <param name="formulaString">The string defining the formula.</param>
    private DynamicValue(string displayName, string helpText, string formulaString)
      : base(displayName, helpText, formulaString)
    {
    }

    #endregion

    #region Other Methods

    /// <summary>Create a DynamicPropertyDescriptor from this DynamicValue.</summary>
    /// <returns>A DynamicPropertyDescriptor of this DynamicValue.</returns>
    internal override DynamicPropertyDescriptor ToDescriptor()
    {
      // The descriptor's name comes from the formula string, not from the display name given to
      // the constructor; the display name is never read in this method. The raw string is kept in
      // FormulaString and is used unchanged for the ID lookup below, while this local copy is
      // cleaned up later.
      var name = this.FormulaString;
      // The data type depends only on the generic argument T, never on the formula text. The same
      // formula string therefore gets the same fixed ID under every T, because each closed type
      // builds its map from the same literals, but its data type can differ.
      var type = DataTypeUtilities.ToDataType<T>();
      // Help text is passed through unchanged; nothing here checks it for null or empty.
      var helpText = this.HelpText;

      // Declared before the lookup because it is filled through the out parameter and may then be
      // replaced by a new GUID.
      Guid id;
      // The key is the unmodified FormulaString, parentheses and all, so the map keys must match
      // what formulas actually hold, for example "Floor Container.Area (minus openings)". The
      // default string comparer is ordinal and case-sensitive, so "MBA Attributes.DATETIME" would
      // miss the key "MBA Attributes.datetime". FormulaString must not be null here, because
      // Dictionary.TryGetValue throws ArgumentNullException for a null key;
      // TryGetDynamicPropertyId at the end of the class checks for null first.
      if (!DynamicPropertyIdMap.TryGetValue(this.FormulaString, out id))
      {
        // A formula that is not in the map gets a random ID that is not stored anywhere. Calling
        // ToDescriptor twice for the same unmapped formula gives two descriptors with different
        // IDs, so only mapped formulas keep a stable identity across calls and runs.
        id = Guid.NewGuid();
      }

      // This happens only after the lookup, since stripping first would make keys such as "Solid
      // Wall.Exterior length (minus door width)" unmatchable. Worked example: that key becomes
      // "Solid Wall.Exterior length minus door width". The spaces stay and only the two bracket
      // characters go. Other characters, including the dot between group and name, are kept.
      name = name.Replace("(", string.Empty).Replace(")", string.Empty);

      // The result combines the lookup ID (fixed or fresh), the parenthesis-free name, the type
      // derived from T, and the help text. A new descriptor object is created on each call and
      // nothing is cached.
      return new DynamicPropertyDescriptor(id, name, type, helpText);
    }

    #endregion
    #endregion
    #region Properties

    /// <summary>Gets a map between the dynamic property names and unique ID.</summary>
    /// <remarks>
    /// Providing a mapping to static GUIDs for the reports in the dynamic properties will
    /// make it persist as they change.  If they are all simply assigned a new ID each time
    /// then any reports that used them will error because they are missing from the property
    /// manager
    /// </remarks>
    private static Dictionary<string, Guid> DynamicPropertyIdMap
    {
      // The map is a static field of a generic class, so each closed type such as
      // DynamicValue<SomeResult> has its own copy. That copy is built on the first read of this
      // property for that T and reused afterwards.
      get
      {
        // Null means the map has not been built yet for this closed type. After the first
        // successful build the field stays non-null, so the two filling methods run only once per
        // T.
        if (_dynamicPropertyIdMap == null)
        {
          // The empty dictionary must be assigned to the field before the fill methods run,
          // because those methods write straight to _dynamicPropertyIdMap rather than taking a
          // parameter. Reordering these lines would make them call Add on a null field.
          _dynamicPropertyIdMap = new Dictionary<string, Guid>();
          // Dictionary.Add throws ArgumentException on a repeated key, so every key must be unique
          // across this method and the structure method. A duplicate added later in either list
          // would throw the first time any code reads this property.
          AddFormulaNameIDMappings_MBA();
          // Runs after the MBA entries. The two lists use different group prefixes ("MBA
          // Attributes." against object names such as "Solid Wall."), so the order between them
          // does not affect which GUID a key gets.
          AddFormulaNameIDMappings_Structure();
        }

        // Returns the live dictionary, not a copy; any caller that changed it would change IDs for
        // every later ToDescriptor call for this T.
        return _dynamicPropertyIdMap;
      }
    }

    /// <summary>
    /// Adds the fixed IDs for keys prefixed "MBA Attributes.". Each key is the exact formula string
    /// ToDescriptor will look up, and each GUID literal is parsed by the Guid string constructor,
    /// which throws FormatException if a literal is malformed.
    /// </summary>
    private static void AddFormulaNameIDMappings_MBA()
    {
      // Every key in this method has the same form, the group "MBA Attributes", a dot, then the
      // attribute name as written. None of them contains parentheses, so the stripped descriptor
      // name equals the key.
      _dynamicPropertyIdMap.Add("MBA Attributes.ADD_SREP", new Guid("d6353369-899d-4cf4-9bbe-e7b635936566"));
      _dynamicPropertyIdMap.Add("MBA Attributes.APPLYCRANE", new Guid("7fdf9b71-e0e0-4d47-bf4c-1cfdf4a62884"));
      _dynamicPropertyIdMap.Add("MBA Attributes.APPROVBYID", new Guid("9de42d19-7853-41e1-ac3f-171b38e7eac5"));
      _dynamicPropertyIdMap.Add("MBA Attributes.APPROVDATE", new Guid("cf5a2fa4-0074-443e-a940-a705dad596ce"));
      _dynamicPropertyIdMap.Add("MBA Attributes.APPROVED", new Guid("6d0cf28d-0f80-4b38-a524-b77239df5156"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BCDEAD", new Guid("bb9c67e2-faee-43ad-b67e-acb2cd286162"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BCLIVE", new Guid("69cd605d-612d-42fc-81d5-a129db663f84"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BIDBYID", new Guid("768e51f2-3d25-4a84-a9b8-8682a9d56541"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BIDDATE", new Guid("65a67760-006a-4eff-9f43-30485c60484f"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BIDDONE", new Guid("84d6b1b8-4a48-4a3b-8d1d-d371fd60608d"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BIDID", new Guid("4baa5a1f-c90a-48d4-9010-50bb642a03cf"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BIDIN", new Guid("3afbefb6-0a74-48e9-8014-1c5a9e15b3ad"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BIDOUT", new Guid("ac424934-e231-4750-b7da-37a4cb30daff"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BILLLAD", new Guid("fb52117d-0fa2-48c3-bc8a-d252feff0a23"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BRDFT", new Guid("264e6fbf-35e0-4392-94dc-2c9919cb04b2"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BUILDDEPT", new Guid("3785db71-9e97-49e4-9624-96f20be2047e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BUILDPLANT", new Guid("d3f2d53d-b462-4da7-a292-704b699b53db"));
      _dynamicPropertyIdMap.Add("MBA Attributes.BUILDTYPE", new Guid("cf2c20a1-0539-49a2-8080-3332db668918"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CARRIERID", new Guid("902639ca-2c73-402f-8911-e2c0d5b9973c"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CHANGEDATE", new Guid("ab82761a-101a-4f02-a39f-a0f0c39428f9"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CITYLOAD", new Guid("5a7be6d8-dd96-4530-8451-7bb5b44eb604"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CLIENTADD1", new Guid("f39fcf5b-41bb-46dd-91dc-a7eee56c13c3"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CLIENTADD2", new Guid("f42cd854-8128-4eea-952e-dacc0733c2ae"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CLIENTADD3", new Guid("17c2d2b0-7e7a-430a-a2e6-be4771cc7f02"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CLIENTADD4", new Guid("eb21d295-98db-45bb-86c8-f7dac2d6881a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CLIENTADD5", new Guid("95e43d32-5f70-40a7-af6e-0ec961463178"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CLIENTNAME", new Guid("0d02d143-a61d-4c10-a103-b86360f3a3ea"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CONFBYID", new Guid("dbec4f20-da94-443f-96e5-78612aba360e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CONFDATE", new Guid("c1ad6833-cf65-4360-b18d-084b86c16e26"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CONTACT", new Guid("9e1ad3b4-8020-466b-bb04-17cafc1edad1"));
      _dynamicPropertyIdMap.Add("MBA Attributes.CONTACTID", new Guid("c829fdc2-2da9-4b7d-9bb8-cea648b7a7f2"));
      _dynamicPropertyIdMap.Add("MBA Attributes.COPYJOBREF", new Guid("5c13c2ca-8cf8-44ec-8e87-f97aa89d268e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.COUNTRY", new Guid("bc7901ac-6c50-42ed-862a-372f7917c5d9"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DEFTRSCTR", new Guid("64ce6bce-3536-4c4d-8104-12b80a7228f5"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DELBYID", new Guid("3e459c26-cfd7-480c-a42c-0498d40e785c"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DELDATE", new Guid("0e6f611c-92ae-4f0c-8545-bffb9064f23a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DELIVERED", new Guid("7279023c-a02a-4a0b-9b2e-13133cd417f1"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DELIVZONE", new Guid("da2c8e78-6f3a-4b77-9416-1b4bfecd78a0"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DELNUMLOAD", new Guid("047b8c48-6071-4d88-83ab-9256a8a3f8ff"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DESIGNER", new Guid("db86553e-dddc-4b9d-9448-5b39e505764d"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DEVCONTACT", new Guid("d7276206-9774-48a9-85d1-49472ba488d2"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DEVELOPER", new Guid("5b419391-c9cb-467e-93e8-8383392fd306"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DIFFICULTY", new Guid("c1420ce3-d968-4b41-ba6c-72f040de5917"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DISTTOJOB", new Guid("0625c1cd-52ba-4466-904e-ebba296477ff"));
      _dynamicPropertyIdMap.Add("MBA Attributes.DROPCHARGE", new Guid("4506faae-41a9-4a0a-a571-d837c7a4acf0"));
      // The underscore in this key is kept both in the lookup and in the descriptor name; only
      // parentheses are removed by ToDescriptor.
      _dynamicPropertyIdMap.Add("MBA Attributes.DWG_NO", new Guid("ed9c6f07-a471-4c54-8281-f9ccbb2b3aac"));
      _dynamicPropertyIdMap.Add("MBA Attributes.EXPOSED", new Guid("a535b693-d00e-4ea5-93c9-37c0756592d9"));
      _dynamicPropertyIdMap.Add("MBA Attributes.EXTAFIELD", new Guid("53cab569-6768-4679-ab7a-5f6dfabfb601"));
      _dynamicPropertyIdMap.Add("MBA Attributes.EXTRAINTEGER", new Guid("10d7e3f3-db16-4ad1-b136-ef1023acddff"));
      _dynamicPropertyIdMap.Add("MBA Attributes.EXTRANUMERIC", new Guid("be0083de-cfb5-406d-bd56-f177c6c5abb9"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FAPPRVD", new Guid("e2d142eb-6167-4c50-9b1e-79741e7f4f10"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FAXENG", new Guid("63e2a226-98be-4f2d-826d-9bdc22eb2c6c"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FAXLAY", new Guid("e8dae128-0aff-4060-8781-b7613794818f"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FBCDEAD", new Guid("3c2c69e2-990b-4a4c-81d7-fa9eec3f9e7f"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FBCLIVE", new Guid("840da12f-8d68-473d-97b4-a6e4fdcd015e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FCHKD", new Guid("589603c9-13b0-4e02-8483-18e9bd39b772"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FCHKDBYID", new Guid("e1fdab43-243f-4f1d-9388-c08cc05245e5"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FCUTBYID", new Guid("1e4cb641-3a8f-415a-85fc-f64f61110acd"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FCUTDATE", new Guid("3d25c97e-8f4d-47f5-a925-2ec0c517cf43"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FDSGNBYID", new Guid("d5866c2e-ae22-4833-be3f-b1eb664908b1"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FDSGNED", new Guid("cab4023a-9081-433c-819a-915792008f70"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FIXORMILE", new Guid("d83a966e-c3da-4651-80ee-f59f910cf1c7"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FLOADING", new Guid("12ae7329-ef33-42e9-b1fc-988ddeedef1e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FPRODBYID", new Guid("3ece1e06-6e81-4608-8073-cd28f29a89ee"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FPRODDATE", new Guid("be37d23d-a003-45a4-8a44-78067c48c3b7"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FSEALSRCVD", new Guid("087df7df-53b2-461f-85ab-348b96e14d86"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FSEALSSENT", new Guid("c1cbdf02-4c09-41ff-a0e8-ceef2ac5106a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FSENTBYID", new Guid("9d80fed8-f8ac-4df4-9a55-e9a8c7db6ec9"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FSPACING", new Guid("5374f216-4188-4e60-8058-b2dc4e47b474"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FSTRINCR", new Guid("eed6c0f3-006b-41e3-aedf-bad2a71a9848"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FTCDEAD", new Guid("7abbaba5-ab6c-4b59-aead-8326633ee09d"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FTCLIVE", new Guid("8a7d8788-6808-4d4a-9f0f-85dc2501f2a8"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FTOPROD", new Guid("56a2b502-d2d3-4eaf-ad60-d95051055e06"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FTOSAW", new Guid("b567f642-6488-4107-b9f9-d7360b958bb4"));
      _dynamicPropertyIdMap.Add("MBA Attributes.FTOTABLE", new Guid("f005484c-0325-477c-8e17-d0a0b9cba939"));
      _dynamicPropertyIdMap.Add("MBA Attributes.GSSPAC", new Guid("497e3028-dd38-4156-8a88-3fbaf32a3f40"));
      _dynamicPropertyIdMap.Add("MBA Attributes.HEELHGT", new Guid("59d04170-0912-4612-9d44-9da0ce4b9bd6"));
      _dynamicPropertyIdMap.Add("MBA Attributes.IMPORTLOG", new Guid("38a835e6-2ff6-4fdc-bd1e-09070df8bb58"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INCFTRUSS", new Guid("d7a3d7de-66c8-4d2e-91d5-32c769109547"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INCIBEAMS", new Guid("5820e9a2-0028-48df-85bb-687fe94f8bb4"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INCIHANG", new Guid("e14e2f6b-add6-4ed7-87d0-e46659a16885"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INCITEMS", new Guid("e67dfc38-79e3-4d25-95b6-f048d588941e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INCIWALLS", new Guid("6e4ed0d6-ebc6-471a-8a5e-58bc8c78859a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INCPOSI", new Guid("a53e5c43-895f-400f-8dbf-067d6c5e121a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INCRTRUSS", new Guid("dcc2fc4d-7974-4051-aeb1-d67904949685"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INCVALLEY", new Guid("a61b7a42-6160-4447-9bbb-e0e86d938800"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INCWOODJ", new Guid("7601d2db-5fdf-4798-844d-0e76a01042eb"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INVLOCCODE", new Guid("e4c05c68-f87d-4faa-9c95-7f8c49489e2f"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INVNODATE", new Guid("12f68799-b99b-42a4-8e3b-3b67816424be"));
      _dynamicPropertyIdMap.Add("MBA Attributes.INVNUMBER", new Guid("f2291878-e027-4b25-9b46-2afbf4a26471"));
      _dynamicPropertyIdMap.Add("MBA Attributes.JOBCAT", new Guid("ffca3364-b6fd-4215-96da-f6dc2138a687"));
      _dynamicPropertyIdMap.Add("MBA Attributes.JOBGROUPID", new Guid("0b8b7b9a-6f26-4501-9d38-b56bdfa4beef"));
      _dynamicPropertyIdMap.Add("MBA Attributes.JOBNUMBER", new Guid("a246cfbd-c42b-4cf7-83fa-f0b93725c48b"));
      _dynamicPropertyIdMap.Add("MBA Attributes.JOBREF", new Guid("fba8302d-36fc-4d25-affb-b3cb1f14e015"));
      _dynamicPropertyIdMap.Add("MBA Attributes.JOBTITLE", new Guid("ccce5cd9-96b6-4ec1-8e3d-31e6bfdbf55a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.JOBTYPE", new Guid("b33dce64-d670-49f1-9b7f-d0de2c486470"));
      _dynamicPropertyIdMap.Add("MBA Attributes.JOBTYPEACT", new Guid("23c48109-92bb-4db2-b247-7495e76add99"));
      _dynamicPropertyIdMap.Add("MBA Attributes.JOBTYPECUR", new Guid("006cfd5f-dc1f-41d0-bce6-e668f07b85dd"));
      _dynamicPropertyIdMap.Add("MBA Attributes.JSENG", new Guid("26539ba0-0b53-403a-8dde-735b6318d029"));
      _dynamicPropertyIdMap.Add("MBA Attributes.JSLAY", new Guid("23b8a483-7cee-47f9-a7e4-2f3fe9eadfec"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LASTEXPORT", new Guid("55d4edc5-0d00-42a5-812c-325447f97e7e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LAYMHRS", new Guid("7935b0f2-3582-4a3a-bb17-60e506d1fce1"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LAYOUTAPPR", new Guid("fd5822ce-9886-4433-a933-1f55da1b2356"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LAYOUTBYID", new Guid("285b3393-db01-4a49-9167-0ad849662901"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LAYOUTDATE", new Guid("a9da6b9b-0f07-490c-a506-1faa35f3a2c4"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LAYREQBYID", new Guid("54004d94-abd3-452e-967b-0e4fe22c5c54"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LAYREQDATE", new Guid("9c08a6d9-1094-4ace-b145-2115265829a2"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LOADING", new Guid("899cce50-7602-4c01-b29d-44802c18baba"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LOTNUMBER", new Guid("018cc3f0-13e0-41aa-944b-553505a61cee"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LSENTBYID", new Guid("0e244be9-107f-4bb4-81b5-3aaef1f4404c"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LSENTDATE", new Guid("5451ba29-d024-4114-af19-81c6ce27712f"));
      _dynamicPropertyIdMap.Add("MBA Attributes.LUMPED", new Guid("b1d96336-f376-41d5-8119-a2048187cf1b"));
      _dynamicPropertyIdMap.Add("MBA Attributes.MAILENG", new Guid("4a3a2efa-6eb0-4d55-b934-f18c71d86d61"));
      _dynamicPropertyIdMap.Add("MBA Attributes.MAILLAY", new Guid("237f87bc-0e5e-4eba-8f72-8e9d8f1277cd"));
      _dynamicPropertyIdMap.Add("MBA Attributes.MAXSPAN", new Guid("fc530692-eed7-4908-845c-f2cb8e457b9a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.MINMILE", new Guid("210abfed-7348-4887-82b5-ae03aed76a61"));
      _dynamicPropertyIdMap.Add("MBA Attributes.MODELNAME", new Guid("7c0e7e83-a5fe-4c85-8b62-8837f363efaf"));
      // Keys are matched exactly, digits included, so this entry serves only a formula string
      // spelled exactly this way.
      _dynamicPropertyIdMap.Add("MBA Attributes.MYDATE2", new Guid("87856e86-4899-4b61-b162-ab5258fbaaea"));
      _dynamicPropertyIdMap.Add("MBA Attributes.OHGLEVRET", new Guid("4c9d01d6-ea42-4aea-a8b9-6a4263d8210b"));
      _dynamicPropertyIdMap.Add("MBA Attributes.OHGTYPE", new Guid("f62221d0-8f8e-4f77-98d0-6083a25f79c5"));
      _dynamicPropertyIdMap.Add("MBA Attributes.ORDERDATE", new Guid("c164c056-befd-4930-a862-5831ff6a4365"));
      _dynamicPropertyIdMap.Add("MBA Attributes.ORDERDIR", new Guid("5b1fd733-e1c0-4ba0-9267-c27770ad54bc"));
      _dynamicPropertyIdMap.Add("MBA Attributes.ORDEREDBY", new Guid("37dd7234-a4c0-486f-923a-106188e35499"));
      _dynamicPropertyIdMap.Add("MBA Attributes.ORDEREDID", new Guid("d9d0a8ca-14d6-4cbd-aee2-4e088cc0c372"));
      _dynamicPropertyIdMap.Add("MBA Attributes.ORDERNETDR", new Guid("3db7b5c1-9bd0-43ab-bbf0-9458ecd9fea6"));
      _dynamicPropertyIdMap.Add("MBA Attributes.OUTLANGID", new Guid("c40b1c51-a545-4132-b763-bdd37e27cfe9"));
      _dynamicPropertyIdMap.Add("MBA Attributes.PAID", new Guid("3542eb0d-c9cf-4f65-a29a-10d464663639"));
      _dynamicPropertyIdMap.Add("MBA Attributes.PAYTERMS", new Guid("00d4c3f9-50ca-481b-8a54-593654893960"));
      _dynamicPropertyIdMap.Add("MBA Attributes.PERMILE", new Guid("69b5c93b-ca45-4ba9-9ae4-67ba61a7b3ed"));
      _dynamicPropertyIdMap.Add("MBA Attributes.PLANTNAME", new Guid("9a1c42a2-be49-4674-9b53-ec1a130d7608"));
      _dynamicPropertyIdMap.Add("MBA Attributes.PLTORDER", new Guid("09c78310-b87c-470d-ba9a-0a3352a3b93d"));
      _dynamicPropertyIdMap.Add("MBA Attributes.PLTQUOTE", new Guid("a8fcff9d-4c36-4f89-9a9a-cafaac1f9bd8"));
      _dynamicPropertyIdMap.Add("MBA Attributes.POAMOUNT", new Guid("86b34975-f6c5-4351-bd5f-0a4a6e915f1c"));
      _dynamicPropertyIdMap.Add("MBA Attributes.PONUMBER", new Guid("cfc48dbb-d261-4d59-ba5a-a637a7df3dd8"));
      _dynamicPropertyIdMap.Add("MBA Attributes.PRODIMPORT", new Guid("ce8fea24-77c9-4e1c-a162-9a4dbb1086a3"));
      _dynamicPropertyIdMap.Add("MBA Attributes.QUANTITY", new Guid("d3c4353d-8aa1-4770-b259-2613b1ad580f"));
      _dynamicPropertyIdMap.Add("MBA Attributes.QUOTEDIR", new Guid("e0d02705-b5b6-44c1-8a72-450a4e427da5"));
      _dynamicPropertyIdMap.Add("MBA Attributes.QUOTENETDR", new Guid("06221364-14e7-4773-bb80-d6776e774956"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RAINLOAD", new Guid("371b8fa0-e501-46b4-9887-f78b8f25122c"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RAPPRVD", new Guid("29b503b8-479b-4f17-86d1-e771f48fd6ec"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RCHKD", new Guid("54caadda-f0bc-4be3-925a-3f5e91cba03e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RCHKDBYID", new Guid("3e65c268-9c98-463f-83b0-82d17310e672"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RCUTBYID", new Guid("ea7daf2b-be6e-48fe-adbc-ea08c4e96c8a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RCUTDATE", new Guid("1dad57e7-3ed1-466d-bc21-9dea4c9d5698"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RDSGNBYID", new Guid("6dd02e12-67bb-4467-9f8b-9b8f925c579d"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RDSGNED", new Guid("5d003f67-5b74-4e4f-af05-a7ed84f96527"));
      _dynamicPropertyIdMap.Add("MBA Attributes.REQBIDDATE", new Guid("6e098888-5ccd-4c36-af6c-244172fdd8cc"));
      _dynamicPropertyIdMap.Add("MBA Attributes.REQDELDATE", new Guid("703ddb27-4d12-448f-8409-cce15a5d066a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RPRODBYID", new Guid("edeead66-3c93-4763-b54c-e6e4062d3a8c"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RPRODDATE", new Guid("21344001-cc8f-4dc5-a7d0-3a99d570ac7b"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RSEALSRCVD", new Guid("84684f31-5449-4aba-a2c6-05b5ce92cd6a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RSEALSSENT", new Guid("26d01b3b-a328-46f7-9297-aca523dac58e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RSENTBYID", new Guid("04244a82-9242-4832-923f-fba352a8baec"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RTOPROD", new Guid("40020a74-8dcb-4c7d-bca0-3373676bfa42"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RTOSAW", new Guid("4555e312-e1e7-4ac9-8d31-56c754e60386"));
      _dynamicPropertyIdMap.Add("MBA Attributes.RTOTABLE", new Guid("87393d80-3913-467e-a4f0-978fb3ee016e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SALEAREA", new Guid("9b48f7eb-fc87-4488-8a5a-bea894906132"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SALESBYID", new Guid("b8a90601-7478-4a51-8aee-9603edbcbd7a"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SALESMAN", new Guid("6c39bb7f-c155-4fdc-89cb-3433406ca34e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SCHUNITS", new Guid("e0cb6690-c407-45b3-a248-fc85057cd38d"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SITEADD1", new Guid("5dbaac3b-fb40-4ec3-a8d8-22e59a7e93a6"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SITEADD2", new Guid("46203503-2a8a-42af-a50a-40a257bd3a57"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SITEADD3", new Guid("58a401b4-409c-4472-9434-2572677572a8"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SITEADD4", new Guid("7d1caf8c-3aa1-4c9c-aecc-4bf3b029a4b7"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SITEADD5", new Guid("3151a9f9-c09e-4bbc-b3e8-b6cf9747ed32"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SITEMAP", new Guid("89502bd2-9f5f-4b57-8726-4af60d5d40a5"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SITENAME", new Guid("fae3e022-0ec3-4985-a666-34bff46441ce"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SITEPHONE", new Guid("9cc5502c-06ba-4658-8ad8-7134e852a83d"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SLIPPERY", new Guid("d7ea036d-0b3b-4a01-8369-8c4b2ffe63e7"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SMENG", new Guid("16651adc-0a2d-4121-ab26-0a35f0a1b990"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SMLAY", new Guid("697a84f0-27f0-46c2-8dc5-832e0f63fb20"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SNOWLOAD", new Guid("044d7cb9-5679-4b31-9089-1971cf4572e6"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SQFT", new Guid("9d42d17c-8d1d-4ab4-8d3b-06d21f8b94c6"));
      _dynamicPropertyIdMap.Add("MBA Attributes.STATUS", new Guid("592d899b-795e-441d-b926-2ef7bd72937c"));
      _dynamicPropertyIdMap.Add("MBA Attributes.STKALLOC", new Guid("1aeed95b-96fa-46ab-b539-c12987ab891e"));
      _dynamicPropertyIdMap.Add("MBA Attributes.STRINCR", new Guid("d47c9f41-eeab-4e8f-8846-917fe18dfcff"));
      _dynamicPropertyIdMap.Add("MBA Attributes.SUBDIV", new Guid("83282964-ae02-4a08-b461-4c9f62eed3f9"));
      _dynamicPropertyIdMap.Add("MBA Attributes.TAG", new Guid("27054cb8-efa6-48d7-af44-c01c21fb32f3"));
      _dynamicPropertyIdMap.Add("MBA Attributes.TCDEAD", new Guid("0387bd0c-85f0-4d4c-82d7-82fbdcaa20a1"));
      _dynamicPropertyIdMap.Add("MBA Attributes.TCLIVE", new Guid("38d5475c-d5a6-4722-a13f-db79b932e5e0"));
      _dynamicPropertyIdMap.Add("MBA Attributes.TRANTYPE", new Guid("75839dac-ecfc-438e-ab22-28490677e313"));
      _dynamicPropertyIdMap.Add("MBA Attributes.TRUCKBED", new Guid("a062bbaa-66fb-4ed4-ac46-1d0a9fe6cd8f"));
      // The six numbered USERDEF keys are separate entries, each with its own GUID; a formula
      // string must match the full key including its digit.
      _dynamicPropertyIdMap.Add("MBA Attributes.USERDEF1", new Guid("8c14eb39-1a5d-4e17-bb18-e875ba428e65"));
      _dynamicPropertyIdMap.Add("MBA Attributes.USERDEF2", new Guid("ad797428-48e0-4069-a598-d5edc2f79151"));
      _dynamicPropertyIdMap.Add("MBA Attributes.USERDEF3", new Guid("abd21ebd-6d93-422d-866d-137d4fcdcb09"));
      _dynamicPropertyIdMap.Add("MBA Attributes.USERDEF4", new Guid("ec892156-0792-49c5-b199-af9b8bc7f007"));
      _dynamicPropertyIdMap.Add("MBA Attributes.USERDEF5", new Guid("34485917-069f-425e-957a-d0fcda25b856"));
      _dynamicPropertyIdMap.Add("MBA Attributes.USERDEF6", new Guid("6a6be941-9d0b-46e8-bbc2-545a4f8190e6"));
      _dynamicPropertyIdMap.Add("MBA Attributes.USERNAME", new Guid("94f25bd5-351e-487c-9450-6fb5b00a48a3"));
      _dynamicPropertyIdMap.Add("MBA Attributes.USRFMJF", new Guid("510b2717-7398-4d68-91aa-a0e4232813fc"));
      _dynamicPropertyIdMap.Add("MBA Attributes.USRFMJN", new Guid("dc226305-ece7-4546-b26e-99e64220d8a9"));
      _dynamicPropertyIdMap.Add("MBA Attributes.USRFSMJN", new Guid("d1502c7e-043d-49db-9cc1-df28e569ce30"));
      _dynamicPropertyIdMap.Add("MBA Attributes.USRFSON", new Guid("e6df9a08-ebe4-41cd-b044-8dbe627d0b6d"));
      _dynamicPropertyIdMap.Add("MBA Attributes.WALLDEL", new Guid("8f3b36dc-d7e2-424c-a1c7-a7a3ebc3250b"));
      // This is the only key in the MBA list with a lowercase attribute name. Because lookups are
      // case-sensitive, a formula string has to use the same lowercase spelling to get this fixed
      // ID, and otherwise it falls back to a random one.
      _dynamicPropertyIdMap.Add("MBA Attributes.datetime", new Guid("4ea63144-7074-43e1-ad87-4004c862d777"));
    }

    /// <summary>
    /// Adds fixed IDs for the structure-object formulas, whose keys are an object name such as
    /// "Roof Plane" or "Wood Wall", a dot, and a measurement name that may contain spaces and
    /// parentheses.
    /// </summary>
    private static void AddFormulaNameIDMappings_Structure()
    {
      // The same measurement name under different object prefixes is a different key. "Area
      // Object.Area", "Ceiling Plane.Area" and "Floor Container.Area" each get their own GUID.
      _dynamicPropertyIdMap.Add("Area Object.Area", new Guid("e7bfd0f3-cd8d-4143-aefc-f84b6f9b9636"));
      _dynamicPropertyIdMap.Add("Area Object.Perimeter", new Guid("29fe2a6d-3aff-4463-a090-75d044eebe1f"));
      _dynamicPropertyIdMap.Add("Ceiling Plane.Area", new Guid("700b9517-396d-4575-a88c-0bf6db552800"));
      _dynamicPropertyIdMap.Add("Ceiling Plane.Perimeter", new Guid("f0579e98-67b0-45fd-8084-1c8b200b5129"));
      _dynamicPropertyIdMap.Add("Floor Container.Area", new Guid("e9a43d77-1eec-4b9f-9853-d0efc6031215"));
      _dynamicPropertyIdMap.Add("Floor Container.Opening area", new Guid("a3be0107-63d5-41a9-84c3-ebcc3e458ad1"));
      // One of the keys whose descriptor name differs from the key. The lookup uses this exact
      // text, and ToDescriptor then reports the name "Floor Container.Area minus openings".
      _dynamicPropertyIdMap.Add("Floor Container.Area (minus openings)", new Guid("872e7feb-eb48-4f98-8ac1-3b897bff2bbf"));
      _dynamicPropertyIdMap.Add("Floor Container.Opening perimeter", new Guid("088fabbd-1c13-4748-81e3-0914148eb5ab"));
      _dynamicPropertyIdMap.Add("Floor Container.Perimeter", new Guid("167acba9-4d84-4404-bda5-fc4d1d8b1cfd"));
      _dynamicPropertyIdMap.Add("Floor Container.Depth", new Guid("ced6b4ac-32e8-45f0-80b2-1687594c5879"));
      // Keys may be long phrases with several spaces; spaces are never trimmed or collapsed
      // anywhere in this class, so the formula string must match them character for character.
      _dynamicPropertyIdMap.Add("Floor Container.Length of shared container perimeter", new Guid("0ea543b6-f532-4e92-9b9a-f43f10d9dfca"));
      // The Job Properties entries come in label/value pairs numbered 1 to 16, with a separate
      // GUID for the label and for the value of each number. A number outside 1 to 16 has no entry
      // and would get a random ID.
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 1", new Guid("f68699ee-e7fc-4f2a-8ed2-36f21f3b179a"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 1", new Guid("dda48710-6a31-40a9-8813-62c843843dbe"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 2", new Guid("43f8d62d-20eb-4c7b-aa0e-b913d8e01720"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 2", new Guid("70117a1f-7717-41b9-9578-613f0382a0f3"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 3", new Guid("1e01a82b-e553-4eac-92fc-d753ecb1eb02"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 3", new Guid("c89f55a7-3a2b-49c3-bc35-77e75a7e33dd"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 4", new Guid("4ae41c80-8891-4dc3-bfa0-93bb7afa4849"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 4", new Guid("6c8aa275-213b-4f22-a24e-574fb2910be6"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 5", new Guid("d84a4989-c128-48de-92eb-7af9f67569e4"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 5", new Guid("2d7bf62a-f9ad-4cf6-a7ca-db8a6443c8b2"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 6", new Guid("ec95f000-3aa7-438c-b201-449efc7d8710"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 6", new Guid("58d2c3b2-836c-4b2d-88e3-898e06876199"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 7", new Guid("e9ccb5af-ecc3-4a4d-94b7-4d13ff6b234c"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 7", new Guid("15576e6f-1746-45b7-bb0c-27ffc9e8537e"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 8", new Guid("312fbf20-4786-4be3-afac-0ab48aa21fc3"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 8", new Guid("92ae7ddc-b118-4f13-afcc-021fa35c7073"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 9", new Guid("1c82d682-3f42-4ac9-ad7b-5939fa32d598"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 9", new Guid("73378229-e31d-4abc-a496-0831bf3aeced"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 10", new Guid("760d861c-15df-45d4-8414-d92043e87837"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 10", new Guid("72d4502a-eccc-4ba0-b03c-a52e598d8617"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 11", new Guid("3a696ba7-a012-4508-bf0f-a38d085e803a"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 11", new Guid("e93913ce-fb0d-48ca-85eb-037ed53d9598"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 12", new Guid("e13a6e66-18b2-4972-b780-094122e80f36"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 12", new Guid("849263fd-8c44-4e41-aabc-b99a48cfd602"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 13", new Guid("850df5a0-2a4e-4ff1-9d51-3c13818e0611"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 13", new Guid("5cda2d9b-1cd8-4b6e-bbba-8b177abcc7b4"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 14", new Guid("b97aabc8-864b-4c1c-a646-7682f7c4022e"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 14", new Guid("3aa57f73-b770-4c1f-9962-16436cd42f6d"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 15", new Guid("cf10d0c7-6547-47d9-aa86-223ca6661c8d"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 15", new Guid("ca7bef84-5af9-4f77-bcd7-5dc33e541ba8"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Label 16", new Guid("21980db1-3d2c-4d27-b9ff-8e5bc7e58d05"));
      _dynamicPropertyIdMap.Add("Job Properties.Attribute Value 16", new Guid("a07214d5-2fc4-4ffb-8ff1-dd575c8eeefd"));
      // Single-measurement objects: the linear object and the obstruction each expose only a
      // length key.
      _dynamicPropertyIdMap.Add("Linear Object.Length", new Guid("df2c852c-d5ec-467b-a867-03c0d02bfb6a"));
      _dynamicPropertyIdMap.Add("Obstruction.Length", new Guid("c6872227-32d9-4030-beab-c17ff9dcc87c"));
      // The roof plane keys cover areas and the lengths of several line kinds. None of them uses
      // parentheses, so their descriptor names equal their keys.
      _dynamicPropertyIdMap.Add("Roof Plane.Material area", new Guid("fe079389-0701-4d9d-8484-f8c97f98cd52"));
      _dynamicPropertyIdMap.Add("Roof Plane.Surface area", new Guid("8d58dae5-6de9-4aa2-981d-342cd2c82755"));
      _dynamicPropertyIdMap.Add("Roof Plane.Length of free eave lines", new Guid("91d54d85-71e0-4156-83b7-838198bd26ed"));
      _dynamicPropertyIdMap.Add("Roof Plane.Length of connected eave lines", new Guid("a47c2b97-f7f4-449e-aff5-03766ec4ff2d"));
      _dynamicPropertyIdMap.Add("Roof Plane.Length of free rake lines", new Guid("42c69862-8fa2-460e-8910-355ae11711e2"));
      _dynamicPropertyIdMap.Add("Roof Plane.Length of connected rake lines", new Guid("771fdeac-7e27-4cf5-a0f1-67ce03c2ca04"));
      _dynamicPropertyIdMap.Add("Roof Plane.Length of valley lines", new Guid("3572881a-b0ff-4e39-8e68-26a854b0aa47"));
      _dynamicPropertyIdMap.Add("Roof Plane.Length of ridge lines", new Guid("f1e37302-4e38-49c2-9a59-2ed59f25fe84"));
      _dynamicPropertyIdMap.Add("Roof Plane.Length of hip lines", new Guid("0b24ef91-2429-4f32-8d11-1cb46ddbd4c7"));
      _dynamicPropertyIdMap.Add("Roof Plane.Length of pitch break lines", new Guid("9c540dd8-2faf-44b7-99c7-872ac3c5e47c"));
      _dynamicPropertyIdMap.Add("Roof Plane.Gable end area", new Guid("318785d1-8c9c-4105-815e-6d6215e6544d"));
      _dynamicPropertyIdMap.Add("Roof Plane.Area of Eave Overhangs", new Guid("7c38f80a-ab86-4bc6-bf8f-5ea2ba00012e"));
      _dynamicPropertyIdMap.Add("Roof Plane.Area of Rake Overhangs", new Guid("34170fc8-e39b-454b-9f09-838fa11db416"));
      _dynamicPropertyIdMap.Add("Roof Plane.Plan view total area", new Guid("310b9d82-65e8-47ed-a972-51ae372ca7c8"));
      _dynamicPropertyIdMap.Add("Roof Plane.Batten material length", new Guid("d747a98b-5765-437c-a1c6-de1f84d86391"));
      // The Solid Wall list and the Wood Wall list below use the same measurement names but
      // different prefixes, so each wall kind keeps its own fixed IDs.
      _dynamicPropertyIdMap.Add("Solid Wall.Actual length", new Guid("baef12b4-9c45-412b-a387-117cfd12af4e"));
      _dynamicPropertyIdMap.Add("Solid Wall.Load Bearing Actual Length", new Guid("a9f219e3-4415-4eab-b64c-aa70ea99c214"));
      _dynamicPropertyIdMap.Add("Solid Wall.Non Load Bearing Actual Length", new Guid("d0ee6dd9-9525-4284-ada0-e79745c67362"));
      _dynamicPropertyIdMap.Add("Solid Wall.Exterior length", new Guid("51fd7026-0adc-4be9-8afb-48bb89f6dfb7"));
      _dynamicPropertyIdMap.Add("Solid Wall.Interior length", new Guid("463281b6-0eb8-45ae-8bf5-2bd99f3c58ac"));
      // Four Solid Wall keys carry a parenthetical qualifier. After stripping, their descriptor
      // names differ from their unqualified siblings by the trailing words, for example "Exterior
      // length" against "Exterior length minus door width".
      _dynamicPropertyIdMap.Add("Solid Wall.Exterior length (minus door width)", new Guid("38f13048-aebb-42c5-8c20-85f80070a2cc"));
      _dynamicPropertyIdMap.Add("Solid Wall.Interior length (minus door width)", new Guid("3f6e1228-cf88-4c56-9db9-862d13f9b914"));
      _dynamicPropertyIdMap.Add("Solid Wall.Door height", new Guid("6f892c5d-0a78-4b32-ae0b-7fba61811188"));
      _dynamicPropertyIdMap.Add("Solid Wall.Door width", new Guid("e66e97d3-a6eb-4068-94e6-f3f435f05c25"));
      _dynamicPropertyIdMap.Add("Solid Wall.Window height", new Guid("d8163e3a-192c-46dc-83e2-6d31b237dbea"));
      _dynamicPropertyIdMap.Add("Solid Wall.Window width", new Guid("35ff8f34-df91-460e-a4c6-5863663e61ed"));
      _dynamicPropertyIdMap.Add("Solid Wall.Exterior width", new Guid("e3a9dcb2-5400-4d43-8687-b689d3613620"));
      _dynamicPropertyIdMap.Add("Solid Wall.Interior width", new Guid("9af9712a-8a28-4a22-984e-e126e402f31d"));
      _dynamicPropertyIdMap.Add("Solid Wall.Exterior area", new Guid("afd3a5f4-fa30-480d-98e6-2cd65ea39758"));
      _dynamicPropertyIdMap.Add("Solid Wall.Interior area", new Guid("e6aaf4f9-eba1-4518-b271-bb17ae1f49ce"));
      // The "(minus openings)" area keys sit next to the plain "Exterior area" and "Interior area"
      // keys. Both forms are separate dictionary entries and are not derived from each other here.
      _dynamicPropertyIdMap.Add("Solid Wall.Exterior area (minus openings)", new Guid("a825a1bb-31e0-4f5e-953d-3243d2b5461c"));
      _dynamicPropertyIdMap.Add("Solid Wall.Interior area (minus openings)", new Guid("a585c8e8-d5d5-4f3f-b447-931ab4e5af84"));
      _dynamicPropertyIdMap.Add("Solid Wall.Exterior window perimeter", new Guid("b19b2d20-7518-48f2-9c9e-ebf155ad22a8"));
      _dynamicPropertyIdMap.Add("Solid Wall.Interior window perimeter", new Guid("12762476-81fc-43ef-af6c-fecb0a1013aa"));
      _dynamicPropertyIdMap.Add("Solid Wall.Exterior door perimeter", new Guid("07c30e20-039c-4e33-8cae-8b6b9ff03855"));
      _dynamicPropertyIdMap.Add("Solid Wall.Interior door perimeter", new Guid("16daf502-b14b-4d2c-918a-41d0253c45dd"));
      _dynamicPropertyIdMap.Add("Solid Wall.Combo width", new Guid("21760955-8dd1-40f5-bbd1-00d18212d17f"));
      _dynamicPropertyIdMap.Add("Solid Wall.Combo perimeter", new Guid("d9419084-1b99-4320-8812-5622cd438154"));
      // The Wood Wall entries repeat every Solid Wall measurement name with their own GUIDs and
      // then add four wood-only keys at the end of the list.
      _dynamicPropertyIdMap.Add("Wood Wall.Actual length", new Guid("cdedb888-690a-4ff4-9132-b38905d1bda1"));
      _dynamicPropertyIdMap.Add("Wood Wall.Load Bearing Actual Length", new Guid("e36d3599-8a9a-4d73-83ad-aa923990c663"));
      _dynamicPropertyIdMap.Add("Wood Wall.Non Load Bearing Actual Length", new Guid("7460b222-222c-471b-9331-3bb305ff334f"));
      _dynamicPropertyIdMap.Add("Wood Wall.Exterior length", new Guid("1cfbd3c9-9a62-4134-91e2-18cc989fb408"));
      _dynamicPropertyIdMap.Add("Wood Wall.Interior length", new Guid("c7c67c1c-32ce-4459-b0da-178376f590e6"));
      _dynamicPropertyIdMap.Add("Wood Wall.Exterior length (minus door width)", new Guid("233b36c1-b329-4f49-8048-28fa86ac6466"));
      _dynamicPropertyIdMap.Add("Wood Wall.Interior length (minus door width)", new Guid("42e2f97e-6fc1-44a4-8654-c8283b2c1c8f"));
      _dynamicPropertyIdMap.Add("Wood Wall.Door height", new Guid("fcfc1d23-ad5b-48b8-84e3-425f1ae74e47"));
      _dynamicPropertyIdMap.Add("Wood Wall.Door width", new Guid("88d5c8cb-556b-45bd-9599-0342de062573"));
      _dynamicPropertyIdMap.Add("Wood Wall.Window height", new Guid("47c4fba0-9311-46ea-b42f-140fb428a034"));
      _dynamicPropertyIdMap.Add("Wood Wall.Window width", new Guid("2e462e39-5714-4166-ac54-1f3663cb5cd3"));
      _dynamicPropertyIdMap.Add("Wood Wall.Exterior width", new Guid("cf17f7fd-29cd-4d6a-80a4-5b72f77c01c7"));
      _dynamicPropertyIdMap.Add("Wood Wall.Interior width", new Guid("dd813a72-9dfd-4f2c-b097-e1d32eb11153"));
      _dynamicPropertyIdMap.Add("Wood Wall.Exterior area", new Guid("9aa7cf5b-bd95-47ed-82cb-8aea3e3c229e"));
      _dynamicPropertyIdMap.Add("Wood Wall.Interior area", new Guid("fe3ee946-2250-47e4-bd56-1ec23f337347"));
      _dynamicPropertyIdMap.Add("Wood Wall.Exterior area (minus openings)", new Guid("8694a3b0-7e11-4fe4-adb4-64b1b1b231e0"));
      _dynamicPropertyIdMap.Add("Wood Wall.Interior area (minus openings)", new Guid("dfcbf596-85c0-4207-9afa-956ccd62a2e8"));
      _dynamicPropertyIdMap.Add("Wood Wall.Exterior window perimeter", new Guid("38ceaef9-219b-44af-97bb-eaa57f00816b"));
      _dynamicPropertyIdMap.Add("Wood Wall.Interior window perimeter", new Guid("0a745c76-13aa-40e7-9664-1942d1797964"));
      _dynamicPropertyIdMap.Add("Wood Wall.Exterior door perimeter", new Guid("c6969b0b-0c0f-4e3d-b076-577216da72dd"));
      _dynamicPropertyIdMap.Add("Wood Wall.Interior door perimeter", new Guid("2e5d64e8-eca3-4961-90d8-c8b4962a2807"));
      _dynamicPropertyIdMap.Add("Wood Wall.Combo width", new Guid("fc0f0b48-7e1f-48e6-ba32-6bbce1ea2378"));
      _dynamicPropertyIdMap.Add("Wood Wall.Combo perimeter", new Guid("0df2e001-b8ae-403a-8a95-20acd195025a"));
      // From here to the end of the method are the keys found only under Wood Wall; Solid Wall has
      // no entries for these names.
      _dynamicPropertyIdMap.Add("Wood Wall.Panel intersections", new Guid("43c6886a-4b87-4072-97ac-46d2b2ad1e5e"));
      _dynamicPropertyIdMap.Add("Wood Wall.Ripped studs", new Guid("e169e4eb-2cfd-43f6-b4c6-ff62d6c15838"));
      _dynamicPropertyIdMap.Add("Wood Wall.Sloped panels", new Guid("4a0eaa4e-b50a-4bf9-a4ad-7219d89e8471"));
      // Last entry of the structure list. Any new key added to either method must be unique across
      // both, or the first read of DynamicPropertyIdMap will throw.
      _dynamicPropertyIdMap.Add("Wood Wall.Wall stud spacing", new Guid("ab90a0eb-d9ac-4c55-88e9-f76f4e622c5e"));
    }

    /// <summary>The fixed ID of the formula string, when the map holds one (see <see cref="DynamicPropertyIds"/>).</summary>
    internal static bool TryGetDynamicPropertyId(string formulaString, out Guid id)
    {
      // Assigned first so the out parameter holds a defined value on every path, including the
      // null case where the map is never touched.
      id = Guid.Empty;
      // The null check short-circuits, so a null formula string returns false without building the
      // map and without the ArgumentNullException that ToDescriptor would hit. On a miss
      // TryGetValue also leaves id at Guid.Empty. Unlike ToDescriptor, this method never creates a
      // random GUID, so a caller can tell a fixed ID apart from the absence of one.
      return formulaString != null && DynamicPropertyIdMap.TryGetValue(formulaString, out id);
    }

    #endregion
  }
}
