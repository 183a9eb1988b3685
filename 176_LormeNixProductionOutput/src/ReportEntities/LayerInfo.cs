/*
 * Describes one bundle layer taken from a single panel: its row, the panel names it holds, its
 * file name, and the first bottom and top plates that touch a stud. The XmlElement attributes fix
 * the element names XmlSerializer uses for the two plate properties.
 */
using LormeNix.Production.Output.CDT.Panels;
using LormeNix.Production.Output.Sections.Members;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.ReportEntities
{

	public class LayerInfo
	{
		public LayerInfo()
		{
		}

		public LayerInfo(CDTWallPanel panel)
		{
			this._layerNumber = panel.BundleRow;

			if (panel is CDTMultiWallPanel mwPanel)
				this._singlePanels = string.Join(", ", mwPanel.WallPanels.Select(p => p.NameExternal));
			else
				this._singlePanels = panel.NameExternal;

			// This copies Filename as already set on the panel, which BundleInfo does before
			// building layers.
			this._layerMultiWall = panel.Filename;

			// Plates here are labelled with the drawing number rather than the panel name.
			var bottomPlate = panel.FramingLayer.BottomPlates.FirstOrDefault(p => p.TouchStud);
			if (bottomPlate != null)
				this._bottomPlateInfo = new PlateInfo(panel.Header.DrawingNumber, bottomPlate);
			var topPlate = panel.FramingLayer.TopPlates.FirstOrDefault(p => p.TouchStud);
			if (topPlate != null)
				this._topPlateInfo = new PlateInfo(panel.Header.DrawingNumber, topPlate);
		}

		private int _layerNumber;
		private string _singlePanels;
		private string _layerMultiWall;
		/// <summary>
		/// When no plate touches a stud, this default PlateInfo remains, with a null type and zero
		/// sizes.
		/// </summary>
		private PlateInfo _bottomPlateInfo = new PlateInfo();
		private PlateInfo _topPlateInfo = new PlateInfo();

		public int LayerNumber { get => _layerNumber; set => _layerNumber = value; }
		public string SinglePanels { get => _singlePanels; set => _singlePanels = value; }
		public string LayerMultiWall { get => _layerMultiWall; set => _layerMultiWall = value; }

		[XmlElement(ElementName = "BottomPlateInfo")]
		public PlateInfo BottomPlateInfo { get => _bottomPlateInfo; set => _bottomPlateInfo = value; }

		[XmlElement(ElementName = "TopPlateInfo")]
		public PlateInfo TopPlateInfo { get => _topPlateInfo; set => _topPlateInfo = value; }
	}
}
