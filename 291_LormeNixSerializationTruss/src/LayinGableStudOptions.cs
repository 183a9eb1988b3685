/*
 * Holds the options for placing lay-in gable studs: whether to align with jacks, the jack
 * locations, a spacing method, a stud spacing and a minimum stud length.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
	public sealed class LayinGableStudOptions
	{
		public bool? AlignWithJacks { get; set; }
		/// <summary>
		/// JackLocations is stored by reference and can be null even when AlignWithJacks is true,
		/// because nothing checks the pair.
		/// </summary>
		public List<Point2D> JackLocations { get; set; }
		public LayinGableStudOptionsSpacingMethod? SpacingMethod { get; set; }
		public float? StudSpacing { get; set; }
		public float? MinimumStudLength { get; set; }

		public LayinGableStudOptions() { }
		public LayinGableStudOptions(bool? alignWithJacks, List<Point2D> jackLocations, LayinGableStudOptionsSpacingMethod? spacingMethod, float? studSpacing, float? minimumStudLength)
		{
			this.AlignWithJacks = alignWithJacks;
			this.JackLocations = jackLocations;
			this.SpacingMethod = spacingMethod;
			this.StudSpacing = studSpacing;
			this.MinimumStudLength = minimumStudLength;
		}
	}

}
