/*
 * Keeps a process-wide table that maps an old type name and assembly name to a new type name and
 * assembly name. Each AllSubstitutions constructor adds itself to a shared Hashtable under the old
 * type name joined directly to the old assembly name. Because of this, the static constructor
 * builds the whole table just by creating entries, and TypeAndNamespace exposes that same table.
 * SafeTypes is a separate list of type names kept as plain strings.
 */
using System.Collections;

using Daldaren.Security;

namespace Daldaren.Serialization
{
	public class TypeAssemblyAllSubstitutions
	{
		/// <summary>
		/// The field initializer runs before the static constructor body, so the table exists by
		/// the time the entries below add themselves to it.
		/// </summary>
		static private Hashtable names = new Hashtable();
		static TypeAssemblyAllSubstitutions()
		{
			// In this group only the assembly changes: the new type name is the empty string and
			// the new assembly is ServiceManager.
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayEndDetailProperties",						"PropertiesFloorContainer",	"",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayFlushEndDetailProperties",					"PropertiesFloorContainer",	"",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayInteriorBottomChordEndDetailProperties",	"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayKeyDetailProperties",						"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayLoadSupportDetailProperties",				"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayStrongbackDetailProperties",				"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayTopChordEndDetailProperties",				"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayTopChordIntermediateDetailProperties",		"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayTopChordStepDetailProperties",				"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.KeyDetailProperties",								"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.LegacyTopChordStepDetailProperties",				"PropertiesFloorContainer", "",													"ServiceManager");

			new AllSubstitutions("Daldaren.Shared.DisplayProperties.LoadSupportDetailProperties",						"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.StrongbackDetailProperties",						"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.TopChordEndDetailProperties",						"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.TopChordIntermediateDetailProperties",				"PropertiesFloorContainer", "",													"ServiceManager");
			// Unlike its neighbours, this entry also renames the type, to the legacy step detail
			// class.
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.TopChordStepDetailProperties",						"PropertiesFloorContainer", "Daldaren.Shared.DisplayProperties.LegacyTopChordStepDetailProperties",		"ServiceManager");
			
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.BottomChordIntermediateDetailProperties",		"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.ChaseDetailProperties",						"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayBlockingFlushEndDetailProperties",		"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayBottomChordEndDetailProperties",		"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayBottomChordIntermediateDetailProperties","PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayCanitileverEndDetailProperties",		"PropertiesFloorContainer", "",													"ServiceManager");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayChaseDetailProperties",					"PropertiesFloorContainer", "",													"ServiceManager");

			// Roof object properties have been broken out from floor component properties.
			//
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.TopChordEndDetailProperties",						"PropertiesTruss",	"Daldaren.Shared.DisplayProperties.RoofTopChordEndDetailProperties",				"");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayTopChordEndDetailProperties",				"PropertiesTruss",	"Daldaren.Shared.DisplayProperties.DisplayRoofTopChordEndDetailProperties",		"");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayBottomChordEndDetailProperties",			"PropertiesTruss",	"Daldaren.Shared.DisplayProperties.DisplayRoofBottomChordEndDetailProperties",		"");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.DisplayFlushEndDetailProperties",					"PropertiesTruss",	"Daldaren.Shared.DisplayProperties.DisplayRoofFlushEndDetailProperties",			"");
			
			// Floor-TrussDesign
			//
			new AllSubstitutions("Daldaren.Entity.FloorTrussChordLoadSupport",			"EntityFloorContainer","Daldaren.Entity.DetailTrussChordLoadSupport",				"MemberProblem");
			new AllSubstitutions("Daldaren.Entity.FloorTrussTopChordLoadSupport",		"EntityFloorContainer","Daldaren.Entity.DetailTrussTopChordLoadSupport",			"MemberProblem");
			new AllSubstitutions("Daldaren.Entity.FloorTrussBottomChordLoadSupport",	"EntityFloorContainer","Daldaren.Entity.DetailTrussBottomChordLoadSupport",		"MemberProblem");
			new AllSubstitutions("Daldaren.Shared.DisplayProperties.BeamLocation",		"PropertiesBeam",		"Daldaren.ServiceInterfaces.BeamLocation",				"ServiceInterfaces");
			
			// Checked once, when the static constructor runs, so this entry exists only if
			// IsViewerApplication is true at that moment.
			if (SecurityChecker.IsViewerApplication)
				new AllSubstitutions("LormeNix.SingleMemberDesign.NorthAmerica.CsaDesignParams", "LormeNix.SingleMemberDesignEngine.NorthAmerica", "Lormenix.Design.CsaDesignParamsProxy", "DesignInterface");

			new AllSubstitutions("LormeNix.ConnectionDesign.DisplayProperties.ConnectionDesignOptionsStorage", "LormeNix.ConnectionDesign.DisplayProperties", "LormeNix.ConnectionDesign.Objects.ConnectionDesignOptions", "LormeNix.ConnectionDesign.Objects");
			// Refactor of the Connection Design library moved the DataMaterialType from LormeNix.ConnectionDesign.Objects to LormeNix.ConnectionDesign.Interfaces.
			new AllSubstitutions("LormeNix.ConnectionDesign.Objects.DataMaterialType", "LormeNix.ConnectionDesign.Objects", "LormeNix.ConnectionDesign.Interfaces.DataMaterialType", "LormeNix.ConnectionDesign.Interfaces");
		}
		/// <summary>
		/// Returns the live table rather than a copy, so entries registered later by new
		/// AllSubstitutions objects are visible to every reader.
		/// </summary>
		static public Hashtable TypeAndNamespace{get{return names;}}
	}

	/// <summary>
	/// One rename entry; creating it registers it, so the creator does not need to keep the
	/// instance.
	/// </summary>
	public class AllSubstitutions
	{
		private string _oldTypeName;
		private string _oldAssemblyName;
		private string _newTypeName;
		private string _newAssemblyName;

		public string OldTypeName
		{
			get
			{
				return _oldTypeName;
			}
			set
			{
				_oldTypeName = value;
			}
		}
		public string OldAssemblyName
		{
			get
			{
				return _oldAssemblyName;
			}
			set
			{
				_oldAssemblyName = value;
			}
		}
		public string NewTypeName
		{
			get
			{
				return _newTypeName;
			}
			set
			{
				_newTypeName = value;
			}
		}
		public string NewAssemblyName
		{
			get
			{
				return _newAssemblyName;
			}
			set
			{
				_newAssemblyName = value;
			}
		}

		/// <summary>
		/// Registration happens before the fields are assigned, but the table holds this same
		/// object, so readers still see the values. A key already present makes Hashtable.Add throw
		/// ArgumentException and the entry is not registered. Inside the static constructor, that
		/// surfaces as a TypeInitializationException on first use of the class.
		/// </summary>
		public AllSubstitutions(string oldTypeName,string oldAssemblyName,string newTypeName,string newAssemblyName)
		{
			TypeAssemblyAllSubstitutions.TypeAndNamespace.Add (oldTypeName + oldAssemblyName, this);
			_oldTypeName = oldTypeName;
			_oldAssemblyName = oldAssemblyName;
			_newTypeName = newTypeName;
			_newAssemblyName = newAssemblyName;
		}
	}

	public class SafeTypes
	{
		/// <summary>
		/// Type names kept as text, most with an array suffix; the array is public and static, so
		/// any code can change its contents.
		/// </summary>
		static public string[] SafeThoughNotImmutableTypes = 
		{
			"ReactionSolution[]","HoleSolution[]","WebStiffenerSolution[]","CSDetailSolution[]"
			,"VLCCSolution[]","y.Point3D[]","IMaterialData[]","IConnectorData[]"
			,"IOpeningData[]","IPanelData[]","IBearing[]","AnalysisReactionCollection","IPressureCase[]","LoadMarkerLoadType[]"
			,"ConnectionObject[]","IMessage[]","IMemberConnectionBase[]","MemberProblemType[]",
			"IWoodWallMember[]"

		};

	}
}
