using System;


namespace LormeNix.Defaults
{
	/// <summary>
	/// Options used during plate analysis and design.
	/// </summary>
	public interface IPlatingOptions: ICloneable
	{
        /// <summary>
        /// Gets or Sets the vendor consideration list.
        /// </summary>
        LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList {get; set;}
	}
}
