using System;
using System.Globalization;

namespace Daldaren.Materials
{
	/// <summary>
	/// Interface to Token Metal Connector Material
	/// </summary>
	public interface ITokenMetalConnector : ITokenMaterial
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
		/// Returns the Guid of the Metal Connector Series
		/// </summary>
		Guid MetalConnectorSeriesID{get; set;}
		/// <summary>
		/// Returns the Metal Connector Series
		/// </summary>
		string Series {get; set;}
		/// <summary>
		/// Returns the Metal Connector Model
		/// </summary>
		string Model {get; set;}
		/// <summary>
		/// Visibility of list price of metal connector in units of $ (not display units)
		/// </summary>
		float ListPrice {get; set;}
		/// <summary>
		/// Visibility of installation price of metal connector in units of $ (not display units)
		/// </summary>
		float InstallPrice {get; set;}
		/// <summary>
		/// Visibility of the setup cost per metal connector series in units of $ (not dispay units)
		/// </summary>
		float SetupCostPerSeries {get; set;}
		/// <summary>
		/// Visibility of the skew package price in units of $ (not display units)
		/// </summary>
		float SkewPrice {get; set;}
		/// <summary>
		/// Visibility of the slope package price in units of $ (not display units)
		/// </summary>
		float SlopePrice {get; set;}
		/// <summary>
		/// Visibility of the slope and skew combined package price in units of $ (not display units)
		/// </summary>
		float SlopeAndSkewPrice {get; set;}
		/// <summary>
		/// Visibility of the open/close top chord price in units of $ (not display units)
		/// </summary>
		float OpenCloseTopPrice {get; set;}
		/// <summary>
		/// Visibility of the reverse flange price in units of $ (not display units)
		/// </summary>
		float  ReverseFlangePrice {get; set;}
		/// <summary>
		/// Visibility of the flange offset price in units of $ (not display units)
		/// </summary>
		float FlangeOffsetPrice {get; set;}
		/// <summary>
		/// Visibility of the flage offset and slope package price in units of $ (not display units)
		/// </summary>
		float FlangeSlopePrice {get; set;}


	}
}
