using System.Globalization;

namespace Daldaren.Materials
{
	/// <summary>
	/// Interface to Token Steel Bracing Material
	/// </summary>
	public interface ITokenSteelBracing : ITokenMaterial
	{   
		/// <summary>
		/// Returns the country that this Metal Connector Material is authorized for use in 
		/// </summary>
		System.Globalization.RegionInfo Country {get; set;}
		/// <summary>
		/// View of user manual application restrictions
		/// </summary>
		MetalConnectorApplication Application{get; set;}
		/// <summary>
		/// Returns the Metal Connector Series
		/// </summary>
		string Series {get; set;}
		/// <summary>
		/// Visibility of list price of metal connector in units of $ (not display units)
		/// </summary>
		float ListPrice {get; set;}
		/// <summary>
		/// Visibility of installation price of metal connector in units of $ (not display units)
		/// </summary>
		float InstallPrice {get; set;}


		/// <summary>
		/// Length, WallHeight, InstallAngle, PlateNails, StudNails, MaxLoad and StrapShape share
		/// names and types with IInventorySteelBracing and ISteelBracing, so a token maps onto them
		/// member for member. SteelGauge is an int and exists only on the token form; nothing in
		/// the inventory or design-time interfaces receives it.
		/// </summary>
		float Length {get; set;}
		/// <summary>
		/// Gauge of the steel
		/// </summary>
		int SteelGauge {get; set;}
		float WallHeight {get; set;}
		float InstallAngle {get; set;}
		string PlateNails {get; set;}
		string StudNails {get; set;}
		float MaxLoad {get; set;}
		string StrapShape {get; set;}
	}
}
