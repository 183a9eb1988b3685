/*
 * Holds lateral restraint settings: a nullable Guid for sheathing material, another for a consider
 * list, a purlin spacing and an InsetPurlins switch. The constructor assigns all four without
 * checks.
 */
using System;

namespace LormeNix.Serialization.Truss
{


	public sealed class LateralRestraint
	{
		public Guid? SheathingMatID { get; set; }
		public Guid? ConsiderListID { get; set; }
		public float? PurlinSpacing { get; set; }
		public bool? InsetPurlins { get; set; }

		public LateralRestraint() { }
		public LateralRestraint(Guid? sheathingMatID, Guid? considerListID, float? purlinSpacing, bool? insetPurlins)
		{
			this.SheathingMatID = sheathingMatID;
			this.ConsiderListID = considerListID;
			this.PurlinSpacing = purlinSpacing;
			this.InsetPurlins = insetPurlins;
		}
	}
}
