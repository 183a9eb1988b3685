namespace Daldaren.Materials
{
    /// <summary>
    /// Represents a material with a flange width, a web width, and additional material information pertinent to rule
    /// definition.
    /// </summary>
    public interface IShapeMaterial : IMaterial
	{
		/// <summary>
		/// Represents the depth of a flange
		/// </summary>
		float FlangeDepth{get;}
		/// <summary>
		/// Represents the width of the thickness of the web
		/// </summary>
		float WebThickness{get;}
        /// <summary>
        /// True if additional material accessories, of a type dictated by the material description,
        /// should be auto-created.
        /// </summary>
        bool ShouldCreateDesignAccessories{get;}
        /// <summary>
        /// Most accessory selections take an IFacilityAccessor on every call, so the chosen
        /// material can differ per facility and should not be cached across facilities.
        /// SpecifiedLengthCantileverReinforcementMaterial and CantileverFillerMaterial are
        /// properties with no accessor, so their result does not depend on the facility passed
        /// elsewhere. These selections are relevant when ShouldCreateDesignAccessories is true.
        /// </summary>
        DesignMaterialSelection WebStiffenerMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor);
        DesignMaterialSelection BeveledWebStiffenerMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor);
        DesignMaterialSelection LongCDXCantileverReinforcementMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor);
        DesignMaterialSelection ShortCDXCantileverReinforcementMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor);
        DesignMaterialSelection SpecifiedLengthCantileverReinforcementMaterial{get;}
        DesignMaterialSelection JoistCantileverReinforcementMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor);
        DesignMaterialSelection CantileverFillerMaterial{get;}
        DesignMaterialSelection BackerBlockMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor);
        DesignMaterialSelection FillerBlockMaterial(LormeNix.Utilities.IFacilityAccessor facilityAccessor);
	}
}
