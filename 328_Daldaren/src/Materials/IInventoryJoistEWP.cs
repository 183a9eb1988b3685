namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IInventoryJoistEWP.
	/// </summary>
	public interface IInventoryJoistEWP : IInventoryRectangularEWP, IInventoryEWP, IInventoryMaterial
	{
        /// <summary>
        /// Dimensions of the joist, both settable.
        /// </summary>
        float FlangeDepth
        {
            get;
            set;
        }

        float EffectiveWebThickness
        {
            get;
            set;
        }

		/// <summary>
		/// JoistEWP is different than other EWPS Material.  We need to have an accessor
		/// to ask for the largest single EWP Joist that can be used in the system.
		/// </summary>
		float MaxMaterialLength{	get;	}				
	}
}
