using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
	/// <summary>
	/// Interface for trussAndRafter tiedown materials
	/// </summary>
	public interface ITrussAndRafterTiedown : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasDepth, IHasLength, IHasWeight, IHasWidth, IHasSeries, IHasHeight, IHasGauge
	{
		/// <summary>
		/// Gets the height2
		/// </summary>
		float Height2 { get; }
		/// <summary>
		/// Gets the width2
		/// </summary>
		float Width2 { get; }
		/// <summary>
		/// Gets the gauge base
		/// </summary>
		float GaugeBase { get; }
		/// <summary>
		/// Gets the embedment length
		/// </summary>
		float EmbedmentLength { get; }
		/// <summary>
		/// Gets the connector group
		/// </summary>
		TrussAndRafterTiedownGroupType ConnectorGroup { get; }
		/// <summary>
		/// Gets the connector group name
		/// </summary>
		string ConnectorGroupName { get; }
		/// <summary>
		/// Gets the container quantity
		/// </summary>
		int ContainerQuantity { get; }
	}
}
