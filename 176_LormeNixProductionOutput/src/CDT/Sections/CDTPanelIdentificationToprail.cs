using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Sections.Members;

namespace LormeNix.Production.Output.CDT.Sections
{
	/// <summary>
	/// The  panel identification definition
	/// </summary>
	public class CDTPanelIdentificationToprail : CDTJetMarking
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CDTPanelIdentificationToprail" /> class.
		/// </summary>
		/// <param name="topPlate">The top plate.</param>
		/// <param name="nameExternal">Panel Label name for Toprail</param>
		/// <param name="scheme"> C&amp;D file definition.</param>
		public CDTPanelIdentificationToprail(CDTPlate topPlate, string nameExternal, CDTScheme scheme)
		{
			// X is the midpoint of the top plate. Write skips the half-width shift for this type,
			// so the label is not centred by width the way other markings are.
			MinX = CDTHelper.CreateValue(topPlate.Length / 2, scheme);
			MinY = topPlate.MaxYValue;
			// If the plate is thinner than the text height, this gives a negative Z.
			MinZ = CDTHelper.CreateValue((topPlate.Thickness - TextHeight) / 2, scheme); // Place Panel Label at the middle of Top Plate vertically

			Text = nameExternal;
			IsOnTop = true;
			Version = scheme.Version;
			Scheme = scheme;
		}

		#endregion Constructor
	}
}
