using System.Collections.Concurrent;

namespace Daldaren.Materials;

/// <summary>
/// provides a helper class to determine the weight of a product for reporting purposes
/// </summary>
public class ProductWeightHelper
{
    /// <summary>
    /// Guards creation of the shared instance in Instance.
    /// </summary>
    private static object lockObject = new object();

    /// <summary>
    /// volatile makes a fully built instance visible to other threads before they skip the lock in
    /// the double check.
    /// </summary>
    private static volatile ProductWeightHelper _instance;
    private ProductWeightHelper()
    {
        
    }

    /// <summary>
    /// performs a calculation of the weight of a material, which can take into account the amount of plies and can be be overridden (such as wood volume based calculations)
    /// </summary>
    /// <param name="material">material to determine the weight from</param>
    /// <param name="length">length of the product, not including any material overrides (generally used for sheet materials or loose materials)</param>
    /// <param name="plyAmount">how many plies of the product will be in the calculation</param>
    /// <returns>the calculated weight of the product</returns>
    public float CalculateWeight(IMaterial material, float length = 1f, float plyAmount = 1f)
    {
        return CalculateWeight(material, material.InventoryMaterial, material.ActualWidth, material.ActualDepth, length, plyAmount);
    }

    /// <summary>
    /// performs a calculation of the weight of a material, but allows the consumer to override the actual width and depth of the material (for example, using inventory or special list overrides)
    /// </summary>
    /// <param name="material">material we're calculating the weight for</param>
    /// <param name="inventoryMaterial">represents the inventory version of the material being calculated</param>
    /// <param name="singlePlyWidth">the width of a single ply of material</param>
    /// <param name="depth">the depth of the overall material/product</param>
    /// <param name="length">the length of the material</param>
    /// <param name="plyAmount">amount of plies of material</param>
    /// <returns></returns>
    public float CalculateWeight(IMaterial material, IInventoryMaterial inventoryMaterial, float singlePlyWidth, float depth, float length = 1f, float plyAmount = 1f)
    {
        float weight = 0f;

        // Area for sheet materials, e.g. length 8 by width 4 gives 32.
        float lxw = length * singlePlyWidth; //for 'flat materials'
        // Volume for solid and loose materials, e.g. 8 by 1.5 by 3.5 gives 42 per ply.
        float vol = length * singlePlyWidth * depth; //for 'loose/solid materials' like gypsum or DFPU

        // handles DFPU where cm3 per foot of length, lengths will be measured in feet not LF
        if (material is IMaterialDensity materialDensity)
        {
            // A density-based material takes priority over a stored product weight; weight is
            // volume times density scaled by plies.
            weight = Daldaren.Shared.Units.CalculateWeight(vol, materialDensity.Density) * plyAmount;
        }

        else if (material is IMaterialWeight materialWeight)
        {
            // ProductWeight is read per unit and scaled below according to the inventory material
            // type.
            weight = materialWeight.ProductWeight;

            switch (inventoryMaterial.MaterialType)
            {
                // Weight per unit length: e.g. 2.5 per foot over 10 feet with 2 plies gives 50.
                case MaterialType.JoistEWP:
                case MaterialType.SteelBracing:
                case MaterialType.SteelMaterial:
                    weight *= length * plyAmount;
                    break;
                    
                // For lumber the stored product weight is used as a density against the volume.
                case MaterialType.DimensionLumber:
                case MaterialType.RectangularEWP:
                    weight = Daldaren.Shared.Units.CalculateWeight(vol, weight) * plyAmount;
                    break;
                                                       
                // Sheet weight is per unit area and ignores plyAmount.
                case MaterialType.SheetMaterial: 
                    weight *= lxw;
                    // Other material types keep the unscaled product weight.
                    break;
            }
        }
        else if (inventoryMaterial is IInventoryUserDefinedMaterial userDefinedMaterial)
        {
            // User-defined materials are always scaled by area, even where the stored weight may
            // be per length.
            weight = userDefinedMaterial.ProductWeight * lxw;// note some UD things like blocking might actually be weight per foot
        }
        else if (material is IAngleAndStrap)
        {
            // Angles and straps count no weight; unmatched materials also fall through with 0.
            weight = 0f;
        }

        //things we add in like nailers are just loose materials, these are not calculated as item 'weights'...they are add on weights

        return weight;
    }


    /// <summary>
    /// performs a calculation of the weight of a material based on a MaterialSelection object (which can be retrieved from the LormeNix.Materials.MainWindow.SelectionManager.ActiveSelection)
    /// </summary>
    /// <param name="materialSelection">material selection we want the weight of</param>
    /// <param name="length">the length of the material being weighted (not from the inventory settings), not needed for solid materials</param>
    /// <returns>a floating point 'force' value in the archetype's logical units</returns>
    public float CalculateWeight(MaterialSelectionBase materialSelection, float length = 1f)
    {
        int numberOfPlies = materialSelection.SelectedMaterialPly;
        IMaterial material = materialSelection.SelectedInstanceMaterial;
        return CalculateWeight(material, material.InventoryMaterial, material.ActualWidth, material.ActualDepth,
            length,
            numberOfPlies);
    }

    /// <summary>
    /// performs a calculation of the weight of a material, but allows the consumer to override the actual width and depth of the material (for example, using inventory or special list overrides)
    /// </summary>
    /// <param name="materialSelection">the materialSelection we're calculating</param>
    /// <param name="singlePlyWidth">the width of a single ply of material</param>
    /// <param name="depth">the depth of the overall material/product</param>
    /// <param name="length">the length of the material</param>
    /// <returns>a floating point 'force' value in the archetype's logical units</returns>
    public float CalculateWeight(MaterialSelectionBase materialSelection, float singlePlyWidth, float depth, float length = 1f)
    {
        int numberOfPlies = materialSelection.SelectedMaterialPly;
        IMaterial material = materialSelection.SelectedInstanceMaterial;
        IInventoryMaterial matSelectionInventoryMaterial = materialSelection.SelectedInventoryMaterial;
        return CalculateWeight(material, matSelectionInventoryMaterial, singlePlyWidth, depth, length, numberOfPlies);
    }

    /// <summary>
    /// performs a calculation of the carbon weight of a material, which can take into account the amount of plies and can be be overridden (such as wood volume based calculations)
    /// </summary>
    /// <param name="material">material to determine the weight from</param>
    /// <param name="length">length of the product, not including any material overrides (generally used for sheet materials or loose materials)</param>
    /// <param name="plyAmount">how many plies of the product will be in the calculation</param>
    /// <returns>the calculated weight of the product</returns>
    public float CalculateCarbonMass(IMaterial material, float length = 1f, float plyAmount = 1f)
    {
        return CalculateCarbonMass(material, material.InventoryMaterial, material.ActualWidth, material.ActualDepth, length, plyAmount);
    }

    /// <summary>
    /// performs a calculation of the carbon weight of a material, but allows the consumer to override the actual width and depth of the material (for example, using inventory or special list overrides)
    /// </summary>
    /// <param name="material">material we're calculating the weight for</param>
    /// <param name="inventoryMaterial">represents the inventory version of the material being calculated</param>
    /// <param name="singlePlyWidth">the width of a single ply of material</param>
    /// <param name="depth">the depth of the overall material/product</param>
    /// <param name="length">the length of the material</param>
    /// <param name="plyAmount">amount of plies of material</param>
    /// <returns></returns>
    public float CalculateCarbonMass(IMaterial material, IInventoryMaterial inventoryMaterial, float singlePlyWidth, float depth, float length = 1f, float plyAmount = 1f)
    {
        float weight = 0f;

        // Only dimension lumber has carbon mass; every other type returns 0. The type is read from
        // the material's own inventory, not the inventoryMaterial argument.
        if (material.InventoryMaterial.MaterialType == MaterialType.DimensionLumber)
        {
            weight = CalculateWeight(material, inventoryMaterial, singlePlyWidth, depth, length, plyAmount);
        }

        // Weight is converted to mass and 0.42 of it is counted as carbon; e.g. a mass of 100
        // gives 42.
        return Daldaren.Shared.Units.ConvertForceToMass(weight) * 0.42f;
    }


    /// <summary>
    /// performs a calculation of the carbon weight of a material based on a MaterialSelection object (which can be retrieved from the LormeNix.Materials.MainWindow.SelectionManager.ActiveSelection)
    /// </summary>
    /// <param name="materialSelection">material selection we want the weight of</param>
    /// <param name="length">the length of the material being weighted (not from the inventory settings), not needed for solid materials</param>
    /// <returns>a floating point 'force' value in the archetype's logical units</returns>
    public float CalculateCarbonMass(MaterialSelectionBase materialSelection, float length = 1f)
    {
        int numberOfPlies = materialSelection.SelectedMaterialPly;
        IMaterial material = materialSelection.SelectedInstanceMaterial;
        return CalculateCarbonMass(material, material.InventoryMaterial, material.ActualWidth, material.ActualDepth,
            length,
            numberOfPlies);
    }

    /// <summary>
    /// performs a calculation of the carbon weight of a material, but allows the consumer to override the actual width and depth of the material (for example, using inventory or special list overrides)
    /// </summary>
    /// <param name="materialSelection">the materialSelection we're calculating</param>
    /// <param name="singlePlyWidth">the width of a single ply of material</param>
    /// <param name="depth">the depth of the overall material/product</param>
    /// <param name="length">the length of the material</param>
    /// <returns>a floating point 'force' value in the archetype's logical units</returns>
    public float CalculateCarbonMass(MaterialSelectionBase materialSelection, float singlePlyWidth, float depth, float length = 1f)
    {
        int numberOfPlies = materialSelection.SelectedMaterialPly;
        IMaterial material = materialSelection.SelectedInstanceMaterial;
        IInventoryMaterial matSelectionInventoryMaterial = materialSelection.SelectedInventoryMaterial;
        return CalculateCarbonMass(material, matSelectionInventoryMaterial, singlePlyWidth, depth, length, numberOfPlies);
    }
    public static ProductWeightHelper Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once built, the inner one
            // stops two threads both creating an instance.
            if (_instance == null)
            {
                lock (lockObject)
                {
                    if (_instance == null) 
                        _instance = new ProductWeightHelper();
                }
            }

            return _instance;
        } 
    }
}
