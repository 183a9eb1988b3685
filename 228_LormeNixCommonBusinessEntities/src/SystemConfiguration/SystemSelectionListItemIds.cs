using System;
using System.Collections.Generic;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
    /// <summary>
    /// This class contains Selection List Item Ids
    /// </summary>
    public static class SystemSelectionListItemIds
    {
        #region Sales

        /// <summary>
        /// Selection list item Ids for Skills Sales.
        /// </summary>
        public static readonly Guid SkillsSales = new Guid("89068675-65BE-487B-8ECA-A9A1D8ADB710");

        /// <summary>
        /// Selection list item Ids for Skills Designer.
        /// </summary>
        public static readonly Guid SkillsDesigner = new Guid("9ADBE688-CC1F-4688-BE01-C2E153DB436A");

        /// <summary>
        /// Selection list item Ids for Skills Estimator.
        /// </summary>
        public static readonly Guid SkillsEstimator = new Guid("A59A3C20-329C-4ACA-9B87-17F9249CB9AF");

        /// <summary>
        /// Selection list item Ids for Skills Driver.
        /// </summary>
        public static readonly Guid SkillsDriver = new Guid("5E27CBF1-43DE-4396-A989-22465D77A435");

        /// <summary>
        /// Selection list item Ids for Default Required Products.
        /// </summary>
        public static readonly Guid DefaultRequiredProducts = new Guid("04663038-59C6-4B05-90AD-5820FE602AE7");

        #endregion

        #region Business Object Framework Data Type

        /// <summary>
        /// Selection list item Ids for BOF Boolean Type.
        /// </summary>
        public static readonly Guid BOFBooleanType = new Guid("4513C974-C4EC-4D67-807E-032B7C3EAE27");

        /// <summary>
        /// Selection list item Ids for BOF Object Type.
        /// </summary>
        public static readonly Guid BOFObjectType = new Guid("BB0DF5B7-A294-42B1-A5FA-056E0FB9F1CD");

        /// <summary>
        /// Selection list item Ids for BOF Decimal Type.
        /// </summary>
        public static readonly Guid BOFDecimalType = new Guid("76927FEB-CC57-4E64-BAA0-0E85E43D7103");

        /// <summary>
        /// Selection list item Ids for BOF Text Type.
        /// </summary>
        public static readonly Guid BOFTextType = new Guid("F525236F-116C-4ADA-B947-32B71FB24765");

        /// <summary>
        /// Selection list item Ids for BOF DateTime Type.
        /// </summary>
        public static readonly Guid BOFDateTimeType = new Guid("D2781093-60D0-47D2-B2C0-44A9A416BD2B");

        /// <summary>
        /// Selection list item Ids for BOF Percentage Type.
        /// </summary>
        public static readonly Guid BOFPercentageType = new Guid("395B3854-2D7A-4851-BBC7-6E5F0AF06A3F");

        /// <summary>
        /// Selection list item Ids for BOF Currency Type.
        /// </summary>
        public static readonly Guid BOFCurrencyType = new Guid("E24294DE-B5BC-4F5F-A9D7-72454816B8A1");

        /// <summary>
        /// Selection list item Ids for BOF RichText Type.
        /// </summary>
        public static readonly Guid BOFRichTextType = new Guid("AA0C2BF6-556C-41A2-B651-837030FCD016");

        /// <summary>
        /// Selection list item Ids for BOF Date Type.
        /// </summary>
        public static readonly Guid BOFDateType = new Guid("FB445358-C5B4-4116-800B-94EC629A4A4C");

        /// <summary>
        /// Selection list item Ids for BOF Binary Type.
        /// </summary>
        public static readonly Guid BOFBinaryType = new Guid("38D44DDA-91AA-452C-97A1-B5A7E3318FE3");

        /// <summary>
        /// Selection list item Ids for BOF List Type.
        /// </summary>
        public static readonly Guid BOFListType = new Guid("2F4CEA17-5B78-46B2-BB75-CAF9778F6629");

        /// <summary>
        /// Selection list item Ids for BOF Length Type.
        /// </summary>
        public static readonly Guid BOFLengthType = new Guid("670D77B9-D590-4030-9820-D8DAA1560676");

        /// <summary>
        /// Selection list item Ids for BOF Integer Type.
        /// </summary>
        public static readonly Guid BOFIntegerType = new Guid("43E88887-AFDC-4E07-993E-F415C50E3AF1");

        #endregion

        #region Custom Attribute System Type Ids

        /// <summary>
        /// Selection list item Ids for Text Type.
        /// </summary>
        public static readonly Guid TextType = new Guid("4FC22AB3-99D6-468E-9A27-0A600EA1E577");

        /// <summary>
        /// Selection list item Ids for Number Type.
        /// </summary>
        public static readonly Guid NumberType = new Guid("68084F07-CB4F-4970-93F4-0763B419C17A");

        /// <summary>
        /// Selection list item Ids for Indicator Type.
        /// </summary>
        public static readonly Guid IndicatorType = new Guid("40B99966-17CC-492B-9F97-400631F4379F");

        /// <summary>
        /// Selection list item Ids for DateTime Type.
        /// </summary>
        public static readonly Guid DateTimeType = new Guid("47E86BD5-2926-4021-BC13-2AE533A5B3F2");

        /// <summary>
        /// Selection list item Ids for SelectionList Type.
        /// </summary>
        public static readonly Guid SelectionListType = new Guid("E4F79F65-5274-4ADA-94D8-E8555100A747");

        #endregion

        #region Cost Level Type Ids

        /// <summary>
        /// Selection list item Ids for Cost Level Type Order Transaction.
        /// </summary>
        public static readonly Guid CostLevelTypeOrderTransaction = new Guid("8AFB9148-35A5-41ED-95DB-0278E40CE4A1");

        /// <summary>
        /// Selection list item Ids for Cost Level Type Multiple Components.
        /// </summary>
        public static readonly Guid CostLevelTypeMultipleComponents = new Guid("37FC922A-0A43-4D81-8544-E5367CD79C33");

        /// <summary>
        /// Selection list item Ids for Cost Level Type Single Component.
        /// </summary>
        public static readonly Guid CostLevelTypeSingleComponent = new Guid("5F92D076-8FDF-4F2F-BB29-51C5961E2858");

        #endregion

        #region Cost Type Ids

        /// <summary>
        /// Selection list item Ids for TypeCost.
        /// </summary>
        public static readonly Guid CostTypeTypeCost = new Guid("7D0ADB8C-CD5F-434E-9ADB-7A5682F9F986");

        /// <summary>
        /// Selection list item Ids for TypeWork.
        /// </summary>
        public static readonly Guid CostTypeTypeWork = new Guid("314F01C7-8BB8-4CC1-9580-ADF94FA16E46");

        /// <summary>
        /// Selection list item Ids for TypeBoth.
        /// </summary>
        public static readonly Guid CostTypeTypeBoth = new Guid("2A231FF5-A907-455F-97BC-E4A0C74FDC68");

        #endregion

        #region Adjustment Type Ids

        /// <summary>
        /// Selection list item Ids for Markup.
        /// </summary>
        public static readonly Guid Markup = new Guid("0B2BB1BF-C05E-4B72-A8D3-51A737EC33C8");

        /// <summary>
        /// Selection list item Ids for Discount.
        /// </summary>
        public static readonly Guid Discount = new Guid("C45A6302-99D5-47EE-9790-4585EB2700D4");

        #endregion

        #region Transaction Version Type Ids

        /// <summary>
        /// Selection list item Ids for Transaction Version Type Summary.
        /// </summary>
        public static readonly Guid TransactionVersionTypeSummary = new Guid("8C2D8682-7771-42B6-88EA-15796F45CF61");

        /// <summary>
        /// Selection list item Ids for Transaction Version Type All.
        /// </summary>
        public static readonly Guid TransactionVersionTypeAll = new Guid("93DF7334-CAFE-42C5-8DDF-5933DCFE5B59");

        #endregion

        #region Project Developer Distiction

        /// <summary>
        /// Selection list item Ids for Customer.
        /// </summary>
        public static readonly Guid Customer = new Guid("CBA2EC22-7A37-4011-8DB3-393DE01CEF19");

        /// <summary>
        /// Selection list item Ids for Supplier.
        /// </summary>
        public static readonly Guid Supplier = new Guid("1F2EB32D-A989-41C6-B12B-056267B32F54");

        /// <summary>
        /// Selection list item Ids for Architect.
        /// </summary>
        public static readonly Guid Architect = new Guid("E5AAB649-A70D-41FE-B365-26906AD9261C");

        /// <summary>
        /// Selection list item Ids for Engineer.
        /// </summary>
        public static readonly Guid Engineer = new Guid("70FDA400-DEAA-4C27-88A7-8A61ACAD9BC8");

        /// <summary>
        /// Selection list item Ids for Other.
        /// </summary>
        public static readonly Guid Other = new Guid("1D51D434-15CC-4674-AF58-BF702D4C8639");

        #endregion

        #region Credit Status

        /// <summary>
        /// Selection list item Ids for CreditStatusGood.
        /// </summary>
        public static readonly Guid CreditStatusGood = new Guid("642FCA16-F924-4FF1-BB63-A92E6CD2FB12");//NOSONAR

        /// <summary>
        /// Selection list item Ids for CreditStatusRestricted.
        /// </summary>
        public static readonly Guid CreditStatusRestricted = new Guid("D5A0533B-6351-4444-84CD-99E690C29375");//NOSONAR

        /// <summary>
        /// Selection list item Ids for CreditStatusStopped.
        /// </summary>
        public static readonly Guid CreditStatusStopped = new Guid("55FE9A38-937F-448A-851C-7EEC4C005F22");//NOSONAR
        #endregion

        #region Ordered By

        /// <summary>
        /// Selection list item Ids for OrderedBy.
        /// </summary>
        public static readonly Guid OrderedBy = new Guid("1E8014C5-2162-41F1-B976-663D2B219125");

        #endregion

        #region Job Superintendent

        /// <summary>
        /// Selection list item Ids for JobSuperintendent.
        /// </summary>
        public static readonly Guid JobSuperintendent = new Guid("56E81609-95B5-4DDF-ACCF-F4C85A268BF7");

        #endregion

        #region AttributeTypes

        /// <summary>
        /// Selection list item Ids for AttributeBoolean.
        /// </summary>
        public static readonly Guid AttributeBoolean = new Guid("6EBA2602-8A9D-40F1-860C-A208D48C66C3");

        /// <summary>
        /// Selection list item Ids for AttributeInteger.
        /// </summary>
        public static readonly Guid AttributeInteger = new Guid("F4B72477-E1E5-467F-82E3-31358EE498C4");

        /// <summary>
        /// Selection list item Ids for AttributeText.
        /// </summary>
        public static readonly Guid AttributeText = new Guid("758DCAD6-9C6F-4958-8D16-C599DEFE9A1B");

        /// <summary>
        /// Selection list item Ids for AttributeDecimal.
        /// </summary>
        public static readonly Guid AttributeDecimal = new Guid("9CEE534E-6EF8-46A3-A12A-794B122B2DA9");

        /// <summary>
        /// Selection list item Ids for AttributeDate.
        /// </summary>
        public static readonly Guid AttributeDate = new Guid("E23986DB-C057-4943-98F8-8FC7F411A14D");

        /// <summary>
        /// Selection list item Ids for AttributeCurrency.
        /// </summary>
        public static readonly Guid AttributeCurrency = new Guid("A6F49CE4-C15A-457A-AA68-B94AAE178D4F");

        /// <summary>
        /// Selection list item Ids for AttributePercentage.
        /// </summary>
        public static readonly Guid AttributePercentage = new Guid("7ECF37B8-E3C2-4C25-9613-C0CB484E580B");

        /// <summary>
        /// Selection list item Ids for AttributeDateTime.
        /// </summary>
        public static readonly Guid AttributeDateTime = new Guid("33125367-2791-4D7D-9B6F-6C9C368751BE");

        /// <summary>
        /// Selection list item Ids for AttributeLength.
        /// </summary>
        public static readonly Guid AttributeLength = new Guid("83C3FF5B-4623-42A0-9546-EC94B2A7E8BB");

        /// <summary>
        /// Selection list item Ids for AttributeApplicationSelectionList.
        /// </summary>
        public static readonly Guid AttributeApplicationSelectionList = new Guid("216B1063-3859-45B2-A304-E1B6993B5552");

        #endregion

        #region Project Cycling Item Type Ids

        /// <summary>
        /// Selection list item Ids for Project Cycling Item Type None.
        /// </summary>
        public static readonly Guid ProjectCyclingItemTypeNone = new Guid("1ACF90D4-D5E7-435D-9742-8FAFA1F24735");

        /// <summary>
        /// Selection list item Ids for Project Cycling Item Type Max Number.
        /// </summary>
        public static readonly Guid ProjectCyclingItemTypeMaxNumber = new Guid("4EBB8991-B5B6-4D40-82F5-430E78958BA0");

        /// <summary>
        /// Selection list item Ids for Project Cycling Item Type Every Day.
        /// </summary>
        public static readonly Guid ProjectCyclingItemTypeEveryDay = new Guid("CDDC893B-5F9C-4BD9-923B-DBEE1E5F3F95");

        /// <summary>
        /// Selection list item Ids for Project Cycling Item Type Every Month.
        /// </summary>
        public static readonly Guid ProjectCyclingItemTypeEveryMonth = new Guid("9AC4F146-DA23-407F-BAAA-2BCFA9AD92BD");

        /// <summary>
        /// Selection list item Ids for Project Cycling Item Type Every Year.
        /// </summary>
        public static readonly Guid ProjectCyclingItemTypeEveryYear = new Guid("F54526F8-F2DD-4CDF-A67D-CA3C08C79ED6");

        #endregion

        #region Order Transaction Cycling Item Type Ids

        #region None

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type None.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypeNone = new Guid("197C5D8B-AD50-4FF8-BE79-A53AFA27C93E");

        #endregion

        #region Max Number

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Max Number.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypeMaxNumber = new Guid("F390AF47-05E2-45F2-8740-CD14468DBCA3");

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Per Salesman After Max Number.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypePerSalesmanAfterMaxNumber = new Guid("DB2F50A6-3953-4785-AFC7-ABCCFD859C87");

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Per Customer After Max Number.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypePerCustomerAfterMaxNumber = new Guid("E92E5219-E6D4-4F5C-8956-9F72427EB633");

        #endregion

        #region Every Month

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Every Month.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypeEveryMonth = new Guid("3C9C4CB4-12E3-40E2-8431-60E09562BCDE");

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Per Salesman Per Month.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypePerSalesmanPerMonth = new Guid("7AAA1FA7-1C97-4D44-9691-F6CF81A9DCD0");

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Per Customer Per Month.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypePerCustomerPerMonth = new Guid("B1D66BC3-6647-409A-8D9B-EA2EB66E2855");

        #endregion

        #region Every Day

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Every Day.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypeEveryDay = new Guid("9D2AE0D2-0EE0-4598-BA87-3822FF010F58");

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Per Salesman Per Day.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypePerSalesmanPerDay = new Guid("CF6ACBD8-8CC4-4127-9828-965D2DCE7448");

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Per Customer Per Day.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypePerCustomerPerDay = new Guid("7FFE3797-4530-4BD5-A3C6-E9CFB00C4063");//NOSONAR

        #endregion

        #region Every Year

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Every Year.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypeEveryYear = new Guid("0A46D679-4E5F-4EF3-9272-799055014FC2");

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Per Salesman Per Year.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypePerSalesmanPerYear = new Guid("833255CA-AC47-4896-8471-F82768DA91D7");

        /// <summary>
        /// Selection list item Ids for Order Transaction Cycling Item Type Per Customer Per Year.
        /// </summary>
        public static readonly Guid OrderTransactionCyclingItemTypePerCustomerPerYear = new Guid("83BCBB97-1143-4F57-BEAD-F514215A47EB");

        #endregion

        #endregion

        #region Invoice Cycling Item Type Ids

        #region None

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type None.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypeNone = new Guid("13BB8A17-76A6-4C09-AB76-9BC76657F2E6");

        #endregion

        #region Per OT Reference

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per OT Reference.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerOTReference = new Guid("A481AC86-EB62-4911-8786-B64238A3BB33");

        #endregion

        #region Max Number

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Max Number.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypeMaxNumber = new Guid("A7554A02-1D51-46A5-BFBF-5C576737993E");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per Salesman After Max Number.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerSalesmanAfterMaxNumber = new Guid("487F67C2-A32D-439C-8AF8-FC5D2AEF78D0");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per Customer After Max Number.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerCustomerAfterMaxNumber = new Guid("C4353FCC-077C-4C7A-83D9-9A83D2765B44");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per OT Reference After Max Number.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerOTReferenceAfterMaxNumber = new Guid("58022A88-00EC-43FE-AE2E-3DCC208D2B54");

        #endregion

        #region Every Month

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Every Month.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypeEveryMonth = new Guid("968C9A5B-823D-4CA7-9D5B-9461D0EA2DF0");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per Salesman Per Month.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerSalesmanPerMonth = new Guid("9914CA5B-CD43-4410-8D55-CCA31771A19E");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per Customer Per Month.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerCustomerPerMonth = new Guid("8D57D0CC-86D4-428B-9FE6-6E320A06AE5F");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per OT Reference Per Month.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerOTReferencePerMonth = new Guid("67826302-2B8A-4C83-8C46-76576023207C");

        #endregion

        #region Every Day

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Every Day.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypeEveryDay = new Guid("64EF88AE-3BCC-4A0D-9158-27B813CD47B6");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per Salesman Per Day.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerSalesmanPerDay = new Guid("71423136-B4E5-45DB-8E39-E146815D24C3");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per Customer Per Day.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerCustomerPerDay = new Guid("84C646D4-7F0A-4F33-BBBA-048C35E6E0A8");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per OT Reference Per Day.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerOTReferencePerDay = new Guid("6C4A9CB5-5969-4ECC-9E5C-4646A98CD3B2");

        #endregion

        #region Every Year

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Every Year.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypeEveryYear = new Guid("81645C8E-F7B0-4EDF-92B3-8A536F5C6018");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per Salesman Per Year.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerSalesmanPerYear = new Guid("05C988C9-E409-42AE-A05D-B5CC9F49E19F");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per Customer Per Year.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerCustomerPerYear = new Guid("79DC6EA4-536D-45AF-86D0-B484BF1D5999");

        /// <summary>
        /// Selection list item Ids for Invoice Cycling Item Type Per OT Reference Per Year.
        /// </summary>
        public static readonly Guid InvoiceCyclingItemTypePerOTReferencePerYear = new Guid("EF22534D-10D5-45B3-87DF-19523AD51A85");

        #endregion

        #endregion

        #region Project Delivery Group Cycling Item Type Ids

        #region None

        /// <summary>
        /// Selection list item Ids for Project Delivery Group Cycling Item Type None.
        /// </summary>
        public static readonly Guid ProjectDeliveryGroupCyclingItemTypeNone = new Guid("E45F5D32-09A0-45F4-BA9B-14D7949AEFAC");

        #endregion

        #region Max Number

        /// <summary>
        /// Selection list item Ids for Project Delivery Group Cycling Item Type Max Number.
        /// </summary>
        public static readonly Guid ProjectDeliveryGroupCyclingItemTypeMaxNumber = new Guid("9DF123D5-FDF3-4AA3-8723-F75469F770D3");

        #endregion

        #region Every Day

        /// <summary>
        /// Selection list item Ids for Project Delivery Group Cycling Item Type Every Day.
        /// </summary>
        public static readonly Guid ProjectDeliveryGroupCyclingItemTypeEveryDay = new Guid("257327E2-1FC1-4F55-93FB-36213B159FFA");

        #endregion

        #region Every Month

        /// <summary>
        /// Selection list item Ids for Project Delivery Group Cycling Item Type Every Month.
        /// </summary>
        public static readonly Guid ProjectDeliveryGroupCyclingItemTypeEveryMonth = new Guid("8652DC18-E586-434F-B387-D4DE674568E6");

        #endregion

        #region Every Year

        /// <summary>
        /// Selection list item Ids for Project Delivery Group Cycling Item Type Every Year.
        /// </summary>
        public static readonly Guid ProjectDeliveryGroupCyclingItemTypeEveryYear = new Guid("CE5CEF6F-B0FB-4CC0-9C25-AA5FA2C75402");

        #endregion

        #endregion

        #region Structure Delivery Group Cycling Item Type Ids

        #region None

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type None.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypeNone = new Guid("F618950F-167C-4FC5-B8C9-7A0F5400846D");

        #endregion

        #region Per OT Reference

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per OT Reference.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerOTReference = new Guid("6D7B678F-5369-4857-9CB4-5F4B546C6C1D");

        #endregion

        #region Max Number

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Max Number.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypeMaxNumber = new Guid("5EBD024C-DD33-4B3D-81FE-F6AE94A8F06B");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per Salesman After Max Number.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerSalesmanAfterMaxNumber = new Guid("BC130BBC-F2B2-4868-9CB3-461294D3DA5B");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per Customer After Max Number.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerCustomerAfterMaxNumber = new Guid("D9DDE2D9-68FA-4613-BEE7-3C954D2C0F62");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per OT Reference After Max Number.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerOTReferenceAfterMaxNumber = new Guid("C81C6FA4-B6E0-4A67-81E9-8FC0877730B4");

        #endregion

        #region Every Month

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Every Month.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypeEveryMonth = new Guid("2741EE43-6FB9-42B7-98F6-965E62AB0BC7");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per Salesman Per Month.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerSalesmanPerMonth = new Guid("141FF2EE-9CED-46E3-A3DF-AD935FD616D9");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per Customer Per Month.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerCustomerPerMonth = new Guid("D733C840-5E71-4F81-A3E7-3E3FA6A4FEE8");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per OT Reference Per Month.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerOTReferencePerMonth = new Guid("EB8F55D6-447C-4C14-801F-6588F1C84F31");

        #endregion

        #region Every Day

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Every Day.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypeEveryDay = new Guid("BA2D1626-6566-402C-A2C6-E908AEA36B74");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per Salesman Per Day.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerSalesmanPerDay = new Guid("740DEC69-B3B7-4D02-AE15-D33DB6CFC9A7");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per Customer Per Day.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerCustomerPerDay = new Guid("F30A3D75-C81A-4411-91C3-929AD99C1DB8");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per OT Reference Per Day.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerOTReferencePerDay = new Guid("66F7A88E-8394-4789-A320-84307E43B0F5");

        #endregion

        #region Every Year

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Every Year.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypeEveryYear = new Guid("6855C2C7-43F3-457B-9787-3FE72C7B9508");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per Salesman Per Year.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerSalesmanPerYear = new Guid("02417794-6E06-4DF5-842C-471D27BCEEAF");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per Customer Per Year.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerCustomerPerYear = new Guid("A4488576-D4C2-41FA-A693-22A73E31DA78");

        /// <summary>
        /// Selection list item Ids for Structure Delivery Group Cycling Item Type Per OT Reference Per Year.
        /// </summary>
        public static readonly Guid StructureDeliveryGroupCyclingItemTypePerOTReferencePerYear = new Guid("97569FB4-1B07-4990-9A93-7E1027703591");

        #endregion

        #endregion

        #region Structure Cycling Item Type Ids

        #region None

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type None.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypeNone = new Guid("C8505F91-7E2E-43f6-90C0-E614690B0E17");

        #endregion

        #region Per OT Reference

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per OT Reference.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerOTReference = new Guid("C518C288-57A2-46A0-8493-1528AF138B02");

        #endregion

        #region Max Number

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Max Number.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypeMaxNumber = new Guid("B0DCC3B4-38BC-400A-8EC5-D2CED3DDC41F");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per Salesman After Max Number.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerSalesmanAfterMaxNumber = new Guid("9AF3F5C1-532A-46C0-AD0B-B2FA3A6D324A");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per Customer After Max Number.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerCustomerAfterMaxNumber = new Guid("0BA21E3E-9C39-42DD-9799-C9FAB009C65C");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per OT Reference After Max Number.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerOTReferenceAfterMaxNumber = new Guid("F11AE4F5-9CE3-4F5A-B101-13B801D11EFC");

        #endregion

        #region Every Month

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Every Month.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypeEveryMonth = new Guid("63EA23D3-3155-41E3-AA85-EF35EB5DFC29");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per Salesman Per Month.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerSalesmanPerMonth = new Guid("1657C462-21C6-4D5E-90C5-62B3FCE2B330");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per Customer Per Month.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerCustomerPerMonth = new Guid("CF743526-149E-4F34-810F-FFB09462DD17");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per OT Reference Per Month.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerOTReferencePerMonth = new Guid("B1F3F1F1-1340-4CDC-8725-AB9DE0FB4597");

        #endregion

        #region Every Day

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Every Day.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypeEveryDay = new Guid("8792DFBF-45B7-48E9-A911-8759FB16284A");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per Salesman Per Day.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerSalesmanPerDay = new Guid("0FEA6635-3F21-4934-BBE3-F66272523828");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per Customer Per Day.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerCustomerPerDay = new Guid("C8A4F844-090E-49D1-9153-88C8FA2A1EDC");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per OT Reference Per Day.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerOTReferencePerDay = new Guid("ECED2144-7266-45C4-8E09-F9C22AFFD374");

        #endregion

        #region Every Year

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Every Year.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypeEveryYear = new Guid("EA3C3E78-0A0F-4CA6-871D-9389B635E15C");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per Salesman Per Year.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerSalesmanPerYear = new Guid("7A326862-6C71-4EA4-BB92-DFDD61EFD0F9");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per Customer Per Year.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerCustomerPerYear = new Guid("21288001-89BA-48DD-8C54-0A67464300BF");

        /// <summary>
        /// Selection list item Ids for Structure Cycling Item Type Per OT Reference Per Year.
        /// </summary>
        public static readonly Guid StructureCyclingItemTypePerOTReferencePerYear = new Guid("A329F864-44BF-4E0C-88D9-A4B998E82690");

        #endregion

        #endregion

        #region Numbering System Scheme Type Ids

        /// <summary>
        /// Selection list item Ids for Numbering System Scheme Type Create New Reference.
        /// </summary>
        public static readonly Guid NumberingSystemSchemeTypeCreateNewReference = new Guid("E0D541FB-E4D9-41EE-8635-A91CA04581C8");

        /// <summary>
        /// Selection list item Ids for Numbering System Scheme Type Keep Reference Unchanged.
        /// </summary>
        public static readonly Guid NumberingSystemSchemeTypeKeepReferenceUnchanged = new Guid("F80934AD-D9DE-4184-82B4-97FF9DF5E604");

        /// <summary>
        /// Selection list item Ids for Numbering System Scheme Type Keep Sequence number only.
        /// </summary>
        public static readonly Guid NumberingSystemSchemeTypeKeepSequenceNumberOnly = new Guid("FAA4BF79-2C3A-4452-8C0A-25100D04C9C5");

        /// <summary>
        /// Selection list item Ids for Numbering System Scheme Type Change ID Character only.
        /// </summary>
        public static readonly Guid NumberingSystemSchemeTypeChangeIDCharacterOnly = new Guid("185E2C59-E1BA-46FD-AF7A-1A562E2F47D7");

        #endregion

        #region NumberingSystemCategoryType Type Ids

        /// <summary>
        /// Selection list item Ids for NumberingSystemCategoryType Project type.
        /// </summary>
        public static readonly Guid NumberingSystemCategoryTypeProject = new Guid("E56E67FB-B7AD-4966-B71B-55A25BD06333");

        /// <summary>
        /// Selection list item Ids for NumberingSystemCategoryType OrderTransaction type.
        /// </summary>
        public static readonly Guid NumberingSystemCategoryTypeOrderTransaction = new Guid("ED3EF334-3D9D-445B-A82D-CDC84384382D");

        /// <summary>
        /// Selection list item Ids for NumberingSystemCategoryType Invoice type.
        /// </summary>
        public static readonly Guid NumberingSystemCategoryTypeInvoice = new Guid("07C94D33-DA7A-4734-AA3E-798B1ACF6E54");

        /// <summary>
        /// Selection list item Ids for NumberingSystemCategoryType ProjectDeliveryGroup type.
        /// </summary>
        public static readonly Guid NumberingSystemCategoryTypeProjectDeliveryGroup = new Guid("8DE139E8-477A-4EA6-A7F9-428AC482AEB9");

        /// <summary>
        /// Selection list item Ids for NumberingSystemCategoryType StructureDeliveryGroup type.
        /// </summary>
        public static readonly Guid NumberingSystemCategoryTypeStructureDeliveryGroup = new Guid("0780A875-5A69-4877-8A20-794C118CDFE7");

        /// <summary>
        /// Selection list item Ids for NumberingSystemCategoryType Structure type.
        /// </summary>
        public static readonly Guid NumberingSystemCategoryTypeStructure = new Guid("4ADA4498-9EFE-4248-A10D-5E959B657345");

        #endregion

        #region Scheme Type Ids

        /// <summary>
        /// Selection list item Ids for SequenceNumber.
        /// </summary>
        public static readonly Guid SequenceNumber = new Guid("AD9B7FC1-EEEA-415C-9B43-2A76052DDA3D");

        /// <summary>
        /// Selection list item Ids for Day.
        /// </summary>
        public static readonly Guid Day = new Guid("E9CD7A20-5609-469C-B3EF-31CED0EC1EDF");

        /// <summary>
        /// Selection list item Ids for Project Reference.
        /// </summary>
        public static readonly Guid ProjectReference = new Guid("B1834652-B512-425F-B70A-3BAC43E4BEA9");

        /// <summary>
        /// Selection list item Ids for Last2DigitsOfYear.
        /// </summary>
        public static readonly Guid Last2DigitsOfYear = new Guid("34A87107-07DC-4E24-BD8F-43B33606AA91");

        /// <summary>
        /// Selection list item Ids for Operating Company ID.
        /// </summary>
        public static readonly Guid OperatingCompanyId = new Guid("F051DDE1-0CFA-49EC-AD98-55482BC98836");

        /// <summary>
        /// Selection list item Ids for Business ID.
        /// </summary>
        public static readonly Guid BusinessId = new Guid("19E18DC9-8669-46D5-A438-62354181436C");

        /// <summary>
        /// Selection list item Ids for Text1Value.
        /// </summary>
        public static readonly Guid Text1Value = new Guid("845BCD77-D7EB-4A64-8E24-6454846E510F");

        /// <summary>
        /// Selection list item Ids for Text2Value.
        /// </summary>
        public static readonly Guid Text2Value = new Guid("29D95D65-5847-4DB5-A019-75B49FCA7CB9");

        /// <summary>
        /// Selection list item Ids for TextValue.
        /// </summary>
        public static readonly Guid TextValue = new Guid("4A3F5CE6-7868-4A60-ABBC-B70E7EB3BE88");

        /// <summary>
        /// Selection list item Ids for Month.
        /// </summary>
        public static readonly Guid Month = new Guid("8D2F94EC-52FA-4DE4-A2DB-850F410D7E9E");

        /// <summary>
        /// Selection list item Ids for Quarter number.
        /// </summary>
        public static readonly Guid QuarterNumber = new Guid("342E8FB7-FADF-46E5-BFE1-FD0B54FF7329");

        /// <summary>
        /// Selection list item Ids for Facility ID.
        /// </summary>
        public static readonly Guid FacilityId = new Guid("9208F4A9-4207-4837-B19F-A857F6E583FB");

        /// <summary>
        /// Selection list item Ids for ID Character.
        /// </summary>
        public static readonly Guid IdCharacter = new Guid("9803AD02-184D-48FE-8EFA-CB6019EA34ED");

        /// <summary>
        /// Selection list item Ids for Customer ID.
        /// </summary>
        public static readonly Guid CustomerId = new Guid("9689F050-1143-4EF9-8D6B-D8309F9DBEE9");

        /// <summary>
        /// Selection list item Ids for Order Transaction Reference.
        /// </summary>
        public static readonly Guid OrderTransactionReference = new Guid("96121A9C-7FC9-4107-9CC9-9BE75FB347C6");

        /// <summary>
        /// Selection list item Ids for Text3Value.
        /// </summary>
        public static readonly Guid Text3Value = new Guid("B55461D3-A2FA-4EDE-95BB-E072C1FA40E1");

        /// <summary>
        /// Selection list item Ids for Sales Person Alias.
        /// </summary>
        public static readonly Guid SalesPersonAlias = new Guid("41762423-3449-4D96-A3AC-EBCB6EA30919");

        /// <summary>
        /// Selection list item Ids for Last Digit of year.
        /// </summary>
        public static readonly Guid LastDigitOfYear = new Guid("C2AC678C-F4DF-495A-B4ED-F4F0A48CF7A8");

        /// <summary>
        /// Selection list item Ids for structureReference.
        /// </summary>
        public static readonly Guid StructureReference = new Guid("649AC7C0-051E-44B2-8D86-3853043AD447");

        /// <summary>
        /// Selection list item Ids for Structure Category Alias.
        /// </summary>
        public static readonly Guid StructureCategoryAlias = new Guid("A903729F-D661-4712-B78F-0A6418B87373");

        #endregion

        #region Component Category Type
        /// <summary>
        /// Selection list item Id for Component Category Type Component. Each value is built once
        /// when the class is first used and never changes. Stored records that hold it stop
        /// matching if the literal is edited.
        /// </summary>
        public static readonly Guid ComponentCategoryTypeComponent = new Guid("486CCA6A-40DF-40F1-8C25-6C2A191D6B45");

        /// <summary>
        /// Selection list item Id for Component Category Type Set.
        /// </summary>
        public static readonly Guid ComponentCategoryTypeSet = new Guid("F1D6A742-4435-4277-81B5-C7382DDDEBAB");
        #endregion

        #region Call Log
        /// <summary>
        /// Selection list item Id for Call Log Note Type Revision.
        /// </summary>
       public static readonly Guid CallLogNoteTypeRevision = new Guid("12C504B7-E171-4803-8725-34D3FA4DD1A5");

        /// <summary>
        /// Selection list item Id for Call Log Note Type Conversation.
        /// </summary>
        public static readonly Guid CallLogNoteTypeConversation = new Guid("7E44603E-3B20-47B3-9395-9F6EB7934AB7");


        /// <summary>
        /// Selection list item Id for Company Category.
        /// </summary>
        public static readonly Guid CallLogCategoryCompany = new Guid("EB36A643-CBB9-4FD0-BDA2-66F2D687C70A");


        /// <summary>
        /// Selection list item Id for Contact Category.
        /// </summary>
        public static readonly Guid CallLogCategoryContact = new Guid("EACAA926-5BE5-442C-9952-77E621587DF4");

        /// <summary>
        /// Selection list item Id for Employee Category.
        /// </summary>
        public static readonly Guid CallLogCategoryEmployee = new Guid("666573D7-51E3-4AE1-B0C6-8E1096ECE20F");

        /// <summary>
        /// Selection list item Id for Model Library Category.
        /// </summary>
        public static readonly Guid CallLogCategoryModelLibrary = new Guid("472F0229-EC33-4BAF-AE2A-35972451434A");

        /// <summary>
        /// Selection list item Id for Project Category.
        /// </summary>
        public static readonly Guid CallLogCategoryProject = new Guid("FB9F69BF-7056-4511-9018-67A09346F276");

        /// <summary>
        /// Selection list item Id for Order Trasaction Category.
        /// </summary>
        public static readonly Guid CallLogCategoryOrderTransaction = new Guid("0B855E78-518C-4CB2-AC5B-73D12BAFDCC6");

        #endregion

        #region AM PM Format    

        /// <summary>
        /// Selection list item Id for AM PM Format Id.
        /// </summary>
        public static readonly Guid AmPmFormat = new Guid("C64E99D7-0177-405E-8EC0-5D3BF4708E29");

        #endregion

        #region Hour Format

        /// <summary>
        /// Selection list item Id for Hour Format 12/24.
        /// </summary>
        public static readonly Guid HourFormat = new Guid("A7086A7B-15CA-43BB-89BF-1E836A1684E1");

        #endregion

        #region MainMenu

        #region My Favorites

        /// <summary>
        /// Selection list item Id for My Favorites.
        /// </summary>
        public static readonly Guid MyFavorites = new Guid("0F87C8F6-317A-4312-A13E-E35E2396350E");  

        #endregion

        #region Projects

        /// <summary>
        /// Selection list item Id for Projects.
        /// </summary>        
        public static readonly Guid Projects = new Guid("99EB3533-522E-4959-A9C8-ABB88542092E");

        #endregion

        #region Materials Management

        /// <summary>
        /// Selection list item Id for MaterialManagement.
        /// </summary>
        public static readonly Guid MaterialManagement = new Guid("C8812E5B-765E-4457-BD10-E93CFD4F3EEF");

        #endregion

        #region Manufacturing

        /// <summary>
        /// Selection list item Id for Manufacturing.
        /// </summary>
        public static readonly Guid Manufacturing = new Guid("18F830F0-6BB5-493B-8607-64EFA1FF11AA");

        #endregion

        #region Reports

        /// <summary>
        /// Selection list item Id for Reports.
        /// </summary>
        public static readonly Guid Reports = new Guid("12E9917F-088A-4506-BE0C-F0D0F53B88BE");

        #endregion

        #region System Administration

        /// <summary>
        /// Selection list item Id for System Administration.
        /// </summary>
        public static readonly Guid SystemAdministration = new Guid("12A09D76-6B0A-4E42-8EE5-BBEA03194038");

        #endregion

        #endregion MainMenu

        #region Screen At Last Exit
        /// <summary>
        /// Selection list item Id for Screen At Last exit.
        /// </summary>
        public static readonly Guid ScreenAtLastExit = new Guid("8F17130A-43B3-4D23-828F-D35CE536528C");

        #endregion

        #region ConfigurationAssociatedObject
        /// <summary>
        /// Selection list item Id for Assoiciated Object.
        /// </summary>
        public static readonly Guid AssociatedObject = new Guid("7E6B0B6D-19E6-4C77-B690-0037891CAD37"); 
        #endregion

        #region Source Type
        /// <summary>
        /// Selection list item Id for Field.
        /// </summary>
        public static readonly Guid Field = new Guid("3EC1EEC7-95ED-4AA6-BBB4-3F735C9F89E6");

        /// <summary>
        /// Selection list item Id for Object.
        /// </summary>
        public static readonly Guid Object = new Guid("1001B515-D65E-4D98-A067-C341D4EA3EA9"); 
        #endregion

        #region  SortDirection

        /// <summary>
        /// Selection list item Id for sorting Ascending direction.
        /// </summary>
        public static readonly Guid SortDirectionAscending = new Guid("B2CBC4FD-AE3F-43F8-AD70-F27D3669CF79");

        /// <summary>
        /// Selection list item Id for sorting Descending direction.
        /// </summary>
        public static readonly Guid SortDirectionDescending = new Guid("A23D9D8F-1670-4949-A4FA-3C48B0965313"); 
        #endregion

        #region SystemLaborDetailArea Type
        /// <summary>
        /// Selection list item Id for SalesArea Type.
        /// </summary>
        public static readonly Guid SalesArea = new Guid("0EA5D542-1AAA-49B7-AE2C-7AFA4D7AB400");
        /// <summary>
        /// Selection list item Id for DeliveryArea Type.
        /// </summary>
        public static readonly Guid DeliveryArea = new Guid("66A11453-7A36-406D-B578-A6EC7D0DC345");
        /// <summary>
        /// Selection list item Id for BothArea Type.
        /// </summary>
        public static readonly Guid BothArea = new Guid("EE7E379D-5D44-4D46-B32E-1F4A303FF4A2");
        #endregion

        #region Shape

        #region  ShapeTypeLOOK

        /// <summary>
        /// Selection list item Id for IShape.
        /// </summary>
        public static readonly Guid IShape = new Guid("7BC58125-6772-4C4C-BF0D-030C5C419D71");

        /// <summary>
        /// Selection list item Id for Flat.
        /// </summary>
        public static readonly Guid Flat = new Guid("BFF1CABF-3D79-4E14-B66D-217C92862BD3");

        /// <summary>
        /// Selection list item Id for Rectangle.
        /// </summary>
        public static readonly Guid Rectangle = new Guid("9C44D036-5584-4204-A604-3BD036475C13"); 
        #endregion

        #region PanelType

        /// <summary>
        /// Selection list item Id for Foundation.
        /// </summary>
        public static readonly Guid Foundation = new Guid("0542D497-9812-44A1-A597-B0DBB3920DE3");

        /// <summary>
        /// Selection list item Id for ShearPanels.
        /// </summary>
        public static readonly Guid ShearPanels = new Guid("139303BF-DDC5-44D2-95DE-4B89CC2BED1D");

        /// <summary>
        /// Selection list item Id for BraceFramePanels.
        /// </summary>
        public static readonly Guid BraceFramePanels = new Guid("CD8948AD-D789-49E1-8545-7394E2F7B351"); 

        /// <summary>
        /// Selection list item Id for PortalColumns.
        /// </summary>
        public static readonly Guid PortalColumns = new Guid("33C3E120-C564-4142-844E-C6753231F9A4"); 

        /// <summary>
        /// Selection list item Id for ShearPanelAndPortal.
        /// </summary>
        public static readonly Guid ShearPanelAndPortal = new Guid("74EA0FC5-3630-45E7-B1D1-F6E4DD22302E");
        #endregion

        #endregion

        #region Duplication Option
        /// <summary>
        /// Selection list item Id for Duplication Keep Both.
        /// </summary>
        public static readonly Guid KeepBoth = new Guid("CCEFA253-12FC-474F-86FE-C1C61C560A8D");

        /// <summary>
        /// Selection list item id for Duplication keep existing.
        /// </summary>
        public static readonly Guid KeepExisting = new Guid("F6DC2943-DF56-4DEB-8446-C58D9FE8E460");       

        /// <summary>
        /// Selection list item Id for Duplication overwrite existing.
        /// </summary>
        public static readonly Guid Overwrite = new Guid("85B08C40-6535-4718-A78D-C6006CCF0E95");
        #endregion

        #region SystemLaborDetailType
        #region Labor Type
        /// <summary>
        /// Selection list item Id for Labor Type Assembly.
        /// </summary>
        public static readonly Guid LaborTypeAssembly = new Guid("9B8F0020-40A9-4668-8813-196B88783C81");

        /// <summary>
        /// Selection list item Id for  Labor Type Setup.
        /// </summary>
        public static readonly Guid LaborTypeSetup = new Guid("26070A67-6491-4918-A3CE-8D903A3B8249");

        /// <summary>
        /// Selection list item Id for Labor Type Staging.
        /// </summary>
        public static readonly Guid LaborTypeStaging = new Guid("7022947F-A083-4502-B02F-BB5599CFB7FA");

        /// <summary>
        /// Selection list item Id for Labor Type Other.
        /// </summary>
        public static readonly Guid LaborTypeOther = new Guid("DBC60316-8ED5-4A77-8D2F-C5BB91B2CB5D");

        /// <summary>
        /// Selection list item Id for Labor Type Delivery.
        /// </summary>
        public static readonly Guid LaborTypeDelivery = new Guid("D5AD624F-CB4E-44E1-936F-FEA295F9174B");
        #endregion

        #region Work Type
        /// <summary>
        /// Selection list item Id for Work Type Delivery.
        /// </summary>
        public static readonly Guid WorkTypeDelivery = new Guid("11235DFF-BFC1-4FBB-881C-1FA6C328266B");

        /// <summary>
        /// Selection list item Id for Work Type Table.
        /// </summary>
        public static readonly Guid WorkTypeTable = new Guid("ACC65D14-24E1-44F9-96FB-31BD09973EAA");

        /// <summary>
        /// Selection list item Id for Work Type Saw.
        /// </summary>
        public static readonly Guid WorkTypeSaw = new Guid("65E73BE3-FDE4-49F7-A155-B13EBEC480C0"); 
        #endregion

        #region Component Quantity Type
        /// <summary>
        /// Selection list item Id for the Component Quantity Type Using Design Quantity.
        /// </summary>
        public static readonly Guid UsingDesignQuantity = new Guid("2E56C517-4090-4E26-A642-C84375FDBF6E");
        /// <summary>
        /// Selection list item Id for the Component Quantity Type Using Manufacturing Quantity.
        /// </summary>
        public static readonly Guid UsingManufacturingQuantity = new Guid("89D0A63F-3393-4171-8B06-6BFCAC84378B"); 
        #endregion

        #endregion

        #region Prodution Type
        /// <summary>
        /// Selection list item Ids for ProductionRoof.
        /// </summary>
        public static readonly Guid ProductionRoof = new Guid("17AF9E11-F2FD-47B1-B93F-A147E422E93B");

        /// <summary>
        /// Selection list item Ids for ProductionFloor.
        /// </summary>
        public static readonly Guid ProductionFloor = new Guid("25C76DD0-3EE9-40A9-9F82-3CB2890E241D");

        /// <summary>
        /// Selection list item Ids for ProductionWall.
        /// </summary>
        public static readonly Guid ProductionWall = new Guid("5FBB55F6-5842-491A-8211-852A2B576A9C");

        /// <summary>
        /// Selection list item Ids for TrussSet.
        /// </summary>
        public static readonly Guid TrussSet = new Guid("6B7A0839-3298-4029-AEAF-0F9C971BE79C"); 
        #endregion

        #region BOMBase
        /// <summary>
        /// Selection list item Id for Level in the BOMBase group. Names such as Level and Standard
        /// are generic, so qualify them with the class name where other types use the same names.
        /// </summary>
        public static readonly Guid Level = new Guid("7E4282F6-624A-4CEB-A9CF-A09A89D81215");
        /// <summary>
        /// Selection list item Id for Standard in the BOMBase group.
        /// </summary>
        public static readonly Guid Standard = new Guid("282070FE-EA04-4CBB-B755-BDF8D6EBAFAA");
        /// <summary>
        /// Selection list item Id for Aggregate in the BOMBase group.
        /// </summary>
        public static readonly Guid Aggregate = new Guid("886BC91C-35AB-4423-9EE9-688492EB3ACE");

        /// <summary>
        /// Selection list item Id for Accumulated in the BOMBase group.
        /// </summary>
        public static readonly Guid Accumulated = new Guid("C4A75480-4EF9-405B-9983-843D8014FF26");
        #endregion

        #region BOMType
        /// <summary>
        /// Selection list item Id for BOM_ShoppingCart. These fields are static readonly rather
        /// than const, so they cannot be used as switch case labels or attribute arguments. Compare
        /// them with == or Equals instead.
        /// </summary>
        public static readonly Guid BOM_ShoppingCart = new Guid("57709E8F-B555-4A32-9A94-3A795B001862");
        /// <summary>
        /// Selection list item Id for BOM_ShoppingCartGroup in the BOMType group.
        /// </summary>
        public static readonly Guid BOM_ShoppingCartGroup = new Guid("219E0A16-A9D6-4F3E-854C-794180165FE4");
        /// <summary>
        /// Selection list item Id for BOM_MaterialGroup in the BOMType group.
        /// </summary>
        public static readonly Guid BOM_MaterialGroup = new Guid("49B4EEE8-CDE9-4EC1-BAC3-811ECCE40D26");
        #endregion

        #region Delivery Type
        /// <summary>
        /// Selection list item Ids for DeliveryRoof.
        /// </summary>
        public static readonly Guid DeliveryRoof = new Guid("CC740851-1DB8-4A37-9FFF-518002E8DE2E");

        /// <summary>
        /// Selection list item Ids for DeliveryFloor.
        /// </summary>
        public static readonly Guid DeliveryFloor = new Guid("2ACD33F0-BE25-4D99-B2EB-A57CD30A12BC");

        /// <summary>
        /// Selection list item Ids for DeliveryWall.
        /// </summary>
        public static readonly Guid DeliveryWall = new Guid("4AA209C4-41A1-4C66-849E-A7A35DB14D14");          
        #endregion

        #region OrderNoteType        

        /// <summary>
        /// Selection list item Id for Order Note Type Summary. It has a different value from
        /// StructureNoteTypeSummary, so order notes and structure notes are told apart by Guid.
        /// </summary>
        public static readonly Guid OrderNoteTypeSummary = new Guid("E0D89BF8-8BB4-4DC8-96D1-A5281CD02DAA");

        /// <summary>
        /// Selection list item Id for Order Note Type Delivery. It is distinct from
        /// StructureNoteTypeDelivery.
        /// </summary>
        public static readonly Guid OrderNoteTypeDelivery = new Guid("DB99C24C-2C9C-49D5-B40C-EC0017651777");

        #endregion

        #region RoofPitchDirectionType
        /// <summary>
        /// Selection list item Id for Hip in the RoofPitchDirectionType group.
        /// </summary>
        public static readonly Guid Hip = new Guid("B7AA2858-21C2-4FD4-8E78-EA1409CC281B");
        /// <summary>
        /// Selection list item Id for Valley in the RoofPitchDirectionType group.
        /// </summary>
        public static readonly Guid Valley = new Guid("DF06B58F-C2CF-46BB-971E-9665F6C1D515");
        /// <summary>
        /// Selection list item Id for Blocking in the RoofPitchDirectionType group.
        /// </summary>
        public static readonly Guid Blocking = new Guid("078D5894-FDB8-48DA-8883-DC9F88F12134");
        /// <summary>
        /// Selection list item Id for Corner in the RoofPitchDirectionType group.
        /// </summary>
        public static readonly Guid Corner = new Guid("3F2FF2FA-801D-4BB8-A1C1-484BDBE6F38B");
        #endregion

        #region Mixed Type
        /// <summary>
        /// Selection list item Id for Mixed, the only item in the Mixed Type group.
        /// </summary>
        public static readonly Guid Mixed = new Guid("EBAB4DA3-5E77-4250-84BE-C7E38D59EE9A");        
        #endregion

        #region Project Category
         /// <summary>
         /// Selection list item Id for Project Category Tract Master.
         /// </summary>
         public static readonly Guid ProjectCategoryTractMaster = new Guid("2AA098BF-F947-4006-9C47-B5EA93DB87F9");

         /// <summary>
         /// Selection list item Id for Project Category Tract Quote.
         /// </summary>
         public static readonly Guid ProjectCategoryTractQuote = new Guid("A6B4015E-10A2-4871-8746-5EC10BDDD6B1");

         /// <summary>
         /// Selection list item Id for Project Category Tract Release.
         /// </summary>
         public static readonly Guid ProjectCategoryTractRelease = new Guid("9958F76B-B2E1-4116-B456-22BEA53DC63F");

         /// <summary>
         /// Selection list item Id for Project Category Multi Family Quote.
         /// </summary>
         public static readonly Guid ProjectCategoryMultiFamilyQuote = new Guid("8EA76570-706A-4EB2-81E7-599BEE08BB06");

         /// <summary>
         /// Selection list item Id for Project Category Multi Family Order.
         /// </summary>
         public static readonly Guid ProjectCategoryMultiFamilyOrder = new Guid("D47D00E0-7249-4951-892C-AD0B4063CD25");

        #endregion

        #region Note Levels Type
        /// <summary>
        /// Selection list item Id for the Project note level.
        /// </summary>
        public static readonly Guid NoteLevelProject = new Guid("ED4787CA-29A9-4E95-8E83-26BCFDE7211D");

        /// <summary>
        /// Selection list item Id for the Order Transaction note level.
        /// </summary>
        public static readonly Guid NoteLevelOrderTransaction = new Guid("218412A7-667C-4D91-9291-EACD3BCBF331");

        /// <summary>
        /// Selection list item Id for the Structure note level.
        /// </summary>
        public static readonly Guid NoteLevelStructure = new Guid("5EB34DCB-3DCC-436E-8466-6D3837642533");
        #endregion


        /// <summary>
        /// Selection list item Id for Scheduled Delivery Date. This is a different Guid from
        /// ScheduledDateDelivery below, so the two names cannot be swapped. The string is
        /// lowercase, but Guid parsing ignores case, so it equals the same value written in
        /// uppercase.
        /// </summary>
        public static readonly Guid ScheduledDeliveryDate = new Guid("7df79b99-3716-4b6f-9e18-94ddc4826caa");

        /// <summary>
        /// Selection list item Id for Requested Delivery Date. The string is lowercase like the one
        /// above. Equality is by the 128-bit value, not the text, so mixed case never splits one
        /// item into two.
        /// </summary>
        public static readonly Guid RequestedDeliveryDate = new Guid("ef94335d-1fe8-45c6-a303-bece9fcfb12a");

        #region DateTypeOverride
        /// <summary>
        /// Selection list item Id for the Scheduled Date Delivery override. It does not equal
        /// ScheduledDeliveryDate, so a comparison against one never matches the other.
        /// </summary>
        public static readonly Guid ScheduledDateDelivery = new Guid("F9FEAA9E-10CC-4FB1-A1D6-337D0276CEA5");

        /// <summary>
        /// Selection list item Id for the Scheduled Date Production override in the
        /// DateTypeOverride group.
        /// </summary>
        public static readonly Guid ScheduledDateProduction = new Guid("6AC67611-AFBD-4319-933A-98236BA2BA60");

        /// <summary>
        /// Selection list item Id for the Servicing Period override in the DateTypeOverride group.
        /// </summary>
        public static readonly Guid ServicingPeriod = new Guid("C5D2CC58-7364-4562-AC5A-235711AFCDAE");
        #endregion

        #region MultiFamilyType
        /// <summary>
        /// Selection list item Id for Multi Family Phase. Each Multi Family item has its own Guid,
        /// and the order of the fields here carries no meaning to the runtime.
        /// </summary>
        public static readonly Guid MultiFamilyPhase = new Guid("EF44816D-6D4B-4C45-B9D3-AD5B38ECAB17");

        /// <summary>
        /// Selection list item Id for Multi Family Block.
        /// </summary>
        public static readonly Guid MultiFamilyBlock = new Guid("843DA249-85A7-4FE3-BEC2-5500109EB525");

        /// <summary>
        /// Selection list item Id for Multi Family Building.
        /// </summary>
        public static readonly Guid MultiFamilyBuilding = new Guid("B878E48F-C54E-423D-9BB1-7590B2FB9DFA");

        /// <summary>
        /// Selection list item Id for Multi Family Level. Its value differs from the BOMBase Level
        /// field, despite the similar name.
        /// </summary>
        public static readonly Guid MultiFamilyLevel = new Guid("76DB390D-3998-4209-BCCD-0245A4DA80FF");

        /// <summary>
        /// Selection list item Id for Multi Family Unit.
        /// </summary>
        public static readonly Guid MultiFamilyUnit = new Guid("90F55EDB-55CE-4963-BD0A-552C94AF388B");
        
        /// <summary>
        /// Selection list item Id for Multi Family Floor.
        /// </summary>
        public static readonly Guid MultiFamilyFloor = new Guid("9F23F074-90C0-49F3-BB80-E35DC8ED9DA0");

        /// <summary>
        /// Selection list item Id for Multi Family Release.
        /// </summary>
        public static readonly Guid MultiFamilyRelease = new Guid("707C68E0-E371-4A9D-8D74-AD87407938B3");

        /// <summary>
        /// Selection list item Id for Multi Family Delivery.
        /// </summary>
        public static readonly Guid MultiFamilyDelivery = new Guid("30BACEA4-E457-49F2-B538-F2D8A7B1A725");

        #endregion


        #region Structure Note Level Source
        /// <summary>
        /// Selection list item Id for MaxNumberOfResults100. Only the Guid is fixed here, so the
        /// 100 in the name is not a stored number and cannot be read back from this field.
        /// </summary>
        public static readonly Guid MaxNumberOfResults100 = new Guid("7EFFDFD1-C7B9-4F0C-8194-3A7FCAE93777");
        #endregion

        #region Structure Note Levels Type
        /// <summary>
        /// Selection list item Id for Structure Note Type Summary. It is distinct from
        /// OrderNoteTypeSummary.
        /// </summary>
        public static readonly Guid StructureNoteTypeSummary = new Guid("DCE519B2-CDA5-47FC-8130-93093252E3AA");

        /// <summary>
        /// Selection list item Id for Structure Note Type Delivery. It is distinct from
        /// OrderNoteTypeDelivery.
        /// </summary>
        public static readonly Guid StructureNoteTypeDelivery = new Guid("D1B7769A-0029-47E7-B986-0DA60698C5D0");
        #endregion

    }
}
