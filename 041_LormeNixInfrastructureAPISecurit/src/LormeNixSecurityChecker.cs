using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace LormeNix.Infrastructure.APISecurity
{
	/// <summary>
	/// Indicates the individual assembly or type used to identify the assembly,
	/// and represents the OCM access ID to be used in the LormeNixSecurityChecker static class.
	/// This replaces the OCMAccessComponentIDAttribute class that's currently in the
	/// Utilities assembly/project.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = false)]
	public sealed class LormeNixAccessComponentIDAttribute : Attribute
	{
		/// <summary>
		/// Private member variables.
		/// </summary>
		private string componentID;			// OCM assigned identifier for the OCM access component

		/// <summary>
		/// Read-only properties.
		/// </summary>
		public string ComponentID { get { return componentID; } }

		/// <summary>
		/// Instantiates the LormeNixAccessComponentIDAttribute; not normally called unless there
		/// is a dependency issue preventing uses of the static method call.
		/// </summary>
		/// <param name="componentID"></param>
		public LormeNixAccessComponentIDAttribute(string componentID)
		{
			this.componentID = componentID;
		}
	}

	/// <summary>
	/// Provides the static class LormeNixSecurityChecker that can be used by other projects to
	/// check for special/OCM access licensing for a given assembly.
	/// </summary>
	public static class LormeNixSecurityChecker
	{
		/// <summary>
		/// Currently approved list of special/OCM access executable file names; this list does
		/// not include the same executables going by a ".vshost" suffix; it is assumed any
		/// executable listed here may have the suffix appended with result in a match.
		/// </summary>
		static readonly string[] SpecialAccessExecutables = new string[]
		{
			"ConfigurationEditor.exe",
			"Materials.exe",
			"AlmedexENG50.exe",
			"TestHarness.exe",
			"TrussTypeEditor.exe",
			"UI.exe",
			"ReportViewer.exe",
			"LormeNix.Infrastructure.NotifyChangeServiceHost.exe",
			"LormeNix.Reporting.Services.BackgroundDeliveryServiceTray.exe",
			"LormeNix.Reporting.Services.QueueManagementTray.exe",
			"ReportDesigner.exe",
			"CostingTestApp.exe",
			"ComponentCostingTestHarness.exe",
			"Management.exe",
			"ManagementPerformanceTest.exe",
			"DataMover.exe",
			"DataManager.exe",
			"Runner.exe",
			"RunnerW.exe",
			"Libraries.exe",
			"LormeNix.Integration.MessengerService.SvcHost.exe",
			"TransferCenter.exe",
			"ImportEngineeringSettings.exe",
			"EwpOptimizer.exe",
			"testhost.exe",
			"testhost.net48.exe",
			"PerformanceIntegrationTest.exe",
			"QTAgent.exe",
			"QTAgent_35.exe",
			"QTAgent_40.exe",
			"QTAgent32.exe",
			"QTAgent32_35.exe",
			"QTAgent32_40.exe",
			"vstest.console.exe",
			"LormeNix.Engineering.Test.exe",
			"LormeNixAutoTester.exe",
			"LormeNixStructureOPA.exe",
			"StructureOPSTestHarness.exe",
			"LormeNix.MBAProductionEndpoint.exe",
		};

		/// <summary>
		/// Currently approved list of special/OCM access library file names; this list does
		/// not include the ".resources" libraries for localization; it is assumed any library
		/// listed here may have those counterpart localization assemblies.
		/// </summary>
		static readonly string[] SpecialAccessLibraries = new string[]
		{
			"AssistantEntityManagers.dll",
			"DXFDWGExporter.dll",			// no csproj

			"EntityAccessory.dll",
			"EntityAutoFrame.dll",
			"EntityBaseWall.dll",
			"EntityBeam.dll",
			"EntityCADInterface.dll",
			"EntityCADTool.dll",
			"EntityCommonWall.dll",
			"EntityCommonwallUtilities.dll",
			"EntityDXFtrace.dll",
			"EntityDimension.dll",
			"EntityEngineeringProcess.dll",
			"EntityFloorContainer.dll",
			"EntityJobSnapshot.dll",
			"EntityLayoutSymbol.dll",
			"EntityLoadMarker.dll",
			"EntityLoadingStandardASCE.dll",
			"EntityLoadingStandardNBCC.dll",
			"EntityLoadingStandardTest.dll",
			"EntityASNZSLoadingStandard.dll",
			"EntityMaterialList.dll",
			"EntityNonModeledSolid.dll",
			"EntityObstruction.dll",
			"EntityOpening.dll",
			"EntityPlane.dll",
			"EntityPost.dll",
			"EntityReviewAndMarkups.dll",
			"EntityRoofSolid.dll",
			"EntitySectionCut.dll",
			"EntityStacking.dll",
			"EntityTrace3D.dll",
			"EntityTray.dll",
			"EntityTruss.dll",
			"EntityTrussDetail.dll",
			"EntityUnfactoredSnowZone.dll",
			"EntityUserLoads.dll",
			"EntityWoodWall.dll",
			"EntityWoodWallUtilities.dll",
			"EntityWorkline.dll",
			"EntityLedger.dll",
			"LoadingStandardASCE.dll",
			"LoadingStandardNBCC.dll",
			"LoadingStandardTest.dll",
			"ASNZSLoadingStandard.dll",
			"ManagerAccessory.dll",
			"ManagerAutoFrame.dll",
			"ManagerBaseWall.dll",
			"ManagerBeam.dll",
			"ManagerCADInterface.dll",
			"ManagerCADTool.dll",
			"ManagerCommonWall.dll",
			"ManagerDXFTrace.dll",
			"ManagerDimension.dll",
			"ManagerEngineeringProcess.dll",
			"ManagerFloorContainer.dll",
			"ManagerJobSnapshot.dll",
			"ManagerJobTracking.dll",
			"ManagerLayoutSymbol.dll",
			"ManagerLoadMarker.dll",
			"ManagerMaterialList.dll",
			"ManagerNonModeledSolid.dll",
			"ManagerObstruction.dll",
			"ManagerOpening.dll",
			"ManagerPlane.dll",
			"ManagerPost.dll",
			"ManagerReviewAndMarkups.dll",
			"ManagerRoofSolid.dll",
			"ManagerStacking.dll",
			"ManagerSectionCut.dll",
			"ManagerTrace3D.dll",
			"ManagerTray.dll",
			"ManagerTruss.dll",
			"ManagerTrussDetail.dll",
			"ManagerUserLoads.dll",
			"ManagerWoodWall.dll",
			"ManagerWorkline.dll",
			"ManagerLedger.dll",
			"MemberProblem.dll",
			"MemberDesignEngine.dll",
			"MemberDesignEngineAcme.dll",
			"MemberDesignEngineBribeLio.dll",
			"MemberDesignEngineDordatix.dll",
			"LormeNix.SingleMemberDesignEngine.NorthAmerica.dll",
			"MemberDesignEngine.LormeNixAP.dll",
			"AdjustableColumnMemberDesignEngineAdapter.dll",
			"MxfImporter.dll",
			"DRImporter.dll",			// no csproj
			"PropertiesAccessory.dll",
			"PropertiesAutoFrame.dll",
			"PropertiesBaseWall.dll",
			"PropertiesBeam.dll",
			"PropertiesCADInterface.dll",	// no csproj
			"PropertiesCADTool.dll",
			"PropertiesCommonWall.dll",
			"PropertiesDXFTrace.dll",
			"PropertiesDimension.dll",
			"PropertiesEngineeringProcess.dll",
			"PropertiesEngineeringSetup.dll",
			"PropertiesFloorContainer.dll",
			"PropertiesJobSnapshot.dll",
			"PropertiesJunctionTemplate.dll",
			"PropertiesLayoutSymbol.dll",
			"PropertiesLoadMarker.dll",
			"PropertiesLoadingCategories.dll",
			"PropertiesLoadingStandardASCE.dll",
			"PropertiesLoadingStandardNBCC.dll",
			"PropertiesLoadingStandardTest.dll",
			"PropertiesASNZSLoadingStandards.dll",
			"PropertiesMaterialList.dll",
			"PropertiesNonModeledSolid.dll",
			"PropertiesObstruction.dll",
			"PropertiesOpening.dll",
			"PropertiesPlane.dll",
			"PropertiesPost.dll",
			"PropertiesReviewAndMarkups.dll",
			"PropertiesRoofSolid.dll",
			"PropertiesSectionCut.dll",
			"PropertiesStacking.dll",
			"PropertiesTrace3D.dll",
			"PropertiesTray.dll",
			"PropertiesTruss.dll",
			"PropertiesUnfactoredSnowZone.dll",
			"PropertiesUserLoads.dll",
			"PropertiesWoodWall.dll",
			"PropertiesWorkline.dll",
			"PropertiesLedger.dll",
			"PropertiesTrussDetail.dll",
			"ServiceInterfaces.dll",
			"ServiceManager.dll",
			"Shared.dll",
			"TBKExporter.dll",
			"ETPExporter.dll",
			"UnitTests.dll",
			"UnitTestUtilities.dll",
			"XMLImporter.dll",
			"WallMaterialsGroupingMirror.dll",
			"LormeNix.AddIn.Resources.JobSnapshot.dll",
			"lormenix.configmirror.dll",
			"LormeNix.Objects.MaterialMirrorSource.dll",
			"LormeNix.TrussDesignEngine.dll",
			"LormeNix.TrussDesignEngine.TrussSerialization.dll",
			"LormeNix.DisplayProperties.dll",
			"LormeNix.Engineering.DisplayProperties.dll",
			"LormeNix.Importer.BCFIVImporter.dll",
			"LormeNix.BuildingCode.dll",
			"LormeNix.BuildingCode.NorthAmerica.dll",
			"LormeNix.BuildingCode.AsiaPacific.dll",
			"LormeNix.ConnectionDesign.DisplayProperties.dll",
			"LormeNix.Structure.Reporting.DataSets.dll",
			"LormeNix.Engineering.Reporting.Provider.dll",
			"LormeNix.Engineering.Reporting.EngHeaderQuery.dll",
			"LormeNix.Engineering.Reporting.EngEstimatingQuery.dll",
			"LormeNix.Engineering.Reporting.EngEngineeringQuery.dll",
			"LormeNix.Engineering.Reporting.EngDrawingQuery.dll",
			"LormeNix.PlugIn.StrExporter.Renrerio.dll",
			"PropertiesPDFTrace.dll",
			"EntityPDFTrace.dll",
			"ManagerPDFTrace.dll",
			"AutomationHelper.dll",			// has csproj as "Automation.Helper"
			"JobFileCopierService.dll",		// LormeNix.Infrastructure.JobFileCopierService
			"LormeNix.Integration.Nimbus.dll",
			"LormeNix.Integration.Nimbus.DisplayProperties.dll",
			"LormeNix.Integration.Nimbus.Manager.dll",
			"LormeNix.Integration.Nimbus.Resources.dll",
			"LormeNix.Integration.Nimbus.UI.dll",
			"IFCExporter.dll",  // no csproj
			"IFCImporter.dll",  // no csproj
			"IFCImporterV2.dll",  // no csproj
			"EntityIFC.dll",    // no csproj
			"ManagerIFC.dll",    // no csproj
			"ManagerIFCImport.dll", // no csproj
			"PropertiesIFC.dll",    // no csproj
			"LormeNix.AddIn.Resources.IFC.dll",    // no csproj
			"McadMdlxExporter.dll", // no csproj
		};


		/// <summary>
		/// Component IDs created and/or assigned by the OCM/licensing team using this access; these
		/// are unique for each component. Only add new entries; never re-assign or replace any
		/// of the entries.
		/// </summary>
		/// <remarks>
		/// Needs to be kept in sync with the SpecialAccessComponentIDGroups array as the entries here
		/// are organized into groups and arrray entries in that one indicate the size of the groups and
		/// if they should either be allowed re-use or require unique IDs per component.
		/// </remarks>
		static readonly string[] SpecialAccessComponentIDs = new string[]
		{

			// Group for components that require unique IDs

			"42b729fd-39bb-4b44-81e2-91beb98b8766",
			"0e521d6e-c164-43ee-8474-a1947f28ab49",
			"b80c8d9f-f3b3-4894-8f1b-9208177d0f20",
			"eccbe41a-f46b-4473-a955-b736acebd537",
			"e5a1a3b1-aaff-43c8-a427-2686fdeb5c6f",
			"aaec76a3-a2c6-4eb3-9a11-02018d9e3316",
			"2b00e1af-e2b8-4dee-977a-635956f629c0",
			"fac52fa6-01a1-4387-988b-f53216ba5a2a",
			"d3899b38-2f1b-4ea7-9b74-388b5aaaf84e",
			"b017145e-f53b-4350-8219-8759b051aa0e",
			"3a2783e8-3c3e-43c8-b07b-f5b0bb5d2367",
			"f695b27c-0dbf-4930-8e3e-921b9512bc54",
			"f824c8f5-2bdb-45cd-aafb-564aae390fc0",
			"867dca5f-57c5-4508-844a-dda314a05ce4",
			"87159843-7a02-4e4b-8e13-61371ea789d2",
			"839b6a37-da94-4e4b-884c-9260bb1fe393",
			"750caf5a-d254-4d66-bb1f-b82afe3f29a1",
			"4d8f843d-49ae-4dc3-b38a-9010c1f853bc",
			"819c6627-053b-461f-bdf2-06dbb105cf10",
			"db7f3c6d-1bd0-4c19-8dcd-d86b048dec3a",
			"d4662207-bc91-4aea-83e4-17647e70d96d",
			"a0e52c00-cb2a-498e-8425-e8e6882c846e",
			"90f82102-8455-4ccd-8a9a-239d70018add",
			"71bb34fa-d46c-45f6-a795-fc335b06f84c",
			"d846c740-453e-491f-93ef-93ddae1ed7c5",
			"7a31dac4-d0cc-4bcc-a50d-741d72e9ee02",
			"3f2c18dd-bca1-4200-9179-114773e1da38",
			"d1c27030-82c5-4d38-bdf2-c8379df3bac0",
			"4d6a7623-608a-42ce-a39f-303dbc7ba23e",
			"2553d1df-07bc-4a05-bb96-bd6c0907ba53",
			"2545675e-06d5-45bc-93ee-069d2cd19a30",
			"ce56b9a5-30e0-4d38-a531-d1d8844c425f",
			"5fe37438-9ff3-49eb-a80c-802831877104",
			"73b88340-a999-40c5-99cd-129ad2777eb2",
			"907608db-034b-45b5-90c3-2fc5bcc40bc0",
			"d7ae2f61-db70-4e74-8169-2c1658bfc4e0",
			"7f3213cd-6ea3-47f6-b668-ff78f412808d",
			"08d61dc7-55ad-43f1-83cf-2f5eca70049b",
			"3f072687-23ad-42db-a790-4371e9ccac20",
			"85498c74-1c86-429b-bc92-9b74216a003a",
			"74fc1765-bda1-41e9-8797-341c9198c638",
			"b6fb854a-8c5d-4dcd-8724-60a8c65461f9",
			"b6145f86-069f-432b-a5f9-01a19c2f66bb",
			"2ad5ab14-3f8f-49da-86ed-078c3cc95666",
			"be568693-c01d-4af7-b873-0091f3e646a3",
			"7d47fa7a-f13c-428a-87d8-84447156de57",
			"236af531-c007-4113-8895-7073528df614",
			"b8026f09-89c7-4698-9167-8713cced2f8a",
			"3ac9032a-9928-43ce-8588-4df78f724307",
			"70c37e1f-ec29-4397-83cb-851be2f8b723",

			// Group for components that allow ID reuse after first usage

			"8b29c9bc-2d2a-46e4-a577-04da3435e9a4",
			"d4a1da07-4101-414b-a019-a3882b8f9309",
			"e677a84f-0b1c-43a1-93ed-90944dc0a868",
			"f939662e-6ee7-4ab1-bc04-2cee2eed48cc",
			"075367a9-1247-410a-a9e4-bc3582d00205",
			"0dfded78-1be1-4c58-be28-9da24daa8ead",
			"11ce32b4-1610-454f-ae65-d883ed516a6c",
			"cdd9c17f-10c9-4f19-b1aa-8d3fd34155d0",
			"e354028a-c0ad-4379-9054-6efecf1b8a12",
			"cc0732bd-e6a4-4e92-bffe-ab176845c13a",
			"48d20f96-a137-43bc-bf5f-6413b1e83536",
			"32a64946-e43a-4ee9-b1a4-0582c69ea291",
			"6fafb60a-6c76-4351-8e29-2c94448888ea",
			"4ce6303b-b9ae-4d23-accc-3d38c8a76e56",
			"8c1c6b4a-f3b7-4bd3-b940-d9ebf987d0a1",
			"73047f86-f977-4ded-90c0-01a06b32ae6d",
			"4043d1b1-0ef7-4ad7-8e26-09df3073750e",
			"12fa25f0-985a-4228-a477-a2d2533237f6",
			"b3722f67-5003-478d-a905-60ce9db0a1ef",
			"1cabe7d5-79da-4977-b553-343a7f747a6d",
			"2cb4c4f0-c68d-4262-8dfa-8ee727a81de7",
			"052b75d9-32c6-43f9-8c7f-75aae34ebe4a",
			"54deb3c1-791c-42f9-8c70-0f6cf45554b1",
			"4d992cb7-7990-493f-8f55-adfb02a89b11",
			"b06ef1fa-b067-4722-b489-44c7b3a267d5",
			"5072c18b-0d6d-427a-9150-3ddeef38132c",
			"588b0fa5-454a-437b-804f-753a1b2171cf",
			"32db6043-38a7-424b-97c7-c4322cbb7827",
			"d57b3f6c-9901-4a2a-a8ae-62aca61126a3",
			"2c1a6326-db97-4c39-b639-96a25469be17",
			"ca7ca7da-8ba4-497c-96ce-fbd412702ca3",
			"a58fc719-b734-4504-867c-8c41bc195e54",
			"28c9941a-6219-4521-9f6f-0e026666bba6",
			"8287d555-e2d8-4b05-ab0f-666d37e366ea",
			"c99e6142-3909-4368-96f4-ed3a9df28169",
			"98b31b9e-6299-4509-8994-81acde47c670",
			"ba754acb-ba2a-4e88-braveria3-1538944a0bd4",
			"06e3f68d-cfd8-4dd2-92d8-3df833f8626e",
			"fb523824-a77a-4950-952d-5325d3442705",
			"6d7b4511-cce4-459d-a14d-7bb4599ea58d",
			"1fca3c2e-d347-40a9-bc12-8c6e2d833402",
			"2196901e-4ace-4e84-b43a-24e199f451ac",
			"28eb065e-2ff5-485c-bdd5-b75e0142e1d1",
			"39fac3e2-1cae-462b-b706-d4408ff7093e",
			"ef8bd6a2-65f6-46f3-bdfb-5f19ceb701d7",
			"aa2cec58-5983-4366-b5e0-758f0d25325a",
			"c5a7d06c-3fb7-4be3-9f8d-907e4b67dcae",
			"c55f6009-6f70-4a38-a0f0-145d60704c41",
			"fcee6c49-1fb4-4e6e-b2f4-7f62cc8b584a",
			"6097bbcc-784b-4565-8ccd-18c5f11f37d5",

			// Group for components that require unique IDs

			"802d4c76-ed57-4749-a67d-fdf564f2b7f0",
			"d2632706-e6c3-4a81-85f6-058d5cac03b5",
			"bcb2855c-4501-4baf-9da5-78060ba269c1",
			"d29eef0b-473b-4a5e-81ff-2374ba3b741d",
			"5ba4f9a2-d364-47bd-834c-000b83e43078",
			"da2a32af-c731-4f90-8923-985507082202",
			"a4009e48-189d-4fa9-903a-c6a1686b8bc5",
			"218f89d7-4241-438e-b71b-e08f09a6a3d9",
			"42917739-044e-4da2-91e3-2c32b9c0cb72",
			"12c85e5e-143b-48bc-bedc-e23242c4e04f",
			"6213f0fd-afc8-4249-b029-535360bb4e08",
			"1c454459-24c3-494b-8b78-d17a556fb99e",
			"7a579018-0aa9-48f0-b902-db0033b37a6c",
			"47aa39f6-a973-43e5-bc1b-920b71b4a8e0",
			"407756d6-30f3-498c-8ca5-c70259ca7623",
			"82b11416-1213-454e-bd5b-1caa4035d34e",
			"7c75d39c-e9f8-4754-bf87-a5d33e0e3068",
			"81fb1d8d-83d3-42a4-aa5e-b8757b3b26bc",
			"3c92f0b3-5ec1-4701-8711-9341762d9662",
			"7f35a79f-9b3d-4402-aa38-8710582c5b8d",
			"b94dd990-5aa1-4512-8f09-c1151fd62d7d",
			"06b01a1b-23fd-40ab-bd58-78708fd18ad8",
			"524ec0c6-7807-4ade-b0f1-5e5be9ff4e09",
			"3f08166c-7529-48d4-94b7-2532a3e34bdf",
			"a646af6e-edb8-4c6b-9067-2ab5f5cc3644",
			"7d36d3bf-d578-436b-9b70-63f655fbafcd",
			"1d56b0f9-3427-4153-a9a6-8b34a6391a22",
			"3dcf965d-925c-4d99-90c7-2c4382d97560",
			"63a60ac1-d1ec-4928-86df-881869d773d2",
			"a1300a49-ee3b-4800-aa77-f2599a1dbe88",
			"92ac5ea9-dff6-4dd2-81f5-dc8e49141157",
			"45990d0f-f726-46d6-adc8-5d40c8b51c8c",
			"64841e49-51ae-4edc-9d41-9dc34db1797f",
			"d27d465f-8f5d-4eac-8cb2-c3e367c9bc94",
			"d80bab67-f309-4440-acaf-8f9100c6992f",
			"ec098804-f30b-4eff-b103-fb049c2a3ac3",
			"9cb02256-e366-41d8-86d4-4dc9fe26aaa9",
			"352b261e-ee49-4c65-9bbc-7b9c70610026",
			"e1ea2f87-d62f-4ae3-af4c-c06c2e8ece4f",
			"c9a61958-c09e-44f4-8215-5b5ce052768f",
			"e67cb31e-78aa-4e08-8fe3-7a38017d4a94",
			"3ac33164-deba-43cd-891c-49ef61a8e116",
			"76c974ba-a158-4e24-9e86-e01f49dc0f9d",
			"760ca375-5606-440a-ac5e-4698f63e67f1",
			"19d0ef52-95ab-4b60-8e45-dbe2ce187142",
			"534a0f95-54ba-43e2-8e49-cf1b6c263b1f",
			"c05a3d64-ff61-4bfc-8b1d-e6e8c9acf021",
			"1f453d3f-2a9d-4bf8-beb0-df3d9176487a",
			"4806d24e-27e2-49a8-a989-3596ff5b69e7",
			"5bc551ac-133d-43e4-9793-26abfb71ff0c",

		};

		/// <summary>
		/// To be used with SpecialAccessComponentIDs above, this array represents the sizes of the
		/// groups for component IDs in the other array.
		/// </summary>
		static readonly int[] SpecialAccessComponentIDGroups = new int[] { 50, 50, 50 };

		/// <summary>
		/// To be used with SpecialAccessComponentIDs above, this array represents if the group in
		/// the index in the other array can allow re-use of the ID, either among their own group
		/// or among those that have consecutive ID matches.
		/// </summary>
		static readonly bool[] SpecialAccessComponentIDsAllowReuse = new bool[] { false, true, false };

		/// <summary>
		/// Indicates whether the search for the OCM specific special access attribute has
		/// already been performed (it usually fails).
		/// </summary>
		private static bool _specialAccessAttributeTypesSearchPerformed = false;

		/// <summary>
		/// The OCM specific special access attribute (if available).
		/// </summary>
		private static Type OCMSpecialAccessAttributeType = null;

		/// <summary>
		/// The cached ComponentID property for fast access.
		/// </summary>
		private static PropertyInfo OCMSpecialAccessAttributeProperty = null;
		
		/// <summary>
		/// Private component IDs that are already used.
		/// </summary>
		private static readonly Dictionary<string, List<string>> specialAccessUsedComponentIDs = new Dictionary<string, List<string>>();

		/// <summary>
		/// Performs a simple check of an executable or dll file-name against a hard-coded list
		/// of special/OCM access filenames.
		/// </summary>
		/// <remarks>
		/// Does not account for other types of files (.lib, .com, etc.).
		/// </remarks>
		/// <param name="componentName"></param>
		/// <returns></returns>
		static bool ValidateSpecialAccessComponentName(string componentName)
		{
			bool retValue = false;
			// An empty or null extension falls through the switch, so only names ending in .exe or
			// .dll can match; the comparisons ignore case.
			string extension = Path.GetExtension(componentName);

			switch(extension.ToLower())
			{
				case ".exe":
					{
						// Strip any ".vshost" from the name since that is what
						// the devevopment may create as their runtime assembly

						componentName = componentName.Replace(".vshost", string.Empty);

						// Compare with the list of approved components

						for(int index = 0; index < SpecialAccessExecutables.Length; index++)
							if(string.Compare(SpecialAccessExecutables[index], componentName, true) == 0)
							{
								retValue = true;
								break;
							}

						break;
					}

				// Library names are compared as given, with no suffix removal, so a localized
				// ".resources.dll" name does not match its base library.
				case ".dll":
					{
						// Compare with the list of approved components

						for(int index = 0; index < SpecialAccessLibraries.Length; index++)
							if(string.Compare(SpecialAccessLibraries[index], componentName, true) == 0)
							{
								retValue = true;
								break;
							}

						break;
					}
			}

			return retValue;
		}

		/// <summary>
		/// Obtains the OCM specific special access attribute type (if it is available).
		/// </summary>
		private static void GetSpecialAccessAttributeTypes()
		{
			// Check if we already know they don't exist

			if(_specialAccessAttributeTypesSearchPerformed) return;

			// Try to find the OCM specific special access attribute type

			try
			{
				// The lookup is done once per process and its result, found or not, is cached;
				// throwOnError is false so a missing Utilities assembly simply yields null.
				OCMSpecialAccessAttributeType = Type.GetType("Daldaren.Utilities.OCMAccessComponentIDAttribute,Utilities", false);

				if(OCMSpecialAccessAttributeType != null)
				{
					// Cache the property being used so we don't have to keep looking it up
					OCMSpecialAccessAttributeProperty =
						OCMSpecialAccessAttributeType.GetProperty(
							"ComponentID",
							BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				}
			}

			catch
			{
				// Any failure leaves both the type and the property unusable, and the search is
				// still marked as done so it is not retried.
				OCMSpecialAccessAttributeType = null;
			}

			// Note that we tried to search

			_specialAccessAttributeTypesSearchPerformed = true;
		}

		/// <summary>
		/// Checks if the given component has its OCM special access ID defined.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		private static string GetOCMSpecialAccessID(object component)
		{
			// Try to get the types of the special access attribute.

			GetSpecialAccessAttributeTypes();

			string retValue = null;
			Attribute attribute = null;

			// Try to check if the member is an OCM access component.

			if(OCMSpecialAccessAttributeType != null)
				attribute = GetCustomAttribute(OCMSpecialAccessAttributeType, component);

			// The external attribute type takes precedence; LormeNixAccessComponentIDAttribute is
			// consulted only when that one is not found on the target.
			if(attribute != null)
			{
				// Use the OCM specific attribute type

				retValue = (string)OCMSpecialAccessAttributeProperty.GetValue(attribute, null);

			}
			else
			{
				// Use the common attribute type if available

				attribute = GetCustomAttribute(typeof(LormeNixAccessComponentIDAttribute), component);

				if (attribute != null)
				{
					// Use the LormeNix specific attribute type

					retValue = ((LormeNixAccessComponentIDAttribute)attribute).ComponentID;
				}
			}

			return retValue;
		}

		/// <summary>
		/// Returns the first attribute object of the specified type for the given member,
		/// and null if there were no matches attributes for that type.
		/// </summary>
		/// <param name="attributeType"></param>
		/// <param name="component"></param>
		/// <returns></returns>
		private static Attribute GetCustomAttribute(Type attributeType, object component)
		{
			object[] attributes = null;

			if(component is Assembly)
			{
				attributes = ((Assembly)component).GetCustomAttributes(attributeType, false);
			}
			else if(component is Type)
			{
				attributes = ((Type)component).GetCustomAttributes(attributeType, false);
		}

			// Attributes that appear zero times or more than once are both treated as absent, so a
			// target with two matching attributes gets no ID.
			if(attributes == null || attributes.Length != 1)
				return null;

			return (Attribute)attributes[0];
		}

		/// <summary>
		/// Checks if the given SpecialAccessComponentIDs index is reusable based on the group arrays.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		private static bool IsSpecialAccessComponentIDReusable(int index)
		{
			bool retValue = false;

			int total = 0;
			int groupIndex = -1;
			// The loop always runs to the end, even after the group is found, because the full
			// total is needed for the consistency check below.
			for (int i = 0; i < SpecialAccessComponentIDGroups.Length; i++)
			{
				total += SpecialAccessComponentIDGroups[i];
				// Only the first group whose running total passes the index is kept; e.g. index 73
				// passes the total of 100 in group 1, and the later total of 150 does not
				// overwrite it. An index of -1 (unknown ID) also lands in group 0.
				if ((index < total) && (groupIndex < 0))
				{
					groupIndex = i;
				}
			}

			// The group sizes are honoured only while they add up exactly to
			// SpecialAccessComponentIDs.Length and there is one reuse flag per group; if either
			// check fails, every index counts as not reusable, so IDs already in use stop being
			// accepted under new component names. With sizes { 50, 50, 50 }, index 0-49 maps to
			// group 0, 50-99 to group 1 and 100-149 to group 2.
			if ((total == SpecialAccessComponentIDs.Length) && (SpecialAccessComponentIDGroups.Length == SpecialAccessComponentIDsAllowReuse.Length))
			{
				retValue = (groupIndex >= 0) ? SpecialAccessComponentIDsAllowReuse[groupIndex] : false;
			}

			return retValue;
		}

		/// <summary>
		/// Returns the associated index within SpecialAccessComponentIDs for the given OCM component ID.
		/// </summary>
		/// <param name="ocmComponentID"></param>
		/// <returns></returns>
		private static int GetOCMSpecialAccessIDIndex(string ocmComponentID)
		{
			int retValue = -1;
			for (int i = 0; i < SpecialAccessComponentIDs.Length; i++)
			{
				if (string.Compare(SpecialAccessComponentIDs[i], ocmComponentID, true) == 0)
				{
					retValue = i;
					break;
				}
			}
			return retValue;
		}

		/// <summary>
		/// Checks the OCM special access ID and, if known and within allowed groups, validates it
		/// as an approved one; also manages component usages depending on the reusability of the groups.
		/// </summary>
		/// <param name="component"></param>
		/// <returns></returns>
		private static bool ValidateSpecialAccessComponentID(object component)
		{
			bool retValue = false;

			// Get the OCM special access ID among the OCM specific of LormeNix attribute types

			string ocmComponentID = GetOCMSpecialAccessID(component);

			// If we have a special access ID, check if we own it and keep track of its usage
			
			if (ocmComponentID != null)
			{
				// The dictionary and its lists are shared across threads, so lookup, ownership
				// check and registration must happen under one lock to keep two components from
				// both claiming a unique ID.
				lock (specialAccessUsedComponentIDs)
				{
					List<string> componentList = null;
					// An ID that was never found in the known list is never added here, so an
					// unknown ID always reaches the index lookup below and fails.
					if (specialAccessUsedComponentIDs.ContainsKey(ocmComponentID))
					{
						componentList = specialAccessUsedComponentIDs[ocmComponentID];
					}

					if (componentList != null)
					{
						// Components are keyed by ToString(), so an assembly and a type, or two
						// assemblies with the same full name, are tracked as separate or identical
						// entries according to that text alone.
						if (componentList.Contains(component.ToString()))
						{
							retValue = true;

						}
						
						// If it is not an already approved component, check if we can
						// accept its OCM id (if and when it occurs with another name)

						else if (IsSpecialAccessComponentIDReusable(GetOCMSpecialAccessIDIndex(ocmComponentID)))
						{
							// Mark it as a valid special access (if we have a usage
							// for that index)

							retValue = true;
							componentList.Add(component.ToString());
						}
					}
					else
					{
						// The first use of an ID only has to appear in the known list, whatever
						// its group; the group's reuse rule applies only to later components.
						if (GetOCMSpecialAccessIDIndex(ocmComponentID) >= 0)
						{
							// Mark it as a valid special access (if we have a usage
							// for that index)

							retValue = true;

							componentList = new List<string>();
							componentList.Add(component.ToString());

							specialAccessUsedComponentIDs.Add(ocmComponentID, componentList);
						}
					}
				}
			}

			return retValue;
		}

		/// <summary>
		/// Indicates the license status for the given component.
		/// </summary>
		/// <param name="component">Assembly, Type and/or object instance to evaluate (that of the object's type is used).</param>
		/// <returns></returns>
		public static ComponentLicenseStatus GetComponentStatus(Object component)
		{
			// Assume it is an invalid application by default

			ComponentLicenseStatus retValue = ComponentLicenseStatus.Invalid;

			// In case we got a type, get its assembly

			Type componentType = component.GetType();

			// A Type argument is evaluated as itself rather than as System.RuntimeType, so its own
			// assembly and attributes are checked.
			if (component is Type)
			{
				componentType = (Type)component;
			}

			Assembly componentAssembly = componentType.Assembly;

			// An Assembly argument overrides the assembly taken from its type; componentType then
			// stays the runtime assembly type, whose attributes do not carry an ID.
			if (component is Assembly)
			{
				componentAssembly = (Assembly)component;
			}

			// Try to find out if we are dealing with a special access component

			string componentName = componentAssembly.ManifestModule.Name;

			// An approved file name grants access without touching the ID tracking, so such
			// components never claim an ID.
			if(ValidateSpecialAccessComponentName(componentName))
			{
				// This component name is always allowed (by filename)
				retValue = ComponentLicenseStatus.SpecialAccess;
			}
			else if (ValidateSpecialAccessComponentID(componentAssembly) ||
						ValidateSpecialAccessComponentID(componentType))
			{
				// If ACME/OCM, it has been validated via its unique identifier
				retValue = ComponentLicenseStatus.SpecialAccess;
			}

			return retValue;
		}

		/// <summary>
		/// Performs a more extensive check of modules that are not (or cannot be) using direct
		/// references to this assembly; returns true if special OCM access is enabled.
		/// </summary>
		/// <returns></returns>
		public static bool IsOCMAccessEnabled()
		{
			bool retValue = false;

			// Does the main executable's name match an approved OCM executable name?

			Process process = Process.GetCurrentProcess();
			// Only the file name of the main module is used, so the same name in any folder
			// passes.
			string processPath = process.MainModule.ModuleName;

			if(ValidateSpecialAccessComponentName(processPath))
			{
				retValue = true;
			}

			// Check the OCM access status as indicated by the entry assembly

			if(!retValue)
			{
				// GetEntryAssembly can be null in hosts not started from a managed executable;
				// GetOCMSpecialAccessID then returns null and this check fails.
				Assembly assembly = Assembly.GetEntryAssembly();

				retValue = ValidateSpecialAccessComponentID(assembly);

				// For instances where the entry assembly is not included in VS (and no LormeNixAccessComponentIDAttribute
				// is used) see if the service manager is being used with the signature to query the initiating assembly

				if(!retValue)
				{
					PropertyInfo property = GetInitiatingAssemblyProperty();

					if(property != null)
					{
						// InitiatingAssembly is read as a static property; a null value leaves
						// access refused.
						Assembly initiatingAssembly = (Assembly)property.GetValue(null, null);

						if(initiatingAssembly != null)
							retValue = ValidateSpecialAccessComponentID(initiatingAssembly);
					}
				}
			}

			return retValue;
		}

		/// <summary>
		/// Gets the service manager signature method for querying the initiating assembly.
		/// </summary>
		/// <returns></returns>
		private static PropertyInfo GetInitiatingAssemblyProperty()
		{
			PropertyInfo retValue = null;

			try
			{
				// The type is resolved by assembly-qualified name at run time so that no reference
				// to ServiceManager is required; any failure returns null.
				Type type = Type.GetType("Daldaren.ServicesFactory,ServiceManager");

				if(type != null)
					retValue = type.GetProperty("InitiatingAssembly");
			}
			catch
			{
			}

			return retValue;
		}

		/// <summary>
		/// Checks and throws an exception if the calling assembly doesn't have OCM special access enabled.
		/// </summary>
		public static void ValidateApplicationLicenseOCM()
		{
			bool validLicense = IsOCMAccessEnabled();

			if(!validLicense)
			{
				Process process = Process.GetCurrentProcess();
				string processPath = process.MainModule.ModuleName;
				string message = String.Format("\"{0}\" is not licensed for OCM.", processPath);
				// A plain Exception is thrown, so callers cannot catch this refusal by a specific
				// type.
				throw new Exception(message);
			}
		}
	}
}
