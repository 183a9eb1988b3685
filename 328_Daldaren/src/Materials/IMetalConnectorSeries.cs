using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to the Metal Connector Series 
	/// </summary>
	public interface IMetalConnectorSeries
	{
		/// <summary>
		/// The guid of this object
		/// </summary>
		Guid ID{get; set;}
		/// <summary>
		/// The object that created this Metal Series
		/// </summary>
		IMaterialManufacturer Manufacturer{get; set;}
		/// <summary>
		/// The product series this object represents
		/// </summary>
		string Name{get; set;}
	}
}
