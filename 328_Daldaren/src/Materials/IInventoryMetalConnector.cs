namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory Metal Connector Materials
	/// </summary>
	public interface IInventoryMetalConnector : IInventoryMaterial, IMaterialWeight
	{
		/// <summary>
		/// Measured Width of this size of connector
		/// </summary>
		float ActualWidth {get; set;}
		/// <summary>
		/// Measured Depth of this size of connector
		/// </summary>
		float ActualDepth {get; set;}
		/// <summary>
		/// The Metal Connector Series
		/// </summary>
		string Series {get;}
	}
}
