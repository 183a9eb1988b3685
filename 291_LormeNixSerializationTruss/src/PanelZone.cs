/*
 * Holds a SplZones flag and three AreaZone references, Zone1 to Zone3; nothing here ties the zones
 * to the flag.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class PanelZone
	{
		public System.Nullable<bool> SplZones
		{
			get;
			set;
		}

		public AreaZone Zone1
		{
			get;
			set;
		}

		public AreaZone Zone2
		{
			get;
			set;
		}

		public AreaZone Zone3
		{
			get;
			set;
		}

		public PanelZone()
		{
		}

		public PanelZone(System.Nullable<bool> splZones, AreaZone zone1, AreaZone zone2, AreaZone zone3)
		{
			this.SplZones = splZones;
			this.Zone1 = zone1;
			this.Zone2 = zone2;
			this.Zone3 = zone3;
		}
	}
}
