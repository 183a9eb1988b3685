namespace LormeNix.ModeledTruss
{
    /// <summary>
    /// Represents a simple attic that can be created programmatically
    /// using external tools (such as for Legacy Validation).
    /// </summary>
    /// <remarks>
    /// Extended attic information is available in <see cref="IAtticInfo"/>.
    /// </remarks>
    public interface ISimpleAtticInfo
    {
        /// <summary>
        /// Gets the point on the truss that the attic vertical
        /// will be measured from (heel or peak).
        /// </summary>
        AtticMeasureFrom MeasureFrom { get; }
        
        /// <summary>
        /// Gets the point on the truss that the attic vertical
        /// will be measured to (heel or peak).
        /// </summary>
        AtticMeasureTo MeasureTo { get; }
        
        /// <summary>
        /// Gets the distance of the attic floor (or the span of the studs)
        /// starting from the <see cref="MeasureFrom"/> point.
        /// </summary>
        float Width { get; }
        
        /// <summary>
        /// Gets the distance the of the location of the overhead
        /// attic vertical measured with <see cref="MeasureFrom"/>.
        /// </summary>
        /// <remarks>
        /// This is also the location of the start of the <see cref="Width"/>.
        /// </remarks>
        float Location { get; }
        
        /// <summary>
        /// Gets the height of the overhead attic vertical starting from the
        /// bottom chord measured at its <see cref="Location"/>.
        /// </summary>
        /// <value>The height.</value>
        /// <remarks>
        /// IMPORTANT:  The height of a simple attic has a side effect: MDSM will create 
        /// a complex attic vertical when this is property is populated.
        /// </remarks>
        float? Height { get; }
        
        /// <summary>
        /// Gets the height the attic floor will be held to starting from
        /// the bottom chord measured from <see cref="MeasureTo"/>.
        /// </summary>
        /// <value>The floor height.</value>
        float? FloorHeight { get; }
        
        /// <summary>
        /// Gets the buttcut for the collar tie.
        /// </summary>
        /// <value>The collar tie buttcut.</value>
        float CollarTieButtCut { get; }
        
        /// <summary>
        /// Gets the type of floor the attic has.
        /// </summary>
        FloorType FloorType { get; }
        
        /// <summary>
        /// Gets the loading information for the simple attic.
        /// </summary>
        /// <remarks>
        /// If <c>null</c>, then MDSM will use default values for both the
        /// floor live load and dead load.
        /// </remarks>
        ISimpleAtticLoadingInformation LoadingInformation { get; }
        
		/// <summary>
		/// Gets name of the scheme used to resolve missing property values from attic defaults. Setting to null (or empty) will cause MDSM to use default level scheme for the truss.
		/// </summary>
		string SchemeUsed { get; }
	}
}
