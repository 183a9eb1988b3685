namespace Daldaren.Materials
{
	/// <summary>
	/// Needs to have whatever information is relevant for loading.
	/// </summary>
	public interface ICShapeMaterial :
		IMaterial
	{
        /// <summary>
        /// Dimensions used for loading, as the interface summary states.
        /// </summary>
        float FlangeDepth { get; }
        float WebThickness { get; }

        /// <summary>
        /// the C Shapes along with Header Hangers need to generate member materials.
        /// </summary>
        bool ShouldCreateDesignAccessories { get; }

        /// <summary>
        /// When we create web stiffeners, which material should we user?
        /// </summary>
        DesignMaterialSelection WebStiffenerMaterial { get; }

        /// <summary>
        /// When we create web stiffeners, which material should we user?
        /// </summary>
        DesignMaterialSelection BeveledWebStiffenerMaterial { get; }

        /// <summary>
        /// When we create beam supports
        /// </summary>
        DesignMaterialSelection LongCDXCantileverReinforcementMaterial { get; }

        /// <summary>
        /// When we create beam supports
        /// </summary>
        DesignMaterialSelection ShortCDXCantileverReinforcementMaterial { get; }

        /// <summary>
        /// when we create beam supports at specified spacings.
        /// </summary>
        DesignMaterialSelection SpecifiedLengthCantileverReinforcementMaterial{  get; }

        /// <summary>
        /// When we create beam supports
        /// </summary>
        DesignMaterialSelection JoistCantileverReinforcementMaterial { get; }
        /// <summary>
        /// When we create cdx cantilever lsl supports
        /// </summary>
        DesignMaterialSelection CantileverFillerMaterial { get; }

        /// <summary>
        /// Materials used when backer and filler blocks are created.
        /// </summary>
        DesignMaterialSelection BackerBlockMaterial { get; }

        DesignMaterialSelection FillerBlockMaterial { get; }

	}
}
