using LormeNix.Production.Output.WUP.Enums;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.WUP.Utilities
{
	/// <summary>
	/// A list of toggles, selection and other interface features of WUP kept together and stored in 'WUP.xml' settings file.
	/// </summary>
	public class WUPScheme
	{
		/// <summary>
		/// Gets or sets the selected version from WUP panel version enums. It is possible to select more than one option
		/// as they are mutually non-exclusive. I.e. WUP == 1.7 && WUP == 1.9(FG) &&...Etc.
		/// </summary>
		/// <value>The WUP version.</value>
		[XmlElement(ElementName = "SelectedVersion")]
		public WUPVersion WUPVersion { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [ignore warning].
		/// </summary>
		/// <value><c>true</c> if [ignore warning]; otherwise, <c>false</c>.</value>
		public bool IgnoreWarning { get; set; }
		/// <summary>
		/// Gets or sets the file postfix.
		/// </summary>
		/// <value>The file postfix.</value>
		public string FilePostfix { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is include decimals.
		/// </summary>
		/// <value><c>true</c> if this instance is include decimals; otherwise, <c>false</c>.</value>
		public bool IsIncludeDecimals { get; set; }
		/// <summary>
		/// Gets or sets the trim type of the perimeter.
		/// </summary>
		/// <value>The type of the perimeter trim.</value>
		[XmlElement(ElementName = "SelectedPerimeterTrimming")]
		public WUPTrimType PerimeterTrimming { get; set; }
		/// <summary>
		/// Gets or sets the type of the opening trim.
		/// </summary>
		/// <value>The type of the opening trim.</value>
		[XmlElement(ElementName = "SelectedOpeningTrimming")]
		public WUPTrimType OpeningTrimming { get; set; }
		/// <summary>
		/// Gets or sets the selected orientation of the panels.
		/// </summary>
		/// <value>The orientation of the selected panel.</value>
		public String SelectedPanelOrientation { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether to [trim across top plate while cut/trim the walls.].
		/// </summary>
		/// <value>The <c>true</c> if [trims across top plate]; otherwise, <c>false</c>.</value>
		public bool TrimAcrossTop { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether to [trim across bottom plate while cut/trim the walls.].
		/// </summary>
		/// <value>The <c>true</c> if [trims across bottom plate]; otherwise, <c>false</c>.</value>
		public bool TrimAcrossBottom { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is rout beampockets.
		/// </summary>
		/// <value><c>true</c> if this instance is rout beampockets; otherwise, <c>false</c>.</value>
		public bool IsRoutBeampockets { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether this instance is flip.
		/// </summary>
		/// <value><c>true</c> if this instance is flip; otherwise, <c>false</c>.</value>
		public bool IsFlip { get; set; }
		/// <summary>
		/// Gets or sets the false panel list.
		/// </summary>
		/// <value>The false panel list.</value>
		[XmlIgnore]
		public List<FalsePanelData> FalsePanelList { get; set; } = new List<FalsePanelData>();
		/// <summary>
		/// Gets or sets a value indicating whether [single wall file] selected.
		/// </summary>
		/// <value><c>true</c> if [single wall file]; otherwise, <c>false</c>.</value>
		public bool SingleWallFile { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [multi wall file] selected.
		/// </summary>
		/// <value><c>true</c> if [multi wall file]; otherwise, <c>false</c>.</value>
		public bool MultiWallFile { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether this instance is cut bottom of doorways.
		/// </summary>
		/// <value><c>true</c> if this instance is cut bottom of doorways; otherwise, <c>false</c>.</value>
		public bool IsCutBottomOfDoorways { get; set; }
		/// <summary>
		/// Gets or sets the cost category.
		/// </summary>
		/// <value>The cost category.</value>
		[XmlElement(ElementName = "SelectedCostCategory")]
		public String CostCategory { get; set; }
		/// <summary>
		/// Gets or sets the perimeter over under rout.
		/// </summary>
		/// <value>The perimeter over under rout.</value>
		public float PerimeterOverUnderRout { get; set; }
		/// <summary>
		/// Gets or sets the perimeter over under cut.
		/// </summary>
		/// <value>The perimeter over under cut.</value>
		public float PerimeterOverUnderCut { get; set; }
		/// <summary>
		/// Gets or sets the beampocket over under rout.
		/// </summary>
		/// <value>The beampocket over under rout.</value>
		public float BeampocketOverUnderRout { get; set; }
		/// <summary>
		/// Gets or sets the opening over under rout.
		/// </summary>
		/// <value>The opening over under rout.</value>
		public float OpeningOverUnderRout { get; set; }
		/// <summary>
		/// Gets or sets the multi wall spacing.
		/// </summary>
		/// <value>The multi wall spacing.</value>
		public float MultiWallSpacing { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether this instance is create single panel folder.
		/// </summary>
		/// <value><c>true</c> if this instance is create single panel folder; otherwise, <c>false</c>.</value>
		public bool IsCreateSinglePanelFolder { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is append job name.
		/// </summary>
		/// <value><c>true</c> if this instance is append job name; otherwise, <c>false</c>.</value>
		public bool IsAppendJobName { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether this instance is create bundle sub folder.
		/// </summary>
		/// <value><c>true</c> if this instance is create bundle sub folder; otherwise, <c>false</c>.</value>
		public bool IsCreateBundleSubfolder { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether this instance is create multi wall pick list.
		/// </summary>
		/// <value><c>true</c> if this instance is create multi wall pick list; otherwise, <c>false</c>.</value>
		public bool IsCreateMultiwallPickList { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether this instance is append panel ids to file name.
		/// </summary>
		/// <value><c>true</c> if this instance is append panel ids to file name; otherwise, <c>false</c>.</value>
		[XmlElement(ElementName = "AppendWallIdsToFileName")]
		public bool IsAppendWallIdsToFileName { get; set; }
		/// <summary>
		/// Gets or sets the version of the wup interface.
		/// </summary>
		/// <value>The version of the wup interface.</value>
		public string InterfaceVersion { get; set; }

	
		/// <summary>
		/// Gets or sets the default fastener identifier.
		/// </summary>
		/// <value>The default fastener identifier.</value>
		public int DefaultFastenerID { get; set; }
	
		/// <summary>
		/// Gets or sets a value indicating whether to [disable top plate nailing].
		/// </summary>
		/// <value><c>true</c> if [disable top plate nailing]; otherwise, <c>false</c>.</value>
		public bool IsDisableTopPlateNailing { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [disable bottom plate nailing].
		/// </summary>
		/// <value><c>true</c> if [disable bottom plate nailing]; otherwise, <c>false</c>.</value>
		public bool IsDisableBottomPlateNailing { get; set; }
		/// <summary>
		/// Gets or sets the default index of the material.
		/// </summary>
		/// <value>The default index of the material.</value>
		public int? DefaultMaterialIndex { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [do not create modules].
		/// </summary>
		/// <value><c>true</c> if [do not create modules]; otherwise, <c>false</c>.</value>
		public bool DoNotCreateModules { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [do not create modules for multiply studs].
		/// </summary>
		/// <value><c>true</c> if [do not create modules for multiply studs]; otherwise, <c>false</c>.</value>
		public bool DoNotCreateModulesForMultiplyStuds { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [trim top plate for beam pocket].
		/// </summary>
		/// <value><c>true</c> if [trim top plate for beam pocket]; otherwise, <c>false</c>.</value>
		public bool TrimTopPlateForBeamPocket { get; set; }

		/// <summary>
		/// <see cref="IsRoutObstructions"/>
		/// </summary>
		public bool IsRoutObstructions { get; set; }

		/// <summary>
		/// <see cref="IsRoutLiftingPoints"/>
		/// </summary>
		public bool IsRoutLiftingPoints { get; set; }

		/// <summary>
		/// Gets or sets the product type.
		/// </summary>
		[XmlIgnore]
		public WUPProductType ProductType { get; set; }

		/// <summary>
		/// Gets or sets the floor perimiter panel trimming size <see cref="WUPTrimType"/>
		/// </summary>
		public WUPTrimType FloorPerimeterTrimming { get; set; }

		/// <summary>
		/// Gets or sets the floor opening and step trimming size <see cref="WUPTrimType"/>
		/// </summary>
		public WUPTrimType FloorOpeningAndStepTrimming { get; set; }

		/// <summary>
		/// <see cref = "WallPlateRelief" />
		/// </summary>
		public float WallPlateRelief { get; set; }
		/// <summary>
		/// <see cref="UseFramingOrigin" />
		/// </summary>
		public bool UseFramingOrigin { get; set; }

		/// <summary>
		/// <see cref="FileOutputOption" />
		/// </summary>
		public FileOutputOption FileOutputOption { get; set; }

		/// <summary>
		/// Databases stored FastenersInfo contains results from user's input through FastenerToolList and FastenerAssignments windows.
		/// Since Fastener.Id from FastenerList is uncertain to send back to WWS-WUP we had to write extend method for that 
		/// which compare the Fastener.Name from each Fastener we have with result from FastenerToolList/FastenerAssignments 
		/// In addition FastenerInfos vary and it is necessary to call this method in every place where we should sent FastenerId to WUP.
		/// In addition unknown fastener will be returned as default from database
		/// </summary>
		/// <param name="fastenerId">The fastener identifier.</param>
		/// <param name="sheathingMaterials">The sheathing materials.</param>
		/// <returns></returns>
		public int GetFastenerInfoID(string fastenerId, List<string> sheathingMaterials)
		{
			// The variable is reused by both lookups below, so each lookup must assign it before
			// it is tested.
			FastenerInfo fastenerInfo;
			// Sheathing materials are tried in the order the caller passes them. The first
			// material that any fastener info claims decides the result, so that order sets the
			// priority. An empty list skips straight to the name lookup. A null list throws,
			// because it is enumerated without a check.
			foreach (var sheathingMaterial in sheathingMaterials)
			{
				// Within one material, the first entry in JobFastenerInfos that lists it wins. If
				// two fastener infos claim the same material, reordering JobFastenerInfos changes
				// which ID is returned. Matching uses string equality, so it is case-sensitive and
				// exact. For example, with materials ["OSB", "Gypsum"], if info A lists "Gypsum"
				// and info B lists "OSB", B is returned. This holds even when A comes first in
				// JobFastenerInfos, because "OSB" is tried before "Gypsum".
				fastenerInfo = JobFastenerInfos.FirstOrDefault(info => info.SheathingMaterials.Any(infoSheathingMaterial => infoSheathingMaterial == sheathingMaterial));
				// A miss on this material is not final; the loop moves on to the next material
				// before falling back to the name.
				if (fastenerInfo != null)
				{
					// A material match takes precedence over the name match below. It is returned
					// even when its Name differs from fastenerId.
					return fastenerInfo.ID;
				}
			}

			// The name fallback runs only when none of the given materials is claimed by any
			// fastener info. The comparison is an exact, case-sensitive match of Name against
			// fastenerId. If several infos share the name, only the first is considered.
			fastenerInfo = JobFastenerInfos.FirstOrDefault(i => i.Name == fastenerId);
			// A fastener info found by name is used only if it is tied to no sheathing material.
			// An info that lists materials can be picked only through the material loop above. If
			// it matches by name here but lists materials, the default ID is returned instead.
			if (fastenerInfo != null && fastenerInfo.SheathingMaterials.Count == 0)
			{
				// This returns the ID held in JobFastenerInfos, not a value parsed from
				// fastenerId, so the caller's string is used only as a lookup key.
				return fastenerInfo.ID;
			}

			// Reached when no material matches and no material-free info carries the requested
			// name. This includes the case where JobFastenerInfos is empty. The value is whatever
			// DefaultFastenerID was set to, with no check that it exists in JobFastenerInfos.
			return DefaultFastenerID;
		}
		/// <summary>
		/// Gets or sets the stock lengths.
		/// </summary>
		/// <value>The stock lengths.</value>
		public List<MaterialLength> StockLengths { get; set; } = new List<MaterialLength>();
		/// <summary>
		/// Gets or sets the job fastener infos.
		/// </summary>
		/// <value>The job fastener infos.</value>
		public List<FastenerInfo> JobFastenerInfos { get; set; } = new List<FastenerInfo>();
		/// <summary>
		/// Gets or sets the job material infos.
		/// </summary>
		/// <value>The job material infos.</value>
		public List<MaterialInfo> JobMaterialInfos { get; set; } = new List<MaterialInfo>();
		/// <summary>
		/// Gets or sets the tool index.
		/// </summary>
		/// <value>The tool index.</value>
		public int ToolIndex { get; set; } = 121;
		/// <summary>
		/// Gets or sets the excluded member types.
		/// </summary>
		/// <value>The excluded member types.</value>
		[XmlIgnore]
		public List<OutputMemberType> FramingOriginExcludedMemberTypes { get; set; } = new List<OutputMemberType> { OutputMemberType.TopPlate, OutputMemberType.VeryTopPlate };
		/// <summary>
		/// Gets or sets the excluded member types as stored in the settings file.
		/// </summary>
		/// <value>The excluded member types.</value>
		[XmlArray("FramingOriginExcludedMemberTypes")]
		[XmlArrayItem("OutputMemberType")]
		public OutputMemberType[] FramingOriginExcludedMemberTypesStored
		{
			get { return FramingOriginExcludedMemberTypes?.ToArray(); }
			set { FramingOriginExcludedMemberTypes = value == null ? new List<OutputMemberType>() : new List<OutputMemberType>(value); }
		}
		/// <summary>
		/// Gets or sets the excluded member list.
		/// </summary>
		/// <value>The excluded member types.</value>
		[XmlArray("ExcludedMembersList")]
		[XmlArrayItem("string")]
		public List<OutputMemberType> ExcludedMemberList { get; set; } = new List<OutputMemberType>();
		/// <summary>
		/// Gets or sets the included member list.
		/// </summary>
		/// <value>The included member types.</value>
		[XmlArray("IncludedMembersList")]
		[XmlArrayItem("string")]
		public List<OutputMemberType> IncludedMemberList { get; set; } = new List<OutputMemberType>();
	}

	/// <summary>
	/// Helper class to manipulate members in view filters
	/// </summary>
	public static class WUPTypeSpecification
	{
		/// <summary>
		/// The top plate and very top plate
		/// </summary>
		public static readonly List<OutputMemberType> TopPlateAndVeryTopPlate = new List<OutputMemberType>() { OutputMemberType.TopPlate, OutputMemberType.VeryTopPlate, OutputMemberType.OutriggerPlate, OutputMemberType.UpperChord };
		/// <summary>
		/// The top plate
		/// </summary>
		public static readonly List<OutputMemberType> TopPlate = new List<OutputMemberType>() { OutputMemberType.TopPlate};
		/// <summary>
		/// The bottom plate and very bottom plate
		/// </summary>
		public static readonly List<OutputMemberType> BottomPlateAndVeryBottomPlate = new List<OutputMemberType>() { OutputMemberType.BottomPlate, OutputMemberType.VeryBottomPlate };
		/// <summary>
		/// The bottom plate
		/// </summary>
		public static readonly List<OutputMemberType> BottomPlate = new List<OutputMemberType>() { OutputMemberType.BottomPlate };

		/// <summary>
		/// The exclude plate
		/// </summary>
		public static readonly List<OutputMemberType> ExcludePlate = new List<OutputMemberType>() { OutputMemberType.OutriggerPlate, OutputMemberType.UpperChord };
		/// <summary>
		/// The sheathing
		/// </summary>
		public static readonly List<OutputMemberType> Sheathing = new List<OutputMemberType>() { OutputMemberType.Sheathing, OutputMemberType.Sheathing_Secondary, OutputMemberType.SecondSheathing, OutputMemberType.ThirdSheathing, OutputMemberType.Base_Sheathing, OutputMemberType.Base_Sheathing_Secondary };
		/// <summary>
		/// The full length studs
		/// </summary>
		public static readonly List<OutputMemberType> FullLengthStuds = new List<OutputMemberType>() { OutputMemberType.AbutWall, OutputMemberType.AbutWallForHeaderSizer, OutputMemberType.InlineStud, OutputMemberType.InlineStudHeaderSizer, OutputMemberType.CommonStud, OutputMemberType.CommonStudHeaderSizer, OutputMemberType.CommonStudTypeAHeaderSizer, OutputMemberType.CommonStudTypeBHeaderSizer, OutputMemberType.Base_CommonStud };
		/// <summary>
		/// The decking
		/// </summary>
		public static readonly List<OutputMemberType> Decking = new List<OutputMemberType>() { OutputMemberType.Decking };

		/// <summary>
		/// The strapping
		/// </summary>
		public static readonly List<OutputMemberType> Strapping = new List<OutputMemberType> { OutputMemberType.Strapping };

		/// <summary>
		/// The framing layer for assemblies
		/// </summary>
		public static readonly List<OutputAssemblyType> FramingLayer = new List<OutputAssemblyType> { OutputAssemblyType.FramingLayer };
		/// <summary>
		/// The other layers for assemblies
		/// </summary>
		public static readonly List<OutputAssemblyType> OtherLayer = new List<OutputAssemblyType>() { OutputAssemblyType.Profile, OutputAssemblyType.Plan, OutputAssemblyType.Skeleton, OutputAssemblyType.AdditionalRout, OutputAssemblyType.Exist, OutputAssemblyType.DesignLayerGird };
		/// <summary>
		/// The routable layer
		/// </summary>
		public static readonly List<OutputAssemblyType> RoutableLayer = new List<OutputAssemblyType> { OutputAssemblyType.Profile, OutputAssemblyType.AdditionalRout};
	}
}
