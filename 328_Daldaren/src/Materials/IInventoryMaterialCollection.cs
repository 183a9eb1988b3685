using System;
using System.Collections;

namespace Daldaren.Materials
{
	/// <summary>
	/// Inventory collection interface
	/// </summary>
	public interface IInventoryMaterialCollection : ICollection 
	{
		/// <summary>
		/// Returns the count of the collection
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Indexer - look up by material guid
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		IInventoryMaterial this[Guid index] {get;}

		/// <summary>
		/// Indexer - look up by index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		IInventoryMaterial this[int index] {get;}

		/// <summary>
		/// Does the collection contain an inventory material instance
		/// </summary>
		bool Contains(IInventoryMaterial iim);
		/// <summary>
		/// Does the collection contain a material with guid and rotation
		/// </summary>
		bool Contains(IMaterial im, bool rotated);
		/// <summary>
		/// Add (inventory) material instance to collection.  DOES NOT CHECK FOR ALREADY EXISTS 
		/// </summary>
		/// <param name="iim"></param>
		void Add(IInventoryMaterial iim);
		/// <summary>
		/// Add a range of materials to the collection
		/// </summary>
		/// <param name="materialsToAdd"></param>
		void Add(IInventoryMaterialCollection materialsToAdd);
		/// <summary>
		/// Remove material from collection
		/// </summary>
		/// <param name="iim"></param>
		void Remove(IInventoryMaterial iim);
		/// <summary>
		/// Find by inventory material instance
		/// </summary>
		/// <param name="iim"></param>
		/// <returns></returns>
		IInventoryMaterial Find(IInventoryMaterial iim);
		/// <summary>
		/// Find by material guid
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		IInventoryMaterial Find(Guid id);

		/// <summary>
		///  Create a new IInventoryDimensionLumber, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryDimensionLumber AddNewDimensionLumber();
		/// <summary>
		///  Create a new IInventoryRectangularEWP, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryRectangularEWP AddNewRectangularEWP();
		/// <summary>
		/// Create a new IInventoryJoistEWP, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryJoistEWP AddNewJoistEWP();
		/// <summary>
		///  Create a new IInventoryMiscellaneousMaterial, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryMiscellaneousMaterial AddNewMiscellaneousMaterial();
		/// <summary>
		/// Create a new IInventoryHybridLumber, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryHybridLumber AddNewHybridLumber();
		/// <summary>
		/// Create a new IInventoryMetalConnector, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryMetalConnector AddNewMetalConnector();
		/// <summary>
		/// Create a new IInventoryHanger, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryHanger AddNewHanger();
		/// <summary>
		/// Create a new IInventoryMetalWeb, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryMetalWeb AddNewMetalWeb();
		/// <summary>
		/// Create a new IInventoryMetalPlate, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryMetalPlate AddNewMetalPlate();
		/// <summary>
		/// Create a new IInventoryShearPanel, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryShearPanel AddNewShearPanel();
		/// <summary>
		/// Create a new IInventoryJoistBox, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryJoistBox AddNewJoistBox();
		/// <summary>
		/// Create a new IInventoryJoistBox(EndCap), not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryJoistBox AddNewEndCap();
		/// <summary>
		/// Create a new IInventorySheetMaterial, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventorySheetMaterial AddNewSheetMaterial();
		/// <summary>
		/// Create a new IInventorySteelBracing, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventorySteelBracing AddNewSteelBracing();
		/// <summary>
		/// Create a new IInventoryGypsumSheetMaterial, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryGypsumSheetMaterial AddNewGypsumSheetMaterial(); 
		/// <summary>
		/// Create a new IInventoryOddSizeMaterial, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryOddSizeMaterial AddNewOddSizeMaterial();
		/// <summary>
		/// Create a new IInventoryUserDefinedFlatMaterial, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryUserDefinedFlatMaterial AddNewUserDefinedFlatMaterial();
		/// <summary>
		/// Create a new IInventoryUserDefinedFastenerMaterial, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryUserDefinedFastenerMaterial AddNewUserDefinedFastenerMaterial();
		/// <summary>
		/// Create a new IInventoryUserDefinedIShapeMaterial, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryUserDefinedIShapeMaterial AddNewUserDefinedIShapeMaterial();
		/// <summary>
		/// Create a new IInventoryUserDefinedCShapeMaterial, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryUserDefinedCShapeMaterial AddNewUserDefinedCShapeMaterial();
		/// <summary>
		/// Create a new IInventoryUserDefinedRectangleMaterial, not yet added to collection.
		/// </summary>
		/// <returns></returns>
		IInventoryUserDefinedRectangleMaterial AddNewUserDefinedRectangleMaterial();
		/// <summary>
		/// Return a sub-collection of dimension lumber materials
		/// </summary>
		IInventoryMaterialCollection DimensionLumberMaterials {get;}
		/// <summary>
		/// Return a sub-collection of generic ewp materials
		/// </summary>
		IInventoryMaterialCollection EWPMaterials {get;}
		/// <summary>
		/// Return a sub-collection of rectangular ewp materials
		/// </summary>
		IInventoryMaterialCollection RectangularEWPMaterials {get;}
		/// <summary>
		/// Return a sub-collection of joists
		/// </summary>
		IInventoryMaterialCollection JoistEWPMaterials {get;}
		/// <summary>
		/// Return a sub-collection of hybrid lumber
		/// </summary>
		IInventoryMaterialCollection HybridLumberMaterial {get;}
		/// <summary>
		///  Return a sub-collection of metal connectors
		/// </summary>
		IInventoryMaterialCollection MetalConnectorMaterials {get;}
		/// <summary>
		/// Return a sub-collection of nail plates
		/// </summary>
		IInventoryMaterialCollection MetalPlateMaterials {get;}
		/// <summary>
		/// Return a sub-collection of metal webs
		/// </summary>
		IInventoryMaterialCollection MetalWebMaterials {get;}
		/// <summary>
		/// Return a sub-collection of miscellaneous materials
		/// </summary>
		IInventoryMaterialCollection MiscellaneousMaterials {get;}
		/// <summary>
		/// Return a sub-collection of odd-size materials
		/// </summary>
		IInventoryMaterialCollection OddSizeMaterials {get;}
		/// <summary>
		/// Return a sub-collection of shear panels
		/// </summary>
		IInventoryMaterialCollection ShearPanelMaterials {get;}
		/// <summary>
		/// Return a sub-collection of joist boxes
		/// </summary>
		IInventoryMaterialCollection JoistBoxMaterials {get;}
		/// <summary>
		/// Return a sub-collection of joist end caps
		/// </summary>
		IInventoryMaterialCollection EndCapMaterials {get;}
		/// <summary>
		/// Return a sub-collection of sheet materials
		/// </summary>
		IInventoryMaterialCollection SheetMaterials {get; }
		/// <summary>
		/// Return a sub-collection of steel bracing
		/// </summary>
		IInventoryMaterialCollection SteelBracingMaterials {get; }
		/// <summary>
		/// Return a sub-collection of user defined flat materials
		/// </summary>
		IInventoryMaterialCollection UserDefinedFlatMaterial {get;}
		/// <summary>
		/// Return a sub-collection of user defined fastener materials
		/// </summary>
		IInventoryMaterialCollection UserDefinedFastenerMaterial {get;}
		/// <summary>
		/// Return a sub-collection of user defined i-shape materials
		/// </summary>
		IInventoryMaterialCollection UserDefinedIShapeMaterial {get;}
		/// <summary>
		/// Return a sub-collection of user defined c-shape materials
		/// </summary>
		IInventoryMaterialCollection UserDefinedCShapeMaterial{get;}
		/// <summary>
		/// Return a sub-collection of user defined rectangle materials
		/// </summary>
		IInventoryMaterialCollection UserDefinedRectangleMaterial{get;}
		/// <summary>
		/// Return a sub-collection of user defined trapezoid materials
		/// </summary>		
		IInventoryMaterialCollection UserDefinedTrapezoidMaterial{get;}
	}
}
