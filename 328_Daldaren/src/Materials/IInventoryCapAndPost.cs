using System;

namespace Daldaren.Materials
{
    /// <summary>
    /// Inventory material for a cap-and-post assembly; each part (top, base, shaft, collar, tube)
    /// has its own shape, dimensions and colour, and all of them can be set.
    /// </summary>
    public interface IInventoryCapAndPost : IInventoryMaterial
    {
        /// <summary>
        /// Gets and sets the collar height.
        /// </summary>
        float CollarHeight { get; set; }

        /// <summary>
        /// Gets and sets the top color.
        /// </summary>
        string TopColor { get; set; }

        /// <summary>
        /// Gets and sets the top height.
        /// </summary>
        float TopHeight { get; set; }

        /// <summary>
        /// Gets and sets the Top shape.
        /// </summary>
        CapAndPostShape TopShape { get; set; }

        /// <summary>
        /// Gets and sets the Base dim 1.
        /// </summary>
        float BaseDim1 { get; set; }

        /// <summary>
        /// Gets and sets the base dim 2.
        /// </summary>
        float BaseDim2 { get; set; }

        /// <summary>
        /// Gets and sets the base color.
        /// </summary>
        string BaseColor { get; set; }

        /// <summary>
        /// Gets and sets the base height.
        /// </summary>
        float BaseHeight { get; set; }

        /// <summary>
        /// Gets and sets the base shape.
        /// </summary>
        CapAndPostShape BaseShape { get; set; }

        /// <summary>
        /// Gets and sets the shaft color.
        /// </summary>
        string ShaftColor { get; set; }

        /// <summary>
        /// Gets and sets the shaft shape.
        /// </summary>
        CapAndPostShape ShaftShape { get; set; }

        /// <summary>
        /// Gets and sets the shaft dimension.
        /// </summary>
        float ShaftDim1 { get; set; }

        /// <summary>
        /// Gets and sets the Collar dimension.
        /// </summary>
        float CollarDim1 { get; set; }

        /// <summary>
        /// Gets and sets the collar color.
        /// </summary>
        string CollarColor { get; set; }

        /// <summary>
        /// Gets and sets the collar shape.
        /// </summary>
        CapAndPostShape CollarShape { get; set; }

        /// <summary>
        /// Gets and sets the top dimension 1.
        /// </summary>
        float TopDim1 { get; set; }

        /// <summary>
        /// Gets and sets the top dimension 2.
        /// </summary>
        float TopDim2 { get; set; }

        /// <summary>
        /// Gets and sets the top dimension 3.
        /// </summary>
        float TopDim3 { get; set; }

        /// <summary>
        /// Gets and sets the tube dimension 1.
        /// </summary>
        float TubeDim1 { get; set; }

        /// <summary>
        /// Gets and sets the tube dimension 2.
        /// </summary>
        float TubeDim2 { get; set; }

        /// <summary>
        /// Gets and sets the tube dimension 3.
        /// </summary>
        float TubeDim3 { get; set; }

        /// <summary>
        /// Gets and sets the tube color.
        /// </summary>
        String TubeColor { get; set; }

        /// <summary>
        /// Gets and sets the tube height.
        /// </summary>
        float TubeHeight { get; set; }

        /// <summary>
        /// Gets and sets the tube shape
        /// </summary>
        CapAndPostShape TubeShape { get; set; }

        /// <summary>
        /// Gets and sets the assembly max height.
        /// </summary>
        float AssemblyMaxHeight { get; set; }

        /// <summary>
        /// Gets and sets the assemble min height.
        /// </summary>
        float AssemblyMinHeight { get; set; }

        /// <summary>
        /// Gets and sets the LSD column factored resistance.
        /// </summary>
        float LSDColumnFactoredResistance { get; set; }

        /// <summary>
        /// Gets and sets the column type.
        /// </summary>
        int ColumnType { get; set; }

        /// <summary>
        /// gets and sets the weight.
        /// </summary>
        float Weight { get; set; }

        /// <summary>
        /// gets and sets the series.
        /// </summary>
        string Series { get; set; }

        
        /// <summary>
        /// Allows us to create a cap that is the same
        /// as the top here.  Used for scissor trusses.
        /// </summary>
        bool HasDefaultCap { get;}

        /// <summary>
        /// Gets and sets the manufacturer ID.
        /// </summary>
        Guid ManufacturerId { get; set;}
    }
}
