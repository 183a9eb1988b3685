using System;

namespace Daldaren.Materials
{
	///
	/// This defines a fastener and the best way for us not to have to retrieve all of the fastener
	/// details every time we want to use one.
	///
	public interface IInventoryFastener : IInventoryMaterial, IMaterialWeight
	{
		//
		// The service provider uses this to fill in the format such that it will use
		// feet and decimal inches.
		//
        float Length { get; }

		/// <summary>
		/// Unlike Length, the diameter and fastener type can be set.
		/// </summary>
		float Diameter{	get; set; }
		FastenerType TypeFastener{	get; set; }
		/// <summary>
		/// The id of the underlying fastener material.
		/// </summary>
		Guid FastenerID{	get;	}
	}
}
