/*
 * Holds one named bundle and its layers, with one LayerInfo per panel. The panel constructor first
 * stamps each panel's Filename, then orders the layers by the digits in that Filename.
 */
using LormeNix.Production.Output.CDT.Panels;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.ReportEntities
{

	public class BundleInfo
	{
		public BundleInfo()
		{
			this._layers = new List<LayerInfo>();
		}

		public BundleInfo(string bundleName, List<CDTWallPanel> panels)
		{
			this._bundleName = bundleName;

			this._layers = new List<LayerInfo>();
			// This runs before any LayerInfo is built because LayerInfo copies Filename into
			// LayerMultiWall.
			foreach (var p in panels)
				p.Filename = string.Format("{0}_{1}", p.BundleName, p.BundleRow);
			// All digits in the Filename are joined into one number. For bundle B12, row 3 gives
			// 123 and row 10 gives 1210, so rows follow numeric rather than text order.
			foreach (var p in panels.OrderBy(p => int.Parse(new string(p.Filename.Where(char.IsDigit).ToArray()))).ToList())
				this._layers.Add(new LayerInfo(p));
		}

		private string _bundleName;
		private List<LayerInfo> _layers;

		public string BundleName { get => _bundleName; set => _bundleName = value; }
		public List<LayerInfo> Layers { get => _layers; set => _layers = value; }
	}
}
