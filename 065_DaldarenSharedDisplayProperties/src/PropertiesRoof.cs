using System;
using Daldaren.Materials;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The properties of a roof that the members input on it take: its joist material.
	/// </summary>
	[Serializable]
	public class PropertiesRoof
	{
		public PropertiesRoof(DesignMaterialSelection joistMaterial)
		{
			JoistMaterial = joistMaterial;
		}

		public DesignMaterialSelection JoistMaterial { get; set; }
	}

	/// <summary>
	/// Input properties that take their settings from the roof they are input on.
	/// </summary>
	public interface ISetRoofProperties
	{
		PropertiesBase SetProperties(PropertiesRoof propertiesRoof);
	}

	/// <summary>
	/// The properties of a roof fascia.
	/// </summary>
	public interface IRoofFasciaProperties
	{
	}
}
