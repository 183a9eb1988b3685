/*
 * Data for markers on the WPF map control. Each marker holds one location and a list of details,
 * and each detail names an entity key with label, detail and hyperlink text.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using System.Collections.Generic;
using Microsoft.Maps.MapControl.WPF;

namespace LormeNix.Management.Common.UI.Maps
{
	public class MapMarker
	{
		private readonly Location _location;
		private readonly List<MarkerDetail> _markerInfoDetails;

		public MapMarker(Location location)
		{
			_location = location;
			_markerInfoDetails = new List<MarkerDetail>();
		}

		public Location Location
		{
			get { return _location; }
		}

		/// <summary>
		/// Returns the list itself, so callers add details straight onto the marker.
		/// </summary>
		public IList<MarkerDetail> MarkerInfoDetails => _markerInfoDetails;
	}

	/// <summary>
	/// All values are set once in the constructor and only read afterwards.
	/// </summary>
	public class MarkerDetail
	{
		private readonly string _detail;
		private readonly string _label;
		private readonly string _hyperlinkText;
		private readonly EntityKey _entityKey;

		public MarkerDetail(EntityKey entityKey, string label, string detail, string hyperlinkText)
		{
			_entityKey  = entityKey;
			_label = label;
			_detail     = detail;
			_hyperlinkText = hyperlinkText;
		}

		public EntityKey EntityKey
		{
			get { return _entityKey; }
		}

		public string Detail => _detail;

		public string Label => _label;

		public string HyperlinkText => _hyperlinkText;
	}
}
